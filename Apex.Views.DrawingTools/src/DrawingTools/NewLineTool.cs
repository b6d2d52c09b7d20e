/*
 * Draws a single line interactively and records it as undoable document commands. StartLine builds
 * a segment whose two vertices begin at the same point, a rubber line to preview it and a fresh
 * entity, then runs a LineStartCommand and adds it to the document's command list. RubberMove
 * drags the end vertex. FinishLine runs a LineFinishCommand, puts it in place of the start command
 * and releases the rubber line. Undoing or redoing the start command stashes or restores the
 * current segment, and that decides whether StartLine, RubberMove and FinishLine act. NewShapeTool
 * reuses these paths, so the checks also accept its ShapeStartCommand.
 */
namespace Apex.Views.DrawingTools
{

   public class NewLineTool : LineTool
   {

      /// <summary>
      /// The pending start command while a line is being drawn; null before StartLine and after
      /// FinishLine.
      /// </summary>
      protected Apex.DOM.Command m_startLineCmd;

      /// <summary>
      /// Kept in fields so FinishLine removes exactly the delegates that StartLine attached to the
      /// start command's events.
      /// </summary>
      private System.EventHandler OnExecuteEventHandler;
      private System.EventHandler OnUnexecuteEventHandler;

      /// <summary>
      /// Holds the current segment while the start command is undone, so a redo can put it back.
      /// </summary>
      private TelleZo.ILine m_BackupRubberedLine;

      public NewLineTool(Apex.DOM.Layer ActiveLayer)
         : base(ActiveLayer)
      {
         this.OnExecuteEventHandler = new System.EventHandler(this.m_startLineCmd_OnExecute);
         this.OnUnexecuteEventHandler = new System.EventHandler(this.m_startLineCmd_OnUnexecute);
      }

      public delegate void OnLineDelegate(LineEventArgs e);

      /// <summary>
      /// Shared base for the start and finish commands. It captures the tool's entity, layer and
      /// line when it is built, so a command keeps acting on those objects even after the tool
      /// moves on to a new line.
      /// </summary>
      protected abstract class NewLineCommand : Apex.DOM.Command, System.IDisposable
      {

         protected TelleZo.Entity m_entity;
         private Apex.DOM.Layer m_layer;
         protected TelleZo.Line m_line;

         private NewLineTool.OnLineDelegate m_OnLineMethod;

         public NewLineCommand(NewLineTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
            : base()
         {
            m_entity = Outer.m_activeEntity;
            m_layer = Outer.m_activeLayer;
            m_line = Outer.m_line;

            m_OnLineMethod = OnLineMethod;
         }

         /// <summary>
         /// Adds the line to the entity's geometry, then adds the entity to the layer, then reports
         /// the entity's geometry count with true, e.g. 1 after the first line goes into an empty
         /// entity.
         /// </summary>
         protected void AddLine()
         {
            this.m_entity.Geometry.Add(m_line);


            this.m_layer.LayerNode.Add(m_entity);
            this.m_OnLineMethod(new LineEventArgs(this.m_entity.Geometry.Count, true));
         }

         /// <summary>
         /// Undoes AddLine in the same order and reports the remaining geometry count with false.
         /// </summary>
         protected void RemoveLine()
         {
            m_entity.Geometry.Remove(m_line);


            m_layer.LayerNode.Remove(m_entity);
            this.m_OnLineMethod(new LineEventArgs(this.m_entity.Geometry.Count, false));
         }

         /// <summary>
         /// Only drops the captured references; it removes nothing from the layer.
         /// </summary>
         public virtual void Dispose()
         {
            m_entity = null;
            m_layer = null;
            m_line = null;
            m_OnLineMethod = null;
         }

      }

      /// <summary>
      /// Opens a line; what it does depends on the rubber mode read from the drawing environment
      /// when the command is built.
      /// </summary>
      protected class LineStartCommand : NewLineCommand
      {

         private RubberLine m_rubberLine;
         private Apex.AppSettings.RubberedLines m_rubberMode;

         /// <summary>
         /// Guards Execute and Unexecute so that repeating either one has no effect.
         /// </summary>
         private bool m_Executed;

         public event System.EventHandler OnExecute;
         public event System.EventHandler OnUnexecute;

