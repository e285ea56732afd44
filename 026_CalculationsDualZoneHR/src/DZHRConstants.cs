using System.Linq;

namespace Calculations.DualZoneHR
{
    public static class DZHRConstants {
        /// <summary>
        /// Universal gas constant in J/(mol*K). The molar masses below are in kg/mol, so R / Mol_X
        /// gives the specific gas constant in J/(kg*K). For example, 8.31446 / 0.028966 ≈ 287 for
        /// dry air.
        /// </summary>
        public const float R = 8.31446f;   // J/mol*K
        // Atmospheric density ratios (volume or mole fractions in dry air)     
        public const float AirRate_N2 = 0.78084f;
        public const float AirRate_O2 = 0.20948f;
        public const float AirRate_Ar = 0.00934f;
        public const float AirRate_CO2 = 0.00032f;
        // Molecular weights of components. Obtained from Wikipedia. Square brackets signify use of atomic symbol for an element (#e-2 is scientific notation)       
        public const float Mol_DryAir = 0.028966f; // [kg/mol]
        public const float Mol_H2 = 2.0158803e-3f; // [kg/mol]
        public const float Mol_CO2 = 4.4010002e-2f; // [kg/mol]
        public const float Mol_H2O = 18.0153e-3f; // [kg/mol]
        public const float Mol_CO = 28.010001e-3f; // [kg/mol]
        public const float Mol_N2 = 28.014e-3f; // [kg/mol]
        public const float Mol_CH4 = 16.042e-3f; // [kg/mol]
        // Lower heating values of components (J/kg)           
        public const float LHV_H2 = 1.210e8f; // [J/kg]
        public const float LHV_CO = 1.010e7f; // [J/kg]
        public const float LHV_CH4 = 5.550e7f; // [J/kg]
        /// <summary>
        /// Reference air temperature of 25 °C (298.15 K).
        /// </summary>
        public const float T_air = 298.15f;  // [K]
    }
}
