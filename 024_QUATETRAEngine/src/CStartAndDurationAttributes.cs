/*
 * Holds the start-and-duration settings, an ActiveHigh flag, a RangeCAIGNToCAIGN flag and two
 * integer thresholds, and writes them as attributes of one element. The copy constructor copies
 * all four values. ReadData's defaults for missing attributes differ from the constructor's:
 * ActiveHigh becomes false and both thresholds 0, where the constructor gives true and 50. Any
 * exception is shown in an error dialog and turned into a false return.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
	public class CStartAndDurationAttributes : CXmlSerialize
	{
		private bool m_bActiveHigh;
		private bool m_bRangeCAIGNToCAIGN;
		/// <summary>
		/// Kept as whole numbers; ReadData reads each threshold as a double and truncates it.
		/// </summary>
		private int m_iThreshold;
		private int m_iSSCThreshold;

		public CStartAndDurationAttributes()
		{
			try
			{
				ActiveHigh = true;
				RangeCAIGNToCAIGN = false;
				Threshold = 50;
				SSCThreshold = 50;
				XmlName = "StartAndDurationAttributes";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public CStartAndDurationAttributes(CStartAndDurationAttributes attributes)
		{
			try
			{
				// Runs the base parameterless constructor, then copies all four settings by value.
				ActiveHigh = attributes.ActiveHigh;
				RangeCAIGNToCAIGN = attributes.RangeCAIGNToCAIGN;
				Threshold = attributes.Threshold;
				SSCThreshold = attributes.SSCThreshold;
				XmlName = "StartAndDurationAttributes";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public bool ActiveHigh
		{
			get {return m_bActiveHigh;}
			set {m_bActiveHigh = value;}
		}

		public bool RangeCAIGNToCAIGN
		{
			get {return m_bRangeCAIGNToCAIGN;}
			set {m_bRangeCAIGNToCAIGN = value;}
		}
		public int Threshold
		{
			get {return m_iThreshold;}
			set {m_iThreshold = value;}
		}

		public int SSCThreshold
		{
			get {return m_iSSCThreshold;}
			set {m_iSSCThreshold = value;}
		}


		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "ActiveHigh", ActiveHigh);
				// Spelled RangeCaignToCaign in the XML; ReadData uses the same spelling, and
				// because XML attribute names are case-sensitive, the two must change together.
				AddAttribute(doc, node, "RangeCaignToCaign", RangeCAIGNToCAIGN);
				AddAttribute(doc, node, "Threshold", Threshold);
				AddAttribute(doc, node, "SSCThreshold", SSCThreshold);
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
				// Missing attributes give false, false, 0 and 0 instead of the constructor's true,
				// false, 50 and 50, so an element without them loads with ActiveHigh false and
				// zero thresholds.
				ActiveHigh =  GetAttribute(node, "ActiveHigh", false);
				RangeCAIGNToCAIGN = GetAttribute(node, "RangeCaignToCaign", false);
				// Read as a double and cast to int, truncating toward zero: 49.9 becomes 49 and
				// -0.5 becomes 0.
				Threshold = (int)GetAttribute(node, "Threshold", 0.0);
				SSCThreshold = (int)GetAttribute(node, "SSCThreshold", 0.0);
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
