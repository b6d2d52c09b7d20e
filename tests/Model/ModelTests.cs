/*
 * Tests the Apex.DOM application model. It covers creating and reloading the settings file,
 * looking up area codes, creating pages and hard layers, tracking the Saved flag, and saving and
 * opening .ax2 files, including one written directly through AXS_StoreClass. NewApp builds every
 * Application: with fresh set it first deletes appsettings.xml beside the assembly, so defaults
 * are written again, and it points the area code table at axwdda1.xml in the application path.
 * Room builds a closed room on the DefinedArea layer and registers it with the page's area codes.
 * Because every Application uses the same settings file, the tests run one at a time in the
 * "Application" collection.
 */
using System;
using System.Drawing;
using System.IO;
using Apex.AppSettings;
using Apex.Areas;
using Apex.DOM;
using Apex.SceneGraph;
using TelleZo;
using AreaCodeTable = Apex.Areas.AreaCodeTable;
using Xunit;

namespace PlusDraw.Tests.Model
{
    // Apex.DOM.Application is a singleton reading appsettings.xml beside Apex.DOM.dll: one class, run in sequence.
    [Collection("Application")]
    public class ModelTests
    {
        /// <summary>
        /// ProductVersion is set before the Application is constructed. With fresh false the
        /// existing settings file is kept, so a file saved by an earlier step is read back.
        /// </summary>
        static Application NewApp(bool fresh = true)
        {
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            string dir = Path.GetDirectoryName(typeof(Application).Assembly.Location);
            if (fresh)
                File.Delete(Path.Combine(dir, "appsettings.xml"));
            Application app = new Application();
            // The table source is set after construction, under app.PathName.
            app.Tables.AreaCodeTableSource = Path.Combine(app.PathName, "axwdda1.xml");
            return app;
        }

        // A closed room as the wall tool leaves it: an entity holding one PolyLine whose walls share vertices.
        static AreaDefined Room(Page page, AreaCode code, params double[] xy)
        {
            // xy holds x,y pairs. Each segment starts at the previous segment's end vertex, so
            // neighbouring walls share vertices.
            PolyLine outline = new PolyLine();
            IVertex first = new Vertex(new Point2D(xy[0], xy[1])), v = first;
            // For 8 numbers (4 corners), i = 2, 4 and 6 add three walls. At i = 8 the closing wall
            // runs to a new vertex at the first corner's position, giving 4 segments.
            for (int i = 2; i <= xy.Length; i += 2)
            {
                IVertex w = i < xy.Length ? new Vertex(new Point2D(xy[i], xy[i + 1])) : new Vertex(first.Position);
                outline.Add(new LineSegment(v, w));
                v = w;
            }
            // The entity goes on the DefinedArea layer. The AreaDefined points to it through
            // AreaCodeNode and is added to page.AreaCodes; the Saved test relies on these steps
            // marking the document changed.
            Entity entity = new Entity("Geometry0");
            entity.Geometry.Add(outline);
            page.Layers[HardLayer.DefinedArea].LayerNode.Add(entity);
            AreaDefined area = new AreaDefined(code);
            area.AreaCodeNode = entity;
            page.AreaCodes.Add(area);
            return area;
        }

