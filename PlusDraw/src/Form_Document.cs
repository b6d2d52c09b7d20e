/*
 * Hosts one PlanView on the first tab of a tab control and binds it to the application's active
 * document, one page at a time. Opening a document sets ViewedPage, which rebuilds the input and
 * output view objects, fits the drawing and fills the Results labels from the page's first area
 * polyline. Keys, mouse events and distance-meter readings all end up in the plan view's own
 * handlers and the active LineTool. Zoom lives in the check marks of the zoom menu: each refit
 * runs at zoom 1, stores CADPositionAtZoom1, then reapplies the checked zoom, and the scroll bars
 * are pixel offsets from that stored point. The Comments tab edits four page comment slots, and
 * the third slot is kept equal to the page name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Apex.AppSettings;
using TelleZo;
using Apex.CE.Render;
using Apex.CF.Replacements;
using String = System.String;
using Apex.CF.Win32API;
using Apex.DOM;
using Apex.Render;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;
using Apex.Views;
using Apex.Views.DrawingTools;
using Apex.Views.ViewIO;
using Apex.Areas;

namespace PlusDraw
{
    /// <summary>
    /// Summary description for Form_Document.
    /// </summary>
    public class Form_Document : Form, IFrameWindowChildView, IViewIOable
    {

        
        // This must be static to avoid multiple instances of this unmanaged code object to cause context problems.
        private static Apex.Render.Engine m_Engine = Apex.CE.Render.Win32.Instance;

        // Percent by which the drawing is automatically enlarged when
        // being fit to fill the window
        private const float AutoFitMarginPercent = 0.1f;
        /// <summary>
        /// Height taken off the tab control's client area when the scroll bars are placed in
        /// ResizeControls: with a client height of 222 the vertical bar gets 200 pixels and the
        /// horizontal bar's top is 222 minus its own height minus 22.
        /// </summary>
        private const int TabHeight = 22;
        // Constant used to create the device and its bitmap
        private const int Bitmap_Width = 480;
        /// <summary>
        /// Together with Bitmap_Width this sizes the off-screen pixel buffer in
        /// ExportEntityAsBitmap, so every exported page image is 480 by 448 pixels whatever the
        /// size of the window.
        /// </summary>
        private const int Bitmap_Height = 448;
        // Private data members
        private System.Windows.Forms.MainMenu mainMenu_Document;
        private System.Windows.Forms.ImageList imageList_Document;
        private System.Windows.Forms.ToolBarButton toolBarButton_Arrows;
        private System.Windows.Forms.ToolBar toolBar_Document;
        private System.Windows.Forms.Panel panel_Document;
        private System.Windows.Forms.ToolBarButton toolBarButton_Zoom;
        private System.Windows.Forms.ToolBarButton toolBarButton_Separator1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_PlanView;
        private System.Windows.Forms.TabPage tabPage_Comments;
        private System.Windows.Forms.TabPage tabPage_Results;
        private System.Windows.Forms.ToolBarButton toolBarButton_Page;
        private System.Windows.Forms.StatusBar statusBar_Document;
        private System.Windows.Forms.Label label_Area;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label_Volume;
        private System.Windows.Forms.Label label_Perimeter;
        private System.Windows.Forms.Label label_WallArea;
        private System.Windows.Forms.ToolBarButton toolBarButton_ExportAllPages;
        private System.Windows.Forms.ContextMenu contextMenu_Zoom;
        private System.Windows.Forms.MenuItem menuItem_100P;
        private System.Windows.Forms.MenuItem menuItem_150P;
        private System.Windows.Forms.MenuItem menuItem_200P;
        private System.Windows.Forms.ToolBarButton toolBarButton_WallHeight;
        private System.Windows.Forms.ToolBarButton toolBarButton_SquareAutoClose;
        private System.Windows.Forms.TextBox textBox_RoomName;
        private System.Windows.Forms.TextBox textBox_FloorName;
        private System.Windows.Forms.TextBox textBox_OwnerName;
        private System.Windows.Forms.TextBox textBox_Comments;
        private System.Windows.Forms.ToolBarButton toolBarButton_New;
        private System.Windows.Forms.Label label_WallHeight;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        /// <summary>
        /// Both scroll bars are shown only when the zoom is above 1; their Maximum, LargeChange and
        /// Value are rebuilt in UpdateZoomControls and read back in the ValueChanged handlers.
        /// </summary>
        private System.Windows.Forms.VScrollBar vScrollBar_Document;
        private System.Windows.Forms.HScrollBar hScrollBar_Document;
        /// <summary>
        /// Created in the constructor and added to the first tab page; its Scene is swapped to the
        /// viewed page's node whenever ViewedPage changes.
        /// </summary>
        private TelleZo.PlanView m_PlanView;
        /// <summary>
        /// Both view objects are disposed and rebuilt for each new ViewedPage. Only one of them is
        /// enabled at a time, and m_CurrentView and m_KeyboardDimensionEntry.CurrentView always
        /// point at the enabled one.
        /// </summary>
        private Apex.Views.ViewIO.WindowViewInput m_ViewInput;
        private Apex.Views.ViewIO.WindowViewOutput m_ViewOutput;
        /// <summary>
        /// Shared by both view objects; it holds the typed or measured distance text and the
        /// measurement unit that SetUnit and the Excel export read.
        /// </summary>
        private KeyboardDimensionEntry m_KeyboardDimensionEntry;
        // Offset used by the cursor to snap to line vertexes
        private int m_cursorOffset;
        /// <summary>
        /// Its EnabledChanged event shrinks the panel to the visible desktop and refits the
        /// drawing; ResizeControls skips it while it is still null during construction.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel m_InputPanel;
        /// <summary>
        /// Page selection dialog; it is created once and its PageAdded and PageInserted events
        /// raise the PageAdded flag.
        /// </summary>
        private DocumentPage m_Form_DocumentPage;
        /// <summary>
        /// Distance meter connection supplied through the DistoConnection property; it stays null
        /// until the owner assigns one, and every use here checks for null first.
        /// </summary>
        private Apex.Disto.DistoConnection m_Disto;
        /// <summary>
        /// These two delegates are created once in the constructor so EnableInput and DisableInput
        /// add and remove the very same instances on each LineTool.
        /// </summary>
        private LineEventHandler lineEventHandler;
        private System.EventHandler activeEntityCreated;
        private Form_Document_Parent m_Parent;
        private DocumentWallHeight m_Form_DocumentWallHeight;
        private System.Windows.Forms.ToolBarButton toolBarButton_Save;
        private System.Windows.Forms.Label label_AreaUnit;
        private System.Windows.Forms.Label label_PerimeterUnit;
        private System.Windows.Forms.Label label_WallHeightUnit;
        private System.Windows.Forms.Label label_WallAreaUnit;
        private System.Windows.Forms.Label label_VolumeUnit;
        /// <summary>
        /// World location of the plan view right after a FitDrawing at zoom 1. The scroll bar
        /// positions are measured in control pixels from this point, so it has to be stored again
        /// after every refit.
        /// </summary>
        private Point2D CADPositionAtZoom1;
        private System.Windows.Forms.MenuItem menuItem_75P;
        private System.Windows.Forms.MenuItem menuItem_300P;
        private System.Windows.Forms.MenuItem menuItem_400P;
        private System.Windows.Forms.MenuItem menuItem_50P;
        private System.Windows.Forms.MenuItem menuItem_125P;
        /// <summary>
        /// False for a new sketch until the first distance reading or an explicit unit choice sets
        /// it; documents opened from file start as true, so a reading never changes their unit.
        /// </summary>
        private bool UnitsSetForThisSketch = false;

        // event handlers
        Apex.Disto.DistoConnection.DistoDistanceEventHandler EnteredDistanceEventHandler;
        Apex.Disto.DistoConnection.DistoDistanceEventHandler HorizontalDistanceEventHandler;
        Apex.Disto.DistoConnection.DistoDistanceEventHandler SlopeDistanceEventHandler;
        Apex.Disto.DistoConnection.DistoKeyEventHandler KeyEventHandler;
        EventHandler ReadySuccessEventHandler;
        EventHandler PowerOnReadyEventHandler;

        // data
        System.Reflection.MethodInfo PlanViewKeyDownMethod = null;
        System.Reflection.MethodInfo PlanViewKeyPressMethod = null;
        System.Reflection.MethodInfo PlanViewKeyUpMethod = null;
        System.Reflection.MethodInfo PlanViewMouseDownMethod = null;
        System.Reflection.MethodInfo PlanViewMouseMoveMethod = null;
        System.Reflection.MethodInfo PlanViewMouseUpMethod = null;
        Apex.DOM.FrameWindow m_ParentWindow = null;
        /// <summary>
        /// Decimal places used for every displayed result. With 2, an area of 3.14159 shows as
        /// "3.14~" and 2.5 shows as "2.5" with no marker.
        /// </summary>
        int SignificantDigits = 2;
        /// <summary>
        /// True only after UpdateCalculations has found a simple polyline; UpdateHeight relies on
        /// CalcedArea and CalcedPerimeter only while it is set. OpenDocument, CloseDocument and
        /// Abort clear it.
        /// </summary>
        bool CalcsSet = false;
        double CalcedArea = 0;
        double CalcedPerimeter = 0;
        /// <summary>
        /// Page currently shown; assign through ViewedPage, never directly, because the setter
        /// rebuilds the views and the labels.
        /// </summary>
        Apex.DOM.Page m_ViewedPage = null; 
        private Apex.Views.ViewIO.WindowViewIO m_CurrentView;
        Apex.Views.ViewIO.WindowViewOutput.MovedVertexEventHandler m_movedEvent;
        Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventHandler m_deleteSelectionEvent;
        Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventHandler m_startSelectedEvent;
        Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventHandler m_endSelectedEvent;
        /// <summary>
        /// LineTool currently drawing, or null while the output view is active; it is set by
        /// EnableInput or by the ViewedPage setter for an empty page, and cleared by DisableInput.
        /// </summary>
        Apex.Views.DrawingTools.LineTool m_ActiveLineTool = null;
        bool NonMetersDistance = false;
        /// <summary>
        /// Raised by the page dialog's add and insert events and read once after that dialog
        /// closes, to switch back to the drawing tab.
        /// </summary>
        bool PageAdded = false;

        // Child view implementation
        void Apex.DOM.IView.Close()
        {
            base.Close();
        }
        /// <summary>
        /// These explicit IView members forward to the Form's own Close, Focus, Size and
        /// ClientSize, so code holding the form as an IView acts on the real window.
        /// </summary>
        bool Apex.DOM.IView.Focus()
        {
            return base.Focus();
        }
        System.Drawing.Size Apex.DOM.IView.Size
        {
            get
            {
                return base.Size;
            }
        }
        System.Drawing.Size Apex.DOM.IView.ClientSize
        {
            get
            {
                return base.ClientSize;
            }
        }

        // Create the form and initialize it
        public Form_Document(Form_Document_Parent parent)
        {

            //turn Debug ON:
            System.Diagnostics.Debug.AutoFlush = true;
            //create new listeners for this process:
            System.Diagnostics.Debug.Listeners.Add(new MyTraceListener("PlusDraw.log"));

            // The image list is filled before InitializeComponent because that method assigns it
            // to the toolbar and the buttons refer to it by index.
            m_Parent = parent;
            // The order of these Adds fixes the ImageIndex values used in InitializeComponent: New
            // 0, Save 1, Page 2, ExportPage 3, ExportAllPages 4, Magnifier 5, SquareAutoClose 6,
            // WallHeight 7, Arrows 8. Inserting or reordering an icon shifts every later index.
            imageList_Document = new ImageList();
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.FileNew.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Save.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Page.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.ExportPage.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.ExportAllPages.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Magnifier.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.SquareAutoClose.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.WallHeight.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Arrows.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Properties.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Freeform.ico")));
            imageList_Document.Images.Add(new Icon((Assembly.GetExecutingAssembly()).GetManifestResourceStream("ToolbarButtons.Arc.ico")));
            imageList_Document.ImageSize = new Size(16, 16);
            // Creates the tab pages, scroll bars and labels that the following lines and SetUnit
            // use, so it must run before the plan view is added.
            InitializeComponent();
            m_PlanView = new PlanView();
            tabPage_PlanView.Controls.Add(m_PlanView);
            // RenderEngine is not yet set here, so ResizeControls only sizes the plan view and
            // UpdateZoomControls takes its branch that hides both scroll bars; m_InputPanel is
            // also still null, so the panel gets the whole area above the toolbar.
            ResizeControls();
            m_PlanView.Text = "PlusDraw document planview";
            m_PlanView.Location = new Point(0, 0);
            // The engine is the static instance shared by every document form, so all plan views
            // render through one engine object.
            m_PlanView.RenderEngine = m_Engine;
            // This scale is copied into the viewed page on every world view change.
            m_PlanView.WorldToUnitScale = 12;
            m_PlanView.Paint += new PaintEventHandler(m_PlanView_Paint);
            m_PlanView.MouseMove += new MouseEventHandler(m_PlanView_MouseMove);
            m_PlanView.MouseDown += new MouseEventHandler(m_PlanView_MouseDown);
            m_PlanView.MouseUp += new MouseEventHandler(m_PlanView_MouseUp);
            m_PlanView.KeyPress += new KeyPressEventHandler(m_PlanView_KeyPress);
            m_PlanView.KeyDown += new KeyEventHandler(m_PlanView_KeyDown);
            m_PlanView.WorldViewChanged += new WorldViewChangedHandler(m_PlanView_WorldViewChanged);
            // Converts one StepSize along X from world units to control pixels.
            m_cursorOffset = m_PlanView.WorldToControlSize(new TelleZo.Vector2D(Apex.DOM.Application.theApp.DrawingEnvironment.StepSize, 0.0)).Width;
            tabPage_PlanView.Text = "A";
            // A drawn software cursor: its hotspot sits at (15, 15) and it starts in the centre of
            // the client rectangle; m_PlanView_Paint draws it.
            Apex.CF.Replacements.Windows.Forms.Cursor cursor = new Apex.CF.Replacements.Windows.Forms.Cursor(typeof(Icon), "cross.ico");
            cursor.HotSpot = new Point(15, 15);
            Apex.CF.Replacements.Windows.Forms.Cursor.Current = cursor;
            Apex.CF.Replacements.Windows.Forms.Cursor.Position = PointToScreen(new Point((ClientRectangle.Left + ClientRectangle.Right)/2, (ClientRectangle.Top + ClientRectangle.Bottom)/2));
            // Any move or change of the software cursor invalidates the plan view, so the next
            // Paint draws it at its new place.
            Apex.CF.Replacements.Windows.Forms.Cursor.PositionChanged += new EventHandler(Cursor_PositionChanged);
            Apex.CF.Replacements.Windows.Forms.Cursor.CurrentChanged += new EventHandler(Cursor_CurrentChanged);
            this.VisibleChanged += new EventHandler(Form_Document_VisibleChanged);
            m_KeyboardDimensionEntry = new KeyboardDimensionEntry(m_PlanView, this);
            // m_ViewInput is still null at this point, so the entry has no current view until
            // ViewedPage is first set.
            m_KeyboardDimensionEntry.CurrentView = m_ViewInput;
            m_KeyboardDimensionEntry.DistanceTextChanged += new EventHandler(m_KeyboardDimensionEntry_DistanceTextChanged);
            // SetUnit writes into m_KeyboardDimensionEntry and the unit labels, so it must come
            // after both exist; no document is active yet, so no page is touched.
            SetUnit(Apex.DOM.Application.theApp.UnitSettings.DefaultUnit);
            // Created only after the first ResizeControls; until then ResizeControls treats the
            // input panel as closed.
            m_InputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            m_InputPanel.EnabledChanged += new EventHandler(m_InputPanel_EnabledChanged);
            m_Form_DocumentPage = new DocumentPage();
            m_Form_DocumentPage.PageAdded += new DocumentPage.PageEvent(m_Form_DocumentPage_PageAdded);
            m_Form_DocumentPage.PageInserted += new DocumentPage.PageEvent(m_Form_DocumentPage_PageInserted);
            lineEventHandler = new LineEventHandler(m_ActiveLineTool_Line);
            activeEntityCreated = new EventHandler(m_ActiveLineTool_ActiveEntityCreated);
            // The wall height dialog is given the current connection, which is null during
            // construction; the DistoConnection setter passes later connections on to it.
            m_Form_DocumentWallHeight = new DocumentWallHeight(this.DistoConnection);

            // Keys that reach the tab control are sent to this form's OnKeyPress and OnKeyDown,
            // which pass them on to the plan view through reflection.
            this.tabControl1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tabControl1_KeyPress);
            this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);

            
        }

        /// <summary>
        /// Disposes the plan view and both view objects only on an explicit Dispose, but clears the
        /// three fields in either case so later null checks skip them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_PlanView != null)
                    m_PlanView.Dispose();
                if (m_ViewInput != null)
                    m_ViewInput.Dispose();
                if (m_ViewOutput != null)
                    m_ViewOutput.Dispose();
                GC.SuppressFinalize(this);
            }
            m_PlanView = null;
            m_ViewInput = null;
            m_ViewOutput = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout for a 240 pixel wide screen: a toolbar docked at the bottom, and
        /// above it a panel holding the tab control and the status bar. The 100% zoom item starts
        /// checked, so GetUIZoom returns 1 before any zoom is chosen, and the Arrows toggle starts
        /// pushed, so the status bar is shown and space is reserved for it. The Comments tab holds
        /// four text boxes, which map to page comment slots 0 to 3 from top to bottom; the Results
        /// tab holds value labels with unit labels beside them.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form_Document));
            this.mainMenu_Document = new System.Windows.Forms.MainMenu();
            this.toolBar_Document = new MenuBarToolBar();
            this.toolBarButton_New = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_Save = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_Page = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_ExportAllPages = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_Zoom = new System.Windows.Forms.ToolBarButton();
            this.contextMenu_Zoom = new System.Windows.Forms.ContextMenu();
            this.menuItem_50P = new System.Windows.Forms.MenuItem();
            this.menuItem_75P = new System.Windows.Forms.MenuItem();
            this.menuItem_100P = new System.Windows.Forms.MenuItem();
            this.menuItem_125P = new System.Windows.Forms.MenuItem();
            this.menuItem_150P = new System.Windows.Forms.MenuItem();
            this.menuItem_200P = new System.Windows.Forms.MenuItem();
            this.menuItem_300P = new System.Windows.Forms.MenuItem();
            this.menuItem_400P = new System.Windows.Forms.MenuItem();
            this.toolBarButton_SquareAutoClose = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_WallHeight = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_Separator1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton_Arrows = new System.Windows.Forms.ToolBarButton();
            this.panel_Document = new System.Windows.Forms.Panel();
            this.statusBar_Document = new System.Windows.Forms.StatusBar();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_PlanView = new System.Windows.Forms.TabPage();
            this.vScrollBar_Document = new System.Windows.Forms.VScrollBar();
            this.hScrollBar_Document = new System.Windows.Forms.HScrollBar();
            this.tabPage_Comments = new System.Windows.Forms.TabPage();
            this.textBox_RoomName = new System.Windows.Forms.TextBox();
            this.textBox_Comments = new System.Windows.Forms.TextBox();
            this.textBox_FloorName = new System.Windows.Forms.TextBox();
            this.textBox_OwnerName = new System.Windows.Forms.TextBox();
            this.tabPage_Results = new System.Windows.Forms.TabPage();
            this.label_VolumeUnit = new System.Windows.Forms.Label();
            this.label_WallAreaUnit = new System.Windows.Forms.Label();
            this.label_WallHeightUnit = new System.Windows.Forms.Label();
            this.label_PerimeterUnit = new System.Windows.Forms.Label();
            this.label_AreaUnit = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label_WallHeight = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label_Volume = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label_Perimeter = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label_WallArea = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_Area = new System.Windows.Forms.Label();
            // 
            // toolBar_Document
            // 
            this.toolBar_Document.Buttons.Add(this.toolBarButton_New);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_Save);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_Page);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_ExportAllPages);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_Zoom);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_SquareAutoClose);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_WallHeight);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_Separator1);
            this.toolBar_Document.Buttons.Add(this.toolBarButton_Arrows);
            this.toolBar_Document.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_Document_ButtonClick);
            this.toolBar_Document.ImageList = this.imageList_Document;
            this.toolBar_Document.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // toolBarButton_New
            // 
            this.toolBarButton_New.ImageIndex = 0;
            // 
            // toolBarButton_Save
            // 
            this.toolBarButton_Save.ImageIndex = 1;
            // 
            // toolBarButton_Page
            // 
            this.toolBarButton_Page.ImageIndex = 2;
            // 
            // toolBarButton_ExportAllPages
            // 
            this.toolBarButton_ExportAllPages.ImageIndex = 4;
            // 
            // toolBarButton_Zoom
            // 
            this.toolBarButton_Zoom.DropDownMenu = this.contextMenu_Zoom;
            this.toolBarButton_Zoom.ImageIndex = 5;
            // 
            // contextMenu_Zoom
            // 
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_50P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_75P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_100P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_125P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_150P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_200P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_300P);
            this.contextMenu_Zoom.MenuItems.Add(this.menuItem_400P);
            // 
            // menuItem_50P
            // 
            this.menuItem_50P.Text = "50%";
            this.menuItem_50P.Click += new System.EventHandler(this.menuItem_50P_Click);
            // 
            // menuItem_75P
            // 
            this.menuItem_75P.Text = "75%";
            this.menuItem_75P.Click += new System.EventHandler(this.menuItem_75P_Click);
            // 
            // menuItem_100P
            // 
            this.menuItem_100P.Checked = true;
            this.menuItem_100P.Text = "100%";
            this.menuItem_100P.Click += new System.EventHandler(this.menuItem_100P_Click);
            // 
            // menuItem_125P
            // 
            this.menuItem_125P.Text = "125%";
            this.menuItem_125P.Click += new System.EventHandler(this.menuItem_125P_Click);
            // 
            // menuItem_150P
            // 
            this.menuItem_150P.Text = "150%";
            this.menuItem_150P.Click += new System.EventHandler(this.menuItem_150P_Click);
            // 
            // menuItem_200P
            // 
            this.menuItem_200P.Text = "200%";
            this.menuItem_200P.Click += new System.EventHandler(this.menuItem_200P_Click);
            // 
            // menuItem_300P
            // 
            this.menuItem_300P.Text = "300%";
            this.menuItem_300P.Click += new System.EventHandler(this.menuItem_300P_Click);
            // 
            // menuItem_400P
            // 
            this.menuItem_400P.Text = "400%";
            this.menuItem_400P.Click += new System.EventHandler(this.menuItem_400P_Click);
            // 
            // toolBarButton_SquareAutoClose
            // 
            this.toolBarButton_SquareAutoClose.ImageIndex = 6;
            // 
            // toolBarButton_WallHeight
            // 
            this.toolBarButton_WallHeight.ImageIndex = 7;
            // 
            // toolBarButton_Separator1
            // 
            this.toolBarButton_Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton_Arrows
            // 
            this.toolBarButton_Arrows.ImageIndex = 8;
            this.toolBarButton_Arrows.Pushed = true;
            this.toolBarButton_Arrows.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // panel_Document
            // 
            this.panel_Document.Controls.Add(this.statusBar_Document);
            this.panel_Document.Controls.Add(this.tabControl1);
            this.panel_Document.Size = new System.Drawing.Size(240, 272);
            // 
            // statusBar_Document
            // 
            this.statusBar_Document.Location = new System.Drawing.Point(0, 250);
            this.statusBar_Document.Size = new System.Drawing.Size(240, 22);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_PlanView);
            this.tabControl1.Controls.Add(this.tabPage_Comments);
            this.tabControl1.Controls.Add(this.tabPage_Results);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 248);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage_PlanView
            // 
            this.tabPage_PlanView.Controls.Add(this.vScrollBar_Document);
            this.tabPage_PlanView.Controls.Add(this.hScrollBar_Document);
            this.tabPage_PlanView.Location = new System.Drawing.Point(4, 4);
            this.tabPage_PlanView.Size = new System.Drawing.Size(232, 222);
            // 
            // vScrollBar_Document
            // 
            this.vScrollBar_Document.Location = new System.Drawing.Point(208, 72);
            this.vScrollBar_Document.Maximum = 91;
            this.vScrollBar_Document.ValueChanged += new System.EventHandler(this.vScrollBar_Document_ValueChanged);
            // 
            // hScrollBar_Document
            // 
            this.hScrollBar_Document.Location = new System.Drawing.Point(64, 192);
            this.hScrollBar_Document.Maximum = 91;
            this.hScrollBar_Document.ValueChanged += new System.EventHandler(this.hScrollBar_Document_ValueChanged);
            // 
            // tabPage_Comments
            // 
            this.tabPage_Comments.Controls.Add(this.textBox_RoomName);
            this.tabPage_Comments.Controls.Add(this.textBox_Comments);
            this.tabPage_Comments.Controls.Add(this.textBox_FloorName);
            this.tabPage_Comments.Controls.Add(this.textBox_OwnerName);
            this.tabPage_Comments.Location = new System.Drawing.Point(4, 4);
            this.tabPage_Comments.Size = new System.Drawing.Size(232, 222);
            this.tabPage_Comments.Text = "B";
            // 
            // textBox_RoomName
            // 
            this.textBox_RoomName.Location = new System.Drawing.Point(16, 56);
            this.textBox_RoomName.Size = new System.Drawing.Size(192, 22);
            this.textBox_RoomName.Text = "";
            this.textBox_RoomName.TextChanged += new System.EventHandler(this.textBox_RoomName_TextChanged);
            // 
            // textBox_Comments
            // 
            this.textBox_Comments.AcceptsReturn = true;
            this.textBox_Comments.Location = new System.Drawing.Point(16, 80);
            this.textBox_Comments.Multiline = true;
            this.textBox_Comments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_Comments.Size = new System.Drawing.Size(192, 64);
            this.textBox_Comments.Text = "";
            this.textBox_Comments.TextChanged += new System.EventHandler(this.textBox_Comments_TextChanged);
            // 
            // textBox_FloorName
            // 
            this.textBox_FloorName.Location = new System.Drawing.Point(16, 32);
            this.textBox_FloorName.Size = new System.Drawing.Size(192, 22);
            this.textBox_FloorName.Text = "";
            this.textBox_FloorName.TextChanged += new System.EventHandler(this.textBox_FloorName_TextChanged);
            // 
            // textBox_OwnerName
            // 
            this.textBox_OwnerName.Location = new System.Drawing.Point(16, 8);
            this.textBox_OwnerName.Size = new System.Drawing.Size(192, 22);
            this.textBox_OwnerName.Text = "";
            this.textBox_OwnerName.TextChanged += new System.EventHandler(this.textBox_OwnerName_TextChanged);
            // 
            // tabPage_Results
            // 
            this.tabPage_Results.Controls.Add(this.label_VolumeUnit);
            this.tabPage_Results.Controls.Add(this.label_WallAreaUnit);
            this.tabPage_Results.Controls.Add(this.label_WallHeightUnit);
            this.tabPage_Results.Controls.Add(this.label_PerimeterUnit);
            this.tabPage_Results.Controls.Add(this.label_AreaUnit);
            this.tabPage_Results.Controls.Add(this.pictureBox5);
            this.tabPage_Results.Controls.Add(this.label_WallHeight);
            this.tabPage_Results.Controls.Add(this.pictureBox4);
            this.tabPage_Results.Controls.Add(this.label_Volume);
            this.tabPage_Results.Controls.Add(this.pictureBox3);
            this.tabPage_Results.Controls.Add(this.label_Perimeter);
            this.tabPage_Results.Controls.Add(this.pictureBox2);
            this.tabPage_Results.Controls.Add(this.label_WallArea);
            this.tabPage_Results.Controls.Add(this.pictureBox1);
            this.tabPage_Results.Controls.Add(this.label_Area);
            this.tabPage_Results.Location = new System.Drawing.Point(4, 4);
            this.tabPage_Results.Size = new System.Drawing.Size(232, 222);
            this.tabPage_Results.Text = "C";
            // 
            // label_VolumeUnit
            // 
            this.label_VolumeUnit.Location = new System.Drawing.Point(192, 184);
            this.label_VolumeUnit.Size = new System.Drawing.Size(32, 16);
            // 
            // label_WallAreaUnit
            // 
            this.label_WallAreaUnit.Location = new System.Drawing.Point(192, 144);
            this.label_WallAreaUnit.Size = new System.Drawing.Size(32, 16);
            // 
            // label_WallHeightUnit
            // 
            this.label_WallHeightUnit.Location = new System.Drawing.Point(192, 104);
            this.label_WallHeightUnit.Size = new System.Drawing.Size(32, 16);
            // 
            // label_PerimeterUnit
            // 
            this.label_PerimeterUnit.Location = new System.Drawing.Point(192, 64);
            this.label_PerimeterUnit.Size = new System.Drawing.Size(32, 16);
            // 
            // label_AreaUnit
            // 
            this.label_AreaUnit.Location = new System.Drawing.Point(192, 24);
            this.label_AreaUnit.Size = new System.Drawing.Size(32, 16);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(16, 96);
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_WallHeight
            // 
            this.label_WallHeight.Location = new System.Drawing.Point(72, 104);
            this.label_WallHeight.Size = new System.Drawing.Size(112, 16);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(16, 176);
            this.pictureBox4.Size = new System.Drawing.Size(32, 32);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_Volume
            // 
            this.label_Volume.Location = new System.Drawing.Point(72, 184);
            this.label_Volume.Size = new System.Drawing.Size(112, 16);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(16, 56);
            this.pictureBox3.Size = new System.Drawing.Size(32, 32);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_Perimeter
            // 
            this.label_Perimeter.Location = new System.Drawing.Point(72, 64);
            this.label_Perimeter.Size = new System.Drawing.Size(112, 16);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(16, 136);
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_WallArea
            // 
            this.label_WallArea.Location = new System.Drawing.Point(72, 144);
            this.label_WallArea.Size = new System.Drawing.Size(112, 16);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 16);
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // label_Area
            // 
            this.label_Area.Location = new System.Drawing.Point(72, 24);
            this.label_Area.Size = new System.Drawing.Size(112, 16);
            // 
            // Form_Document
            // 
            this.Controls.Add(this.panel_Document);
            this.Controls.Add(this.toolBar_Document);
            this.MinimizeBox = false;
            this.Text = "Document";
        }

        /// <summary>
        /// Each delegate is created at most once; later calls keep the existing instances so
        /// handlers can be removed again.
        /// </summary>
        void InitDistoEventHandlers()
        {
            if (EnteredDistanceEventHandler == null)
                EnteredDistanceEventHandler = new Apex.Disto.DistoConnection.DistoDistanceEventHandler(m_Disto_EnteredDistance);

            if (HorizontalDistanceEventHandler == null)
                HorizontalDistanceEventHandler = new Apex.Disto.DistoConnection.DistoDistanceEventHandler(m_Disto_HorizontalDistance);

            if (SlopeDistanceEventHandler == null)
                SlopeDistanceEventHandler = new Apex.Disto.DistoConnection.DistoDistanceEventHandler(m_Disto_SlopeDistance);

            if (KeyEventHandler == null)
                KeyEventHandler = new Apex.Disto.DistoConnection.DistoKeyEventHandler(m_Disto_KeyPress);
        }

        /// <summary>
        /// Hooks the handlers onto the current connection and does nothing without one. Each call
        /// adds the handlers again, so calls must alternate with DisableDistoConnection or every
        /// reading is handled twice.
        /// </summary>
        void EnableDistoConnection()
        {
            InitDistoEventHandlers();
            if (m_Disto != null)
            {
                // hook event handlers to Disto object
                m_Disto.EnteredDistance += EnteredDistanceEventHandler;
                m_Disto.HorizontalDistance += HorizontalDistanceEventHandler;
                m_Disto.SlopeDistance += SlopeDistanceEventHandler;
                m_Disto.KeyPress += KeyEventHandler;
                m_Disto.Ready_Success += ReadySuccessEventHandler;
                m_Disto.PowerOn_Ready += PowerOnReadyEventHandler;
            }
        }

        /// <summary>
        /// Removing handlers that are not attached has no effect in .NET, so this can run before
        /// any Enable and more than once.
        /// </summary>
        void DisableDistoConnection()
        {
            if (m_Disto != null)
            {
                // unhook event handlers from the Disto object
                m_Disto.EnteredDistance -= EnteredDistanceEventHandler;
                m_Disto.HorizontalDistance -= HorizontalDistanceEventHandler;
                m_Disto.SlopeDistance -= SlopeDistanceEventHandler;
                m_Disto.KeyPress -= KeyEventHandler;
                m_Disto.Ready_Success -= ReadySuccessEventHandler;
                m_Disto.PowerOn_Ready -= PowerOnReadyEventHandler;
            }
        }

        /// <summary>
        /// Lookup order: the Disto/COMPort element of the application settings XML; otherwise a
        /// ComPortNumber DWORD in the registry, formatted so that 5 becomes "COM5:"; otherwise
        /// "COM8:". A value found outside the settings is written back into them before it is
        /// returned.
        /// </summary>
        public string DistoCOMPort
        {
            get
            {
                XmlDocument appsettingsxml = Apex.DOM.Application.theApp.AppSettingsXMLdocument;
                XmlNodeList disto_nodelist = appsettingsxml.GetElementsByTagName("Disto");
                XmlElement disto = null;
                if (disto_nodelist.Count > 0)
                    disto = disto_nodelist[0] as XmlElement;
                if (disto != null)
                {
                    XmlElement comport = disto["COMPort"];
                    if (comport != null)
                        return comport.InnerText;
                }
                string retVal = "";
                IntPtr hKey = IntPtr.Zero;
                // Opens the key with zero access flags and closes it after the read; a missing key
                // or value leaves retVal empty.
                if (RegistryAPI.RegOpenKeyEx(RegistryAPI.HKeyRoots.HKEY_LOCAL_MACHINE, @"SOFTWARE\Widcomm\BtConfig\Applications\0001", 0, 0, out hKey) == 0)
                {
                    uint ComPortNumber = 0;
                    if(RegistryAPI.RegQueryDWORD(hKey, "ComPortNumber", IntPtr.Zero, ref ComPortNumber)==0)
                        retVal = "COM" + ComPortNumber.ToString() + ":";
                    RegistryAPI.RegCloseKey(hKey);
                }
                if (retVal == "")
                    retVal = "COM8:"; // this is the default the Disto wants
                // temporarily detach the connection so that setting the port
                // only stores it in the settings
                Apex.Disto.DistoConnection tmpDisto = m_Disto;
                m_Disto = null;
                DistoCOMPort = retVal;
                m_Disto = tmpDisto;
                return retVal;
            }
            // Reopens an attached connection on the new port, then writes the value into the
            // settings XML, creating the Disto and COMPort elements when they are missing.
            set
            {
                if (m_Disto != null)
                {
                    m_Disto.CloseConnection();
                    m_Disto.OpenConnection(value);
                }

                XmlDocument appsettingsxml = Apex.DOM.Application.theApp.AppSettingsXMLdocument;
                XmlNodeList disto_nodelist = appsettingsxml.GetElementsByTagName("Disto");
                XmlElement disto = null;
                if (disto_nodelist.Count == 0)
                {
                    disto = appsettingsxml.CreateElement("Disto");
                    // The new Disto element is appended to the sibling of the document's first
                    // child, which is the root element when the first child is the XML
                    // declaration.
                    appsettingsxml.FirstChild.NextSibling.AppendChild(disto);
                }
                else
                    disto = disto_nodelist[0] as XmlElement;
                XmlElement comport = disto["COMPort"];
                if (comport == null)
                {
                    comport = appsettingsxml.CreateElement("COMPort");
                    disto.AppendChild(comport);
                }
                comport.InnerText = value;
            }
        }
        /// <summary>
        /// Moves the handlers from the old connection to the new one; they are attached only while
        /// a document is active, and OpenDocument attaches them otherwise. The wall height dialog
        /// always receives the new value.
        /// </summary>
        public Apex.Disto.DistoConnection DistoConnection
        {
            get
            {
                return m_Disto;
            }
            set
            {
                DisableDistoConnection();
                m_Disto = value;
                if (Apex.DOM.Application.theApp.ActiveDocument != null)
                    EnableDistoConnection();
                m_Form_DocumentWallHeight.DistoConnection = value;
            }
        }

        // override the resize event to resize the controls
        protected override void OnResize(EventArgs e)
        {
            ResizeControls();
            base.OnResize(e);
        }

        // the toolbar takes its height when it is shown
        protected override void OnLoad(EventArgs e)
        {
            ResizeControls();
            base.OnLoad(e);
        }

        // shown, a form comes to the front on the device, but not on an X display without a window manager
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                BeginInvoke(new MethodInvoker(BringToFront));
        }

        // override the closed event to close the document
        protected override void OnClosed(EventArgs e)
        {
            // Closing the window closes the document through CloseDocument, which saves it first
            // when it has unsaved changes.
            CloseDocument();
            base.OnClosed(e);
        }

        /// <summary>
        /// Runs the form modally through the helper and closes the document afterwards, so the
        /// document is saved and detached whichever way the dialog ends.
        /// </summary>
        public DialogResult ShowDialog(Control parent)
        {
            DialogResult dialogResult = Apex.CF.FormHelper.ShowDialog(this, parent);
            CloseDocument();
            return dialogResult;
        }

        /// <summary>
        /// Calls the plan view's protected OnKeyDown through reflection, so keys arriving at the
        /// form reach the plan view's own handlers and the active tool. The Disto key handler and
        /// the ViewedPage setter call this directly with made-up key events. Handled is set before
        /// the base call raises the form's KeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (PlanViewKeyDownMethod == null)
                PlanViewKeyDownMethod = m_PlanView.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewKeyDownMethod.Invoke(m_PlanView, vals);
            e.Handled = true;
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Same forwarding as OnKeyDown, for character input.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (PlanViewKeyPressMethod == null)
                PlanViewKeyPressMethod = m_PlanView.GetType().GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewKeyPressMethod.Invoke(m_PlanView, vals);
            e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Same forwarding for key release.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (PlanViewKeyUpMethod == null)
                PlanViewKeyUpMethod = m_PlanView.GetType().GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewKeyUpMethod.Invoke(m_PlanView, vals);
            e.Handled = true;
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Mouse events are forwarded the same way but are not marked handled.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (PlanViewMouseDownMethod == null)
                PlanViewMouseDownMethod = m_PlanView.GetType().GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewMouseDownMethod.Invoke(m_PlanView, vals);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (PlanViewMouseMoveMethod == null)
                PlanViewMouseMoveMethod = m_PlanView.GetType().GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewMouseMoveMethod.Invoke(m_PlanView, vals);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (PlanViewMouseUpMethod == null)
                PlanViewMouseUpMethod = m_PlanView.GetType().GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] vals = new object[] { e };
            PlanViewMouseUpMethod.Invoke(m_PlanView, vals);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Refits the drawing at zoom 1, stores that location as CADPositionAtZoom1, then applies
        /// the checked zoom. Fitting at any other zoom would give a reference point that does not
        /// match the scroll bar arithmetic.
        /// </summary>
        void UpdatePlanViewZoom()
        {
            if (m_PlanView.RenderEngine != null)
            {
                m_PlanView.Zoom = 1;
                m_PlanView.Tools.FitDrawing(TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
                CADPositionAtZoom1 = m_PlanView.WorldLocation;
                m_PlanView.Zoom = GetUIZoom();
            }
        }

        /// <summary>
        /// Shows the scroll bars only when the zoom is above 1, shrinks the plan view by their
        /// thickness, refits, and then sets their ranges from the new size. Example: a 208 by 178
        /// view at 2x gives horizontal Maximum 416 and LargeChange 208, so Value can reach 416 -
        /// 208 + 1 = 209.
        /// </summary>
        void UpdateZoomControls()
        {
            if (m_PlanView != null)
            {
                if (m_PlanView.RenderEngine != null)
                {
                    if (m_PlanView.Zoom > 1)
                    {
                        vScrollBar_Document.Visible = true;
                        hScrollBar_Document.Visible = true;
                    }
                    else
                    {
                        vScrollBar_Document.Visible = false;
                        hScrollBar_Document.Visible = false;
                    }
                    // The bounds are reset to the whole parent area before the bar widths are
                    // taken off; otherwise repeated calls would keep shrinking the view.
                    m_PlanView.Bounds = m_PlanView.Parent.ClientRectangle;
                    if (vScrollBar_Document.Visible)
                        m_PlanView.Width -= vScrollBar_Document.Width;
                    if (hScrollBar_Document.Visible)
                        m_PlanView.Height -= hScrollBar_Document.Height;
                    m_PlanView.SetNormalSize();
                    UpdatePlanViewZoom();
                    hScrollBar_Document.LargeChange = m_PlanView.Width;
                    vScrollBar_Document.LargeChange = m_PlanView.Height;
                    hScrollBar_Document.Maximum = (int)Math.Ceiling(m_PlanView.Width * m_PlanView.Zoom);
                    vScrollBar_Document.Maximum = (int)Math.Ceiling(m_PlanView.Height * m_PlanView.Zoom);
                    // below 100 % (no scroll bars) the offsets are negative, which a ScrollBar here refuses
                    hScrollBar_Document.Value = Math.Max(0, m_PlanView.WorldToControlPoint(m_PlanView.WorldLocation).X  - m_PlanView.WorldToControlPoint(CADPositionAtZoom1).X);
                    // ScrollOffset and the Height term are the exact inverse of what
                    // vScrollBar_Document_ValueChanged adds back, so setting Value here and
                    // reading it there gives the same world Y.
                    int ScrollOffset = m_PlanView.WorldToControlPoint(CADPositionAtZoom1).Y - vScrollBar_Document.Maximum;
                    vScrollBar_Document.Value = Math.Max(0, m_PlanView.WorldToControlPoint(m_PlanView.WorldLocation).Y  - m_PlanView.Height - ScrollOffset);
                }
                else
                {
                    vScrollBar_Document.Visible = false;
                    hScrollBar_Document.Visible = false;
                    m_PlanView.Bounds = m_PlanView.Parent.ClientRectangle;
                    m_PlanView.SetNormalSize();
                }
            }
            else
            {
                vScrollBar_Document.Visible = false;
                hScrollBar_Document.Visible = false;
            }
        }

        // On the device the toolbar lies in the menu bar below the client area; here it is docked
        // at the bottom of the client area, so the controls get the part above it.
        Rectangle ClientAboveToolBar
        {
            get
            {
                // The toolbar's height is taken off the bottom: a 240 by 294 client with a 22
                // pixel toolbar leaves 240 by 272, the panel's design size.
                return new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - toolBar_Document.Height);
            }
        }

        /// <summary>
        /// Lays out from the outside in: panel, tab control, scroll bars, plan view, then the zoom
        /// controls. Each step reads the bounds set by the one before it, so the order matters.
        /// </summary>
        void ResizeControls()
        {
            if (panel_Document != null)
            {
                if (m_InputPanel != null && m_InputPanel.Enabled)
                {
                    // With the on-screen keyboard open, the panel is clipped to the part of the
                    // visible desktop that lies above the toolbar.
                    panel_Document.Bounds = Rectangle.Intersect(RectangleToClient(m_InputPanel.VisibleDesktop), ClientAboveToolBar);
                }
                else
                {
                    panel_Document.Bounds = ClientAboveToolBar;
                }
                if (tabControl1 != null)
                {
                    // Room for the status bar is reserved only while the Arrows toggle is pushed;
                    // otherwise the tab control fills the panel.
                    if (statusBar_Document != null && toolBarButton_Arrows != null && toolBarButton_Arrows.Pushed)
                    {
                        tabControl1.Bounds = new Rectangle(0, 0, tabControl1.Parent.ClientRectangle.Width, tabControl1.Parent.ClientRectangle.Height - statusBar_Document.Bounds.Height);
                    }
                    else
                    {
                        tabControl1.Bounds = tabControl1.Parent.ClientRectangle;
                    }
                    if (tabControl1 != null)
                    {
                        vScrollBar_Document.Height = tabControl1.ClientRectangle.Height - TabHeight;
                        vScrollBar_Document.Top = tabControl1.ClientRectangle.Top;
                        vScrollBar_Document.Left = tabControl1.ClientRectangle.Right - vScrollBar_Document.Width;
                        hScrollBar_Document.Width = tabControl1.ClientRectangle.Width - vScrollBar_Document.Width;
                        hScrollBar_Document.Top = tabControl1.ClientRectangle.Bottom - hScrollBar_Document.Height - TabHeight;
                        hScrollBar_Document.Left = tabControl1.ClientRectangle.Left;
                    }
                }
                if (m_PlanView != null)
                {
                    // The plan view first takes its full parent area and the checked zoom, and
                    // UpdateZoomControls then trims it for any visible scroll bar.
                    m_PlanView.Bounds = m_PlanView.Parent.ClientRectangle;
                    m_PlanView.SetNormalSize();
                    if (m_PlanView.RenderEngine != null)
                    {
                        m_PlanView.Zoom = GetUIZoom();
                    }
                }
                UpdateZoomControls();

            }
        }

        /// <summary>
        /// Sets the unit everywhere it is held: the default unit, every page of the active
        /// document, the keyboard entry and the Results unit labels. When the input view is
        /// current, its rubber-line label format and its final dimension override are rebuilt with
        /// the first suffix listed for the unit.
        /// </summary>
        private void SetUnit(TelleZo.LinearUnits unit)
        {
            Apex.DOM.Application.theApp.UnitSettings.DefaultUnit = unit;
            if (Apex.DOM.Application.theApp.ActiveDocument != null)
            {
                if (Apex.DOM.Application.theApp.ActiveDocument.Pages.Count > 0)
                    foreach (Page page in Apex.DOM.Application.theApp.ActiveDocument.Pages)
                        page.WorldStandardUnits = unit;
            }
            m_KeyboardDimensionEntry.MeasurementUnit = unit;
            // Units other than feet, meters and inches leave the suffix empty, so the labels show
            // only "²" or "³". Meters gives "m", "m²" and "m³".
            String strUnit = "";
            switch (m_KeyboardDimensionEntry.MeasurementUnit)
            {
                case TelleZo.LinearUnits.Feet: strUnit = "ft"; break;
                case TelleZo.LinearUnits.Meters: strUnit = "m"; break;
                case TelleZo.LinearUnits.Inches: strUnit = "inch"; break;
            }
            label_PerimeterUnit.Text = strUnit;
            label_WallHeightUnit.Text = strUnit;
            label_WallAreaUnit.Text = strUnit + "²";
            label_AreaUnit.Text = strUnit + "²";
            label_VolumeUnit.Text = strUnit + "³";
            // During construction and whenever the output view is current this block is skipped,
            // so the dimension behaviors keep their previous unit.
            if (m_CurrentView is Apex.Views.ViewIO.WindowViewInput)
            {
                Apex.Views.ViewIO.WindowViewInput winview = (Apex.Views.ViewIO.WindowViewInput)m_CurrentView;
                Apex.AppSettings.InitialDimensionBehavior init = Apex.DOM.Application.theApp.DimensionBehavior.Initial;
                init.Unit = unit;
                init.Suffix = Apex.DOM.Application.theApp.UnitSettings.GetSuffixList(unit)[0];
                if (winview.LineTool.RubberLine.DimensionLabel != null)
                    winview.LineTool.RubberLine.DimensionLabel.LabelFormat = init.MakeFormat();
                Apex.AppSettings.FinalDimensionBehavior fin = Apex.DOM.Application.theApp.DimensionBehavior.Final;
                fin.Unit = unit;
                fin.Suffix = Apex.DOM.Application.theApp.UnitSettings.GetSuffixList(unit)[0];
                winview.FinalDimensionBehaviorOverride = fin;
            }
        }

        /// <summary>
        /// Closes (and saves) any open document, resets the per-sketch flags, forces 100% zoom and
        /// the drawing tab, then creates or opens the file, attaches this form as a view and shows
        /// page 0.
        /// </summary>
        public void OpenDocument(String DocumentName, bool Create)
        {
            CloseDocument();
            CalcsSet = false;
            UnitsSetForThisSketch = false;
            menuItem_100P.Checked = true;
            menuItem_100P_Click(null, EventArgs.Empty);
            this.tabControl1.SelectedIndex = 0;
            Apex.DOM.Application theApp = Apex.DOM.Application.theApp;
            if (Create)
            {
                UnitsSetForThisSketch = false;
                // Documents[0] is taken to be the document just added or opened, which relies on
                // CloseDocument above having removed the previous one.
                theApp.Documents.Add(DocumentName);
                theApp.Documents[0].DocumentNode.Style.Add(new TextFont(FontFamily.GenericMonospace, 5.0f, System.Drawing.FontStyle.Regular));
            }
            else
            {
                theApp.Documents.Open(DocumentName);
                UnitsSetForThisSketch = true;
            }
            theApp.ActiveDocument = theApp.Documents[0];
            theApp.ActiveDocument.Views.Add(this);
            // An opened file with no pages gets one page named "1", so ViewedPage below always has
            // a page to show.
            if (theApp.ActiveDocument.Pages.Count == 0)
                theApp.ActiveDocument.Pages.Add().Name = "1";
            // Brings each page's name and third comment into line before the page is shown.
            foreach (Page page in theApp.Documents[0].Pages)
                SetPageNameAsThirdComment(page);
            ViewedPage = theApp.ActiveDocument.Pages[0];
            // An opened file keeps the unit of its first page; a new sketch takes the application
            // default.
            if (!Create)
                SetUnit(theApp.ActiveDocument.Pages[0].WorldStandardUnits);
            else
                SetUnit(Apex.DOM.Application.theApp.UnitSettings.DefaultUnit);
            // Marks the setup as saved, so the changes made while opening do not make
            // CloseDocument save an untouched document.
            theApp.ActiveDocument.SetSaved();
            EnableDistoConnection();
        }

        /// <summary>
        /// Does nothing when the document has no unsaved changes. It hides any selection highlight,
        /// saves with the plan view at zoom 1 and then restores the previous zoom.
        /// </summary>
        public void SaveDocument()
        {
            Apex.DOM.Application theApp = Apex.DOM.Application.theApp;
            if (!theApp.ActiveDocument.Saved)
            {
                if(CurrentView is WindowViewOutputSingleSelection)
                    ((WindowViewOutputSingleSelection)CurrentView).HideSelection();

                Cursor.Current = Cursors.WaitCursor;
                float OldZoom = m_PlanView.Zoom;
                m_PlanView.Zoom = 1;
                theApp.ActiveDocument.Save();
                m_PlanView.Zoom = OldZoom;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves unsaved changes, detaches this view and closes the active document; the Disto
        /// handlers are removed even when no document is open.
        /// </summary>
        public void CloseDocument()
        {
            statusBar_Document.Text = "";
            CalcsSet = false;
            DisableDistoConnection();
            Apex.DOM.Application theApp = Apex.DOM.Application.theApp;
            if (theApp.ActiveDocument != null)
            {
                SaveDocument();
                theApp.ActiveDocument.Views.Remove(this);
                theApp.ActiveDocument.Close();
                theApp.ActiveDocument = null;
                ViewedPage = null;
            }
        }

        /// <summary>
        /// Like CloseDocument but discards unsaved changes, and it clears ViewedPage even when no
        /// document was active.
        /// </summary>
        public void Abort()
        {
            statusBar_Document.Text = "";
            CalcsSet = false;
            DisableDistoConnection();
            Apex.DOM.Application theApp = Apex.DOM.Application.theApp;
            if (theApp.ActiveDocument != null)
            {
                theApp.ActiveDocument.Views.Remove(this);
                theApp.ActiveDocument.Close();
                theApp.ActiveDocument = null;
            }
            ViewedPage = null;
        }

        // IChildView support members
        public PlanView PlanView
        {
            get
            {
                return m_PlanView;
            }
        }
        public FrameWindow ParentWindow
        {
            get
            {
                return m_ParentWindow;
            }
            set
            {
                m_ParentWindow = value;
            }
        }
        
        /// <summary>
        /// Symbols are always inserted at the world origin.
        /// </summary>
        public Point2D SymbolInsertPoint
        {
            get
            {
                return new Point2D(0.0, 0.0);
            }
        }
        // Return the poly line defining area found in the given area section
        TelleZo.PolyLine FindPolyDefined(Apex.Areas.AreaDefined areaDefined)
        {
            // Only the first geometry of the area's node is examined. It is accepted either as a
            // PolyLine or as a Line whose Current value is a PolyLine; anything else yields null.
            TelleZo.PolyLine poly = null;
            if (areaDefined.AreaCodeNode != null && areaDefined.AreaCodeNode.Geometry.Count > 0)
            {
                IGeometry geom = areaDefined.AreaCodeNode.Geometry[0];
                if (geom is Line)
                {
                    Line line = (Line)geom;
                    if (line.Current is PolyLine)
                    {
                        poly = (PolyLine)line.Current;
                    }
                }
                else if (geom is PolyLine)
                    poly = (PolyLine)geom;
            }
            return poly;
        }
        // Return the first area found with a poly line
        Apex.Areas.AreaDefined FindArea(Page page)
        {
            // Prefers the first area whose node holds a polyline and falls back to the first area
            // of any kind. It returns null for a null page or a page without area codes.
            Apex.Areas.AreaDefined foundDefine = null;
            if (page != null)
            {
                Apex.Areas.AreaCodeCollection codeList = page.AreaCodes;
                if ((codeList != null) && (codeList.Count >= 1))
                {
                    // first try to find an area with a PolyLine enclosing it
                    for (int x = 0; x < codeList.Count; x++)
                    {
                        Apex.Areas.AreaDefined areaDefined = (Apex.Areas.AreaDefined)codeList[x];
                        
                        PolyLine polyLine = FindPolyDefined(areaDefined);
                        if (polyLine != null)
                        {
                            foundDefine = areaDefined;
                            break;
                        }
                    }

                    // if there was no PolyLine, just pick any area
                    if (foundDefine == null)
                        foundDefine = (Apex.Areas.AreaDefined)codeList[0];
                }
            }
            return foundDefine;
        }

        Apex.Areas.AreaDefined FindPageArea()
        {
            return FindArea(m_ViewedPage);
        }

        void RemoveInvalidPageAreas()
        {
            // Matches are collected first and removed afterwards, because removing from AreaCodes
            // while it is being enumerated would break the foreach.
            ArrayList toRemove = new ArrayList();
            foreach(Apex.Areas.AreaDefined areaDefined in m_ViewedPage.AreaCodes)
            {
                if (areaDefined.AreaCodeNode == null || areaDefined.AreaCodeNode.Geometry.Count == 0)
                    toRemove.Add(areaDefined);
            }
            if (toRemove.Count > 0)
            {
                foreach (Apex.Areas.AreaDefined areaDefined in toRemove)
                    m_ViewedPage.AreaCodes.Remove(areaDefined);
            }
        }

        // This method returns true if Value has digits beyond DecimalPlaces
        static private bool HasMoreDecimals(double Value, int DecimalPlaces)
        {
            // Scales the value by 10^DecimalPlaces and checks for a fraction left over. With 2
            // places, 3.14159 becomes 314.159 and returns true. 1.1 becomes 110.00000000000001 and
            // returns false, because the 0.0001 tolerance absorbs floating-point noise.
            double TensToDecimalPlaces = 0;
            TensToDecimalPlaces = Value * Math.Pow(10, DecimalPlaces);
            if (Math.Abs(Math.Round(TensToDecimalPlaces) - TensToDecimalPlaces) <= 0.0001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recomputes only volume and wall area after a height change, reusing CalcedArea and
        /// CalcedPerimeter instead of reading the polyline again. Blank or "0" area and perimeter
        /// labels blank these results, and labels ending in "~" still pass the test. Example:
        /// cached area 12.5 and height 2.4 give volume 30.
        /// </summary>
        void UpdateHeight(AreaDefined foundDefine)
        {
            if (label_Area.Text != "0" && 
                label_Perimeter.Text != "0" && 
                label_Area.Text != "" && 
                label_Perimeter.Text != "")
            {
                double h = foundDefine.Height;
                Math.Round(h, SignificantDigits);
                if (CalcsSet)
                {
                    double volume = CalcedArea * h;
                    double Value = Math.Round(volume, SignificantDigits);
                    label_Volume.Text = Value.ToString();
                    if (HasMoreDecimals(volume, SignificantDigits))
                    {
                        label_Volume.Text += "~";
                    }

                    double wallArea = CalcedPerimeter * h;
                    double Value2 = Math.Round(wallArea, SignificantDigits);
                    label_WallArea.Text = Value2.ToString();
                    if (HasMoreDecimals(wallArea, SignificantDigits))
                    {
                        label_WallArea.Text += "~";
                    }
                }
                else
                {
                    label_Volume.Text = "0";
                    label_WallArea.Text = "0";
                }
            }
            else
            {
                label_Volume.Text = "";
                label_WallArea.Text = "";
            }
        }

        /// <summary>
        /// Takes the page's chosen area and its polyline and, for a simple polygon, fills all five
        /// result labels; "~" marks values that were rounded. Example: a 4 by 3 rectangle with
        /// height 2.5 gives area 12, perimeter 14, volume 30 and wall area 35.
        /// </summary>
        void UpdateCalculations()
        {
            if (m_ViewedPage != null && m_ViewedPage.AreaCodes.Count >= 1)
            {
                AreaDefined foundDefine = FindPageArea();
                TelleZo.PolyLine polyLine = null;
                if (foundDefine != null)
                {
                    polyLine = FindPolyDefined(foundDefine);
                }

                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();

                // A missing polyline or one that crosses itself sets every label to "0" and leaves
                // CalcsSet and the cached values as they were.
                if ((polyLine != null) && (polyLine.IsSimple == true))
                {
                    CalcsSet = true;
                    double area = polyLine.Area;
                    CalcedArea = area;
                    double Value = Math.Round(area, SignificantDigits);
                    label_Area.Text = Value.ToString();
                    if (HasMoreDecimals(area, SignificantDigits))
                    {
                        label_Area.Text += "~";
                    }

                    double perimeter = polyLine.Length;
                    CalcedPerimeter = perimeter;
                    double Value2 = Math.Round(perimeter, SignificantDigits);
                    label_Perimeter.Text = Value2.ToString();
                    if (HasMoreDecimals(perimeter, SignificantDigits))
                    {
                        label_Perimeter.Text += "~";
                    }   

                    double h = foundDefine.Height;
                    double ValueH = Math.Round(h, SignificantDigits);
                    label_WallHeight.Text = ValueH.ToString();
                    if (HasMoreDecimals(h, SignificantDigits))
                    {
                        label_WallHeight.Text += "~";
                    }

                    double volume = area * h;
                    double Value3 = Math.Round(volume, SignificantDigits);
                    label_Volume.Text = Value3.ToString();
                    if (HasMoreDecimals(volume, SignificantDigits))
                    {
                        label_Volume.Text += "~";
                    }

                    double wallArea = perimeter * h;
                    double Value4 = Math.Round(wallArea, SignificantDigits);
                    label_WallArea.Text = Value4.ToString();
                    if (HasMoreDecimals(wallArea, SignificantDigits))
                    {
                        label_WallArea.Text += "~";
                    }
                }
                else
                {
                    label_Area.Text = "0";
                    label_Perimeter.Text = "0";
                    label_WallArea.Text = "0";
                    label_Volume.Text = "0";
                    label_WallHeight.Text = "0";
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                Cursor.Hide();
            }
            else
            {
                // No page or no area codes blanks the labels; UpdateHeight then blanks volume and
                // wall area as well.
                label_Area.Text = "";
                label_Perimeter.Text = "";
                label_WallArea.Text = "";
                label_Volume.Text = "";
                label_WallHeight.Text = "";
            }
        }

        /// <summary>
        /// Copies comment slots 0 to 3 into the owner, floor, room and comments boxes, and blanks
        /// any box whose slot does not exist. Setting Text runs the TextChanged handlers when the
        /// text differs, and these write back into the page and pad its comments.
        /// </summary>
        void UpdateComments()
        {
            if (m_ViewedPage.Comments.Count > 0)
            {
                textBox_OwnerName.Text = m_ViewedPage.Comments[0];
            }
            else
            {
                textBox_OwnerName.Text = "";
            }
            if (m_ViewedPage.Comments.Count > 1)
            {
                textBox_FloorName.Text = m_ViewedPage.Comments[1];
            }
            else
            {
                textBox_FloorName.Text = "";
            }
            if (m_ViewedPage.Comments.Count > 2)
            {
                textBox_RoomName.Text = m_ViewedPage.Comments[2];
            }
            else
            {
                textBox_RoomName.Text = "";
            }
            if (m_ViewedPage.Comments.Count > 3)
            {
                textBox_Comments.Text = m_ViewedPage.Comments[3];
            }
            else
            {
                textBox_Comments.Text = "";
            }
        }

        public Page ViewedPage
        {
            get
            {
                return m_ViewedPage;
            }

            set
            {
                // Assigning the same page again does nothing, so re-selecting the shown page keeps
                // its tools and zoom.
                if (m_ViewedPage != value)
                {
                    statusBar_Document.Text = "";
                    m_ViewedPage = value;
                    // The old views are disposed before new ones are built; the keyboard entry is
                    // detached first so it never points at a disposed view.
                    m_KeyboardDimensionEntry.CurrentView = null;
                    if (m_ViewInput != null)
                    {
                        m_ViewInput.Dispose();
                        m_ViewInput = null;
                    }
                    if (m_ViewOutput != null)
                    {
                        m_ViewOutput.Dispose();
                        m_ViewOutput = null;
                    }
                    if (m_ViewedPage != null)
                    {
                        if (m_PlanView != null)
                        {
                            m_PlanView.Scene = m_ViewedPage.PageNode;
                        }
                        // New views start in output (selection) mode with its events hooked, and
                        // no LineTool is active.
                        m_ViewInput = new PlusDrawWindowViewInput(this, m_KeyboardDimensionEntry);
                        m_ViewOutput = WindowViewOutput.CreateInstance(this, m_KeyboardDimensionEntry);
                        m_CurrentView = m_ViewOutput;
                        m_CurrentView.Enable();
                        m_KeyboardDimensionEntry.CurrentView = m_ViewOutput;
                        EnableViewOutputEvents();
                        m_ActiveLineTool = null;
                        // Center the cursor in the view
                        Point ptScreenCoord = m_PlanView.PointToScreen(new Point(m_PlanView.Size.Width/2,m_PlanView.Size.Height/2));
                        Apex.CF.Replacements.Windows.Forms.Cursor.Position = ptScreenCoord;
                        
                        // Find the bounds of the entities with geometry against which the renderer 
                        // can check whether the view shows any of the image
                        double MinX, MinY, MaxX, MaxY;
                        // An extent with infinite bounds means the page node has nothing to
                        // measure, so drawing starts straight away with a NewShapeTool on the
                        // defined-area layer.
                        m_ViewedPage.PageNode.GetExtent(out MinX, out MinY, out MaxX, out MaxY);
                        if(double.IsInfinity(MinX) || double.IsInfinity(MinY) || double.IsInfinity(MaxX) || double.IsInfinity(MaxY))
                        {
                            // Nothing on the page is in drawable area or measured area, so we want to start with a New Shape Tool:
                            m_ActiveLineTool = new Apex.Views.DrawingTools.NewShapeTool(m_ViewedPage.Layers[HardLayer.DefinedArea]);
                            // The Enter sent next goes through OnKeyDown to the plan view, where
                            // the new tool creates its rubber line.
                            m_ActiveLineTool.EnableWindowViews();
                            // force creation of a tool rubber line:
                            OnKeyDown(new KeyEventArgs(Keys.Enter));
                        }
                        else
                        {
                            //Sizing the view to the bounds of the drawing
                            m_PlanView.Zoom = 1;
                            // FitDrawing runs at zoom 1, is repeated after an Update, and its
                            // result becomes the new scroll reference before the checked zoom is
                            // applied.
                            m_PlanView.Tools.FitDrawing(TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
                            m_PlanView.Update();
                            //Calling FitDrawing more than once sometimes seemed to find a better fit
                            m_PlanView.Tools.FitDrawing(TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
                            CADPositionAtZoom1 = m_PlanView.WorldLocation;
                            m_PlanView.Zoom = GetUIZoom();
                        }
                        // Results and comment boxes are refreshed only for a non-null page; with a
                        // null page they keep their last contents.
                        UpdateCalculations();
                        UpdateComments();
                    }
                    else if (m_PlanView != null)
                    {
                        m_PlanView.Scene = null;
                    }
                    if (m_PlanView != null)
                    {
                        m_PlanView.Invalidate();
                    }
                }
            }
        }
        public Apex.Views.ViewIO.WindowViewIO CurrentView
        {
            get
            {
                return m_CurrentView;
            }
        }

        /// <summary>
        /// Each delegate is created at most once so that the Disable method removes the very
        /// instance that was added.
        /// </summary>
        void InitOutputEventHandlers()
        {
            if (m_movedEvent == null)
                m_movedEvent = new WindowViewOutput.MovedVertexEventHandler(m_ViewOutput_OnMovedVertex);
            if (m_deleteSelectionEvent == null)
                m_deleteSelectionEvent = new WindowViewOutputSingleSelection.SingleSelectionEventHandler(m_ViewOutput_OnDeleteSelection);
            if (m_startSelectedEvent == null)
                m_startSelectedEvent = new WindowViewOutputSingleSelection.SingleSelectionEventHandler(m_ViewOutput_OnStartSelection);
            if (m_endSelectedEvent == null)
                m_endSelectedEvent = new WindowViewOutputSingleSelection.SingleSelectionEventHandler(m_ViewOutput_OnEndSelection);
        }

        /// <summary>
        /// The move event is hooked on every output view; the three selection events only when the
        /// view is a single-selection view.
        /// </summary>
        void EnableViewOutputEvents()
        {
            InitOutputEventHandlers();

            m_ViewOutput.OnMovedVertex += m_movedEvent;

            if (m_ViewOutput is Apex.Views.ViewIO.WindowViewOutputSingleSelection)
            {
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnDeleteSelection += m_deleteSelectionEvent;
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnStartSelection += m_startSelectedEvent;
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnEndSelection += m_endSelectedEvent;
            }
        }

        /// <summary>
        /// Must mirror EnableViewOutputEvents exactly; it expects m_ViewOutput to be set.
        /// </summary>
        void DisableViewOutputEvents()
        {
            m_ViewOutput.OnMovedVertex -= m_movedEvent;

            if (m_ViewOutput is Apex.Views.ViewIO.WindowViewOutputSingleSelection)
            {
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnDeleteSelection -= m_deleteSelectionEvent;
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnStartSelection -= m_startSelectedEvent;
                ((Apex.Views.ViewIO.WindowViewOutputSingleSelection)m_ViewOutput).OnEndSelection -= m_endSelectedEvent;
            }
        }

        /// <summary>
        /// Returns from drawing to selection: unhooks the tool, swaps the enabled view and
        /// recomputes the results, which the finished drawing may have changed.
        /// </summary>
        public void DisableInput()
        {
            if (m_ActiveLineTool != null)
            {
                m_ActiveLineTool.Line -= lineEventHandler;
                m_ActiveLineTool.ActiveEntityCreated -= activeEntityCreated;
                m_ActiveLineTool = null;
            }
            m_ViewOutput.Enable();
            m_ViewInput.Disable();
            EnableViewOutputEvents();
            m_CurrentView = m_ViewOutput;
            m_KeyboardDimensionEntry.CurrentView = m_ViewOutput;
            UpdateCalculations();
        }

        public void SetActiveViewAndDocument()
        {
        }
    
        /// <summary>
        /// Switches to drawing with the given tool. The snap tolerance is the default tolerance in
        /// pixels converted to world units along X, and it is recomputed on each world view change.
        /// </summary>
        public void EnableInput(Apex.Views.DrawingTools.LineTool linetool)
        {
            m_ActiveLineTool = linetool;
            m_ActiveLineTool.Line += lineEventHandler;
            m_ActiveLineTool.ActiveEntityCreated += activeEntityCreated;
            m_ActiveLineTool.POBSnapTolerance = m_PlanView.ControlToWorldSize( new Size(Apex.DOM.Application.theApp.DrawingEnvironment.DefaultTolerance, 0)).X;
            m_ViewOutput.Disable();
            DisableViewOutputEvents();
            m_ViewInput.Enable(linetool);
            m_CurrentView = m_ViewInput;
            m_KeyboardDimensionEntry.CurrentView = m_ViewInput;
        }

        public object Clone()
        {
            return null;
        }

        /// <summary>
        /// Used by each zoom handler before it checks its own item, so at most that item stays
        /// checked.
        /// </summary>
        void UncheckAllZoom()
        {
            menuItem_50P.Checked = false;
            menuItem_75P.Checked = false;
            menuItem_100P.Checked = false;
            menuItem_125P.Checked = false;
            menuItem_150P.Checked = false;
            menuItem_200P.Checked = false;
            menuItem_300P.Checked = false;
            menuItem_400P.Checked = false;
        }

        /// <summary>
        /// The first checked item in ascending order wins. With none checked this throws, so every
        /// path that clears the checks has to set one again.
        /// </summary>
        float GetUIZoom()
        {
            if (menuItem_50P.Checked)
                return 0.5f;
            if (menuItem_75P.Checked)
                return 0.75f;
            if (menuItem_100P.Checked)
                return 1f;
            if (menuItem_125P.Checked)
                return 1.25f;
            if (menuItem_150P.Checked)
                return 1.5f;
            if (menuItem_200P.Checked)
                return 2f;
            if (menuItem_300P.Checked)
                return 3f;
            if (menuItem_400P.Checked)
                return 4f;
            throw new InvalidOperationException("No zoom level is checked");
        }

        /// <summary>
        /// Each zoom handler acts only when the plan view is not already at its level; otherwise
        /// the check marks stay as they are.
        /// </summary>
        private void menuItem_50P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 0.5f)
            {
                m_PlanView.Zoom = 0.5f;
                UncheckAllZoom();
                menuItem_50P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_75P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 0.75f)
            {
                m_PlanView.Zoom = 0.75f;
                UncheckAllZoom();
                menuItem_75P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_100P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 1f)
            {
                m_PlanView.Zoom = 1f;
                UncheckAllZoom();
                menuItem_100P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_125P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 1.25f)
            {
                m_PlanView.Zoom = 1.25f;
                UncheckAllZoom();
                menuItem_125P.Checked = true;
                UpdateZoomControls();
            }
        }
        private void menuItem_150P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 1.5f)
            {
                m_PlanView.Zoom = 1.5f;
                UncheckAllZoom();
                menuItem_150P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_200P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 2f)
            {
                m_PlanView.Zoom = 2f;
                UncheckAllZoom();
                menuItem_200P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_300P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 3f)
            {
                m_PlanView.Zoom = 3f;
                UncheckAllZoom();
                menuItem_300P.Checked = true;
                UpdateZoomControls();
            }
        }

        private void menuItem_400P_Click(object sender, EventArgs e)
        {
            if (m_PlanView.Zoom != 4f)
            {
                m_PlanView.Zoom = 4f;
                UncheckAllZoom();
                menuItem_400P.Checked = true;
                UpdateZoomControls();
            }
        }

        /// <summary>
        /// Converts a pixel size into a world vector using the export device's transform between
        /// its Output and World spaces, rather than the on-screen plan view's transform.
        /// </summary>
        private TelleZo.Vector2D ControlToWorldSize(Apex.Render.Device device, Size size)
        {
            TelleZo.Vector2D[] vectors = new TelleZo.Vector2D[1] {new TelleZo.Vector2D(size.Width, size.Height)};
            device.TransformVectors(Apex.Render.Space.World, Apex.Render.Space.Output, vectors);
            return vectors[0];
        }

        /// <summary>
        /// Depth-first search that returns the first entity holding a polyline in its own geometry,
        /// directly or as a Line's Current value, and checks an entity's own geometry before its
        /// children. Returns null when none is found.
        /// </summary>
        private TelleZo.Entity FindPolyEntity(TelleZo.Entity entity)
        {
            if (entity.Geometry.Count > 0)
            {
                foreach (Apex.SceneGraph.Core.GeometryNode geoNode in entity.Geometry)
                {
                    if (geoNode.Geometry is PolyLine || (geoNode.Geometry is Line && ((Line)geoNode.Geometry).Current is PolyLine))
                        return entity;
                }
            }
            if (entity.Count > 0)
            {
                foreach (TelleZo.Entity child in entity)
                {
                    TelleZo.Entity foundEntity = FindPolyEntity(child);
                    if (foundEntity != null)
                        return foundEntity;
                }
            }
            return null;
        }
        /// <summary>
        /// Renders the entity into a fixed-size off-screen buffer and saves it to the file. It
        /// sizes text to 20 pixels and the area outline to 2 pixels for this buffer, draws a gray
        /// caption, and afterwards removes the caption and adds the saved font and stroke width
        /// back.
        /// </summary>
        private void ExportEntityAsBitmap(string filename, TelleZo.Entity entity)
        {
        
            Apex.Render.PixelBuffer pb = Apex.CE.Render.Win32.Instance.CreatePixelBuffer(Bitmap_Width, Bitmap_Height);
            
            // create rendering device
            Apex.Render.Device device = Apex.CE.Render.Win32.Instance.CreateDevice(pb);
            
            // coordinate graphics object creation
            TelleZo.CADGraphics gfx = new TelleZo.CADGraphics(device);
            gfx.UpdateView(new Rectangle(0, 0, Bitmap_Width, Bitmap_Height), 1f, 1f);

            TextFont oldFont = (TextFont)entity.Style[typeof(TextFont)];

            double worldFontSize;
            TelleZo.Entity polyEntity = FindPolyEntity(entity);
            StrokeWidth oldStrokeWidth = null;
            if (polyEntity != null)
                oldStrokeWidth = (StrokeWidth)polyEntity.Style[typeof(StrokeWidth)];
            // compute text size for Bitmap
            gfx.FitScene(entity, TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
            
            TelleZo.Vector2D vector    = ControlToWorldSize(device, new Size(20, 20));

            // The larger axis of the converted 20 by 20 pixel size is used, so the font is at
            // least 20 pixels tall whichever axis the fit scaled down more.
            worldFontSize               = Math.Abs(vector.X) > Math.Abs(vector.Y) ? Math.Abs(vector.X) : Math.Abs(vector.Y);

            //Add the text font first in case the bitmap didn't actually get renderer with it
            entity.Style.Add( new TextFont( FontFamily.GenericMonospace, (float)worldFontSize, System.Drawing.FontStyle.Regular));

            //Add an entity at the location where we want the text to go
            TelleZo.Vector2D polyVector    = ControlToWorldSize(device, new Size(2, 2));
            double polyWorldWidth           = Math.Abs(polyVector.X) > Math.Abs(polyVector.Y) ? Math.Abs(polyVector.X) : Math.Abs(polyVector.Y);
            if(polyEntity != null)
                polyEntity.Style.Add(new StrokeWidth((float)(polyWorldWidth)));

            // Fitting again after the style changes gives the render call below the layout that
            // includes them.
            gfx.FitScene(entity, TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);

            
            TelleZo.Entity textEntity = new TelleZo.Entity();
            // The caption entity sits at index 0 only during the render and is removed before the
            // file is saved, so the page keeps no trace of it.
            entity.Insert(0, textEntity);

            textEntity.Style.Add(TextAlignment.BottomLeft);
            textEntity.Style.Add(new TextFont(FontFamily.GenericMonospace, (float)worldFontSize, System.Drawing.FontStyle.Regular));
            textEntity.Style.Add(new FillColor(System.Drawing.KnownColor.Gray));
            // The caption is anchored by its bottom-left corner at the graphics' current world
            // location.
            TelleZo.TextVertex watermark = new TelleZo.TextVertex(" Sketch by Contoso Tools", gfx.WorldLocation);
            textEntity.Geometry.Add(watermark);
            // render the scene
            gfx.Render(entity, BackColor);
            
            entity.Remove(textEntity);
            entity.Style.Add(oldFont);
            if (polyEntity != null)
                polyEntity.Style.Add(oldStrokeWidth);
            // save the Bitmap
            pb.Save(filename);
        }

        /// <summary>
        /// Fills one sheet. Rows 0 to 4 hold area, perimeter, height, wall area and volume in
        /// column 0, with the unit in column 1. Rows 6 to 9 hold the comments, and the wall lengths
        /// start at row 11. Numbers are written only when the page has an area polyline.
        /// </summary>
        private void ExportToExcelSheet(IntPtr formatter, IntPtr sheet, Page page)
        {
            AreaDefined foundDefine = FindArea(page);
            TelleZo.PolyLine polyLine = null;
            if (foundDefine != null)
            {
                polyLine = FindPolyDefined(foundDefine);
                if (polyLine != null)
                {
                    double area = polyLine.Area;
                    double perimeter = polyLine.Length;
                    double height = foundDefine.Height;
                    double wallArea = height * perimeter;
                    double volume = height * area;
                    String unit = "";
                    switch (m_KeyboardDimensionEntry.MeasurementUnit)
                    {
                        case TelleZo.LinearUnits.Feet:
                            unit = "ft";
                            break;
                        case TelleZo.LinearUnits.Meters:
                            unit = "m";
                            break;
                        case TelleZo.LinearUnits.Inches:
                            unit = "inch";
                            break;
                    }
                    PXLFormatter.AddNumericCell(sheet, ref area, 0, 0);
                    PXLFormatter.AddLabelCell(sheet, unit + "²", 0, 1);
                    PXLFormatter.AddNumericCell(sheet, ref perimeter, 1, 0);
                    PXLFormatter.AddLabelCell(sheet, unit, 1, 1);
                    PXLFormatter.AddNumericCell(sheet, ref height, 2, 0);
                    PXLFormatter.AddLabelCell(sheet, unit, 2, 1);
                    PXLFormatter.AddNumericCell(sheet, ref wallArea, 3, 0);
                    PXLFormatter.AddLabelCell(sheet, unit + "²", 3, 1);
                    PXLFormatter.AddNumericCell(sheet, ref volume, 4, 0);
                    PXLFormatter.AddLabelCell(sheet, unit + "³", 4, 1);

                    if(polyLine.Count > 0)
                    {
                        // Picks the vertex with the smallest X, breaking ties by the larger Y. For
                        // (0,0), (0,5), (4,5), (4,0) it picks (0,5).
                        TelleZo.IVertex nw = polyLine.V1;
                        foreach (TelleZo.IVertex vertex in polyLine.VertexSet)
                        {
                            if (vertex.X < nw.X)
                                nw = vertex;
                            else if(vertex.X == nw.X)
                            {
                                if (vertex.Y > nw.Y)
                                    nw = vertex;
                            }
                        }
                        // Index of the segment that starts at that vertex; when none matches,
                        // listing starts from segment 0.
                        int Index = 0;
                        for (int j = 0; j < polyLine.Count; j++)
                            if (polyLine[j].V1 == nw)
                            {
                                Index = j;
                                break;
                            }
                        short RowIndex = 11;
                        double length = 0;
                        // Lists every segment length once, starting from the chosen vertex. With
                        // four segments and Index 2, winding -1 writes segments 2, 3, 0, 1 in rows
                        // 11 to 14. Any other nonzero winding steps back one first and goes
                        // backwards: 1, 0, 3, 2. A winding of 0 writes no lengths.
                        if (polyLine.WindingSign != 0)
                        {
                            if (polyLine.WindingSign == -1)
                            {
                                for (int j = Index; j < polyLine.Count; j++)
                                {
                                    TelleZo.ILine line = polyLine[j];
                                    length = line.Length;
                                    PXLFormatter.AddNumericCell(sheet, ref length, RowIndex, 0);
                                    PXLFormatter.AddLabelCell(sheet, unit, RowIndex, 1);
                                    RowIndex++;
                                }
                                for (int j = 0; j < Index; j++)
                                {
                                    TelleZo.ILine line = polyLine[j];
                                    length = line.Length;
                                    PXLFormatter.AddNumericCell(sheet, ref length, RowIndex, 0);
                                    PXLFormatter.AddLabelCell(sheet, unit, RowIndex, 1);
                                    RowIndex++;
                                }
                            }
                            else
                            {
                                if (Index == 0)
                                    Index = polyLine.Count - 1;
                                else
                                    Index--;
                                for (int j = Index; j >= 0; j--)
                                {
                                    TelleZo.ILine line = polyLine[j];
                                    length = line.Length;
                                    PXLFormatter.AddNumericCell(sheet, ref length, RowIndex, 0);
                                    PXLFormatter.AddLabelCell(sheet, unit, RowIndex, 1);
                                    RowIndex++;
                                }
                                for (int j = polyLine.Count - 1; j > Index; j--)
                                {
                                    TelleZo.ILine line = polyLine[j];
                                    length = line.Length;
                                    PXLFormatter.AddNumericCell(sheet, ref length, RowIndex, 0);
                                    PXLFormatter.AddLabelCell(sheet, unit, RowIndex, 1);
                                    RowIndex++;
                                }
                            }
                        }
                    }
                }
            }
            // Pads the page's own comment list so that slots 1 to 3 can be indexed below; the
            // export therefore changes the page's comments.
            if (page.Comments.Count < 4)
                page.Comments.AddRange(new string[] { "", "", "", "" });
            if (page.Comment != "")
            {
                PXLFormatter.AddLabelCell(sheet, page.Comment, 6, 0);
            }
            if (page.Comments[1] != "")
            {
                PXLFormatter.AddLabelCell(sheet, page.Comments[1], 7, 0);
            }
            if (page.Comments[2] != "")
            {
                PXLFormatter.AddLabelCell(sheet, page.Comments[2], 8, 0);
            }

            if (page.Comments[3] != "")
            {
                String tmp = page.Comments[3];

                // Each '\r' is stripped and adds 255 to the row value passed to AddRowInfo, which
                // starts at 255: "a\r\nb\r\nc" gives 765. The '\n' characters stay, and the cell
                // gets a word-wrap format.
                if (tmp.IndexOf('\r') != -1)
                {
                    short wordWrapFormatIndex = PXLFormatter.AddWordWrapFormat(formatter);
                    short newLineCount = 255;
                    
                    while (tmp.IndexOf('\r') != -1)
                    {
                        tmp = tmp.Remove(tmp.IndexOf('\r'), 1);//removes the '\r' so we can count how many there where and adjust the size apropiatly
                        newLineCount += 255;
                    }
                    PXLFormatter.AddRowInfo(sheet, 9, newLineCount);
                    PXLFormatter.AddLabelCellFormatted(sheet, tmp, 9, 0, wordWrapFormatIndex);
                }
                else
                {
                    PXLFormatter.AddLabelCell(sheet, tmp, 9, 0);
                }
            }
        }

        /// <summary>
        /// One workbook with a single sheet for the page. The formatter is created, made the
        /// default, written and destroyed in that order.
        /// </summary>
        private void ExportToExcel(String filename, Page page)
        {
            IntPtr formatter;
            PXLFormatter.CreatePXLFormatter(out formatter);
            PXLFormatter.SetDefaultPXLFormatter(formatter);
            IntPtr sheet;
            PXLFormatter.AddSheet(formatter, out sheet, "Sheet1");
            PXLFormatter.SetDefaultPXLFormatterSheet(sheet);
            ExportToExcelSheet(formatter, sheet, page);
            PXLFormatter.Write(formatter, filename);
            PXLFormatter.DestroyPXLFormatter(formatter);
        }

        /// <summary>
        /// One sheet per page, named "Sheet1" to "SheetN" in page order; a document without pages
        /// gives a workbook with no sheets.
        /// </summary>
        private void ExportToExcel(String filename, Document document)
        {
            IntPtr formatter;
            PXLFormatter.CreatePXLFormatter(out formatter);
            PXLFormatter.SetDefaultPXLFormatter(formatter);
            IntPtr sheet;
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PXLFormatter.AddSheet(formatter, out sheet, "Sheet" + (i + 1).ToString());
                PXLFormatter.SetDefaultPXLFormatterSheet(sheet);
                ExportToExcelSheet(formatter, sheet, document.Pages[i]);
            }
            PXLFormatter.Write(formatter, filename);
            PXLFormatter.DestroyPXLFormatter(formatter);
        }

        private void toolBar_Document_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // For an unsaved document: Yes saves through CloseDocument and No discards through
            // Abort, both before the parent starts a new document; Cancel changes nothing. A saved
            // document is dropped without a prompt.
            if (e.Button == toolBarButton_New)
            {
                Document doc = Apex.DOM.Application.theApp.ActiveDocument;
                if (doc.Saved == false)
                {
                    DialogResult result = MessageBox.Show("Do you want to save changes to " + doc.Name + "?", "PlusDraw", MessageBoxButtons.YesNoCancel, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.Yes)
                    {
                        CloseDocument();
                        m_Parent.NewDocument();
                    }
                    else if (result == DialogResult.No)
                    {
                        Abort();
                        m_Parent.NewDocument();
                    }
                    
                }
                else
                {
                    Abort();
                    m_Parent.NewDocument();
                }
                UpdateZoomControls();
            }
            else if (e.Button == toolBarButton_Save)
            {
                Document doc = Apex.DOM.Application.theApp.ActiveDocument;
                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = "*.ax2 (Apex sketch files)|*.ax2";
                saveDialog.FileName = doc.FullName;
                // The dialog starts in an "Apex" folder under the personal folder when one exists,
                // and in the personal folder otherwise.
                String DocumentsRoot = Apex.CF.Replacements.Environment.GetFolderPath(Apex.CF.Replacements.Environment.SpecialFolder.Personal);
                DirectoryInfo dirInfoFolder = new DirectoryInfo(DocumentsRoot);
                DirectoryInfo[] dirList = dirInfoFolder.GetDirectories("Apex");
                if (dirList.Length > 0)
                    saveDialog.InitialDirectory = dirList[0].FullName;
                else
                    saveDialog.InitialDirectory = dirInfoFolder.FullName;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    doc.FullName = saveDialog.FileName;
                    SaveDocument();
                }
            }
            else if (e.Button == toolBarButton_Zoom)
            {
                int buttonIndex = 0;
                for (int i = 0; i < toolBar_Document.Buttons.Count; i++)
                {
                    if (toolBar_Document.Buttons[i] == toolBarButton_Zoom)
                    {
                        buttonIndex = i;
                        break;
                    }
                }
                // Places the drop-down by the button's index and the menu's item count: the zoom
                // button is the fifth button (index 4), so x is 84, and eight items give y =
                // client bottom - 144.
                int x = buttonIndex * 21;
                int y = ClientRectangle.Bottom - contextMenu_Zoom.MenuItems.Count * 18;
                contextMenu_Zoom.Show(this, new Point(x, y));
            }
            else if (e.Button == toolBarButton_Page)
            {
                // The dialog opens on the shown page. Its choice is applied on OK, or also on
                // cancel when the shown page no longer belongs to the document.
                m_Form_DocumentPage.SelectedPage = ViewedPage;
                // a cancelled dialog still moves off a page it deleted
                if (m_Form_DocumentPage.ShowDialog(this) == DialogResult.OK || !((IList)Apex.DOM.Application.theApp.ActiveDocument.Pages).Contains(ViewedPage))
                {
                    ViewedPage = m_Form_DocumentPage.SelectedPage;
                }
                if (PageAdded)
                    this.tabControl1.SelectedIndex = 0;
                PageAdded = false;
                if (Apex.DOM.Application.theApp.ActiveDocument.Pages.Count > 0)
                {
                    // The unit is taken from the first page after every use of the page dialog.
                    SetUnit(Apex.DOM.Application.theApp.ActiveDocument.Pages[0].WorldStandardUnits);
                }
            }
            else if (e.Button == toolBarButton_Arrows)
            {
                // The Arrows toggle shows or hides the status bar, and ResizeControls gives its
                // space to the tab control or takes it back.
                if (e.Button.Pushed)
                {
                    statusBar_Document.Show();
                }
                else
                {
                    statusBar_Document.Hide();
                }
                ResizeControls();
            }
            else if(e.Button == toolBarButton_SquareAutoClose)
            {
                // Only a NewShapeTool can auto-close; with any other tool, or none, the button
                // does nothing.
                if (m_ActiveLineTool is NewShapeTool)
                    ((NewShapeTool)m_ActiveLineTool).SquareAutoClose();
            }
            else if(e.Button == toolBarButton_ExportAllPages)
            {
                Document doc = Apex.DOM.Application.theApp.ActiveDocument;
                FileInfo sketchFile = new FileInfo(doc.FullName);
                int PageNum = 1;
                foreach (Page page in doc.Pages)
                {
                    // For "dir\house.ax2" the pages become "dir\houseA (1).bmp", "dir\houseA
                    // (2).bmp" and so on, and the workbook becomes "dir\house.pxl".
                    String filename = sketchFile.DirectoryName + Path.DirectorySeparatorChar + sketchFile.Name.Remove(sketchFile.Name.Length-sketchFile.Extension.Length, sketchFile.Extension.Length) + "A ("+PageNum.ToString()+").bmp";
                    ExportEntityAsBitmap(filename, page.PageNode);
                    PageNum++;
                }
                ExportToExcel(sketchFile.DirectoryName + Path.DirectorySeparatorChar + sketchFile.Name.Remove(sketchFile.Name.Length-sketchFile.Extension.Length, sketchFile.Extension.Length) + ".pxl", doc);
            }
            else if (e.Button == toolBarButton_WallHeight)
            {
                // The dialog is prefilled with the label text while the Disto handlers here are
                // detached, and they are reattached afterwards whatever the result. Text still
                // equal to the label keeps the stored, unrounded height, and text that fails to
                // parse keeps the previous height. The height is written to the area only when a
                // view and an area exist.
                m_Form_DocumentWallHeight.WallHeight = label_WallHeight.Text;
                DisableDistoConnection();
                if (m_Form_DocumentWallHeight.ShowDialog(this) == DialogResult.OK)
                {
                    Apex.Areas.AreaDefined foundDefine = FindPageArea();
                    double height = 0;
                    if (foundDefine != null)
                        height = foundDefine.Height;
                    try
                    {
                        // the box still showing the rounded label leaves the height as it was
                        if (m_Form_DocumentWallHeight.WallHeight != label_WallHeight.Text)
                            height = double.Parse(m_Form_DocumentWallHeight.WallHeight);
                    }
                    catch (Exception error)
                    {
                        error.Equals(error);
                    }
                    double val = Math.Round(height, SignificantDigits);
                    label_WallHeight.Text = val.ToString();
                    if (HasMoreDecimals(height, SignificantDigits))
                    {
                        label_WallHeight.Text += "~";
                    }
                    if (CurrentView != null && foundDefine != null)
                    {
                        if (label_WallHeight.Text != "")
                        {
                            foundDefine.Height = height;
                        }
                        else
                        {
                            foundDefine.Height = 0;
                        }
                        UpdateHeight(foundDefine);
                    }
                }
                EnableDistoConnection();
            }
        }

        /// <summary>
        /// Both cursor events only request a repaint; m_PlanView_Paint draws the cursor itself.
        /// </summary>
        void Cursor_PositionChanged(object sender, EventArgs e)
        {
            m_PlanView.Invalidate();
        }

        void Cursor_CurrentChanged(object sender, EventArgs e)
        {
            m_PlanView.Invalidate();
        }

        // Here the window gets its place on the screen only when shown, after OpenDocument has put the
        // cursor on the first point of the wall tool: put it there again
        void Form_Document_VisibleChanged(object sender, EventArgs e)
        {
            // Reuses the world-view handler, which moves the cursor to the end of the tool's
            // current or last segment.
            if (Visible)
                m_PlanView_WorldViewChanged(m_PlanView, e);
        }

        /// <summary>
        /// The cursor is drawn onto the plan view after each paint, so anything that invalidates
        /// the view also redraws the cursor.
        /// </summary>
        void m_PlanView_Paint(object sender, PaintEventArgs e)
        {

            //draw the cursor
            if (e.Graphics != null)
                Apex.CF.Replacements.Windows.Forms.Cursor.DrawCurrent(sender as Control);
        }
        /// <summary>
        /// The software cursor follows the pointer unless the current view's drawing method
        /// excludes "Mouse"; the mouse down and up handlers below use the same rule.
        /// </summary>
        void m_PlanView_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_CurrentView.DrawingMethod == null || !m_CurrentView.DrawingMethod.Excludes.Contains("Mouse"))
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = (sender as Control).PointToScreen(new Point(e.X, e.Y));
            }
        }

        void m_PlanView_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_CurrentView.DrawingMethod == null || !m_CurrentView.DrawingMethod.Excludes.Contains("Mouse"))
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = (sender as Control).PointToScreen(new Point(e.X, e.Y));
            }
        }

        void m_PlanView_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_CurrentView.DrawingMethod == null || !m_CurrentView.DrawingMethod.Excludes.Contains("Mouse"))
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = (sender as Control).PointToScreen(new Point(e.X, e.Y));
            }
        }

        void m_PlanView_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        void m_PlanView_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Keeps on-screen sizes steady as the scale changes: page text about 15 pixels, the
        /// outline of the active entity (or else the page's first polyline entity) 2 pixels, and
        /// the snap tolerance at its default pixel size. It then moves the cursor to the end of the
        /// tool's current or last segment.
        /// </summary>
        void m_PlanView_WorldViewChanged(PlanView sender, EventArgs e)
        {
            m_cursorOffset = m_PlanView.WorldToControlSize(new TelleZo.Vector2D(Apex.DOM.Application.theApp.DrawingEnvironment.StepSize, 0.0)).Width;
            if (m_ViewedPage != null)
            {
                m_ViewedPage.WorldToUnitScale = m_PlanView.WorldToUnitScale;
            }
            TelleZo.Vector2D vector = m_PlanView.ControlToWorldSize(new Size(15, 15));
            double worldFontSize = Math.Abs(vector.X) > Math.Abs(vector.Y) ? Math.Abs(vector.X) : Math.Abs(vector.Y);

            if (m_ViewedPage != null)
            {
                m_ViewedPage.PageNode.Style.Add(new TextFont(FontFamily.GenericMonospace, (float)worldFontSize, System.Drawing.FontStyle.Regular));
            }
            if (m_ActiveLineTool != null && m_ActiveLineTool.ActiveEntity != null)
            {
                TelleZo.Vector2D outputVector   = m_PlanView.ControlToWorldSize(new Size(2, 2));
                double workWidth            = Math.Abs(outputVector.X) > Math.Abs(outputVector.Y) ? Math.Abs(outputVector.X) : Math.Abs(outputVector.Y);

                m_ActiveLineTool.ActiveEntity.Style.Add(new StrokeWidth((float)(workWidth)));
            }
            else
            {
                TelleZo.Entity polyEntity = null;
                if (ViewedPage != null)
                {
                    polyEntity = FindPolyEntity(ViewedPage.PageNode);
                }
                if (polyEntity != null)
                {
                    TelleZo.Vector2D outputVector   = m_PlanView.ControlToWorldSize(new Size(2, 2));
                    double workWidth            = Math.Abs(outputVector.X) > Math.Abs(outputVector.Y) ? Math.Abs(outputVector.X) : Math.Abs(outputVector.Y);
                    polyEntity.Style.Add(new StrokeWidth((float)(workWidth)));
                }
            }   

            if (m_ActiveLineTool != null)
            {
                m_ActiveLineTool.POBSnapTolerance = m_PlanView.ControlToWorldSize( new Size(Apex.DOM.Application.theApp.DrawingEnvironment.DefaultTolerance, 0)).X;
                if (m_ActiveLineTool.CurrentSegment != null)
                {
                    Point controlPt = m_PlanView.WorldToControlPoint(m_ActiveLineTool.CurrentSegment.V2.Position);
                    Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_PlanView.PointToScreen(controlPt);
                }
                else if (m_ActiveLineTool.LastSegment != null)
                {
                    Point controlPt = m_PlanView.WorldToControlPoint(m_ActiveLineTool.LastSegment.V2.Position);
                    Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_PlanView.PointToScreen(controlPt);
                }
            }
        }
        /// <summary>
        /// The status bar mirrors the distance text typed or measured so far.
        /// </summary>
        void m_KeyboardDimensionEntry_DistanceTextChanged(object sender, EventArgs e)
        {
            statusBar_Document.Text = m_KeyboardDimensionEntry.Distance;
        }

        /// <summary>
        /// Only the first reading of a new sketch sets the unit; opened files and later readings
        /// keep the unit already in use.
        /// </summary>
        void UpdateUnitFromDisto(TelleZo.LinearUnits unit)
        {
            if (UnitsSetForThisSketch == false)
            {
                UnitsSetForThisSketch = true;
                SetUnit(unit);
            }
        }

        /// <summary>
        /// Puts the measured distance into the keyboard entry as if it had been typed, takes the
        /// unit from the reading, and gives the rubber line's label the final dimension format.
        /// </summary>
        void UpdateFromDistoInformation(Apex.Disto.DistoDistance distance)
        {
            m_KeyboardDimensionEntry.Distance = distance.Distance.ToString();
            UpdateUnitFromDisto(DistoConverter.GetLinearUnit(distance));
            int decimalPlaces = DistoConverter.GetDecimalPlaces(distance);
            if (m_ActiveLineTool != null && m_ActiveLineTool.RubberLine != null)
            {
                if (m_ActiveLineTool.RubberLine.DimensionLabel != null)
                    m_ActiveLineTool.RubberLine.DimensionLabel.LabelFormat = Apex.DOM.Application.theApp.DimensionBehavior.Final.MakeFormat();
            }
        }
        void m_Disto_EnteredDistance(object sender, Apex.Disto.DistoConnection.DistoDistanceEventArgs e)
        {
            UpdateFromDistoInformation(e.Distance);

            // On devices other than DistoPlus5 the device display asks for a direction and waits
            // for a key, which comes back through m_Disto_KeyPress.
            if (m_Disto.DeviceType != Apex.Disto.DistoSDK.DistoDeviceType.DistoPlus5)
            {
                m_Disto.Online.DeleteDisplay();
                m_Disto.Online.DisplayText("Enter a ", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.DisplayText("direction.", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.ReadKey();
            }
        }

        void m_Disto_HorizontalDistance(object sender, Apex.Disto.DistoConnection.DistoDistanceEventArgs e)
        {
            UpdateFromDistoInformation(e.Distance);

            if (m_Disto.DeviceType != Apex.Disto.DistoSDK.DistoDeviceType.DistoPlus5)
            {
                m_Disto.Online.DeleteDisplay();
                m_Disto.Online.DisplayText("Enter a ", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.DisplayText("direction.", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.ReadKey();
            }
        }
        
        void m_Disto_SlopeDistance(object sender, Apex.Disto.DistoConnection.DistoDistanceEventArgs e)
        {
            UpdateFromDistoInformation(e.Distance);

            if (m_Disto.DeviceType != Apex.Disto.DistoSDK.DistoDeviceType.DistoPlus5)
            {
                m_Disto.Online.DeleteDisplay();
                m_Disto.Online.DisplayText("Enter a ", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.DisplayText("direction.", Apex.Disto.OnlineDisto.TextSize.Large, 0, 0);
                m_Disto.Online.ReadKey();
            }
        }
        /// <summary>
        /// Turns device keys into synthetic numeric keypad presses sent through OnKeyDown. On the
        /// Pro4 the top and bottom rows are swapped (device 1 gives NumPad7, device 7 gives
        /// NumPad1), and the device goes offline after every key, mapped or not. On the Plus5 the
        /// listed display, memory, off and level keys are ignored.
        /// </summary>
        void m_Disto_KeyPress(object sender, Apex.Disto.DistoConnection.DistoKeyEventArgs e)
        {
            if (e.LikelyDeviceType == Apex.Disto.DistoSDK.DistoDeviceType.DistoPro4)
            {
                switch (e.DistoPro4Key)
                {
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_1:
                        // 7: 103
                        OnKeyDown(new KeyEventArgs(Keys.NumPad7));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_2:
                        // 8: 104
                        OnKeyDown(new KeyEventArgs(Keys.NumPad8));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_3:
                        // 9: 105
                        OnKeyDown(new KeyEventArgs(Keys.NumPad9));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_4:
                        // 4: 100
                        OnKeyDown(new KeyEventArgs(Keys.NumPad4));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_6:
                        // 6: 102
                        OnKeyDown(new KeyEventArgs(Keys.NumPad6));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_7:
                        // 1: 97
                        OnKeyDown(new KeyEventArgs(Keys.NumPad1));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_8:
                        // 2: 98
                        OnKeyDown(new KeyEventArgs(Keys.NumPad2));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_9:
                        // 3: 99
                        OnKeyDown(new KeyEventArgs(Keys.NumPad3));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_INCH:
                        // enter: 13
                        OnKeyDown(new KeyEventArgs(Keys.Enter));
                        break;
                    case Apex.Disto.DistoSDK.DistoPro4KeyCodes.KEY_ON:
                        break;
                }
                m_Disto.GoOffline();
            }
            else if (e.LikelyDeviceType == Apex.Disto.DistoSDK.DistoDeviceType.DistoPlus5)
            {
                switch (e.DistoPlus5Key)
                {
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_DISPLAY_2D:
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_DISPLAY_3D:
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_MEMORY:
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_OFF:
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_LEVEL_TARGET:
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_CHECK:
                        // 7: 103
                        OnKeyDown(new KeyEventArgs(Keys.NumPad7));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_EDIT:
                        // 8: 104
                        OnKeyDown(new KeyEventArgs(Keys.NumPad8));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_SIZE:
                        // 9: 105
                        OnKeyDown(new KeyEventArgs(Keys.NumPad9));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_HEIGHT_AREA:
                        // 4: 100
                        OnKeyDown(new KeyEventArgs(Keys.NumPad4));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_VOLUME_MARK:
                        // 6: 102
                        OnKeyDown(new KeyEventArgs(Keys.NumPad6));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_COVER_MEASURE:
                        // 1: 97
                        OnKeyDown(new KeyEventArgs(Keys.NumPad1));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_FACTOR:
                        // 2: 98
                        OnKeyDown(new KeyEventArgs(Keys.NumPad2));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_ADD_MARK:
                        // 3: 99
                        OnKeyDown(new KeyEventArgs(Keys.NumPad3));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_DISTANCE:
                        // enter: 13
                        OnKeyDown(new KeyEventArgs(Keys.Enter));
                        break;
                    case Apex.Disto.DistoSDK.DistoPlus5KeyCodes.KEY_MEASURE:
                        // delete: 46
                        OnKeyDown(new KeyEventArgs(Keys.Delete));
                        break;
                }
            }
        }

        void m_InputPanel_EnabledChanged(object sender, EventArgs e)
        {
            // Opening or closing the on-screen keyboard changes the space available, so the layout
            // is redone and the drawing refitted at zoom 1 before the checked zoom is applied
            // again.
            ResizeControls();
            m_PlanView.Zoom = 1;
            m_PlanView.Tools.FitDrawing(TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
            CADPositionAtZoom1 = m_PlanView.WorldLocation;
            m_PlanView.Zoom = GetUIZoom();
            this.UpdateZoomControls();
        }

        private void textBox_OwnerName_TextChanged(object sender, System.EventArgs e)
        {
            // Four empty slots are appended whenever fewer than four exist, so a list of 2 grows
            // to 6. The owner box writes Comment rather than a numbered slot.
            if(m_ViewedPage.Comments.Count < 4)
                m_ViewedPage.Comments.AddRange(new string[] {"", "", "", ""});
            m_ViewedPage.Comment = textBox_OwnerName.Text;
        }

        private void textBox_FloorName_TextChanged(object sender, System.EventArgs e)
        {
            if (m_ViewedPage.Comments.Count < 4)
                m_ViewedPage.Comments.AddRange(new string[] { "", "", "", "" });
            m_ViewedPage.Comments[1] = textBox_FloorName.Text;
        }

        private void textBox_RoomName_TextChanged(object sender, System.EventArgs e)
        {
            // Editing the room name also renames the page, because with three or more comments
            // SetPageNameAsThirdComment copies slot 2 into Name.
            if (m_ViewedPage.Comments.Count < 4)
                m_ViewedPage.Comments.AddRange(new string[] { "", "", "", "" });
            m_ViewedPage.Comments[2] = textBox_RoomName.Text;
            SetPageNameAsThirdComment(m_ViewedPage);
        }

        private void textBox_Comments_TextChanged(object sender, System.EventArgs e)
        {
            if (m_ViewedPage.Comments.Count < 4)
                m_ViewedPage.Comments.AddRange(new string[] { "", "", "", "" });
            m_ViewedPage.Comments[3] = textBox_Comments.Text;
        }

        /// <summary>
        /// Refits the drawing after every line event. The cursor then moves to the end of the last
        /// segment when a segment was added or lines exist, and to its start otherwise.
        /// </summary>
        void m_ActiveLineTool_Line(LineTool sender, LineEventArgs e)
        {
            //Sizing the view to the bounds of the drawing
            m_PlanView.Zoom = 1;
            m_PlanView.Tools.FitDrawing(TelleZo.FitConstraint.ScaleXY, AutoFitMarginPercent);
            CADPositionAtZoom1 = m_PlanView.WorldLocation;
            m_PlanView.Zoom = GetUIZoom();
            UpdateZoomControls();
            if (e.SegmentAdded || e.NumberOfLines > 0)
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_PlanView.PointToScreen(m_PlanView.WorldToControlPoint(sender.LastSegment.V2.Position));
            }
            else
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_PlanView.PointToScreen(m_PlanView.WorldToControlPoint(sender.LastSegment.V1.Position));
            }
        }

        void m_ActiveLineTool_ActiveEntityCreated(object sender, EventArgs e)
        {
            AreaDefined areaDefined = null;

            // Each new shape gets an area using the "GLA1" code when the table has one, and the
            // table's first code otherwise. Adding it to the page is what lets FindArea and the
            // results find the shape.
            if (Apex.DOM.Application.theApp.Documents.AreaCodeTable["GLA1"] == null)
            {
                areaDefined = new AreaDefined(Apex.DOM.Application.theApp.Documents.AreaCodeTable[0]);
            }
            else
            {
                areaDefined = new AreaDefined(Apex.DOM.Application.theApp.Documents.AreaCodeTable["GLA1"]);
            }
            areaDefined.AreaCodeNode = m_ActiveLineTool.ActiveEntity;
            m_ViewedPage.AreaCodes.Add(areaDefined);
        }

        /// <summary>
        /// Moving a vertex or deleting a selection changes the polygon, so the results are
        /// recomputed.
        /// </summary>
        void m_ViewOutput_OnMovedVertex(object sender, WindowViewOutput.MovedVertexEventArgs e)
        {
            UpdateCalculations();
        }

        void m_ViewOutput_OnDeleteSelection(object sender, Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventArgs e)
        {
            UpdateCalculations();
        }

        void m_ViewOutput_OnStartSelection(object sender, Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventArgs e)
        {
            // Shows the text of the dimension attached to a selected segment. Every node in the
            // dimension layer must be a LinearDimension, or the foreach cast throws.
            if (e.SelectedGeometry is TelleZo.LineSegment)
            {
                TelleZo.LineSegment selectedLine = (TelleZo.LineSegment)e.SelectedGeometry;
                foreach (TelleZo.LinearDimension dimension in ViewedPage.Layers[HardLayer.Dimension].LayerNode)
                {
                    if (dimension.Line == selectedLine)
                    {
                        statusBar_Document.Text = dimension.Text;
                        break;
                    }
                }
            }
        }

        void m_ViewOutput_OnEndSelection(object sender, Apex.Views.ViewIO.WindowViewOutputSingleSelection.SingleSelectionEventArgs e)
        {
            statusBar_Document.Text = "";
        }

        /// <summary>
        /// Inverse of the vertical arithmetic in UpdateZoomControls: adding ScrollOffset and the
        /// view height back gives the control Y, which is then converted to a world Y while X stays
        /// as it is.
        /// </summary>
        private void vScrollBar_Document_ValueChanged(object sender, EventArgs e)
        {
            if (vScrollBar_Document.Visible)
            {
                int ScrollOffset = m_PlanView.WorldToControlPoint(CADPositionAtZoom1).Y - vScrollBar_Document.Maximum;
                int CADControlY = vScrollBar_Document.Value + ScrollOffset + m_PlanView.Height;
                double worldY = m_PlanView.ControlToWorldPoint(m_PlanView.WorldToControlPoint(m_PlanView.WorldLocation).X, CADControlY).Y;
                m_PlanView.WorldLocation = new Point2D(m_PlanView.WorldLocation.X, worldY);
            }
        }

        /// <summary>
        /// Adds the reference point's control X to the bar value and moves only the world X of the
        /// view.
        /// </summary>
        private void hScrollBar_Document_ValueChanged(object sender, EventArgs e)
        {
            if (hScrollBar_Document.Visible)
            {
                // set view x to slider x
                int CADControlX = hScrollBar_Document.Value + m_PlanView.WorldToControlPoint(CADPositionAtZoom1).X;
                double worldX = m_PlanView.ControlToWorldPoint(CADControlX, m_PlanView.WorldToControlPoint(m_PlanView.WorldLocation).Y).X;
                m_PlanView.WorldLocation = new Point2D(worldX, m_PlanView.WorldLocation.Y);
            }
        }

        /// <summary>
        /// Selecting the drawing tab gives focus to the plan view, so keys go to the drawing.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // this function is supposed to set the focus 
            // on this tab control and its corresponding child
            // controls appropriately
            if (tabControl1.SelectedIndex == 0)
            {
                this.tabControl1.Focus();
                this.m_PlanView.Focus();
            }
        }

        /// <summary>
        /// Both handlers forward to the overrides above, which pass the key on to the plan view.
        /// </summary>
        private void tabControl1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        /// <summary>
        /// A new page gets its third comment set from its name, and the flag switches back to the
        /// drawing tab once the page dialog closes.
        /// </summary>
        private void m_Form_DocumentPage_PageAdded(object sender, DocumentPage.PageEventArgs e)
        {
            SetThirdCommentAsPageName(e.Page);
            PageAdded = true;
        }

        private void m_Form_DocumentPage_PageInserted(object sender, DocumentPage.PageEventArgs e)
        {
            SetThirdCommentAsPageName(e.Page);
            PageAdded = true;
        }
        /// <summary>
        /// Three or more comments set the page name from slot 2. Fewer than four then pads the list
        /// and writes the name back into slot 2. A fresh page with no comments ends with four
        /// entries and slot 2 equal to its name.
        /// </summary>
        void SetPageNameAsThirdComment(Page page)
        {
            if (page.Comments.Count >= 3)
                page.Name = page.Comments[2];
            if (page.Comments.Count < 4)
                SetThirdCommentAsPageName(page);
        }
        /// <summary>
        /// Pads one empty entry at a time up to exactly four, then overwrites slot 2 with the page
        /// name.
        /// </summary>
        void SetThirdCommentAsPageName(Page page)
        {
            while (page.Comments.Count < 4)
                page.Comments.Add(""); //empty out if not set...
            page.Comments[2] = page.Name;
        }
	}
}
