/*
 * Declares a choice property with two allowed values: "Start with 2nd cycle", which is the
 * default, and "Pad beginning of 1st cycle".
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CCycleRedefinitionTypeProperty : CActionProperty
    {
        public CCycleRedefinitionTypeProperty()
        {
            Name = "Redefinition Type";
            Type = ActionPropertyType.Choice;
            Value = "Start with 2nd cycle";
            ValidationValues.Add("Start with 2nd cycle");
            ValidationValues.Add("Pad beginning of 1st cycle");
        }
    }
}
