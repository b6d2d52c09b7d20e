/*
 * Extends the 2-D point with a z coordinate under ID 3. It uses the inherited dispatch object, so
 * x, y and z are all read from the same object.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("69ED642A-4F99-44D2-9C8B-8EB7B7912A21"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class AXF_DPOINT3DClass : AXF_DPOINT2DClass, AXF_DPOINT3D, IAXF_DPOINT3D, IAXF_DPOINT2D
    {
        [DispId(3)]
        public double z
        {
            get { return (double)m_Dispatch.Prop_get(3); }
            set { m_Dispatch.Prop_set(3, value); }
        }

        public AXF_DPOINT3DClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        /// <summary>
        /// base(DispObj) first assigns a wrapped dispatch. This line then replaces it with a second
        /// wrapper around the same DispObj.
        /// </summary>
        public AXF_DPOINT3DClass(Apex.CF.COM.DispatchImpl DispObj) : base(DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
