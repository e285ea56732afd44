/*
 * Declares the displayed integer setting "FFTKnock Bin3 Threshold" with default 0. CFFTKnockEnergy
 * loads it into Threshold3 for readers of that accessor and does not compare the band sum against
 * it.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin3ThresholdProperty : CCalculationProperty
	{
		public CFFTKnockBin3ThresholdProperty()
		{
			try
			{
				Name	= "FFTKnock Bin3 Threshold";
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
