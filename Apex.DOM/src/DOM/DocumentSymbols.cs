/*
 * Stores the symbols a document uses in a dictionary keyed by each symbol itself, so a symbol can
 * be added only once and is looked up or removed by the same object.
 */
namespace Apex.DOM {
	using System;
	using System.Collections;
	using Apex.Symbols;

	[Serializable]
	public class DocumentSymbols : DictionaryBase, IChild {
		private object m_parent;
		public DocumentSymbols(object Parent) {
			m_parent = Parent;
		}
		public void Add (Symbol ExistingSymbol) { Dictionary.Add(ExistingSymbol, ExistingSymbol); }
		public void Remove (Symbol key) { Dictionary.Remove(key); }
		public bool Contains (Symbol key) { return Dictionary.Contains(key); }
		public Symbol this [Symbol key] { get { return Dictionary[key] as Symbol; } }
		/// <summary>
		/// Null when the parent is not a Document.
		/// </summary>
		public Document Parent { get { return m_parent as Document; } }
		object IChild.Parent {
			get { return m_parent; }
		}
	}
}
