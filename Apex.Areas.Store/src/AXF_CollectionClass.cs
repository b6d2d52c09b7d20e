using Apex.CF.COM;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Definition collection
    /// </summary>
    [Guid("4B202739-F63D-481F-B1D6-23F758F9EA47")]
    // NOTE - The ClassInterface attribute with None is IMPORTANT! Without it the
    // runtime generates a class interface based on the public interface of the
    // class, and if any of the methods/properties of this class use any of the
    // types prohibited within a COM interface (ex. a Generic List<>) it will fail
    // (no error/exception, but QueryInterface for the class interface will return NoInterface).
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [System.Reflection.DefaultMember("Item")]
    public class AXF_CollectionClass : AXF_Collection, IAXF_Collection {
        private DispatchImpl m_Dispatch;

        public AXF_CollectionClass() {
            m_Dispatch = new DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(GetType()));
        }

        public AXF_CollectionClass(DispatchImpl DispObj) {
            m_Dispatch = new DispatchImpl(DispObj);
        }

        [DispId(-1)]
        public IEnumerator GetEnumerator() {
            UnknownImpl EnumVar = (UnknownImpl)m_Dispatch.Prop_get(-4);
            return new EnumVARIANTImpl(EnumVar);
        }

        [DispId(0)]
        public object Item(object index) {
            return m_Dispatch.Invoke(0, index);
        }

        [DispId(1)]
        public uint Count {
            get {
                return (uint)m_Dispatch.Prop_get(1);
            }
        }

        [DispId(2)]
        public void Add(object pNew) {
            m_Dispatch.Invoke(2, pNew);
        }

        [DispId(3)]
        public void Remove(object index) {
            m_Dispatch.Invoke(3, index);
        }

        [DispId(4)]
        public void Copy(AXF_Collection pCopy) {
            m_Dispatch.Invoke(4, pCopy);
        }

    }
}
