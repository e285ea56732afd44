using System;
using System.Windows.Forms;

namespace QUATETRA.Application
{
	/// <summary>
	/// The version of an application: Major, Minor and Revision numbers and a Build (beta) tag, all
	/// kept as text as the applications give them.
	/// </summary>
	public class CVersion
	{
		#region Private Members *******************************************************
		private string m_strMajor;
		private string m_strMinor;
		private string m_strRevision;
		private string m_strBuild;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor: version 0.0.0 with no build tag.
		/// </summary>
		public CVersion()
		{
			Major		= "0";
			Minor		= "0";
			Revision	= "0";
			Build		= "";
		}

		/// <summary>
		/// This is the copy constructor.
		/// </summary>
		/// <param name="version">The version to be copied.</param>
		public CVersion(CVersion version)
		{
			try
			{
				Major		= version.Major;
				Minor		= version.Minor;
				Revision	= version.Revision;
				Build		= version.Build;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Public Properties *****************************************************
		public string Major
		{
			get { return m_strMajor; }
			set { m_strMajor = value; }
		}

		public string Minor
		{
			get { return m_strMinor; }
			set { m_strMinor = value; }
		}

		public string Revision
		{
			get { return m_strRevision; }
			set { m_strRevision = value; }
		}

		/// <summary>
		/// The build or beta tag; empty for a release.
		/// </summary>
		public string Build
		{
			get { return m_strBuild; }
			set { m_strBuild = value; }
		}
		#endregion

		#region Public Methods ********************************************************
		/// <summary>
		/// "Major.Minor.Revision", followed by the build tag after a space when there is one.
		/// </summary>
		public override string ToString()
		{
			string strVersion = Major + "." + Minor + "." + Revision;
			if (Build != null && Build != "")
				strVersion += " " + Build;
			return strVersion;
		}
		#endregion
	}
}
