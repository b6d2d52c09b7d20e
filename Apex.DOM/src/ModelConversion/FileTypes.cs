/*
 * File format codes numbered from 1: Sketch is 1, followed by XIL to DAT.
 */
namespace Apex.ModelConversion
{
	public enum FileTypes 
	{
		Sketch = 1,
		XIL,
		DXF,
		AFI,
		DAT
	}
}
