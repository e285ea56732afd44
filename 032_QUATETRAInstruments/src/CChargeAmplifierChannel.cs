/*
 * Holds the settings of one charge amplifier channel, keyed by its Name, and stores them as
 * attributes on an XML node. WriteData writes the name under the attribute "Channel", along with
 * the module number, the tracking settings, the cutoff frequency and the filter constant. ReadData
 * rejects any node whose Channel attribute is missing or empty. That rejection is how the channel
 * collection skips child nodes that are not channels. The fallback values used when reading differ
 * from the constructor defaults, so a channel read from a sparse node does not match a newly
 * created one.
 */
using System;
using QUATETRA.Common;

namespace QUATETRA.Instruments
{
	///<summary>
	///CChargeAmplifierChannel
	///</summary>
	public class CChargeAmplifierChannel : CObject
	{
		#region Constructor - Destructor
		/// <summary>
		/// A new channel starts with a cutoff of 50000, an autotrack angle of -180, an autotrack
		/// voltage of -4 and a Medium filter; ReadData instead falls back to 0 and Unknown for
		/// missing attributes.
		/// </summary>
		public CChargeAmplifierChannel()
		{
			try
			{
				this.Module					= 0;

				this.Autotracking			= false;
				this.CutoffFrequency		= 50000;
				this.AutotrackAngle			= -180;
				this.AutotrackVoltage		= -4;
				this.FilterTimeConstant		= FilterTimeConstants.Medium;

				this.XmlName				= "Channel";
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// All settings are copied; the base copy constructor runs first and handles what CObject
		/// holds.
		/// </summary>
		public CChargeAmplifierChannel(CChargeAmplifierChannel channel):base(channel)
		{
			try
			{
				this.Module					= channel.Module;

				this.Autotracking			= channel.Autotracking;
				this.CutoffFrequency		= channel.CutoffFrequency;
				this.AutotrackAngle			= channel.AutotrackAngle;
				this.AutotrackVoltage		= channel.AutotrackVoltage;
				this.FilterTimeConstant		= channel.FilterTimeConstant;

				this.XmlName				= "Channel";
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems.\n\n"+ex.Message+"\n"+ex.StackTrace,"Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		#endregion

		#region Properties
		private int m_iModule;
		public int Module
		{
			get
			{
				return this.m_iModule;
			}
			set
			{
				this.m_iModule = value;
			}
		}


		private bool m_bAutotracking;
		public bool Autotracking
		{
			get
			{
				return this.m_bAutotracking;
			}
			set
			{
				this.m_bAutotracking = value;
			}
		}

		private int m_iCutoffFrequency;
		public int CutoffFrequency
		{
			get
			{
				return this.m_iCutoffFrequency;
			}
			set
			{
				this.m_iCutoffFrequency = value;
			}
		}

		private float m_fAutotrackAngle;
		public float AutotrackAngle
		{
			get
			{
				return this.m_fAutotrackAngle;
			}
			set
			{
				this.m_fAutotrackAngle = value;
			}
		}

		private float m_fAutotrackVoltage;
		public float AutotrackVoltage
		{
			get
			{
				return this.m_fAutotrackVoltage;
			}
			set
			{
				this.m_fAutotrackVoltage = value;
			}
		}

		private FilterTimeConstants m_filterTimeConstant;
		public FilterTimeConstants FilterTimeConstant
		{
			get
			{
				return this.m_filterTimeConstant;
			}
			set
			{
				this.m_filterTimeConstant = value;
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
				// The channel's Name is stored under the attribute "Channel", which is the same
				// key ReadData uses to decide whether a node is a channel.
				AddAttribute(doc, node, "Channel", this.Name);
				AddAttribute(doc, node, "Module", this.Module);

				AddAttribute(doc, node, "Autotracking", this.Autotracking);
				// The enum is written by its member name, for example "Medium", and ReadData
				// matches it back by comparing that name.
				AddAttribute(doc, node, "FilterTimeConstant", this.FilterTimeConstant.ToString());
				AddAttribute(doc, node, "CutoffFrequency", this.CutoffFrequency);
				AddAttribute(doc, node, "AutotrackAngle", this.AutotrackAngle);
				AddAttribute(doc, node, "AutotrackVoltage", this.AutotrackVoltage);
				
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
				// An empty or missing Channel attribute makes the read fail, and the collection
				// then discards this object.
				this.Name = GetAttribute(node, "Channel", "");
				if(this.Name == "")
				{
					return false;
				}

				this.Module = GetAttribute(node, "Module", 0);

				this.Autotracking = GetAttribute(node, "Autotracking", false);

				// Only the names Long and Medium are recognised; any other text, or a missing
				// attribute, gives Unknown.
				string strAttribute = GetAttribute(node, "FilterTimeConstant", FilterTimeConstants.Unknown.ToString());
				if(strAttribute == FilterTimeConstants.Long.ToString())
				{
					this.FilterTimeConstant = FilterTimeConstants.Long;
				}
				else if(strAttribute == FilterTimeConstants.Medium.ToString())
				{
					this.FilterTimeConstant = FilterTimeConstants.Medium;
				}
				else
				{
					this.FilterTimeConstant = FilterTimeConstants.Unknown;
				}

				// The cutoff is read as a float and truncated to int, so "50000.9" becomes 50000;
				// a missing attribute gives 0, not 50000.
				this.CutoffFrequency = (int)GetAttribute(node, "CutoffFrequency", 0.0f);

				this.AutotrackAngle = GetAttribute(node, "AutotrackAngle", 0.0f);

				this.AutotrackVoltage = GetAttribute(node, "AutotrackVoltage", 0.0f);
		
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
