/*
 * Holds one sampling window's enable flag, resolution, start and length; CSampling keeps two of
 * these and writes their values as its own attributes. The default constructor sets all four to
 * false or zero, the copy constructor copies all four, and both set XmlName to SamplingWindow.
 */
using System;
using System.Windows.Forms;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
	public class CSamplingWindow : CXmlSerialize
	{
		private bool m_bEnabled;
		private double m_dResolution;
		/// <summary>
		/// Whole numbers here, so CSampling.ReadData truncates the start and length values it reads
		/// from XML to fit.
		/// </summary>
		private int m_iStart;
		private int m_iLength;


		public CSamplingWindow()
		{
			try
			{
				Enabled = false;
				Resolution = 0.0;
				Start = 0;
				Length = 0;
				XmlName = "SamplingWindow";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public CSamplingWindow(CSamplingWindow window)
		{
			try
			{
				Enabled = window.Enabled;
				Resolution = window.Resolution;
				Start = window.Start;
				Length = window.Length;
				XmlName = "SamplingWindow";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public bool Enabled
		{
			get {return m_bEnabled;}
			set {m_bEnabled = value;}
		}


		public double Resolution
		{
			get {return m_dResolution;}
			set {m_dResolution = value;}
		}


		public int Start
		{
			get {return m_iStart;}
			set {m_iStart = value;}
		}


		public int Length
		{
			get {return m_iLength;}
			set {m_iLength = value;}
		}





	}
}
