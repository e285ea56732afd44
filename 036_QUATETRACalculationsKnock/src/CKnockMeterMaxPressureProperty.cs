/*
 * Defines the hidden float "Max Pressure" property, default "0", for the knock meter table.
 */
namespace QUATETRA.Calculations.Knock
{
	public class CKnockMeterMaxPressureProperty : CCalculationProperty
	{
		public CKnockMeterMaxPressureProperty()
		{
			Name		= "Max Pressure";
			Value		= "0";
			Type		= CalculationPropertyTypes.Float;
			UnitType	= "PRESSURE";
			Display		= false;
		}
	}
}
