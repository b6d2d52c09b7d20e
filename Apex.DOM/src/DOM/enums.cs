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
		// The names the views and tools use for the layers above; a layer is named by the first name of its value (Layer.NameOf).
		Drawing = DefinedArea,
		Dimensions = Dimension,
		DrawingLayer3 = Dimension,
		RubberLayer = Rubber,
		Measurements = Selected,
	}
}
