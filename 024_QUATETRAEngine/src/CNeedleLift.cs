/*
 * Holds a named needle-lift table of MAX_LIFTS lift values and MAX_AREAS area values, and maps it
 * to one XML element with attributes Name, Lift1 to Lift20 and Area1 to Area20. Both constructors
 * allocate full 20-entry arrays, which ReadData needs because it fills every index, while
 * WriteData pads a shorter array with zeros. The Injector reference is neither copied nor
 * serialized. Dispose drops the arrays and the injector before the base cleanup, and exceptions
 * are reported in an error dialog and turned into a false return.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Engine
{
	public class CNeedleLift : CTestObject
	{
		/// <summary>
		/// Fixed table sizes: the constructors allocate exactly this many entries and the XML
		/// always carries this many Lift and Area attributes.
		/// </summary>
		public const int MAX_LIFTS = 20;
		public const int MAX_AREAS = 20;
		private double[] m_adLifts;
		private double[] m_adAreas;
		private CInjector m_injector;


		public CNeedleLift()
		{
			try
			{
				Lifts = new double[MAX_LIFTS];
				for (int i = 0; i < MAX_LIFTS; i++)
				{
					Lifts[i] = 0;
				}
				Areas = new double[MAX_AREAS];
				for (int i = 0; i < MAX_AREAS; i++)
				{
					Areas[i] = 0;
				}
				Injector = null;
				XmlName = "NeedleLift";
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Copies the smaller of the source length and 20 per array, so a 5-entry source leaves
		/// entries 5 to 19 at zero and a 25-entry source keeps only its first 20; Injector is left
		/// null instead of shared, so the caller must attach one.
		/// </summary>
		public CNeedleLift(CNeedleLift needleLift) : base (needleLift)
		{
			try
			{
				Lifts = new double[MAX_LIFTS];
				for (int i = 0; i < needleLift.Lifts.Length && i < MAX_LIFTS; i++)
				{
					Lifts[i] = needleLift.Lifts[i];
				}
				Areas = new double[MAX_AREAS];
				for (int i = 0; i < needleLift.Areas.Length && i < MAX_AREAS; i++)
				{
					Areas[i] = needleLift.Areas[i];
				}
				Injector = null;
				XmlName = "NeedleLift";
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}

		}


		~CNeedleLift()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Runs only while the base m_bDisposed flag is clear; the references are dropped first so
		/// base.Dispose runs last, and afterward Lifts and Areas are null, so a later WriteData or
		/// ReadData ends in the error dialog and false.
		/// </summary>
		protected override void Dispose(bool bDisposing) 
		{
			if (!m_bDisposed) 
			{
				Lifts = null;
				Areas = null;
				Injector = null;
				base.Dispose(bDisposing);
			}
		}

		public double[] Lifts
		{
			get {return m_adLifts;}
			set {m_adLifts = value;}
		}
		public double[] Areas
		{
			get {return m_adAreas;}
			set {m_adAreas = value;}
		}
		public CInjector Injector
		{
			get {return m_injector;}
			set {m_injector = value;}
		}


		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "Name", Name);
				// Attribute names are 1-based, so Lifts[0] becomes Lift1 and Lifts[19] Lift20;
				// with a 5-entry array, Lift6 through Lift20 are written as 0, so every element
				// carries all 20 attributes.
				for (int i = 0; i < MAX_LIFTS; i++)
				{
					if (i >= Lifts.Length)
					{
						AddAttribute(doc, node, string.Format("Lift{0}", i + 1), 0);
					}
					else
					{
						AddAttribute(doc, node, string.Format("Lift{0}", i + 1), Lifts[i]);
					}
				}
				for (int i = 0; i < MAX_AREAS; i++)
				{
					if (i >= Areas.Length)
					{
						AddAttribute(doc, node, string.Format("Area{0}", i + 1), 0);
					}
					else
					{
						AddAttribute(doc, node, string.Format("Area{0}", i + 1), Areas[i]);
					}
				}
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
				// A missing or empty Name rejects the element before the arrays are touched,
				// though Name is already overwritten with the empty string;
				// CNeedleLiftCollection.ReadData then drops the object.
				Name = GetAttribute(node, "Name", "");
				if (Name == "") return false;
				// Assigns indices 0 to 19 directly, so Lifts and Areas must hold at least 20
				// entries; a shorter array set through the property throws here, which is reported
				// and returns false, and any missing attribute reads as 0.0.
				for (int i = 0; i < MAX_LIFTS; i++)
				{
					Lifts[i] = GetAttribute(node, string.Format("Lift{0}", i + 1), 0.0);
				}
				for (int i = 0; i < MAX_AREAS; i++)
				{
					Areas[i] = GetAttribute(node, string.Format("Area{0}", i + 1), 0.0);
				}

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
