/*
 * Holds two measurement flags and maps them to the XML attributes EntireCycle and StartAtCaign
 * through the WriteData and ReadData overrides of CXmlSerialize. The copy constructor copies both
 * flags, and a missing attribute reads back as false. Any exception is shown in an error dialog
 * and turned into a false return.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
	/// <summary>
	/// Flags for peak and rise measurement, written and read as the element "PeakRiseAttributes".
	/// </summary>
	public class CPeakAndRiseAttributes : CXmlSerialize
	{
		private bool m_bEntireCycle;
		/// <summary>
		/// Not assigned by the default constructor, so it starts at the bool default false, the
		/// same as EntireCycle.
		/// </summary>
		private bool m_bStartAtCAIGN;

		public CPeakAndRiseAttributes()
		{
			try
			{
				EntireCycle = false;
				XmlName = "PeakRiseAttributes";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Runs the base parameterless constructor, then copies both flags and sets XmlName again.
		/// </summary>
		public CPeakAndRiseAttributes(CPeakAndRiseAttributes attributes)
		{
			try
			{
				EntireCycle = attributes.EntireCycle;
				StartAtCAIGN = attributes.StartAtCAIGN;
				XmlName = "PeakRiseAttributes";
			
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public bool EntireCycle
		{
			get {return m_bEntireCycle;}
			set {m_bEntireCycle = value;}
		}

		public bool StartAtCAIGN
		{
			get {return m_bStartAtCAIGN;}
			set {m_bStartAtCAIGN = value;}
		}


		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "EntireCycle", EntireCycle);
				// The attribute is spelled StartAtCaign, not with the property's casing; ReadData
				// uses the same spelling, and since XML attribute names are case-sensitive, both
				// must change together for saved files to keep loading.
				AddAttribute(doc, node, "StartAtCaign", StartAtCAIGN);
				return true;
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return false;
		}

		protected override bool ReadData(System.Xml.XmlNode node)
		{
			try
			{
				// A missing attribute gives false for both flags, which matches the default
				// constructor.
				EntireCycle = GetAttribute(node, "EntireCycle", false);
				StartAtCAIGN = GetAttribute(node, "StartAtCaign", false);
				return true;
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
			return false;		
		}

	}
}
