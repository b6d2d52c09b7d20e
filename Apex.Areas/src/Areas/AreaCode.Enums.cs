/*
 * Enumerations that classify how an area's value is calculated and how it is broken down.
 */
namespace Apex.Areas
{
	public enum AreaCalcType
	{
		Undefined = 0,
		Positive = 1,
		Negative = 2,
		AutoSubtract = 3
	}

	public enum BreakdownType
	{
		Undefined = 0,
		Standard = 1,
		Site = 2,
		NCA = 3
	}
}
