/*
 * Base geometry without vertices, whose transforms move every vertex and whose extent spans all
 * vertex positions. Change notification runs through two static objects shared by all geometries:
 * a handler set keyed by geometry and a change queue. A geometry's first subscriber also hooks its
 * sub-geometries, so their changes re-raise as its own. Changes are queued only for subscribed
 * geometries and held while the queue is locked. Each queued geometry fires once when the last
 * lock is released, followed by a scene-graph notification.
 */
using System;
using System.Collections;

namespace TelleZo {
	#region Geometry
	/// <summary>
	/// Provides extension API for Geometrys.
	/// </summary>
	[Serializable]
	public class Geometry: IGeometry {
		public static readonly Geometry Empty = new Geometry();

		protected Geometry() { }

		internal static void Translate(IGeometry g, Vector2D vector) {
			if(vector.IsZero) {
				return;
			}
			// Lock increments the lock count and returns the queue. Disposing it at the end of the
			// using block decrements the count and fires queued changes, so any change raised
			// while vertices move fires only after the loop.
			using(IDisposable _ = Changes.Lock) {
				foreach(IVertex v in g.VertexSet) {
					v.Position = v.Position.Translate(vector);
				}
			}
		}

		internal static void Rotate(IGeometry g, Angle rotation) {
			if(rotation == Angle.Zero) {
				return;
			}
			using(IDisposable _ = Changes.Lock) {
				foreach(IVertex v in g.VertexSet) {
					v.Position = v.Position.Rotate(rotation);
				}
			}
		}

		internal static void RotateAt(IGeometry g, Angle rotation, Point2D center) {
			if(rotation == Angle.Zero) {
				return;
			}
			using(IDisposable _ = Changes.Lock) {
				foreach(IVertex v in g.VertexSet) {
					// Shifts the center to the origin, rotates there, then shifts back, so the
					// center point stays fixed.
					v.Position = v.Position.Translate(-center.X, -center.Y).Rotate(rotation).Translate(center.X, center.Y);
				}
			}
		}

		internal static void Scale(IGeometry g, Vector2D vector) {
			// Only the identity scale (1, 1) is skipped; zero or negative factors are still
			// applied.
			if(vector == new Vector2D(1, 1)) {
				return;
			}
			using(IDisposable _ = Changes.Lock) {
				foreach(IVertex v in g.VertexSet) {
					v.Position = v.Position.Scale(vector);
				}
			}
		}

		internal static void ScaleAt(IGeometry g, Vector2D vector, Point2D center) {
			if(vector == new Vector2D(1, 1)) {
				return;
			}
			using(IDisposable _ = Changes.Lock) {
				foreach(IVertex v in g.VertexSet) {
					v.Position = v.Position.Translate(-center.X, -center.Y).Scale(vector).Translate(center.X, center.Y);
				}
			}
		}

		internal static void GetExtent(IGeometry g, out double minX, out double minY, out double maxX, out double maxY) {
			// Infinite seeds let the first vertex set every bound: vertices (1, 5) and (3, 2) give
			// minX 1, minY 2, maxX 3, maxY 5. With no vertices the bounds stay inverted at plus
			// and minus infinity.
			minX = double.PositiveInfinity;
			minY = double.PositiveInfinity;
			maxX = double.NegativeInfinity;
			maxY = double.NegativeInfinity;
			Point2D p;
			foreach (IVertex v in g.VertexSet) {
				p = v.Position;
				minX = Math.Min(p.X, minX);
				minY = Math.Min(p.Y, minY);
				maxX = Math.Max(p.X, maxX);
				maxY = Math.Max(p.Y, maxY);
			}
		}

		internal static void ExtentUnion(IGeometry g, ref double minX, ref double minY, ref double maxX, ref double maxY) {
			double gminX, gminY, gmaxX, gmaxY;
			// Uses the virtual GetExtent so overrides count. An empty geometry's infinite bounds
			// leave the caller's values unchanged under Min and Max.
			g.GetExtent(out gminX, out gminY, out gmaxX, out gmaxY);
			minX = Math.Min(gminX, minX);
			minY = Math.Min(gminY, minY);
			maxX = Math.Max(gmaxX, maxX);
			maxY = Math.Max(gmaxY, maxY);
		}