        [Fact]
        public void SettingsAreCreatedWithDefaultsAndReadBack()
        {
            Application app = NewApp();
            string file = Path.Combine(app.PathName, "appsettings.xml");
            // A fresh start writes the settings file, beginning with an XML declaration.
            Assert.StartsWith("<?xml", File.ReadAllText(file));

            UnitSettings units = app.UnitSettings;
            Assert.Equal(LinearUnits.Feet, units.DefaultUnit);
            // Element 0 of each suffix list is the default suffix, with its leading space.
            Assert.Equal(" ft", units.GetSuffixList(LinearUnits.Feet)[0]);
            Assert.Equal(" m", units.GetSuffixList(LinearUnits.Meters)[0]);
            Assert.Equal(" in", units.GetSuffixList(LinearUnits.Inches)[0]);

            FinalDimensionBehavior final = app.DimensionBehavior.Final;
            Assert.Equal(LinearUnits.Meters, final.Unit);
            // The format has one '@' per decimal place; the default gives one.
            Assert.Equal("{0:#.@} m", final.MakeFormat());
            Assert.Equal(DimensionPlacement.Manual, final.Placement);
            Assert.Equal(Alignment.MiddleCenter, final.Alignment);
            Assert.Equal(Alignment.BottomRight, app.DimensionBehavior.Initial.Placement);

            DrawingEnvironment env = app.DrawingEnvironment;
            Assert.Equal(MouseUsage.ClickAndDrag, env.MouseUsage);
            Assert.Equal(SelectionMethod.NoSelection, env.SelectionMethod);
            Assert.Equal(RubberedLines.Temporary, env.RubberedLines);
            Assert.Equal(1.0, env.StepSize);
            Assert.Equal(5, env.DefaultTolerance);
            // "Drawing" is the first drawing method.
            Assert.Equal(0, env.DrawingMethods.IndexOf("Drawing"));

            // A unit with no suffixes in the settings gives none.
            Assert.Empty(units.GetSuffixList(LinearUnits.Undefined));

            // Changed, saved as the program saves them, and read at the next start: also inputs
            // excluded from methods (one whose name is set again), and colours that have no name.
            units.DefaultUnit = LinearUnits.Meters;
            final.DecimalPlaces = 2;
            env.StepSize = 0.5;
            // These excludes must survive the save and reload below.
            env.DrawingMethods["Drawing"].Excludes.Add("Mouse");
            DrawingMethod edit = env.DrawingMethods["Edit"];
            edit.Excludes.Add("Keys");
            edit.Name = "Edit";
            app.DefaultStyles["Dimension"].StrokeColor = new StrokeColor(Color.FromArgb(10, 20, 30));
            app.DefaultStyles["Dimension"].FillColor = new FillColor(Color.FromArgb(40, 50, 60));
            // Saved the same way the program saves, then read back by an Application that keeps
            // the file.
            app.AppSettingsXMLdocument.Save(file);
            app = NewApp(false);
            Assert.Equal(LinearUnits.Meters, app.UnitSettings.DefaultUnit);
            // DecimalPlaces 2 now gives two '@'.
            Assert.Equal("{0:#.@@} m", app.DimensionBehavior.Final.MakeFormat());
            Assert.Equal(0.5, app.DrawingEnvironment.StepSize);
            Assert.Equal(" in", app.UnitSettings.GetSuffixList(LinearUnits.Inches)[0]);
            // Still three methods: setting Edit's name to the same value did not add one.
            Assert.Equal(3, app.DrawingEnvironment.DrawingMethods.Count);
            Assert.True(app.DrawingEnvironment.DrawingMethods["Drawing"].Excludes.Contains("Mouse"));
            Assert.True(app.DrawingEnvironment.DrawingMethods["Edit"].Excludes.Contains("Keys"));
            StyleClass dims = app.DefaultStyles["Dimension"].Style;
            // These colours have no name, so they are compared by ARGB.
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((StrokeColor)dims[typeof(StrokeColor)]).Value.ToArgb());
            Assert.Equal(Color.FromArgb(40, 50, 60).ToArgb(), ((FillColor)dims[typeof(FillColor)]).Value.ToArgb());
        }

        [Fact]
        public void AreaCodeTableBesideTheProgramIsLoadedAndSearched()
        {
            // The table comes from the file set by NewApp.
            AreaCodeTable table = NewApp().Documents.AreaCodeTable;
            AreaCode gla = table["GLA1"];
            Assert.Equal(AreaCalcType.Positive, gla.CalcType);
            Assert.Equal(LinearUnits.Feet, gla.DimensionType);
            // An unknown key returns null rather than throwing.
            Assert.Null(table["XYZ9"]);

            // A room gets the code and its line style (the table's LineColor, LineWidth, LinePattern).
            AreaDefined room = new AreaDefined(gla);
            // The room takes its key and line style from the code.
            Assert.Equal("GLA1", room.AreaCodeKey);
            Assert.Equal(Color.Black.ToArgb(), ((StrokeColor)room.Style[typeof(StrokeColor)]).Value.ToArgb());
            Assert.Equal("Black", room.LineColor);
            var tall = new AreaCodeHierarchy("GLA3");                   // no line style in the table, a wall height
            tall.Height = 8;
            // A room built from the code takes the code's Height.
            Assert.Equal(8, new AreaDefined(tall).Height);

            // Codes are searched through the hierarchy, and keys stay unique.
            ((AreaCodeHierarchy)gla).SubAreaCodes.Add(new AreaCodeHierarchy("GLA2"));
            // The indexer finds codes nested in SubAreaCodes, not only top-level ones.
            Assert.Equal("GLA2", table["GLA2"].AreaCodeKey);
            // A key already present anywhere in the hierarchy makes Add throw.
            Assert.Throws<DuplicateAreaCodeException>(() => { table.Add(new AreaCodeHierarchy("GLA2")); });
        }

