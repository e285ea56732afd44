/*
 * Defines the global choice property for a polytropic source, listing every PolytropicSources name
 * and defaulting to Fixed, which is therefore always in the list. Display is turned off, and a
 * value refused by the base check shows a warning and returns false.
 */
using System;
using QUATETRA.Configuration;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUATETRA.Calculations
    {
    public class CPolytropicTypeProperty : CCalculationProperty
        {
        public CPolytropicTypeProperty()
            {
            this.Name = "Polytropic Type";
            this.Type = CalculationPropertyTypes.Choice;
            this.Display = false;

            // Choices come straight from the enum, the same names the polytropic form offers in
            // its source drop-down.
            this.ValueList.AddRange(Enum.GetNames(typeof(PolytropicSources)));

            this.Value = PolytropicSources.Fixed.ToString();
            this.Scope = CalculationPropertyScopes.Global;
            }

        protected override bool ValidateValue(string strValue)
            {
            try
                {
                if (!base.ValidateValue(strValue))
                    throw new InvalidCastException();
                }
            catch
                {
                MessageBox.Show("Polytropic Type must be a value from the list.",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
                }
            return true;
            }
        }
    }
