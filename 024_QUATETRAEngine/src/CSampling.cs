/*
 * Holds the sampling setup, an enable flag, a base resolution and two CSamplingWindow objects, and
 * maps it to one XML element whose attributes flatten both windows (UseDecimator1, Window1Start
 * and so on) rather than nesting SamplingWindow elements. The windows belong to this object: both
 * constructors create them, the copy constructor through the CSamplingWindow copy constructor, and
 * ReadData writes into them in place. Dispose() and the finalizer both clear the window references
 * once, guarded by m_bDisposed, after which reading or writing ends in the error dialog and a
 * false return.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
	public class CSampling : CXmlSerialize, IDisposable
	{
		private bool m_bSamplingEnabled;
		private double m_dBaseResolution;
		private CSamplingWindow m_window1;
		private CSamplingWindow m_window2;
		/// <summary>
		/// Set by the first Dispose(bool) call so later calls do nothing.
		/// </summary>
		private bool m_bDisposed;

		public CSampling()
		{
			try
			{
				SamplingEnabled = true;
				BaseResolution = 1.0;
				Window1 = new CSamplingWindow();
				Window1.Enabled = false;
				Window1.Resolution = 0.1;
				Window1.Start = -30;
				Window1.Length = 100;
				Window2 = new CSamplingWindow();
				Window2.Enabled = false;
				Window2.Resolution = 0.1;
				Window2.Start = 330;
				Window2.Length = 100;
				XmlName = "Sampling";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		public CSampling(CSampling sampling)
		{
			try
			{
				SamplingEnabled = sampling.SamplingEnabled;
				BaseResolution = sampling.BaseResolution;
				// New window objects, so changing a window on the copy leaves the source's windows
				// untouched.
				Window1 = new CSamplingWindow(sampling.Window1);
				Window2 = new CSamplingWindow(sampling.Window2);
				XmlName = "Sampling";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		~CSampling()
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
		/// Runs the cleanup with bDisposing true and suppresses finalization, so ~CSampling does
		/// not run it a second time.
		/// </summary>
		public void Dispose()
		{
			try
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// The same references are cleared whether the call comes from Dispose() or the finalizer;
		/// bDisposing is not consulted.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			try
			{
				if (!m_bDisposed)
				{
					Window1 = null;
					Window2 = null;
					m_bDisposed = true;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}


		public bool SamplingEnabled
		{
			get {return m_bSamplingEnabled;}
			set {m_bSamplingEnabled = value;}
		}


		public double BaseResolution
		{
			get {return m_dBaseResolution;}
			set {m_dBaseResolution = value;}
		}


		public CSamplingWindow Window1
		{
			get {return m_window1;}
			set {m_window1 = value;}
		}


		public CSamplingWindow Window2
		{
			get {return m_window2;}
			set {m_window2 = value;}
		}

		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "SamplingEnabled", SamplingEnabled);
				AddAttribute(doc, node, "BaseResolution", BaseResolution);
				// Window1.Enabled is stored as UseDecimator1 and Window2.Enabled as UseDecimator2;
				// ReadData maps the same names back, so each pair must stay matched.
				AddAttribute(doc, node, "UseDecimator1", Window1.Enabled);
				AddAttribute(doc, node, "Window1Resolution", Window1.Resolution);
				AddAttribute(doc, node, "Window1Start", Window1.Start);
				AddAttribute(doc, node, "Window1Length", Window1.Length);
				AddAttribute(doc, node, "UseDecimator2", Window2.Enabled);
				AddAttribute(doc, node, "Window2Resolution", Window2.Resolution);
				AddAttribute(doc, node, "Window2Start", Window2.Start);
				AddAttribute(doc, node, "Window2Length", Window2.Length);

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
				// Defaults for missing attributes are false and 0.0, not the constructor's true
				// and 1.0, so an element without these attributes loads with sampling off.
				SamplingEnabled =  GetAttribute(node, "SamplingEnabled", false);
				BaseResolution = GetAttribute(node, "BaseResolution", 0.0);
				// Writes into the existing windows, so Window1 and Window2 must be non-null; after
				// Dispose this throws and the method returns false.
				Window1.Enabled = GetAttribute(node, "UseDecimator1", false);
				Window1.Resolution = GetAttribute(node, "Window1Resolution", 0.0);
				// Start and Length are read with a float default and cast to int, so any fraction
				// is dropped toward zero: 12.7 gives 12 and -30.5 gives -30.
				Window1.Start = (int)GetAttribute(node, "Window1Start", 0.0f);
				Window1.Length = (int)GetAttribute(node, "Window1Length", 0.0f);
				Window2.Enabled = GetAttribute(node, "UseDecimator2", false);
				Window2.Resolution = GetAttribute(node, "Window2Resolution", 0.0);
				Window2.Start = (int)GetAttribute(node, "Window2Start", 0.0f);
				Window2.Length = (int)GetAttribute(node, "Window2Length", 0.0f);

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
