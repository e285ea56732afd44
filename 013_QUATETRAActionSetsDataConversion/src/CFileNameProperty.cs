/*
 * Declares the "File Name" string property that CCSVComposite reads for its output name,
 * defaulting to Data.csv.
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CFileNameProperty : CActionProperty
    {
        public CFileNameProperty()
        {
            Name = "File Name";
            Type = ActionPropertyType.String;
            Value = "Data.csv";
            ValidationValues.Add("true");
        }
    }
}
