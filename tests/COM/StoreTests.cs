/*
 * Tests that a sketch store and an area-code store write what they were given to a file, and that
 * a fresh store or AreaCodeTable.Load reads it back unchanged. Objects are made with new and
 * linked into collections: pages into the store, areas and entities into a page, vertices into a
 * polyline. They are saved and then walked back with foreach, Item and interface casts. A separate
 * test checks the COM reference count of a collection's enumerator once the garbage collector has
 * run, and each file test deletes its file in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Apex.CF.COM;
using Apex.DOM;
using Xunit;

namespace PlusDraw.Tests.COM
{
    // The COM stores through the program's own wrappers (014 Apex.DOM, 013 Apex.Areas): objects made
    // with new, filled through IDispatch, saved, and read back from the file by a second store, as
    // Ax2FileConverter and AreaCodeTable.Load read them (foreach, Item, interface casts, unboxing).
    public class StoreTests
    {
        [Fact]
        public void SketchStoreReadsBackWhatItSaved()
        {
            // GetTempFileName creates an empty file, which SaveToFile then overwrites.
            string file = Path.GetTempFileName();
            try
            {
                IAXS_Store store = new AXS_StoreClass();
                store.Header.CreatedBy = "PlusDraw";
                store.Header.CreationDate = 153000;
                store.Measurement = 5;
                store.Comments.Add("north wall measured twice");
                AXF_PageClass page = new AXF_PageClass();
                page.Scale = 48;
                page.PrintWidth = 8.5;
                store.Pages.Add(page);
                AXF_AreaClass area = new AXF_AreaClass();
                area.AreaType = "GLA1";
                area.AverageWallHeight = 8.25;
                area.FillPattern = 6;
                page.Areas.Add(area);
                AXF_Polyline_EntityClass wall = new AXF_Polyline_EntityClass();
                wall.PolylineFlag = 1;
                wall.LineName = "Exterior";
                // The values are x,y pairs, and the loop steps by two: i = 0, 2, 4 gives the
                // vertices (0,0), (12.5,0) and (12.5,10.1).
                double[] xy = { 0, 0, 12.5, 0, 12.5, 10.1 };
                for (int i = 0; i < xy.Length; i += 2)
                {
                    AXF_Vertex_EntityClass vertex = new AXF_Vertex_EntityClass();
                    vertex.Point.x = xy[i];
                    vertex.Point.y = xy[i + 1];
                    wall.Vertices.Add(vertex);
                }
                page.Entities.Add(wall);
                // Here a result of 0 means success for both SaveToFile and LoadFromFile; a file
                // that is not a sketch gives 1, as the last check shows.
                Assert.Equal(0, store.SaveToFile(file));

                IAXS_Store read = new AXS_StoreClass();
                Assert.Equal(0, read.LoadFromFile(file));
                Assert.Equal("PlusDraw", read.Header.CreatedBy);
                Assert.Equal(153000, read.Header.CreationDate);
                Assert.Equal((byte)5, read.Measurement);
                Assert.Equal("north wall measured twice", (string)read.Comments.Item(0));
                Assert.Equal(1, read.Pages.Count);
                // Count was just asserted to be 1, so this body runs exactly once.
                foreach (IAXF_Page p in read.Pages)
                {
                    Assert.Equal(48.0, p.Scale);
                    Assert.Equal(8.5, p.PrintWidth);
                    IAXF_Area a = (IAXF_Area)p.Areas.Item(0);
                    Assert.Equal("GLA1", a.AreaType);
                    Assert.Equal(8.25, a.AverageWallHeight);
                    Assert.Equal((ushort)6, a.FillPattern);
                    IAXF_Polyline_Entity line = Assert.IsAssignableFrom<IAXF_Polyline_Entity>(p.Entities.Item(0));
                    Assert.Equal(1, line.PolylineFlag);
                    Assert.Equal("Exterior", ((IAXF_Entity)line).LineName);
                    List<double> points = new List<double>();
                    foreach (IAXF_Vertex_Entity v in line.Vertices)
                    {
                        points.Add(v.Point.x);
                        points.Add(v.Point.y);
                    }
                    // Flattening the vertices back into one list and comparing it with xy checks
                    // both their values and their saved order.
                    Assert.Equal(xy, points);
                }

                // The same path is overwritten with plain text, so a fresh store must reject it
                // rather than reuse what was read before.
                File.WriteAllText(file, "not a sketch");
                Assert.Equal(1, new AXS_StoreClass().LoadFromFile(file));
            }
            finally { File.Delete(file); }
        }

        // The enumerator of a foreach over a COM collection gives its object back once collected.
        [Fact]
        public void AnEnumeratorReleasesItsObject()
        {
            // EnumerateComments is kept out of line, so its enumerator variable is no longer a
            // root when the collection runs. After finalizers finish, the returned pointer should
            // hold the last reference, and releasing it should bring the count to 0.
            IntPtr enumerator = EnumerateComments();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(0, Marshal.Release(enumerator));
        }

        // Walks a collection of one comment and returns one more reference to its enumerator.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IntPtr EnumerateComments()
        {
            IAXS_Store store = new AXS_StoreClass();
            store.Comments.Add("north wall measured twice");
            IEnumerator e = store.Comments.GetEnumerator();
            while (e.MoveNext())
                Assert.Equal("north wall measured twice", e.Current);
            IntPtr p;
            ((UnknownImpl)e).QueryInterface(ref UnknownImpl.IID_IUnknown, out p);
            return p;
        }

        // J24: an area-code table that is not .xml is read through the ACT store.
        [Fact]
        public void AreaCodeTableIsReadThroughTheAreaCodeStore()
        {
            string file = Path.ChangeExtension(Path.GetTempFileName(), ".dat");
            try
            {
                Apex.Areas.IACT_Store store = new Apex.Areas.ACT_StoreClass();
                store.Header.CreatedBy = "PlusDraw";
                Apex.Areas.AXF_DefinitionClass gla = new Apex.Areas.AXF_DefinitionClass();
                gla.AreaCode = "GLA1";
                gla.CalcType = 2;
                gla.LineColor = 9003;
                gla.SegmentStyle = "Dashed";
                gla.WallHeight = 8.0;
                Apex.Areas.AXF_DefinitionClass porch = new Apex.Areas.AXF_DefinitionClass();
                porch.AreaCode = "P/P";
                porch.SegmentStyle = "Continuous";
                // The porch definition goes only into gla's Members, yet table["P/P"] is expected
                // to find it, so Load must index nested members as well as top-level definitions.
                gla.Members.Add(porch);
                store.Definitions.Add(gla);
                Assert.Equal(0, store.SaveToFile(file));

                Apex.Areas.AreaCodeTable table = Apex.Areas.AreaCodeTable.Load(file);
                Assert.Equal("PlusDraw", table.Header.CreatedBy);
                Apex.Areas.AreaCode code = table["GLA1"];
                // The CalcType stored as 2 is expected to come back as the AreaCalcType
                // enumeration's AutoSubtract.
                Assert.Equal(Apex.Areas.AreaCalcType.AutoSubtract, code.CalcType);
                Assert.Equal(8.0, code.Height);
                Assert.Equal("P/P", table["P/P"].AreaCodeKey);
                // The stored line colour must equal the colour that TelleZo.ApexV2.ToStrokeColor
                // gives for the same value, looked up in the code's Style by the StrokeColor type.
                Assert.Equal(TelleZo.ApexV2.ToStrokeColor(9003).Value, ((Apex.SceneGraph.StrokeColor)code.Style[typeof(Apex.SceneGraph.StrokeColor)]).Value);
            }
            finally { File.Delete(file); }
        }
    }
}
