/*
 * Declares the displayed integer setting "FFTKnock Bin3 Start Angle" with default 11000.
 * CFFTKnockEnergy uses it as band 3's inclusive lower limit, so the default band spans 11000 to
 * 12000 Hz.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin3StartAngleProperty : CCalculationProperty
	{
		public CFFTKnockBin3StartAngleProperty()
		{
			try
			{
				Name	= "FFTKnock Bin3 Start Angle";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "11000";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
