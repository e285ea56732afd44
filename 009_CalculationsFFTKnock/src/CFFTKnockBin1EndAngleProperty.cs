/*
 * Declares the displayed integer setting "FFTKnock Bin1 End Angle" with default 8000.
 * CFFTKnockEnergy reads it as band 1's inclusive upper limit and compares it with FFT bin
 * frequencies in Hz.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin1EndAngleProperty : CCalculationProperty
	{
		public CFFTKnockBin1EndAngleProperty()
		{
			try
			{
				Name	= "FFTKnock Bin1 End Angle";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "8000";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
