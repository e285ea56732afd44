using System;
using System.Collections;

namespace QUATETRA.Calculations
{
    /// <summary>
    /// A fixed number of cycles, each a CDataBinCollection of data series. Helper series that the
    /// user should not see are kept separately in SupportingData.
    /// </summary>
    public class CCycleCollection
    {
        private int m_iMaxCycles;
        private int m_iCurrentCycle;
        private ArrayList m_alstCycles;
        private CDataBinCollection m_supportingData;

        public CCycleCollection()
        {
            // Ten cycles is the default when no count is given.
            this.MaxCycles = 10;
            Initialize();
        }
        public CCycleCollection(int iNumCycles)
        {
            this.MaxCycles = iNumCycles;
            Initialize();
        }

        private void Initialize()
        {
            // Both lists must exist before Clear runs, because Clear calls Clear on each of them.
            Cycles = new ArrayList();
            SupportingData = new CDataBinCollection();
            Clear();

            // Pre-fills MaxCycles empty cycles, so indexes 0 to MaxCycles-1 are valid right after
            // construction.
            for (int i = 0; i < MaxCycles; i++)
            {
                this.Add(new CDataBinCollection());
            }

            CurrentCycle = 0;
        }

        /// <summary>
        /// This Array List is a list of lists so it is a list of cycles which a list of
        /// data sets which is the data bin.
        /// </summary>
        public ArrayList DataBinCollection
        {
            get
            {
                return Cycles;
            }
            set
            {
                this.Cycles = value;
            }
        }
        public void Clear()
        {
            this.Cycles.Clear();
            this.SupportingData.Clear();
        }

        /// <summary>
        /// When calculations are added to the cycle collection, the program checks to see
        /// if the data signals that make up the calculation are all ready in the cycle collection.
        /// If they are not then they often need to be copied to the cycle collection but the user 
        /// should not see added in their cycle collection manager show the signals graph in the 
        /// bottom.  Those signals will be stored here instead.
        /// </summary>
        public CDataBinCollection SupportingData
        {
            get
            {
                return m_supportingData;
            }
            set
            {
                m_supportingData = value;
            }
        }
        public void AddSupportingDataBin(CDataBin dataBin)
        {
            this.SupportingData.Add(dataBin);
        }

        private int MaxCycles
        {
            get
            {
                return this.m_iMaxCycles;
            }
            set
            {
                this.m_iMaxCycles = value;
            }
        }

        public int CurrentCycle
        {
            get
            {
                return this.m_iCurrentCycle;
            }
            set
            {
                this.m_iCurrentCycle = value;
            }
        }
        
        public int Count
        {
            get
            {
                return this.Cycles.Count;
            }
        }

        private ArrayList Cycles
        {
            get
            {
                return this.m_alstCycles;
            }
            set
            {
                this.m_alstCycles = value;
            }
        }

        public void Add(CDataBinCollection collection)
        {
            Cycles.Add(collection);
        }

        public CDataBinCollection this[int index]
        {
            get
            {
                // An index out of range returns null instead of throwing, so callers must check
                // for null.
                if (index < 0 || index >= this.Count)
                {
                    return null;
                }
                return ((CDataBinCollection)this.Cycles[index]);
            }
            set
            {
                // Writes to an out-of-range index are silently ignored, so the list cannot grow
                // through the indexer.
                if (index < 0 || index >= this.Count)
                {
                    return;
                }
                this.Cycles[index] = value;
            }
        }

        /// <summary>
        /// Gathers the matching series from every cycle. A cycle without a match is skipped, so the
        /// result can hold fewer bins than Count.
        /// </summary>
        public CDataBinCollection GetData(string strCalcName, string strSignal)
        {
            CDataBinCollection coll = new CDataBinCollection();
            for (int i = 0; i < this.Count; i++)
            {
                // The alias is the signal name followed directly by the calculation name, e.g.
                // "Generic1" + "IMEP" gives "Generic1IMEP".
                CDataBin db = this[i].FindAlias(strSignal + strCalcName);
                if (db != null)
                    coll.Add(db);
            }
            return coll;

        }

        #region Debug Helpers

        /// <summary>
        /// Lists each cycle with a 1-based number and the names of its bins.
        /// </summary>
        public string ToDebugString()
        {
            string strData = "";
            for (int iCycle = 0; iCycle < this.Count; iCycle++)
            {
                strData += "Cycle #" + (iCycle + 1).ToString() + "\n";
                strData += "==============\n";
                strData += "\n";
                for (int iBin = 0; iBin < this[iCycle].Count; iBin++)
                {
                    strData += this[iCycle][iBin].Name + "\n";
                }
                strData += "\n";
            }
            return strData;
        }
        #endregion
    }
}
