/*
 * Keeps an ordered list of log entries and answers lookup queries over it. Reading from XML turns
 * each child node into a new entry and keeps only those whose Read returns true. Copying clones
 * every entry, so the new collection shares no entry objects with the source. Each query scans the
 * whole list, collects distinct strings in an ArrayList and returns them as an array; the results
 * are sorted except for the raw-signal list.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using QUATETRA.Common;

namespace QUATETRA.Configuration
{
    //! Class that holds a collection of CLogEntry objects.
    public class CLogEntryCollection : CObjectCollection, System.ICloneable
    {
        public CLogEntryCollection()
        {
            try
            {
                XmlName = "LogList";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Fills the new collection with clones of each entry, so the copy can be edited without
        /// changing the source's entries.
        /// </summary>
        public CLogEntryCollection(CLogEntryCollection collection)
        {
            try
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    Add((CLogEntry)(collection[i].Clone()));
                }
                XmlName = "LogList";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public object Clone()
        {
            try
            {
                return new CLogEntryCollection(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }

        public void Add(CLogEntry entry)
        {
            try
            {
                base.Add(entry);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Casts the stored object back to CLogEntry. There is no setter, so entries are replaced
        /// through the collection's other members.
        /// </summary>
        public CLogEntry this[int index]
        {
            get { return (CLogEntry)base[index]; }
        }

        //! Function to read objects from the node list.
        protected override bool ReadData(XmlNode node)
        {
            bool bRetVal = true;

            try
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    CLogEntry logEntry = new CLogEntry();
                    if (logEntry.Read(node.ChildNodes[i]))
                    {
                        Add(logEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bRetVal = false;
            }

            return bRetVal;
        }

        //! Function to return a sorted List of all parameters in the list.
        public string[] GetParameters()
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Type == LogTypes.Parameter && !list.Contains(this[i].Parameter))
                {
                    list.Add(this[i].Parameter);
                }
            }
            list.Sort();

            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                strings[i] = list[i].ToString();
            }

            return strings;
        }

        //! Function to return a sorted List of all parameters in the list for a given signal.
        public string[] GetParameters(string strSignal)
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Type == LogTypes.Parameter && this[i].Signal == strSignal && !list.Contains(this[i].Parameter))
                {
                    list.Add(this[i].Parameter);
                }
            }
            list.Sort();

            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                strings[i] = list[i].ToString();
            }

            return strings;
        }

        //! Function to return a list of all signals stored for a given trace name.
        public string[] GetTraceSignals(string strTrace)
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Type == LogTypes.Trace && this[i].Name == strTrace && !list.Contains(this[i].Signal))
                {
                    list.Add(this[i].Signal);
                }
            }
            list.Sort();

            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                strings[i] = list[i].ToString();
            }

            return strings;
        }

        //! Function to return a list of all signals stored for a given parameter name.
        public string[] GetParameterSignals(string strCalcName)
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Parameter == strCalcName && !list.Contains(this[i].Signal))
                {
                    list.Add(this[i].Signal);
                }
            }
            list.Sort();

            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                strings[i] = list[i].ToString();
            }

            return strings;
        }

        //! Function to return a list of the raw signal names stored.
        public string[] GetRawSignalsStored()
        {
            ArrayList list = new ArrayList();

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Type == LogTypes.Trace && (this[i].Name == "Trace" || this[i].Name == "PresTrace" || this[i].Name == "MAP"))
                {
                    if (!list.Contains(this[i].Signal))
                    {
                        list.Add(this[i].Signal);
                    }
                }
            }

            string[] strings = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                strings[i] = list[i].ToString();
            }

            return strings;
        }
    }
}
