using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Apex.Areas;
using Apex.DOM;
using Apex.SceneGraph;
using TelleZo;
using Xunit;
using Application = Apex.DOM.Application;
using SoftCursor = Apex.CF.Replacements.Windows.Forms.Cursor;

namespace PlusDraw.Tests.Export
{
    // The document window's toolbar "Export all pages": one bitmap per page beside the sketch and a
    // Pocket Excel workbook (the stand-in writes SpreadsheetML) of each page's results and comments.
    [Collection("Application")]
    public class ExportTests
    {
        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void AllPagesAreWrittenAsBitmapsAndAWorkbookOfTheirResults()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plusdraw-export");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "appsettings.xml"));
            Application app = new Application();
            app.Tables.AreaCodeTableSource = Path.Combine(app.PathName, "axwdda1.xml");

            using (Form_Document form = new Form_Document(null))
            {
                form.Show();
                form.OpenDocument(Path.Combine(dir, "Sketch 1.ax2"), true);
                Document doc = app.ActiveDocument;
                Page room = doc.Pages[0];
                // A 3 x 2 room drawn with the keys (one step each), the room named on the comments tab.
                foreach (Keys side in new[] { Keys.Right, Keys.Up, Keys.Left, Keys.Down })
                {
                    for (int i = 0; i < (side == Keys.Right || side == Keys.Left ? 3 : 2); i++)
                        Call(form, "OnKeyDown", new KeyEventArgs(side));
                    Call(form, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                    Call(form, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                }
                ((AreaDefined)room.AreaCodes[0]).Height = 2.5;
                ((TextBox)Field(form, "textBox_RoomName")).Text = "Kitchen";
                // A second page added in the pages dialog.
                Call(Field(form, "m_Form_DocumentPage"), "button_Add_Click", null, EventArgs.Empty);
                Assert.Equal(2, doc.Pages.Count);

                Entity walls = room.Layers[HardLayer.DefinedArea].LayerNode[0];
                object font = room.PageNode.Style[typeof(TextFont)], stroke = walls.Style[typeof(StrokeWidth)];
                Assert.NotNull(font);
                Assert.NotNull(stroke);

                ToolBar toolBar = (ToolBar)Field(form, "toolBar_Document");
                Call(toolBar, "OnButtonClick", new ToolBarButtonClickEventArgs((ToolBarButton)Field(form, "toolBarButton_ExportAllPages")));

                Assert.Same(font, room.PageNode.Style[typeof(TextFont)]);
                Assert.Same(stroke, walls.Style[typeof(StrokeWidth)]);
                // The window listens to the (static) soft cursor for good; later tests move it.
                SoftCursor.PositionChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "Cursor_PositionChanged");
                SoftCursor.CurrentChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "Cursor_CurrentChanged");
            }

            // Page 1's bitmap: from the middle outwards the walls are met where a 3 x 2 room fitted
            // to the 480 x 448 bitmap must have them; page 2 holds no room.
            using (Bitmap page1 = new Bitmap(Path.Combine(dir, "Sketch 1A (1).bmp")), page2 = new Bitmap(Path.Combine(dir, "Sketch 1A (2).bmp")))
            {
                Assert.Equal(new Size(480, 448), page1.Size);
                int left = Wall(page1, -1, 0), right = Wall(page1, 1, 0), top = Wall(page1, 0, -1), bottom = Wall(page1, 0, 1);
                Assert.InRange(right - left, 330, 440);
                Assert.InRange((right - left) / (double)(bottom - top), 1.4, 1.6);
                Assert.Equal(-1, Wall(page2, 1, 0));
            }

            // The workbook: a sheet per page with area, perimeter, height, wall area, volume in rows
            // 1-5, the room name in row 9 and the walls clockwise from the north-west corner from row 12.
            XmlDocument book = new XmlDocument();
            book.Load(Path.Combine(dir, "Sketch 1.pxl"));
            Assert.Equal("1:6 2:10 3:2.5 4:25 5:15 9:Kitchen 12:3 13:2 14:3 15:2", Cells(book, "Sheet1"));
            Assert.Equal("9:2", Cells(book, "Sheet2"));
        }

        // Where the first black pixel lies going from the bitmap's middle in the direction (dx, dy), or -1.
        static int Wall(Bitmap bitmap, int dx, int dy)
        {
            for (int x = 240, y = 224; x >= 0 && y >= 0 && x < bitmap.Width && y < bitmap.Height; x += dx, y += dy)
            {
                Color c = bitmap.GetPixel(x, y);
                if (c.R + c.G + c.B < 150)
                    return dx != 0 ? x : y;
            }
            return -1;
        }

        // The sheet's rows as "row:first cell".
        static string Cells(XmlDocument book, string sheet)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(book.NameTable);
            ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            string cells = "";
            foreach (XmlNode data in book.SelectNodes("//ss:Worksheet[@ss:Name='" + sheet + "']//ss:Row/ss:Cell[@ss:Index='1']/ss:Data", ns))
                cells += " " + data.ParentNode.ParentNode.Attributes["ss:Index"].Value + ":" + data.InnerText;
            return cells.Trim();
        }
    }
}
