/*
 * Every member forwards to the List that CollectionBase supplies, which stores entries as plain
 * objects. The AreaCode-typed parameters limit what callers can put in, and the indexer casts
 * entries back on read.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Apex
{
    namespace Areas
    {

        [Serializable()]
        [XmlTypeAttribute("AreaCodeCollection")]
        public class AreaCodeCollection : System.Collections.CollectionBase
        {
            public virtual int Add(AreaCode ExistingAreaCode)
            {
                // Returns the zero-based slot the entry landed in; for example, 2 when two entries
                // were already present.
                return List.Add(ExistingAreaCode);
            }

            public void Remove(AreaCode AreaCode)
            {
                //Ensure that the AreaCode is actually in the collection.
                if ((!List.Contains(AreaCode)))
                {
                    // The check runs first, so a missing entry always surfaces as this exception
                    // with this message.
                    throw new ApplicationException("AreaCode does not exist.");
                }
                List.Remove(AreaCode);
            }

            public void Insert(int index, AreaCode ExistingAreaCode)
            {
                // An index equal to Count appends to the end.
                List.Insert(index, ExistingAreaCode);
            }

            public bool Contains(AreaCode ExistingAreaCode)
            {
                return List.Contains(ExistingAreaCode);
            }

            public int IndexOf(AreaCode ExistingAreaCode)
            {
                // Returns -1 when the entry is absent.
                return List.IndexOf(ExistingAreaCode);
            }

            public void CopyTo(Array array, int index)
            {
                List.CopyTo(array, index);
            }
            public AreaCode this[int Index]
            {
                get
                {
                    //Ensure that the index is within bounds.  If not then return null.
                    if ((Index > Count - 1 | Index < 0))
                    {
                        return null;
                    }
                    return ((AreaCode)List[Index]);
                }
                set
                {
                    List[Index] = value;
                }
            }

        }
    }
}
