/*
 * Previews a segment being drawn, together with a linear dimension label, by adding both to an
 * entity on Show and removing them on Hide. The constructor styles the label from the
 * application's initial dimension behavior. The m_visible flag makes a repeated Show or Hide do
 * nothing, so the preview is never added or removed twice.
 */
using Apex.AppSettings;
using TelleZo;
using Apex.DOM;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;

namespace Apex.Views.DrawingTools
{
   public class RubberLine : Rubbering
   {
      private ILine m_iline;
      private LinearDimension m_dimLine;

      public LinearDimension DimensionLabel
      {
         get { return m_dimLine; }
      }

      /// <summary>
      /// Label format, trailing-zero threshold, text alignment, anchor and alignment to the line
      /// all come from the same initial behavior object.
      /// </summary>
      public RubberLine(Entity ent, ILine line)
         : base(ent)
      {
         this.m_iline = line;

         var dimBehavior = Apex.DOM.Application.theApp.DimensionBehavior.Initial;
         this.m_dimLine = new LinearDimension(this.m_iline);

         this.m_dimLine.LabelFormat = dimBehavior.MakeFormat();
         this.m_dimLine.TrailingZeroesThreshold = dimBehavior.StripTrailingZerosThreshold;

         this.m_dimLine.Style.Add(SceneGraph.TextAlignment.Item(dimBehavior.Alignment));

         this.m_dimLine.Anchor = dimBehavior.Placement;

         this.m_dimLine.AlignToLine(dimBehavior.Alignment);
      }

      protected override void Dispose(bool Disposing)
      {
         if (Disposing)
         {
            base.Dispose(Disposing);
            this.m_iline = null;
            this.m_dimLine = null;
         }
      }

      public override void Show()
      {
         // if already visible do nothing
         if (this.m_visible)
         {
            return;
         }
         else
         {
            this.m_ent.Geometry.Add(this.m_iline);
            this.m_ent.Add(this.m_dimLine);
            this.m_visible = true;
         }
      }

      public override void Hide()
      {
         // if not visible do nothing
         if (!this.m_visible)
         {
            return;
         }
         else
         {
            this.m_ent.Geometry.Remove(this.m_iline);
            this.m_ent.Remove(this.m_dimLine);
            this.m_visible = false;
         }
      }

   }

}
