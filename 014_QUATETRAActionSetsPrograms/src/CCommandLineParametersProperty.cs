/*
 * Defines the string property that holds the arguments passed to the custom program; it starts
 * empty.
 */
using System;

namespace QUATETRA.ActionSets.Programs
{
    public class CCommandLineParametersProperty : CActionProperty
    {
        public CCommandLineParametersProperty()
        {
            Name = "Command Line Parameters";
            Type = ActionPropertyType.String;
            Value = "";
            ValidationValues.Add("false");
        }
    }
}
