using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.Units;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Stores information about the irpm common attributes
	/// </summary>
	public class CIRPMCommonAttributes : CXmlSerialize, ICloneable
	{
		//Private members
        // averaging window
		int m_iAveragingWindow;

		/// <summary>
		/// Constructor
		/// </summary>
		public CIRPMCommonAttributes()
		{
			// The averaging window is counted in cycles, with a default of 20.
			try
			{
                // averaging window (cycles)
                AveragingWindow = 20;

				// set the xml name
                XmlName = "IRpmCommonAtributes";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Overloaded copy constructor
		/// </summary>
		/// <param name="attributes"></param>
		public CIRPMCommonAttributes(CIRPMCommonAttributes attributes)
		{
			// Only the integer window is copied. The XML name is set again here rather than copied
			// from the source.
			try
			{
                // average window
                AveragingWindow = attributes.AveragingWindow;

                // set the xml name
                XmlName = "IRpmCommonAtributes";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Return a new instantiation of this object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Returns null instead of throwing if the copy fails.
			try
			{
				// make a copy
                return new CIRPMCommonAttributes(this);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
        }

        /// <summary>
        /// Returns or sets the averaging window
        /// </summary>
        public int AveragingWindow {
            get {
                return m_iAveragingWindow;
            }
            set {
                m_iAveragingWindow = value;
            }
        }

        #region XML Serialization Implementation
		/// <summary>
		/// Write the derived class data to the XML configuration file
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bRtn = true;

			try
			{
                // average window
                AddAttribute(doc, node, "AveragingWindow", AveragingWindow.ToString());
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
				"report this incident to Contoso Test Systems.\n\n" +
				ex.ToString(), "Exception Caught!",
				MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}
			
			return bRtn;
		}

		/// <summary>
		/// Read the derived class data from the XML configuration file
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bRtn = true;

			try
			{
                // average window
                AveragingWindow = GetAttribute(node, "AveragingWindow", 20);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}

			return bRtn;
		}
        #endregion
    }
}
