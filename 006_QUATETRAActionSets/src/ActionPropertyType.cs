/*
 * Declares the kinds of value an action property can hold, each pinned to an explicit integer so
 * the numbering does not change when members are reordered.
 */
using System;
using System.Windows.Forms;
using System.IO;

using QUATETRA.Common;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.Configuration;
using QUATETRA.FileIO;

namespace QUATETRA.ActionSets
{
    #region Action Properties

    public enum ActionPropertyType
    {
        Bool   = 0,
        Choice = 1,
        Form   = 2,
        File   = 3,
        Integer = 4,
        String = 5,
    }
    #endregion
}
