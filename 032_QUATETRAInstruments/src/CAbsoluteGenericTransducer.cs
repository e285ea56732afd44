/*
 * Defines a transducer with a sensitivity, an offset and free-text unit names, and saves or
 * restores them as attributes on an XML node. The default constructor starts from zero values and
 * empty units. The copy constructor lets CTransducer copy its own state and then copies these
 * values. WriteData stamps the Type attribute first, lets the base add its attributes, and then
 * appends Offset, Sensitivity, DisplayUnit and UnitType. ReadData runs the base read before taking
 * the same attributes back. Any exception is shown in a message box, and the write and read
 * methods report it as false.
 */
using System;
using System.Xml;

namespace QUATETRA.Instruments
{
	///<summary>
	///CAbsoluteGenericTransducer
	///</summary>
	public class CAbsoluteGenericTransducer : CTransducer
	{
		#region Constructor - Destructor
		/// <summary>
		/// Zero sensitivity and empty unit strings stay in place until a read or an edit supplies
		/// real values; IsRelative is set false in this constructor only.
		/// </summary>
		public CAbsoluteGenericTransducer()
		{
			try
			{
				this.Sensitivity = 0.0;
				this.Offset = 0.0;
				this.UnitType =	"";
				this.DisplayUnit = "";

				this.IsRelative	= false;

				this.XmlName = "Instrument";
				this.Type = InstrumentTypes.AbsoluteGenericTransducer;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// The base copy runs first, then the four values are copied, and XmlName and Type are set
		/// again so the copy is always tagged as this instrument type.
		/// </summary>
		public CAbsoluteGenericTransducer(CAbsoluteGenericTransducer transducer):base(transducer)
		{	
			try
			{
				this.Sensitivity = transducer.Sensitivity;
				this.Offset = transducer.Offset;
				this.UnitType =	transducer.UnitType;
				this.DisplayUnit = transducer.DisplayUnit;

				this.XmlName = "Instrument";
				this.Type = InstrumentTypes.AbsoluteGenericTransducer;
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
				// Type is added before the base attributes, so on a fresh node it is the first
				// attribute written.
				AddAttribute(doc, node, "Type", "Generic Xducr");
			 
				// If the base write fails, none of this class's attributes are added and the
				// caller gets false.
				if(!base.WriteData(doc, node))
				{
					return false;
				}

				// The numbers go through ToString(), which follows the current culture, so 0.5 can
				// be written as "0,5" on systems whose decimal separator is a comma.
				AddAttribute(doc, node, "Offset", this.Offset.ToString());
				AddAttribute(doc, node, "Sensitivity", this.Sensitivity.ToString());

				AddAttribute(doc, node, "DisplayUnit", this.DisplayUnit);

				AddAttribute(doc, node, "UnitType", this.UnitType);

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
				// The base attributes are read first; if that fails, Offset, Sensitivity and the
				// unit strings keep whatever values they held before the call.
				if(!base.ReadData(node))
				{
					return false;
				}

				// The third argument is the fallback passed for a missing attribute: 0.0 for the
				// numbers and an empty string for the units.
				this.Offset = GetAttribute(node, "Offset", 0.0);
				this.Sensitivity = GetAttribute(node, "Sensitivity", 0.0);

				this.DisplayUnit = GetAttribute(node, "DisplayUnit", "");
				this.UnitType = GetAttribute(node, "UnitType", "");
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
