/*
 * Holds a list of data bins on the shared object collection, adding typed access, lookup by name
 * or by alias, and a copy constructor that builds a separate CDataBin for each entry. The cycle
 * collection keeps one of these per cycle and one for supporting data.
 */
using System.Collections;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
    public class CDataBinCollection : CObjectCollection
    {
        public CDataBinCollection() : base()
        {
        }

        #region Properties
        public ArrayList DataBin
        {
            get
            {
                return this.Objects;
            }
            set
            {
                this.Objects = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Make our collection completely independent of the one it was copied from.
        /// </summary>
        public CDataBinCollection(CDataBinCollection collection)
        {
            this.Clear();
            for (int i = 0; i < collection.Count; i++)
            {
                // Each bin is rebuilt with the CDataBin copy constructor, which copies the values
                // into a new list. Editing a copy's values leaves the source alone, though Times,
                // Angles and Volume still refer to the same bins.
                this.Add(new CDataBin(collection[i]));
            }
        }

        private void Add(CObject obj)
        {
        }

        public void Add(CDataBin dataBin)
        {
            base.Add(dataBin);

        }

        public new CDataBin Find(string strName)
        {
            return (CDataBin)base.Find(strName);
        }

        /// <summary>
        /// Returns the first bin whose Alias equals strAlias exactly, or null. The cycle collection
        /// looks bins up by the signal name followed by the calculation name.
        /// </summary>
        public CDataBin FindAlias(string strAlias)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Alias == strAlias)
                {
                    return this[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Casts whatever the base holds at index to CDataBin.
        /// </summary>
        public new CDataBin this[int index]
        {
            get
            {
                return (CDataBin)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
        #endregion
    }
}
