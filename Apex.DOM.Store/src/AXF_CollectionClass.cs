/*
 * Exposes a collection whose count, indexing, add, remove, copy and enumeration are each forwarded
 * to a private dispatch object by dispatch ID. Count is read-only. Item is the default member, so
 * indexing the object calls it. GetEnumerator reads an enumerator object from the dispatch and
 * wraps it for use with foreach.
 */
namespace Apex.DOM
{
    using Apex.CF.COM;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), DefaultMember("Item"), Guid("96B9C481-2BCE-4F8E-9A11-5E2E4717A417"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AXF_CollectionClass : AXF_Collection, IAXF_Collection, IEnumerable
    {
        private Apex.CF.COM.DispatchImpl m_Dispatch;

        [DispId(1)]
        public int Count
        {
            get { return (int)m_Dispatch.Prop_get(1); }
        }

        /// <summary>
        /// DispId 0 and DefaultMember("Item") make this the default member. The index object is
        /// passed to Invoke as is.
        /// </summary>
        [DispId(0)]
        public object Item(object index)
        {
            return m_Dispatch.Invoke(0, index);
        }

        [DispId(-1)]
        public IEnumerator GetEnumerator()
        {
            // ID -4 is the standard automation ID for a new enumerator. The returned object must
            // be an UnknownImpl for the cast to succeed.
            UnknownImpl enumUnknown = (UnknownImpl) m_Dispatch.Prop_get(-4);
            return new EnumVARIANTImpl(enumUnknown);
        }

        [DispId(3)]
        public void Remove(object index)
        {
            m_Dispatch.Invoke(3, index);
        }

        [DispId(2)]
        public void Add(object pNew)
        {
            m_Dispatch.Invoke(2, pNew);
        }

        /// <summary>
        /// Forwards pCopy to Invoke under ID 4. The collection's contents are handled by the
        /// dispatch object, not here.
        /// </summary>
        [DispId(4)]
        public void Copy(AXF_Collection pCopy)
        {
            m_Dispatch.Invoke(4, pCopy);
        }

        public AXF_CollectionClass()
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(base.GetType()));
        }

        public AXF_CollectionClass(Apex.CF.COM.DispatchImpl DispObj)
        {
            this.m_Dispatch = new Apex.CF.COM.DispatchImpl(DispObj);
        }
    }
}
