/*
 * Describes one trigger: a signal name, a trigger type, and upper and lower threshold values, plus
 * the name inherited from CObject. It saves these to XML attributes and loads them back. The name
 * travels as CalcName and must be present and non-empty for a read to succeed. The type travels as
 * the enum member's name, so WriteData and ReadData round-trip it.
 */
namespace QUATETRA.Configuration
{
	using System;
	using System.Xml;
	using QUATETRA.FileIO;
	using QUATETRA.Common;

	/// <summary>
	/// Summary description for CTrigger.
	/// </summary>
	public class CTrigger: CObject, ICloneable
	{
		#region Members
		private String m_strSignal;
		private TriggerTypes m_type;
		private double m_dUpperThreshold;
		private double m_dLowerThreshold;
		#endregion
		#region Constructor
		public CTrigger()
		{
			Signal = "";
			Type = TriggerTypes.UpperThreshold;
			UpperThreshold = 1;
			LowerThreshold = -1;
			XmlName = "Trigger";
		}

		/// <summary>
		/// Copies the inherited part through CObject's copy constructor, then each field of its
		/// own.
		/// </summary>
		public CTrigger(CTrigger trigger)
			: base(trigger)
		{
			Signal = trigger.Signal;
			Type = trigger.Type;
			UpperThreshold = trigger.UpperThreshold;
			LowerThreshold = trigger.LowerThreshold;
			XmlName = "Trigger";
		}
		#endregion
		#region ICloneable
		public object Clone()
		{
			try
			{
				return new CTrigger(this);
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
			return null;
		}
		#endregion

		public string Signal
		{
			get
			{
				return m_strSignal;
			}
			set
			{
				m_strSignal = value;
			}
		}
		public TriggerTypes Type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}
		public double UpperThreshold
		{
			get
			{
				return m_dUpperThreshold;
			}
			set
			{
				m_dUpperThreshold = value;
			}
		}
		public double LowerThreshold
		{
			get
			{
				return m_dLowerThreshold;
			}
			set
			{
				m_dLowerThreshold = value;
			}
		}


		#region XML serialization

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			AddAttribute(doc, node, "CalcName", Name);
			AddAttribute(doc, node, "Signal", Signal);
			AddAttribute(doc, node, "Type", Type.ToString());
			AddAttribute(doc, node, "UpperThreshold", UpperThreshold);
			AddAttribute(doc, node, "LowerThreshold", LowerThreshold);
		
			return true;
		}


		protected override bool ReadData(XmlNode node)
		{
			Name = GetAttribute(node, "CalcName", "");
			// An empty name, including one read with the empty fallback, returns false before any
			// other attribute is read, so the remaining properties keep their constructor values.
			if(Name == "")
				return false;

			Signal = GetAttribute(node, "Signal", "");
			string text = GetAttribute(node, "Type", "");
			// Compares against the enum names that WriteData writes with ToString. Any other text,
			// including an empty or absent Type, selects UpperThreshold, which is also the
			// constructor default.
			if(text == TriggerTypes.InsideWindow.ToString())
				Type = TriggerTypes.InsideWindow;
			else if(text == TriggerTypes.LowerThreshold.ToString())
				Type = TriggerTypes.LowerThreshold;
			else if(text == TriggerTypes.OutsideWindow.ToString())
				Type = TriggerTypes.OutsideWindow;
			else
				Type = TriggerTypes.UpperThreshold;

			// These fallbacks of 1.0 and -1.0 match the constructor defaults.
			UpperThreshold = GetAttribute(node, "UpperThreshold", 1.0);
			LowerThreshold = GetAttribute(node, "LowerThreshold", -1.0);

			return true;
		}
		#endregion
	}
}
