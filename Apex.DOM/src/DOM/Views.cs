/*
 * Collections of IView objects owned by a parent object. Views adds, removes and indexes views,
 * closes every view when cleared, and compares contents for equality regardless of order.
 * DocumentViews also raises CollectionChanged after each addition and removal and on clearing.
 */
namespace Apex.DOM {
	using System;
	using System.Collections;

	public class Views : System.Collections.CollectionBase, IChild{
		protected object m_parent;
		public Views(object Parent){
			m_parent = Parent;
		}
		public virtual IView Add(IView view){
			List.Add(view);
			return view;
		}
		public virtual void Remove(int Index){
			// Both Remove overloads throw ApplicationException for a missing view, while the
			// indexer returns null instead.
			if(Index > Count - 1 || Index < 0)
				throw new ApplicationException("IView does not exist.");
			List.RemoveAt(Index);
		}
		public virtual void Remove(IView view){
			if(!List.Contains(view))
				throw new ApplicationException("IView does not exist.");
			List.Remove(view);
		}
		public IView this[int Index]{
			get {
				if(Index > Count - 1 || Index < 0)
					return null;
				else
					return (IView)List[Index];
			}
		}
		public bool Contains(IView view) { return List.Contains(view); }
		protected override void OnClear() {
			for(int i = 0; i < Count; i++)
				((IView)List[i]).Close();
		}
	
		public static bool operator == (Views views1, Views views2){
			// Casting to object keeps the null checks from calling this operator recursively.
			if((object)views1 == null) {
				if((object)views2 == null) return true;
				else return false;
			}else{
				return views1.Equals(views2);
			}
		}
		public static bool operator != (Views views1, Views views2){
			if(views1 == null) {
				if(views2 == null) return false;
				else return true;
			}else{
				return !views1.Equals(views2);
			}
		}
		/// <summary>
		/// Equal when the counts match and every view of the other collection is in this one, so
		/// [a,b] equals [b,a].
		/// </summary>
		public override bool Equals(object views2){
			if(!(views2 is Views)) return false;
			Views v2 = views2 as Views;
			if(Count != v2.Count) return false;
			int i = 0;
			for( ; i < v2.Count; i++)	if(!List.Contains(v2[i]))	break;
			if(i != v2.Count) return false;
			return true;
		}
		/// <summary>
		/// Summing the view hashes ignores order, which matches Equals.
		/// </summary>
		public override int GetHashCode() {
			int ret = 0;
			foreach(IView v in this)
				ret += v.GetHashCode();
			return ret;
		}
		object IChild.Parent {
			get { return m_parent; }
		}
	}
	public class DocumentViews : Views {
		public DocumentViews(object Parent) : base(Parent){}
		public override IView Add(IView ExistingIView){
			base.Add(ExistingIView);
			return ExistingIView;
		}
		public override void Remove(int Index){
			base.Remove(Index);
		}
		public override void Remove(IView view){
			base.Remove(view);
		}
		/// <summary>
		/// Refresh is raised from OnClear, after each view is closed but before CollectionBase
		/// empties the list, with a null element.
		/// </summary>
		protected override void OnClear() {
			base.OnClear ();
			OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Refresh, null);
		}
		protected override void OnRemoveComplete(int index, object Value) {
			OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Remove, Value);
		}
		protected override void OnInsertComplete(int index, object Value) {
			OnCollectionChanged(System.ComponentModel.CollectionChangeAction.Add, Value);
		}
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;
		protected void OnCollectionChanged(System.ComponentModel.CollectionChangeAction Action, object view) {
			if(CollectionChanged != null)
				CollectionChanged(this, new System.ComponentModel.CollectionChangeEventArgs(Action, view));
		}
	}
}
