/*
 * Builds the whole AXS store in memory in the constructor, page by page, and writes it to disk
 * only in Close, so callers construct the object and then call Close once. ConvertPage makes two
 * passes over a page. The first pass turns each area outline into a polyline through
 * ConvertPolyline and AddWalls, and records in a per-page table which AXF vertex stands for each
 * wall. The second pass walks the layers and looks each dimension up in that table. ConvertText
 * builds the text records and V2ColorIndex gives the outline colours.
 */
using System;
using System.Collections;
using System.Drawing;

using Apex.SceneGraph;
using Apex.SceneGraph.Core;
using TelleZo;
using Apex.DOM;
using Apex.Areas;

using CAD = TelleZo;
using AXF_Collection = Apex.DOM.AXF_Collection;

namespace Apex.ModelConversion
{
	/// <summary>
	/// Writes a document as an .ax2 file through the AXS store: the mirror of Ax2FileConverter, which
	/// reads it back. Each page gives an AXF page with the outline entity and area record of each defined
	/// area, a dimension text for each label on a wall of those outlines (tied by VertexTextIndex to the
	/// vertex the wall ends at) and a user text for each text entity; comments go to the store's Comments.
	/// </summary>
	public class Convert2Ax2File
	{
		/// <summary>
		/// Shared singleton tracer that export messages are written to.
		/// </summary>
		private FileImportTracer m_Tracer = FileImportTracer.Instance;
		private Document m_document;
		private AXS_StoreClass m_store;

		/// <summary>
		/// The trace line is written before the null check, so it also appears for a call that then
		/// throws.
		/// </summary>
		public Convert2Ax2File(Document Document)
		{
			m_Tracer.WriteInfo("Exporting AX2 file\n");
			if (Document == null)
			{
				throw new ArgumentNullException("Document");
			}

			m_document = Document;
			m_store = new AXS_StoreClass();

			// Units come from the first page only, and an empty document counts as Feet; any unit
			// other than Meters or Inches is also labelled Feet, while vertex positions are copied
			// without conversion.
			switch (Document.Pages.Count == 0 ? LinearUnits.Feet : Document.Pages[0].WorldStandardUnits)
			{
				case LinearUnits.Meters:
					m_store.Measurement = (byte) MeasurementTypes.Meters;
					break;

				case LinearUnits.Inches:
					m_store.Measurement = (byte) MeasurementTypes.Inches;
					break;

				default:
					m_store.Measurement = (byte) MeasurementTypes.Feet;
					break;
			}

			for (int i = 0; i < Document.Pages.Count; i++)
			{
				// Pages are added in document order, so the index in a "P" prefix is the page's
				// position in the store; a comment "x" on the third page becomes "P2:x", and
				// document comments become "D:x".
				m_store.Pages.Add(ConvertPage(Document.Pages[i]));

				foreach (string comment in Document.Pages[i].Comments)
				{
					m_store.Comments.Add("P" + i.ToString() + ":" + comment);
				}
			}

			foreach (string comment in Document.Comments)
			{
				m_store.Comments.Add("D:" + comment);
			}
		}

		/// <summary>
		/// Writes the store to the document's file.
		/// </summary>
		public void Close()
		{
			// A nonzero result from SaveToFile is treated as failure, and the exception message
			// has the file name appended.
			if (m_store.SaveToFile(m_document.FullName) != 0)
			{
				throw new Exception("Unable to write file." + m_document.FullName);
			}
			// The store is dropped here, so the object cannot be saved a second time.
			m_store = null;
		}

