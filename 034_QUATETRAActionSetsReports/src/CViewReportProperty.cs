/*
 * Defines the "View" switch, a Boolean action property that starts off as "0".
 */
using System;

namespace QUATETRA.ActionSets.Reports
{
    public class CViewReportProperty : CActionProperty
    {
        public CViewReportProperty()
        {
            Name = "View";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
