/*
 * Exposes a 2-D point as x (ID 1) and y (ID 2), each read and written as double through a dispatch
 * object. AXF_DPOINT3DClass derives from this class, adds z under ID 3, and uses the same field.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("353CCA93-3668-4DFD-B6BF-12ED2484BA43"), ClassInterface(ClassInterfaceType.None)]
    public class AXF_DPOINT2DClass : AXF_DPOINT2D, IAXF_DPOINT2D
    {
        [DispId(2)]
        public double y
        {
            get { return (double)m_Dispatch.Prop_get(2); }
            set { m_Dispatch.Prop_set(2, value); }
        }

        [DispId(1)]
        public double x
        {
            get { return (double)m_Dispatch.Prop_get(1); }
            set { m_Dispatch.Prop_set(1, value); }
        }

        /// <summary>
        /// Protected so AXF_DPOINT3DClass can read and reassign the same dispatch object that x and
        /// y use.
        /// </summary>
        protected Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_DPOINT2DClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_DPOINT2DClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
