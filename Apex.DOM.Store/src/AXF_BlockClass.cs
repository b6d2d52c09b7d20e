/*
 * Exposes a block definition through five typed properties on a private dispatch object: name,
 * layer, position, base point and an entity collection. Each getter casts the value stored under
 * its dispatch ID (9 to 13) to the property's type. Each setter passes the value through
 * unchanged.
 */
namespace Apex.DOM
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("77E3AEE3-1F42-44B5-A622-022B01BBF570"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class AXF_BlockClass : AXF_Block, IAXF_Block
    {
        [DispId(11)]
        public string Block_Layer
        {
            get { return (string)m_Dispatch.Prop_get(11); }
            set { m_Dispatch.Prop_set(11, value); }
        }

        [DispId(12)]
        public IAXF_DPOINT2D BasePoint
        {
            get { return (IAXF_DPOINT2D)m_Dispatch.Prop_get(12); }
            set { m_Dispatch.Prop_set(12, value); }
        }

        /// <summary>
        /// The getter casts the value under ID 13 to AXF_Collection. The block's member entities
        /// are read and replaced through this one property.
        /// </summary>
        [DispId(13)]
        public AXF_Collection Entities
        {
            get { return (AXF_Collection)m_Dispatch.Prop_get(13); }
            set { m_Dispatch.Prop_set(13, value); }
        }

        /// <summary>
        /// The value is cast to byte, so it must fit 0 to 255.
        /// </summary>
        [DispId(10)]
        public byte Position
        {
            get { return (byte)m_Dispatch.Prop_get(10); }
            set { m_Dispatch.Prop_set(10, value); }
        }

        [DispId(9)]
        public string Blockname
        {
            get { return (string)m_Dispatch.Prop_get(9); }
            set { m_Dispatch.Prop_set(9, value); }
        }

        /// <summary>
        /// Private, unlike the protected field in AXF_EntityClass. Both constructors assign it.
        /// </summary>
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        public AXF_BlockClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        /// <summary>
        /// Builds a new DispatchImpl around the given one rather than storing DispObj directly.
        /// </summary>
        public AXF_BlockClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
