/*
 * Extends the line tool so that several segments drawn one after another form a single shape. The
 * first segment goes through NewLineTool, which creates the entity. Once that entity is in the
 * layer, each later StartLine begins at the line's V2 and runs a ShapeStartCommand, which folds
 * the new segment into a PolyLine held in m_line.Current. FinishLine swaps that command for a
 * ShapeFinishCommand in the document's command list and reports completion when the end lands on
 * the line's V1. AutoClose and SquareAutoClose add closing segments through the same commands.
 */
using TelleZo;
using Apex.DOM;

namespace Apex.Views.DrawingTools
{

   public class NewShapeTool : NewLineTool
   {

      /// <summary>
      /// Set when StartLine fell back to NewLineTool, so FinishLine finishes that first segment
      /// through the base path without the completion event.
      /// </summary>
      private bool m_baseStartCalled;

      /// <summary>
      /// These fields are separate from the base class's private fields of the same name; they
      /// route undo and redo of a ShapeStartCommand to this class's handlers.
      /// </summary>
      private System.EventHandler OnExecuteEventHandler;
      private System.EventHandler OnUnexecuteEventHandler;

      public NewShapeTool(Apex.DOM.Layer ActiveLayer)
         : base(ActiveLayer)
      {
         this.OnExecuteEventHandler += new System.EventHandler(NewShapeTool_OnExecute);
         this.OnUnexecuteEventHandler += new System.EventHandler(NewShapeTool_OnUnexecute);
      }

      /// <summary>
      /// Base for the shape commands. It captures the tool's entity, line and current segment when
      /// built, so each command keeps its own segment.
      /// </summary>
      internal abstract class NewShapeILineCommand : Apex.DOM.Command, System.IDisposable
      {
         private TelleZo.PolyLine m_polyline;
         protected TelleZo.Line m_line;
         protected TelleZo.ILine m_iline;

         private NewLineTool.OnLineDelegate m_OnLineMethod;
         protected TelleZo.Entity m_entity;

         protected NewShapeILineCommand(NewShapeTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
         {
            m_entity = Outer.m_activeEntity;
            m_line = Outer.m_line;
            m_iline = Outer.m_iline;

            m_OnLineMethod = OnLineMethod;
         }

         /// <summary>
         /// If the line holds a single segment, wraps that segment and the new one in a new
         /// PolyLine and makes it current, e.g. one LineSegment becomes a two-item PolyLine.
         /// Otherwise it appends the segment unless the segment is already there. An event is
         /// raised only when a segment was added.
         /// </summary>
         protected void AddILine()
         {
            m_polyline = m_line.Current as TelleZo.PolyLine;

            if (m_polyline == null)
            {
               m_polyline = new TelleZo.PolyLine();
               m_polyline.Add(m_line.Current);
               m_polyline.Add(m_iline);
               m_line.Current = m_polyline;

               m_OnLineMethod(new LineEventArgs(this.m_entity.Geometry.Count, true));
            }
            else
            {
               // Start commands in Both or Permanent mode have already appended the segment, so
               // the finish command skips it here.
               if (!m_polyline.Contains(m_iline))
               {
                  m_polyline.Add(m_iline);
                  m_OnLineMethod(new LineEventArgs(this.m_entity.Geometry.Count, true));
               }
            }
         }

         /// <summary>
         /// Relies on AddILine having run on this same command, because only AddILine sets
         /// m_polyline.
         /// </summary>
         protected void RemoveILine()
         {
            m_polyline.Remove(m_iline);
            // With one segment left, the polyline is dropped and that segment becomes the line's
            // current geometry again, e.g. after removing the second of two segments.
            if (m_polyline.Count == 1)
            {
               m_line.Current = m_polyline[0];
               m_polyline = null;
            }

            // The count reported is the entity's geometry count, not the number of segments.
            m_OnLineMethod(new LineEventArgs(this.m_entity.Geometry.Count, false));
         }

         public virtual void Dispose()
         {
            m_line = null;
            m_iline = null;
            m_polyline = null;
            m_OnLineMethod = null;
            m_entity = null;
         }

      }

      /// <summary>
      /// Works like LineStartCommand, but the segment goes into the polyline rather than into the
      /// entity.
      /// </summary>
      internal class ShapeStartCommand : NewShapeILineCommand
      {

