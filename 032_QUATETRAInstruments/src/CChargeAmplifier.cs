/*
 * Defines a charge amplifier instrument that holds an integer gain, two reset flags and its own
 * collection of channel settings. It persists all of these on a single XML node. WriteData writes
 * the Type marker, the base attributes and its own attributes, and then passes the same node to
 * the channel collection, which writes one child per channel. ReadData reads the base attributes,
 * parses gain and flags, and then asks the channel collection to read every child of the node. The
 * copy constructor also copies the channel collection element by element, so a copy never shares
 * channel objects with its source.
 */
using System;
using System.Xml;

namespace QUATETRA.Instruments
{
	///<summary>
	///CChargeAmplifier
	///</summary>
	public class CChargeAmplifier : CInstrument
	{
		#region Constructor - Destructor

		/// <summary>
		/// A new amplifier has unity gain, both resets off and an empty channel collection;
		/// channels come from ReadData or are added later.
		/// </summary>
		public CChargeAmplifier()
		{
			try
			{
				this.Name					= "1108";
			    this.Manufacturer			= "Contoso Systems";
				this.Model					= "1108 Charge Amplifier";
				this.Gain					= 1;
				this.ResetBeforeMonitoring	= false;
				this.ResetBeforeLogging		= false;
				this.Channels				= new CChargeAmplifierChannelCollection();

				this.Type = InstrumentTypes.ChargeAmplifier;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// The channels are copied element by element rather than by reference, so editing a
		/// channel on the copy leaves the source unchanged.
		/// </summary>
		public CChargeAmplifier(CChargeAmplifier amp):base(amp)
		{
			try
			{
				this.Gain					= amp.Gain;
				this.ResetBeforeMonitoring	= amp.ResetBeforeMonitoring;
				this.ResetBeforeLogging		= amp.ResetBeforeLogging;
				this.Channels				= new CChargeAmplifierChannelCollection(amp.Channels);

				this.Type = InstrumentTypes.ChargeAmplifier;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		#endregion

		#region Properties
		private int m_iGain;
		public int Gain
		{
			get
			{
				return this.m_iGain;
			}
			set
			{
				this.m_iGain = value;
			}
		}

		private bool m_bResetBeforeMonitoring;
		public bool ResetBeforeMonitoring
		{
			get
			{
				return this.m_bResetBeforeMonitoring;
			}
			set
			{
				this.m_bResetBeforeMonitoring = value;
			}
		}

		private bool m_bResetBeforeLogging;
		public bool ResetBeforeLogging
		{
			get
			{
				return this.m_bResetBeforeLogging;
			}
			set
			{
				this.m_bResetBeforeLogging = value;
			}
		}

		/// <summary>
		/// The collection is owned by this amplifier; ReadData adds to it, and it is never cleared
		/// here.
		/// </summary>
		private CChargeAmplifierChannelCollection m_channels;
		public CChargeAmplifierChannelCollection Channels
		{
			get
			{
				return this.m_channels;
			}
			set
			{
				this.m_channels = value;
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
				// The Type marker is written first, before the base attributes.
				AddAttribute(doc, node, "Type", "Charge Amplifier");

				if(!base.WriteData(doc, node))
				{
					return false;
				}
				
				AddAttribute(doc, node, "Gain", this.Gain.ToString());
				// The flags are stored as the words "Yes" and "No", not as true or false, and
				// ReadData checks for that exact spelling.
				AddAttribute(doc, node, "ResetBeforeLogging", this.ResetBeforeLogging?"Yes":"No");
				AddAttribute(doc, node, "ResetBeforeMonitoring", this.ResetBeforeMonitoring?"Yes":"No");

				// The channels are written into the same node as this amplifier's attributes, so
				// they sit beside those attributes as its children.
				if(!Channels.Write(doc, node))
				{
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
			return false;
		}

		/// <summary>
		/// Configures the XML settings file after reading
		/// </summary>
		protected override bool ReadData(System.Xml.XmlNode node)
		{
			try
			{
				if(!base.ReadData(node))
				{
					return false;
				}
				// Gain is parsed as a double and then cast to int, so "2" and "2.0" both give 2
				// and "2.7" gives 2 after truncation. A missing attribute gives 1; text that is
				// not a number throws, and the catch reports false.
				this.Gain = (int)Double.Parse(GetAttribute(node, "Gain", "1"));

				string strReset;

				strReset = GetAttribute(node, "ResetBeforeMonitoring", "No");
				// Only the exact text "Yes" turns the flag on; "yes", "True" or a missing
				// attribute all leave it off.
				if(strReset == "Yes")
				{
					this.ResetBeforeMonitoring = true;
				}
				else
				{
					this.ResetBeforeMonitoring = false;
				}

				strReset = GetAttribute(node, "ResetBeforeLogging", "No");
				if(strReset == "Yes")
				{
					this.ResetBeforeLogging = true;
				}
				else
				{
					this.ResetBeforeLogging = false;
				}

				// Channels read here are appended to what Channels already holds, and the return
				// value of this call is not checked.
				Channels.Read(node);

				return true;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}

			return false;
		}
	}
}
