/*
 * Defines the "Create" switch, a Boolean action property that starts on as "1".
 */
using System;

namespace QUATETRA.ActionSets.Reports
{
    public class CCreateReportProperty : CActionProperty
    {
        public CCreateReportProperty()
        {
            Name = "Create";
            Type = ActionPropertyType.Bool;
            Value = "1";
        }
    }
}