        [Fact]
        public void PagesAndLayersAreCreatedAndNamed()
        {
            Application app = NewApp();
            // Add only registers a document under this path; nothing is written here.
            Document doc = app.Documents.Add(Path.Combine(Path.GetTempPath(), "Sketch 1.ax2"));
            Page page = doc.Pages.Add();
            page.Name = "1";
            // Insert returns the inserted page, sets its owner, and puts its node first in
            // DocumentNode.
            Page before = doc.Pages.Insert(0, new Page("0"));
            Assert.Same(doc, page.OwnerDocument);
            Assert.Same(doc, before.OwnerDocument);
            Assert.Equal(new[] { "0", "1" }, new[] { doc.Pages[0].Name, doc.Pages[1].Name });
            Assert.Same(before.PageNode, doc.DocumentNode[0]);
            // A new page defaults to meters.
            Assert.Equal(LinearUnits.Meters, page.WorldStandardUnits);

            // Hard layers are made on first use, named after the layer, styled from the settings.
            Assert.False(page.Layers.Contains(HardLayer.Dimension));
            // Indexing a missing hard layer creates it; the later lookups return this same
            // instance.
            Layer dims = page.Layers[HardLayer.Dimension];
            Assert.Equal("Dimension", dims.Name);
            Assert.Same(dims, page.Layers["Dimension"]);
            Assert.Same(page, dims.OwnerPage);
            // The layer's fill comes from the settings defaults.
            Assert.Equal(Color.Black.ToArgb(), ((FillColor)dims.LayerNode.Style[typeof(FillColor)]).Value.ToArgb());
            Assert.Same(dims, page.Layers[HardLayer.Dimension]);
            Assert.Equal("DefinedArea", page.Layers[HardLayer.DefinedArea].Name);
            Layer rubber = page.Layers[HardLayer.Rubber];
            Assert.Equal("Rubber", rubber.Name);
            Assert.Equal(Color.Red.ToArgb(), ((StrokeColor)rubber.LayerNode.Style[typeof(StrokeColor)]).Value.ToArgb());
        }

        [Fact]
        public void SavedStateFollowsCommentsHeightsAndOutlines()
        {
            Application app = NewApp();
            Document doc = app.Documents.Add(Path.Combine(Path.GetTempPath(), "Sketch 2.ax2"));
            Page page = doc.Pages.Add();
            // SetSaved clears every earlier change, so each step below checks only its own change.
            doc.SetSaved();
            Assert.True(doc.Saved);

            page.Comments.Add("Owner");
            // Adding a page comment marks the document unsaved.
            Assert.False(doc.Saved);
            doc.SetSaved();

            // Adding a room marks it unsaved.
            AreaDefined room = Room(page, app.Documents.AreaCodeTable["GLA1"], 0, 0, 4, 0, 4, 3, 0, 3);
            Assert.False(doc.Saved);
            doc.SetSaved();
            Assert.True(doc.Saved);

            ((PolyLine)room.AreaCodeNode.Geometry[0]).V1.Position = new Point2D(-1, 0);
            // Moving one vertex inside the room's geometry also marks the document unsaved.
            Assert.False(doc.Saved);
            doc.SetSaved();

            // So does changing a room's height.
            room.Height = 8;
            Assert.False(doc.Saved);
        }
    
