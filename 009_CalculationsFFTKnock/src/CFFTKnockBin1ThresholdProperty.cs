/*
 * Declares the displayed integer setting "FFTKnock Bin1 Threshold" with default 0. CFFTKnockEnergy
 * loads it into Threshold1 and exposes it, but applies no threshold to the band-1 sum itself.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin1ThresholdProperty : CCalculationProperty
	{
		public CFFTKnockBin1ThresholdProperty()
		{
			try
			{
				Name	= "FFTKnock Bin1 Threshold";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "0";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
