/*
 * Defines the "Calculate lump sums" switch, a Boolean action property that starts off as "0".
 */
using System;

namespace QUATETRA.ActionSets.Reports
{
    public class CCalculateLumpSumsProperty : CActionProperty
    {
        public CCalculateLumpSumsProperty()
        {
            Name = "Calculate lump sums";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
