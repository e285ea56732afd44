/*
 * A Yes/No dialog asking whether a given application name and version should become the default
 * post processing application. The answer comes back as the Yes or No DialogResult plus the
 * DoNotAskAgain flag.
 */
using System;
using System.Windows.Forms;

namespace PostProcessingPro
{
	public partial class CDefaultVersionForm : Form
	{
		public CDefaultVersionForm(string strName, string strVersion)
		{
			InitializeComponent();

			// Fills the designer placeholder; e.g. name Tool and version 2.0 give "Tool 2.0".
			lblPrompt.Text = lblPrompt.Text.Replace("[ApplicationName]", string.Format("{0} {1}", strName, strVersion));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public bool DoNotAskAgain
		{
			get	{return chkDoNotAskAgain.Checked;}
		}
	}
}
