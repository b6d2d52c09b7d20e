/*
 * Holds the program-wide state of the drawing application: the open documents and frame windows,
 * the active document and view, the UI string resources and the settings loaded from
 * appsettings.xml beside the executable. The constructor registers the instance in a static field,
 * loads or creates the settings file, and then builds the settings objects. ShutDown closes the
 * documents, saves window settings, disposes the MRU list and writes the settings XML back to the
 * same path before exiting.
 */
namespace Apex.DOM {
	using System;
	using System.IO;
	using System.Xml;
	using Apex.CF.Replacements.Windows.Forms;

	//
	// I will make one concession to the Singleton pattern and
	// store its sole instance in a static variable.
	//
	public class Application : IApplication {
		private Document m_activedocument;
		private Apex.DOM.IView m_activeview;
		private Documents m_documents;
		private FrameWindows m_framewindows;
		/// <summary>
		/// Set by the constructor and returned by theApp; each later construction replaces it.
		/// </summary>
		private static Application m_app;
		private System.Resources.ResourceManager m_resourcemgr;
		private System.Xml.XmlDocument m_appsettingsXMLdoc;
		public Apex.AppSettings.MRU MRU;
		public Apex.AppSettings.DrawingEnvironment DrawingEnvironment;
		public Apex.AppSettings.DefaultStyles DefaultStyles;
		public Apex.AppSettings.DimensionBehavior DimensionBehavior;
		public Apex.AppSettings.UnitSettings UnitSettings;
		public Apex.AppSettings.Tables Tables;
		/// <summary>
		/// Directory of the executing assembly's module, without a trailing backslash. For a module
		/// at C:\App\Apex.exe, the module name is found at its last occurrence and cut off together
		/// with the backslash before it, which leaves C:\App. Returns an empty string when no
		/// module belongs to the assembly.
		/// </summary>
		public string PathName {
			get {
				System.Reflection.Assembly Assembly = System.Reflection.Assembly.GetExecutingAssembly();
				System.Reflection.Module[] Modules = Assembly.GetModules();
				System.Reflection.Module ThisModule = null;
				foreach(System.Reflection.Module Module in Modules) {
					if(Module.Assembly == Assembly) {
						ThisModule = Module;
						break;
					}
				}
				if(null != ThisModule) {
				
					string path = ThisModule.FullyQualifiedName;
					int index = path.LastIndexOf(ThisModule.Name);
					if(path[index-1] == '\\') // remove trailing slash
						return path.Remove(index-1, path.Length - index +1);
					else
						return path.Remove(index, path.Length - index);
				}else{
					return "";
				}
			}
		}
		private int m_docnum = 0;
		public Application() {
			// The strings come from the UIStrings resource in this class's namespace and are
			// looked up by GetResourceString.
			m_resourcemgr = new System.Resources.ResourceManager(this.GetType().Namespace + ".UIStrings", this.GetType().Assembly);
			// Assigned first, so theApp already returns this instance while the remaining members
			// are built.
			m_app = this;
			m_documents = new Documents(this);
			m_framewindows = new FrameWindows(this);
			m_appsettingsXMLdoc = new XmlDocument();
			System.IO.FileStream XMLFileStream;
			
			try{
				XMLFileStream = new FileStream(Path.Combine(PathName, "appsettings.xml"),System.IO.FileMode.Open, FileAccess.Read);
			}catch(System.IO.FileNotFoundException){
				// A missing settings file is created with an empty AppSettings root element. The
				// stream is rewound afterward so that Load reads back what was just written.
				XMLFileStream = new FileStream(Path.Combine(PathName, "appsettings.xml"),System.IO.FileMode.CreateNew,System.IO.FileAccess.ReadWrite);
				XmlTextWriter Writer = new XmlTextWriter(XMLFileStream, null);
				Writer.Formatting = Formatting.Indented;
				Writer.WriteStartDocument();
				Writer.WriteElementString("AppSettings", null);
				Writer.WriteEndDocument();
				Writer.Flush();
				XMLFileStream.Position = 0;
			}
			m_appsettingsXMLdoc.Load(XMLFileStream);
			XMLFileStream.Close();
			MRU = new Apex.AppSettings.MRU();
			DrawingEnvironment = new Apex.AppSettings.DrawingEnvironment();
			DefaultStyles = new Apex.AppSettings.DefaultStyles();
			UnitSettings = new Apex.AppSettings.UnitSettings();
			DimensionBehavior = new Apex.AppSettings.DimensionBehavior();
			Tables = new Apex.AppSettings.Tables();
		}
		public Document ActiveDocument {
			get { return m_activedocument; }
			set { m_activedocument = value; }
		}
		public Apex.DOM.IView ActiveView {
			get { return m_activeview; }
			// ActiveViewChanged fires on every assignment, including null or the same view again.
			set { m_activeview = value;
				if(ActiveViewChanged != null)
					ActiveViewChanged(this, new EventArgs());
			}
		}
		public Documents Documents{
			get { return m_documents; }
		}
		public FrameWindows FrameWindows {
			get { return m_framewindows; }
		}
		public static Application theApp{
			get { return m_app; }
		}
		public XmlDocument AppSettingsXMLdocument {
			get { return m_appsettingsXMLdoc; }
		}
		public void Quit() {
			m_documents.Close();
			System.Windows.Forms.Application.Exit();
		}
		public string GetResourceString(string ResourceName) {
			return m_resourcemgr.GetString(ResourceName);
		}		
		/// <summary>
		/// Pre-increment, so the first call returns 1 and unnamed documents start at temp1.
		/// </summary>
		public int GetNextDocNumber() {
			return ++m_docnum;
		}
		/// <summary>
		/// The settings XML is written last, with FileMode.Create truncating the old file, so
		/// anything the preceding steps put into AppSettingsXMLdocument is included. Only the first
		/// frame window saves its settings.
		/// </summary>
		public void ShutDown() {
			m_documents.Close();
			if(this.FrameWindows.Count > 0){
				this.FrameWindows[0].SaveSettings();
			}
			MRU.Dispose();
			FileStream SettingsStream = new FileStream(Path.Combine(PathName, "appsettings.xml"),System.IO.FileMode.Create,System.IO.FileAccess.Write);
			m_appsettingsXMLdoc.Save(SettingsStream);
			SettingsStream.Close();
			System.Windows.Forms.Application.Exit();
		}
		public void menuExit_Click(object sender, System.EventArgs e)
		{
		}
		public event EventHandler ActiveViewChanged;
	}
}
