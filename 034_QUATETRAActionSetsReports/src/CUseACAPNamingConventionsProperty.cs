/*
 * Defines the "Use ACAP naming conventions" switch, a Boolean action property that starts off as
 * "0".
 */
using System;

namespace QUATETRA.ActionSets.Reports
{
    public class CUseACAPNamingConventionsProperty : CActionProperty
    {
        public CUseACAPNamingConventionsProperty()
        {
            Name = "Use ACAP naming conventions";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
