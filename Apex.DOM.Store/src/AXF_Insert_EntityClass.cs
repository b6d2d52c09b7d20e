/*
 * Exposes an insert entity as a name, an insertion point, a scale and a rotation angle under IDs 9
 * to 12. These sit on the dispatch object inherited from AXF_EntityClass.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("7628C021-D1A8-4355-9D38-787875400BD8")]
    public class AXF_Insert_EntityClass : AXF_EntityClass, AXF_Insert_Entity, IAXF_Insert_Entity, IAXF_Entity
    {
        /// <summary>
        /// Scale is a 2-D point value, so the two axes are carried as its two coordinates.
        /// </summary>
        [DispId(11)]
        public IAXF_DPOINT2D Scale
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        [DispId(12)]
        public double RotationAngle
        {
            get { return (double)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        [DispId(9)]
        public string Name
        {
            get { return (string)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        [DispId(10)]
        public IAXF_DPOINT2D InsertionPoint
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        /// <summary>
        /// Replaces the base constructor's dispatch object with one keyed by a GUID for the
        /// insert's runtime type.
        /// </summary>
        public AXF_Insert_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_Insert_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
