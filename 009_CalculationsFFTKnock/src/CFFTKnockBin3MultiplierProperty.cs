/*
 * Declares the displayed integer setting "FFTKnock Bin3 Multiplier" with default 1.
 * CFFTKnockEnergy applies it as the weight on each band-3 bin's energy before that energy is added
 * to m_pfSum3.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin3MultiplierProperty : CCalculationProperty
	{
		public CFFTKnockBin3MultiplierProperty()
		{
			try
			{
				Name	= "FFTKnock Bin3 Multiplier";
				Type	= CalculationPropertyTypes.Integer;
				Value	= "1";
				Display	= true;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
