/*
 * Exposes one area definition to COM clients as read-write properties that keep no state of their
 * own. Each property forwards to the shared m_Dispatch object by dispatch id, reading with
 * Prop_get and writing with Prop_set. The ids 1 to 17 here match those declared on
 * IAXF_Definition, so a caller binding through the interface and a caller using this class reach
 * the same stored value. Getters cast the returned object straight to the property type, so a
 * value stored under an id with another type fails at the cast instead of being converted.
 */
using Apex.CF.COM;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Definition class
    /// </summary>
    [Guid("97658F0B-CDEA-4A34-A2D4-E7126EB290AF")]
    // NOTE - The ClassInterface attribute with None is IMPORTANT! Without it the
    // runtime generates a class interface based on the public interface of the
    // class, and if any of the methods/properties of this class use any of the
    // types prohibited within a COM interface (ex. a Generic List<>) it will fail
    // (no error/exception, but QueryInterface for the class interface will return NoInterface).
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_DefinitionClass : AXF_Definition, IAXF_Definition {
        /// <summary>
        /// Set once by either constructor and never reassigned; all seventeen properties read and
        /// write through it, so no part of a definition lives in fields of this class.
        /// </summary>
        private DispatchImpl m_Dispatch;

        public AXF_DefinitionClass() {
            // Seeds a new dispatcher with a GUID generated from the runtime type returned by
            // GetType, so a subclass gets an id from its own type rather than from
            // AXF_DefinitionClass.
            m_Dispatch = new DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(GetType()));
        }

        public AXF_DefinitionClass(DispatchImpl DispObj) {
            // Wraps an existing dispatcher by passing it to a new DispatchImpl rather than storing
            // DispObj itself; how much state the two share is decided inside DispatchImpl.
            m_Dispatch = new DispatchImpl(DispObj);
        }


        [DispId(1)]
        public string AreaCode {
            get {
                // Reference cast: yields null when the dispatcher returns null, and throws
                // InvalidCastException if the stored object is not a string.
                return (string)m_Dispatch.Prop_get(1);
            }
            set {
                m_Dispatch.Prop_set(1, value);
            }
        }

        [DispId(2)]
        public string AreaDescription {
            get {
                return (string)m_Dispatch.Prop_get(2);
            }
            set {
                m_Dispatch.Prop_set(2, value);
            }
        }

        [DispId(3)]
        public string AreaName {
            get {
                return (string)m_Dispatch.Prop_get(3);
            }
            set {
                m_Dispatch.Prop_set(3, value);
            }
        }

        [DispId(4)]
        public byte CalcType {
            get {
                // Unboxing to byte needs a boxed byte exactly: a boxed int such as 3 throws
                // InvalidCastException, and a null result throws NullReferenceException.
                return (byte)m_Dispatch.Prop_get(4);
            }
            set {
                m_Dispatch.Prop_set(4, value);
            }
        }

        [DispId(5)]
        public byte DimensionType {
            get {
                return (byte)m_Dispatch.Prop_get(5);
            }
            set {
                m_Dispatch.Prop_set(5, value);
            }
        }

        [DispId(6)]
        public ushort FillColor {
            get {
                // Same exact-type unboxing rule as the byte getters, here for ushort, so a value
                // stored under id 6 by another caller as an int cannot be read back through this
                // property.
                return (ushort)m_Dispatch.Prop_get(6);
            }
            set {
                m_Dispatch.Prop_set(6, value);
            }
        }

        [DispId(7)]
        public ushort FillPattern {
            get {
                return (ushort)m_Dispatch.Prop_get(7);
            }
            set {
                m_Dispatch.Prop_set(7, value);
            }
        }

        [DispId(8)]
        public byte Hidden {
            get {
                return (byte)m_Dispatch.Prop_get(8);
            }
            set {
                m_Dispatch.Prop_set(8, value);
            }
        }

        [DispId(9)]
        public ushort LineColor {
            get {
                return (ushort)m_Dispatch.Prop_get(9);
            }
            set {
                m_Dispatch.Prop_set(9, value);
            }
        }

        [DispId(10)]
        public AXF_Collection Members {
            get {
                // Returns the nested collection stored under id 10, the same AXF_Collection type
                // as the store's Definitions, so members are enumerated and edited through that
                // collection's Item, Add and Remove.
                return (AXF_Collection)m_Dispatch.Prop_get(10);
            }
            set {
                m_Dispatch.Prop_set(10, value);
            }
        }

        [DispId(11)]
        public double Multiplier {
            get {
                // Needs a boxed double back; a boxed float or int stored under id 11 fails this
                // cast even though the number would fit.
                return (double)m_Dispatch.Prop_get(11);
            }
            set {
                m_Dispatch.Prop_set(11, value);
            }
        }

        [DispId(12)]
        public byte PostArea {
            get {
                return (byte)m_Dispatch.Prop_get(12);
            }
            set {
                m_Dispatch.Prop_set(12, value);
            }
        }

        [DispId(13)]
        public byte PostDescription {
            get {
                return (byte)m_Dispatch.Prop_get(13);
            }
            set {
                m_Dispatch.Prop_set(13, value);
            }
        }

        [DispId(14)]
        public string SegmentStyle {
            get {
                return (string)m_Dispatch.Prop_get(14);
            }
            set {
                m_Dispatch.Prop_set(14, value);
            }
        }

        [DispId(15)]
        public string SubtractAreaCode {
            get {
                return (string)m_Dispatch.Prop_get(15);
            }
            set {
                m_Dispatch.Prop_set(15, value);
            }
        }

        [DispId(16)]
        public double WallHeight {
            get {
                return (double)m_Dispatch.Prop_get(16);
            }
            set {
                m_Dispatch.Prop_set(16, value);
            }
        }

        [DispId(17)]
        public double WallWidth {
            get {
                return (double)m_Dispatch.Prop_get(17);
            }
            set {
                m_Dispatch.Prop_set(17, value);
            }
        }

    }
}
