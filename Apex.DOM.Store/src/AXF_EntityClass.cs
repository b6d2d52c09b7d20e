/*
 * Exposes the properties shared by drawing entities under dispatch IDs 1 to 8. These are bounding
 * corners, thickness, color, extrusion, layer, line name and a vertex text index. Arc, circle,
 * ellipse, insert and line classes derive from it and add their own IDs from 9 upward on the same
 * protected dispatch object.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("0C316218-E011-4CD3-8BBD-C3C18C01E897")]
    public class AXF_EntityClass : AXF_Entity, IAXF_Entity
    {
        /// <summary>
        /// Protected so derived entity classes read and overwrite the same dispatch object. Their
        /// constructors assign it after this class's constructor has already done so.
        /// </summary>
        protected Apex.CF.COM.DispatchImpl m_Dispatch;

        [DispId(4)]
        public int Color
        {
            get { return (int)m_Dispatch.Prop_get(4); }
            set { m_Dispatch.Prop_set(4, value); }
        }

        [DispId(5)]
        public IAXF_DPOINT2D Extrusion
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(5); }
            set { m_Dispatch.Prop_set(5, value); }
        }

        [DispId(1)]
        public IAXF_DPOINT2D LowerLeftCorner
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(1); }
            set { m_Dispatch.Prop_set(1, value); }
        }

        [DispId(6)]
        public string Layer
        {
            get { return (string)m_Dispatch.Prop_get(6); }
            set { m_Dispatch.Prop_set(6, value); }
        }

        [DispId(7)]
        public string LineName
        {
            get { return (string)m_Dispatch.Prop_get(7); }
            set { m_Dispatch.Prop_set(7, value); }
        }

        [DispId(3)]
        public double Thickness
        {
            get { return (double)m_Dispatch.Prop_get(3); }
            set { m_Dispatch.Prop_set(3, value); }
        }

        /// <summary>
        /// Cast to ushort, so the index must fit 0 to 65535.
        /// </summary>
        [DispId(8)]
        public ushort VertexTextIndex
        {
            get { return (ushort)m_Dispatch.Prop_get(8); }
            set { m_Dispatch.Prop_set(8, value); }
        }

        [DispId(2)]
        public IAXF_DPOINT2D UpperRightCorner
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(2); }
            set { m_Dispatch.Prop_set(2, value); }
        }

        /// <summary>
        /// base.GetType() returns the runtime type. When a derived class is constructed, this GUID
        /// is generated for the derived type, and the derived constructor then assigns its own
        /// dispatch anyway.
        /// </summary>
        public AXF_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        /// <summary>
        /// Derived classes' DispObj constructors do not chain here, except AXF_DPOINT3DClass's
        /// point case, which is a separate hierarchy.
        /// </summary>
        public AXF_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
