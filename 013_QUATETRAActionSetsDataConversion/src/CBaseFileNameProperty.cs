/*
 * Declares the "Base File Name" string property, which defaults to "indi" and has "true" as its
 * validation value.
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CBaseFileNameProperty : CActionProperty
    {
        public CBaseFileNameProperty()
        {
            Name = "Base File Name";
            Type = ActionPropertyType.String;
            Value = "indi";
            ValidationValues.Add("true");
        }
    }
}
