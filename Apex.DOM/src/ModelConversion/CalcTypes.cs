/*
 * Byte values of an imported area's PosNeg field, which the AX2 converter maps to AreaCalcType.
 */
using Apex.SceneGraph;
using TelleZo;
using Apex.DOM;
using Apex.Symbols;
using Apex.Areas;

namespace Apex.ModelConversion
{
	enum CalcTypes: byte
	{
		PosFalse = 0,
		PosTrue = 1,
		PosSubtract = 2
	}
}
