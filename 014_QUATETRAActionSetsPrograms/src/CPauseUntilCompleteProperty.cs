/*
 * Defines the boolean property that decides whether the launched program is awaited; it defaults
 * to "False".
 */
using System;

namespace QUATETRA.ActionSets.Programs
{
    public class CPauseUntilCompleteProperty : CActionProperty
    {
        public CPauseUntilCompleteProperty()
        {
            Name = "Pause until complete";
            Type = ActionPropertyType.Bool;
            Value = "False";
        }
    }
}
