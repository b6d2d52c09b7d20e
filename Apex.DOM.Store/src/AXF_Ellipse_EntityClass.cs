/*
 * Exposes an ellipse entity as center, major axis vector, minor axis length, and start and end
 * angles under IDs 9 to 13. These sit on the dispatch object inherited from AXF_EntityClass, next
 * to the base IDs 1 to 8. Unlike the arc and circle, the center is cast to AXF_DPOINT3D rather
 * than IAXF_DPOINT2D.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("E915B539-2109-41EA-AD6C-03939D30E004")]
    public class AXF_Ellipse_EntityClass : AXF_EntityClass, AXF_Ellipse_Entity, IAXF_Ellipse_Entity, IAXF_Entity
    {
        [DispId(13)]
        public double EndAngle
        {
            get { return (double)m_Dispatch.Prop_get(13); }
            set { m_Dispatch.Prop_set(13, value); }
        }

        /// <summary>
        /// The minor axis is a plain length (ID 11), while the major axis (ID 10) is a 2-D vector.
        /// </summary>
        [DispId(11)]
        public double MinorAxisLength
        {
            get { return (double)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        [DispId(12)]
        public double StartAngle
        {
            get { return (double)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        [DispId(10)]
        public IAXF_DPOINT2D MajorAxisVector
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        /// <summary>
        /// Cast to AXF_DPOINT3D, so the stored value must implement that type, not just
        /// IAXF_DPOINT2D.
        /// </summary>
        [DispId(9)]
        public AXF_DPOINT3D Center
        {
            get { return (AXF_DPOINT3D)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// Replaces the dispatch object set by the base constructor with one keyed by a GUID for
        /// the ellipse's runtime type.
        /// </summary>
        public AXF_Ellipse_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_Ellipse_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
