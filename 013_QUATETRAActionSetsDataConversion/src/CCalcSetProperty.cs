/*
 * Holds the name of a chosen calcset as a form-type property, the "CalcSet" that CCSV.Execute
 * looks up. ShowForm opens a filters dialog built from the given filters, calculations and units.
 * It stores SelectedDefinition in Value and returns true only when the user confirms with OK;
 * otherwise Value stays unchanged and false is returned.
 */
using System;
using System.Drawing;

using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.Common;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CCalcSetProperty : CActionProperty
    {
        public CCalcSetProperty()
        {
            Name = "CalcSet";
            Type = ActionPropertyType.Form;
            Value = "";
        }

        public override bool ShowForm(Icon icon, CFilterCollection filters, CCalculations calculations, CUnits units)
        {
            CAvailableFiltersForm form = new CAvailableFiltersForm(icon,
                                                                    filters,
                                                                    calculations,
                                                                    units);

            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Value = form.SelectedDefinition;

                return true;
            }

            return false;
        }
    }
}