         private RubberLine m_rubberLine;
         private Apex.AppSettings.RubberedLines m_rubberMode;

         private bool m_Executed;

         public event System.EventHandler OnExecute;
         public event System.EventHandler OnUnexecute;

         public ShapeStartCommand(NewShapeTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
            : base(Outer, OnLineMethod)
         {
            this.m_rubberLine = Outer.m_rubberLine;
            this.m_rubberMode = Outer.m_application.DrawingEnvironment.RubberedLines;

            this.m_Executed = false;
         }

         public override void Dispose()
         {
            m_rubberLine = null;
            base.Dispose();
         }

         public override void Execute()
         {
            if (!this.Executed)
            {
               // Both appends the segment and shows the preview, Temporary only shows the preview,
               // and Permanent only appends the segment.
               switch (this.m_rubberMode)
               {
                  case Apex.AppSettings.RubberedLines.Both:
                     this.AddILine();
                     m_rubberLine.Show();
                     break;
                  case Apex.AppSettings.RubberedLines.Temporary:
                     m_rubberLine.Show();
                     break;
                  case Apex.AppSettings.RubberedLines.Permanent:
                     this.AddILine();
                     break;
               }

               // Set before OnExecute is raised, so handlers see Executed as true.
               this.m_Executed = true;

               if (this.OnExecute != null)
               {
                  this.OnExecute(this, System.EventArgs.Empty);
               }
            }
         }

         public override void Unexecute()
         {
            if (this.Executed)
            {
               // Each mode undoes only what its Execute did; Temporary never touches the polyline.
               switch (this.m_rubberMode)
               {
                  case Apex.AppSettings.RubberedLines.Both:
                     this.RemoveILine();
                     m_rubberLine.Hide();
                     break;
                  case Apex.AppSettings.RubberedLines.Temporary:
                     m_rubberLine.Hide();
                     break;
                  case Apex.AppSettings.RubberedLines.Permanent:
                     this.RemoveILine();
                     break;
               }

               this.m_Executed = false;

               if (this.OnUnexecute != null)
               {
                  this.OnUnexecute(this, System.EventArgs.Empty);
               }
            }
         }

         public bool Executed
         {
            get { return this.m_Executed; }
         }
      }

      /// <summary>
      /// Adds the segment for good; undoing it takes the segment back out of the polyline.
      /// </summary>
      internal class ShapeFinishCommand : NewShapeILineCommand
      {

         public ShapeFinishCommand(NewShapeTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
            : base(Outer, OnLineMethod)
         {
         }

         public override void Execute()
         {
            this.AddILine();
         }

         public override void Unexecute()
         {
            this.RemoveILine();
         }

      }

      /// <summary>
      /// Begins a segment. While the active entity is already in the layer it continues from the
      /// line's V2; otherwise it starts a new line through NewLineTool.
      /// </summary>
      public override void StartLine(TelleZo.Point2D EndPoint)
      {
         if (m_iline != null)
         {
            return;
         }

         if (m_activeEntity != null && m_activeLayer.LayerNode.Contains(m_activeEntity))
         {
            // The new segment begins at the end of the existing line and ends, for now, at
            // EndPoint.
            m_BeginVertex = m_line.V2;
            m_EndVertex = new TelleZo.Vertex(EndPoint);

            m_iline = NewILine();

            m_rubberLine = new RubberLine(RubberLayer.LayerNode, m_iline);

            m_startLineCmd = new NewShapeTool.ShapeStartCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));
            m_startLineCmd.Execute();
            // As in NewLineTool, handlers are attached after the first Execute, so only later undo
            // and redo stash or restore the segment.
            if (m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {
               ((NewShapeTool.ShapeStartCommand)m_startLineCmd).OnExecute += OnExecuteEventHandler;
               ((NewShapeTool.ShapeStartCommand)m_startLineCmd).OnUnexecute += OnUnexecuteEventHandler;
            }

            m_document.Commands.Add(m_startLineCmd);
         }
         else
         {
            base.StartLine(EndPoint);
            // Marks that this segment's commands come from NewLineTool.
            this.m_baseStartCalled = true;
         }
      }