         public LineStartCommand(NewLineTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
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
               // Both adds the line and shows the preview, Temporary only shows the preview, and
               // Permanent only adds the line; any other mode changes nothing but still marks the
               // command executed.
               switch (this.m_rubberMode)
               {
                  case Apex.AppSettings.RubberedLines.Both:
                     AddLine();
                     m_rubberLine.Show();
                     break;
                  case Apex.AppSettings.RubberedLines.Temporary:
                     m_rubberLine.Show();
                     break;
                  case Apex.AppSettings.RubberedLines.Permanent:
                     AddLine();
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
               // Reverses each mode's Execute step; the line is removed only in the modes that
               // added it.
               switch (this.m_rubberMode)
               {
                  case Apex.AppSettings.RubberedLines.Both:
                     RemoveLine();
                     m_rubberLine.Hide();
                     break;
                  case Apex.AppSettings.RubberedLines.Temporary:
                     m_rubberLine.Hide();
                     break;
                  case Apex.AppSettings.RubberedLines.Permanent:
                     RemoveLine();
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
            get { return m_Executed; }
         }

      }

      /// <summary>
      /// Completes a line; undoing it removes the line from the entity and the entity from the
      /// layer.
      /// </summary>
      protected class LineFinishCommand : NewLineCommand
      {

         public LineFinishCommand(NewLineTool Outer, NewLineTool.OnLineDelegate OnLineMethod)
            : base(Outer, OnLineMethod)
         {
         }

         public override void Execute()
         {
            // In Both and Permanent mode the start command has already added the line, so this
            // check keeps it from being added twice.
            if (!this.m_entity.Geometry.Contains(m_line))
            {
               AddLine();
            }
         }

         public override void Unexecute()
         {
            RemoveLine();
         }

      }

      /// <summary>
      /// Makes a new entity for the line, named from the layer's current child count, e.g.
      /// "Geometry3" for a layer with three; it isn't put in the layer until AddLine runs.
      /// </summary>
      private void NewLine()
      {
         m_activeEntity = new TelleZo.Entity("Geometry" + m_activeLayer.LayerNode.Count.ToString());
         m_line = new TelleZo.Line(m_iline);
         this.OnActiveEntityCreated();
      }

      /// <summary>
      /// Builds an arc when m_bulge is non-zero, otherwise a straight segment, between the current
      /// begin and end vertices.
      /// </summary>
      protected TelleZo.ILine NewILine()
      {
         if (this.m_bulge != 0)
         {
            return new TelleZo.ArcSegment(m_BeginVertex, m_EndVertex, m_bulge);
         }
         else
         {
            return new TelleZo.LineSegment(m_BeginVertex, m_EndVertex);
         }
      }

      /// <summary>
      /// EndPoint is used as the start of the new line.
      /// </summary>
      public override void StartLine(TelleZo.Point2D EndPoint)
      {
         // if there's already the start line command, exit now.
         if (m_iline != null)
         {
            return;
         }

         // A new line starts with nothing stashed, so an older backed-up segment can't be restored
         // into it.
         m_BackupRubberedLine = null;

         // create rubber line and set reference to line geometry
         m_BeginVertex = new TelleZo.Vertex(EndPoint);
         // The end vertex begins on the start point, so the first segment has zero length until
         // RubberMove moves it.
         m_EndVertex = new TelleZo.Vertex(m_BeginVertex.Position);

         m_iline = this.NewILine();

         // The preview is built on the rubber layer, apart from the active layer.
         m_rubberLine = new RubberLine(RubberLayer.LayerNode, m_iline);

         // Must run before the command is built, because the command captures m_activeEntity and
         // m_line in its constructor.
         NewLine();

         // create start command and execute
         m_startLineCmd = new NewLineTool.LineStartCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));
         m_startLineCmd.Execute();

         // Handlers are attached after the first Execute, so that call's OnExecute reaches no tool
         // handler; only later undo and redo go through BackupILine and RestoreILine.
         if (m_startLineCmd is NewLineTool.LineStartCommand)
         {
            ((NewLineTool.LineStartCommand)m_startLineCmd).OnExecute += OnExecuteEventHandler;
            ((NewLineTool.LineStartCommand)m_startLineCmd).OnUnexecute += OnUnexecuteEventHandler;
         }

         // append start command to document
         m_document.Commands.Add(m_startLineCmd);

      }

