/*
 * Shows or hides a single linear dimension as a preview by adding it to or removing it from an
 * entity; the m_visible flag keeps a repeated call from adding or removing it twice.
 */
using Apex.AppSettings;
using TelleZo;
using Apex.DOM;
using Apex.SceneGraph;

namespace Apex.Views.DrawingTools
{
   public class RubberLinearDimension : Rubbering
   {
      private LinearDimension m_dim;

      public RubberLinearDimension(Entity ent, LinearDimension dim)
         : base(ent)
      {
         this.m_dim = dim;
      }

      /// <summary>
      /// References are cleared only when Disposing is true.
      /// </summary>
      protected override void Dispose(bool Disposing)
      {
         if (Disposing)
         {
            base.Dispose(Disposing);
            this.m_dim = null;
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
            this.m_ent.Add(this.m_dim);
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
            this.m_ent.Remove(this.m_dim);
            this.m_visible = false;
         }
      }
   }

}
