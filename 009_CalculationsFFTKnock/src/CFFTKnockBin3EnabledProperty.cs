/*
 * Declares the displayed Boolean setting "FFTKnock Bin3 Enabled" with default "1". Bin3Props
 * enables band 3 when the calculated value equals "1". A failure in the constructor is shown in a
 * message box.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockBin3EnabledProperty : CCalculationProperty
	{
		public CFFTKnockBin3EnabledProperty()
		{
			try
			{
				Name	= "FFTKnock Bin3 Enabled";
				Type	= CalculationPropertyTypes.Boolean;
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
