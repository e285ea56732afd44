/*
 * Defines a Boolean calculation property named Use Most Positive Peak, whose starting value is 0.
 */
using System;

using QUATETRA.Common;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockUseMostPositivePeakProperty.
	/// </summary>

    public class CKnockUseMostPositivePeakProperty : CCalculationProperty
    {
        public CKnockUseMostPositivePeakProperty()
        {
            Name = "Use Most Positive Peak";
            Value = "0";
            Type = CalculationPropertyTypes.Boolean;
        }
    }
}
