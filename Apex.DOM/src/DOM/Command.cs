/*
 * Keeps a document's undo/redo history as a list of Command objects with a cursor. It also counts
 * net changes since the last save, so that returning to the save point through Add, UnDo or ReDo
 * tells the owning Document it is saved again.
 */
namespace Apex.DOM {
	using System;
	
	public abstract class Command {
		private bool m_DoLog;
		protected string LogString;
		public Command() : this(false) {}
		public Command(bool DoLog) {
			m_DoLog = DoLog;
			LogString = "(No Action)";
		}
		public abstract void Execute();
		public virtual void Unexecute() { }
		protected virtual void Log() { }
	}

	[Serializable]
	public class Commands : System.Collections.CollectionBase {
		private enum CounterAction { Increment, Decrement }
		private Document m_document;
		/// <summary>
		/// Records whether the last step was an undo or a redo, which decides whether the cursor
		/// moves before acting.
		/// </summary>
		private enum WhatDo { NoDid, UnDid, ReDid}
		private WhatDo LastAction;
		private int m_CommandsSinceLastSaved = 0;
		/// <summary>
		/// Points at the last executed or undone command; -1 while the list is empty.
		/// </summary>
		private int CurrentIndex = -1;
		
		internal Commands (Document Document) {
			m_document = Document;
		}
		
		/// <summary>
		/// After undoing B from [A,B], the cursor stays at 1, so adding C removes B, disposing it
		/// if it is IDisposable, and yields [A,C].
		/// </summary>
		public void Add(Command Command) {
			// Any new action resets the commands chain.
			if(LastAction == WhatDo.UnDid)
				LastAction = WhatDo.NoDid;
			else
				CurrentIndex++;
			while(Count > CurrentIndex) {
				int n = Count - 1;
				if(List[n] is IDisposable)
					((IDisposable)List[n]).Dispose();
				List.RemoveAt(n);
			}
			List.Add(Command);
			UpdateCommandsSinceLastSaved(CounterAction.Increment);
		}

		/// <summary>
		/// Undo on [A,B]: the first call undoes B without moving the cursor, and the second moves
		/// to 0 and undoes A. A third call drops to -1 and is moved back to 0, doing nothing.
		/// </summary>
		public void UnDo() {
			if(LastAction == WhatDo.UnDid)
				CurrentIndex--;
			if(CurrentIndex != -1) {
				((Command)List[CurrentIndex]).Unexecute();
				UpdateCommandsSinceLastSaved(CounterAction.Decrement);
				LastAction = WhatDo.UnDid;
			}else{
				if(Count != 0)
					CurrentIndex++;
			}
		}
		public void ReDo() {
			if(LastAction == WhatDo.ReDid)
				CurrentIndex++;
			if(CurrentIndex != -1) {
				if(CurrentIndex < Count) {
					((Command)List[CurrentIndex]).Execute();
					UpdateCommandsSinceLastSaved(CounterAction.Increment);
					LastAction = WhatDo.ReDid;
				}else{
					CurrentIndex--;
				}
			}
		}
		
		public void Replace(Command OldCommand, Command NewCommand) {
			int Index;
			if((Index = List.IndexOf(OldCommand)) == -1)
				throw new ApplicationException("OldCommand is not in Commands object.");
			List.RemoveAt(Index);
			List.Insert(Index, NewCommand);
		}

		internal void ClearCommandsSinceSaved() {
			m_CommandsSinceLastSaved = 0;
		}

		private void UpdateCommandsSinceLastSaved(CounterAction WhatToDo) {
			if(WhatToDo == CounterAction.Increment)
				m_CommandsSinceLastSaved++;
			else
				m_CommandsSinceLastSaved--;
			// Reaching zero, for example with one Add after a save followed by one UnDo, makes the
			// document take a new saved-hash snapshot.
			if(m_CommandsSinceLastSaved == 0)
				m_document.SetSaved();
		}
		
	}
}
