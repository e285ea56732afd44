/*
 * Defines the global, list-based property that picks how ignition is obtained. It offers four
 * fixed choices with Value as the default, and rejects any entry the base check refuses by showing
 * a warning.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations
{
    public class CIgnitionTypeProperty : CCalculationProperty
    {
        public CIgnitionTypeProperty()
        {
            this.Name = "Ignition Type";
            this.Value = "Value";
            this.Type = CalculationPropertyTypes.Choice;
            this.DisplayColor = System.Drawing.Color.FromArgb(255, 255, 230);
            this.Scope = CalculationPropertyScopes.Global;

            this.ValueList.Add("Calculated");
            this.ValueList.Add("Cylinder 1 Signal");
            this.ValueList.Add("Signal");
            this.ValueList.Add("Value");
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // The thrown exception only routes a failed base check into the same catch block,
                // so every rejection shows one message and returns false.
                if (!base.ValidateValue(strValue))
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show("Ignition Type must be a value from the list",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