        [Fact]
        public void Ax2SaveAndOpenGiveTheSamePagesRoomsDimensionsTextAndComments()
        {
            Application app = NewApp();
            // The random part of the name keeps repeated runs from meeting an old file.
            string file = Path.Combine(Path.GetTempPath(), "PlusDraw model " + Guid.NewGuid().ToString("N") + ".ax2");
            Document doc = app.Documents.Add(file);
            Page page = doc.Pages.Add();
            page.Name = "1";
            // Feet differs from the default meters, so reading it back proves the unit is stored.
            page.WorldStandardUnits = LinearUnits.Feet;
            // A room of 12 by 10 gives the area of 120 checked after reopening.
            AreaDefined room = Room(page, app.Documents.AreaCodeTable["GLA1"], 0, 0, 12, 0, 12, 10, 0, 10);
            room.Height = 8;
            PolyLine outline = (PolyLine)room.AreaCodeNode.Geometry[0];
            // Dimensions go on the second and fourth walls, which the reload check matches by
            // index.
            page.Layers[HardLayer.Dimension].LayerNode.Add(new LinearDimension(outline[1]));
            page.Layers[HardLayer.Dimension].LayerNode.Add(new LinearDimension(outline[3]));
            Entity text = new Entity();
            text.Geometry.Add(new TextVertex("Kitchen", 2, 3, 90));
            page.Layers[HardLayer.Text].LayerNode.Add(text);
            page.Comments.Add("Owner: Smith");
            Page garage = doc.Pages.Add();
            garage.Name = "2";
            garage.Comment = "Garage";
            doc.Comment = "Measured twice";
            // After Save, Saved is true; the document is closed before it is opened again.
            doc.Save();
            Assert.True(doc.Saved);
            doc.Close();

            Document back = app.Documents.Open(file);
            // The file is deleted right after opening; the checks below use only the loaded model.
            File.Delete(file);
            Assert.Equal(2, back.Pages.Count);
            Page p = back.Pages[0];
            Assert.Equal("1", p.Name);
            Assert.Equal(LinearUnits.Feet, p.WorldStandardUnits);
            AreaDefined area = Assert.IsType<AreaDefined>(Assert.Single(p.AreaCodes));
            Assert.Equal("GLA1", area.AreaCodeKey);
            Assert.Equal(8.0, area.Height);
            PolyLine walls = (PolyLine)area.AreaCodeNode.Geometry[0];
            Assert.True(walls.IsClosed);
            Assert.Equal(120.0, walls.Area, 9);
            // The second wall starts where the first ends: (12, 0).
            Assert.Equal(new Point2D(12, 0), walls[1].V1.Position);
            // The room's node is the same entity as the first item on the DefinedArea layer.
            Assert.Same(area.AreaCodeNode, p.Layers[HardLayer.DefinedArea].LayerNode[0]);

            // Each label is back on its own wall.
            Entity labels = p.Layers[HardLayer.Dimension].LayerNode;
            // Array equality compares elements, so each label must reference the reloaded wall
            // object itself.
            Assert.Equal(new[] { walls[1], walls[3] }, new[] { ((LinearDimension)labels[0]).Line, ((LinearDimension)labels[1]).Line });

            TextVertex kitchen = (TextVertex)((Entity)p.Layers[HardLayer.Text].LayerNode[0]).Geometry[0];
            Assert.Equal("Kitchen", kitchen.Text);
            Assert.Equal(new Point2D(2, 3), kitchen.V.Position);
            Assert.Equal(new[] { "Owner: Smith" }, new[] { p.Comments[0] });
            Assert.Equal(0, back.Pages[1].AreaCodes.Count);
            Assert.Equal("Garage", back.Pages[1].Comment);
            // The document comment is read back as the first item of Comments.
            Assert.Equal("Measured twice", back.Comments[0]);
        }

        [Fact]
        public void Ax2FileWithFreeLinesAndNestedBlocksOpensWithThem()
        {
            Application app = NewApp();
            string file = Path.Combine(Path.GetTempPath(), "PlusDraw v2 " + Guid.NewGuid().ToString("N") + ".ax2");
            // The file is written directly in the store format. The Door block holds an insert of
            // Leaf, so the page's Door insert nests two levels.
            AXS_StoreClass store = new AXS_StoreClass();
            AXF_PageClass page = new AXF_PageClass();
            page.Scale = 12;
            AXF_BlockClass leaf = new AXF_BlockClass(), door = new AXF_BlockClass();
            leaf.Blockname = "Leaf";
            leaf.Entities.Add(Line(0, 0, 3, 0));
            door.Blockname = "Door";
            door.Entities.Add(Insert("Leaf"));
            page.Blocks.Add(leaf);
            page.Blocks.Add(door);
            page.Entities.Add(Line(0, 0, 10, 0));
            page.Entities.Add(Insert("Door"));
            store.Pages.Add(page);
            // SaveToFile must return 0 before the file is opened.
            Assert.Equal(0, store.SaveToFile(file));

            Document back = app.Documents.Open(file);
            File.Delete(file);
            // Free lines land on the FreeForm layer and inserts on the Symbol layer; the nested
            // insert inside Door refers to the Leaf symbol.
            Entity line = (Entity)back.Pages[0].Layers[HardLayer.FreeForm].LayerNode[0];
            Assert.Equal(new Point2D(10, 0), ((LineSegment)line.Geometry[0]).V2.Position);
            SymbolInsert insert = (SymbolInsert)back.Pages[0].Layers[HardLayer.Symbol].LayerNode[0];
            Assert.Equal("Leaf", ((SymbolInsert)insert.Symbol[0]).Symbol.Name);
        }

        /// <summary>
        /// Builds a line entity from its start and end coordinates.
        /// </summary>
        static AXF_Line_EntityClass Line(double x1, double y1, double x2, double y2)
        {
            AXF_Line_EntityClass line = new AXF_Line_EntityClass();
            line.Start.x = x1; line.Start.y = y1; line.End.x = x2; line.End.y = y2;
            return line;
        }

        /// <summary>
        /// Both scale factors are set to 1, so the insert is unscaled.
        /// </summary>
        static AXF_Insert_EntityClass Insert(string block)
        {
            AXF_Insert_EntityClass insert = new AXF_Insert_EntityClass();
            insert.Name = block;
            insert.Scale.x = insert.Scale.y = 1;
            return insert;
        }
    }
}
