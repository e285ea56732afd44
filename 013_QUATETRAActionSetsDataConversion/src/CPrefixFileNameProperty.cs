/*
 * Declares a boolean property about prefixing with the engine name, off by default through the
 * value "0".
 */
using System;

namespace QUATETRA.ActionSets.DataConversion
{
    public class CPrefixFileNameProperty : CActionProperty
    {
        public CPrefixFileNameProperty()
        {
            Name = "Prefix file name with engine name";
            Type = ActionPropertyType.Bool;
            Value = "0";
        }
    }
}