      /// <summary>
      /// If the ShapeStartCommand was undone, first restarts a zero-length segment, at the line's
      /// V2 when the entity is in the layer and at V1 otherwise; the base call then moves the end
      /// vertex.
      /// </summary>
      public override void RubberMove(TelleZo.Point2D EndPoint)
      {
         if (m_iline == null)
         {
            if (m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {
               if (!((NewShapeTool.ShapeStartCommand)m_startLineCmd).Executed)
               {
                  if (m_activeEntity != null && m_activeLayer.LayerNode.Contains(m_activeEntity))
                  {
                     StartLine(m_line.V2.Position);
                  }
                  else
                  {
                     StartLine(m_line.V1.Position);
                  }
               }
            }
         }


         // The base method moves the end vertex and snaps it, and it accepts a ShapeStartCommand
         // as a live command.
         base.RubberMove(EndPoint);
      }

      /// <summary>
      /// Follows the same restart rule as the point overload, before the end vertex is offset by
      /// Vector.
      /// </summary>
      public override void RubberMove(TelleZo.Vector2D Vector)
      {
         if (m_iline == null)
         {
            if (m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {
               if (!((NewShapeTool.ShapeStartCommand)m_startLineCmd).Executed)
               {
                  if (m_activeEntity != null && m_activeLayer.LayerNode.Contains(m_activeEntity))
                  {
                     StartLine(m_line.V2.Position);
                  }
                  else
                  {
                     StartLine(m_line.V1.Position);
                  }
               }
            }
         }

         base.RubberMove(Vector);
      }

      public override TelleZo.Point2D FinishLine()
      {
         if (m_iline != null)
         {

            Apex.DOM.Command cmdLineFinish = null;

            if (m_baseStartCalled == false)
            {
               // With an executed start command, the handlers are removed before the finish
               // command takes its place.
               if ((m_startLineCmd is NewShapeTool.ShapeStartCommand && ((NewShapeTool.ShapeStartCommand)m_startLineCmd).Executed))
               {
                  if (m_startLineCmd is NewShapeTool.ShapeStartCommand)
                  {
                     ((NewShapeTool.ShapeStartCommand)m_startLineCmd).OnExecute -= OnExecuteEventHandler;
                     ((NewShapeTool.ShapeStartCommand)m_startLineCmd).OnUnexecute -= OnUnexecuteEventHandler;
                  }

                  cmdLineFinish = new NewShapeTool.ShapeFinishCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));
                  cmdLineFinish.Execute();

                  // The shape counts as closed when the line is already a polyline and the segment
                  // ends on a position equal to the line's first vertex.
                  if (m_line.Current is TelleZo.PolyLine && m_EndVertex.Position == m_line.V1.Position)
                  {
                     this.RemovePOB();
                     this.OnComplete(new LineEventArgs(m_activeEntity.Geometry.Count, true));
                  }

                  // One finish command stands for the segment in the document's list.
                  m_document.Commands.Replace(m_startLineCmd, cmdLineFinish);
                  m_startLineCmd = null;
               }
               else
               {
                  // Reached when a segment is pending without an executed start command, as
                  // SquareAutoClose can leave it: the segment is dropped, a start command is made
                  // to the same end point, and finishing is tried again.
                  m_iline = null;
                  this.StartLine(m_EndVertex.Position);
                  return this.FinishLine();
               }
            }
            else
            {
               // Cleared first so the next FinishLine takes the shape path; FinishLine(false)
               // tears down without the completion event and returns directly.
               this.m_baseStartCalled = false;
               return FinishLine(false);
            }
         }

         // Shared teardown, also reached when there was no pending segment.
         m_iline = null;
         this.OnFinish(new System.EventArgs());
         m_rubberLine.Dispose();

         return this.m_EndVertex.Position;
      }

