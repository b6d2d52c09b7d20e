/*
 * Manages the open documents: it creates new ones with the default document style, opens .ax2
 * files through a converter, and removes or clears them. When the collection becomes empty, the
 * application's active document and view are reset to null, and clearing disposes every document
 * first. The area code table the converter uses is loaded once and cached.
 */
namespace Apex.DOM {
	using System;
	using System.Collections;
	using System.IO;
	using Apex.ModelConversion;

	[Serializable]
	public class Documents : CollectionBase, IDocuments {
		private object m_parent;
		private Apex.Areas.AreaCodeTable m_areacodetable;
		public Documents(object Parent){
			m_parent = Parent;
		}
		public static Application Application {
			get { return Apex.DOM.Application.theApp; }
		}
		public object Parent {
			get { return m_parent; }
		}
		public Document Add (string Docname){
			Document Doc = new Apex.DOM.Document(this, Docname);
			// The document node gets the default Document style, then a left-bottom placement and
			// a dimension format whose trailing-zero threshold comes from the final dimension
			// behavior settings.
			Doc.DocumentNode.Style = Apex.DOM.Application.theApp.DefaultStyles["Document"].Style;
			Doc.DocumentNode.Style.Add(new TelleZo.Placement(Apex.SceneGraph.Alignment.Left | Apex.SceneGraph.Alignment.Bottom, TelleZo.TriState.Yes, TelleZo.TriState.Yes));
			TelleZo.DimensionFormat df = new TelleZo.DimensionFormat();
			df.TrailingZeroesThreshold = Apex.DOM.Application.theApp.DimensionBehavior.Final.StripTrailingZerosThreshold;
			Doc.DocumentNode.Style.Add(df);
			List.Add(Doc);
			return Doc;
		}
		private Document Add(Document Document){
			List.Add(Document);
			return Document;
		}
		public void Remove (int Index){
			if(Index > Count - 1 || Index < 0)
				throw new ApplicationException("Document does not exist.");
			List.RemoveAt(Index);
			CheckForActiveDocument();
		}
		public void Remove(Document document){
			if(!List.Contains(document))
				throw new ApplicationException("Document does not exist.");
			List.Remove(document);
			CheckForActiveDocument();
		}
		/// <summary>
		/// Loaded from the configured source on first access, then reused.
		/// </summary>
		public Apex.Areas.AreaCodeTable AreaCodeTable {
			get {
				if(m_areacodetable == null)
					m_areacodetable = Apex.Areas.AreaCodeTable.Load(Documents.Application.Tables.AreaCodeTableSource);
				return m_areacodetable;
			}
		}
		/// <summary>
		/// Only .ax2 is handled; for any other extension null is returned and nothing is added to
		/// the collection or the MRU list. The converter is created for its effect on the new
		/// document.
		/// </summary>
		public Document Open(string FullName) {
			Document Doc = null;
			System.IO.FileInfo fi = new System.IO.FileInfo(FullName);
			switch(fi.Extension.ToLower()) {
				case ".ax2":
					Doc = new Apex.DOM.Document(this, FullName);
					Doc.DocumentNode.Style = Apex.DOM.Application.theApp.DefaultStyles["Document"].Style;
					new Apex.ModelConversion.Ax2FileConverter(Doc, this.AreaCodeTable);
					break;
			}
			if(Doc != null){
				Add(Doc);
				Application.MRU.Add(FullName);
			}
			return Doc;
		}
		/// <summary>
		/// Names run temp1, temp2 and so on, and each new document starts with one page.
		/// </summary>
		public Document New() { return New("temp" + Application.GetNextDocNumber()); }
		public Document New(string DocumentName) { Document D = Add(DocumentName); D.NewPage(); return D; }
		public void Close() { base.Clear(); CheckForActiveDocument(); }
		public Document this[int Index] {
			get {
				if(Index > Count - 1 || Index < 0)
					return null;
				else
					return (Document)List[Index];
			}
		}
		private void CheckForActiveDocument() {
			if(Count == 0) {
				Apex.DOM.Application.theApp.ActiveDocument = null;
				Apex.DOM.Application.theApp.ActiveView = null;
			}
		}
		/// <summary>
		/// Disposes each document before CollectionBase empties the list.
		/// </summary>
		protected override void OnClear() {
			for(int i = 0; i < Count; i++)
				((System.IDisposable)List[i]).Dispose();
			base.OnClear ();
		}
	}
}
