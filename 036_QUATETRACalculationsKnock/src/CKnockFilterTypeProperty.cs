/*
 * Defines the global "Knock Filter Type" choice, which defaults to "Adaptive" and offers "Fixed";
 * CKnock.GetWindow checks for the exact text "Fixed".
 */
using System;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockFilterTypeProperty : CCalculationProperty
    {
        public CKnockFilterTypeProperty()
        {
            Name = "Knock Filter Type";
            Value = "Adaptive";
            Type = CalculationPropertyTypes.Choice;
            ValueList.Add("Adaptive");
            ValueList.Add("Fixed");
            DisplayColor = System.Drawing.Color.FromArgb(230, 255, 255);
            Scope = CalculationPropertyScopes.Global;
        }

        /// <summary>
        /// Overrides the base behavior so we can display a custom error message
        /// </summary>
        /// <param name="strValue">Value to be validated</param>
        /// <returns>True if validation passes, false otherwise</returns>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // A failed base check and any exception from it end the same way: the message box,
                // then false. The InvalidCastException thrown here only serves to jump into the
                // catch.
                if (!base.ValidateValue(strValue))
                {
                    throw new System.InvalidCastException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Knock filter type must be a value from the list.", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }
    }
}
