/*
 * Holds the ClockPeriod and IRPMSamplingInterval settings and a fixed CountMax. The two settings
 * are saved and restored as XML attributes after the base object's own data, and the copy
 * constructor copies both from another timer.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using QUATETRA.Engine;

namespace QUATETRA.Engine
{
    public class CTimer : QUATETRA.Common.CObject
    {
        private double m_dClockPeriod;
        private double m_dIRPMSamplingInterval;

        public CTimer()
        {
            try
            {
                Name = "Timer";
                // These defaults are also what ReadData keeps when a node lacks the matching
                // attributes.
                ClockPeriod = 0.000001;
                IRPMSamplingInterval = 1.0;
                XmlName = "Timer";
            }
            catch(Exception e)
            {
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CTimer(CTimer timer) : base(timer)
        {
            try
            {
                ClockPeriod = timer.ClockPeriod;
                IRPMSamplingInterval = timer.IRPMSamplingInterval;
                XmlName = "Timer";
            }
            catch (Exception e)
            {
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }

        public double ClockPeriod
        {
            get
            {
                return m_dClockPeriod;   
            }
            set
            {
                m_dClockPeriod = value;
            }
        }

        /// <summary>
        /// A read-only constant, 32.768E3 = 32768; it has no setter, so it is never copied or
        /// written to XML.
        /// </summary>
        public double CountMax
        {
            get
            {
                return 32.768E3;
            }
        }

        public double IRPMSamplingInterval
        {
            get
            {
                return m_dIRPMSamplingInterval;
            }
            set
            {
                m_dIRPMSamplingInterval = value;
            }
        }

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool retVal = true;
			try
			{
				// The base data is written first, and its failure only clears retVal, so the two
				// timer attributes are still added.
				if (!base.WriteData(doc, node)) retVal = false;
				AddAttribute(doc, node, "ClockPeriod", ClockPeriod);
				AddAttribute(doc, node, "IRPMSamplingInterval", IRPMSamplingInterval);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				retVal = false;
			}
			return retVal;
		}

		protected override bool ReadData(XmlNode node)
		{
			bool retVal = true;
			try
			{
				if(!base.ReadData(node)) retVal=false;
				// An empty Name from the base read makes the result false, but the two settings
				// below are still read.
				if (Name == "") retVal = false;
				// A missing attribute keeps the current value, so an old file keeps the
				// constructor defaults.
				ClockPeriod = GetAttribute(node, "ClockPeriod", ClockPeriod);
				IRPMSamplingInterval = GetAttribute(node, "IRPMSamplingInterval", IRPMSamplingInterval);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				retVal = false;
			}
			return retVal;
		}
    }
}
