/*
 * Defines a Float calculation property named Weighting Factor, with a starting value of 0 and
 * Display turned off.
 */
using System;

using QUATETRA.Common;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockMeterWeightingFactorProperty.
	/// </summary>
	public class CKnockMeterWeightingFactorProperty : CCalculationProperty
	{
		public CKnockMeterWeightingFactorProperty() : base()
		{
			Name			=	"Weighting Factor";
			Value			=	"0";
			Type			=	CalculationPropertyTypes.Float;
			Display			=	false;
		}
	}
}
