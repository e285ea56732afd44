/*
 * Application settings that add the data directory action and three flags to the
 * CApplicationSettings base, keyed by the application Name. Writing saves the base XML first and
 * then stores these four values under the current user's registry Settings key. Reading loads the
 * base first and then takes these values from that same key, not from the XML node.
 */
using System;
using System.Xml;
using Microsoft.Win32;
using QUATETRA.Application;
using QUATETRA.Process;

namespace PostProcessingPro
{
	public class CPostProcessingProApplicationSettings : CApplicationSettings
	{
		public CPostProcessingProApplicationSettings()
		{
			DataDirectoryAction = DataDirectoryActions.Delete;
			XmlName = "PostProcessingProConfiguration";
		}

		public bool ProcessAsStartupData
		{
			get	{return m_bProcessAsStartUpData;}
			set	{m_bProcessAsStartUpData = value;}
		}

		public bool LogOnlineWithRealtime
		{
			get { return m_bLogOnlineWithRealtime; }
			set { m_bLogOnlineWithRealtime = value; }
		}

		public bool ShowRemoteDrives
		{
			get	{return m_bShowRemoteDrives;}
			set	{m_bShowRemoteDrives = value;}
		}


		/// <summary>
		/// Copies the four values added here after the base constructor has copied its own.
		/// </summary>
		public CPostProcessingProApplicationSettings(CPostProcessingProApplicationSettings settings) : base(settings)
		{
			DataDirectoryAction = settings.DataDirectoryAction;
			ShowRemoteDrives = settings.ShowRemoteDrives;
			ProcessAsStartupData = settings.ProcessAsStartupData;
			LogOnlineWithRealtime = settings.LogOnlineWithRealtime;
			XmlName = "PostProcessingProConfiguration";
		}
		public DataDirectoryActions DataDirectoryAction
		{
			get	{return m_dataDirectoryAction;}
			set	{m_dataDirectoryAction = value;}
		}

		#region Xml Read/Write

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// If the base write fails, the method stops here and nothing is written to the
			// registry.
			if (!base.WriteData(doc, node))
			{
				return false;
			}

			// Registry errors are swallowed and true is still returned, so a registry failure does
			// not mark the save as failed.
			try
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\WelreNor\" + Name + @"\Settings");
				key.SetValue("DataDirectoryAction", DataDirectoryAction.ToString());
				// Each flag is stored as an integer, 1 or 0.
				int value = (ShowRemoteDrives) ? 1 : 0;
				key.SetValue("ShowRemoteDrives", value);
				value = (ProcessAsStartupData) ? 1 : 0;
				key.SetValue("ProcessAsStartupData", value);
				value = (LogOnlineWithRealtime) ? 1 : 0;
				key.SetValue("LogOnlineWithRealtime", value);
				key.Close();
			}
			catch
			{

			}
			return true;
		}

		protected override bool ReadData(XmlNode node)
		{
			if (!base.ReadData(node))
			{
				return false;
			}

			// 
			// Data Directory Action
			//
			string key = @"SOFTWARE\WelreNor\" + Name + @"\Settings";
			RegistryKey regKey = Registry.CurrentUser.CreateSubKey(key);
			if (regKey != null)
			{
				// The current action serves as the fallback when the value is missing, so the
				// constructor's Delete survives a first run.
				DataDirectoryAction = (DataDirectoryActions)Enum.Parse(typeof(DataDirectoryActions), regKey.GetValue("DataDirectoryAction", DataDirectoryAction.ToString()).ToString());
			}
			try
			{
				// A missing value makes GetValue return null and the int cast throw. The catch
				// then skips this flag and every later one, leaving them at their prior values;
				// e.g. ShowRemoteDrives stays true.
				int value = (int)regKey.GetValue("ShowRemoteDrives");
				ShowRemoteDrives = Convert.ToBoolean(value);
				value = (int)regKey.GetValue("ProcessAsStartupData");
				ProcessAsStartupData = Convert.ToBoolean(value);
				value = (int)regKey.GetValue("LogOnlineWithRealtime");
				LogOnlineWithRealtime = Convert.ToBoolean(value);
			}
			catch
			{

			}	

			return true;
		}

		#endregion Xml Read/Write
		private DataDirectoryActions m_dataDirectoryAction;
		private bool m_bProcessAsStartUpData;
		private bool m_bLogOnlineWithRealtime;
		/// <summary>
		/// Remote drives are shown unless a stored value says otherwise.
		/// </summary>
		private bool m_bShowRemoteDrives = true;

	}//public class CPostProcessingProApplicationSettings 

}//namespace PostProcessingPro