		#region IGeometry Members

		public virtual double Area => 0.0;

		public virtual bool IsEmpty => this.VertexSet.Count == 0;
		
		public virtual bool IsSimple => true;

		public virtual IVertexCollection VertexSet => VertexList.EmptySet;

		public virtual void GetExtent(out double minX, out double minY, out double maxX, out double maxY) {
			GetExtent(this, out minX, out minY, out maxX, out maxY);
		}

		public void ExtentUnion(ref double minX, ref double minY, ref double maxX, ref double maxY) {
			ExtentUnion(this, ref minX, ref minY, ref maxX, ref maxY);
		}

		public virtual void Translate(Vector2D vector) {
			Translate(this, vector);
		}

		public virtual void Rotate(Angle rotation) {
			Rotate(this, rotation);
		}

		public virtual void RotateAt(Angle rotation, Point2D center) {
			RotateAt(this, rotation, center);
		}

		public virtual void Scale(Vector2D vector) {
			Scale(this, vector);
		}

		public virtual void ScaleAt(Vector2D vector, Point2D center) {
			ScaleAt(this, vector, center);
		}
		
		public virtual event EventHandler Changed {
			add {
				// AddHandler returns true only for this geometry's first handler, and
				// RemoveHandler only when its last one goes. Sub-geometries are therefore hooked
				// once while any subscriber exists. A fresh SubGeometry_Changed delegate equals
				// the earlier one because both have the same target and method, so -= finds it.
				if(EventHandlers.AddHandler(this, value)) {
					ICollection subGeometry = this.SubGeometry;
					if(subGeometry.Count != 0) {
						var handler = new EventHandler(SubGeometry_Changed);
						foreach(IGeometry g in subGeometry) {
							g.Changed += handler;
						}
					}
				}
			}
			remove {
				if(EventHandlers.RemoveHandler(this, value)) {
					ICollection subGeometry = this.SubGeometry;
					if(subGeometry.Count !=0) {
						var handler = new EventHandler(SubGeometry_Changed);
						foreach(IGeometry g in subGeometry) {
							g.Changed -= handler;
						}
					}
				}
			}
		}
		#endregion

		#region Sub Geometry

		protected virtual ICollection SubGeometry => Apex.Collections.EmptyCollection.Instance;

		protected void OnAddedSubGeometry(IGeometry subGeometry) {
			// The new part is hooked only when this geometry already has subscribers, keeping that
			// rule.
			if(EventHandlers.Contains(this)) {
				subGeometry.Changed += new EventHandler(SubGeometry_Changed);
			}
			this.OnChanged();
		}

		protected void OnRemovedSubGeometry(IGeometry subGeometry) {
			if(EventHandlers.Contains(this)) {
				subGeometry.Changed -= new EventHandler(SubGeometry_Changed);
			}
			this.OnChanged();
		}

		protected void OnReplacedSubGeometry(IGeometry oldSubGeometry, IGeometry newSubGeometry) {
			if(oldSubGeometry == newSubGeometry) {
				return;
			}
			if(EventHandlers.Contains(this)) {
				var handler = new EventHandler(SubGeometry_Changed);
				oldSubGeometry.Changed -= handler;
				newSubGeometry.Changed += handler;
			}
			this.OnChanged();
		}

		protected void OnRemovedSubGeometryRange(ICollection subGeometries) {
			if(EventHandlers.Contains(this)) {
				var handler = new EventHandler(SubGeometry_Changed);
				foreach(IGeometry g in subGeometries) {
					g.Changed -= handler;
				}
			}
			this.OnChanged();
		}

		#endregion

		#region Change handling

		/// <summary>
		/// Change event queue, held back while change events are locked.
		/// </summary>
		internal static readonly ChangeQueue Changes = new ChangeQueue();

		/// <summary>
		/// Being static, handlers stay out of serialized instances. The set holds a reference to
		/// each geometry until its last handler is removed.
		/// </summary>
		internal static readonly GeometryEventHandlerSet EventHandlers = new GeometryEventHandlerSet();

