/*
 * Declares a boolean property for redefining cycle start to -360 degrees, off by default through
 * "0".
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CRedefineCycleProperty : CActionProperty
    {
        public CRedefineCycleProperty()
        {
            Name = "Redefine Cycle Start To -360 Degrees";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