      /// <summary>
      /// m_iline is null here after the start command was undone; while it stays undone, a move
      /// starts a fresh line at the current line's first vertex.
      /// </summary>
      public override void RubberMove(TelleZo.Point2D EndPoint)
      {
         if (m_iline == null)
         {
            if (m_startLineCmd is NewLineTool.LineStartCommand)
            {
               if (!((NewLineTool.LineStartCommand)m_startLineCmd).Executed)
               {
                  this.StartLine(m_line.V1.Position);
               }
            }
         }

         if (m_iline != null)
         {
            // The end vertex moves only while a start command is live: an executed
            // LineStartCommand or any ShapeStartCommand.
            if ((m_startLineCmd is NewLineTool.LineStartCommand && ((NewLineTool.LineStartCommand)m_startLineCmd).Executed)
                   || m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {
               m_EndVertex.Position = EndPoint;
               // Every point move is followed by SnapPOB with the line's first vertex and the
               // moved end vertex.
               this.SnapPOB(m_line.V1, m_EndVertex);
            }
         }
      }

      public override void RubberMove(TelleZo.Vector2D Vector)
      {
         if (m_iline == null)
         {
            if (m_startLineCmd is NewLineTool.LineStartCommand)
            {
               if (!((NewLineTool.LineStartCommand)m_startLineCmd).Executed)
               {
                  this.StartLine(m_line.V1.Position);
               }
            }
         }

         if (m_iline != null)
         {
            if ((m_startLineCmd is NewLineTool.LineStartCommand && ((NewLineTool.LineStartCommand)m_startLineCmd).Executed)
                   || m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {
               // Offsets the end vertex by Vector, e.g. (5,0) plus (2,1) gives (7,1); SnapPOB runs
               // here only when the line is already a polyline.
               m_EndVertex.Position = this.m_EndVertex.Position + Vector;

               if (m_line.Current is TelleZo.PolyLine)
               {
                  this.SnapPOB(m_line.V1, m_EndVertex);
               }
            }
         }
      }

      /// <summary>
      /// Finishes the line with the completion event raised.
      /// </summary>
      public override TelleZo.Point2D FinishLine()
      {
         return this.FinishLine(true);
      }

      /// <summary>
      /// Passing false for CompleteLine skips OnComplete; NewShapeTool does this when its first
      /// segment went through this class.
      /// </summary>
      protected TelleZo.Point2D FinishLine(bool CompleteLine)
      {
         if (m_iline != null)
         {
            if ((m_startLineCmd is NewLineTool.LineStartCommand && ((NewLineTool.LineStartCommand)m_startLineCmd).Executed)
                   || m_startLineCmd is NewShapeTool.ShapeStartCommand)
            {

               // The finish command is built from the same entity and line, so it adds nothing
               // when the start command already did.
               Apex.DOM.Command cmdLineFinish = new NewLineTool.LineFinishCommand(this, new NewLineTool.OnLineDelegate(this.OnLine));
               cmdLineFinish.Execute();

               if (CompleteLine)
               {
                  this.OnComplete(new LineEventArgs(this.m_activeEntity.Geometry.Count, true));
               }

               // Putting the finish command in place of the start command leaves one command in
               // the list for the whole line.
               m_document.Commands.Replace(m_startLineCmd, cmdLineFinish);

            }
         }

         // The teardown from here on runs even when no finish command was made, e.g. after the
         // start command was undone.
         m_iline = null;

         if (m_startLineCmd is NewLineTool.LineStartCommand)
         {
            ((NewLineTool.LineStartCommand)m_startLineCmd).OnExecute -= OnExecuteEventHandler;
            ((NewLineTool.LineStartCommand)m_startLineCmd).OnUnexecute -= OnUnexecuteEventHandler;
         }

         m_startLineCmd = null;

         this.OnFinish(new System.EventArgs());
         m_rubberLine.Dispose();

         // Returns the end vertex position as it stands after the last move.
         return this.m_EndVertex.Position;
      }

      /// <summary>
      /// Called when the start command is undone; clearing m_iline makes RubberMove restart a line
      /// and FinishLine skip the finish command.
      /// </summary>
      protected void BackupILine()
      {
         m_BackupRubberedLine = m_iline;
         m_iline = null;
      }

      /// <summary>
      /// Called on redo; puts the stashed segment back and clears the stash.
      /// </summary>
      protected void RestoreILine()
      {
         m_iline = m_BackupRubberedLine;
         m_BackupRubberedLine = null;
      }

      private void m_startLineCmd_OnExecute(object sender, System.EventArgs e)
      {
         this.RestoreILine();
      }

      /// <summary>
      /// Besides stashing the segment, reports a count of 0 with false.
      /// </summary>
      protected void m_startLineCmd_OnUnexecute(object sender, System.EventArgs e)
      {
         this.BackupILine();
         this.OnLine(new LineEventArgs(0, false));
      }
   }
}
