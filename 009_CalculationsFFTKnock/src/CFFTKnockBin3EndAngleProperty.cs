/*
 * Declares the displayed integer setting "FFTKnock Bin3 End Angle" with default 12000.
 * CFFTKnockEnergy uses it as band 3's inclusive upper limit against FFT bin frequencies in Hz.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin3EndAngleProperty : CCalculationProperty
	{
		public CFFTKnockBin3EndAngleProperty()
		{
			try
			{
				Name	= "FFTKnock Bin3 End Angle";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "12000";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
