/*
 * Defines a single floating-point calculation property named FFTKnock Threshold that is displayed
 * and defaults to zero. Any exception while setting it up is shown in a message box rather than
 * thrown.
 */
using Calculations.FFTKnock;
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;

namespace Calculations.FFTKnock
{
    public class CFFTKnockThresholdProperty : CCalculationProperty
    {
        public CFFTKnockThresholdProperty() : base()
        {
            try
            {
                // FFTKnock Threshold
                Name = "FFTKnock Threshold";
                Type = CalculationPropertyTypes.Float;
                // The default is stored as the string "0", even though the property type is Float.
                Value = "0";
                Display = true;
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
