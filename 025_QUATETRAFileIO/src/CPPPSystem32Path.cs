using System;

using System.Windows.Forms;

namespace QUATETRA.FileIO
{
	/// <summary>
	/// Summary description for CPPPSystem32Path.
	/// </summary>
	public class CPPPSystem32Path
	{
		#region Typedefs
		const string APPLICATION_TITLE = "Post Processing Pro";
		const string COMPANY_NAME = "Northwind Systems";
		const string OBMENO_NAME = "QUATETRA";
		#endregion
		#region Variables
		private string m_strOldPath;
		private string m_strOldOBMENOPath;
		#endregion
		#region Constructor[s]
		public CPPPSystem32Path()
		{
			// Both old paths are built with a leading backslash so they can be appended directly
			// to Environment.SystemDirectory.
			m_strOldOBMENOPath = string.Format( @"\{0}\", OBMENO_NAME);
			m_strOldPath = string.Format( @"\{0}\{1}\", COMPANY_NAME, APPLICATION_TITLE);
		}
		#endregion
		#region Functions
		public void CreatePath()
		{
			// CreateDirectory would also succeed on an existing folder; the Exists check only
			// avoids the call.
			if(!System.IO.Directory.Exists(Path))
			{
				System.IO.Directory.CreateDirectory(Path);
			}
		}
		#endregion
		#region Properties
		public string OldOBMENOPath	
		{	
			get 
			{
				return Environment.SystemDirectory + m_strOldOBMENOPath;
			} 
		}

		public string ApplicationTitle	
		{	
			get 
			{
				return APPLICATION_TITLE;
			} 
		}

		public string OldPath	
		{	
			get 
			{
				return Environment.SystemDirectory + m_strOldPath;
			} 
		}
		#endregion
		/// <summary>
		/// set this to the My Appliications path + this is for 
		/// installer  or check Installer code before using it.
		/// To make sure you are using the right version
		/// </summary>
		public string Path
		{	
			get 
			{
				
                // GetDirectoryName drops the last segment of CommonAppDataPath, so this folder is
                // shared by every version of the application. PathVersion keeps that segment and
                // gives one folder per version.
                return System.IO.Path.GetDirectoryName(Application.CommonAppDataPath) + @"\PPP\";
				
			} 
		}
		public string PathVersion
		{	
			get 
			{
				return Application.CommonAppDataPath + @"\PPP\";
			} 
		}
	}
}
