/*
 * Declares the integer property "Start Sequence At", which defaults to "1" and lists "1" and "999"
 * as its validation values.
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CStartSequenceProperty : CActionProperty
    {
        public CStartSequenceProperty()
        {
            Name = "Start Sequence At";
            Type = ActionPropertyType.Integer;
            Value = "1";
            ValidationValues.Add("1");
            ValidationValues.Add("999");
        }
    }
}
