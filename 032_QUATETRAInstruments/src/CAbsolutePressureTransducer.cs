/*
 * Defines a pressure transducer that starts at a sensitivity of 10000.0, an offset of 0.0 and a
 * display unit of "Pa", and saves those values as XML attributes. Construction and copying follow
 * the same pattern as the other transducer classes: the base copy constructor runs first and then
 * this class copies its own three values. WriteData writes the Type marker, then the base
 * attributes, then Offset, Sensitivity and DisplayUnit. ReadData reads the base attributes before
 * reading its own. Exceptions are shown in a message box, and the write and read methods return
 * false for them.
 */
using System;
using System.Xml;

namespace QUATETRA.Instruments
{
	///<summary>
	///CAbsolutePressureTransducer
	///</summary>
	public class CAbsolutePressureTransducer : CTransducer
	{
		#region Constructor - Destructor
		/// <summary>
		/// These defaults apply only to a newly created transducer; a transducer filled by ReadData
		/// gets 0.0 for any missing number instead of 10000.0.
		/// </summary>
		public CAbsolutePressureTransducer()
		{
			try
			{
				this.Sensitivity = 10000.0;
				this.Offset = 0.0;
				this.DisplayUnit = "Pa";

				this.IsRelative	= false;

				this.XmlName = "Instrument";
				this.Type = InstrumentTypes.AbsolutePressureTransducer;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Type and XmlName are set again after the copy, so the new object is always tagged as an
		/// absolute pressure transducer.
		/// </summary>
		public CAbsolutePressureTransducer(CAbsolutePressureTransducer transducer):base(transducer)
		{	
			try
			{
				this.Sensitivity = transducer.Sensitivity;
				this.Offset = transducer.Offset;
				this.DisplayUnit = transducer.DisplayUnit;

				this.XmlName = "Instrument";
				this.Type = InstrumentTypes.AbsolutePressureTransducer;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		#endregion

		#region Properties
		private double m_dSensitivity;
		public double Sensitivity
		{
			get
			{
				return this.m_dSensitivity;
			}
			set
			{
				this.m_dSensitivity = value;
			}
		}

		private double m_dOffset;
		public double Offset
		{
			get
			{
				return this.m_dOffset;
			}
			set
			{
				this.m_dOffset = value;
			}
		}

		private string m_strDisplayUnit;
		public string DisplayUnit
		{
			get
			{
				return this.m_strDisplayUnit;
			}
			set
			{
				this.m_strDisplayUnit = value;
			}
		}

		#endregion

		/// <summary>
		/// Configures the XML settings file before writing
		/// </summary>
		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				// The marker is written before the base attributes and identifies this class on
				// the node.
				AddAttribute(doc, node, "Type", "Abs. Press. Xducr");
			 
				// If the base write fails, this method returns false before Offset, Sensitivity or
				// DisplayUnit are added.
				if(!base.WriteData(doc, node))
				{
					return false;
				}

				// The doubles are passed directly, not as strings, so their text form depends on
				// the AddAttribute overload that accepts a number.
				AddAttribute(doc, node, "Offset", this.Offset);
				AddAttribute(doc, node, "Sensitivity", this.Sensitivity);

				AddAttribute(doc, node, "DisplayUnit", this.DisplayUnit);

			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Configures the XML settings file after reading
		/// </summary>
		protected override bool ReadData(System.Xml.XmlNode node)
		{
			try
			{
				// The base attributes are read first; if that fails, this method returns false and
				// the transducer's own values are left unchanged.
				if(!base.ReadData(node))
				{
					return false;
				}

				// A node without Sensitivity reads as 0.0, not as the 10000.0 that a new object
				// starts with.
				this.Offset = GetAttribute(node, "Offset", 0.0);
				this.Sensitivity = GetAttribute(node, "Sensitivity", 0.0);

				this.DisplayUnit = GetAttribute(node, "DisplayUnit", "");
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
				return false;
			}

			return true;
		}
	}
}
