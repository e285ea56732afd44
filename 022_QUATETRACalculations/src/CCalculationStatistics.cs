/*
 * Holds one set of summary figures (mean, extremes, spread, percentage ratios and last value) for
 * one signal of a calculation, and keeps such sets in a typed collection that can be searched by
 * name or by directory, calculation and signal together. Both classes build on the shared object
 * and collection bases and fix their XmlName, to "Statistics" and "StatisticsCollection". Copying
 * goes through the copy constructors, which Clone calls, so a cloned collection holds new
 * statistics objects rather than references to the old ones. Every member catches its own
 * exceptions, shows them in a message box and then returns null or leaves the object partly
 * filled.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
    /// <summary>
    /// Holds the figures only and computes nothing; its eight numbers match the outputs of the
    /// Statistics.GetStatistics overload that also returns MNV, so that call can fill one of these
    /// directly.
    /// </summary>
    public  class CCalculationStatistics : CObject, ICloneable
    {
        private string m_strACAPName;                // ACAP Name, Example: "ACAP1: VIGTC"
        private string m_strDirectory;               // Directory where it lives
        private double m_dMean;                      // Mean
        private double m_dMinimum;                   // Min Value
        private double m_dMaximum;                   // Max Value
        private double m_dStandardDeviation;         // Standard Deviation
        private double m_dCOV;                       // COV
        private double m_dLNV;                       // LNV
        private double m_dMNV;                       // MNV
        private double m_dLast;                      // Last
        private string m_strSignal;                  // Signal Name
        private string m_strUserUnits;               // User Input Units

        /// <summary>
        /// Starts every figure at zero and the text fields empty; Signal is not assigned here, so
        /// it stays null until set.
        /// </summary>
        public CCalculationStatistics() : base()
        {
            try
            {
                ACAPName = "";
                Directory = "";
                Mean = 0.0;
                Minimum = 0.0;
                Maximum = 0.0;                
                StandardDeviation = 0;
                COV = 0.0;
                LNV = 0.0;
                Last = 0.0;
                MNV = 0.0;
                UserUnits = "";
                
                XmlName = "Statistics";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Chains to the parameterless base constructor, so only the members listed below,
        /// including Name, come across from obj. A null obj throws inside the try, and after the
        /// message box the new object is left mostly unset.
        /// </summary>
        public CCalculationStatistics(CCalculationStatistics obj)
        {
            try
            {
                ACAPName = obj.ACAPName;
                Directory = obj.Directory;
                Mean = obj.Mean;
                Minimum = obj.Minimum;
                Maximum = obj.Maximum;                
                StandardDeviation = obj.StandardDeviation;
                COV = obj.COV;
                LNV = obj.LNV;
                MNV = obj.MNV;
                Last = obj.Last;
                UserUnits = obj.UserUnits;
                Signal = obj.Signal;
                Name = obj.Name;
                XmlName = "Statistics";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns a copy made by the copy constructor, typed as object for ICloneable, so callers
        /// must cast it; the result is null only if that construction throws.
        /// </summary>
        public object Clone()
        {
            object obj = null;
            try
            {
                obj = new CCalculationStatistics(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return obj;
        }

        public string ACAPName
        {
            get
            {
                return m_strACAPName;
            }
            set
            {
                m_strACAPName = value;
            }
        }
        public string Directory
        {
            get
            {
                return m_strDirectory;
            }
            set
            {
                m_strDirectory = value;
            }
        }
        public double Mean
        {
            get
            {
                return m_dMean;
            }
            set
            {
                m_dMean = value;
            }
        }
        public double Minimum
        {
            get
            {
                return m_dMinimum;
            }
            set
            {
                m_dMinimum = value;
            }
        }
        public double Maximum
        {
            get
            {
                return m_dMaximum;
            }
            set
            {
                m_dMaximum = value;
            }
        }
         
        public double StandardDeviation
        {
            get
            {
                return m_dStandardDeviation;
            }
            set
            {
                m_dStandardDeviation = value;
            }
        }
        public double COV
        {
            get
            {
                return m_dCOV;
            }
            set
            {
                m_dCOV = value;
            }
        }
        public double LNV
        {
            get
            {
                return m_dLNV;
            }
            set
            {
                m_dLNV = value;
            }
        }
        public double MNV
        {
            get
            {
                return m_dMNV;
            }
            set
            {
                m_dMNV = value;
            }
        }
        public double Last
        {
            get
            {
                return m_dLast;
            }
            set
            {
                m_dLast = value;
            }
        }
        public string UserUnits
        {
            get
            {
                return m_strUserUnits;
            }
            set
            {
                m_strUserUnits = value;
            }
        }
        public string Signal
        {
            get
            {
                return m_strSignal;
            }
            set
            {
                m_strSignal = value;
            }
        }
    }
    
    public class CCalculationStatisticsCollection : CObjectCollection, ICloneable
    {
        public CCalculationStatisticsCollection() : base()
        {
            try
            {
                XmlName = "StatisticsCollection";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clones each element in order, so the new collection shares no statistics objects with
        /// the source and keeps the same ordering.
        /// </summary>
        public CCalculationStatisticsCollection(CCalculationStatisticsCollection collection)
            : base()
        {
            try
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    // The typed indexer returns a CCalculationStatistics whose Clone gives back
                    // object, so the cast is needed to reach the typed Add below.
                    Add((CCalculationStatistics )collection[i].Clone());
                }
                XmlName = "StatisticsCollection";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        public object Clone()
        {
            object obj = null;
            try
            {
                obj = new CCalculationStatisticsCollection(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return obj;
        }

        /// <summary>
        /// Hides the base Add so that, through this type, only statistics objects can be added;
        /// code holding a base reference still reaches the base method.
        /// </summary>
        public new void Add(CCalculationStatistics stats)
        {
            try
            {
                base.Add(stats);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delegates the lookup to the base Find and casts the result; if the lookup or the cast
        /// throws, the message box is shown and null is returned.
        /// </summary>
        public CCalculationStatistics Find(string strName)
        {
            try
            {
                return (CCalculationStatistics)base.Find(strName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }
        /// <summary>
        /// Linear scan that returns the first entry whose Name equals strCalc, Directory equals
        /// strDirectory and Signal equals strSignal, all by exact, case-sensitive comparison, or
        /// null if none match. With entries (dirA, Calc1, Generic1) and (dirA, Calc1, Generic2),
        /// asking for Generic2 returns the second entry.
        /// </summary>
        public CCalculationStatistics Find(string strDirectory, string strCalc, string strSignal)
        {
            try
            {
                
                for (int iStat = 0; iStat < Count; iStat++)
                {
                    // All three tests run for each entry because & does not short-circuit; a null
                    // field compares unequal unless the matching argument is also null.
                    if (this[iStat].Name == strCalc & this[iStat].Directory == strDirectory & this[iStat].Signal == strSignal)
                    {
                        return this[iStat];
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

        /// <summary>
        /// Typed, read-only replacement for the base indexer; if the base lookup or the cast
        /// throws, the message box is shown and null is returned.
        /// </summary>
        public new CCalculationStatistics this[int index]
        {
            get
            {
                try
                {
                    return (CCalculationStatistics)base[index];
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                        "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return null;
            }
        }
    }

}
