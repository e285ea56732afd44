/*
 * Declares each station setting as a typed property over the ApplicationSettingsBase indexer,
 * keyed by a string that must match the property's name. When nothing is stored yet, the
 * DefaultSettingValue text is converted to the property's type. Every setting is user-scoped, so
 * values are kept per user. Edits stay in memory until SaveCurrentSettings is called.
 */
using System.Configuration;

namespace QuadaLio
{
	/// <summary>
	/// The station's settings (GPIB instruments, calibration tolerances, log file, board address and
	/// socket timeouts, access key file), kept in the user's settings file: SaveCurrentSettings writes
	/// them there, so changes made in the Configuration dialog survive a restart.
	/// </summary>
	public class ConfigurationSettings : ApplicationSettingsBase
	{
		#region Settings
		/// <summary>
		/// Each getter casts the indexer's object to the property type, so the stored value must
		/// already be of that type. A key that names no setting throws
		/// SettingsPropertyNotFoundException.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("0")]
		public int BoardId { get { return (int)this["BoardId"]; } set { this["BoardId"] = value; } }

		/// <summary>
		/// sbyte limits these addresses to -128 through 127, and a default text outside that range
		/// fails when it is converted.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("9")]
		public sbyte VoltageSourceAddress { get { return (sbyte)this["VoltageSourceAddress"]; } set { this["VoltageSourceAddress"] = value; } }

		[UserScopedSetting, DefaultSettingValue("10")]
		public sbyte DacMuxAddress { get { return (sbyte)this["DacMuxAddress"]; } set { this["DacMuxAddress"] = value; } }

		/// <summary>
		/// The default text is parsed as an eVOLTAGE_SOURCE_MODEL member name, so renaming that
		/// member leaves this default unparsable.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("HP3245A")]
		public eVOLTAGE_SOURCE_MODEL VoltageSourceMakeAndModel { get { return (eVOLTAGE_SOURCE_MODEL)this["VoltageSourceMakeAndModel"]; } set { this["VoltageSourceMakeAndModel"] = value; } }

		/// <summary>
		/// The plain, C3_MP and C3_VI tolerances are six separate settings with the same defaults:
		/// 4 for output and 3 for source. Changing one pair leaves the others as they are.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("4")]
		public ushort CalibrationOutputVoltagePassFailTolerance { get { return (ushort)this["CalibrationOutputVoltagePassFailTolerance"]; } set { this["CalibrationOutputVoltagePassFailTolerance"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public ushort CalibrationSourceVoltagePassFailTolerance { get { return (ushort)this["CalibrationSourceVoltagePassFailTolerance"]; } set { this["CalibrationSourceVoltagePassFailTolerance"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public ushort CalibrationOutputVoltagePassFailToleranceC3_MP { get { return (ushort)this["CalibrationOutputVoltagePassFailToleranceC3_MP"]; } set { this["CalibrationOutputVoltagePassFailToleranceC3_MP"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public ushort CalibrationSourceVoltagePassFailToleranceC3_MP { get { return (ushort)this["CalibrationSourceVoltagePassFailToleranceC3_MP"]; } set { this["CalibrationSourceVoltagePassFailToleranceC3_MP"] = value; } }

		[UserScopedSetting, DefaultSettingValue("4")]
		public ushort CalibrationOutputVoltagePassFailToleranceC3_VI { get { return (ushort)this["CalibrationOutputVoltagePassFailToleranceC3_VI"]; } set { this["CalibrationOutputVoltagePassFailToleranceC3_VI"] = value; } }

		[UserScopedSetting, DefaultSettingValue("3")]
		public ushort CalibrationSourceVoltagePassFailToleranceC3_VI { get { return (ushort)this["CalibrationSourceVoltagePassFailToleranceC3_VI"]; } set { this["CalibrationSourceVoltagePassFailToleranceC3_VI"] = value; } }

		/// <summary>
		/// As a path, "." means the process's current working directory, which need not be the
		/// program's folder.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue(".")]
		public string LogFileDirectory { get { return (string)this["LogFileDirectory"]; } set { this["LogFileDirectory"] = value; } }

		[UserScopedSetting, DefaultSettingValue("QuadaLio.log")]
		public string LogFileName { get { return (string)this["LogFileName"]; } set { this["LogFileName"] = value; } }

		[UserScopedSetting, DefaultSettingValue("True")]
		public bool AppendLogFile { get { return (bool)this["AppendLogFile"]; } set { this["AppendLogFile"] = value; } }

		/// <summary>
		/// By default the station addresses the loopback interface on port 5001.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("127.0.0.1")]
		public string EthernetIPAddress { get { return (string)this["EthernetIPAddress"]; } set { this["EthernetIPAddress"] = value; } }

		[UserScopedSetting, DefaultSettingValue("5001")]
		public int EthernetPort { get { return (int)this["EthernetPort"]; } set { this["EthernetPort"] = value; } }

		/// <summary>
		/// The key string keeps the property's spelling, so both must change together or the getter
		/// throws.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("1000")]
		public int SocketRecieveTimeOutMs { get { return (int)this["SocketRecieveTimeOutMs"]; } set { this["SocketRecieveTimeOutMs"] = value; } }

		[UserScopedSetting, DefaultSettingValue("1000")]
		public int SocketSendTimeOutMs { get { return (int)this["SocketSendTimeOutMs"]; } set { this["SocketSendTimeOutMs"] = value; } }

		[UserScopedSetting, DefaultSettingValue(".")]
		public string AllAccessKeyFileDirectory { get { return (string)this["AllAccessKeyFileDirectory"]; } set { this["AllAccessKeyFileDirectory"] = value; } }

		[UserScopedSetting, DefaultSettingValue("AllAccessKey.txt")]
		public string AllAccessKeyFileName { get { return (string)this["AllAccessKeyFileName"]; } set { this["AllAccessKeyFileName"] = value; } }
		#endregion

		/// <summary>
		/// Writes the current values to the user settings file, those still at their default too
		/// (Mono's settings provider writes an unassigned default as an empty value).
		/// </summary>
		public void SaveCurrentSettings()
		{
			// Properties lists every setting declared above.
			foreach (SettingsProperty Property in Properties)
			{
				// Reading yields the stored or default value, and writing it back marks it as set,
				// so Save includes it even when it is unchanged.
				this[Property.Name] = this[Property.Name];
			}
			Save();
		}
	}
}
