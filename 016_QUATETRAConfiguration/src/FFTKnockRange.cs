/*
 * Holds one FFT knock range as an enabled flag, a start and end, a multiplier and a threshold,
 * with plain properties that check nothing, so Start may be set above End.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace QUATETRA.Configuration
{
    //! Class to hold an FFT knock range
    public class FFTKnockRange
	{
		private bool m_bEnabled;
		private int m_iStart;
		private int m_iEnd;
        private float m_fMultiplier;
        private float m_fThreshold;

		/// <summary>
		/// Defaults are disabled, 4000 to 5000, multiplier 1 and threshold 0.
		/// CKnockCommonAttributes.ReadFFTRanges uses the same values when an attribute is missing.
		/// </summary>
		public FFTKnockRange()
		{
			try
			{
                m_bEnabled = false;
				m_iStart = 4000;
				m_iEnd = 5000;
				m_fMultiplier = 1.0F;
				m_fThreshold = 0.0F;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		public bool Enabled
		{
			get{return m_bEnabled;}
			set{m_bEnabled = value;}
		}
		public int Start
		{
			get{return m_iStart;}
			set{m_iStart = value;}
		}
		public int End
		{
			get{return m_iEnd;}
			set{m_iEnd = value;}
		}
        public float Multiplier
        {
            get { return m_fMultiplier; }
            set { m_fMultiplier = value; }
        }
        public float Threshold
        {
            get { return m_fThreshold; }
            set { m_fThreshold = value; }
        }
    }
}
