/*
 * Exposes a file header as typed properties under dispatch IDs 1 to 14, forwarded to a private
 * dispatch object. They record who created and last modified the data and with which version, plus
 * creation and modification date and time values, flags, signatures and a type byte. Each getter
 * casts to the declared type, so dates and times come back as int with no conversion in this
 * class.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("A1F78ECB-D7F0-4FE9-BA50-449BC4F10F05"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_HeaderClass : AXF_Header, IAXF_Header
    {
        /// <summary>
        /// Type is the highest ID (14) and is held as a byte.
        /// </summary>
        [DispId(14)]
        public byte Type
        {
            get { return (byte)m_Dispatch.Prop_get(14); }
            set { m_Dispatch.Prop_set(14, value); }
        }

        [DispId(2)]
        public string CreatedBy
        {
            get { return (string)m_Dispatch.Prop_get(2); }
            set { m_Dispatch.Prop_set(2, value); }
        }

        [DispId(3)]
        public string CreatedByVersion
        {
            get { return (string)m_Dispatch.Prop_get(3); }
            set { m_Dispatch.Prop_set(3, value); }
        }

        /// <summary>
        /// Date and time are stored as separate int values under IDs 4 and 5. They are not combined
        /// here.
        /// </summary>
        [DispId(4)]
        public int CreationDate
        {
            get { return (int)m_Dispatch.Prop_get(4); }
            set { m_Dispatch.Prop_set(4, value); }
        }

        [DispId(5)]
        public int CreationTime
        {
            get { return (int)m_Dispatch.Prop_get(5); }
            set { m_Dispatch.Prop_set(5, value); }
        }

        /// <summary>
        /// FileVersion and ApexVersion are byte values, limited to 0 to 255. CreatedByVersion and
        /// ModifiedByVersion are strings.
        /// </summary>
        [DispId(6)]
        public byte FileVersion
        {
            get { return (byte)m_Dispatch.Prop_get(6); }
            set { m_Dispatch.Prop_set(6, value); }
        }

        /// <summary>
        /// The int is returned as is. No individual flag bits are interpreted in this class.
        /// </summary>
        [DispId(7)]
        public int Flags
        {
            get { return (int)m_Dispatch.Prop_get(7); }
            set { m_Dispatch.Prop_set(7, value); }
        }

        /// <summary>
        /// Private field behind all fourteen properties. Both constructors assign it.
        /// </summary>
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        /// <summary>
        /// Modification date and time mirror IDs 4 and 5 under IDs 10 and 11.
        /// </summary>
        [DispId(10)]
        public int ModifiedDate
        {
            get { return (int)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        [DispId(11)]
        public int ModifiedTime
        {
            get { return (int)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        /// <summary>
        /// ProgramVersionSignature (ID 12) and Signature (ID 13) are separate string values.
        /// </summary>
        [DispId(12)]
        public string ProgramVersionSignature
        {
            get { return (string)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        [DispId(13)]
        public string Signature
        {
            get { return (string)m_Dispatch.Prop_get(13); }
            set { m_Dispatch.Prop_set(13, value); }
        }

        [DispId(1)]
        public byte ApexVersion
        {
            get { return (byte)m_Dispatch.Prop_get(1); }
            set { m_Dispatch.Prop_set(1, value); }
        }

        [DispId(8)]
        public string LastModifiedBy
        {
            get { return (string)m_Dispatch.Prop_get(8); }
            set { m_Dispatch.Prop_set(8, value); }
        }

        [DispId(9)]
        public string ModifiedByVersion
        {
            get { return (string)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        public AXF_HeaderClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_HeaderClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