		private AXF_PageClass ConvertPage(Page page)
		{
			AXF_PageClass p = new AXF_PageClass();
			p.Scale = page.WorldToUnitScale * 12;

			// Reads dots per inch from the screen DC, so a width of 960 units at 96 per inch gives
			// 10; the DC is released right after.
			IntPtr hdc = CF.Win32API.WindowsAPI.GetDC(IntPtr.Zero);
			p.PrintWidth = page.SizeInUnits.Width / CF.Win32API.WindowsAPI.GetDeviceCaps(hdc, CF.Win32API.WindowsAPI.DeviceCapsIndex.LOGPIXELSX);
			p.PrintHeight = page.SizeInUnits.Height / CF.Win32API.WindowsAPI.GetDeviceCaps(hdc, CF.Win32API.WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
			CF.Win32API.WindowsAPI.ReleaseDC(IntPtr.Zero, hdc);

			// wall (ILine) -> the AXF vertex whose VertexTextIndex names its dimension text
			Hashtable wallVertices = new Hashtable();

			// Areas without an outline node are skipped, so they get neither an entity nor an area
			// record.
			foreach (AreaDefined area in page.AreaCodes)
			{
				if (area.AreaCodeNode == null)
				{
					continue;
				}

				AXF_AreaClass v2area = new AXF_AreaClass();
				// The entity count is read before the polyline is added, so it is the index the
				// polyline will have; with two areas their outlines land at indexes 0 and 1.
				v2area.EntityIndex = (ushort) p.Entities.Count;
				p.Entities.Add(ConvertPolyline(area.AreaCodeNode, wallVertices));

				StyleClass s = area.AreaCodeNode.Style;
				HatchPattern hatch = s[typeof(HatchPattern)] as HatchPattern;
				FillColor fill = s[typeof(FillColor)] as FillColor;
				// A hatch takes priority over a fill and defaults to colour 0 when it has no hatch
				// colour; fill only writes pattern 6 with the fill colour, and neither writes
				// 65535.
				if (hatch != null && !hatch.IsNone)
				{
					HatchColor hatchColor = s[typeof(HatchColor)] as HatchColor;
					v2area.FillPattern = (ushort) hatch.Value;
					v2area.FillColor = hatchColor == null ? 0 : ColorTranslator.ToWin32(hatchColor.Value);
				}
				else if (fill != null && !fill.IsNone)
				{
					v2area.FillPattern = 6;
					v2area.FillColor = ColorTranslator.ToWin32(fill.Value);
				}
				else
				{
					v2area.FillPattern = 65535;
				}

				v2area.AreaType = area.AreaCodeKey;
				v2area.AreaDescription = area.AreaDescription;
				v2area.AreaName = area.AreaName;
				v2area.AreaSquareFeetIndex = area.AutoPostArea ? 1 : 0;
				v2area.AreaNameIndex = area.AutoPostName ? 1 : 0;

				// Negative and AutoSubtract have their own codes, and every other calc type writes
				// PosTrue.
				switch (area.CalcType)
				{
					case AreaCalcType.Negative:
						v2area.PosNeg = (byte) CalcTypes.PosFalse;
						break;

					case AreaCalcType.AutoSubtract:
						v2area.PosNeg = (byte) CalcTypes.PosSubtract;
						break;

					default:
						v2area.PosNeg = (byte) CalcTypes.PosTrue;
						break;
				}

				v2area.Multiplier = area.Multiplier;
				v2area.SubtractFrom = area.SubtractAreaCodeKey;
				v2area.AverageWallHeight = area.Height;

				p.Areas.Add(v2area);
			}

			// This runs after every area has been converted, so the wall-to-vertex table is
			// complete before any dimension looks itself up.
			foreach (Layer layer in page.Layers)
			{
				foreach (Node node in layer.LayerNode)
				{
					LinearDimension dimension = node as LinearDimension;
					if (dimension != null)
					{
						// A dimension whose line is not a wall of some converted area outline is
						// dropped and produces no text.
						IAXF_Entity vertex = wallVertices[dimension.Line] as IAXF_Entity;
						if (vertex != null)
						{
							p.Text.Add(ConvertText(2, dimension.Text, dimension.V.Position, 0, dimension.Style));
							// The index is read after the text is added, so it is 1-based: the
							// page's first text gives 1; if two dimensions share a wall, the later
							// one wins.
							vertex.VertexTextIndex = (ushort) p.Text.Count;
						}
						continue;
					}

					Entity entity = node as Entity;
					if (entity == null)
					{
						continue;
					}
					// Only TextVertex geometry yields text: class 1 keeps its rotation, while
					// dimension texts use class 2 with rotation 0.
					foreach (GeometryNode geometry in entity.Geometry)
					{
						TextVertex text = geometry.Geometry as TextVertex;
						if (text != null)
						{
							p.Text.Add(ConvertText(1, text.Text, text.V.Position, text.Rotation, entity.Style));
						}
					}
				}
			}

			return p;
		}

		/// <summary>
		/// Flattens the entity's geometry into walls in their drawn order, writes the outline
		/// style, then adds vertices and fills wallVertices for this outline.
		/// </summary>
		private AXF_Polyline_EntityClass ConvertPolyline(Entity entity, Hashtable wallVertices)
		{
			ArrayList walls = new ArrayList();
			foreach (GeometryNode node in entity.Geometry)
			{
				AddWalls(node.Geometry as ILine, walls);
			}

			AXF_Polyline_EntityClass v2polyline = new AXF_Polyline_EntityClass();

			StrokeColor color = entity.Style[typeof(StrokeColor)] as StrokeColor;
			v2polyline.Color = color == null ? 0 : V2ColorIndex(color.Value);
			StrokeWidth width = entity.Style[typeof(StrokeWidth)] as StrokeWidth;
			// A missing or hairline width is written as 0.
			v2polyline.DefaultStartWidth = width == null || width.IsHairline ? 0 : width.Value;
			StrokePattern pattern = entity.Style[typeof(StrokePattern)] as StrokePattern;
			v2polyline.LineName = (pattern == null ? StrokePattern.Default : pattern).Name;

			// With no walls the polyline keeps its style but gets no vertices and adds nothing to
			// wallVertices.
			if (walls.Count == 0)
			{
				return v2polyline;
			}

			ILine first = (ILine) walls[0], last = (ILine) walls[walls.Count - 1];
			// The outline counts as closed only when the first wall's start exactly equals the
			// last wall's end.
			bool closed = first.V1.Position == last.V2.Position;
			v2polyline.PolylineFlag = closed ? 1 : 0;

			// A vertex per wall start and the bulge of the wall leaving it; an open outline also gets its end.
			ArrayList vertices = new ArrayList();
			foreach (ILine wall in walls)
			{
				vertices.Add(NewVertex(wall.V1, wall is ArcSegment ? ((ArcSegment) wall).Bulge : 0));
			}
			if (!closed)
			{
				// An open outline gets one vertex more than it has walls; a closed one gets
				// exactly one per wall.
				vertices.Add(NewVertex(last.V2, 0));
			}

			AXF_Collection v2vertices = v2polyline.Vertices;
			foreach (AXF_Vertex_EntityClass vertex in vertices)
			{
				v2vertices.Add(vertex);
			}

			// The label of a wall is found on the vertex the wall ends at; the closing wall's on the first.
			for (int i = 0; i < walls.Count; i++)
			{
				// For a closed square (4 walls, 4 vertices) wall 3 maps to vertex 0; for an open
				// path of 3 walls and 4 vertices wall 2 maps to vertex 3, its end vertex, and the
				// modulo never wraps.
				wallVertices[walls[i]] = vertices[(i + 1) % vertices.Count];
			}

			return v2polyline;
		}

		/// <summary>
		/// Recursively expands PolyLines in order and unwraps a CAD.Line to its Current line; a
		/// null entry, which is what non-line geometry becomes, is skipped.
		/// </summary>
		private void AddWalls(ILine line, ArrayList walls)
		{
			if (line is PolyLine)
			{
				foreach (ILine part in (PolyLine) line)
				{
					AddWalls(part, walls);
				}
			}
			else if (line is CAD.Line)
			{
				AddWalls(((CAD.Line) line).Current, walls);
			}
			else if (line != null)
			{
				walls.Add(line);
			}
		}

		private AXF_Vertex_EntityClass NewVertex(IVertex v, double bulge)
		{
			AXF_Vertex_EntityClass vertex = new AXF_Vertex_EntityClass();
			vertex.Point.x = v.Position.X;
			vertex.Point.y = v.Position.Y;
			vertex.Bulge = bulge;
			return vertex;
		}

		/// <summary>
		/// textClass sets the record kind: 1 for user text, 2 for dimension text.
		/// </summary>
		private AXF_TextClass ConvertText(byte textClass, string text, Point2D origin, double rotation, StyleClass style)
		{
			AXF_TextClass v2text = new AXF_TextClass();
			v2text.TextClass = textClass;
			v2text.Text = text;
			v2text.Origin.x = origin.X;
			v2text.Origin.y = origin.Y;
			v2text.RotationAngle = rotation;

			// Text colour comes from the FillColor style rather than the stroke colour, and is 0
			// when that style is missing.
			FillColor color = style[typeof(FillColor)] as FillColor;
			v2text.Color = color == null ? 0 : ColorTranslator.ToWin32(color.Value);

			TextFont font = style[typeof(TextFont)] as TextFont;
			// Without a TextFont, the LogFont and WorldHeight keep their default values.
			if (font != null)
			{
				AXF_LOGFONT FontDef = v2text.LogFont;
				FontDef.FaceName = font.Family.Name;
				// 700 and 400 are the LOGFONT bold and normal weights, the same values as
				// WindowsAPI.FontWeight.
				FontDef.Weight = (font.Style & FontStyle.Bold) != 0 ? 700 : 400;
				FontDef.Italic = (byte) ((font.Style & FontStyle.Italic) != 0 ? 1 : 0);
				FontDef.Underline = (byte) ((font.Style & FontStyle.Underline) != 0 ? 1 : 0);
				FontDef.StrikeOut = (byte) ((font.Style & FontStyle.Strikeout) != 0 ? 1 : 0);
				v2text.WorldHeight = font.Size;
			}
			return v2text;
		}

		/// <summary>
		/// The v2 colour index (0-7, 9000-9008) that ApexV2.ToKnownColor turns into this colour; 0 (black) when none does.
		/// </summary>
		private int V2ColorIndex(Color color)
		{
			// i runs from 0 to 7, then jumps from 7 straight to 9000 and on up to 9008, 17
			// candidates in all; the first index whose known colour matches wins.
			for (int i = 0; i <= 9008; i = (i == 7 ? 9000 : i + 1))
			{
				if (CAD.ApexV2.ToKnownColor(i) == color.ToKnownColor())
				{
					return i;
				}
			}
			return 0;
		}
	}
}
