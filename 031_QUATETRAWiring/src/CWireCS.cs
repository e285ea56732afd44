/*
 * Describes one measurement wire and persists it as one XML element. A wire has a test object,
 * input numbers, range, gain, offset, unit and kind, and a relative wire also has a conditioner
 * and a pegging. Only Name, plus Alias for the test object, of the related test object, transducer
 * and conditioner passes through XML. WriteData picks attributes by IsRelative and Type. ReadData
 * builds fresh related objects, fills them from attributes, then hands each child node to the held
 * CPegging, so Pegging must be non-null at that point.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.FileIO;
using QUATETRA.Common;
using QUATETRA.Instruments;
using QUATETRA.Engine;

namespace QUATETRA.Wiring
{
	/// <summary>
	/// Digital wires write no Sensor attribute and never write pegging. Every other value, Unknown
	/// included, is handled like an analog wire on write.
	/// </summary>
	public enum WireTypes
	{
		Analog,		
		Digital,
		SlowAnalog,
		Unknown
	}

	public class CWire : CXmlSerialize, IDisposable
	{
		private int m_iInput;
		private int m_iConditionerInput;
		private double m_dRangeMinimum;
		private double m_dRangeMaximum;
		private string m_strDisplayUnit;
		private WireTypes m_wireType;
		private CPegging m_pegging;
		private bool m_bIsRelative;
		private double m_dGain;
		private double m_dOffset;
		private CTransducer m_transducer;
		private CTestObject m_testObject;
		private CInstrument m_conditioner;
		
		/// <summary>
		/// Set by Dispose(bool) so that repeated calls do nothing further.
		/// </summary>
		private bool m_bDisposed;

		/// <summary>
		/// Starts with a fresh CPegging so ReadData can pass child nodes to it straight away. It
		/// has no test object, transducer or conditioner, and WriteData dereferences these where
		/// they apply, so they must be assigned before writing.
		/// </summary>
		public CWire()
		{
			try
			{
				Input = 0;
				ConditionerInput = 0;
				RangeMinimum = 0;
				RangeMaximum = 0;
				DisplayUnit = "";
				Type = WireTypes.Unknown;
				IsRelative = false;
				Pegging = new CPegging();
				Gain = 0;
				Offset = 0;
				TestObject = null;
				Transducer = null;
				Conditioner = null;
								
				XmlName = "Wire";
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
		/// Copies the pegging in full, but creates new test object, transducer and conditioner
		/// objects that carry only the source's Name, so the copy shares none of them. If any of
		/// these three is null on the source, the exception is reported and the fields after it
		/// keep their defaults.
		/// </summary>
		public CWire(CWire wire) : base(wire)
		{
			try
			{
				Input = wire.Input;
				ConditionerInput = wire.ConditionerInput;
				RangeMinimum = wire.RangeMinimum;
				RangeMaximum = wire.RangeMaximum;
				DisplayUnit = wire.DisplayUnit;
				Type = wire.Type;
				IsRelative = wire.IsRelative;
				Pegging = new CPegging(wire.Pegging);
				Gain = wire.Gain;
				Offset = wire.Offset;
				TestObject = new CTestObject();
				TestObject.Name = wire.TestObject.Name;
				Transducer = new CTransducer();
				Transducer.Name = wire.Transducer.Name;
				Conditioner = new CInstrument();
				Conditioner.Name = wire.Conditioner.Name;
								
				XmlName = "Wire";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Finalize/destructor
		~CWire()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.ToString(), 
								"Exception Caught!",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region IDisposable
		public void Dispose()
		{
			try
			{
				Dispose(false);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
					"\n\n" + ex.ToString(), 
					"Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only drops the references to the pegging and related objects, whatever bDisposing is. A
		/// later WriteData, or a ReadData of a node with child nodes, then dereferences null, and
		/// the catch blocks report it.
		/// </summary>
		public virtual void Dispose(bool bDisposing)
		{
			try
			{
				if (!m_bDisposed)
				{
					Pegging = null;
					TestObject = null;
					Transducer = null;
					Conditioner = null;

					m_bDisposed = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
					"\n\n" + ex.ToString(), 
					"Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		public int Input
		{
			get { return m_iInput; }
			set { m_iInput = value; }
		}

		/// <summary>
		/// Alias is stored on the test object: with no test object the getter returns an empty
		/// string and the setter discards the value.
		/// </summary>
		public string Alias
		{
			get
			{
				try
				{
					if (TestObject != null)
						return TestObject.Alias;
				}
				catch (Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
						"\n\n" + ex.ToString(), 
						"Exception Caught!",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return "";
			}
			set
			{
				try
				{
					if (TestObject != null)
						TestObject.Alias = value;
				}
				catch (Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
						"\n\n" + ex.ToString(), 
						"Exception Caught!",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		public int ConditionerInput
		{
			get { return m_iConditionerInput; }
			set { m_iConditionerInput = value; }
		}

		public double RangeMinimum
		{
			get { return m_dRangeMinimum; }
			set { m_dRangeMinimum = value; }
		}

		public double RangeMaximum
		{
			get { return m_dRangeMaximum; }
			set { m_dRangeMaximum = value; }
		}

		public string DisplayUnit
		{
			get { return m_strDisplayUnit; }
			set { m_strDisplayUnit = value; }
		}

		public WireTypes Type
		{
			get { return m_wireType; }
			set { m_wireType = value; }
		}

		public bool IsRelative
		{
			get { return m_bIsRelative; }
			set { m_bIsRelative = value; }
		}

		public CPegging Pegging
		{
			get { return m_pegging; }
			set { m_pegging = value; }
		}

		public double Gain
		{
			get { return m_dGain; }
			set { m_dGain = value; }
		}

		public double Offset
		{
			get { return m_dOffset; }
			set { m_dOffset = value; }
		}

		public CTestObject TestObject
		{
			get { return m_testObject; }
			set { m_testObject = value; }
		}

		public CInstrument Conditioner
		{
			get { return m_conditioner; }
			set { m_conditioner = value; }
		}

		public CTransducer Transducer
		{
			get { return m_transducer; }
			set { m_transducer = value; }
		}

		/// <summary>
		/// Example: a relative Analog wire writes Name, Input, Alias, ConditionerName,
		/// ConditionerInput, the range, Gain, Offset, Type, Sensor and DisplayUnit, then its
		/// pegging through Pegging.Write. A relative Digital wire gets the conditioner attributes
		/// but neither Sensor nor pegging.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "Name", TestObject.Name);
				AddAttribute(doc, node, "Input", Input);
				AddAttribute(doc, node, "Alias", TestObject.Alias);
				
				if (IsRelative)
				{
					AddAttribute(doc, node, "ConditionerName", Conditioner.Name);
					AddAttribute(doc, node, "ConditionerInput", ConditionerInput);
				}

				AddAttribute(doc, node, "RangeMaximum", RangeMaximum);
				AddAttribute(doc, node, "RangeMinimum", RangeMinimum);
				AddAttribute(doc, node, "Gain", Gain);
				AddAttribute(doc, node, "Offset", Offset);
				AddAttribute(doc, node, "Type", Type.ToString());

				if (Type != WireTypes.Digital)
					AddAttribute(doc, node, "Sensor", Transducer.Name);

				AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
				
				if (IsRelative && Type != WireTypes.Digital)
				{
					if (!Pegging.Write(doc, node))
						return false;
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
		/// IsRelative is not read here, so it keeps its value from before the call. The conditioner
		/// attributes are read whether present or not, and default to an empty name and input 0.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bValue = true;

			try
			{
				TestObject = new CTestObject();
				TestObject.Name = GetAttribute(node, "Name", "");
				// Input is parsed from text, so a non-numeric value throws, is reported, and makes
				// the method return false. The fields before it have already been replaced by
				// then.
				Input = Int32.Parse(GetAttribute(node, "Input", "0"));
				TestObject.Alias = GetAttribute(node, "Alias", "");
				
				Conditioner = new CInstrument();
				Conditioner.Name = GetAttribute(node, "ConditionerName", "");
				ConditionerInput = GetAttribute(node, "ConditionerInput", 0);

				RangeMaximum = GetAttribute(node, "RangeMaximum", 0.0);
				RangeMinimum = GetAttribute(node, "RangeMinimum", 0.0);
				Gain = GetAttribute(node, "Gain", 0.0);
				Offset = GetAttribute(node, "Offset", 0.0);

				string strType = GetAttribute(node, "Type", "");

				if (strType == WireTypes.Digital.ToString())
					Type = WireTypes.Digital;
				else if (strType == WireTypes.SlowAnalog.ToString())
					Type = WireTypes.SlowAnalog;
				else if (strType == WireTypes.Analog.ToString())
					Type = WireTypes.Analog;
				else
					Type = WireTypes.Unknown;

				Transducer = new CTransducer();
				Transducer.Name = GetAttribute(node, "Sensor", "");

				DisplayUnit = GetAttribute(node, "DisplayUnit", "");
				
				// Every child node, whatever its name, goes to the same CPegging. With several
				// children each read overwrites the previous values, and the first failed read
				// returns false.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
					if (!Pegging.Read(node.ChildNodes[i]))
						return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);

				bValue = false;
			}

			return bValue;
		}
	}
}
