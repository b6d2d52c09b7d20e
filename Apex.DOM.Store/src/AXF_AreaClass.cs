/*
 * Exposes an area record as typed properties, each forwarding to Prop_get or Prop_set on a private
 * dispatch object under its own dispatch ID. The class does not derive from AXF_EntityClass, so it
 * keeps its own dispatch field, and none of its IDs are shared with entity properties. Every
 * getter casts the returned value to the property's declared type (string, double, int, byte or
 * ushort), so the stored value must be convertible to that type. The IDs run from 1 to 22 with no
 * gaps, with IDs 16 to 22 written in hex.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("E9862F8C-E2E5-4C38-B40F-EED8132D407D")]
    public class AXF_AreaClass : AXF_Area, IAXF_Area
    {
        /// <summary>
        /// 0x16 is ID 22, the highest ID in the class.
        /// </summary>
        [DispId(0x16)]
        public int AreaIndex
        {
            get { return (int)m_Dispatch.Prop_get(0x16); }
            set { m_Dispatch.Prop_set(0x16, value); }
        }

        [DispId(20)]
        public int AreaNameIndex
        {
            get { return (int)m_Dispatch.Prop_get(20); }
            set { m_Dispatch.Prop_set(20, value); }
        }

        /// <summary>
        /// 0x15 is ID 21, next to AreaNameIndex at 20 and AreaIndex at 22.
        /// </summary>
        [DispId(0x15)]
        public int AreaSquareFeetIndex
        {
            get { return (int)m_Dispatch.Prop_get(0x15); }
            set { m_Dispatch.Prop_set(0x15, value); }
        }

        [DispId(7)]
        public double AverageWallHeight
        {
            get { return (double)m_Dispatch.Prop_get(7); }
            set { m_Dispatch.Prop_set(7, value); }
        }

        [DispId(1)]
        public string AreaType
        {
            get { return (string)m_Dispatch.Prop_get(1); }
            set { m_Dispatch.Prop_set(1, value); }
        }

        [DispId(5)]
        public double SquareFeet
        {
            get { return (double)m_Dispatch.Prop_get(5); }
            set { m_Dispatch.Prop_set(5, value); }
        }

        /// <summary>
        /// The single field behind every property. Both constructors assign it, so no property is
        /// reachable before it is set.
        /// </summary>
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        /// <summary>
        /// CalcType, PosNeg, LineStyle and Closed are cast to byte, so their values must fit 0 to
        /// 255.
        /// </summary>
        [DispId(11)]
        public byte CalcType
        {
            get { return (byte)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        [DispId(10)]
        public int FillColor
        {
            get { return (int)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        /// <summary>
        /// 0x12 is ID 18. FillIndex, FillPattern, EntityIndex and PreEntityIndex use ushort, which
        /// covers 0 to 65535.
        /// </summary>
        [DispId(0x12)]
        public ushort FillIndex
        {
            get { return (ushort)m_Dispatch.Prop_get(0x12); }
            set { m_Dispatch.Prop_set(0x12, value); }
        }

        [DispId(9)]
        public ushort FillPattern
        {
            get { return (ushort)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// 0x11 is ID 17.
        /// </summary>
        [DispId(0x11)]
        public ushort EntityIndex
        {
            get { return (ushort)m_Dispatch.Prop_get(0x11); }
            set { m_Dispatch.Prop_set(0x11, value); }
        }

        [DispId(14)]
        public string AreaName
        {
            get { return (string)m_Dispatch.Prop_get(14); }
            set { m_Dispatch.Prop_set(14, value); }
        }

        [DispId(8)]
        public double WallArea
        {
            get { return (double)m_Dispatch.Prop_get(8); }
            set { m_Dispatch.Prop_set(8, value); }
        }

        /// <summary>
        /// SubtractFrom (ID 15) holds a string and SubtractFromList (ID 16) holds a collection.
        /// They are read and written under separate IDs.
        /// </summary>
        [DispId(15)]
        public string SubtractFrom
        {
            get { return (string)m_Dispatch.Prop_get(15); }
            set { m_Dispatch.Prop_set(15, value); }
        }

        /// <summary>
        /// 0x13 is ID 19, one above FillIndex at 18.
        /// </summary>
        [DispId(0x13)]
        public ushort PreEntityIndex
        {
            get { return (ushort)m_Dispatch.Prop_get(0x13); }
            set { m_Dispatch.Prop_set(0x13, value); }
        }

        [DispId(13)]
        public byte LineStyle
        {
            get { return (byte)m_Dispatch.Prop_get(13); }
            set { m_Dispatch.Prop_set(13, value); }
        }

        [DispId(2)]
        public string AreaDescription
        {
            get { return (string)m_Dispatch.Prop_get(2); }
            set { m_Dispatch.Prop_set(2, value); }
        }

        [DispId(6)]
        public double Perimiter
        {
            get { return (double)m_Dispatch.Prop_get(6); }
            set { m_Dispatch.Prop_set(6, value); }
        }

        [DispId(12)]
        public byte PosNeg
        {
            get { return (byte)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        [DispId(4)]
        public double Multiplier
        {
            get { return (double)m_Dispatch.Prop_get(4); }
            set { m_Dispatch.Prop_set(4, value); }
        }

        [DispId(3)]
        public byte Closed
        {
            get { return (byte)m_Dispatch.Prop_get(3); }
            set { m_Dispatch.Prop_set(3, value); }
        }

        /// <summary>
        /// 0x10 is ID 16. The getter casts the returned object to AXF_Collection.
        /// </summary>
        [DispId(0x10)]
        public AXF_Collection SubtractFromList
        {
            get { return (AXF_Collection)m_Dispatch.Prop_get(0x10); }
            set { m_Dispatch.Prop_set(0x10, value); }
        }

        /// <summary>
        /// The dispatch object is keyed by a GUID generated from the runtime type of this instance.
        /// </summary>
        public AXF_AreaClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        /// <summary>
        /// Wraps the given dispatch object in a new DispatchImpl instead of storing the argument
        /// itself.
        /// </summary>
        public AXF_AreaClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
