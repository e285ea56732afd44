/*
 * Defines the integer setting "Number of degrees to average over", default 1. Its validation
 * accepts only whole numbers from 0 to 720 inclusive and rejects anything else with a warning box.
 */
using System;
using QUATETRA.Calculations;
using System.Windows.Forms;

namespace QUATETRA.Calculations.RPM
{
    public class CRPMSamplingIntervalProperty : CCalculationProperty
    {
        #region Constructors / Destructor

        public CRPMSamplingIntervalProperty()
        {
            Name = "Number of degrees to average over";
            Type = CalculationPropertyTypes.Integer;
            Value = "1";
        } // End CRPMTraceSamplingIntervalProperty

        #endregion

        #region Protected Operations

        /// <summary>
        /// The base check failing, unparseable text and values below 0 or above 720 are all thrown
        /// into one catch. That catch shows a modal message and returns false, so 720 is accepted
        /// and 721 is refused.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if(!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                int i = int.Parse(strValue);
                if (i < 0 || i > 720)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                MessageBox.Show("RPMTrace averaging window must be an integer between 0 and 720.",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        #endregion
    } // End CRPMSamplingIntervalProperty
} // End QUATETRA.Calculations.RPM
