using System;

namespace Apex.AppSettings
{
    /// <summary>
    /// Options which determine how the mouse is used for selection.
    /// </summary>
    public enum MouseUsage
    {
        /// <summary>
        /// Entity selection is defined by a mouse over, a mouse click, and a dragging of the mouse cursor.
        /// </summary>
        ClickAndDrag,

        /// <summary>
        /// Entity selection is defined by a mouse down, a dragging of the mouse cursor, and a final mouse up.
        /// </summary>
        DownAndDrag
    }

    public enum SelectionMethod
    {
        /// <summary>
        /// Single entity selection is disabled:  an entity cannot be selected with a single mouse pick.  Only
        /// a mouse drag can select entities.
        /// </summary>
        NoSelection,

        /// <summary>
        /// Single entity selection is supported:  entities can be selected with a single mouse pick or by
        /// dragging with the mouse.
        /// </summary>
        SingleSelection,

        /// <summary>
        /// Multiple entity selection is supported:  entities can be toggled by a single mouse pick.
        /// </summary>
        MultipleSelection
    }
}
