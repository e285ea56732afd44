using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
    /// <summary>
    /// Storage class for Logging Settings.
    /// </summary>
	public class CLoggingSettings : CXmlSerialize, ICloneable
	{
        /// <summary>
        /// This enumeration holds the available sampling modes.
        /// </summary>
		public enum SamplingModes
		{
			/// <summary>
			/// Enum members are saved by name, not by number. Renaming a member stops older files
			/// from converting back to it.
			/// </summary>
			EncoderBased,
			TimeBased
		}
        /// <summary>
        /// This enumeration holds the available trigger modes.
        /// </summary>
		public enum TriggerModes
		{
			Automatic,
			External,
			Calculated
		}
        /// <summary>
        /// This enumeration holds the available test types.
        /// </summary>
		public enum TestTypes
		{
			/// <summary>
			/// TestType is saved through LoggingSettingsTestTypeTypeConverter, not through
			/// ToString. The stored text is whatever that converter produces.
			/// </summary>
			FFTKnockAnalysis,
			Normal,
			StandAlone,
			StartUp,
			TimeBased
		}

        /// <summary>
        /// Stores a flag that indicates whether or not to auto retrigger.
        /// </summary>
		private bool m_bAutoRetrigger;
        /// <summary>
        /// Stores the sampling rate.
        /// </summary>
		private int m_iSamplingRate;
        /// <summary>
        /// Stores the enum of the method to use to sample data.
        /// </summary>
		private SamplingModes m_samplingMode;
        /// <summary>
        /// Stores the enum of the method to use to trigger on.
        /// </summary>
		private TriggerModes m_triggerMode;
        /// <summary>
        /// Stores the sampling interval in milliseconds that should be used 
        /// if external triggering.
        /// </summary>
		private double m_dExternalSamplingInterval;
        /// <summary>
        /// Stores a string that indicates the units that are being used.
        /// </summary>
		private string m_strUnits;
        /// <summary>
        /// Stores the logging length.
        /// </summary>
		private double m_dLoggingLength;
        /// <summary>
        /// Stores the pre-trigger percentage
        /// </summary>
		private int m_iPreTriggerPercentage;
        /// <summary>
        /// Stores the pre-trigger cycles.
        /// </summary>
		private int m_iPreTriggerCycles;
        /// <summary>
        /// Stores the test type.
        /// </summary>
		private TestTypes m_testType;
        /// <summary>
        /// Stores the cycle to begin looking for a Cylinder Pressure Trigger.
        /// </summary>
		private int m_iCycleBegin;
        /// <summary>
        /// Stores the triggers.
        /// </summary>
		private CTriggerCollection m_triggers;

        /// <summary>
        /// The constructor that initializes the class to it's default settings.
        /// </summary>
		public CLoggingSettings()
		{
			// Any exception is shown and swallowed. If it happens before Triggers is set, Triggers
			// stays null, and a later WriteData or ReadData will fail on it.
			try
			{
				AutoRetrigger = false;
				SamplingRate = 1000;
				SamplingMode = SamplingModes.EncoderBased;
				TriggerMode = TriggerModes.Automatic;
				ExternalSamplingInterval = 0.0;
				Units = "Samples";
				LoggingLength = 1.0;
				PreTriggerPercentage = 0;
				PreTriggerCycles = 0;
                TestType = TestTypes.Normal;
                // The default starting cycle is -180. ReadData uses the same value as its
                // fallback.
                CycleBegin = -180;
                Triggers = new CTriggerCollection();

                XmlName = "LoggingSettings";
            }
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="settings">The settings to copy from.</param>
		public CLoggingSettings(CLoggingSettings settings)
		{
			// A null argument is caught and shown. The result then has a null Triggers collection
			// and no XmlName.
			try
			{
				AutoRetrigger = settings.AutoRetrigger;
				SamplingRate = settings.SamplingRate;
				SamplingMode = settings.SamplingMode;
				TriggerMode = settings.TriggerMode;
				ExternalSamplingInterval = settings.ExternalSamplingInterval;
				Units = settings.Units;
				LoggingLength = settings.LoggingLength;
				PreTriggerPercentage = settings.PreTriggerPercentage;
				PreTriggerCycles = settings.PreTriggerCycles;
				TestType = settings.TestType;
				CycleBegin = settings.CycleBegin;
				// The clone gets its own collection object, so adding or removing triggers on one
				// settings object does not change the other.
				Triggers = new CTriggerCollection(settings.Triggers);

				XmlName = "LoggingSettings";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>The cloned object.</returns>
		public object Clone()
		{
			try
			{
				// The copy constructor swallows its own errors, so this normally returns an object
				// even when copying failed part way.
				return new CLoggingSettings(this);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

        /// <summary>
        /// Property that sets/gets the auto retrigger flag.
        /// </summary>
		public bool AutoRetrigger
		{
			get
			{
				return m_bAutoRetrigger;
			}
			set
			{
				m_bAutoRetrigger = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the sampling rate.
        /// </summary>
		public int SamplingRate
		{
			get
			{
				return m_iSamplingRate;
			}
			set
			{
				m_iSamplingRate = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the sampling mode.
        /// </summary>
		public SamplingModes SamplingMode
		{
			get
			{
				return m_samplingMode;
			}
			set
			{
				m_samplingMode = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the trigger mode.
        /// </summary>
		public TriggerModes TriggerMode
		{
			get
			{
				return m_triggerMode;
			}
			set
			{
				m_triggerMode = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the external sampling interval.
        /// </summary>
		public double ExternalSamplingInterval
		{
			get
			{
				return m_dExternalSamplingInterval;
			}
			set
			{
				m_dExternalSamplingInterval = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the units.
        /// </summary>
		public string Units
		{
			get
			{
				return m_strUnits;
			}
			set
			{
				m_strUnits = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the logging length.
        /// </summary>
		public double LoggingLength
		{
			get
			{
				return m_dLoggingLength;
			}
			set
			{
				m_dLoggingLength = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the pre-trigger percentage.
        /// </summary>
		public int PreTriggerPercentage
		{
			get
			{
				return m_iPreTriggerPercentage;
			}
			set
			{
				m_iPreTriggerPercentage = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the pre-trigger cycles.
        /// </summary>
		public int PreTriggerCycles
		{
			get
			{
				return m_iPreTriggerCycles;
			}
			set
			{
				m_iPreTriggerCycles = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the test type.
        /// </summary>
		public TestTypes TestType
		{
			get
			{
				return m_testType;
			}
			set
			{
				m_testType = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the cycle to begin triggering on.
        /// </summary>
		public int CycleBegin
		{
			get
			{
				return m_iCycleBegin;
			}
			set
			{
				m_iCycleBegin = value;
			}
		}
        /// <summary>
        /// Property that sets/gets the triggers.
        /// </summary>
		public CTriggerCollection Triggers
		{
			get
			{
				return m_triggers;
			}
			set
			{
				m_triggers = value;
			}
		}

        /// <summary>
        /// This function writes the data to an xml file.
        /// </summary>
        /// <param name="doc">The xml document.</param>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of writing the data to an xml file.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
            try
			{
                // The attribute names and the enum text are the stored format. Changing either
                // breaks reading of existing files.
                AddAttribute(doc, node, "AutoRetrigger", AutoRetrigger);
                AddAttribute(doc, node, "SamplingRate", SamplingRate);
                // Enum values are written with ToString here, but ReadData converts them back
                // through type converters. Both sides must produce and accept the same text.
                AddAttribute(doc, node, "SamplingMode", SamplingMode.ToString());
                AddAttribute(doc, node, "TriggerMode", TriggerMode.ToString());
                AddAttribute(doc, node, "ExternalSamplingInterval", ExternalSamplingInterval);
                AddAttribute(doc, node, "Units", Units);
                AddAttribute(doc, node, "LoggingLength", LoggingLength);
                AddAttribute(doc, node, "PreTriggerPercentage", PreTriggerPercentage);
                AddAttribute(doc, node, "PreTriggerCycles", PreTriggerCycles);
                LoggingSettingsTestTypeTypeConverter converter = new LoggingSettingsTestTypeTypeConverter();
				AddAttribute(doc, node, "TestType", converter.ConvertToString(TestType));
                AddAttribute(doc, node, "CycleBegin", CycleBegin);
                // Triggers are written after all the attributes, as child content of the same
                // node. A failure here returns false with the attributes already written.
                if (Triggers.Write(doc, node) == false)
				{
                    return false;
				}

                return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}
        /// <summary>
        /// This function reads the data from an xml file.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of reading the data from an xml file.</returns>
		protected override bool ReadData(XmlNode node)
		{
            try
			{
                AutoRetrigger = GetAttribute(node, "AutoRetrigger", false);
                SamplingRate = GetAttribute(node, "SamplingRate", 1000);
                // The fallback is the current value converted to text. A missing attribute
                // therefore leaves the mode unchanged instead of resetting it to a fixed default.
                TypeConverter converter = new LoggingSettingsSamplingModesTypeConverter();
				// Text that the converter cannot parse throws. The exception is caught below, and
				// the remaining properties are not read.
				SamplingMode = (CLoggingSettings.SamplingModes) converter.ConvertFromString(GetAttribute(node, "SamplingMode", converter.ConvertToString(SamplingMode)));
                converter = new LoggingSettingsTriggerModeTypeConverter();
				TriggerMode = (CLoggingSettings.TriggerModes) converter.ConvertFromString(GetAttribute(node, "TriggerMode", converter.ConvertToString(TriggerMode)));
				// Unlike the enums, missing numeric attributes fall back to fixed values that
				// match the constructor defaults.
				ExternalSamplingInterval = GetAttribute(node, "ExternalSamplingInterval", 0.0);
				Units = GetAttribute(node, "Units", "Samples");
				LoggingLength = GetAttribute(node, "LoggingLength", 1.0);
				PreTriggerPercentage = GetAttribute(node, "PreTriggerPercentage", 0);
				PreTriggerCycles = GetAttribute(node, "PreTriggerCycles", 0);
				converter = new LoggingSettingsTestTypeTypeConverter();
				TestType = (CLoggingSettings.TestTypes) converter.ConvertFromString(GetAttribute(node, "TestType", converter.ConvertToString(TestType)));
				CycleBegin = GetAttribute(node, "CycleBegin", -180);

				// Every child node is passed to the collection. Triggers.Read decides which nodes
				// it accepts.
				for (int i = 0; i < node.ChildNodes.Count; i++)
				{
                    // Triggers are read into the existing collection object, which must not be
                    // null at this point.
                    Triggers.Read(node.ChildNodes[i]);
				}
                
                return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}
	}
}
