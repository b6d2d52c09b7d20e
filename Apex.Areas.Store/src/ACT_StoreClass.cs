using Apex.CF.COM;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF interop
    /// </summary>
    [Guid("B9F5262A-DE5B-4243-ABB0-521E093010F9")]
    // NOTE - The ClassInterface attribute with None is IMPORTANT! Without it the
    // runtime generates a class interface based on the public interface of the
    // class, and if any of the methods/properties of this class use any of the
    // types prohibited within a COM interface (ex. a Generic List<>) it will fail
    // (no error/exception, but QueryInterface for the class interface will return NoInterface).
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ACT_StoreClass : ACT_Store, IACT_Store {
        private DispatchImpl m_Dispatch;

        public ACT_StoreClass() {
            m_Dispatch = new DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(GetType()));
        }

        public ACT_StoreClass(DispatchImpl DispObj) {
            m_Dispatch = new DispatchImpl(DispObj);
        }


        [DispId(1)]
        public AXF_Header Header {
            get {
                return (AXF_Header)m_Dispatch.Prop_get(1);
            }
            set {
                m_Dispatch.Prop_set(1, value);
            }
        }

        [DispId(2)]
        public AXF_Collection Definitions {
            get {
                return (AXF_Collection)m_Dispatch.Prop_get(2);
            }
            set {
                m_Dispatch.Prop_set(2, value);
            }
        }

        [DispId(3)]
        public int LoadFromFile(string FileName) {
            return (int)m_Dispatch.Invoke(3, FileName);
        }

        [DispId(4)]
        public int SaveToFile(string FileName) {
            return (int)m_Dispatch.Invoke(4, FileName);
        }

        [DispId(5)]
        public byte DefinitionType {
            get {
                return (byte)m_Dispatch.Prop_get(5);
            }
            set {
                m_Dispatch.Prop_set(5, value);
            }
        }

        [DispId(6)]
        public int Flags {
            get {
                return (int)m_Dispatch.Prop_get(6);
            }
            set {
                m_Dispatch.Prop_set(6, value);
            }
        }

    }
}
