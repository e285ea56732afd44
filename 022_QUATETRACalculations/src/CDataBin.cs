using System;
using System.Collections;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
    /// <summary>
    /// Represents a single series of processed data along with associated crank angle information for that series of data.
    /// </summary>
    public class CDataBin : CObject
    {

        /// <summary>
        /// Contains all of the actual data for this data bin.
        /// </summary>
        private ArrayList m_alstData;
        /// <summary>
        /// Time of each point if it was an event data bin.
        /// </summary>
        private CDataBin m_timeIndex;
        /// <summary>
        /// Crank Angle of each point if it was a sample data bin.
        /// </summary>
        private CDataBin m_angleIndex;
        /// <summary>
        /// Volume at each point if it was a sample data bin.
        /// </summary>
        private CDataBin m_volumeIndex;
        /// <summary>
        /// In combination with the signal name, used to uniquely retrieve a dataset, if multiple datasets from the same signal were being returned to the machine.
        /// </summary>
        private string m_strAlias;

        /// <summary>
        /// Starts empty. Times, Angles and Volume stay null until assigned.
        /// </summary>
        public CDataBin()
        {
            Data = new ArrayList();
        }
        public CDataBin(string strName, ArrayList data)
        {
            this.Name = strName;
            this.Data = new ArrayList();
            // Copies the element references into a new list, so adding to or removing from one
            // list leaves the other unchanged.
            for (int i = 0; i < data.Count; i++)
            {
                this.Data.Add(data[i]);
            }
        }

        /// <summary>
        /// Copy constructor that performs a deep copy.  This is so that each time we plot a data bin,
        /// it will not affect the original.
        /// </summary>
        public CDataBin(CDataBin dataBin)
            : base(dataBin)
        {
            // The values get a new list, but Times, Volume and Angles are assigned by reference
            // and so are shared with the source bin.
            Data = new ArrayList();
            for (int i = 0; i < dataBin.Count; i++)
                this.Data.Add(dataBin[i]);

            this.Times = dataBin.Times;
            this.Volume = dataBin.Volume;
            this.Angles = dataBin.Angles;
            this.Alias = dataBin.Alias;
        }

        public string Alias
        {
            get
            {
                return m_strAlias;
            }
            set
            {
                m_strAlias = value;
            }
        }
        public void Add(float fValue)
        {
            Data.Add(fValue);
        }
        public void Clear()
        {
            Data.Clear();
        }
        public ArrayList Data
        {
            get
            {
                return m_alstData;
            }
            set
            {
                m_alstData = value;
            }
        }
        /// <summary>
        /// The number of elements in the Array List
        /// </summary>
        public int Count
        {
            get
            {
                return m_alstData.Count;
            }
        }

        /// <summary>
        /// The times expected for the event signal
        /// </summary>
        public CDataBin Times
        {
            get
            {
                return this.m_timeIndex;
            }
            set
            {
                this.m_timeIndex = value;
            }
        }

        /// <summary>
        /// The index reference for the sample signal, contains the list of crank angles
        /// </summary>
        public CDataBin Angles
        {
            get
            {
                return this.m_angleIndex;
            }
            set
            {
                this.m_angleIndex = value;
            }
        }
        /// <summary>
        /// The index reference for the sample signal, contains the list of volume received at particular times.
        /// </summary>
        public CDataBin Volume
        {
            get
            {
                return this.m_volumeIndex;
            }
            set
            {
                this.m_volumeIndex = value;
            }
        }
        /// <summary>
        /// Reading out of range gives 0.0f and writing out of range does nothing. Elements must be
        /// boxed floats for the cast to succeed.
        /// </summary>
        public float this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    return 0.0f;
                }
                return (float)Data[index];
            }
            set
            {
                if (index < 0 || index >= Count)
                {
                    return;
                }
                Data[index] = value;
            }
        }

        /// <summary>
        /// Looks up the value at a crank angle. Angles must be sorted ascending and line up index
        /// for index with Data. Returns 0 when there are no angles or the angle lies outside the
        /// first-to-last range.
        /// </summary>
        public float GetAtCA(float crankAngle)
        {
            if (this.Angles == null) { return 0.0f; }
            if ((crankAngle < this.Angles[0]) || (crankAngle > this.Angles[this.Angles.Count - 1]))
            {
                return 0.0f;
            }
            else
            {
                // The search bounds come from this bin's Count, so Angles needs at least as many
                // points as Data.
                return this.GetAtCA(crankAngle, 0, (this.Count - 1));
            }
        }
        /// <summary>
        /// Angles are compared after rounding to 3 decimals, so 10.0004 matches a stored 10.0.
        /// </summary>
        private float GetAtCA(float crankangle, int startIndex, int endIndex)
        {
            if (Math.Round(this.Angles[startIndex], 3) == Math.Round(crankangle, 3))
            {
                return this[startIndex];
            }
            else if (Math.Round(this.Angles[endIndex], 3) == Math.Round(crankangle, 3))
            {
                return this[endIndex];
            }
            else if ((endIndex - startIndex) < 5)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    if (this.Angles[i] >= crankangle)
                    {
                        return this[i];
                    }
                }
                // The scan includes endIndex, so reaching this line means no angle in the range
                // is at or above the crank angle, and 0 is returned.
                return 0.0f;
            }
            else
            {
                // Binary split. The mid point stays in both halves so no candidate between samples
                // is lost.
                int mid = ((startIndex + endIndex) / 2);
                if (crankangle < this.Angles[mid])
                {
                    return this.GetAtCA(crankangle, startIndex, mid);
                }
                else
                {
                    return this.GetAtCA(crankangle, mid, endIndex);
                }
            }
        }

    }
}
