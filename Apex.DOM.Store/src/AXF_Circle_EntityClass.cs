/*
 * Exposes a circle entity as a radius (ID 10) and a center point (ID 9). Both sit on the dispatch
 * object inherited from AXF_EntityClass, next to the base entity properties at IDs 1 to 8.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("B629D2B9-C316-4847-9DB2-8593D3EB7A0C"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class AXF_Circle_EntityClass : AXF_EntityClass, AXF_Circle_Entity, IAXF_Circle_Entity, IAXF_Entity
    {
        [DispId(10)]
        public double Radius
        {
            get { return (double)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        [DispId(9)]
        public IAXF_DPOINT2D Center
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// Replaces the dispatch object set by the base constructor with one keyed by a GUID for
        /// the circle's runtime type.
        /// </summary>
        public AXF_Circle_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_Circle_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
