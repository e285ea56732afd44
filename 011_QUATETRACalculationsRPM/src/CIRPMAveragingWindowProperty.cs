/*
 * Defines the integer setting named "Instantaneous RPM Averaging Window", default 20, which the
 * RPM calculations add to their global properties and later find by that exact name. Validation
 * accepts only whole numbers from 0 to 720.
 */
using System;
using QUATETRA.Calculations;
using System.Windows.Forms;

namespace QUATETRA.Calculations.RPM
{
    public class CIRPMAveragingWindowProperty : CCalculationProperty
    {
        #region Constructors / Destructor

        public CIRPMAveragingWindowProperty()
        {
            Name = "Instantaneous RPM Averaging Window";
            Type = CalculationPropertyTypes.Integer;
            Value = "20";
        } // End CIRPMAveragingWindow

        #endregion

        #region Protected Operations

        /// <summary>
        /// Every rejection is thrown into the single catch: the base check failing, text int.Parse
        /// cannot read, or a value outside 0 to 720. All three show the same modal warning and
        /// return false. The bounds are inclusive, so 0 and 720 pass while -1 and 721 fail.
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
                MessageBox.Show("Instanteneous RPM averaging window must be an integer between 0 and 720.",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        #endregion
    } // End CIRPMAveragingWindowProperty
} // End QUATETRA.Calculations.RPM
