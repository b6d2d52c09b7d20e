/*
 * Exposes an arc entity as typed properties that read and write values on the dispatch object
 * inherited from AXF_EntityClass. Each property uses a fixed numeric dispatch ID. IDs 9 to 12 here
 * follow the base entity's IDs 1 to 8 on that same object.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("4D7188F4-D41E-40D5-AA21-249C4B51C67B")]
    public class AXF_Arc_EntityClass : AXF_EntityClass, AXF_Arc_Entity, IAXF_Arc_Entity, IAXF_Entity
    {
        [DispId(12)]
        public double EndAngle
        {
            // The getter casts whatever the dispatch returns to double. The setter hands the value
            // to ID 12 unchanged.
            get { return (double)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        [DispId(10)]
        public double Radius
        {
            get { return (double)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        [DispId(11)]
        public double StartAngle
        {
            get { return (double)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        [DispId(9)]
        public IAXF_DPOINT2D Center
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// The base constructor runs first and sets m_Dispatch, and this line then replaces it.
        /// base.GetType() reports the runtime type, so an arc is keyed by a GUID for
        /// AXF_Arc_EntityClass rather than AXF_EntityClass.
        /// </summary>
        public AXF_Arc_EntityClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_Arc_EntityClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
