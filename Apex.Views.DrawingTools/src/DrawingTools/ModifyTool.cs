using Apex.Collections;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.DrawingTools
{
    // Base class for the vertex moving, deleting and inserting tools
    public abstract class ModifyTool : POBSnappableTool
    {
        public ModifyTool(Apex.DOM.Page Page)
            : base(Page)
        {
        }
    }
}