		/// <summary>
		/// Raises the GeometryChanged event with this geometry as the sender.
		/// </summary>
		protected void OnChanged() {
			RaiseChanged(this);
		}

		/// <summary>
		/// Re-raises a sub-geometry's change with this geometry as sender, so changes bubble
		/// upward.
		/// </summary>
		protected void SubGeometry_Changed(object sender, EventArgs e) {
			this.OnChanged();
		}

		internal static void RaiseChanged(object geometry) {
			// Only subscribed geometries are queued, but the scene graph is told with a null
			// sender on every change.
			if(EventHandlers.Contains(geometry)) {
				Changes.Add(geometry);
			}
			// Inform any scene graph nodes of the change.
			Apex.SceneGraph.Node.OnChanged(null);
		}

		internal sealed class ChangeQueue: IDisposable {
			private readonly Queue m_Queue = new Queue();
			private int m_LockCount;
			private bool m_IsRaisingEvents;
			public ChangeQueue() { }

			public ChangeQueue Lock {
				get {
					++m_LockCount;
					return this;
				}
			}

			public void Add(object geometry) {
				// A geometry changed several times while locked sits in the queue once and fires
				// once.
				if(!m_Queue.Contains(geometry)) {
					m_Queue.Enqueue(geometry);
				}
				this.RaiseChangeEvents();
			}

			private void RaiseChangeEvents() {
				// While events are firing, an Add from a handler only enqueues, and the running
				// loop picks that entry up.
				if(m_IsRaisingEvents || m_LockCount != 0 || m_Queue.Count == 0) {
					return;
				}
				try {
					m_IsRaisingEvents = true;
					// The loop stops if a handler takes a lock; the remaining entries wait for
					// that lock's Dispose.
					do {
						object g = m_Queue.Dequeue();
						EventHandlers.FireChanged(g);
					} while (m_LockCount == 0 && m_Queue.Count > 0);
				} finally {
					// Reset even when a handler throws. The exception then skips the scene-graph
					// notification and leaves the remaining entries queued.
					m_IsRaisingEvents = false;
				}
				Apex.SceneGraph.Node.OnChanged(null);
			}

			/// <summary>
			/// Attempts to unlock queue to allow firing of change event handlers if no lock remain.
			/// </summary>
			public void Dispose() {
				if(m_LockCount == 0) {
					throw new InvalidOperationException("Dispose does not have a matching Lock.");
				}
				--m_LockCount;
				this.RaiseChangeEvents();
			}
		}

		#endregion
	}
	#endregion

	#region internal GeometryEventHandlerSet
	internal sealed class GeometryEventHandlerSet {
		public bool Contains(object geometry) {
			return m_Subjects.ContainsKey(geometry);
		}

		public bool AddHandler(object geometry, EventHandler handler) {
			// Hashtable's indexer yields null for an absent key, so a first handler is stored
			// alone.
			var handlers = m_Subjects[geometry] as EventHandler;
			if(handlers == null) {
				m_Subjects[geometry] = handler;
				return true;
			}
			m_Subjects[geometry] = Delegate.Combine(handlers, handler);
			return false;
		}

		public bool RemoveHandler(object geometry, EventHandler handler) {
			var handlers = m_Subjects[geometry] as EventHandler;
			if(handlers != null) {
				// Delegate.Remove returns null when no handler remains. The entry is then dropped
				// and true is returned, so Contains turns false.
				Delegate result = Delegate.Remove(handlers, handler);
				if(result != null) {
					m_Subjects[geometry] = result;
				} else {
					m_Subjects.Remove(geometry);
					return true;
				}
			}
			return false;
		}

		public void FireChanged(object geometry) {
			// A geometry unsubscribed after being queued finds no entry, and nothing is invoked.
			var handler = m_Subjects[geometry] as EventHandler;
			if(handler != null) {
				handler(geometry, EventArgs.Empty);
			}
		}

		private readonly Hashtable m_Subjects = new Hashtable();
	}
	#endregion
}
