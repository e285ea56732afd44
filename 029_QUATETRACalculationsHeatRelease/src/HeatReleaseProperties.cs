/*
 * Defines two hidden choice settings for heat release, each offering its nested enum's names as
 * options and defaulting to one of them.
 */
namespace QUATETRA.Calculations.HeatRelease
{
    public class HRStartAngleProperty : CCalculationProperty
    {
        public HRStartAngleProperty()
        {
            Name = "Start Angle";
            Type = CalculationPropertyTypes.Choice;
            // The default is stored as the enum name's text, so it matches an entry added to the
            // list below.
            Value = StartAngles.Fixed.ToString();

            // GetNames orders names by value, so options run Calculated (0) through StartOfCycle
            // (4).
            string[] values = System.Enum.GetNames(typeof(StartAngles));
            for (int i = 0; i < values.Length; i++)
            {
                ValueList.Add(values[i]);
            }
            Display = false;
        }

        public enum StartAngles { Calculated = 0, Cylinder1Signal, Fixed, Signal, StartOfCycle };
    }

    public class HRZeroOffsetAngleProperty : CCalculationProperty
    {
        public HRZeroOffsetAngleProperty()
        {
            Name = "Zero Offset Angle";
            Type = CalculationPropertyTypes.Choice;
            // None is one of the names listed from ZeroOffsetAngles below.
            Value = ZeroOffsetAngles.None.ToString();

            string[] values = System.Enum.GetNames(typeof(ZeroOffsetAngles));
            for (int i = 0; i < values.Length; i++)
            {
                ValueList.Add(values[i]);
            }
            Display = false;
        }

        public enum ZeroOffsetAngles { Calculated = 0, Cylinder1Signal, Fixed, None, Signal };
    }
}
