/*
 * Represents one drawing document: its entity tree, pages, symbols, creation and modification
 * stamps and comments, plus transient views and an undo history. Save writes .ax3 files with
 * BinaryFormatter through GetObjectData and the serialization constructor, and .ax2 files through
 * a converter. Both then snapshot a hash, so that Saved can tell whether the file name, page
 * comments, area code heights or defined-area vertices have changed. Renaming raises NameEvent,
 * and Close removes the document from its collection before disposing it.
 */
namespace Apex.DOM {
	using System;
	using System.Xml.Serialization;
	using System.IO;
	using System.Collections.Specialized;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using Apex.Symbols;
	using Apex.Areas;
	using TelleZo;
	using Apex.CF.Replacements.Windows.Forms;
	using Apex.ModelConversion;

	[Serializable]
	public class Document : INamedObject, IDocument, System.IDisposable, ISerializable {
		private bool disposed = false;
		private Documents m_parent;
		private long m_savedHash;
		private Views m_views;
		private string m_name;
		private string m_fullname;
		private string m_ext;
		private readonly TelleZo.Entity m_entity;
		private Pages m_pages;
		private DocumentSymbols m_symbols;
		private Commands m_commands;
		public event NameEventHandler NameEvent;
		private Document.DocInfo m_createInfo;
		private Document.DocInfo m_modifyInfo;
		private StringCollection m_comments;
		/// <summary>
		/// Builds empty parts for the public constructor, which then sets the parent and names; the
		/// creation and modification stamps start as the same DocInfo instance.
		/// </summary>
		private Document(){
			m_views = new DocumentViews(this);
			m_entity = new TelleZo.Entity("CADdocument");
			m_commands = new Commands(this);
			m_pages = new Pages(this);
			m_symbols = new DocumentSymbols(this);
			m_createInfo = m_modifyInfo = Document.DocInfo.Now;
			m_comments = new StringCollection();
		}
		/// <summary>
		/// Restores only the six values written by GetObjectData. Commands and views are created
		/// empty, and the parent and names are left unset.
		/// </summary>
		protected Document(SerializationInfo info, StreamingContext context) {
			disposed = false;
			m_commands = new Commands(this);
			m_views = new DocumentViews(this);
			m_entity = info.GetValue("m_entity", typeof(TelleZo.Entity)) as TelleZo.Entity;
			m_pages = info.GetValue("m_pages", typeof(Pages)) as Pages;
			m_symbols = info.GetValue("m_symbols", typeof(DocumentSymbols)) as DocumentSymbols;
			m_createInfo = info.GetValue("m_createInfo", typeof(Document.DocInfo)) as Document.DocInfo;
			m_modifyInfo = info.GetValue("m_modifyInfo", typeof(Document.DocInfo)) as Document.DocInfo;
			m_comments = info.GetValue("m_comments", typeof(StringCollection)) as StringCollection;
		}
		public Document(Documents Parent, string FullName) : this() {
			m_parent = Parent;
			SetAllNames(FullName);
		}
		public static Application Application{
			get { return Apex.DOM.Application.theApp; }
		}
		[XmlIgnore()]
		public Documents Parent {
			get { return m_parent; }
			set { m_parent = value; }
		}
		public string Path {
			get {
				System.IO.FileInfo fi = new FileInfo(FullName);
				return fi.DirectoryName;
			}
		}
		/// <summary>
		/// True when the current hash equals the snapshot taken by the last SetSaved.
		/// </summary>
		public bool Saved {
			get {
				long NewHash = ComputeSavedHash();
				return NewHash == m_savedHash;
			}
		}
		[XmlIgnore()]
		public DocumentViews Views {
			get { return m_views as DocumentViews; }
		}
		[XmlAttribute()]
		public string Name {
			get { return m_name; }
		}
		[XmlAttribute()]
		public string FullName {
			get { return m_fullname; }
			set { SetAllNames(value); }
		}
		public TelleZo.Entity DocumentNode {
			get { return m_entity; }
		}
		[XmlIgnore()]
		public Commands Commands {
			get { return m_commands; }
		}
		public Pages Pages {
			get { return m_pages; }
		}
		public DocumentSymbols DocumentSymbols {
			get { return m_symbols; }
		}
		public Document.DocInfo CreateInfo {
			get { return m_createInfo; }
		}
		public Document.DocInfo ModifyInfo {
			get { return m_modifyInfo; }
		}
		public bool HasGeometry {
			get { return HasGeometryInternal(m_entity);}
		}
		/// <summary>
		/// Depth-first search of the entity tree that stops at the first node with geometry.
		/// </summary>
		private bool HasGeometryInternal(TelleZo.Entity ThisNode) {
			if(ThisNode.Geometry.Count != 0) return true;
			foreach(TelleZo.Entity Node in ThisNode)
				if(HasGeometryInternal(Node)) return true;
			return false;
		}
		/// <summary>
		/// The first entry of Comments, or an empty string when there are none; setting it adds or
		/// replaces that entry.
		/// </summary>
		public string Comment {
			get { return m_comments.Count == 0 ? "" : m_comments[0]; }
			set {
				if(m_comments.Count == 0) m_comments.Add(value);
				else m_comments[0] = value;
			}
		}
		public StringCollection Comments {
			get { return m_comments; }
		}
		[Serializable]
		public class DocInfo {
			public readonly string ProductName;
			public readonly Version ProgramVersion;
			public readonly DateTime DateTime;
			public DocInfo(string ProdName, Version ProgVer, DateTime Time) {
				ProductName = ProdName;
				ProgramVersion = ProgVer;
				DateTime = Time;
			}
			public static Document.DocInfo Now {
				get { return new Document.DocInfo(Apex.CF.Replacements.Windows.Forms.Application.ProductName, new Version(Apex.CF.Replacements.Windows.Forms.Application.ProductVersion), DateTime.Now); }
			}
		}
		/// <summary>
		/// Clearing the views closes each of them, and NameEvent is raised with null names. The
		/// disposed flag makes later calls do nothing.
		/// </summary>
		void System.IDisposable.Dispose() {
			if(!disposed){
				m_views.Clear();
				OnName(new NameEventArgs(null, null));
				m_commands = null;
				m_views = null;
				disposed = true;
			}
		}
		public Apex.DOM.Page NewPage() { return m_pages.Add(); }
		/// <summary>
		/// Removes itself from the parent collection before disposing, which resets the
		/// application's active document and view when it was the last document.
		/// </summary>
		public void Close(){
			if(m_parent != null)
				m_parent.Remove(this);
			((System.IDisposable)this).Dispose();
		}
		public void Close(bool saveChanges, string filename){
			if(saveChanges)
				SaveAs(filename);
			Close();
		}
		public void Print () {}
		public void PrintPreview () {}
		/// <summary>
		/// The modification stamp is refreshed before writing so that it is stored in the file. The
		/// extension is compared in lower case, and only .ax3 and .ax2 produce output, but the hash
		/// snapshot is taken in every case.
		/// </summary>
		public void Save () {
			
			System.Runtime.Serialization.IFormatter formatter;
			System.IO.Stream stream;
			m_modifyInfo = Document.DocInfo.Now;
			switch(m_ext.ToLower()) {
				case ".ax3":
					formatter = new BinaryFormatter();
					stream = new FileStream(m_fullname, FileMode.Create, FileAccess.Write);
					formatter.Serialize(stream, this);
					stream.Close();
					break;
				case ".ax2":
					Convert2Ax2File Ax2Converter = new Convert2Ax2File(this);
					Ax2Converter.Close();
					break;
			}
			SetSaved();
		}
		public void SaveAs(string FullName) {
			SetAllNames(FullName);
			Application.MRU.Add(m_fullname);
			Save();
		}
		/// <summary>
		/// FileInfo splits the path: C:\d\plan.ax3 gives the Name plan.ax3 and the extension .ax3.
		/// Nothing happens, and no event fires, when the name is unchanged.
		/// </summary>
		private void SetAllNames(string FullName) {
			if(FullName != m_fullname){
				m_fullname = FullName;
				FileInfo fi = new FileInfo(this.m_fullname);
				m_name = fi.Name;
				m_ext = fi.Extension;
				OnName(new NameEventArgs(m_fullname, m_name));
			}
		}
		/// <summary>
		/// Also zeroes the undo counter, so later undo/redo counts start from this point.
		/// </summary>
		public void SetSaved() {
			m_savedHash = ComputeSavedHash();
			m_commands.ClearCommandsSinceSaved();
		}
		/// <summary>
		/// Folds hashes with XOR, then rotates left one bit across 64 bits; the old sign bit
		/// becomes bit 0, so 0x8000000000000001 becomes 0x0000000000000003. The order of pages,
		/// comments and vertices affects the result.
		/// </summary>
		private long ComputeSavedHash() {
			long ret = m_fullname.GetHashCode();
			foreach(Page Page in this.Pages) {
				foreach(string comment in Page.Comments) {
					ret ^= comment.GetHashCode();
					ret = (ret << 1) + ((ret < 0) ? 1 : 0);
				}
				foreach(AreaCode ac in Page.AreaCodes) {
					ret ^= ac.Height.GetHashCode();
					ret = (ret << 1) + ((ret < 0) ? 1 : 0);
				}
				foreach(TelleZo.Entity DefinedArea in Page.Layers[HardLayer.DefinedArea].LayerNode)
					foreach(TelleZo.IVertex v in DefinedArea.Geometry.VertexSet) {
						ret ^= v.Position.GetHashCode();
						ret = (ret << 1) + ((ret < 0) ? 1 : 0);
					}
			}
			return ret;
		}
		/// <summary>
		/// Writes the values that the serialization constructor reads back, under matching names.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("m_entity", m_entity, m_entity.GetType());
			info.AddValue("m_pages", m_pages, m_pages.GetType());
			info.AddValue("m_symbols", m_symbols, m_symbols.GetType());
			info.AddValue("m_createInfo", m_createInfo, m_createInfo.GetType());
			info.AddValue("m_modifyInfo", m_modifyInfo, m_modifyInfo.GetType());
			info.AddValue("m_comments", m_comments, m_comments.GetType());
		}
		protected virtual void OnName(NameEventArgs e){
			if(NameEvent != null){
				NameEvent(this, e);
			}
		}
		public event System.EventHandler UpdateViews;
		public void UpdateAllViews(){
			if(UpdateViews !=null)
				UpdateViews(this, new System.EventArgs());
		}
	}
	public class NameEventArgs: EventArgs {
		private readonly string m_fullname;
		private readonly string m_name;
		public NameEventArgs(string FullName, string Name){
			m_fullname = FullName;
			m_name = Name;
		}
		public string FullName{
			get {return m_fullname; }
		}
		public string Name{
			get { return m_name; }
		}
	}
}
