/*
 * Defines the "Print" switch, a Boolean action property that starts off as "0".
 */
using System;

namespace QUATETRA.ActionSets.Reports
{
    public class CPrintReportProperty : CActionProperty
    {
        public CPrintReportProperty()
        {
            Name = "Print";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
