/*
 * Holds one pegging entry and moves it to and from XML attributes. An entry is a type, an angle
 * and a window, plus either a signal-and-angle pair or a value-and-unit pair. One constructor
 * fills every property with defaults, and the other copies another entry field by field. WriteData
 * and ReadData share one rule: Type decides which extra attributes are written and read, so the
 * two switches must be kept in step.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.FileIO;

namespace QUATETRA.Wiring
{
	/// <summary>
	/// Type selects the extra attributes: Cylinder1 and Signal carry PegSignal and PegAngle, Value
	/// carries Value and DisplayUnit, and Poly and Unknown carry none.
	/// </summary>
	public enum PeggingTypes
	{
		Cylinder1, Poly, Signal, Value, Unknown
	}

	public class CPegging : CXmlSerialize
	{
		private PeggingTypes m_type;
		private double m_dAngle;
		private double m_dWindow;
		private double m_dValue;
		private string m_strDisplayUnit;
		private string m_strPegSignal;
		private double m_dPegAngle;

		public CPegging()
		{
			try
			{
				Type = PeggingTypes.Unknown;
				Angle = 0;
				Window = 0;
				Value = 0;
				DisplayUnit = "";
				PegAngle = 0;
				PegSignal = "";

				XmlName = "Pegging";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies all seven settings from pegging. A null argument throws before the first
		/// assignment, and the catch reports it in a message box. Every field then keeps its
		/// language default, which for Type is Cylinder1, the enum's zero value.
		/// </summary>
		public CPegging(CPegging pegging)
		{
			try
			{
				Type = pegging.Type;
				Angle = pegging.Angle;
				Window = pegging.Window;
				Value = pegging.Value;
				DisplayUnit = pegging.DisplayUnit;
				PegAngle = pegging.PegAngle;
				PegSignal = pegging.PegSignal;

				XmlName = "Pegging";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public PeggingTypes Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public double Angle
		{
			get { return m_dAngle; }
			set { m_dAngle = value; }
		}

		public double Window
		{
			get { return m_dWindow; }
			set { m_dWindow = value; }
		}

		public double Value
		{
			get { return m_dValue; }
			set { m_dValue = value; }
		}

		public string DisplayUnit
		{
			get { return m_strDisplayUnit; }
			set { m_strDisplayUnit = value; }
		}

		public double PegAngle
		{
			get { return m_dPegAngle; }
			set { m_dPegAngle = value; }
		}

		public string PegSignal
		{
			get { return m_strPegSignal; }
			set { m_strPegSignal = value; }
		}

		/// <summary>
		/// Always writes Type, Angle and Window. For a Poly or Unknown entry nothing more is
		/// written, so any PegSignal, PegAngle, Value or DisplayUnit held in memory does not reach
		/// the XML. Returns false only when an exception is reported.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "Type", Type.ToString());
				AddAttribute(doc, node, "Angle", Angle);
				AddAttribute(doc, node, "Window", Window);

				switch (Type)
				{
					case PeggingTypes.Cylinder1:
						AddAttribute(doc, node, "PegSignal", PegSignal);
						AddAttribute(doc, node, "PegAngle", PegAngle);
						break;

					case PeggingTypes.Signal:
						AddAttribute(doc, node, "PegSignal", PegSignal);
						AddAttribute(doc, node, "PegAngle", PegAngle);
						break;

					case PeggingTypes.Value:
						AddAttribute(doc, node, "Value", Value);
						AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
						break;

					default:
						break;
				}

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		/// <summary>
		/// Properties that the read type does not name are left as they were, so reading a Value
		/// entry keeps any earlier PegSignal and PegAngle.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				// A node with no Type attribute is treated as Value. Text that matches no enum
				// name becomes Unknown, and then no extra attributes are read.
				string strType = GetAttribute(node, "Type", PeggingTypes.Value.ToString());
				if (strType == PeggingTypes.Cylinder1.ToString())
					Type = PeggingTypes.Cylinder1;
				else if (strType == PeggingTypes.Poly.ToString())
					Type = PeggingTypes.Poly;
				else if (strType == PeggingTypes.Signal.ToString())
					Type = PeggingTypes.Signal;
				else if (strType == PeggingTypes.Value.ToString())
					Type = PeggingTypes.Value;
				else
					Type = PeggingTypes.Unknown;

				Angle = GetAttribute(node, "Angle", 0.0f);
				Window = GetAttribute(node, "Window", 0.0f);

				switch (Type)
				{
					case PeggingTypes.Cylinder1:
						PegSignal = GetAttribute(node, "PegSignal", "");
						PegAngle = GetAttribute(node, "PegAngle", 0.0f);
						break;

					case PeggingTypes.Signal:
						PegSignal = GetAttribute(node, "PegSignal", "");
						PegAngle = GetAttribute(node, "PegAngle", 0.0f);
						break;

					case PeggingTypes.Value:
						Value = GetAttribute(node, "Value", 0.0f);
						DisplayUnit = GetAttribute(node, "DisplayUnit", "");
						break;

					default:
						break;
				}

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}
	}
}
