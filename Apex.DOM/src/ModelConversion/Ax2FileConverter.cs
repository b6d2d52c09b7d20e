/*
 * Imports an AX2 file into a Document, with all the work done in the constructor. The file is
 * loaded into an AXS store, and a Page is created for each stored page. Each page gets its units,
 * scale and pixel size, a symbol table converted from its blocks, and scene entities converted
 * from its drawing entities. Entities that outline areas become area-code nodes; the rest go to
 * the symbol or free-form layer. Text becomes dimensions or text entities, and the stored comments
 * are then spread over the pages and the document. Polyline conversion fills a per-page table of
 * segments that text conversion reads, so entities must be converted before text.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

using Apex.SceneGraph;
using TelleZo;
using Apex.DOM;
using Apex.Symbols;
using Apex.Areas;
using Apex.AppSettings;

using Symbol = Apex.Symbols.Symbol;
using CAD = TelleZo;
using AXF_Collection = Apex.DOM.AXF_Collection;
using IAXF_Collection = Apex.DOM.IAXF_Collection;
using AreaCodeTable = Apex.Areas.AreaCodeTable;

namespace Apex.ModelConversion
{
	public class Ax2FileConverter
	{
		/// <summary>
		/// A root symbol with one child named after the document; each page's block table is added
		/// under that child.
		/// </summary>
		private Symbol m_rootSymbol;
		/// <summary>
		/// Verbose traces pass 1 when a conversion starts and -1 when it ends, and these calls are
		/// paired in each method.
		/// </summary>
		private FileImportTracer m_Tracer = FileImportTracer.Instance;
		private string m_docname;
        
        /// <summary>
        /// Maps a vertex text index to the polyline segment that ends at that vertex. It is filled
        /// by ConvertPolylineGeometry and cleared for each page.
        /// </summary>
        private Hashtable m_CurrentPageVertexIndexes;
		/// <summary>
		/// The page being imported, so ConvertBlock can give symbols that page's units; until the
		/// first page is set, symbols default to feet.
		/// </summary>
		private Page curPage;

		/// <summary>
		/// Throws ArgumentNullException for a null document, null FullName or null table,
		/// FileNotFoundException if the file is missing, and a plain Exception if the store rejects
		/// the file.
		/// </summary>
		public Ax2FileConverter(Document Document, AreaCodeTable AreaCodeTable)
		{
            m_CurrentPageVertexIndexes = new Hashtable();

			m_Tracer.WriteInfo("Importing AX2 file\n");
			if (Document == null)
			{
				throw new ArgumentNullException("Document");
			}

			if (Document.FullName == null)
			{
				throw new ArgumentNullException("Document.FullName");
			}

			if (AreaCodeTable == null)
			{
				throw new ArgumentNullException("AreaCodeTable");
			}

			if (!File.Exists(Document.FullName))
			{
				throw new FileNotFoundException("File does not exist." + Document.FullName);
			}

			m_docname = Document.Name;
			m_rootSymbol = new Symbol("Table from " + m_docname);
			m_rootSymbol.Add(new Symbol(m_docname));

			IAXS_Store store = new AXS_StoreClass();

			// A LoadFromFile result of 1 is treated as an unsupported format and aborts the
			// import.
			if (store.LoadFromFile(Document.FullName) == 1)
			{
				throw new Exception("Unsupported file format." + Document.FullName);
			}

			foreach (IAXF_Page p in store.Pages)
			{
                // Text indexes are matched only within one page, so the previous page's segments
                // are discarded.
                m_CurrentPageVertexIndexes.Clear();

				Page CurrentPage = Document.NewPage();
				CurrentPage.Name = Document.Pages.Count.ToString();
                this.curPage = CurrentPage;

				// Any measurement value other than feet, meters or inches falls back to feet.
				switch ((MeasurementTypes) store.Measurement)
				{
					case MeasurementTypes.Feet:
						CurrentPage.WorldStandardUnits = LinearUnits.Feet;
						break;

					case MeasurementTypes.Meters:
						CurrentPage.WorldStandardUnits = LinearUnits.Meters;
						break;

					case MeasurementTypes.Inches:
						CurrentPage.WorldStandardUnits = LinearUnits.Inches;
						break;

					default:
						CurrentPage.WorldStandardUnits = LinearUnits.Feet;
						break;
				}

				// The page's scale is divided by 12; for example, a scale of 48 gives 4.
				CurrentPage.WorldToUnitScale = Convert.ToSingle(p.Scale) / 12;
				CurrentPage.Unit = GraphicsUnit.Pixel;

				// The page size is converted to pixels using the screen's DPI; for example, a
				// PrintWidth of 8.5 at 96 LOGPIXELSX gives 816. The screen DC is released once
				// both axes are read.
				IntPtr hdc = CF.Win32API.WindowsAPI.GetDC(IntPtr.Zero);
				float x = (float) p.PrintWidth * CF.Win32API.WindowsAPI.GetDeviceCaps(hdc, CF.Win32API.WindowsAPI.DeviceCapsIndex.LOGPIXELSX);
				float y = (float) p.PrintHeight * CF.Win32API.WindowsAPI.GetDeviceCaps(hdc, CF.Win32API.WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
				CurrentPage.SizeInUnits = new SizeF(x, y);
				CF.Win32API.WindowsAPI.ReleaseDC(IntPtr.Zero, hdc);

				// Blocks are converted before the entities so that inserts can find their symbols
				// by name.
				Symbol pageSymbol = ConvertBlocks(p.Blocks);
				pageSymbol.Name = CurrentPage.FullName;
				this.Symbols[0].Add(pageSymbol);

				// pageGraph keeps the stored entity order so that area.EntityIndex can address it
				// directly, and areaOutlines marks the entries that areas claim.
				Entity[] pageGraph = new Entity[p.Entities.Count];
				bool[] areaOutlines = new bool[pageGraph.Length];
				
				for (int k = 0; k < p.Entities.Count; k++)
				{
					pageGraph[k] = ConvertEntity((IAXF_Entity) p.Entities.Item(k), pageSymbol);
				}
				
				if (p.Areas.Count > 0)
				{
					Layer definedLayer = CurrentPage.Layers[HardLayer.DefinedArea];

					foreach (IAXF_Area area in p.Areas)
					{
						// An unknown area type falls back to the "GLA1" code, or to the table's
						// first entry if "GLA1" is also missing.
						AreaCode code = AreaCodeTable[area.AreaType];
						if( code == null )
						{
							if( AreaCodeTable["GLA1"] == null )
							{
								code = AreaCodeTable[0];
							}
							else
							{
								code = AreaCodeTable["GLA1"];
							}
						}
						AreaDefined droppedCode = new AreaDefined(code);
						
						Entity entity = pageGraph[area.EntityIndex];
						areaOutlines[area.EntityIndex] = true;
						// The style read before AreaCodeNode is assigned is set back afterwards,
						// and the fill added below goes onto that same style object.
						StyleClass s = entity.Style;
						droppedCode.AreaCodeNode = entity;
						entity.Style = s;

						// 65535 gives neither fill nor hatch, 6 gives a solid fill in the area
						// colour, and any other value gives a hatch pattern in that colour.
						if (area.FillPattern == 65535)
						{
							s.Add(HatchPattern.None);
							s.Add(FillColor.None);
						}
						else if (area.FillPattern == 6)
						{
							s.Add(HatchPattern.None);
							s.Add(CAD.ApexV2.ToFillColor(area.FillColor));
						}
						else
						{
							s.Add(FillColor.None);
							s.Add(CAD.ApexV2.ToHatchPattern(area.FillPattern));
							s.Add(CAD.ApexV2.ToHatchColor(area.FillColor));
						}

						droppedCode.AreaDescription = area.AreaDescription;
						droppedCode.AreaName = area.AreaName;
						droppedCode.AreaType = AreaUnits.SquareFeet;
						// Any nonzero index turns automatic posting on.
						droppedCode.AutoPostArea = (area.AreaSquareFeetIndex == 0 ? false : true);
						droppedCode.AutoPostName = (area.AreaNameIndex == 0 ? false : true);

						// PosTrue and any unknown byte map to Positive.
						switch ((CalcTypes) area.PosNeg)
						{
							case CalcTypes.PosFalse:
								droppedCode.CalcType = AreaCalcType.Negative;
							break;

							case CalcTypes.PosTrue:
							default:
								droppedCode.CalcType = AreaCalcType.Positive;
							break;

							case CalcTypes.PosSubtract:
								droppedCode.CalcType = AreaCalcType.AutoSubtract;
							break;
						}

						droppedCode.DimensionType = CurrentPage.WorldStandardUnits;
						droppedCode.Multiplier = area.Multiplier;
						droppedCode.SubtractAreaCodeKey = area.SubtractFrom;
						droppedCode.Height = area.AverageWallHeight;

						CurrentPage.AreaCodes.Add(droppedCode);
						// The outline is placed on the defined-area layer here; its areaOutlines
						// mark keeps the loop below from adding it again.
						definedLayer.LayerNode.Add(droppedCode.AreaCodeNode);
					}
				}

				// The entities that outline no area: inserts go on the symbol layer, the other
				// lines and arcs on the free-form layer.
				for (int k = 0; k < pageGraph.Length; k++)
				{
					// Null entries, from unknown or failed entity types, are skipped.
					if (pageGraph[k] != null && !areaOutlines[k])
					{
						CurrentPage.Layers[pageGraph[k] is SymbolInsert ? HardLayer.Symbol : HardLayer.FreeForm].LayerNode.Add(pageGraph[k]);
					}
				}

				Entity DimensionsLayerNode = null;
				Entity TextLayerNode = null;

				// TextClass 2 is a dimension and TextClass 1 is plain text; other classes are
				// dropped.
				for (int i = 0; i < p.Text.Count; i++)
				{
					IAXF_Text v2text = (IAXF_Text) p.Text.Item(i);
                    bool createTextObject = false;

                    if (v2text.TextClass == 2)
                    {
                        // Text indexes are one-based because vertex index 0 means "no text"; so
                        // text item 0 matches the segment stored under index 1.
                        object dimEnd = this.m_CurrentPageVertexIndexes[i + 1];

                        // If no segment was recorded for this text, it is imported as plain text
                        // instead.
                        if (dimEnd != null)
                        {
                            LinearDimension dimObject = new LinearDimension((ILine)dimEnd);
                            FinalDimensionBehavior dimensionSettings = Application.theApp.DimensionBehavior.Final;
                            // The suffix is the first suffix listed for the page's world units.
                            dimensionSettings.Suffix = Application.theApp.UnitSettings.GetSuffixList(curPage.WorldStandardUnits)[0].ToString();
                            dimObject.LabelFormat = dimensionSettings.MakeFormat();
                            dimObject.TrailingZeroesThreshold = dimensionSettings.StripTrailingZerosThreshold;

                            // Auto lets the label flip and rotate. Horizontal and Vertical fix the
                            // rotation at zero or at a right angle and turn both off.
                            switch (dimensionSettings.Orientation)
                            {
                                case DimensionOrientation.Auto:
                                    dimObject.AutoFlip = CAD.TriState.True;
                                    dimObject.AutoRotate = CAD.TriState.True;
                                    break;
                                case DimensionOrientation.Horizontal:
                                    dimObject.Rotation = Angle.Zero;
                                    dimObject.AutoFlip = CAD.TriState.False;
                                    dimObject.AutoRotate = CAD.TriState.False;
                                    break;
                                case DimensionOrientation.Vertical:
                                    dimObject.Rotation = Angle.Right;
                                    dimObject.AutoFlip = CAD.TriState.False;
                                    dimObject.AutoRotate = CAD.TriState.False;
                                    break;
                            }

                            dimObject.AlignToLine(dimensionSettings.Alignment);

                            // Each layer node is looked up at most once per page, on first use.
                            if (DimensionsLayerNode == null)
                            {
                                DimensionsLayerNode = CurrentPage.Layers[HardLayer.Dimension].LayerNode;
                            }
                            DimensionsLayerNode.Add(dimObject);
                        }
                        else
                        {
                            createTextObject = true;
                        }
                    }

                    if (v2text.TextClass == 1 || createTextObject)
                    {
                        // The text vertex carries the position, string and rotation; the font uses
                        // the world height, and the text colour is stored as a fill colour.
                        Entity userTextObject = new Entity();
                        userTextObject.Geometry.Add(CAD.ApexV2.ToTextVertex(v2text.Origin.x, v2text.Origin.y, v2text.Text, v2text.RotationAngle));

                        IAXF_LOGFONT FontDef = v2text.LogFont;
                        userTextObject.Style.Add(CAD.ApexV2.ToTextFont(FontDef.FaceName, v2text.WorldHeight, FontDef.Weight, FontDef.Underline, FontDef.Italic, FontDef.StrikeOut));
                        userTextObject.Style.Add(CAD.ApexV2.ToFillColor(v2text.Color));

                        if (TextLayerNode == null)
                        { 
                            TextLayerNode = CurrentPage.Layers[HardLayer.Text].LayerNode;
                        }
                        TextLayerNode.Add(userTextObject);
                    }
				}
			}

			// Comment records are routed by prefix. "P<n>:" starts a comment on page n, "C:"
			// continues the last comment added, "D:" starts a document comment, and anything else
			// is a document comment kept whole. CommentStrings and stringIndex remember the last
			// comment for "C:" records.
			int pageIndex = -1;
			int stringIndex = 0;
            StringCollection CommentStrings = null;
			foreach (object comment in store.Comments)
			{
				string CurrentComment = comment as string;
				if (CurrentComment == null)
				{
					m_Tracer.WriteError("Non-string object found in AXS_Store.Comments: " + comment.ToString());
					continue;
				}

                if ((pageIndex = CommentPageNumber(CurrentComment)) != -1)
                {
                    // A page number beyond the last page is logged and its text dropped.
                    if (pageIndex > Document.Pages.Count - 1)
                    {
                        m_Tracer.WriteError("There are " + pageIndex.ToString() + " more page-level comments than Page objects!");
                    }
                    else
                    {
                        CommentStrings = Document.Pages[pageIndex].Comments;
                        // Strips "P", the digits and the colon; "P0:Hello" gives pageIndex 0,
                        // skips "0".Length + 2 = 3 characters and stores "Hello".
                        stringIndex = CommentStrings.Add(CurrentComment.Substring(pageIndex.ToString().Length + 2));
                    }
                    continue;
                }
                else if (CurrentComment.StartsWith("C:"))
                {
                    // Appends to the last comment added, which may belong to a page or to the
                    // document.
                    CommentStrings[stringIndex] += CurrentComment.Substring(2);
                    continue;
                } 
                else if (CurrentComment.StartsWith("D:"))
                {
                    CommentStrings = Document.Comments;
                    stringIndex = CommentStrings.Add(CurrentComment.Substring(2));
                }
                else
                {
                    CommentStrings = Document.Comments;
                    stringIndex = CommentStrings.Add(CurrentComment);
                }
			}
		}

        /// <summary>
        /// Returns the number between a leading "P" and the first colon, or -1 if the "P" or colon
        /// is missing or the text does not parse. "P2:x" gives 2, while "P:x" and "Pab:x" give -1.
        /// </summary>
        private int CommentPageNumber(string comment)
        {
            if (!comment.StartsWith("P"))
            {
                return -1;
            }

            int startpos;

            if ((startpos = comment.IndexOf(':')) == -1)
            {
                return -1;
            }

            try
            {
                return int.Parse(comment.Substring(1, startpos - 1));
            }
            catch
            {
                return -1;
            }
        }

		/// <summary>
		/// The import's symbol tree; its first child holds one block table per page.
		/// </summary>
		public CAD.Entity Symbols
		{
			get
			{
				return m_rootSymbol;
			}
		}

		/// <summary>
		/// Builds a table of symbols from the blocks in stored order. Each block is converted
		/// against the symbols already added, so an insert can only use a block that comes earlier.
		/// </summary>
		private Symbol ConvertBlocks(AXF_Collection blocks)
		{
			m_Tracer.WriteVerbose("ConvertBlocks {", 1);

			Symbol symbols = new Symbol();

			foreach (IAXF_Block block in blocks)
			{
                Entity blockSymbol = ConvertBlock(block, symbols);
				symbols.Add(blockSymbol);
			}

			m_Tracer.WriteVerbose("}\n", -1);
			return symbols;
		}

		/// <summary>
		/// Converts one block; an insert in it names a block among the symbols converted before it.
		/// </summary>
		private Symbol ConvertBlock(IAXF_Block block, Entity symbols)
		{
			m_Tracer.WriteVerbose("ConvertBlock {", 1);

			if (block == null)
			{
				throw new ArgumentNullException("block");
			}

			Symbol blockSymbol = new Symbol();
			blockSymbol.Name = block.Blockname;
			blockSymbol.Style.Add(HatchPattern.None);
			blockSymbol.Style.Add(FillColor.None);

			foreach (IAXF_Entity v2entity in block.Entities)
			{
				Entity v3entity = ConvertEntity(v2entity, symbols);
                
				if (v3entity != null)
				{
					blockSymbol.Add(v3entity);
				}
			}

            // The block's geometry is moved by the hot-spot vector and its base point recorded;
            // DefaultSize is read after the move.
            HotSpotShifter shifter = new HotSpotShifter(blockSymbol);
            blockSymbol.Translate(shifter.GetVector());
            blockSymbol.BasePoint = shifter.BasePoint;
			blockSymbol.DefaultSize = blockSymbol.Size;
			
			if (curPage != null)
			{
				blockSymbol.Unit = curPage.WorldStandardUnits;
			}
			else
			{
				blockSymbol.Unit = LinearUnits.Feet;
			}

			m_Tracer.WriteVerbose("}\n", -1);

			return blockSymbol;
		}

		/// <summary>
		/// Dispatches on the entity's runtime interface in a fixed order, so the first one that
		/// matches wins. An unknown type is logged and yields null.
		/// </summary>
		private Entity ConvertEntity(IAXF_Entity v2Entity, Entity symbolSet)
		{
			m_Tracer.WriteVerbose("ConvertEntity {", 1);

			Entity v3entity;

			if (v2Entity is IAXF_Arc_Entity)
			{
				v3entity = ConvertEntity((IAXF_Arc_Entity) v2Entity);
			}
			else if (v2Entity is IAXF_Circle_Entity)
			{
				v3entity = ConvertEntity((IAXF_Circle_Entity) v2Entity);
			}
			else if (v2Entity is IAXF_Ellipse_Entity)
			{
				v3entity = ConvertEntity((IAXF_Ellipse_Entity) v2Entity);
			}
			else if (v2Entity is IAXF_Line_Entity)
			{
				v3entity = ConvertEntity((IAXF_Line_Entity) v2Entity);
			}
			else if (v2Entity is IAXF_Polyline_Entity)
			{
				v3entity = ConvertEntity((IAXF_Polyline_Entity) v2Entity);
			}
			else if (v2Entity is IAXF_Insert_Entity)
			{
				v3entity = ConvertEntity((IAXF_Insert_Entity) v2Entity, symbolSet);
			}
			else
			{
				m_Tracer.WriteError("Unknown V2 entity type.");
				v3entity = null;
			}

			m_Tracer.WriteVerbose("}\n", -1);

			return v3entity;
		}

		private Entity ConvertEntity(IAXF_Line_Entity lineEntity)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Line)\n");
			Entity v3entity = new Entity();
		
			v3entity.Geometry.Add(new LineSegment(new Vertex(lineEntity.Start.x, lineEntity.Start.y), new Vertex(lineEntity.End.x, lineEntity.End.y)));
		
			return v3entity;
		}

		private Entity ConvertEntity(IAXF_Arc_Entity v2arc)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Arc)\n");
			Entity v3entity = new Entity();

			// The start and end angles are read as degrees.
			ArcSegment v3arc = new ArcSegment(new Point2D(v2arc.Center.x,v2arc.Center.y), v2arc.Radius, Angle.Deg(v2arc.StartAngle), Angle.Deg(v2arc.EndAngle));
			
			v3entity.Geometry.Add(v3arc);
			
			return v3entity;
		}

		private Entity ConvertEntity(IAXF_Circle_Entity v2circle)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Circle)\n");
			Entity v3entity = new Entity();

			PolyLine circleSegments = new PolyLine();

			// A circle becomes a closed polyline of two half arcs: one from 0 to 180 degrees, and
			// one sweeping 180 degrees from the first arc's end back to its start.
			ArcSegment arc1 = new ArcSegment(new Point2D(v2circle.Center.x, v2circle.Center.y), v2circle.Radius, Angle.Zero, Angle.Deg(180));
			ArcSegment arc2 = new ArcSegment(arc1.V2, arc1.V1, Angle.Deg(180));

			circleSegments.Add(arc1);
			circleSegments.Add(arc2);

			v3entity.Geometry.Add(circleSegments);
			
			return v3entity;
		}

		private Entity ConvertEntity(IAXF_Ellipse_Entity v2ellipse)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Ellipse)\n");
			// An ellipse yields an entity with no geometry or style.
			return new Entity();
		}

		private Entity ConvertEntity(IAXF_Polyline_Entity v2polyline)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Polyline)\n");

			if (v2polyline == null)
			{
				throw new ArgumentNullException("v2polyline");
			}

            Entity v3entity = new Entity();

            v3entity.Geometry.Add(ConvertPolylineGeometry(v2polyline));

            v3entity.Style.Add(CAD.ApexV2.ToStrokeColor(v2polyline.Color));
            v3entity.Style.Add(CAD.ApexV2.ToStrokeWidth(v2polyline.DefaultStartWidth));
			// An ArgumentOutOfRangeException for an unknown line name gives a warning and the
			// default pattern; any other failure is rethrown as an ArgumentException holding the
			// cause.
			try
			{
                v3entity.Style.Add(CAD.ApexV2.ToStrokePattern(v2polyline.LineName));
			}
			catch (Exception e)
			{
				if (e is ArgumentOutOfRangeException)
				{
					m_Tracer.WriteWarning(v2polyline.LineName + " is not a valid pattern; using default (Continuous).");
					v3entity.Style.Add(StrokePattern.Default);
				}
				else
				{
					throw new ArgumentException("Unable to convert stroke pattern using " + v2polyline.LineName, e);
				}
			}
			return v3entity;
		}

		/// <summary>
		/// Uses the first symbol whose name equals the insert's name; throws ArgumentException if
		/// there is none.
		/// </summary>
		private SymbolInsert ConvertEntity(IAXF_Insert_Entity v2Insert, Entity symbols)
		{
			m_Tracer.WriteVerbose("ConvertEntity(Insert)\n");

			CAD.Symbol symbol = null;

			foreach (CAD.Symbol s in symbols)
			{
				if (v2Insert.Name == s.Name)
				{
					symbol = s;
					break;
				}
			}

			if (symbol == null)
			{
				throw new ArgumentException("Symbol name not found", "symbols");
			}

			Vector2D scaleFactor = new Vector2D(v2Insert.Scale.x, v2Insert.Scale.y);
			Point2D location = new Point2D(v2Insert.InsertionPoint.x, v2Insert.InsertionPoint.y);
			
			return new SymbolInsert(symbol, scaleFactor, Angle.Deg(v2Insert.RotationAngle), new Vertex(location));
		} 

        /// <summary>
        /// Each vertex's bulge shapes the segment from that vertex to the next: zero gives a line
        /// and anything else an arc. No vertices give an empty polyline. If bit 1 of PolylineFlag
        /// is set, a closing segment runs from the last vertex back to the first, using the last
        /// vertex's bulge. With one vertex, that segment runs from the vertex to itself.
        /// </summary>
        private CAD.ILine ConvertPolylineGeometry(IAXF_Polyline_Entity v2polyline)
        {
            m_Tracer.WriteVerbose("ConvertPolylineGeometry()\n");
            PolyLine geom = new PolyLine();

            IAXF_Collection coll = v2polyline.Vertices;
            if (coll.Count > 0)
            {
                IAXF_Vertex_Entity curVertex = coll.Item(0) as IAXF_Vertex_Entity;
                double bulge = curVertex.Bulge;
                int textIndex = curVertex.VertexTextIndex;

                Vertex firstVertex = new Vertex(v2Vertex2Point2D(curVertex));
                Vertex prevVertex = firstVertex, v2 = firstVertex;

                for (int i = 1; i < coll.Count; i++)
                {
                    curVertex = coll.Item(i) as IAXF_Vertex_Entity;
                    v2 = new Vertex(this.v2Vertex2Point2D(curVertex));

                    ILine geoArc;
                    if (bulge == 0)
                    {
                        geoArc = new LineSegment(prevVertex, v2);
                    }
                    else
                    {
                        geoArc = new ArcSegment(prevVertex, v2, bulge);
                    }

                    geom.Add(geoArc);

                    prevVertex = v2;
                    bulge = curVertex.Bulge;

                    // The segment is stored under the index of the vertex it ends at. For vertices
                    // A, B(3) and C, segment A→B is stored under 3.
                    if (curVertex.VertexTextIndex != 0)
                    {
                        this.m_CurrentPageVertexIndexes[(int)curVertex.VertexTextIndex] = geoArc;
                    }
                }

                if ((v2polyline.PolylineFlag & 1) == 1)
                {
                    ILine geoArc = bulge == 0 ? new LineSegment(v2, firstVertex) : new ArcSegment(v2, firstVertex, bulge);
                    // The first vertex's text index labels the closing segment, since that segment
                    // ends at the first vertex.
                    if (textIndex != 0)
                    {
                        this.m_CurrentPageVertexIndexes[textIndex] = geoArc;
                    }

                    geom.Add(geoArc);
                }
            }

            return geom;
        }

		private Point2D v2Vertex2Point2D(IAXF_Vertex_Entity vertex)
		{
			return new Point2D(vertex.Point.x, vertex.Point.y);
		}
	}
}
