/*
 * Exposes a line entity as its start point (ID 9) and end point (ID 10), both 2-D points. They sit
 * on the dispatch object inherited from AXF_EntityClass, next to the base IDs 1 to 8.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("7860C462-3B2C-47CA-BD70-047F766CC64F"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_Line_EntityClass : AXF_EntityClass, AXF_Line_Entity, IAXF_Line_Entity, IAXF_Entity
    {
        [DispId(10)]
        public IAXF_DPOINT2D End
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        [DispId(9)]
        public IAXF_DPOINT2D Start
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// Replaces the dispatch object set by the base constructor with one keyed by a GUID for
        /// the line's runtime type.
        /// </summary>
        public AXF_Line_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_Line_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
