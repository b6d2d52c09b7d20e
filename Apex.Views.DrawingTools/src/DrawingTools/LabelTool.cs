/*
 * Label placement tools: a label is started on a geometry, dragged with RubberMove, optionally
 * rotated or resized, and then finished. NewLabelTool attaches a VertexLabel to an IVertex and
 * moves the label's vertex directly. NewDimensionTool builds a LinearDimension on an ILine and
 * sets its format and orientation from the application's final dimension settings. It then either
 * shows a rubber dimension until FinishLabel is called (manual placement) or aligns and finishes
 * at once; finishing adds the label to the active layer through an undoable command.
 */
using System;
using Apex.AppSettings;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.DrawingTools
{
	public abstract class LabelTool : BaseTool
	{
        /// <summary>
        /// Each AdjustFontSize call changes the label scale by this step, so scale 1.0 becomes 1.1
        /// or 0.9.
        /// </summary>
        protected const float FontSizeIncrement = 0.1f;
        /// <summary>
        /// Each Rotate call adds 45 degrees, so eight calls make a full turn.
        /// </summary>
        protected const double RotationIncrement = 45.0;
		public LabelTool(Page Page) : base(Page)
		{
		}
		/// <summary>
		/// Start placing the label.
        /// Returns the 'anchor' point - i.e. the one we're pinning the label to
		/// </summary>
        public abstract Point2D StartLabel(IGeometry geo);
		/// <summary>
		/// Finalise the label position.
		/// </summary>
		public abstract void FinishLabel();

		/// <summary>
		/// Rotate the label
		/// </summary>
		public abstract void Rotate();
		/// <summary>
		/// Adjust the font size
		/// </summary>
		/// <param name="Bigger">If True then font size is larger, otherwise smaller</param>
		public abstract void AdjustFontSize(bool Bigger);
        public abstract string Text { get; set;}
	}
    public class NewLabelTool : LabelTool
	{
		protected Layer m_activeLayer;
        /// <summary>
        /// Null until StartLabel succeeds; NewDimensionTool sets it back to null in FinishLabel, so
        /// the next StartLabel creates a new label.
        /// </summary>
        protected VertexLabel m_label;
        /// <summary>
        /// Stays null when the single-argument constructor is used, and is passed as the initial
        /// text of the VertexLabel.
        /// </summary>
        private string m_Text;
		/// <summary>
		/// The base tool is built from the layer's owning page, so ActiveLayer must not be null.
		/// </summary>
		public NewLabelTool(Layer ActiveLayer):base(ActiveLayer.OwnerPage)
		{
			m_activeLayer = ActiveLayer;
		}
        public NewLabelTool(Layer ActiveLayer, string Text)
            : this(ActiveLayer)
        {
            m_Text = Text;
        }
        /// <summary>
        /// Accepts only an IVertex and throws ApplicationException for anything else; it returns
        /// the label's own position as the anchor.
        /// </summary>
        public override Point2D StartLabel(IGeometry geo)
		{
            // Don't restart the label when in this class
            if (m_label != null) return TelleZo.Point2D.Origin;

            if (!(geo is IVertex)) throw new ApplicationException("IGeometry must be an IVertex");
            m_label = new VertexLabel(geo as IVertex, m_Text);
            // We're passing in a reference, so it's automatically hooked up to the vertex
            return m_label.V.Position;
		}
		/// <summary>
		/// Before StartLabel this does nothing; the vector form offsets the label position, while
		/// the point overload below sets it absolutely.
		/// </summary>
		public override void RubberMove(Vector2D vector)
		{
            if (m_label != null)
            {
                m_label.V.Position += vector;
            }
		}

        public override void RubberMove(Point2D point)
        {
            if (m_label != null) 
            {
                m_label.V.Position = point;
            }
        }

        /// <summary>
        /// A plain vertex label has no finishing step here.
        /// </summary>
        public override void FinishLabel()
        {
        }

		/// <summary>
		/// Rotate and AdjustFontSize need an active label from StartLabel, because they use m_label
		/// without a null check.
		/// </summary>
		public override void Rotate()
        {
            m_label.Rotation += Angle.Deg(RotationIncrement);
            m_label.AutoFlip = TriState.Off; // Switch off auto flip so that rotation works
        }
		public override void AdjustFontSize(bool Bigger)
        {
            m_label.Scale += (Bigger ? FontSizeIncrement : -FontSizeIncrement);
        }

        /// <summary>
        /// Reads and writes the active label's text, so StartLabel must have been called first.
        /// </summary>
        public override string Text
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }
	}
	public class NewDimensionTool : NewLabelTool
	{
        /// <summary>
        /// True only when the final dimension placement is Manual; it is fixed at construction and
        /// decides whether StartLabel waits for an explicit FinishLabel.
        /// </summary>
        public readonly bool MustCallFinish;
        private AppSettings.FinalDimensionBehavior m_DimBehavior;
        public AppSettings.FinalDimensionBehavior DimensionBehavior
        {
            get
            {
                return m_DimBehavior;
            }
            set
            {
                m_DimBehavior = value;
            }
        }
        /// <summary>
        /// Captures the label and the layer node when it is constructed, so it can still redo (add)
        /// or undo (remove) the dimension after the tool has cleared m_label.
        /// </summary>
        private class DimLabelCommand : Command
        {
            VertexLabel m_dimLabel;
            Entity m_layerNode;
            public DimLabelCommand(NewDimensionTool Outer)
            {
                m_dimLabel = Outer.m_label;
                m_layerNode = Outer.m_activeLayer.LayerNode;
            }
            public override void Execute()
            {
            	m_layerNode.Add(m_dimLabel);
            }
            public override void Unexecute()
            {
            	m_layerNode.Remove(m_dimLabel);
            }
        }

        private Rubbering m_rubberDimension;
		public NewDimensionTool(Layer ActiveLayer):base(ActiveLayer)
		{
            // Reads the application's final dimension behaviour once; the setter can replace it
            // before StartLabel is called.
            m_DimBehavior = m_application.DimensionBehavior.Final;
            if (m_DimBehavior.Placement == AppSettings.DimensionPlacement.Manual)
            {
                MustCallFinish = true;
            }
		}
        public override Point2D StartLabel(IGeometry geo)
        {
            // Don't restart the label when in this class
            if (m_label != null) return TelleZo.Point2D.Origin;
            if (!(geo is ILine)) throw new ApplicationException("IGeometry must be an ILine");
            LinearDimension LDLabel = new LinearDimension((ILine)geo);
            m_label = LDLabel;
            LDLabel.LabelFormat = m_DimBehavior.MakeFormat();
            LDLabel.TrailingZeroesThreshold = m_DimBehavior.StripTrailingZerosThreshold;
            // Auto turns on both flipping and rotation; Horizontal and Vertical fix the rotation
            // at zero or a right angle and turn both off. Any other orientation leaves the label's
            // defaults unchanged.
            switch(m_DimBehavior.Orientation)
            {
                case AppSettings.DimensionOrientation.Auto:
                    m_label.AutoFlip = TriState.On;
                    LDLabel.AutoRotate = TriState.On;
                    break;
                case AppSettings.DimensionOrientation.Horizontal:
                    m_label.Rotation = Angle.Zero;
                    m_label.AutoFlip = TriState.Off;
                    LDLabel.AutoRotate = TriState.Off;
                    break;
                case AppSettings.DimensionOrientation.Vertical:
                    m_label.Rotation = Angle.Right;
                    m_label.AutoFlip = TriState.Off;
                    LDLabel.AutoRotate = TriState.Off;
                    break;
            }
            // In manual placement, a rubber dimension on the rubber layer previews the label until
            // the caller calls FinishLabel. Otherwise the label is aligned and finished here,
            // which leaves m_label null, so the return value is read from the local LDLabel.
            if (MustCallFinish)
            {
                m_rubberDimension = new RubberLinearDimension(RubberLayer.LayerNode, LDLabel);
                m_rubberDimension.Show();
            }
            else
            {
                LDLabel.AlignToLine(m_DimBehavior.Alignment);
                FinishLabel();
            }
            return LDLabel.V.Position;
        }
        public override void FinishLabel()
        {
            // The add command is skipped once the base tool reports it has finished, but OnFinish
            // is raised and m_label is cleared in either case.
            if (!(m_finished))
            {
                if (MustCallFinish)
                {
                    m_rubberDimension.Dispose();
                }
                // The command copies m_label, so it must be built before m_label is cleared below.
                Command addDimLabel = new DimLabelCommand(this);
                addDimLabel.Execute();
                m_document.Commands.Add(addDimLabel);
            }
            OnFinish(new System.EventArgs());
            m_label = null;
        }

        public override void Rotate()
        {
            base.Rotate();
            // Rotating the dimension overrides autorotation, so that the rotation
            // is retained until the user finishes the rotation
            ((LinearDimension)m_label).AutoRotate = TriState.Off;
        }
		
        public override string Text
        {
            get { return m_label.Text; }
            // A dimension's text cannot be set through this tool; the setter always throws.
            set { throw new ApplicationException ("set_Text() unsupported for this class"); }
        }

	}
}
