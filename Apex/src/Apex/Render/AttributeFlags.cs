using System;

namespace Apex.Render
{
	/// <summary>
	/// Specifies a set of flags for a set of attributes.
	/// </summary>
	[Flags()]
	public enum AttributeFlags
	{
		/// <summary>
		/// Fill color.
		/// </summary>
		FillColor = 1,
		/// <summary>
		/// Fill opacity.
		/// </summary>
		FillOpacity = 2,
		/// <summary>
		/// Hatch color.
		/// </summary>
		HatchColor = 4,
		/// <summary>
		/// Hatch fill pattern.
		/// </summary>
		HatchPattern = 8,
		/// <summary>
		/// Stroke color.
		/// </summary>
		StrokeColor = 16,
		/// <summary>
		/// Stroke line join.
		/// </summary>
		StrokeLineJoin = 32,
		/// <summary>
		/// Stroke opacity.
		/// </summary>
		StrokeOpacity = 64,
		/// <summary>
		/// Stroke line pattern.
		/// </summary>
		StrokePattern = 128,
		/// <summary>
		/// Stroke width.
		/// </summary>
		StrokeWidth = 256,
		/// <summary>
		/// Text alignment.
		/// </summary>
		TextAlignment = 512,
		/// <summary>
		/// Text font.
		/// </summary>
		TextFont = 1024,
		/// <summary>
		/// Visibility.
		/// </summary>
		Visibility = 2048,
		/// <summary>
		/// Smoothing mode.
		/// </summary>
		SmoothingMode = 4096,
		/// <summary>
		/// Equal to the bitwise union of <b>Visibility</b>, <b>StrokeColor</b>, <b>StrokeOpacity</b> and <b>StrokeWidth</b>; specifies whether a figure - when open - is to be drawn.
		/// </summary>
		StrokeVisible = Visibility | StrokeColor | StrokeOpacity | StrokeWidth,
		/// <summary>
		/// Equal to the bitwise union of <b>Visibility</b>, <b>FillColor</b>, <b>FillOpacity</b> and <b>HatchColor</b>; specifies whether a figure - when closed - is to be drawn filled.
		/// </summary>
		FillVisible = Visibility | FillColor | FillOpacity | HatchColor,
		/// <summary>
		/// Equal to the bitwise union of <b>Visibility</b> and <b>StrokeVisible</b>; specifies whether an open figure is to be drawn, and the manner in which it is drawn (if so).
		/// </summary>
		OpenFigureVisible = Visibility | StrokeVisible,
		/// <summary>
		/// Equal to the bitwise union of <b>Visibility</b>, <b>StrokeVisible</b> and <b>FillVisible</b>; specifies whether a closed figure is to be drawn, and the manner in which it is drawn (if so).
		/// </summary>
		ClosedFigureVisible = OpenFigureVisible | FillVisible,
		/// <summary>
		/// Equal to the bitwise union of all flags except <b>SmoothingMode</b>.
		/// </summary>
		All = FillColor | FillOpacity | HatchColor | HatchPattern | StrokeColor | StrokeLineJoin | StrokeOpacity | StrokePattern | StrokeWidth | TextAlignment | TextFont | Visibility,
		/// <summary>
		/// All stroke flags.
		/// </summary>
		Stroke = StrokeColor | StrokeLineJoin | StrokeOpacity | StrokePattern | StrokeWidth,
		/// <summary>
		/// All fill flags.
		/// </summary>
		Fill = FillColor | FillOpacity | HatchColor | HatchPattern,
		/// <summary>
		/// Alias of <b>TextFont</b>.
		/// </summary>
		Font = TextFont,
		/// <summary>
		/// Alias of <b>TextFont</b>; the font name is part of the text font.
		/// </summary>
		FontName = TextFont,
		/// <summary>
		/// Alias of <b>TextFont</b>; the font size is part of the text font.
		/// </summary>
		FontSize = TextFont,
		/// <summary>
		/// Alias of <b>TextFont</b>; the font style is part of the text font.
		/// </summary>
		FontStyle = TextFont,
		/// <summary>
		/// Alias of <b>TextAlignment</b>.
		/// </summary>
		Alignment = TextAlignment
	}
}
