/*
 * Holds the settings for saving part of a cycle of trace data: a flag, a start angle and an end
 * angle, defaulting to false, -180 and 540. It writes them as three XML attributes after the base
 * serializer's data. A copy constructor plus Clone let CTestObject give each copied test object
 * its own instance. ReadData resets any missing attribute to the same defaults the constructor
 * uses.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.Engine
{
    public class CTraceDataStorage : QUATETRA.FileIO.CXmlSerialize
    {
        private bool m_bSavePartialCycle;
        private float m_fPartialCycleStartAngle;
        private float m_fPartialCycleEndAngle;

        public CTraceDataStorage()
        {
            try
            {
                XmlName = "TraceDataStorage";
                SavePartialCycle = false;
                // The default window runs from -180 to 540, a width of 540 - (-180) = 720;
                // ReadData falls back to these same literals.
                PartialCycleStartAngle = -180.0f;
                PartialCycleEndAngle = 540.0f;
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CTraceDataStorage(CTraceDataStorage dataStorage) : base(dataStorage)
        {
            try
            {
                // The three settings are copied after the base copy; all are value types, so
                // nothing is shared with the source.
                SavePartialCycle = dataStorage.SavePartialCycle;
                PartialCycleStartAngle = dataStorage.PartialCycleStartAngle;
                PartialCycleEndAngle = dataStorage.PartialCycleEndAngle;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The copy is returned typed as object, so callers must cast it, as CTestObject does. If
        /// the copy throws, the message box is shown and null is returned.
        /// </summary>
        public object Clone()
        {
            try
            {
                return new CTraceDataStorage(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        public bool SavePartialCycle
        {
            get
            {
                return m_bSavePartialCycle;
            }
            set
            {
                m_bSavePartialCycle = value;
            }
        }

        public float PartialCycleStartAngle
        {
            get
            {
                return m_fPartialCycleStartAngle;
            }
            set
            {
                m_fPartialCycleStartAngle = value;
            }
        }

        public float PartialCycleEndAngle
        {
            get
            {
                return m_fPartialCycleEndAngle;
            }
            set
            {
                m_fPartialCycleEndAngle = value;
            }
        }

        protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
        {
            bool retVal = true;
            try
            {
                // As in the other classes, a base write failure only clears retVal, and the three
                // attributes are still added.
                if (!base.WriteData(doc, node)) retVal = false;
                AddAttribute(doc, node, "SavePartialCycle", SavePartialCycle);
                AddAttribute(doc, node, "PartialCycleStartAngle", PartialCycleStartAngle);
                AddAttribute(doc, node, "PartialCycleEndAngle", PartialCycleEndAngle);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            return retVal;
        }

        protected override bool ReadData(System.Xml.XmlNode node)
        {
            bool retVal = true;
            try
            {
                if (!base.ReadData(node)) retVal = false;
                // Unlike CTimer, which passes current values as defaults, a missing attribute here
                // resets to the constructor default. Example: a node with SavePartialCycle but no
                // angle attributes gives start -180 and end 540, whatever angles the object held
                // before.
                SavePartialCycle = GetAttribute(node, "SavePartialCycle", false);
                PartialCycleStartAngle = GetAttribute(node, "PartialCycleStartAngle", -180.0f);
                PartialCycleEndAngle = GetAttribute(node, "PartialCycleEndAngle", 540.0f);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            return retVal;
        }
    }
}