      /// <summary>
      /// Closes the shape with a segment that ends at the line's V1 and reports completion with an
      /// extra true flag.
      /// </summary>
      public void AutoClose()
      {
         Apex.DOM.Command cmdShapeFinish;

         // Without a live start command or segment, builds a closing segment from the line's V2 to
         // a new vertex at V1's position and adds its finish command to the list.
         if (m_startLineCmd == null || m_iline == null)
         {
            m_BeginVertex = m_line.V2;
            m_EndVertex = new TelleZo.Vertex(m_line.V1.Position);

            m_iline = NewILine();

            cmdShapeFinish = new NewShapeTool.ShapeFinishCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));
            m_document.Commands.Add(cmdShapeFinish);
         }
         else
         {
            // Otherwise the rubber segment's end is moved onto V1, and the finish command takes
            // the start command's place.
            m_iline.V2.Position = m_line.V1.Position;

            cmdShapeFinish = new NewShapeTool.ShapeFinishCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));

            m_document.Commands.Replace(m_startLineCmd, cmdShapeFinish);
            m_startLineCmd = null;

            m_rubberLine.Dispose();
         }

         // In both branches the command is in the list before it runs.
         cmdShapeFinish.Execute();

         this.OnComplete(new LineEventArgs(m_activeEntity.Geometry.Count, true, true));

         // Cleared so that a following StartLine isn't turned away by its early return.
         m_iline = null;
      }

      /// <summary>
      /// Closes a shape of two right-angled sides into a rectangle when it can, otherwise falls
      /// back to AutoClose; nothing happens if the line isn't a polyline.
      /// </summary>
      public void SquareAutoClose()
      {
         //autoclose
         TelleZo.PolyLine pl = m_line.Current as TelleZo.PolyLine;

         if (pl != null)
         {
            // Accepts two segments, or three where the third has zero length; any other count goes
            // straight to AutoClose.
            if (pl.Count == 2 || (pl.Count == 3 && pl[2].Length == 0))
            {
               //check if angle is right
               TelleZo.Vector2D v0 = new TelleZo.Vector2D(pl[0].V2.Position, pl[0].V1.Position);
               // v0 is built from the first segment's V2 to its V1 and v1 along the second
               // segment, so their angle is the corner between the two segments.
               TelleZo.Vector2D v1 = new TelleZo.Vector2D(pl[1].V1.Position, pl[1].V2.Position);

               // Within 0.15 degrees of a right angle, a fourth corner is placed at the line's end
               // shifted by v0. For corners (0,0), (10,0) and (10,5), v0 is (-10,0), v1 is (0,5),
               // the angle is 90 degrees and the new point is (0,5); FinishLine adds the segment
               // to that point and AutoClose adds the one back to (0,0).
               if (TelleZo.Angle.Abs(v0.Angle(v1) - TelleZo.Angle.Right) < TelleZo.Angle.Deg(0.15))
               {

                  // With no live command, the segment is only built here, and the retry path in
                  // FinishLine creates its start command.
                  if (m_startLineCmd == null || m_iline == null)
                  {
                     m_BeginVertex = m_line.V2;
                     m_EndVertex = new TelleZo.Vertex(m_BeginVertex.Position.Translate(v0));

                     m_iline = NewILine();
                  }
                  else
                  {
                     // With a live rubber segment, moving its end to its start plus v0 gives the
                     // same corner point.
                     this.RubberMove(m_iline.V1.Position.Translate(v0));
                  }

                  this.FinishLine();
                  this.AutoClose();
                  return;
               }
               else
               {
                  this.AutoClose();
                  return;
               }
            }
            else
            {
               this.AutoClose();
               return;
            }
         }

      }



      /// <summary>
      /// Redo of a ShapeStartCommand puts the stashed segment back.
      /// </summary>
      private void NewShapeTool_OnExecute(object sender, System.EventArgs e)
      {
         this.RestoreILine();
      }

      /// <summary>
      /// On undo, reports the shape's segment count with false: the polyline's count, 1 for a
      /// single segment, or 0 when the line has no geometry.
      /// </summary>
      private void NewShapeTool_OnUnexecute(object sender, System.EventArgs e)
      {
         this.BackupILine();
         if (m_line != null)
         {
            if (m_line.Current is TelleZo.PolyLine)
            {
               this.OnLine(new LineEventArgs(((TelleZo.PolyLine)m_line.Current).Count, false));
            }
            else
            {
               if (m_line.Current != null)
                  this.OnLine(new LineEventArgs(1, false));
               else
                  this.OnLine(new LineEventArgs(0, false));
            }
         }
      }
   }

}
