/*
 * Exposes file header fields to COM clients as fourteen read-write properties that keep no state
 * of their own. Each property forwards to m_Dispatch by dispatch id through Prop_get and Prop_set.
 * The ids here match those on IAXF_Header one for one. ACT_StoreClass.Header returns an
 * AXF_Header, the type this class implements, read from that store's own dispatcher under id 1.
 */
using Apex.CF.COM;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Header class
    /// </summary>
    [Guid("0CE262A5-FE85-44F0-B405-0A4F7D156194")]
    // NOTE - The ClassInterface attribute with None is IMPORTANT! Without it the
    // runtime generates a class interface based on the public interface of the
    // class, and if any of the methods/properties of this class use any of the
    // types prohibited within a COM interface (ex. a Generic List<>) it will fail
    // (no error/exception, but QueryInterface for the class interface will return NoInterface).
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_HeaderClass : AXF_Header, IAXF_Header {
        /// <summary>
        /// Set once by a constructor and never reassigned; every header property goes through it.
        /// </summary>
        private DispatchImpl m_Dispatch;

        public AXF_HeaderClass() {
            // Seeds a new dispatcher with a GUID generated from the runtime type, so a subclass
            // gets an id from its own type.
            m_Dispatch = new DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(GetType()));
        }

        public AXF_HeaderClass(DispatchImpl DispObj) {
            // Builds a new DispatchImpl from the given one instead of keeping DispObj itself.
            m_Dispatch = new DispatchImpl(DispObj);
        }


        [DispId(1)]
        public byte ApexVersion {
            get {
                // Unboxing cast: a boxed byte must come back; any other boxed type throws
                // InvalidCastException and null throws NullReferenceException.
                return (byte)m_Dispatch.Prop_get(1);
            }
            set {
                m_Dispatch.Prop_set(1, value);
            }
        }

        [DispId(2)]
        public string CreatedBy {
            get {
                return (string)m_Dispatch.Prop_get(2);
            }
            set {
                m_Dispatch.Prop_set(2, value);
            }
        }

        [DispId(3)]
        public string CreatedByVersion {
            get {
                // String properties cast by reference, so a missing value comes back as null
                // rather than an exception.
                return (string)m_Dispatch.Prop_get(3);
            }
            set {
                m_Dispatch.Prop_set(3, value);
            }
        }

        [DispId(4)]
        public uint CreationDate {
            get {
                // Unboxes to uint, which needs a boxed uint exactly; a boxed int with the same
                // bits throws InvalidCastException.
                return (uint)m_Dispatch.Prop_get(4);
            }
            set {
                m_Dispatch.Prop_set(4, value);
            }
        }

        [DispId(5)]
        public uint CreationTime {
            get {
                return (uint)m_Dispatch.Prop_get(5);
            }
            set {
                m_Dispatch.Prop_set(5, value);
            }
        }

        [DispId(6)]
        public byte FileVersion {
            get {
                return (byte)m_Dispatch.Prop_get(6);
            }
            set {
                m_Dispatch.Prop_set(6, value);
            }
        }

        [DispId(7)]
        public uint Flags {
            get {
                // This header Flags is a uint, while the store's Flags is an int; they live under
                // different dispatchers and ids, and the code does not convert one into the other.
                return (uint)m_Dispatch.Prop_get(7);
            }
            set {
                m_Dispatch.Prop_set(7, value);
            }
        }

        [DispId(8)]
        public string LastModifiedBy {
            get {
                return (string)m_Dispatch.Prop_get(8);
            }
            set {
                m_Dispatch.Prop_set(8, value);
            }
        }

        [DispId(9)]
        public string ModifiedByVersion {
            get {
                return (string)m_Dispatch.Prop_get(9);
            }
            set {
                m_Dispatch.Prop_set(9, value);
            }
        }

        [DispId(10)]
        public uint ModifiedDate {
            get {
                return (uint)m_Dispatch.Prop_get(10);
            }
            set {
                m_Dispatch.Prop_set(10, value);
            }
        }

        [DispId(11)]
        public uint ModifiedTime {
            get {
                return (uint)m_Dispatch.Prop_get(11);
            }
            set {
                m_Dispatch.Prop_set(11, value);
            }
        }

        [DispId(12)]
        public string ProgramVersionSignature {
            get {
                return (string)m_Dispatch.Prop_get(12);
            }
            set {
                m_Dispatch.Prop_set(12, value);
            }
        }

        [DispId(13)]
        public string Signature {
            get {
                return (string)m_Dispatch.Prop_get(13);
            }
            set {
                m_Dispatch.Prop_set(13, value);
            }
        }

        [DispId(14)]
        public byte Type {
            get {
                // Same byte unboxing rule as ApexVersion and FileVersion under id 14.
                return (byte)m_Dispatch.Prop_get(14);
            }
            set {
                m_Dispatch.Prop_set(14, value);
            }
        }

    }
}
