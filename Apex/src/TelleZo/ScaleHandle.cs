using System;

namespace TelleZo
{
	/// <summary>
	/// Provides a <see cref="ControlHandle"/> for scaling a block <see cref="InsertEntity">insert</see>.
	/// </summary>
	public sealed class ScaleHandle : ControlHandle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScaleHandle"/> class.
		/// </summary>
		/// <param name="insertEntity"><see cref="InsertEntity"/> that is affected by handle movement.</param>
		/// <param name="localPosition">The local position of the control handle.</param>
		public ScaleHandle(InsertEntity insertEntity, Point2D localPosition) : base(insertEntity, localPosition)
		{
			if (localPosition.X == 0)
				m_LockX = true;
			if (localPosition.Y == 0)
				m_LockY = true;
		}

		/// <summary>
		/// <see cref="ControlHandle.Position"/>
		/// </summary>
		public override Point2D Position
		{
			set
			{
				Point2D newLocalPosition = value.Translate(-(Vector2D)Target.V.Position).Rotate(-Target.Rotation);
				Vector2D newScale = Target.Scale;
				if (m_Proportional)
				{
					if (!m_LockX)
					{
						double drx = 0d;
						try { drx = newLocalPosition.X / LocalPosition.X; }
						catch { }
						if (!m_LockY)
						{
							double dry = 0d;
							try { dry = newLocalPosition.Y / LocalPosition.Y; }
							catch { }
							Vector2D v = new Vector2D(drx, dry).Rotate(-m_Proportions.Direction);
							newScale = new Vector2D(v.X, 0).Rotate(m_Proportions.Direction);
						}
						else
							newScale = new Vector2D(drx, m_Proportions.Direction);
					}
					else if (!m_LockY)
					{
						double dry = 0d;
						try { dry = newLocalPosition.Y / LocalPosition.Y; }
						catch { }
						newScale = new Vector2D(dry, m_Proportions.Direction);
					}
				}
				else
				{
					if (!m_LockX)
					{
						double drx = 0d;
						try { drx = newLocalPosition.X / LocalPosition.X; }
						catch { }
						newScale = new Vector2D(drx, newScale.Y);
					}
					if (!m_LockY)
					{
						double dry = 0;
						try { dry = newLocalPosition.Y / LocalPosition.Y; }
						catch { }
						newScale = new Vector2D(newScale.X, dry);
					}
				}
				if (newScale != Target.Scale)
				{
					Target.Scale = newScale;
					OnPositionChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the <see cref="ScaleHandle"/> controls X-axis scaling.
		/// </summary>
		/// <remarks>
		/// The scale handle may not be unlocked in the special case where its local X position is zero.
		/// </remarks>
		/// <exception cref="InvalidOperationException">The attempt to unlock X axis scaling failes because X coordinate of the local position of the handle is zero.</exception>
		public bool LockX
		{
			get { return m_LockX; }
			set
			{
				if (!value && LocalPosition.X == 0)
					throw new InvalidOperationException("Cannot unlock X-axis scaling because the control handle is at x = 0.");
				m_LockX = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the <see cref="ScaleHandle"/> controls Y-axis scaling.
		/// </summary>
		/// <remarks>
		/// The scale handle may not be unlocked in the special case where its local Y position is zero.
		/// </remarks>
		/// <exception cref="InvalidOperationException">The attempt to unlock Y axis scaling failes because Y coordinate of the local position of the handle is zero.</exception>
		public bool LockY
		{
			get { return m_LockY; }
			set
			{
				if (!value && LocalPosition.Y == 0)
					throw new InvalidOperationException("Cannot unlock Y-axis scaling because the control handle is at y = 0.");
				m_LockY = value;
			}
		}
		/// <summary>
		/// Gets whether the <see cref="ScaleHandle"/> scales proportionally.
		/// </summary>
		public bool Proportional { get { return m_Proportional; } }
		private bool m_LockX;
		private bool m_LockY;
		private bool m_Proportional;
		private Vector2D m_Proportions;
	}
}
