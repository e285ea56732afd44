using System;
using System.ComponentModel;
using System.Globalization;

namespace QUATETRA.Configuration
{
	#region Logging Settings
	/// <summary>
	/// Converts CLoggingSettings.SamplingModes to and from its member name, as stored in the
	/// SamplingMode attribute. Text that names no member throws.
	/// </summary>
	public class LoggingSettingsSamplingModesTypeConverter : EnumConverter
	{
		public LoggingSettingsSamplingModesTypeConverter() : base(typeof(CLoggingSettings.SamplingModes))
		{
		}
	}

	/// <summary>
	/// Converts CLoggingSettings.TriggerModes to and from its member name, as stored in the
	/// TriggerMode attribute. Text that names no member throws.
	/// </summary>
	public class LoggingSettingsTriggerModeTypeConverter : EnumConverter
	{
		public LoggingSettingsTriggerModeTypeConverter() : base(typeof(CLoggingSettings.TriggerModes))
		{
		}
	}

	/// <summary>
	/// Converts CLoggingSettings.TestTypes to and from its member name, as stored in the TestType
	/// attribute. Text that names no member throws.
	/// </summary>
	public class LoggingSettingsTestTypeTypeConverter : EnumConverter
	{
		public LoggingSettingsTestTypeTypeConverter() : base(typeof(CLoggingSettings.TestTypes))
		{
		}
	}
	#endregion

	#region DAC Outputs
	/// <summary>
	/// Converts CDACOutputCollection.ReferenceTypes to and from its member name, as stored in the
	/// DACReference attribute. Text that names no member throws.
	/// </summary>
	public class DACOutputCollectionReferenceTypesTypeConverter : EnumConverter
	{
		public DACOutputCollectionReferenceTypesTypeConverter() : base(typeof(CDACOutputCollection.ReferenceTypes))
		{
		}
	}
	#endregion

	#region Matlab
	/// <summary>
	/// Converts CMatlabCommonAttributes.InputTypes to and from the text shown for a Matlab input
	/// ("Angle Data", "CAIGN", "Raw Data", "RPM", "Volume Data", "Injector Data", "Heat Release
	/// Data"). Other text is read as a member name; text that names no member throws.
	/// </summary>
	public class MatlabPropertiesInputTypeConverter : EnumConverter
	{
		private static readonly CMatlabCommonAttributes.InputTypes[] m_aeTypes = 
		{
			CMatlabCommonAttributes.InputTypes.Angle, CMatlabCommonAttributes.InputTypes.Ignition,
			CMatlabCommonAttributes.InputTypes.Raw, CMatlabCommonAttributes.InputTypes.RPM,
			CMatlabCommonAttributes.InputTypes.Volume, CMatlabCommonAttributes.InputTypes.Injector,
			CMatlabCommonAttributes.InputTypes.HeatRelease
		};
		private static readonly string[] m_astrTexts = 
		{
			"Angle Data", "CAIGN", "Raw Data", "RPM", "Volume Data", "Injector Data", "Heat Release Data"
		};

		public MatlabPropertiesInputTypeConverter() : base(typeof(CMatlabCommonAttributes.InputTypes))
		{
		}

		/// <summary>
		/// Gives the display text of an input type.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is CMatlabCommonAttributes.InputTypes)
			{
				int iIndex = Array.IndexOf(m_aeTypes, (CMatlabCommonAttributes.InputTypes)value);
				if (iIndex >= 0)
					return m_astrTexts[iIndex];
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Gives the input type of a display text or member name.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				int iIndex = Array.IndexOf(m_astrTexts, ((string)value).Trim());
				if (iIndex >= 0)
					return m_aeTypes[iIndex];
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
	#endregion
}
