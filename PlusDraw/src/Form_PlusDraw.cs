/*
 * Runs the main window, which lists the .ax2 files of the Apex folder under My Documents and opens
 * each chosen one in a Form_Document shown as a modal dialog. Main either opens a file passed on
 * the command line directly in that document form, or builds this window and, through PreRun,
 * starts a new numbered sketch when the list is empty. The toolbar starts new sketches, shows the
 * about box and copies a COM port choice into the document form. One DistoConnection is shared
 * with the document form: it is closed when a window-position message puts this window behind the
 * desktop, and reopened on the document's port when the window returns. On closing, the
 * application settings are written to appsettings.xml, and the document form and the list are
 * released.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

using System.Reflection;

using System.Resources;

using Microsoft.WindowsCE.Forms;

using Apex;

using Apex.SceneGraph;
using Apex.Views.DrawingTools;

using Apex.CE.Render;

using Apex.DOM;

using Apex.Views;
using static Apex.Views.ViewIO.WindowViewInput;

using Apex.CE.UI;
using Apex.CE.UI.DocList;




namespace PlusDraw
{
	/// <summary>
	/// Summary description for PlusDraw.
	/// </summary>
	public class Form_PlusDraw : System.Windows.Forms.Form, Form_Document_Parent
	{
		private System.Windows.Forms.MainMenu mainMenu_PlusDraw;
		private System.Windows.Forms.ImageList imageList_PlusDraw;
		private System.Windows.Forms.ToolBar toolBar_PlusDraw;
		private System.Windows.Forms.ToolBarButton toolBarButton_FileNew;
		private System.Windows.Forms.ToolBarButton toolBarButton_About;
		private System.Windows.Forms.ToolBarButton toolBarButton_COMPortChoose;

		private DocumentList m_DocList;

		private Form_Document m_Form_Document;
		/// <summary>
		/// Kept in a field so that m_Form_Document_Load can remove the same delegate it was added
		/// with; it stays null until PreRun first needs it.
		/// </summary>
		private EventHandler Load_m_Form_Document = null;
		/// <summary>
		/// The same object is given to m_Form_Document; this form only closes and reopens it as the
		/// window is moved behind or back in front of the desktop.
		/// </summary>
		private Apex.Disto.DistoConnection m_DistoConnection;

		private PlusDrawAbout m_About;
		private DocumentCOMPort m_Form_DocumentCOMPort;

		private InputPanel m_InputPanel;

		private Apex.CF.SubclassHelper m_Subclass;

		/// <summary>
		/// Set when the window is placed behind the desktop window; the next top-level position
		/// change clears it and reconnects.
		/// </summary>
		private bool Minimized = false;


		public Form_PlusDraw()
		{
			//
			// Make the ImageList
			//
			imageList_PlusDraw = new ImageList();
			// Images are added in the order of the ImageIndex values set in InitializeComponent: 0
			// for new file, 1 for COM port and 2 for about.
			imageList_PlusDraw.Images.Add(new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("ToolbarButtons.FileNew.ico")));
			imageList_PlusDraw.Images.Add(new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("ToolbarButtons.BluetoothCOMPort.ico")));
			imageList_PlusDraw.Images.Add(new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("ToolbarButtons.Properties.ico")));
			imageList_PlusDraw.ImageSize = new Size(16, 16);

			//
			// In order for XSD to run correctly, the CF Application name 
			// (and possibly other values as well) must be set to prevent 
			// it from throwing an exception
			//
			Apex.CF.Replacements.Windows.Forms.Application.ProductName = "PlusDraw";
			Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Make sure the Apex directory exists, and, if it doesn't, 
			// create it
			//
			String My_Documents = (Apex.CF.Replacements.Environment.GetFolderPath(Apex.CF.Replacements.Environment.SpecialFolder.MyDocuments));
			DirectoryInfo Dir = new DirectoryInfo(My_Documents);
			// An empty result means the Apex folder is missing; it has to exist because
			// m_DocList.Folder points to it below.
			DirectoryInfo [] ApexFolder = Dir.GetDirectories("Apex");
			if(ApexFolder.Length == 0)
			{
				Dir.CreateSubdirectory("Apex");
			}

			m_DocList = new DocumentList();

			this.Controls.Add(m_DocList);
			// These bounds fill the whole client area only at first; ResizeForSIP later keeps the
			// list above the toolbar and the input panel.
			m_DocList.Bounds = this.ClientRectangle;

			m_DocList.Filter = "Apex v2 files (*.ax2)|*.ax2";
			m_DocList.FilterIndex = 0;
			m_DocList.Folder = "Apex";

			m_DocList.ItemActivated += new DocumentListNotificationEvent(m_DocList_ItemActivated);

			m_DocList.Font = new Font(m_DocList.Font.Name, m_DocList.Font.Size - 1, FontStyle.Bold);

			m_DocList.KeyDown += new KeyEventHandler(m_DocList_KeyDown);

			Apex.DOM.Application app = new Apex.DOM.Application();
			// Without a Source attribute the table defaults to axwdda1.xml; in either case only
			// the file name is kept and joined to the directory of the executable.
			if(!app.Tables.AreaCodeTableElement.HasAttribute("Source"))
			{
				app.Tables.AreaCodeTableSource = "axwdda1.xml";
			}

			System.IO.FileInfo areaCodeFile = new FileInfo(app.Tables.AreaCodeTableSource);
			AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
			// CodeBase is a URI, so it is turned into a local path before its directory is taken.
			FileInfo fi = new FileInfo(new Uri(assemblyName.CodeBase).LocalPath);
			app.Tables.AreaCodeTableSource = Path.Combine(fi.DirectoryName, areaCodeFile.Name);

			m_About = new PlusDrawAbout();

			m_Form_Document = new Form_Document(this);
			m_Form_DocumentCOMPort = new DocumentCOMPort();

			// The connection is built on the port the document form holds at this point, and the
			// form is then given the same connection.
			m_DistoConnection = new Apex.Disto.DistoConnection(m_Form_Document.DistoCOMPort);
			m_Form_Document.DistoConnection = m_DistoConnection;

			m_InputPanel = new InputPanel();
			m_InputPanel.EnabledChanged += new System.EventHandler(this.m_InputPanel_EnabledChanged);

			// Subclassing passes the raw window messages to m_Subclass_RecievedMessage, which
			// reacts to WM_WINDOWPOSCHANGED.
			m_Subclass = new Apex.CF.SubclassHelper(this);
			m_Subclass.RecievedMessage += new Apex.CF.SubclassHelper.RecievedMessageEventHandler(this.m_Subclass_RecievedMessage);

			// sometimes customers are clueless, and they think that the application
			// isn't working unless the window is placed in front
			if (m_DocList.Items.Count == 0)
			{
				// The window stays hidden while there are no sketches; PreRun shows it again and
				// then opens a new sketch over it.
				Hide();
				System.Windows.Forms.Application.DoEvents();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(m_DocList != null)
				{
					m_DocList.Dispose();
				}
				// Clean up any components being used.
				if(m_Subclass != null)
				{
					m_Subclass.Dispose();
				}
				GC.SuppressFinalize(this);
			}
			// These are cleared even when not disposing, so that ResizeForSIP and OpenDocument,
			// which test for null, treat the list as gone.
			m_DocList = null;
			m_Form_Document = null;
			
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu_PlusDraw = new System.Windows.Forms.MainMenu();
			this.toolBar_PlusDraw = new MenuBarToolBar();
			this.toolBarButton_FileNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton_COMPortChoose = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton_About = new System.Windows.Forms.ToolBarButton();
			this.toolBar_PlusDraw.Buttons.Add(this.toolBarButton_FileNew);
			this.toolBar_PlusDraw.Buttons.Add(this.toolBarButton_COMPortChoose);
			this.toolBar_PlusDraw.Buttons.Add(this.toolBarButton_About);
			this.toolBar_PlusDraw.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_PlusDraw_ButtonClick);
			this.toolBar_PlusDraw.ImageList = imageList_PlusDraw;
			this.toolBar_PlusDraw.Dock = System.Windows.Forms.DockStyle.Bottom;

			this.toolBarButton_FileNew.ImageIndex = 0;
			this.toolBarButton_COMPortChoose.ImageIndex = 1;
			this.toolBarButton_About.ImageIndex = 2;

			// 
			// Form_PlusDraw
			// 
			this.Controls.Add(this.toolBar_PlusDraw);
			this.Menu = this.mainMenu_PlusDraw;
			this.Text = "PlusDraw";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args) 
		{
			Form_Document document;

			// With a file argument this window is built only to get its document form; the
			// document form is run as the main window and the list is never run.
			if(args.Length > 0)
			{
				//
				// The application has been started with a file as the command
				// line parameter, so just open that file, and run
				//
				Apex.CF.Replacements.Windows.Forms.Application.ProductName = "PlusDraw";
				Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				Apex.DOM.Application app = new Apex.DOM.Application();
				if(!app.Tables.AreaCodeTableElement.HasAttribute("Source"))
					app.Tables.AreaCodeTableSource = "axwdda1.xml";
				app.Tables.AreaCodeTableSource = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.GetFileName(app.Tables.AreaCodeTableSource));
				
				document = new Form_PlusDraw().m_Form_Document;
				// NewDocument passes true with a generated name; here the given path is opened as
				// an existing file.
				document.OpenDocument(args[0], false);

				System.Windows.Forms.Application.Run(document);
			}
			else
			{
				Form_PlusDraw f = new Form_PlusDraw();
				// PreRun may show the first sketch modally before any message loop runs, which is
				// why IsDisposed is checked afterwards.
				f.PreRun();

				// the list window was closed while the first sketch was shown
				if(!f.IsDisposed)
					System.Windows.Forms.Application.Run(f);
			}
		}

		private void PreRun()
		{
			// An empty list means there are no sketches yet, so a new one is opened right away.
			if (m_DocList.Items.Count == 0)
			{
				Show();
				// DoEvents lets the list paint before OpenDocument blocks in the modal document
				// dialog.
				System.Windows.Forms.Application.DoEvents();

				if(Load_m_Form_Document == null)
				{
					Load_m_Form_Document = new EventHandler(m_Form_Document_Load);
				}
				// This handler runs once: when the document form loads, it brings that form to the
				// front and then removes itself.
				m_Form_Document.Load += Load_m_Form_Document;
				OpenDocument(null);
			}
			else
			{
				Show();
			}
		}

		private void m_Form_Document_Load(object sender, EventArgs e)
		{
			// Removing the handler first keeps later loads of the same form from running it again.
			m_Form_Document.Load -= Load_m_Form_Document;
			m_Form_Document.Show();
			Apex.CF.Win32API.WindowsAPI.SetForegroundWindow(Apex.CF.FormHelper.GetCFControlWindowHandle(m_Form_Document));
		}

		protected override void OnResize(EventArgs e)
		{
			ResizeForSIP();
			base.OnResize(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			ResizeForSIP();
			base.OnLoad(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
		}

		protected override void OnClosed(EventArgs e)
		{
			// With the flag cleared, a later top-level position change does not take the reconnect
			// branch.
			Minimized = false;

			// Save the application settings
			Apex.DOM.Application docApp = Apex.DOM.Application.theApp;
			docApp.MRU.Dispose();

			FileStream outXMLfile = null;
			string settingsFilePath = Path.Combine(docApp.PathName, "appsettings.xml");
			// If the file can't be created, the error is reported and the save is skipped; the
			// rest of the shutdown still runs.
			try
			{
				// FileMode.Create truncates an existing settings file.
				outXMLfile = new FileStream(settingsFilePath, FileMode.Create, FileAccess.Write);
			}
			catch(Exception caught)
			{

				MessageBox.Show("The settings file " + settingsFilePath + " can't be opened.  " +
					"The error message returned: " + caught.Message, "Error.");
			}
			
			if(outXMLfile != null)
			{
				docApp.AppSettingsXMLdocument.Save(outXMLfile);
				outXMLfile.Close();
			}

			if(m_Form_Document != null)
			{
				if(m_Form_Document.Visible)
				{
					m_Form_Document.Close();
				}
				m_Form_Document.Close();
				m_Form_Document = null;
			}

			if(m_DocList != null)
			{
				if(m_DocList != null)
				{
					m_DocList.Dispose();
				}
				m_DocList = null;
			}

			base.OnClosed(e);
		}

		// On the device the toolbar lies in the menu bar below the client area; here it is docked
		// at the bottom of the client area, so the list gets the part above it.
		private Rectangle ClientAboveToolBar
		{
			get
			{
				return new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - toolBar_PlusDraw.Height);
			}
		}

		private void ResizeForSIP()
		{
			// The checks let this run before the constructor has created the list and the input
			// panel, and after the list has been released on close.
			if(m_InputPanel != null && m_DocList != null)
			{
				if(m_InputPanel.Enabled)
				{
					// While the input panel is up, the list gets the overlap of the visible
					// desktop, in client coordinates, with the area above the toolbar; for
					// example, a 240x268 client area with a 26-pixel toolbar gives at most
					// 0,0,240,242.
					m_DocList.Bounds = Rectangle.Intersect(this.RectangleToClient(m_InputPanel.VisibleDesktop), ClientAboveToolBar);
				}
				else
				{
					m_DocList.Bounds = ClientAboveToolBar;
				}
			}
		}

		public string GenerateNextNumberedFileName(string Prefix, string Suffix)
		{
			// Files go into the list's folder under My Documents, or into My Documents itself when
			// the list shows all folders.
			string pathSpec = Apex.CF.Replacements.Environment.GetFolderPath(Apex.CF.Replacements.Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar;
			if(m_DocList.Folder != "All Folders")
			{
				pathSpec += m_DocList.Folder + Path.DirectorySeparatorChar;
			}

			string strToTest = Prefix;
			int i = 1;
			int prevI = 0;
			string FileToTest = strToTest + i.ToString();

			// Each pass scans the list for the current name: a match raises the number and starts
			// another pass, and a pass without a match ends the loop. For example, with Sketch 1
			// and Sketch 2 listed, the passes move to 2, then 3, and then find nothing, giving
			// Sketch 3. Only the names in the list are compared.
			while(prevI != i)
			{
				prevI = i;
				foreach(DocumentListItem item in m_DocList.Items)
				{
					if(item.Name == (FileToTest))
					{
						i++;
						FileToTest = strToTest + i.ToString();
						// Breaking starts a new pass from the first item, since an item already
						// passed may match the new name.
						break;
					}
				}
			}

			return (pathSpec + FileToTest + Suffix);
		}

		private void OpenDocument(string DocumentName)
		{
			Cursor.Current = Cursors.WaitCursor;

			bool AbortedDueToException = false;
			// A null or empty name stands for a new numbered sketch.
			if((DocumentName == null) || (DocumentName == ""))
			{
				NewDocument();
			}
			else
			{
				try
				{
					m_Form_Document.OpenDocument(DocumentName, false);
				}
				catch(Exception exc)
				{
					// After a failed open the dialog is not shown; the document form is told to
					// abort instead.
					AbortedDueToException = true;
					MessageBox.Show("Sorry, that file can't currently be opened.  The error message returned: " + exc.Message, "Error.");
				}
			}

			Cursor.Current = Cursors.Default;
			if(! AbortedDueToException)
			{
				// ShowDialog blocks until the sketch is closed, and only then is the list read
				// again.
				m_Form_Document.ShowDialog(this);
				// the list is gone when the program was closed while the sketch was shown
				if(m_DocList != null)
					m_DocList.Refresh();
			}
			else
			{
				m_Form_Document.Abort();
			}
		}

		private void m_DocList_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void m_DocList_ItemActivated(DocumentListNotificationEventArgs e)
		{
			OpenDocument(e.Pathname);
			// The bounds are worked out again because the input panel may have changed while the
			// sketch was shown.
			ResizeForSIP();
		}



		private void toolBar_PlusDraw_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == toolBarButton_FileNew)
			{
				OpenDocument(null);
			}
			else if(e.Button == toolBarButton_About)
			{
				m_About.ShowDialog(this);
			}
			else if(e.Button == toolBarButton_COMPortChoose)
			{
				// The dialog starts on the document's current port; only OK writes a choice back,
				// and Cancel or closing the window leaves the port as it was.
				m_Form_DocumentCOMPort.SelectedCOMPort = m_Form_Document.DistoCOMPort;
				if(m_Form_DocumentCOMPort.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					m_Form_Document.DistoCOMPort = m_Form_DocumentCOMPort.SelectedCOMPort;
				}
			}
		}

		private void m_InputPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			ResizeForSIP();
		}

		public void NewDocument()
		{
			// Refreshing first lets GenerateNextNumberedFileName see every existing sketch name.
			m_DocList.Refresh();
			string Filename = GenerateNextNumberedFileName("Sketch ", ".ax2");
			m_Form_Document.OpenDocument(Filename, true);
		}

		private void m_Subclass_RecievedMessage(object sender, ref Apex.CF.SubclassHelper.RecievedMessageEventArgs e)
		{
#region This will process the WM_WindowPosChanged and Control Sip Key Board Presses.
			Microsoft.WindowsCE.Forms.Message Msg = e.Message;
			// The message number is cast to the WindowsMessage enum so that it can be compared by
			// name.
			Apex.CF.Win32API.WindowsAPI.WindowsMessage Win32Msg = (Apex.CF.Win32API.WindowsAPI.WindowsMessage)Msg.Msg;

			if(Win32Msg == Apex.CF.Win32API.WindowsAPI.WindowsMessage.WM_WINDOWPOSCHANGED)
			{
				Msg = e.Message;
				// For this message LParam points to a WINDOWPOS structure, which Marshal copies
				// into a managed value.
				Apex.CF.Win32API.WindowsAPI.WINDOWPOS windowPos =
					(Apex.CF.Win32API.WindowsAPI.WINDOWPOS)Marshal.PtrToStructure(Msg.LParam, typeof(Apex.CF.Win32API.WindowsAPI.WINDOWPOS));
		
				// A non-zero hwndInsertAfter names the window this one now lies behind, and a
				// window titled Desktop there is treated as minimizing; zero, placing the window
				// on top, is treated as a restore.
				if(windowPos.hwndInsertAfter != System.IntPtr.Zero)
				{
					string Name = Apex.CF.Win32API.WindowsAPI.GetWindowText(windowPos.hwndInsertAfter);
					if(Name == "Desktop")
					{
						// Minimized, so disconnect from bluetooth module to conserve battery power
						if(this.m_DistoConnection != null && this.m_DistoConnection.IsOpen == true)
						{
							this.m_DistoConnection.CloseConnection();
						}
						Minimized = true;
					}
				}
				else
				{
					if(Minimized)
					{
						Minimized = false;
						// Restored, so reconnect to bluetooth module to resume normal operation
						if(this.m_DistoConnection != null && this.m_DistoConnection.IsOpen == false)
						{
							// The port is read from the document form again, so a port chosen
							// through the COM port dialog is used on reconnect.
							this.m_DistoConnection.OpenConnection(m_Form_Document.DistoCOMPort);
						}
						// Pending messages are handled before the window is brought to the
						// foreground.
						System.Windows.Forms.Application.DoEvents();
						IntPtr handle = Apex.CF.FormHelper.GetCFControlWindowHandle(this);
						Apex.CF.Win32API.WindowsAPI.SetForegroundWindow(handle);
					}
				}
			}
#endregion
		}

		#region Form_Document_Parent Members

		/// <summary>
		/// This explicit implementation lets the document form close this main window through
		/// Form_Document_Parent.
		/// </summary>
		void Form_Document_Parent.Close()
		{
			this.Close();
		}

		#endregion
	}
}
