/*
 * Declares the displayed integer setting "FFTKnock Bin2 Start Angle" with default 9000.
 * CFFTKnockEnergy uses it as band 2's inclusive lower limit, so the default band spans 9000 to
 * 10000 Hz.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin2StartAngleProperty : CCalculationProperty
	{
		public CFFTKnockBin2StartAngleProperty()
		{
			try
			{
				Name	= "FFTKnock Bin2 Start Angle";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "9000";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
