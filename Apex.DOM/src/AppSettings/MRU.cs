/*
 * Keeps a most-recently-used list of document names in memory, newest first, loaded from and
 * written back to the MRUs element of the application settings XML. The constructor creates that
 * element with a Capacity of 4 when absent, then reads the capacity and each MRUitem's text. Add
 * moves or inserts a name at the front and raises Changed with the old count. Dispose rewrites the
 * element from the current list.
 */
#region using

using System;
using System.Collections;
using System.Xml;

using Apex.DOM;

#endregion

namespace Apex.AppSettings
{
    public class MRU : ArrayList, ICollectionWithChangeEvent, IDisposable
    {
        #region private attributes
        /// <summary>
        /// Only the Capacity setter assigns this; it stays 0 when the stored element's first
        /// attribute is not Capacity, and at 0 Add ignores new names.
        /// </summary>
        int m_capacity;//could have simply used the ArrayList's
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MRU"/> class.
        /// </summary>
        public MRU() 
        {
            string mru;
            XmlNodeReader reader;
            XmlNode mruElem;

            Apex.AppSettings.XMLAppSettings appSettings = new XMLAppSettings();

            mruElem = appSettings.GetXmlNode("MRUs");
            if (mruElem == null)
            {
                appSettings.AppendComment("These are the Most Recently Used documents in FIFO order");
                XmlElement mrus = appSettings.AppendElement("MRUs");
                appSettings.AddAttributeTo(mrus, "Capacity", "4");

                mruElem = mrus;
            }


            try
            {

                reader = new XmlNodeReader(mruElem);
                reader.MoveToContent();
                reader.MoveToFirstAttribute();
                if( reader.Name == "Capacity" )
                    this.Capacity = System.Convert.ToInt32(reader.Value);
                reader.ReadStartElement("MRUs");

                // Reads consecutive MRUitem elements in stored order; when there are no items or
                // one is malformed, ReadElementString throws and the catch ends loading with
                // whatever was already added.
                do
                {
                    mru = reader.ReadElementString("MRUitem");

                    base.Add(mru);

                } while (reader.Name == "MRUitem");
            }
            catch
            {
                //Nothing else needs to be done
            }
        }

    /// <summary>
    /// Removes the MRUs element's children and attributes, then writes back Capacity from
    /// m_capacity and one MRUitem per entry, index 0 first; nothing is written if the element is
    /// gone.
    /// </summary>
    public void Dispose()
    {
        Apex.AppSettings.XMLAppSettings appSettings = new XMLAppSettings();
        XmlNode element;

        element = appSettings.GetXmlNode("MRUs");
        if (element != null)
        {
            element.RemoveAll();
            appSettings.AddAttributeTo((XmlElement)element, "Capacity", this.m_capacity.ToString());
            for (int ii = 0; ii < this.Count; ii++)
            {
                appSettings.AddElementTo(element, "MRUitem", this[ii].ToString());
            }
        }
    }

        /// <summary>
        /// Adds the specified file to the list.
        /// </summary>
        /// <param name="Filename">The filename.</param>
        public override int Add(object Filename)	// Filename
        {
            int oldCount = this.Count;
            // For a name already present, builds the order with that name first and the rest
            // unchanged, so [a, b, c] plus b gives [b, a, c]; the list is replaced and Changed
            // raised only when some position differs, so adding a gives no event. Returns -1
            // either way.
            if (this.Contains(Filename))
            {
                //if it's the most recent, nothing needs to be done - and do it efficiently!
                ArrayList reorderedList = (ArrayList)this.Clone();
                reorderedList.Clear();
                reorderedList.Add(Filename);
                foreach (object file in this)
                {
                    if (!file.Equals(Filename))
                        reorderedList.Add(file);
                }
                int ii;
                for (ii = 0; ii < this.Count; ii++)
                {
                    if (this[ii].ToString() != reorderedList[ii].ToString())
                        break;
                }
                if (ii < this.Count)
                {
                    this.Clear();
                    this.AddRange(reorderedList);
                    this.OnMRUChange(oldCount);
                }
                return -1;
            }
            
            if (this.m_capacity == 0)
                return 0;
            // When full, the last and least recent entry is dropped before inserting at index 0,
            // so capacity 4 with [a, b, c, d] plus e gives [e, a, b, c].
            if (this.Count == this.Capacity)
                this.RemoveAt(this.Count - 1);
            Insert(0, Filename);
            OnMRUChange(oldCount);
            return 0;
        }

        /// <summary>
        /// Gets or sets the capacity of the list.
        /// </summary>
        public override int Capacity
        {
            get
            {
                return base.Capacity;
            }
            set
            {
                // Lowering the capacity drops the oldest entries, so Count 5 set to 3 removes
                // items 3 and 4, which keeps base.Capacity from falling below Count.
                if (value < this.Count)
                    this.RemoveRange(value, this.Count - value);
                m_capacity = value;
                base.Capacity = value;
            }
        }

        #region ICollectionWithChangeEvent Members
        /// <summary>
        /// An event handler for changes to the MRU List.
        /// </summary>
        public event CollectionCountChangeEventHandler Changed;

        public void OnMRUChange(int OldCount)
        {
            if (Changed != null)
            {
                Changed(this, new CollectionCountEventArgs(OldCount));
            }
        }
        #endregion
    }
}
