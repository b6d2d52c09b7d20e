/*
 * Numeric codes used by the AX2 conversion: identifiers for forms, and the measurement units
 * written to the store.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Apex.ModelConversion
{
	public enum FormID 
	{
		AXFForm_FrmStdLegal      = 0x0100,
		AXFForm_FrmStdLetter     = 0x0101,
		AXFForm_FrmFullLegal     = 0x0102,
		AXFForm_FrmFullLetter    = 0x0103,
		AXFForm_FrmAllPageLtr    = 0x0104,
		AXFForm_FrmAllPageLgl    = 0x0105,
		AXFForm_FrmStdWinSketch  = 0x0106,
		AXFForm_FrmFullWinSketch = 0x0107,

		AXFForm_LglImageOnly     = 0x0001,
		AXFForm_LtrImageOnly     = 0x0002,
	
		// one only interior forms
		AXFForm_StdWinSketchInt  = 0x2000,
		AXFForm_StdUSSSketchInt  = 0x2001,
	
		AXFForm_USSFullPageFrm   = 0x2002,
	
		// ALM forms
		AXFForm_AlmWinSketchInt  = 0x4000,
		AXFForm_AlmFullPageFrm   = 0x4001,
		AXFForm_AlmAllPageFrm    = 0x4002,
	
		// interior Full WIN form
		AXFForm_FullWinSketchInt = 0x8000
	};
	
	/// <summary>
	/// The members take the implicit values 0 to 7 (Meters 2, Inches 4, Feet 5) and are written to
	/// files as a byte, so reordering them changes the output.
	/// </summary>
	public enum MeasurementTypes
	{
	    Millimeters,
	    Centimeters,
	    Meters,
	    Kilometers,
	    Inches,
	    Feet,
	    Yards,
	    Miles
	}
}
