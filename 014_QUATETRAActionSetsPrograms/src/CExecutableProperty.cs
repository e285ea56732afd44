/*
 * Defines the file property naming the program to run; CExecuteCustomProgram treats its default
 * "Browse..." text as unset.
 */
using System;

namespace QUATETRA.ActionSets.Programs
{
    public class CExecutableProperty : CActionProperty
    {
        public CExecutableProperty()
        {
            Name = "Executable";
            Type = ActionPropertyType.File;
            Value = "Browse...";

            ValidationValues.Add("true");
            // Pairs of display text and pattern separated by bars, in file dialog filter format.
            ValidationValues.Add("Executables (*.exe)|*.exe|All Files (*.*)|*.*");
        }
    }
}
