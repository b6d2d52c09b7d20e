/*
 * Declares a file-close callback taking CancelEventArgs, and the fixed layer kinds.
 */
namespace Apex.DOM
{
	public delegate void FileCloseDelegate(System.ComponentModel.CancelEventArgs e);
	public enum HardLayer
	{
		Undefined = 0,
		DefinedArea,
		FreeForm,
		Dimension,
		Text,
		Symbol,
		Rubber,
		Selected,
	}
}
