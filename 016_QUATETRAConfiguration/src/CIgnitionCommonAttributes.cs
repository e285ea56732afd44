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
	/// Stores information about the ignition common attributes
	/// </summary>
	public class CIgnitionCommonAttributes : CXmlSerialize, ICloneable
	{
		//Private members
		int m_iPilot1Start;
		/// <summary>
		/// Starts and lengths are whole numbers in the same units as the window settings.
		/// </summary>
		int m_iPilot1Length;
		int m_iPilot2Start;
		int m_iPilot2Length;
		int m_iMainStart;
		int m_iMainLength;
		int m_iPost1Start;
		int m_iPost1Length;
		int m_iPost2Start;
		int m_iPost2Length;
		

		/// <summary>
		/// Constructor
		/// </summary>
		public CIgnitionCommonAttributes()
		{
			// The default windows are each 20 long and start 20 apart, so they sit end to end. For
			// example, pilot 1 runs from -180 to -160 and post 2 runs from -100 to -80.
			try
			{
                // pilot 1 start
                Pilot1Start = -180;

                // pilot 1 length
                Pilot1Length = 20;

                // pilot 2 start
                Pilot2Start = -160;

                // pilot 2 length
                Pilot2Length = 20;

                // main start
                MainStart = -140;

                // main length
                MainLength = 20;

                // post 1 start
                Post1Start = -120;

                // post 1 length
                Post1Length = 20;

                // post 2 start
                Post2Start = -100;

                // post 2 length
                Post2Length = 20;

				// set the xml name
				XmlName = "IgnitionCommonAttributes";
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
		public CIgnitionCommonAttributes(CIgnitionCommonAttributes attributes)
		{
			// All fields are plain ints, so this is a full copy.
			try
			{
                // set the pilot 1 start
                Pilot1Start = attributes.Pilot1Start;

                // set the pilot 1 length
                Pilot1Length = attributes.Pilot1Length;

                // set the pilot 2 start
                Pilot2Start = attributes.Pilot2Start;

                // set the pilot 2 length
                Pilot2Length = attributes.Pilot2Length;

                // set the main start
                MainStart = attributes.MainStart;

                // set the main length
                MainLength = attributes.MainLength;

                // set the post 1 start
                Post1Start = attributes.Post1Start;

                // set the post 1 length
                Post1Length = attributes.Post1Length;

                // set the post 2 start
                Post2Start = attributes.Post2Start;

                // set the post 2 length
                Post2Length = attributes.Post2Length;

				// set the xml name
				XmlName = "IgnitionCommonAttributes";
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
				return new CIgnitionCommonAttributes(this);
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
        /// Returns or sets the pilot 1 start
        /// </summary>
        public int Pilot1Start {
            get {
                return m_iPilot1Start;
            }
            set {
                m_iPilot1Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 1 length
        /// </summary>
        public int Pilot1Length {
            get {
                return m_iPilot1Length;
            }
            set {
                m_iPilot1Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 2 start
        /// </summary>
        public int Pilot2Start {
            get {
                return m_iPilot2Start;
            }
            set {
                m_iPilot2Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 2 length
        /// </summary>
        public int Pilot2Length {
            get {
                return m_iPilot2Length;
            }
            set {
                m_iPilot2Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the main start
        /// </summary>
        public int MainStart {
            get {
                return m_iMainStart;
            }
            set {
                m_iMainStart = value;
            }
        }

        /// <summary>
        /// Returns or sets the main length
        /// </summary>
        public int MainLength {
            get {
                return m_iMainLength;
            }
            set {
                m_iMainLength = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 1 start
        /// </summary>
        public int Post1Start {
            get {
                return m_iPost1Start;
            }
            set {
                m_iPost1Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 1 length
        /// </summary>
        public int Post1Length {
            get {
                return m_iPost1Length;
            }
            set {
                m_iPost1Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 2 start
        /// </summary>
        public int Post2Start {
            get {
                return m_iPost2Start;
            }
            set {
                m_iPost2Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 2 length
        /// </summary>
        public int Post2Length {
            get {
                return m_iPost2Length;
            }
            set {
                m_iPost2Length = value;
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
				// pilot 1 start
				AddAttribute(doc, node, "Pilot1Start", Pilot1Start);
				// pilot 1 length
				AddAttribute(doc, node, "Pilot1Length", Pilot1Length);

				// pilot 2 start
				AddAttribute(doc, node, "Pilot2Start", Pilot2Start);
				// pilot 2 length
				AddAttribute(doc, node, "Pilot2Length", Pilot2Length);

				// main start
				AddAttribute(doc, node, "MainStart", MainStart);
				// main length
				AddAttribute(doc, node, "MainLength", MainLength);

				// post 1 start
				AddAttribute(doc, node, "Post1Start", Post1Start);
				// post 1 length
				AddAttribute(doc, node, "Post1Length", Post1Length);

				// post 2 start
				AddAttribute(doc, node, "Post2Start", Post2Start);
				// post 2 length
				AddAttribute(doc, node, "Post2Length", Post2Length);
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
			// The fallback values match the constructor defaults, so a missing attribute gives the
			// same window as a new object.
			bool bRtn = true;

			try
			{
				// pilot 1 start
				Pilot1Start = GetAttribute(node, "Pilot1Start", -180);
				// pilot 1 length
				Pilot1Length = GetAttribute(node, "Pilot1Length", 20);

				// pilot 2 start
				Pilot2Start = GetAttribute(node, "Pilot2Start", -160);
				// pilot 2 length
				Pilot2Length = GetAttribute(node, "Pilot2Length", 20);

				// main start
				MainStart = GetAttribute(node, "MainStart", -140);
				// main length
				MainLength = GetAttribute(node, "MainLength", 20);

				// post 1 start
				Post1Start = GetAttribute(node, "Post1Start", -120);
				// post 1 length
				Post1Length = GetAttribute(node, "Post1Length", 20);

				// post 2 start
				Post2Start = GetAttribute(node, "Post2Start", -100);
				// post 2 length
				Post2Length = GetAttribute(node, "Post2Length", 20);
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
