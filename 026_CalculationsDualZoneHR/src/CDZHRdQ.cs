/*
 * Computes a two-zone (unburned and burned) apparent heat-release analysis for one cylinder, using
 * its pressure trace and the crank-angle, volume and time traces of other calculations, and
 * publishes a rate trace plus per-cycle zone volumes, temperatures, heat-capacity ratios and
 * species mole counts. The host calls AddDependencies to register the inputs, PreCalculate once to
 * resolve them, read properties and allocate arrays, Calculate once per cycle, and PostCalculate
 * to release references. Calculate first estimates the charge trapped at intake valve closing from
 * intake, fuel, added-gas and residual-gas settings. It then runs a single-zone pass to locate
 * combustion start and end, and a two-zone pass that moves unburned mixture into a burned zone in
 * proportion to the heat released. Eight operating inputs can each be a fixed value or an average
 * of another signal, and they are resolved again at the start of every Calculate call.
 */
using System;
using System.Collections.Generic;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// A trace-type calculation: for each cycle, base.Data ends up holding the heat-release rate at
    /// every sample, while the many per-cycle arrays declared below keep the intermediate zone
    /// quantities for the public getters.
    /// </summary>
    public class CDZHRdQ : CCalculation
    {
        /// <summary>
        /// Input calculations resolved in PreCalculate: the RAW pressure of this test object, the
        /// cylinder volume, the crank-angle trace and the time trace. Only cycle 0 of vol and tqca
        /// is ever read, so every cycle shares one volume curve and one angle mapping, while
        /// pressure and time are read per cycle.
        /// </summary>
        private CCalculation m_presTrace, m_vol, m_tqca, m_trtime;

        // Define the name used for this calculation
        public const string m_strDQName = "DZDQ";

        /// <summary>
        /// Holds one entry per cycle already computed. Calculate compares its Count with the cycle
        /// index to skip repeat calls, which only works when cycles are processed in order starting
        /// at 0.
        /// </summary>
        private List<Boolean> m_bCalcRunForThisCycle;
        /// <summary>
        /// Per-cycle, per-sample arrays indexed [cycle][sample]: zone volumes and temperatures,
        /// then mole counts for the whole charge (m_N*), the burned zone (m_Nb*) and the unburned
        /// zone (m_Nu*), each split by species.
        /// </summary>
        private float[][] m_Vu, m_Vb, m_Tu, m_Tb, m_Nb, m_Nb_N2, m_Nb_O2, m_Nb_CO2, m_Nb_Ar, m_Nb_H2O, m_Nb_H2, m_Nb_CO;
        private float[][] m_Nb_CH4, m_Nb_Fuel, m_N, m_N_N2, m_N_O2, m_N_CO2, m_N_Ar, m_N_H2O, m_N_H2, m_N_CO, m_N_CH4, m_N_Fuel;
        /// <summary>
        /// m_ku and m_kb are the unburned and burned heat-capacity ratios, m_dQ the heat released
        /// in each sample step, m_HR its running sum and m_RoHR its rate, first per crank degree
        /// and finally replaced by the output values.
        /// </summary>
        private float[][] m_Nu, m_Nu_N2, m_Nu_O2, m_Nu_CO2, m_Nu_Ar, m_Nu_H2O, m_Nu_H2, m_Nu_CO, m_Nu_CH4, m_Nu_Fuel, m_ku, m_kb, m_dQ, m_RoHR, m_HR;

        /// <summary>
        /// Scalars for the cycle currently being computed; Calculate copies them into the m_a*
        /// arrays at its end, and only those arrays keep a value for each cycle.
        /// </summary>
        private float m_MRoHR;
        private int m_Idx_LMRoHR;
        private float m_LMRoHR;
        private float m_HRTOT;
        private float m_CASOC;
        // The four values above, kept for each cycle for the scalar getters.
        private float[] m_aCASOC, m_aLMRoHR, m_aMRoHR, m_aHRTOT;

        /// <summary>
        /// m_dV holds the cylinder volume change between consecutive samples of vol cycle 0. Each
        /// JANAF array holds seven polynomial coefficients, highest power first, for PolySum; the
        /// T1 sets are used at or below 2000 K and the T2 sets above.
        /// </summary>
        private float[] m_dV, m_JANAF_N2_T1, m_JANAF_O2_T1, m_JANAF_Ar_T1, m_JANAF_CO2_T1, m_JANAF_H2O_T1, m_JANAF_H2_T1;
        private float[] m_JANAF_CO_T1, m_JANAF_CH4_T1, m_JANAF_Fuel_T1, m_JANAF_N2_T2, m_JANAF_O2_T2, m_JANAF_Ar_T2;
        private float[] m_JANAF_CO2_T2, m_JANAF_H2O_T2, m_JANAF_H2_T2, m_JANAF_CO_T2, m_JANAF_CH4_T2, m_JANAF_Fuel_T2;

        /// <summary>
        /// Number of cylinders in the engine configuration; Calculate divides the engine intake
        /// flow by it to give each cylinder an equal share.
        /// </summary>
        private int m_NumCylinders;
        /// <summary>
        /// Added gas masses per cycle (H2, CO, CO2, N2, CH4), converted to moles in Calculate by
        /// dividing by molar masses in kg/mol; the fuel is described by its C, H and O atom counts,
        /// from which m_Mol_Fuel in kg/mol is derived, and m_LHV_Fuel is its heating value per unit
        /// mass.
        /// </summary>
        private float m_G_H2_Add, m_G_CO_Add, m_G_CO2_Add, m_G_N2_Add, m_G_CH4_Add, m_X_C, m_X_H, m_X_O, m_Mol_Fuel, m_LHV_Fuel;
        /// <summary>
        /// Operating inputs for the current cycle, overwritten on every Calculate call by
        /// SetDZHRPropertyValues from the matching CDZHRProperty fields below.
        /// </summary>
        private float RH_Intake, P_Intake, T_Intake;
        private float VFlow_Intake, T_Exhaust, P_Exhaust, EGRRate, AFR;

        //propertyies for the dH/dQ calc.
        private CDZHRProperty m_EGRRateProperty = new CDZHRProperty();
        /// <summary>
        /// Each CDZHRProperty records whether its input is a fixed value, a signal averaged over a
        /// crank range or a signal averaged over the whole cycle, together with the signal
        /// calculation and the sample range; SetDZHRProperty fills them in PreCalculate.
        /// </summary>
        private CDZHRProperty m_RHIntakeProperty = new CDZHRProperty();
        private CDZHRProperty m_PIntakeProperty = new CDZHRProperty();
        private CDZHRProperty m_TIntakeProperty = new CDZHRProperty();
        private CDZHRProperty m_VFlowIntakeProperty = new CDZHRProperty();
        private CDZHRProperty m_TExhaustProperty = new CDZHRProperty();
        private CDZHRProperty m_PExhaustProperty = new CDZHRProperty();
        private CDZHRProperty m_AFRProperty = new CDZHRProperty();

        //default values
        private const float m_Prop_RH = 20f;
        /// <summary>
        /// Defaults used when an input is not configured, and as the fallback for signal inputs
        /// whose signal cannot be found: pressures in Pa, temperatures in K, relative humidity and
        /// EGR rate in percent, and AFR as a mass ratio of air to fuel.
        /// </summary>
        private const float m_Prop_P_Intake = 101325f;
        private const float m_Prop_T_Intake = 300f;
        private const float m_Prop_VFlow_Intake = .008f;
        private const float m_Prop_P_Exhaust = 101325f;
        private const float m_Prop_T_Exhaust = 800f;
        private const float m_Prop_EGRRate = 10f;
        private const float m_Prop_AFR = 14.6f;

        /// <summary>
        /// Selects the fuel heat-capacity model used in Calculate: 0 leaves fuel out of the mixture
        /// heat capacity, 1 derives it from the fixed ratio m_k_Fuel, 2 uses the Fuel polynomial;
        /// PreCalculate sets it from the property text.
        /// </summary>
        private int m_SW_k_Fuel;
        /// <summary>
        /// m_MFlow_Inj_DI is a fuel mass flow that Calculate applies at every sample whose m_Inj_DI
        /// flag is 0.5 or more; PreCalculate sets the flow to 0 and every flag to 0. m_FuelFlowRate
        /// is read from its property with a default of 0.001.
        /// </summary>
        private float m_k_Fuel, m_MFlow_Inj_DI, m_FuelFlowRate;
        private float[] m_Inj_DI;

        /// <summary>
        /// Crank degrees per sample, 720 divided by the sample count; for example 1440 samples give
        /// 0.5 degree per sample.
        /// </summary>
        private float m_EncRes;
        /// <summary>
        /// Sample indices of intake valve closing, exhaust valve opening and exhaust valve closing
        /// on the tqca trace. Both heat-release passes end before EVO, the first pass starts at
        /// IVC, and the trapped residual gas is computed from the volume at EVC.
        /// </summary>
        private int m_Idx_IVC;
        private int m_Idx_EVO;
        private int m_Idx_EVC;
        /// <summary>
        /// Samples per cycle, taken from pressure cycle 0, and number of pressure cycles; every
        /// per-sample array is allocated with this length.
        /// </summary>
        private int N_Trace;
        private int iNumCycs;

        /// <summary>
        /// Sets the calculation's name, type, UI group and unit, and registers every global
        /// property it later reads, so the properties exist before AddDependencies and PreCalculate
        /// look them up by name. m_bCalcRunForThisCycle starts empty, so each cycle is computed on
        /// its first Calculate call.
        /// </summary>
        public CDZHRdQ()
        {
            // Set the Name
            Name = m_strDQName;
            // This define the type of calculation
            Settings.Type = CalculationTypes.Trace;
            // This defines how this calculation groups in the user interface
            Settings.Group = "Dual Zone Heat Release";
            // This tells the UI how to format this value
            Settings.UnitType = "ENERGYPERANGLE";
            // This allows this calculation to be enabled/disabled
            // in cylinder_calcualtions.cfg
            Settings.EnableCylinder = true;

            // Each Add*Properties helper registers the five properties of one operating input;
            // these eight helpers match the eight CDZHRProperty fields and the eight
            // SetDZHRProperty calls in PreCalculate.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();
            // Fuel and added-gas settings are registered as single properties and read once as
            // scalars in PreCalculate, so unlike the operating inputs they cannot follow a signal.
            GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());
            GlobalProperties.Add(new DZHR_FuelFlowRateProperty());
            GlobalProperties.Add(new DZHR_SW_k_FuelProperty());
            GlobalProperties.Add(new DZHR_NumAtomsCProperty());
            GlobalProperties.Add(new DZHR_NumAtomsHProperty());
            GlobalProperties.Add(new DZHR_NumAtomsOProperty());
            GlobalProperties.Add(new DZHR_MassAddH2Property());
            GlobalProperties.Add(new DZHR_MassAddCOProperty());
            GlobalProperties.Add(new DZHR_MassAddCO2Property());
            GlobalProperties.Add(new DZHR_MassAddN2Property());
            GlobalProperties.Add(new DZHR_MassAddCH4Property());
            GlobalProperties.Add(new DZHR_LHV_FuelProperty());

            m_bCalcRunForThisCycle = new List<Boolean>();
        }

        /// <summary>
        /// Returns the cumulative heat-release array of one cycle; like the other array getters it
        /// hands out the stored array itself rather than a copy, so callers see the live values,
        /// and it throws once PostCalculate has set m_HR to null.
        /// </summary>
        public float[] GetHR(int iCycNum) { return m_HR[iCycNum]; }
        /// <summary>
        /// The scalar getters return the value calculated for that cycle.
        /// </summary>
        public float getCASOC(int iCycNum) { return m_aCASOC[iCycNum]; }
        /// <summary>
        /// getCASOC and getLMRoHR return crank angles in radians, getMRoHR the peak rate converted
        /// by 180/π, and getHRTOT the largest cumulative heat release; PostCalculate leaves their
        /// arrays in place.
        /// </summary>
        public float getLMRoHR(int iCycNum) { return m_aLMRoHR[iCycNum]; }
        public float getMRoHR(int iCycNum) { return m_aMRoHR[iCycNum]; }
        public float getHRTOT(int iCycNum) { return m_aHRTOT[iCycNum]; }
        /// <summary>
        /// Zone volume and temperature traces: Vu, Vb and Tu of the samples up to nSOC are set by
        /// the single-zone pass and the reset below it, and the two-zone pass writes the samples
        /// from nSOC+1 up to EVO.
        /// </summary>
        public float[] GetVu(int iCycNum) { return m_Vu[iCycNum]; }
        public float[] GetVb(int iCycNum) { return m_Vb[iCycNum]; }
        public float[] GetTu(int iCycNum) { return m_Tu[iCycNum]; }
        public float[] GetTb(int iCycNum) { return m_Tb[iCycNum]; }
        /// <summary>
        /// Whole-charge mole counts are written only at the IVC sample and in the two-zone pass
        /// from nSOC+1 up to EVO; every other sample keeps the zero set in PreCalculate.
        /// </summary>
        public float[] GetN(int iCycNum) { return m_N[iCycNum]; }
        public float[] GetN_N2(int iCycNum) { return m_N_N2[iCycNum]; }
        public float[] GetN_O2(int iCycNum) { return m_N_O2[iCycNum]; }
        public float[] GetN_CO2(int iCycNum) { return m_N_CO2[iCycNum]; }
        public float[] GetN_Ar(int iCycNum) { return m_N_Ar[iCycNum]; }
        public float[] GetN_H2O(int iCycNum) { return m_N_H2O[iCycNum]; }
        public float[] GetN_H2(int iCycNum) { return m_N_H2[iCycNum]; }
        public float[] GetN_CO(int iCycNum) { return m_N_CO[iCycNum]; }
        public float[] GetN_CH4(int iCycNum) { return m_N_CH4[iCycNum]; }
        public float[] GetN_Fuel(int iCycNum) { return m_N_Fuel[iCycNum]; }
        /// <summary>
        /// Burned-zone mole counts are zero at IVC and up to nSOC, and are built up sample by
        /// sample in the two-zone pass.
        /// </summary>
        public float[] GetNb(int iCycNum) { return m_Nb[iCycNum]; }
        public float[] GetNb_N2(int iCycNum) { return m_Nb_N2[iCycNum]; }
        public float[] GetNb_O2(int iCycNum) { return m_Nb_O2[iCycNum]; }
        public float[] GetNb_CO2(int iCycNum) { return m_Nb_CO2[iCycNum]; }
        public float[] GetNb_Ar(int iCycNum) { return m_Nb_Ar[iCycNum]; }
        public float[] GetNb_H2O(int iCycNum) { return m_Nb_H2O[iCycNum]; }
        public float[] GetNb_H2(int iCycNum) { return m_Nb_H2[iCycNum]; }
        public float[] GetNb_CO(int iCycNum) { return m_Nb_CO[iCycNum]; }
        public float[] GetNb_CH4(int iCycNum) { return m_Nb_CH4[iCycNum]; }
        public float[] GetNb_Fuel(int iCycNum) { return m_Nb_Fuel[iCycNum]; }
        /// <summary>
        /// Unburned-zone mole counts are filled by the single-zone pass from IVC up to EVO and
        /// rewritten by the two-zone pass from nSOC+1.
        /// </summary>
        public float[] GetNu(int iCycNum) { return m_Nu[iCycNum]; }
        public float[] GetNu_N2(int iCycNum) { return m_Nu_N2[iCycNum]; }
        public float[] GetNu_O2(int iCycNum) { return m_Nu_O2[iCycNum]; }
        public float[] GetNu_CO2(int iCycNum) { return m_Nu_CO2[iCycNum]; }
        public float[] GetNu_Ar(int iCycNum) { return m_Nu_Ar[iCycNum]; }
        public float[] GetNu_H2O(int iCycNum) { return m_Nu_H2O[iCycNum]; }
        public float[] GetNu_H2(int iCycNum) { return m_Nu_H2[iCycNum]; }
        public float[] GetNu_CO(int iCycNum) { return m_Nu_CO[iCycNum]; }
        public float[] GetNu_CH4(int iCycNum) { return m_Nu_CH4[iCycNum]; }
        public float[] GetNu_Fuel(int iCycNum) { return m_Nu_Fuel[iCycNum]; }
        /// <summary>
        /// ku comes from the single-zone pass before combustion start and the two-zone pass after
        /// it; kb is copied from ku up to nSOC and then computed from the burned-zone composition.
        /// </summary>
        public float[] Getku(int iCycNum) { return m_ku[iCycNum]; }
        public float[] Getkb(int iCycNum) { return m_kb[iCycNum]; }
        /// <summary>
        /// m_RoHR ends each cycle holding the same values as the output trace in base.Data, so this
        /// getter returns the final rate rather than the per-degree intermediate.
        /// </summary>
        public float[] GetHRRoHR(int iCycNum) { return m_RoHR[iCycNum]; }

        /// <summary>
        /// Registers the calculations that must be computed before this one: whatever the base
        /// class adds, then tqca, vol and trtime for this test object, then the RAW trace of every
        /// input configured as a signal. Returns the summed error count of all these registrations.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
                                    CCalculationPropertyCollection globalProperties
                                    , MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                //get the base class's dependencies
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties,
                                                     display, iIndentLevel);
                //find the calc from which we need data
                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties,
                                             display, iIndentLevel);

                iErrorCount += AddDependency(testObj, "vol", calcList, calculations, globalProperties,
                                             display, iIndentLevel);

                iErrorCount += AddDependency(testObj, "trtime", calcList, calculations, globalProperties,
                                             display, iIndentLevel);
                // Signal inputs add a dependency only when their type property is something other
                // than Fixed Value; see AddDZHRPropertyDependency.
                iErrorCount += AddDZHRPropertyDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown: the full exception text is shown through display
                // and counted as one error, so the host sees a nonzero count and the method still
                // returns.
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Calls AddDZHRPropertyDependency for each operating input and sums the error counts it
        /// returns.
        /// </summary>
        protected int AddDZHRPropertyDependencies(CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties
                                    , MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
          
            try
            {
                //are the properties' types Fixed Value
                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHREGR, m_EGRRateProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

               
                    iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHREGR, m_EGRRateProperty, calcList, calculations, globalProperties,
                                                    display, iIndentLevel);


                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRRelativeHumidity, m_RHIntakeProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRIntakePressure, m_PIntakeProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRIntakeTemperature, m_TIntakeProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRIntakeFlowRate, m_VFlowIntakeProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRExhaustTemperature, m_TExhaustProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRExhaustPressure, m_PExhaustProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);

                iErrorCount += AddDZHRPropertyDependency(DZHR_PropertyNames.DZHRAFR, m_AFRProperty, calcList, calculations, globalProperties,
                                               display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Looks up the input's type property by its name plus the type suffix. When it exists and
        /// its text is not exactly Fixed Value (a case-sensitive comparison), the signal name is
        /// read, resolved as a test object alias, and that object's RAW calculation is added as a
        /// dependency. A missing type property or an alias lookup that yields null adds nothing and
        /// counts no error, so the input later falls back to its default value.
        /// </summary>
        protected int AddDZHRPropertyDependency(string strName, CDZHRProperty dzhrProperty, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties
                                , MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                CCalculationProperty property;
                string propertyName;

                propertyName = strName + DZHR_PropertyNames.spType;
                property = GlobalProperties.Find(propertyName);
                if (property != null)
                {
                    if (property.Calculate() != "Fixed Value") //no need to add a dependency if we are using fixed values
                    {
                        propertyName = strName + DZHR_PropertyNames.spSignal;
                        property = GlobalProperties.Find(propertyName);
                        dzhrProperty.Signal = property != null ? property.Calculate() : string.Empty;
                        CTestObject testObjSignal = Configuration.Engine.FindTestObjectAlias(dzhrProperty.Signal);
                        if (testObjSignal != null)
                        {
                            iErrorCount += AddDependency(testObjSignal, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Resolves one input's configuration during PreCalculate. It first sets FixedValue with
        /// the default, so a missing type property keeps the default. Fixed Value reads the value
        /// property; any other type stores the signal name and its RAW calculation among Parents,
        /// then Average Over Range reads start and end angles and converts them to samples, while
        /// every other text becomes a full-cycle average. For signal types FixedValue keeps the
        /// default as fallback. It reads m_tqca, so it must run after PreCalculate has found that
        /// input.
        /// </summary>
        protected void SetDZHRProperty(string strName, ref CDZHRProperty dzhrProperty, float rDefaultValue)
        {
            //this function will fill in the dzhr property data and set the pointers to the data
            //set the defaults first
            dzhrProperty.Type = DZHRPropertyTypes.FixedValue;
            dzhrProperty.FixedValue = rDefaultValue;

            CCalculationProperty property;
            string name = strName + DZHR_PropertyNames.spType;
            property = GlobalProperties.Find(name);
            if (property != null)
            {
                string propertyType = property.Calculate();
                if (propertyType == "Fixed Value")
                {
                    dzhrProperty.Type = DZHRPropertyTypes.FixedValue;
                    name = strName + DZHR_PropertyNames.spValue;
                    property = GlobalProperties.Find(name);
                    // float.Parse throws on text that is not a number; the exception reaches the
                    // catch in PreCalculate, which counts one error and skips the rest of the
                    // setup.
                    dzhrProperty.FixedValue = property != null ? float.Parse(property.Calculate()) : rDefaultValue;
                }
                else //its expected to be a signal
                {
                    //store the signal name in the signal
                    name = strName + DZHR_PropertyNames.spSignal;
                    property = GlobalProperties.Find(name);
                    dzhrProperty.Signal = property != null ? property.Calculate() : string.Empty;

                    //find the signal calc and store in the property
                    CCalculation signalCalc = null;
                    CTestObject testObjSignal = Configuration.Engine.FindTestObjectAlias(dzhrProperty.Signal);
                    if (testObjSignal != null)
                    {
                        // If the RAW calculation of the signal was not added as a parent, the
                        // lookup yields null, SignalCalc stays null and SetDZHRPropertyValue uses
                        // the default for every cycle.
                        signalCalc = Parents.Find("RAW", testObjSignal);
                    }
                    dzhrProperty.SignalCalc = signalCalc;

                    if (propertyType == "Average Over Range")
                    {
                        dzhrProperty.Type = DZHRPropertyTypes.AverageRange;
                        name = strName + DZHR_PropertyNames.spRangeStart;
                        property = GlobalProperties.Find(name);
                        // A range whose angle properties are not registered averages from -180 to
                        // 0 degrees.
                        dzhrProperty.RangeStart = property != null ? float.Parse(property.Calculate()) : -180f;
                        name = strName + DZHR_PropertyNames.spRangeEnd;
                        property = GlobalProperties.Find(name);
                        dzhrProperty.RangeEnd = property != null ? float.Parse(property.Calculate()) : 0f;

                        // Angles are mapped to samples on cycle 0 of the crank-angle trace, and
                        // that same index pair is used for every cycle.
                        float[] ca = m_tqca.Data[0];
                        dzhrProperty.StartIndex = this.GetIndexOfCA((float)dzhrProperty.RangeStart, ca);
                        dzhrProperty.EndIndex = this.GetIndexOfCA((float)dzhrProperty.RangeEnd, ca);
                    }
                    else //must be AverageFullCycle
                    {
                        dzhrProperty.Type = DZHRPropertyTypes.AverageFullCycle;
                        // -9999 marks that no range applies; full-cycle averaging uses the whole
                        // signal array instead of StartIndex and EndIndex.
                        dzhrProperty.RangeStart = -9999f;
                        dzhrProperty.RangeEnd = -9999f;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once before the cycles. Resolves the four input calculations and stops with one
        /// error and CancelProcessing at the first one missing; then loads the JANAF tables, sizes
        /// the output like the pressure trace, builds m_dV, reads the fuel and added-gas properties
        /// with their defaults, resolves the eight operating inputs, maps valve events to samples
        /// and allocates every per-cycle array. Any exception stops the remaining setup and counts
        /// one error.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                //find the raw_pressure calc for this test object
                m_presTrace = Parents.Find("RAW", testObj);

                // RAW is looked up for this same test object; without the pressure trace nothing
                // else can be sized, so processing is cancelled at once.
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }
                m_vol = Parents.Find("vol", testObj);
                if (m_vol == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }
                m_trtime = Parents.Find("trtime", testObj);
                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                //Polynomic functions for average specific heats
                m_JANAF_N2_T1 = new float[] { -3.233209E-18F, +2.067891E-14F, -4.854106E-11F, 4.806515E-08F, -1.452331E-05F, 0.001126427F, 29.12201F };    //300K<Tu<2000K
                m_JANAF_O2_T1 = new float[] { 1.408927E-18F, -1.312562E-14F, 4.736367E-11F, -8.282532E-08F, 6.925713E-05F, -0.01748667F, 30.30465F };      //300K<Tu<2000K
                m_JANAF_Ar_T1 = new float[] { 0, 0, 0, 0, 0, 0, 20.786F };                                                                                  //300K<Tu<2000K
                m_JANAF_CO2_T1 = new float[] { 3.874532E-18F, -2.948335E-14F, 8.507078E-11F, -1.102146E-07F, 4.562387E-05F, 0.03442091F, 25.09653F };	    //300K<Tu<2000K
                m_JANAF_H2O_T1 = new float[] { 2.236919E-19F, -2.142673E-15F, 9.500602E-12F, -2.435217E-08F, 3.30163E-05F, -0.008861144F, 33.90096F };       //300K<Tu<2000K
                m_JANAF_H2_T1 = new float[] { -4.442484E-18F, 3.361951E-14F, -1.016447E-10F, 1.545212E-07F, -0.0001205349F, 0.04636784F, 22.31018F };        //300K<Tu<2000K
                m_JANAF_CO_T1 = new float[] { -7.583417E-19F, 4.513991E-15F, -7.452909E-12F, -2.835885E-09F, 1.627602E-05F, -0.006235243F, 29.63495F };      //300K<Tu<2000K
                m_JANAF_CH4_T1 = new float[] { 1.409919E-17F, -1.079557E-13F, 3.336684E-10F, -5.256265E-07F, 0.0004190037F, -0.1016659F, 40.31293F };       //300K<Tu<2000K
                m_JANAF_Fuel_T1 = new float[] { 0, 0, 0, 0, 0, 0.4112F, 46.6082F };                	                                                            //300K<Tu<2000K

                m_JANAF_N2_T2 = new float[] { -3.961182E-22F, 1.316826E-17F, -1.755487E-13F, 1.235665E-09F, -4.952742E-06F, 0.01123866F, 25.8346F };        //2000K<Tu<6000K
                m_JANAF_O2_T2 = new float[] { -1.952565E-22F, -6.162775E-19F, 8.08122E-14F, -8.329886E-10F, 3.209982E-06F, -0.003096312F, 36.50069F };	    //2000K<Tu<6000K
                m_JANAF_Ar_T2 = new float[] { 0, 0, 0, 0, 0, 0, 20.786F };                                                                                  //2000K<Tu<6000K
                m_JANAF_CO2_T2 = new float[] { -7.677718E-21F, 1.938364E-16F, -2.011347E-12F, 1.103543E-08F, -3.404242E-05F, 0.05747164F, 19.64545F };      //2000K<Tu<6000K
                m_JANAF_H2O_T2 = new float[] { -6.378044E-21F, 1.654328E-16F, -1.774902E-12F, 1.021218E-08F, -3.400144E-05F, 0.06532858F, -1.739081F };     //2000K<Tu<6000K
                m_JANAF_H2_T2 = new float[] { 1.161378E-21F, -2.475263E-17F, 1.802691E-13F, -4.091055E-10F, -1.137519E-06F, 0.009002834F, 21.92844F };	    //2000K<Tu<6000K
                m_JANAF_CO_T2 = new float[] { -5.431358E-22F, 1.580287E-17F, -1.922712E-13F, 1.263853E-09F, -4.799527E-06F, 0.01046684F, 27.01786F };      //2000K<Tu<6000K
                m_JANAF_CH4_T2 = new float[] { -5.158163E-21F, 1.459902E-16F, -1.736355E-12F, 1.121318E-08F, -4.214991E-05F, 0.09016541F, 16.41751F };      //2000K<Tu<6000K
                m_JANAF_Fuel_T2 = new float[] { 0, 0, 0, 0, 0, 0.4112F, 46.6082F };                               //2000K<Tu<6000K

                //define arrays
                base.SetDataSize(m_presTrace);

                // N_Trace comes from pressure cycle 0; every later loop assumes that each cycle of
                // pressure and time, and the volume and angle traces, have at least that many
                // samples.
                N_Trace = m_presTrace.Data[0].Length;

                // Divides the intake flow among cylinders in Calculate, where a zero count is
                // reported as an error and gives zero intake volume.
                m_NumCylinders = Configuration.Engine.Cylinders.Count;

                //Prepare some constant values

                m_SW_k_Fuel = 0;
                m_k_Fuel = 0.0F;
                // For example 720 samples give 1 degree per sample and 3600 samples give 0.2.
                m_EncRes = 720.0F / N_Trace;   //crank encoder resolution


                // m_dV[j] = V[j] − V[j−1] on vol cycle 0; for example volumes 100 and 103 at
                // consecutive samples give m_dV = 3 at the second. The first entry is zero because
                // there is no earlier sample.
                m_dV = new float[N_Trace];
                m_dV[0] = 0.0f;
                for (int jjj = 1; jjj < N_Trace; jjj++)
                {
                    m_dV[jjj] = m_vol.Data[0][jjj] - m_vol.Data[0][jjj - 1];
                }
            
                // Any text other than the three recognised options leaves the switch at 0, which
                // treats fuel as absent from the mixture heat capacity.
                m_SW_k_Fuel = 0;
                CCalculationProperty property;
                property = GlobalProperties.Find((new DZHR_SW_k_FuelProperty()).Name);
                if (property != null)
                {
                    if (property.Calculate().CompareTo("Ignore") == 0) m_SW_k_Fuel = 0;
                    if (property.Calculate().CompareTo("Fixed Value") == 0) m_SW_k_Fuel = 1;
                    if (property.Calculate().CompareTo("Iso-octane") == 0) m_SW_k_Fuel = 2;
                }
                // Each scalar below starts at its default and is replaced only when the property
                // is registered; defaults describe a fuel of 8 C, 18 H and 0 O atoms per molecule
                // with no added gases.
                m_X_C = 8F;
                property = GlobalProperties.Find((new DZHR_NumAtomsCProperty()).Name);
                if (property != null)
                {
                    m_X_C = float.Parse(property.Calculate());
                }

                m_X_H = 18F;
                property = GlobalProperties.Find((new DZHR_NumAtomsHProperty()).Name);
                if (property != null)
                {
                    m_X_H = float.Parse(property.Calculate());
                }

                m_X_O = 0F;
                property = GlobalProperties.Find((new DZHR_NumAtomsOProperty()).Name);
                if (property != null)
                {
                    m_X_O = float.Parse(property.Calculate());
                }

                m_G_H2_Add = 0F;
                property = GlobalProperties.Find((new DZHR_MassAddH2Property()).Name);
                if (property != null)
                {
                    m_G_H2_Add = float.Parse(property.Calculate());
                }

                m_G_CO_Add = 0F;
                property = GlobalProperties.Find((new DZHR_MassAddCOProperty()).Name);
                if (property != null)
                {
                    m_G_CO_Add = float.Parse(property.Calculate());
                }

                m_G_CO2_Add = 0F;
                property = GlobalProperties.Find((new DZHR_MassAddCO2Property()).Name);
                if (property != null)
                {
                    m_G_CO2_Add = float.Parse(property.Calculate());
                }

                m_G_N2_Add = 0F;
                property = GlobalProperties.Find((new DZHR_MassAddN2Property()).Name);
                if (property != null)
                {
                    m_G_N2_Add = float.Parse(property.Calculate());
                }

                m_G_CH4_Add = 0F;
                property = GlobalProperties.Find((new DZHR_MassAddCH4Property()).Name);
                if (property != null)
                {
                    m_G_CH4_Add = float.Parse(property.Calculate());
                }

                // A default heating value of 4.4e7 per unit mass; Calculate multiplies it by
                // m_Mol_Fuel in kg/mol to get a per-mole figure.
                m_LHV_Fuel = 4.4e7f;
                property = GlobalProperties.Find((new DZHR_LHV_FuelProperty()).Name);
                if (property != null)
                {
                    m_LHV_Fuel = float.Parse(property.Calculate());
                }

                // m_k_Fuel only matters when m_SW_k_Fuel is 1; a value of exactly 1 is reported as
                // an error in Calculate because k/(k−1) would divide by zero.
                m_k_Fuel = 0F;
                property = GlobalProperties.Find((new DZHR_HeatRatioFuelProperty()).Name);
                if (property != null)
                {
                    m_k_Fuel = float.Parse(property.Calculate());
                }

                m_MFlow_Inj_DI = 0;
                m_FuelFlowRate = 0.001f;
                property = GlobalProperties.Find((new DZHR_FuelFlowRateProperty()).Name);
                if (property != null)
                {
                    m_FuelFlowRate = float.Parse(property.Calculate());
                }

                //Read the DZHR dialog calc values
                //set Normal Plots calc values
                SetDZHRProperty(DZHR_PropertyNames.DZHREGR, ref m_EGRRateProperty, m_Prop_EGRRate);
                // These calls must run after m_tqca is found, since range inputs convert their
                // angles on the tqca trace; each call starts from the listed default.
                SetDZHRProperty(DZHR_PropertyNames.DZHRRelativeHumidity, ref m_RHIntakeProperty, m_Prop_RH);
                SetDZHRProperty(DZHR_PropertyNames.DZHRIntakePressure, ref m_PIntakeProperty, m_Prop_P_Intake);
                SetDZHRProperty(DZHR_PropertyNames.DZHRIntakeTemperature, ref m_TIntakeProperty, m_Prop_T_Intake);
                SetDZHRProperty(DZHR_PropertyNames.DZHRIntakeFlowRate, ref m_VFlowIntakeProperty, m_Prop_VFlow_Intake);
                SetDZHRProperty(DZHR_PropertyNames.DZHRExhaustTemperature, ref m_TExhaustProperty, m_Prop_T_Exhaust);
                SetDZHRProperty(DZHR_PropertyNames.DZHRExhaustPressure, ref m_PExhaustProperty, m_Prop_P_Exhaust);
                SetDZHRProperty(DZHR_PropertyNames.DZHRAFR, ref m_AFRProperty, m_Prop_AFR);

                // Injection flags, one per sample and shared by all cycles; the allocation loop
                // below sets each one to zero.
                m_Inj_DI = new float[N_Trace];

                //cycle number
                iNumCycs = m_presTrace.Data.Length;

                //Calculate parameters to be used later
                m_Mol_Fuel = (12.0107F * m_X_C + 1.00794F * m_X_H + 15.9994F * m_X_O) * .001F;

                // The test object must be a CCylinder, otherwise the cast throws and the catch
                // counts one error. m_Mol_Fuel just above is in kg/mol: with the default atom
                // counts it is (12.0107·8 + 1.00794·18)·0.001 ≈ 0.1142.
                CCylinder cyl = (CCylinder)testObj;
                float IVC = cyl.IntakeValveClose;
                float EVO = cyl.ExhaustValveOpen;
                float EVC = cyl.ExhaustValveClose;

                float[] ca = m_tqca.Data[0];
                // Valve angles are mapped to sample indices on cycle 0 of tqca; these indices
                // bound both heat-release passes and the trapped-gas volume.
                m_Idx_IVC = this.GetIndexOfCA(IVC, ca);
                m_Idx_EVO = this.GetIndexOfCA(EVO, ca);
                m_Idx_EVC = this.GetIndexOfCA(EVC, ca);

                // Outer arrays have one slot per cycle; the loop below gives each slot an
                // N_Trace-long inner array.
                m_Vu = new float[iNumCycs][];
                m_Vb = new float[iNumCycs][];
                m_Tu = new float[iNumCycs][];
                m_Tb = new float[iNumCycs][];
                m_N = new float[iNumCycs][];
                m_N_N2 = new float[iNumCycs][];
                m_N_O2 = new float[iNumCycs][];
                m_N_CO2 = new float[iNumCycs][];
                m_N_Ar = new float[iNumCycs][];
                m_N_H2O = new float[iNumCycs][];
                m_N_H2 = new float[iNumCycs][];
                m_N_CO = new float[iNumCycs][];
                m_N_CH4 = new float[iNumCycs][];
                m_N_Fuel = new float[iNumCycs][];
                m_Nb = new float[iNumCycs][];
                m_Nb_N2 = new float[iNumCycs][];
                m_Nb_O2 = new float[iNumCycs][];
                m_Nb_CO2 = new float[iNumCycs][];
                m_Nb_Ar = new float[iNumCycs][];
                m_Nb_H2O = new float[iNumCycs][];
                m_Nb_H2 = new float[iNumCycs][];
                m_Nb_CO = new float[iNumCycs][];
                m_Nb_CH4 = new float[iNumCycs][];
                m_Nb_Fuel = new float[iNumCycs][];
                m_Nu = new float[iNumCycs][];
                m_Nu_N2 = new float[iNumCycs][];
                m_Nu_O2 = new float[iNumCycs][];
                m_Nu_CO2 = new float[iNumCycs][];
                m_Nu_Ar = new float[iNumCycs][];
                m_Nu_H2O = new float[iNumCycs][];
                m_Nu_H2 = new float[iNumCycs][];
                m_Nu_CO = new float[iNumCycs][];
                m_Nu_CH4 = new float[iNumCycs][];
                m_Nu_Fuel = new float[iNumCycs][];
                m_ku = new float[iNumCycs][];
                m_kb = new float[iNumCycs][];

                m_dQ = new float[iNumCycs][];
                m_HR = new float[iNumCycs][];
                m_RoHR = new float[iNumCycs][];
                // One scalar per cycle for the get* scalar getters; PostCalculate does not clear
                // these.
                m_aCASOC = new float[iNumCycs];
                m_aLMRoHR = new float[iNumCycs];
                m_aMRoHR = new float[iNumCycs];
                m_aHRTOT = new float[iNumCycs];

                for (int cycleNum = 0; cycleNum < iNumCycs; cycleNum++)
                {
                    m_Vu[cycleNum] = new float[N_Trace];
                    m_Vb[cycleNum] = new float[N_Trace];
                    m_Tu[cycleNum] = new float[N_Trace];
                    m_Tb[cycleNum] = new float[N_Trace];
                    m_N[cycleNum] = new float[N_Trace];
                    m_N_N2[cycleNum] = new float[N_Trace];
                    m_N_O2[cycleNum] = new float[N_Trace];
                    m_N_CO2[cycleNum] = new float[N_Trace];
                    m_N_Ar[cycleNum] = new float[N_Trace];
                    m_N_H2O[cycleNum] = new float[N_Trace];
                    m_N_H2[cycleNum] = new float[N_Trace];
                    m_N_CO[cycleNum] = new float[N_Trace];
                    m_N_CH4[cycleNum] = new float[N_Trace];
                    m_N_Fuel[cycleNum] = new float[N_Trace];
                    m_Nb[cycleNum] = new float[N_Trace];
                    m_Nb_N2[cycleNum] = new float[N_Trace];
                    m_Nb_O2[cycleNum] = new float[N_Trace];
                    m_Nb_CO2[cycleNum] = new float[N_Trace];
                    m_Nb_Ar[cycleNum] = new float[N_Trace];
                    m_Nb_H2O[cycleNum] = new float[N_Trace];
                    m_Nb_H2[cycleNum] = new float[N_Trace];
                    m_Nb_CO[cycleNum] = new float[N_Trace];
                    m_Nb_CH4[cycleNum] = new float[N_Trace];
                    m_Nb_Fuel[cycleNum] = new float[N_Trace];
                    m_Nu[cycleNum] = new float[N_Trace];
                    m_Nu_N2[cycleNum] = new float[N_Trace];
                    m_Nu_O2[cycleNum] = new float[N_Trace];
                    m_Nu_CO2[cycleNum] = new float[N_Trace];
                    m_Nu_Ar[cycleNum] = new float[N_Trace];
                    m_Nu_H2O[cycleNum] = new float[N_Trace];
                    m_Nu_H2[cycleNum] = new float[N_Trace];
                    m_Nu_CO[cycleNum] = new float[N_Trace];
                    m_Nu_CH4[cycleNum] = new float[N_Trace];
                    m_Nu_Fuel[cycleNum] = new float[N_Trace];
                    m_ku[cycleNum] = new float[N_Trace];
                    m_kb[cycleNum] = new float[N_Trace];

                    m_dQ[cycleNum] = new float[N_Trace];
                    m_HR[cycleNum] = new float[N_Trace];
                    m_RoHR[cycleNum] = new float[N_Trace];

                    // Every per-sample value starts at zero, so samples Calculate never writes,
                    // such as heat released outside the two passes, read as zero through the
                    // getters.
                    for (int ii = 0; ii < N_Trace; ii++)
                    {
                        m_Inj_DI[ii] = 0f;
                        m_Vu[cycleNum][ii] = 0f;
                        m_Vb[cycleNum][ii] = 0f;
                        m_Tu[cycleNum][ii] = 0f;
                        m_Tb[cycleNum][ii] = 0f;
                        m_N[cycleNum][ii] = 0f;
                        m_N_N2[cycleNum][ii] = 0f;
                        m_N_O2[cycleNum][ii] = 0f;
                        m_N_CO2[cycleNum][ii] = 0f;
                        m_N_Ar[cycleNum][ii] = 0f;
                        m_N_H2O[cycleNum][ii] = 0f;
                        m_N_H2[cycleNum][ii] = 0f;
                        m_N_CO[cycleNum][ii] = 0f;
                        m_N_CH4[cycleNum][ii] = 0f;
                        m_N_Fuel[cycleNum][ii] = 0f;
                        m_Nb[cycleNum][ii] = 0f;
                        m_Nb_N2[cycleNum][ii] = 0f;
                        m_Nb_O2[cycleNum][ii] = 0f;
                        m_Nb_CO2[cycleNum][ii] = 0f;
                        m_Nb_Ar[cycleNum][ii] = 0f;
                        m_Nb_H2O[cycleNum][ii] = 0f;
                        m_Nb_H2[cycleNum][ii] = 0f;
                        m_Nb_CO[cycleNum][ii] = 0f;
                        m_Nb_CH4[cycleNum][ii] = 0f;
                        m_Nb_Fuel[cycleNum][ii] = 0f;
                        m_Nu[cycleNum][ii] = 0f;
                        m_Nu_N2[cycleNum][ii] = 0f;
                        m_Nu_O2[cycleNum][ii] = 0f;
                        m_Nu_CO2[cycleNum][ii] = 0f;
                        m_Nu_Ar[cycleNum][ii] = 0f;
                        m_Nu_H2O[cycleNum][ii] = 0f;
                        m_Nu_H2[cycleNum][ii] = 0f;
                        m_Nu_CO[cycleNum][ii] = 0f;
                        m_Nu_CH4[cycleNum][ii] = 0f;
                        m_Nu_Fuel[cycleNum][ii] = 0f;
                        m_ku[cycleNum][ii] = 0f;
                        m_kb[cycleNum][ii] = 0f;

                        m_dQ[cycleNum][ii] = 0f;
                        m_HR[cycleNum][ii] = 0f;
                        m_RoHR[cycleNum][ii] = 0f;

                    }
                }
                // When logging is on for this calculation it is switched on for tqca, vol and
                // trtime as well; the pressure calculation is left as it is.
                if (Log == true)
                {
                    m_tqca.Log = true;
                    m_vol.Log = true;
                    m_trtime.Log = true;
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Averages DZHRPropertyData from StartIndex to EndIndex inclusive, skipping indices
        /// outside the array. dPropertyValue is written only when at least one sample was used, so
        /// an empty array, a range wholly outside the array or a start after the end keeps the
        /// caller's value. Example: length 3 and range −2 to 1 average samples 0 and 1, so values 4
        /// and 6 give 5.
        /// </summary>
        protected void CalcDZHRSignalAverage(float[] DZHRPropertyData, int StartIndex, int EndIndex, ref float dPropertyValue)
        {
            float sAverage = 0f;
            int ii;
            int iCountAvg = 0;
            int iArrayLength = DZHRPropertyData.Length;

            if (iArrayLength > 0)
            {
                for (ii = StartIndex; ii <= EndIndex; ii++)
                {
                    if (ii >= 0 && ii < iArrayLength)
                    {
                        sAverage = sAverage + DZHRPropertyData[ii];
                        iCountAvg++;
                    }
                }
                if (iCountAvg > 0)
                {
                    sAverage = sAverage / iCountAvg;
                    dPropertyValue = sAverage;
                }
            }
        }

        //sets the DZHR value depending on the properties type
        protected void SetDZHRPropertyValue(CDZHRProperty dzhrProperty, int iCurrentCycle, ref float dPropertyValue, MessageDisplayer2 display, int iIndentLevel)
        {
            //if it's a fixed value use it directly
            if (dzhrProperty.Type == DZHRPropertyTypes.FixedValue)
            {
                // Fixed inputs ignore the cycle number and never touch a signal.
                dPropertyValue = (float)dzhrProperty.FixedValue;
                return;
            }
            else //must be a signal
            {   //use the fixed value if we find no signal
                // For signal types FixedValue still holds the default stored first by
                // SetDZHRProperty, so a missing signal calculation, or an average with no usable
                // samples, leaves the default. The signal's data is indexed by the same cycle
                // number, so it needs at least as many cycles as the pressure trace.
                dPropertyValue = (float)dzhrProperty.FixedValue;
                //make sure we have a signal calc
                if (dzhrProperty.SignalCalc != null)
                {
                    if (dzhrProperty.Type == DZHRPropertyTypes.AverageRange)
                    {
                        CalcDZHRSignalAverage(dzhrProperty.SignalCalc.Data[iCurrentCycle], dzhrProperty.StartIndex,
                                                dzhrProperty.EndIndex, ref dPropertyValue);
                    }
                    else //must be the whole cycle
                    {
                        // Full-cycle mode averages every sample of the signal's cycle, whatever
                        // its length.
                        int iArrayLength = dzhrProperty.SignalCalc.Data[iCurrentCycle].Length;
                        CalcDZHRSignalAverage(dzhrProperty.SignalCalc.Data[iCurrentCycle], 0, iArrayLength - 1, ref dPropertyValue);
                    }
                }
            }
        }

        //sets the DZHR values depending on the properties type
        protected void SetDZHRPropertyValues(int iCurrentCycle, MessageDisplayer2 display, int iIndentLevel)
        {
            // Called at the start of each Calculate call, before the repeat-cycle check, so the
            // eight operating fields hold the values of the cycle last requested even when the
            // heat release is not recomputed.
            SetDZHRPropertyValue(m_EGRRateProperty, iCurrentCycle, ref EGRRate, display, iIndentLevel);
            SetDZHRPropertyValue(m_RHIntakeProperty, iCurrentCycle, ref RH_Intake, display, iIndentLevel);
            SetDZHRPropertyValue(m_PIntakeProperty, iCurrentCycle, ref P_Intake, display, iIndentLevel);
            SetDZHRPropertyValue(m_TIntakeProperty, iCurrentCycle, ref T_Intake, display, iIndentLevel);
            SetDZHRPropertyValue(m_VFlowIntakeProperty, iCurrentCycle, ref VFlow_Intake, display, iIndentLevel);
            SetDZHRPropertyValue(m_TExhaustProperty, iCurrentCycle, ref T_Exhaust, display, iIndentLevel);
            SetDZHRPropertyValue(m_PExhaustProperty, iCurrentCycle, ref P_Exhaust, display, iIndentLevel);
            SetDZHRPropertyValue(m_AFRProperty, iCurrentCycle, ref AFR, display, iIndentLevel);
        }

        /// <summary>
        /// Computes one cycle: smooths pressure, estimates the trapped charge and its species at
        /// IVC, runs a single-zone pass to find combustion start (nSOC) and end (nEOC), then a
        /// two-zone pass from nSOC+1 up to EVO, and derives the cumulative heat, peak rate, its
        /// angle, combustion start angle and total heat before writing the rate into base.Data.
        /// Failed checks are shown and counted while the cycle continues with zero or earlier
        /// values; an exception stops the cycle and counts one error.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // Universal gas constant in J/(mol·K), used in every ideal-gas step P·V = N·R·T
                // below.
                const float GasConstant = 8.31446f;

                //set the values for the DZHR signals we just recently updated the properties in init
                SetDZHRPropertyValues(iCurrentCycle, display, iIndentLevel);

                //if we already ran for this cycle return;
                if (m_bCalcRunForThisCycle.Count > iCurrentCycle)
                {
                    // A cycle already computed returns no errors and leaves its stored results as
                    // they are.
                    return 0;
                }
                else
                {
                    // Insert at iCurrentCycle succeeds only when the index equals Count, so cycles
                    // must arrive as 0, 1, 2 …; a gap makes List.Insert throw and the catch counts
                    // one error.
                    m_bCalcRunForThisCycle.Insert(iCurrentCycle, true);
                }

                //smoothed pressure trace
                float[] SPresTr = new float[N_Trace];

                // Pressure is smoothed by a centred 5-point average, a 3-point average one sample
                // in from each end and the raw value at each end; for example raw 10, 12, 14, 16,
                // 18 give 14 at the middle sample. The edge formulas need at least three samples.
                SPresTr[0] = m_presTrace.Data[iCurrentCycle][0];
                SPresTr[1] = (m_presTrace.Data[iCurrentCycle][0] + m_presTrace.Data[iCurrentCycle][1] + m_presTrace.Data[iCurrentCycle][2]) / 3F;

                for (int ii = 2; ii < N_Trace - 2; ii++)
                {
                    SPresTr[ii] = (m_presTrace.Data[iCurrentCycle][ii - 2] + m_presTrace.Data[iCurrentCycle][ii - 1] + m_presTrace.Data[iCurrentCycle][ii] + m_presTrace.Data[iCurrentCycle][ii + 1] + m_presTrace.Data[iCurrentCycle][ii + 2]) / 5F;
                }

                SPresTr[N_Trace - 2] = (m_presTrace.Data[iCurrentCycle][N_Trace - 3] + m_presTrace.Data[iCurrentCycle][N_Trace - 2] + m_presTrace.Data[iCurrentCycle][N_Trace - 1]) / 3F;
                SPresTr[N_Trace - 1] = m_presTrace.Data[iCurrentCycle][N_Trace - 1];

                //rate of pressure rise
                float[] dPdt = new float[N_Trace];
                // dPdt is the pressure change per sample step, not per unit time; the heat-release
                // equations pair it with the per-step m_dV and dk, so all three share the same
                // step.
                dPdt[0] = 0.0f;
                for (int ii = 1; ii < N_Trace; ii++)
                {
                    dPdt[ii] = SPresTr[ii] - SPresTr[ii - 1];
                }

                float VolRatio;
                if ((N_Trace - 1) != 0 && m_NumCylinders != 0)
                {
                    // Intake volume per cylinder per cycle: flow rate times the time span of the
                    // cycle's trtime trace, scaled by N/(N−1) because the first and last samples
                    // are one step short of N steps apart, then divided among the cylinders.
                    // Example: 0.008 · 0.1 · 720/719 / 4 ≈ 0.0002003.
                    VolRatio = VFlow_Intake * (m_trtime.Data[iCurrentCycle][N_Trace - 1] - m_trtime.Data[iCurrentCycle][0]) * (N_Trace) / (N_Trace - 1) / m_NumCylinders;
                }
                else
                {
                    VolRatio = 0.0f;
                    display("*** ERROR ***   (N_Trace-1) = 0 or NumCylinders = 0", iIndentLevel);
                    iErrorCount++;
                }
                //calculate intake molar amount of the whole cylinder
                float N_Intake_Moles;

                if (GasConstant * T_Intake != 0f)
                {
                    // Ideal-gas moles of intake gas, P·V/(R·T); with 101325, 0.0002003 and 300 K
                    // this is 101325 · 0.0002003 / (8.31446 · 300) ≈ 0.00814.
                    N_Intake_Moles = P_Intake * VolRatio / (GasConstant * T_Intake);
                }
                else
                {
                    N_Intake_Moles = 0.0f;
                    display("*** ERROR ***   T_Intake = 0", iIndentLevel);
                    iErrorCount++;
                }
                //calculate humid air molar amount
                float H2O_Intake_Moles;
                // Guards the two divisors of the humidity formula, which fail only for a
                // temperature of 0 or exactly 35.85.
                if ((T_Intake - 35.85) != 0 && T_Intake != 0)
                {
                    // Water moles: the saturation expression 6.1078·10^(7.5(T−273.15)/(T−35.85))
                    // is scaled by RH/100 and by 217/T, multiplied by 0.001 and divided by
                    // 0.0180153 (water in kg/mol), then by the intake volume. At 300 K and 20 %:
                    // exponent ≈ 0.762, saturation term ≈ 35.3, and
                    // 35.3·217·0.2/300·0.001/0.0180153 ≈ 0.284 mol per unit volume.
                    H2O_Intake_Moles = (float)(RH_Intake / 100f * 217f * 6.1078 * System.Math.Pow(10.0, 7.5 * (T_Intake - 273.15) / (T_Intake - 35.85)) / T_Intake * .001 / .01801530085504055 * VolRatio);
                }
                else
                {
                    H2O_Intake_Moles = 0.0f;
                    display("*** ERROR ***   (T_Intake-35.85) = 0 or T_Intake = 0", iIndentLevel);
                    iErrorCount++;
                }
                // Dry air is what remains after the water; it then splits into fixed mole
                // fractions of N2, O2, Ar and CO2 that add up to 0.99998.
                float air_Intake_Moles = N_Intake_Moles - H2O_Intake_Moles;

                //calculate intake species molar amounts
                float N2_Intake_Moles = air_Intake_Moles * 0.78084F;
                float O2_Intake_Moles = air_Intake_Moles * 0.20948F;
                float Ar_Intake_Moles = air_Intake_Moles * 0.00934F;
                float CO2_Intake_Moles = air_Intake_Moles * 0.00032F;

                float Fuel_Intake_Moles;
                if (AFR != 0 && m_Mol_Fuel != 0)
                {
                    // AFR is a mass ratio: dry-air moles times 0.028966 (air in kg/mol) give the
                    // air mass, dividing by AFR gives fuel mass and dividing by m_Mol_Fuel gives
                    // fuel moles. Example: 0.008 mol air, AFR 14.6 and 0.1142 kg/mol give
                    // 0.008·0.028966/14.6/0.1142 ≈ 0.000139 mol.
                    Fuel_Intake_Moles = air_Intake_Moles * 0.028966F / AFR / m_Mol_Fuel;
                }
                else
                {
                    Fuel_Intake_Moles = 0.0f;
                    display("*** ERROR ***  AFR = 0 or Mol_Fuel = 0", iIndentLevel);
                    iErrorCount++;
                }
                //calculate their respective additional molar amounts during the usable period of residual gases
                float N2_Add_Moles = m_G_N2_Add / .028014F;
                float CO2_Add_Moles = m_G_CO2_Add / .044010002F;
                float H2_Add_Moles = m_G_H2_Add / .0020158803F;
                float CO_Add_Moles = m_G_CO_Add / .028010001F;
                float CH4_Add_Moles = m_G_CH4_Add / .016042F;

                // Fuel_Add_Moles totals the added gases, inert N2 and CO2 included, plus the
                // intake fuel; it is used only in the total charge at IVC.
                float Fuel_Add_Moles = N2_Add_Moles + CO2_Add_Moles + H2_Add_Moles + CO_Add_Moles + CH4_Add_Moles + Fuel_Intake_Moles;

                //calculate residual molar amount
                float Exh_Resid_Moles;

                if (100.0F - EGRRate != 0)
                {
                    // EGRRate is the residual share of the total charge in percent: residual =
                    // EGR·N/(100 − EGR), so 10 % gives N/9 and residual/(N + residual) = 10 %.
                    Exh_Resid_Moles = EGRRate * N_Intake_Moles / (100.0F - EGRRate);
                }
                else
                {
                    Exh_Resid_Moles = 0.0f;
                    display("*** ERROR ***  (100 - EGRRate) = 0", iIndentLevel);
                    iErrorCount++;
                }

                //calculate resisual gas individual molar amounts, as the remainder from the intake charge
                float N2_Resid_Moles = N2_Intake_Moles + N2_Add_Moles;
                float O2_Resid_Moles = O2_Intake_Moles;
                float Ar_Resid_Moles = Ar_Intake_Moles;
                float C02_Resid_Moles = CO2_Add_Moles + CO2_Intake_Moles;
                float H2O_Resid_Moles = H2O_Intake_Moles;
                float H2_Resid_Moles = H2_Add_Moles;
                float CO_Resid_Moles = CO_Add_Moles;
                float CH4_Resid_Moles = CH4_Add_Moles;
                float Fuel_Resid_Moles = Fuel_Intake_Moles;

                //calculate the number of moles to oxidize the spare fuel with the spare O2.  Checc if O2 available is the limiting factor
                //First, calculate the amount of species for complete oxidation and the amount of available O2
                float N_Fuel_Add = 0;
                // Fuel injected over the cycle at the flagged samples, using the centred time step
                // (t[ii+1] − t[ii−1])/2; the loop stops short of both ends so that both neighbours
                // exist.
                for (int ii = 2; ii < N_Trace - 1; ii++)
                {
                    if (m_Inj_DI[ii] >= 0.5f)
                        N_Fuel_Add = N_Fuel_Add + m_MFlow_Inj_DI * (m_trtime.Data[iCurrentCycle][ii + 1] - m_trtime.Data[iCurrentCycle][ii - 1]) / 2F / m_Mol_Fuel;
                }

                float N_Fuel_Spare = Fuel_Resid_Moles + N_Fuel_Add;

                // O2 needed for complete oxidation: C + H/4 − O/2 per fuel molecule, 1/2 per H2
                // and per CO, and 2 per CH4; for C8H18 that is 12.5 mol O2 per mol of fuel.
                float N_O2_Required = N_Fuel_Spare * (m_X_C + m_X_H / 4F - m_X_O / 2F) + H2_Resid_Moles / 2F + CO_Resid_Moles / 2F + CH4_Resid_Moles * 2F;

                //if we have stoichiometric or net lean mixtures, all the residual fuel is burned. The same applies when we have
                //stoichiometric and net rich mixtures, where we have post-combustion as the exhaust valve opens

                //Second, calculate the amounts of species burned by this reaction
                float N_O2_Burned;
                float N_H2_Burned;
                float N_CO_Burned;
                float N_CH4_Burned;
                float N_Fuel_Burned;

                // When O2 is short, every combustible burns in the same fraction
                // available/required and all the O2 is used, so 2 mol available against 2.5
                // required burns 80 % of each; otherwise every combustible burns completely and
                // only the required O2 is consumed.
                if (N_O2_Required > O2_Resid_Moles)
                {

                    if (N_O2_Required != 0.0f)
                    {
                        N_O2_Burned = O2_Resid_Moles;
                        N_H2_Burned = H2_Resid_Moles * O2_Resid_Moles / N_O2_Required;
                        N_CO_Burned = CO_Resid_Moles * O2_Resid_Moles / N_O2_Required;
                        N_CH4_Burned = CH4_Resid_Moles * O2_Resid_Moles / N_O2_Required;
                        N_Fuel_Burned = N_Fuel_Spare * O2_Resid_Moles / N_O2_Required;
                    }
                    else
                    {
                        N_O2_Burned = 0.0f;
                        N_H2_Burned = 0.0f;
                        N_CO_Burned = 0.0f;
                        N_CH4_Burned = 0.0f;
                        N_Fuel_Burned = 0.0f;
                        display("*** ERROR *** N_O2_Required = 0", iIndentLevel);
                        iErrorCount++;
                    }
                }
                else
                {
                    N_O2_Burned = N_O2_Required;
                    N_H2_Burned = H2_Resid_Moles;
                    N_CO_Burned = CO_Resid_Moles;
                    N_CH4_Burned = CH4_Resid_Moles;
                    N_Fuel_Burned = N_Fuel_Spare;
                }

                //net balance
                float N_CO2_Formed = N_Fuel_Burned * m_X_C + N_CO_Burned * 1F + N_CH4_Burned * 1F;
                float N_H2O_Formed = N_Fuel_Burned * (m_X_H / 2F) + N_H2_Burned * 1F + N_CH4_Burned * 2F;

                //exhaust gas composition
                float Exh_N2 = N2_Resid_Moles;
                float Exh_O2 = O2_Resid_Moles - N_O2_Burned;
                float Exh_Ar = Ar_Resid_Moles;
                float Exh_CO2 = C02_Resid_Moles + N_CO2_Formed;
                float Exh_H2O = H2O_Resid_Moles + N_H2O_Formed;
                float Exh_H2 = H2_Resid_Moles - N_H2_Burned;
                float Exh_CO = CO_Resid_Moles - N_CO_Burned;
                float Exh_CH4 = CH4_Resid_Moles - N_CH4_Burned;
                float Exh_Fuel = N_Fuel_Spare - N_Fuel_Burned;
                // Exh_Total includes the unburned leftovers; the species fractions of this exhaust
                // set the composition of both the recirculated gas and the trapped gas.
                float Exh_Total = Exh_N2 + Exh_O2 + Exh_Ar + Exh_CO2 + Exh_H2O + Exh_H2 + Exh_CO + Exh_CH4 + Exh_Fuel;

                //recirculated exhaust species
                float EGR_N2, EGR_O2, EGR_Ar, EGR_CO2, EGR_H2O, EGR_H2, EGR_CO, EGR_CH4, EGR_Fuel;
                if (Exh_Total != 0f)
                {
                    // Recirculated moles are split by the exhaust mole fractions; an exhaust that
                    // is 70 % N2 gives 0.7·Exh_Resid_Moles of N2.
                    EGR_N2 = Exh_Resid_Moles * Exh_N2 / Exh_Total;
                    EGR_O2 = Exh_Resid_Moles * Exh_O2 / Exh_Total;
                    EGR_Ar = Exh_Resid_Moles * Exh_Ar / Exh_Total;
                    EGR_CO2 = Exh_Resid_Moles * Exh_CO2 / Exh_Total;
                    EGR_H2O = Exh_Resid_Moles * Exh_H2O / Exh_Total;
                    EGR_H2 = Exh_Resid_Moles * Exh_H2 / Exh_Total;
                    EGR_CO = Exh_Resid_Moles * Exh_CO / Exh_Total;
                    EGR_CH4 = Exh_Resid_Moles * Exh_CH4 / Exh_Total;
                    EGR_Fuel = Exh_Resid_Moles * Exh_Fuel / Exh_Total;
                }
                else
                {
                    EGR_N2 = 0f;
                    EGR_O2 = 0f;
                    EGR_Ar = 0f;
                    EGR_CO2 = 0f;
                    EGR_H2O = 0f;
                    EGR_H2 = 0f;
                    EGR_CO = 0f;
                    EGR_CH4 = 0f;
                    EGR_Fuel = 0f;
                    display("*** ERROR *** N_Exhaust = 0", iIndentLevel);
                    iErrorCount++;
                }

                //residual gas trapped at exhaust valve closing
                float Trapped_Moles;
                if (GasConstant * T_Exhaust != 0f)
                {
                    // Gas left in the cylinder at exhaust valve closing is an ideal gas at the
                    // exhaust pressure and temperature in the EVC volume of vol cycle 0; a zero
                    // temperature gives no trapped gas and, unlike the other checks, reports no
                    // error.
                    Trapped_Moles = P_Exhaust * m_vol.Data[0][m_Idx_EVC] / (GasConstant * T_Exhaust);
                }
                else
                {
                    Trapped_Moles = 0f;
                }

                float Trapped_N2, Trapped_O2, Trapped_Ar, Trapped_CO2, Trapped_H2O, Trapped_H2, Trapped_CO, Trapped_CH4, Trapped_Fuel;
                if (Exh_Total != 0f)
                {
                    Trapped_N2 = Trapped_Moles * Exh_N2 / Exh_Total;
                    Trapped_O2 = Trapped_Moles * Exh_O2 / Exh_Total;
                    Trapped_Ar = Trapped_Moles * Exh_Ar / Exh_Total;
                    Trapped_CO2 = Trapped_Moles * Exh_CO2 / Exh_Total;
                    Trapped_H2O = Trapped_Moles * Exh_H2O / Exh_Total;
                    Trapped_H2 = Trapped_Moles * Exh_H2 / Exh_Total;
                    Trapped_CO = Trapped_Moles * Exh_CO / Exh_Total;
                    Trapped_CH4 = Trapped_Moles * Exh_CH4 / Exh_Total;
                    Trapped_Fuel = Trapped_Moles * Exh_Fuel / Exh_Total;
                }
                else
                {
                    Trapped_N2 = 0f;
                    Trapped_O2 = 0f;
                    Trapped_Ar = 0f;
                    Trapped_CO2 = 0f;
                    Trapped_H2O = 0f;
                    Trapped_H2 = 0f;
                    Trapped_CO = 0f;
                    Trapped_CH4 = 0f;
                    Trapped_Fuel = 0f;
                    display("*** ERROR *** N_Exhaust = 0", iIndentLevel);
                    iErrorCount++;
                }

                //cylinder charge at intake valve closing
                m_N[iCurrentCycle][m_Idx_IVC] = N_Intake_Moles + Fuel_Add_Moles + Exh_Resid_Moles + Trapped_Moles;
                m_N_N2[iCurrentCycle][m_Idx_IVC] = N2_Intake_Moles + N2_Add_Moles + EGR_N2 + Trapped_N2;
                m_N_O2[iCurrentCycle][m_Idx_IVC] = O2_Intake_Moles + EGR_O2 + Trapped_O2;
                m_N_CO2[iCurrentCycle][m_Idx_IVC] = CO2_Intake_Moles + CO2_Add_Moles + EGR_CO2 + Trapped_CO2;
                m_N_Ar[iCurrentCycle][m_Idx_IVC] = Ar_Intake_Moles + EGR_Ar + Trapped_Ar;
                m_N_H2O[iCurrentCycle][m_Idx_IVC] = H2O_Intake_Moles + EGR_H2O + Trapped_H2O;
                m_N_CO[iCurrentCycle][m_Idx_IVC] = CO_Add_Moles + EGR_CO + Trapped_CO;
                m_N_H2[iCurrentCycle][m_Idx_IVC] = H2_Add_Moles + EGR_H2 + Trapped_H2;
                m_N_CH4[iCurrentCycle][m_Idx_IVC] = CH4_Add_Moles + EGR_CH4 + Trapped_CH4;
                m_N_Fuel[iCurrentCycle][m_Idx_IVC] = Fuel_Intake_Moles + EGR_Fuel + Trapped_Fuel;

                // At IVC the whole cylinder is unburned: the unburned zone has the full volume and
                // every mole, and the burned zone is empty.
                m_Vu[iCurrentCycle][m_Idx_IVC] = m_vol.Data[0][m_Idx_IVC];
                m_Vb[iCurrentCycle][m_Idx_IVC] = 0f;

                m_Nu[iCurrentCycle][m_Idx_IVC] = m_N[iCurrentCycle][m_Idx_IVC];
                m_Nu_N2[iCurrentCycle][m_Idx_IVC] = m_N_N2[iCurrentCycle][m_Idx_IVC];
                m_Nu_O2[iCurrentCycle][m_Idx_IVC] = m_N_O2[iCurrentCycle][m_Idx_IVC];
                m_Nu_CO2[iCurrentCycle][m_Idx_IVC] = m_N_CO2[iCurrentCycle][m_Idx_IVC];
                m_Nu_Ar[iCurrentCycle][m_Idx_IVC] = m_N_Ar[iCurrentCycle][m_Idx_IVC];
                m_Nu_H2O[iCurrentCycle][m_Idx_IVC] = m_N_H2O[iCurrentCycle][m_Idx_IVC];
                m_Nu_CO[iCurrentCycle][m_Idx_IVC] = m_N_CO[iCurrentCycle][m_Idx_IVC];
                m_Nu_H2[iCurrentCycle][m_Idx_IVC] = m_N_H2[iCurrentCycle][m_Idx_IVC];
                m_Nu_CH4[iCurrentCycle][m_Idx_IVC] = m_N_CH4[iCurrentCycle][m_Idx_IVC];
                m_Nu_Fuel[iCurrentCycle][m_Idx_IVC] = m_N_Fuel[iCurrentCycle][m_Idx_IVC];

                m_Nb[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_N2[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_O2[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_CO2[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_Ar[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_H2O[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_CO[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_H2[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_CH4[iCurrentCycle][m_Idx_IVC] = 0f;
                m_Nb_Fuel[iCurrentCycle][m_Idx_IVC] = 0f;

                if (m_Nu[iCurrentCycle][m_Idx_IVC] != 0f)
                {
                    // Unburned temperature from P·V/(N·R) with smoothed pressure; for example 1e5
                    // Pa, 5e-4 m³ and 0.02 mol give 1e5·5e-4/(0.02·8.31446) ≈ 300.7 K.
                    m_Tu[iCurrentCycle][m_Idx_IVC] = SPresTr[m_Idx_IVC] * m_Vu[iCurrentCycle][m_Idx_IVC] / (m_Nu[iCurrentCycle][m_Idx_IVC] * GasConstant);
                }
                else if (m_N[iCurrentCycle][m_Idx_IVC] * GasConstant != 0f)
                {
                    m_Tu[iCurrentCycle][m_Idx_IVC] = SPresTr[m_Idx_IVC] * m_vol.Data[0][m_Idx_IVC] / (m_N[iCurrentCycle][m_Idx_IVC] * GasConstant);
                }
                else
                {
                    m_Tu[iCurrentCycle][m_Idx_IVC] = 0f;
                    display("*** ERROR *** N(Idx_IVC) = 0", iIndentLevel);
                    iErrorCount++;
                }

                // The burned zone has zero moles at IVC, so its temperature always takes the
                // whole-charge value from the second branch.
                if (m_Nb[iCurrentCycle][m_Idx_IVC] != 0f)
                {
                    m_Tb[iCurrentCycle][m_Idx_IVC] = SPresTr[m_Idx_IVC] * m_Vb[iCurrentCycle][m_Idx_IVC] / (m_Nb[iCurrentCycle][m_Idx_IVC] * GasConstant);
                }
                else if (m_N[iCurrentCycle][m_Idx_IVC] * GasConstant != 0f)
                {
                    m_Tb[iCurrentCycle][m_Idx_IVC] = SPresTr[m_Idx_IVC] * m_vol.Data[0][m_Idx_IVC] / (m_N[iCurrentCycle][m_Idx_IVC] * GasConstant);
                }
                else
                {
                    m_Tb[iCurrentCycle][m_Idx_IVC] = 0f;
                    display("*** ERROR *** N(Idx_IVC) = 0", iIndentLevel);
                    iErrorCount++;
                }

                //molar changes carried from one crank step to the next
                float dNu = 0f, dNu_N2 = 0f, dNu_O2 = 0f, dNu_Ar = 0f, dNu_CO2 = 0f, dNu_H2O = 0f, dNu_H2 = 0f, dNu_CO = 0f, dNu_CH4 = 0f, dNu_Fuel = 0f;
                float dNb = 0f, dNb_N2 = 0f, dNb_O2 = 0f, dNb_Ar = 0f, dNb_CO2 = 0f, dNb_H2O = 0f, dNb_H2 = 0f, dNb_CO = 0f, dNb_CH4 = 0f, dNb_Fuel = 0f;

                //JANAF specific heats of the unburned and burned zones
                float z_N2 = 0f, z_O2 = 0f, z_Ar = 0f, z_CO2 = 0f, z_H2O = 0f, z_H2 = 0f, z_CO = 0f, z_CH4 = 0f, z_Fuel = 0f;
                float z_N2b = 0f, z_O2b = 0f, z_Arb = 0f, z_CO2b = 0f, z_H2Ob = 0f, z_H2b = 0f, z_COb = 0f, z_CH4b = 0f, z_Fuelb = 0f;

                //mixture specific heats
                float cp_u = 0f, cp_u_prev = 0f, cp_b = 0f, cp_b_prev = 0f;

                //First pass: single zone heat release from intake valve closing to exhaust valve opening
                for (int ii = m_Idx_IVC; ii < m_Idx_EVO; ii++)
                {
                    // First pass: a single zone holding the whole charge. The IVC sample keeps the
                    // charge just set, and each later sample adds the previous step's changes.
                    if (ii > m_Idx_IVC)
                    {
                        m_Nu[iCurrentCycle][ii] = m_Nu[iCurrentCycle][ii - 1] + dNu;
                        m_Nu_N2[iCurrentCycle][ii] = m_Nu_N2[iCurrentCycle][ii - 1] + dNu_N2;
                        m_Nu_O2[iCurrentCycle][ii] = m_Nu_O2[iCurrentCycle][ii - 1] + dNu_O2;
                        m_Nu_Ar[iCurrentCycle][ii] = m_Nu_Ar[iCurrentCycle][ii - 1] + dNu_Ar;
                        m_Nu_CO2[iCurrentCycle][ii] = m_Nu_CO2[iCurrentCycle][ii - 1] + dNu_CO2;
                        m_Nu_H2O[iCurrentCycle][ii] = m_Nu_H2O[iCurrentCycle][ii - 1] + dNu_H2O;
                        m_Nu_H2[iCurrentCycle][ii] = m_Nu_H2[iCurrentCycle][ii - 1] + dNu_H2;
                        m_Nu_CO[iCurrentCycle][ii] = m_Nu_CO[iCurrentCycle][ii - 1] + dNu_CO;
                        m_Nu_CH4[iCurrentCycle][ii] = m_Nu_CH4[iCurrentCycle][ii - 1] + dNu_CH4;
                        m_Nu_Fuel[iCurrentCycle][ii] = m_Nu_Fuel[iCurrentCycle][ii - 1] + dNu_Fuel;
                    }
                    if (m_Inj_DI[ii] >= 0.5f)
                    {
                        // Injected fuel joins the unburned zone as fuel moles, using the backward
                        // time step of this cycle's time trace.
                        float N_Inj = m_MFlow_Inj_DI * (m_trtime.Data[iCurrentCycle][ii] - m_trtime.Data[iCurrentCycle][ii - 1]) / m_Mol_Fuel;
                        m_Nu[iCurrentCycle][ii] = m_Nu[iCurrentCycle][ii] + N_Inj;
                        m_Nu_Fuel[iCurrentCycle][ii] = m_Nu_Fuel[iCurrentCycle][ii] + N_Inj;
                    }

                    if (m_Nu[iCurrentCycle][ii] * GasConstant != 0f)
                    {
                        // The single zone fills the cylinder, so its temperature uses the total
                        // cylinder volume.
                        m_Tu[iCurrentCycle][ii] = SPresTr[ii] * m_vol.Data[0][ii] / (m_Nu[iCurrentCycle][ii] * GasConstant);
                    }
                    else
                    {
                        m_Tu[iCurrentCycle][ii] = 0f;
                        display("*** ERROR *** Nu = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    //Calculating JANAF functions
                    if (m_Tu[iCurrentCycle][ii] <= 2000F)
                    {
                        //for 300K<Tu<2000K
                        z_N2 = PolySum(m_JANAF_N2_T1, m_Tu[iCurrentCycle][ii]);
                        z_O2 = PolySum(m_JANAF_O2_T1, m_Tu[iCurrentCycle][ii]);
                        z_Ar = PolySum(m_JANAF_Ar_T1, m_Tu[iCurrentCycle][ii]);
                        z_CO2 = PolySum(m_JANAF_CO2_T1, m_Tu[iCurrentCycle][ii]);
                        z_H2O = PolySum(m_JANAF_H2O_T1, m_Tu[iCurrentCycle][ii]);
                        z_H2 = PolySum(m_JANAF_H2_T1, m_Tu[iCurrentCycle][ii]);
                        z_CO = PolySum(m_JANAF_CO_T1, m_Tu[iCurrentCycle][ii]);
                        z_CH4 = PolySum(m_JANAF_CH4_T1, m_Tu[iCurrentCycle][ii]);
                        z_Fuel = PolySum(m_JANAF_Fuel_T1, m_Tu[iCurrentCycle][ii]);
                    }
                    else if (m_Tu[iCurrentCycle][ii] > 2000F)
                    {
                        //for 2000K<Tu<6000K
                        z_N2 = PolySum(m_JANAF_N2_T2, m_Tu[iCurrentCycle][ii]);
                        z_O2 = PolySum(m_JANAF_O2_T2, m_Tu[iCurrentCycle][ii]);
                        z_Ar = PolySum(m_JANAF_Ar_T2, m_Tu[iCurrentCycle][ii]);
                        z_CO2 = PolySum(m_JANAF_CO2_T2, m_Tu[iCurrentCycle][ii]);
                        z_H2O = PolySum(m_JANAF_H2O_T2, m_Tu[iCurrentCycle][ii]);
                        z_H2 = PolySum(m_JANAF_H2_T2, m_Tu[iCurrentCycle][ii]);
                        z_CO = PolySum(m_JANAF_CO_T2, m_Tu[iCurrentCycle][ii]);
                        z_CH4 = PolySum(m_JANAF_CH4_T2, m_Tu[iCurrentCycle][ii]);
                        z_Fuel = PolySum(m_JANAF_Fuel_T2, m_Tu[iCurrentCycle][ii]);
                    }

                    //calculate global mixture specific heat
                    float num_u, den_u;

                    // The species values z_* come from the T1 polynomials at or below 2000 K and
                    // from T2 above; a NaN temperature matches neither branch and keeps the
                    // previous values. The mixture value is their mole-weighted mean: mode 0
                    // leaves fuel out of both the sum and the count, mode 1 uses k/(k−1)·R for
                    // fuel (k = 1.1 gives 11·8.31446 ≈ 91.46), and mode 2 keeps the Fuel
                    // polynomial value.
                    if (m_SW_k_Fuel == 0) //Ignore
                    {
                        z_Fuel = 0f;
                        num_u = m_Nu_N2[iCurrentCycle][ii] * z_N2 + m_Nu_O2[iCurrentCycle][ii] * z_O2 + m_Nu_Ar[iCurrentCycle][ii] * z_Ar + m_Nu_CO2[iCurrentCycle][ii] * z_CO2 + m_Nu_H2O[iCurrentCycle][ii] * z_H2O + m_Nu_H2[iCurrentCycle][ii] * z_H2 + m_Nu_CO[iCurrentCycle][ii] * z_CO + m_Nu_CH4[iCurrentCycle][ii] * z_CH4;
                        den_u = m_Nu[iCurrentCycle][ii] - m_Nu_Fuel[iCurrentCycle][ii];
                    }
                    else
                    {
                        if (m_SW_k_Fuel == 1)
                        {
                            if (m_k_Fuel - 1.0f != 0)
                            {
                                z_Fuel = m_k_Fuel * GasConstant / (m_k_Fuel - 1.0f);
                            }
                            else
                            {
                                z_Fuel = 0.0f;
                                display("*** ERROR *** (Val_k_Fuel - 1) = 0", iIndentLevel);
                                iErrorCount++;
                            }
                        }
                        num_u = m_Nu_N2[iCurrentCycle][ii] * z_N2 + m_Nu_O2[iCurrentCycle][ii] * z_O2 + m_Nu_Ar[iCurrentCycle][ii] * z_Ar + m_Nu_CO2[iCurrentCycle][ii] * z_CO2 + m_Nu_H2O[iCurrentCycle][ii] * z_H2O + m_Nu_H2[iCurrentCycle][ii] * z_H2 + m_Nu_CO[iCurrentCycle][ii] * z_CO + m_Nu_CH4[iCurrentCycle][ii] * z_CH4 + m_Nu_Fuel[iCurrentCycle][ii] * z_Fuel;
                        den_u = m_Nu[iCurrentCycle][ii];
                    }
                    //Calculating global local specific heat
                    if (den_u != 0)
                    {
                        // cp_u_prev keeps the last good value, so a zero mole count reuses it
                        // instead of dividing by zero.
                        cp_u_prev = cp_u;
                        cp_u = num_u / den_u;
                    }
                    else
                    {
                        cp_u = cp_u_prev;
                        display("*** ERROR *** Den_u = 0", iIndentLevel);
                        iErrorCount++;
                    }
                    // k = cp/(cp − R); for example cp = 29.1 gives 29.1/20.79 ≈ 1.40.
                    float cv_u = cp_u - GasConstant;
                    if (cv_u != 0)
                    {
                        m_ku[iCurrentCycle][ii] = cp_u / cv_u;
                    }
                    else
                    {
                        m_ku[iCurrentCycle][ii] = 0.0f;
                        display("*** ERROR *** cvu = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    //calculate partial Pressure derivative term for heat release calculation
                    float dkdthetau;
                    // dk is the change in k over one sample step, matching the per-step dP and dV;
                    // it is zero at the first two samples and whenever the previous k is zero.
                    if (ii > 1)
                    {
                        if (m_ku[iCurrentCycle][ii - 1] != 0)
                        {
                            dkdthetau = m_ku[iCurrentCycle][ii] - m_ku[iCurrentCycle][ii - 1];
                        }
                        else
                        {
                            dkdthetau = 0.0f;
                        }
                    }
                    else
                    {
                        dkdthetau = 0.0f;
                    }

                    //Calculate cost of 1 mol of fuel
                    float fuelSum = m_Nu_H2[iCurrentCycle][ii] + m_Nu_CO[iCurrentCycle][ii] + m_Nu_CH4[iCurrentCycle][ii] + m_Nu_Fuel[iCurrentCycle][ii];
                    float C_Fuel;
                    if (fuelSum != 0)
                    {
                        C_Fuel = (m_LHV_Fuel * m_Mol_Fuel * m_Nu_Fuel[iCurrentCycle][ii] + 243921.52f * m_Nu_H2[iCurrentCycle][ii] + 282901f * m_Nu_CO[iCurrentCycle][ii] + 890331f * m_Nu_CH4[iCurrentCycle][ii]) / fuelSum;
                    }
                    else
                    {
                        C_Fuel = m_LHV_Fuel;
                        display("*** ERROR *** Nu_Combustible = 0", iIndentLevel);
                        iErrorCount++;
                    }
                    //Calculate mole contribution of 1 mol of fuel to each species
                    float fuel_H2, fuel_CO, fuel_CH4, fuel_Fuel;
                    // fuel_* are moles of each combustible consumed per unit of heat, split by the
                    // unburned mole fractions; with fuel only, 1/5.03e6 ≈ 1.99e-7 mol of fuel per
                    // unit of heat.
                    if (fuelSum != 0 && C_Fuel != 0)
                    {
                        fuel_H2 = 1f / C_Fuel * m_Nu_H2[iCurrentCycle][ii] / fuelSum;
                        fuel_CO = 1f / C_Fuel * m_Nu_CO[iCurrentCycle][ii] / fuelSum;
                        fuel_CH4 = 1f / C_Fuel * m_Nu_CH4[iCurrentCycle][ii] / fuelSum;
                        fuel_Fuel = 1f / C_Fuel * m_Nu_Fuel[iCurrentCycle][ii] / fuelSum;
                    }
                    else
                    {
                        fuel_H2 = 0f;
                        fuel_CO = 0f;
                        fuel_CH4 = 0f;
                        fuel_Fuel = 0f;
                        display("*** ERROR *** Nu_Combustible = 0 or LHV = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    //Calculate combination reaction coefficients
                    float coef_O2 = fuel_Fuel * (m_X_C + m_X_H / 4F - m_X_O / 2F) + fuel_H2 * 1F / 2F + fuel_CO * 1F / 2F + fuel_CH4 * 2F;
                    float coef_All = coef_O2 + fuel_H2 + fuel_CO + fuel_CH4 + fuel_Fuel;
                    float coef_CO2 = fuel_Fuel * m_X_C + fuel_CO * 1F + fuel_CH4 * 1F;
                    float coef_H2O = fuel_Fuel * (m_X_H / 2F) + fuel_H2 * 1F + fuel_CH4 * 2F;
                    float Sum_products = coef_CO2 + coef_H2O;

                    //change of unburned moles per unit of heat released
                    float coef_dNu = -coef_All + Sum_products;
                    float coef_dNu_O2 = -coef_O2;
                    float coef_dNu_CO2 = coef_CO2;
                    float coef_dNu_H2O = coef_H2O;
                    float coef_dNu_H2 = -fuel_H2;
                    float coef_dNu_CO = -fuel_CO;
                    float coef_dNu_CH4 = -fuel_CH4;
                    float coef_dNu_Fuel = -fuel_Fuel;

                    float term1, term2, term3;
                    // Single-zone first law, all terms per step: dQ = V/(k−1)·dP + k/(k−1)·P·dV −
                    // P·V/(k−1)²·dk; k = 1 would divide by zero, so it gives dQ = 0.
                    if (m_ku[iCurrentCycle][ii] - 1f != 0f)
                    {
                        term1 = 1f / (m_ku[iCurrentCycle][ii] - 1f) * m_vol.Data[0][ii];
                        term2 = m_ku[iCurrentCycle][ii] / (m_ku[iCurrentCycle][ii] - 1f) * SPresTr[ii];
                        term3 = SPresTr[ii] * m_vol.Data[0][ii] / (float)(-System.Math.Pow(m_ku[iCurrentCycle][ii] - 1.0, 2.0));
                    }
                    else
                    {
                        term1 = 0f;
                        term2 = 0f;
                        term3 = 0f;
                    }

                    // Example with k = 1.35, V = 5e-4, P = 3e6, dP = 2e4, dV = −1e-6 and dk = 0:
                    // 5e-4/0.35·2e4 + 1.35/0.35·3e6·(−1e-6) ≈ 28.57 − 11.57 = 17.0.
                    m_dQ[iCurrentCycle][ii] = term1 * dPdt[ii] + term2 * m_dV[ii] + term3 * dkdthetau;

                    // The heat released at this sample drives the composition change applied at
                    // the next one.
                    dNu = coef_dNu * m_dQ[iCurrentCycle][ii];
                    dNu_O2 = coef_dNu_O2 * m_dQ[iCurrentCycle][ii];
                    dNu_CO2 = coef_dNu_CO2 * m_dQ[iCurrentCycle][ii];
                    dNu_H2O = coef_dNu_H2O * m_dQ[iCurrentCycle][ii];
                    dNu_H2 = coef_dNu_H2 * m_dQ[iCurrentCycle][ii];
                    dNu_CO = coef_dNu_CO * m_dQ[iCurrentCycle][ii];
                    dNu_CH4 = coef_dNu_CH4 * m_dQ[iCurrentCycle][ii];
                    dNu_Fuel = coef_dNu_Fuel * m_dQ[iCurrentCycle][ii];
                }

                // Per-degree rate from the first pass, used only to locate combustion start and
                // end; it is recomputed after the second pass.
                for (int ii = 0; ii < N_Trace; ii++)
                {
                    m_RoHR[iCurrentCycle][ii] = m_dQ[iCurrentCycle][ii] / m_EncRes;
                }

                //Calculate apparent heat release
                float MaxHeatRelease = 0.0f;
                // HR[ii] sums dQ up to ii−1, so it lags one sample behind the rate; its maximum is
                // the 100 % reference for the 90 % point.
                m_HR[iCurrentCycle][0] = 0.0f;
                for (int ii = 1; ii < N_Trace; ii++)
                {
                    m_HR[iCurrentCycle][ii] = m_HR[iCurrentCycle][ii - 1] + m_dQ[iCurrentCycle][ii - 1];
                    if (m_HR[iCurrentCycle][ii] > MaxHeatRelease)
                    {
                        MaxHeatRelease = m_HR[iCurrentCycle][ii];
                    }
                }

                float CARef = MaxHeatRelease;

                // find the array index where heat release equals 90 percent
                int n09HR = 0;
                // First sample whose cumulative heat reaches 90 % of the maximum; when the maximum
                // stays 0, sample 0 already qualifies and combustion start stays at 1.
                for (int ii = 0; ii < N_Trace; ii++)
                {
                    if (m_HR[iCurrentCycle][ii] >= CARef * 0.9)
                    {
                        n09HR = ii;
                        break;
                    }
                }

                //smoothed rate of heat release
                float[] Rates_final = new float[N_Trace];
                // Same 5-point smoothing as for pressure, applied to the first-pass rate.
                Rates_final[0] = m_RoHR[iCurrentCycle][0];
                Rates_final[1] = (m_RoHR[iCurrentCycle][0] + m_RoHR[iCurrentCycle][1] + m_RoHR[iCurrentCycle][2]) / 3f;
                for (int ii = 2; ii < N_Trace - 2; ii++)
                {
                    Rates_final[ii] = (m_RoHR[iCurrentCycle][ii - 2] + m_RoHR[iCurrentCycle][ii - 1] + m_RoHR[iCurrentCycle][ii] + m_RoHR[iCurrentCycle][ii + 1] + m_RoHR[iCurrentCycle][ii + 2]) / 5f;
                }
                Rates_final[N_Trace - 2] = (m_RoHR[iCurrentCycle][N_Trace - 1] + m_RoHR[iCurrentCycle][N_Trace - 2] + m_RoHR[iCurrentCycle][N_Trace - 3]) / 3f;
                Rates_final[N_Trace - 1] = m_RoHR[iCurrentCycle][N_Trace - 1];

                // find the last point before 90 percent heat release where the rate of heat release is below 1
                int nSOC = 1;
                // nSOC is the last sample before n09HR whose smoothed rate is below 1 per degree,
                // that is, just before the rate rises for good; it defaults to 1.
                for (int ii = 1; ii < n09HR; ii++)
                {
                    if (Rates_final[ii] < 1f)
                    {
                        nSOC = ii;
                    }
                }

                // find where the rate of heat release stays at or below 0 after 90 percent heat release
                int nEOC = n09HR;
                // nEOC is the first sample at or after n09HR that begins four smoothed rates at or
                // below zero; if none exists it stays n09HR. The burned-zone dk term is dropped
                // from nEOC onward.
                for (int ii = n09HR; ii < N_Trace - 4; ii++)
                {
                    if ((Rates_final[ii] <= 0.0f) && (Rates_final[ii + 1] <= 0.0f) && (Rates_final[ii + 2] <= 0.0f) && (Rates_final[ii + 3] <= 0.0f))
                    {
                        nEOC = ii;
                        break;
                    }
                }

                // Up to and including nSOC nothing has burned: the unburned zone fills the
                // cylinder, and the burned zone is empty but takes the unburned temperature and k.
                for (int ii = 0; ii < nSOC + 1; ii++)
                {
                    m_Vu[iCurrentCycle][ii] = m_vol.Data[0][ii];
                    m_Vb[iCurrentCycle][ii] = 0.0f;
                    m_Tb[iCurrentCycle][ii] = m_Tu[iCurrentCycle][ii];
                    m_Nb[iCurrentCycle][ii] = 0.0f;
                    m_Nb_N2[iCurrentCycle][ii] = 0.0f;
                    m_Nb_O2[iCurrentCycle][ii] = 0.0f;
                    m_Nb_Ar[iCurrentCycle][ii] = 0.0f;
                    m_Nb_CO2[iCurrentCycle][ii] = 0.0f;
                    m_Nb_H2O[iCurrentCycle][ii] = 0.0f;
                    m_Nb_H2[iCurrentCycle][ii] = 0.0f;
                    m_Nb_CO[iCurrentCycle][ii] = 0.0f;
                    m_Nb_CH4[iCurrentCycle][ii] = 0.0f;
                    m_Nb_Fuel[iCurrentCycle][ii] = 0.0f;
                    m_kb[iCurrentCycle][ii] = m_ku[iCurrentCycle][ii];
                }
                // Zone volume steps carried into the next sample; the first two-zone step grows
                // the unburned zone by the cylinder volume change at nSOC.
                float coef_dVu = m_dV[nSOC];
                float coef_dVb = 0.0f;

                // Carried changes and unburned heat capacities are reset so that no first-pass
                // step leaks into the start of the two-zone pass.
                dNu = 0f;
                dNu_N2 = 0f;
                dNu_O2 = 0f;
                dNu_Ar = 0f;
                dNu_CO2 = 0f;
                dNu_H2O = 0f;
                dNu_H2 = 0f;
                dNu_CO = 0f;
                dNu_CH4 = 0f;
                dNu_Fuel = 0f;
                dNb = 0f;
                dNb_N2 = 0f;
                dNb_O2 = 0f;
                dNb_Ar = 0f;
                dNb_CO2 = 0f;
                dNb_H2O = 0f;
                dNb_H2 = 0f;
                dNb_CO = 0f;
                dNb_CH4 = 0f;
                dNb_Fuel = 0f;
                cp_u = 0f;
                cp_u_prev = 0f;

                // Zone mole threshold of 0.1 % of the unburned moles at nSOC; a zone below it is
                // treated as too small for its own temperature or heat capacity. For example 0.02
                // mol gives 2e-5.
                float MolesInBurnt = m_Nu[iCurrentCycle][nSOC] * 0.001f;

                //Second pass: burnt and unburnt zones from start of combustion to exhaust valve opening
                for (int ii = nSOC + 1; ii < m_Idx_EVO; ii++)
                {
                    // Second pass: each step updates both zones with the changes computed at the
                    // previous step, adds injected fuel, and rebuilds the whole-charge totals as
                    // the sum of the two zones.
                    if (ii > 1)
                    {
                        m_Nu[iCurrentCycle][ii] = m_Nu[iCurrentCycle][ii - 1] + dNu;
                        m_Nu_N2[iCurrentCycle][ii] = m_Nu_N2[iCurrentCycle][ii - 1] + dNu_N2;
                        m_Nu_O2[iCurrentCycle][ii] = m_Nu_O2[iCurrentCycle][ii - 1] + dNu_O2;
                        m_Nu_Ar[iCurrentCycle][ii] = m_Nu_Ar[iCurrentCycle][ii - 1] + dNu_Ar;
                        m_Nu_CO2[iCurrentCycle][ii] = m_Nu_CO2[iCurrentCycle][ii - 1] + dNu_CO2;
                        m_Nu_H2O[iCurrentCycle][ii] = m_Nu_H2O[iCurrentCycle][ii - 1] + dNu_H2O;
                        m_Nu_H2[iCurrentCycle][ii] = m_Nu_H2[iCurrentCycle][ii - 1] + dNu_H2;
                        m_Nu_CO[iCurrentCycle][ii] = m_Nu_CO[iCurrentCycle][ii - 1] + dNu_CO;
                        m_Nu_CH4[iCurrentCycle][ii] = m_Nu_CH4[iCurrentCycle][ii - 1] + dNu_CH4;
                        m_Nu_Fuel[iCurrentCycle][ii] = m_Nu_Fuel[iCurrentCycle][ii - 1] + dNu_Fuel;
                        m_Nb[iCurrentCycle][ii] = m_Nb[iCurrentCycle][ii - 1] + dNb;
                        m_Nb_N2[iCurrentCycle][ii] = m_Nb_N2[iCurrentCycle][ii - 1] + dNb_N2;
                        m_Nb_O2[iCurrentCycle][ii] = m_Nb_O2[iCurrentCycle][ii - 1] + dNb_O2;
                        m_Nb_Ar[iCurrentCycle][ii] = m_Nb_Ar[iCurrentCycle][ii - 1] + dNb_Ar;
                        m_Nb_CO2[iCurrentCycle][ii] = m_Nb_CO2[iCurrentCycle][ii - 1] + dNb_CO2;
                        m_Nb_H2O[iCurrentCycle][ii] = m_Nb_H2O[iCurrentCycle][ii - 1] + dNb_H2O;
                        m_Nb_H2[iCurrentCycle][ii] = m_Nb_H2[iCurrentCycle][ii - 1] + dNb_H2;
                        m_Nb_CO[iCurrentCycle][ii] = m_Nb_CO[iCurrentCycle][ii - 1] + dNb_CO;
                        m_Nb_CH4[iCurrentCycle][ii] = m_Nb_CH4[iCurrentCycle][ii - 1] + dNb_CH4;
                        m_Nb_Fuel[iCurrentCycle][ii] = m_Nb_Fuel[iCurrentCycle][ii - 1] + dNb_Fuel;
                    }
                    if (m_Inj_DI[ii] >= 0.5f)
                    {
                        float N_Inj = m_MFlow_Inj_DI * (m_trtime.Data[iCurrentCycle][ii] - m_trtime.Data[iCurrentCycle][ii - 1]) / m_Mol_Fuel;
                        m_Nu[iCurrentCycle][ii] = m_Nu[iCurrentCycle][ii] + N_Inj;
                        m_Nu_Fuel[iCurrentCycle][ii] = m_Nu_Fuel[iCurrentCycle][ii] + N_Inj;
                    }
                    m_N[iCurrentCycle][ii] = m_Nu[iCurrentCycle][ii] + m_Nb[iCurrentCycle][ii];
                    m_N_N2[iCurrentCycle][ii] = m_Nu_N2[iCurrentCycle][ii] + m_Nb_N2[iCurrentCycle][ii];
                    m_N_O2[iCurrentCycle][ii] = m_Nu_O2[iCurrentCycle][ii] + m_Nb_O2[iCurrentCycle][ii];
                    m_N_Ar[iCurrentCycle][ii] = m_Nu_Ar[iCurrentCycle][ii] + m_Nb_Ar[iCurrentCycle][ii];
                    m_N_CO2[iCurrentCycle][ii] = m_Nu_CO2[iCurrentCycle][ii] + m_Nb_CO2[iCurrentCycle][ii];
                    m_N_H2O[iCurrentCycle][ii] = m_Nu_H2O[iCurrentCycle][ii] + m_Nb_H2O[iCurrentCycle][ii];
                    m_N_H2[iCurrentCycle][ii] = m_Nu_H2[iCurrentCycle][ii] + m_Nb_H2[iCurrentCycle][ii];
                    m_N_CO[iCurrentCycle][ii] = m_Nu_CO[iCurrentCycle][ii] + m_Nb_CO[iCurrentCycle][ii];
                    m_N_CH4[iCurrentCycle][ii] = m_Nu_CH4[iCurrentCycle][ii] + m_Nb_CH4[iCurrentCycle][ii];
                    m_N_Fuel[iCurrentCycle][ii] = m_Nu_Fuel[iCurrentCycle][ii] + m_Nb_Fuel[iCurrentCycle][ii];
                    if (ii > 1)
                    {
                        // Zone volumes advance by the volume steps computed at the previous
                        // sample.
                        m_Vu[iCurrentCycle][ii] = m_Vu[iCurrentCycle][ii - 1] + coef_dVu;
                        m_Vb[iCurrentCycle][ii] = m_Vb[iCurrentCycle][ii - 1] + coef_dVb;
                    }
                    else
                    {
                        m_Vu[iCurrentCycle][ii] = m_vol.Data[0][ii - 1];
                        m_Vb[iCurrentCycle][ii] = 0.0F;
                    }
                    // A zone holding at least MolesInBurnt moles gets P·Vzone/(Nzone·R); a smaller
                    // zone takes the whole-charge temperature P·V/(N·R) instead.
                    if (Math.Abs(m_Nu[iCurrentCycle][ii]) >= MolesInBurnt)
                    {
                        m_Tu[iCurrentCycle][ii] = SPresTr[ii] * m_Vu[iCurrentCycle][ii] / (m_Nu[iCurrentCycle][ii] * GasConstant);
                    }
                    else if (m_N[iCurrentCycle][ii] * GasConstant != 0)
                    {
                        m_Tu[iCurrentCycle][ii] = SPresTr[ii] * m_vol.Data[0][ii] / (m_N[iCurrentCycle][ii] * GasConstant);
                    }
                    else
                    {
                        m_Tu[iCurrentCycle][ii] = 0.0F;
                        display("*** ERROR *** N = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    if (Math.Abs(m_Nb[iCurrentCycle][ii]) >= MolesInBurnt)
                    {
                        m_Tb[iCurrentCycle][ii] = SPresTr[ii] * m_Vb[iCurrentCycle][ii] / (m_Nb[iCurrentCycle][ii] * GasConstant);
                    }
                    else if (m_N[iCurrentCycle][ii] * GasConstant != 0)
                    {
                        m_Tb[iCurrentCycle][ii] = SPresTr[ii] * m_vol.Data[0][ii] / (m_N[iCurrentCycle][ii] * GasConstant);
                    }
                    else
                    {
                        m_Tb[iCurrentCycle][ii] = 0.0F;
                        display("*** ERROR *** N = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    // Each zone picks its polynomial band from its own temperature, so the two
                    // zones can use different bands at the same sample.
                    if (m_Tu[iCurrentCycle][ii] <= 2000F)
                    {
                        //for 300K<Tu<2000K
                        z_N2 = PolySum(m_JANAF_N2_T1, m_Tu[iCurrentCycle][ii]);
                        z_O2 = PolySum(m_JANAF_O2_T1, m_Tu[iCurrentCycle][ii]);
                        z_Ar = PolySum(m_JANAF_Ar_T1, m_Tu[iCurrentCycle][ii]);
                        z_CO2 = PolySum(m_JANAF_CO2_T1, m_Tu[iCurrentCycle][ii]);
                        z_H2O = PolySum(m_JANAF_H2O_T1, m_Tu[iCurrentCycle][ii]);
                        z_H2 = PolySum(m_JANAF_H2_T1, m_Tu[iCurrentCycle][ii]);
                        z_CO = PolySum(m_JANAF_CO_T1, m_Tu[iCurrentCycle][ii]);
                        z_CH4 = PolySum(m_JANAF_CH4_T1, m_Tu[iCurrentCycle][ii]);
                        z_Fuel = PolySum(m_JANAF_Fuel_T1, m_Tu[iCurrentCycle][ii]);
                    }  
                    else if (m_Tu[iCurrentCycle][ii] > 2000F)
                    {
                        //for 2000K<Tu<6000K
                        z_N2 = PolySum(m_JANAF_N2_T2, m_Tu[iCurrentCycle][ii]);
                        z_O2 = PolySum(m_JANAF_O2_T2, m_Tu[iCurrentCycle][ii]);
                        z_Ar = PolySum(m_JANAF_Ar_T2, m_Tu[iCurrentCycle][ii]);
                        z_CO2 = PolySum(m_JANAF_CO2_T2, m_Tu[iCurrentCycle][ii]);
                        z_H2O = PolySum(m_JANAF_H2O_T2, m_Tu[iCurrentCycle][ii]);
                        z_H2 = PolySum(m_JANAF_H2_T2, m_Tu[iCurrentCycle][ii]);
                        z_CO = PolySum(m_JANAF_CO_T2, m_Tu[iCurrentCycle][ii]);
                        z_CH4 = PolySum(m_JANAF_CH4_T2, m_Tu[iCurrentCycle][ii]);
                        z_Fuel = PolySum(m_JANAF_Fuel_T2, m_Tu[iCurrentCycle][ii]);
                    }

                    if (m_Tb[iCurrentCycle][ii] <= 2000F)
                    {
                        //for 300K<Tb<2000K
                        z_N2b = PolySum(m_JANAF_N2_T1, m_Tb[iCurrentCycle][ii]);
                        z_O2b = PolySum(m_JANAF_O2_T1, m_Tb[iCurrentCycle][ii]);
                        z_Arb = PolySum(m_JANAF_Ar_T1, m_Tb[iCurrentCycle][ii]);
                        z_CO2b = PolySum(m_JANAF_CO2_T1, m_Tb[iCurrentCycle][ii]);
                        z_H2Ob = PolySum(m_JANAF_H2O_T1, m_Tb[iCurrentCycle][ii]);
                        z_H2b = PolySum(m_JANAF_H2_T1, m_Tb[iCurrentCycle][ii]);
                        z_COb = PolySum(m_JANAF_CO_T1, m_Tb[iCurrentCycle][ii]);
                        z_CH4b = PolySum(m_JANAF_CH4_T1, m_Tb[iCurrentCycle][ii]);
                        z_Fuelb = PolySum(m_JANAF_Fuel_T1, m_Tb[iCurrentCycle][ii]);
                    }
                    else if (m_Tb[iCurrentCycle][ii] > 2000F)
                    {
                        //for 2000K<Tb<6000K
                        z_N2b = PolySum(m_JANAF_N2_T2, m_Tb[iCurrentCycle][ii]);
                        z_O2b = PolySum(m_JANAF_O2_T2, m_Tb[iCurrentCycle][ii]);
                        z_Arb = PolySum(m_JANAF_Ar_T2, m_Tb[iCurrentCycle][ii]);
                        z_CO2b = PolySum(m_JANAF_CO2_T2, m_Tb[iCurrentCycle][ii]);
                        z_H2Ob = PolySum(m_JANAF_H2O_T2, m_Tb[iCurrentCycle][ii]);
                        z_H2b = PolySum(m_JANAF_H2_T2, m_Tb[iCurrentCycle][ii]);
                        z_COb = PolySum(m_JANAF_CO_T2, m_Tb[iCurrentCycle][ii]);
                        z_CH4b = PolySum(m_JANAF_CH4_T2, m_Tb[iCurrentCycle][ii]);
                        z_Fuelb = PolySum(m_JANAF_Fuel_T2, m_Tb[iCurrentCycle][ii]);
                    }

                    float num_u, den_u, num_b, den_b;
                    // Same fuel modes as the first pass, now for both zones; in mode 1 a k of
                    // exactly 1 gives zero fuel heat capacity here without an error report.
                    if (m_SW_k_Fuel == 0)
                    {
                        z_Fuel = 0.0F;
                        z_Fuelb = 0.0F;
                        num_u = m_Nu_N2[iCurrentCycle][ii] * z_N2 + m_Nu_O2[iCurrentCycle][ii] * z_O2 + m_Nu_Ar[iCurrentCycle][ii] * z_Ar + m_Nu_CO2[iCurrentCycle][ii] * z_CO2 + m_Nu_H2O[iCurrentCycle][ii] * z_H2O + m_Nu_H2[iCurrentCycle][ii] * z_H2 + m_Nu_CO[iCurrentCycle][ii] * z_CO + m_Nu_CH4[iCurrentCycle][ii] * z_CH4;
                        den_u = m_Nu[iCurrentCycle][ii] - m_Nu_Fuel[iCurrentCycle][ii];
                        num_b = m_Nb_N2[iCurrentCycle][ii] * z_N2b + m_Nb_O2[iCurrentCycle][ii] * z_O2b + m_Nb_Ar[iCurrentCycle][ii] * z_Arb + m_Nb_CO2[iCurrentCycle][ii] * z_CO2b + m_Nb_H2O[iCurrentCycle][ii] * z_H2Ob + m_Nb_H2[iCurrentCycle][ii] * z_H2b + m_Nb_CO[iCurrentCycle][ii] * z_COb + m_Nb_CH4[iCurrentCycle][ii] * z_CH4b;
                        den_b = m_Nb[iCurrentCycle][ii] - m_Nb_Fuel[iCurrentCycle][ii];
                    }
                    else
                    {
                        if (m_SW_k_Fuel == 1) //FixedValue
                        {
                            if (m_k_Fuel - 1f != 0f)
                            {
                                z_Fuel = m_k_Fuel * GasConstant / (m_k_Fuel - 1f);
                                z_Fuelb = m_k_Fuel * GasConstant / (m_k_Fuel - 1f);
                            }
                            else
                            {
                                z_Fuel = 0.0f;
                                z_Fuelb = 0.0f;
                            }
                        }
                        num_u = m_Nu_N2[iCurrentCycle][ii] * z_N2 + m_Nu_O2[iCurrentCycle][ii] * z_O2 + m_Nu_Ar[iCurrentCycle][ii] * z_Ar + m_Nu_CO2[iCurrentCycle][ii] * z_CO2 + m_Nu_H2O[iCurrentCycle][ii] * z_H2O + m_Nu_H2[iCurrentCycle][ii] * z_H2 + m_Nu_CO[iCurrentCycle][ii] * z_CO + m_Nu_CH4[iCurrentCycle][ii] * z_CH4 + m_Nu_Fuel[iCurrentCycle][ii] * z_Fuel;
                        den_u = m_Nu[iCurrentCycle][ii];
                        num_b = m_Nb_N2[iCurrentCycle][ii] * z_N2b + m_Nb_O2[iCurrentCycle][ii] * z_O2b + m_Nb_Ar[iCurrentCycle][ii] * z_Arb + m_Nb_CO2[iCurrentCycle][ii] * z_CO2b + m_Nb_H2O[iCurrentCycle][ii] * z_H2Ob + m_Nb_H2[iCurrentCycle][ii] * z_H2b + m_Nb_CO[iCurrentCycle][ii] * z_COb + m_Nb_CH4[iCurrentCycle][ii] * z_CH4b + m_Nb_Fuel[iCurrentCycle][ii] * z_Fuelb;
                        den_b = m_Nb[iCurrentCycle][ii];
                    }

                    // At the first two-zone sample both zones start from the unburned heat
                    // capacity, or from 0 if the unburned mole count is below the threshold. After
                    // that a zone recomputes its value only when its mole count reaches
                    // MolesInBurnt and otherwise falls back to a stored earlier value, so the
                    // burned zone uses an inherited value until it has enough moles.
                    if (ii == nSOC + 1)
                    {
                        if (Math.Abs(den_u) >= MolesInBurnt)
                        {
                            cp_u = num_u / den_u;
                            cp_u_prev = cp_u;
                            cp_b = cp_u;
                            cp_b_prev = cp_b;
                        }
                        else
                        {
                            cp_u = 0.0f;
                            cp_u_prev = 0.0f;
                            cp_b = 0.0f;
                            cp_b_prev = 0.0f;
                        }
                    }
                    else if (Math.Abs(den_u) >= MolesInBurnt)
                    {
                        if (Math.Abs(den_b) >= MolesInBurnt)
                        {
                            cp_u_prev = cp_u;
                            cp_u = num_u / den_u;
                            cp_b_prev = cp_b;
                            cp_b = num_b / den_b;
                        }
                        else
                        {
                            cp_u_prev = cp_u;
                            cp_u = num_u / den_u;
                            cp_b = cp_b_prev;
                        }
                    }
                    else
                    {
                        cp_u = cp_u_prev;
                        if (Math.Abs(den_b) >= MolesInBurnt)
                        {
                            cp_u = cp_u_prev;
                            cp_b_prev = cp_b;
                            cp_b = num_b / den_b;
                        }
                    }

                    float cv_u = cp_u - GasConstant;
                    float cv_b = cp_b - GasConstant;
                    // A zero cp, as when the unburned count was below the threshold at the first
                    // sample, gives k = 0 and one counted error.
                    if (cv_u != 0 && cp_u != 0)
                    {
                        m_ku[iCurrentCycle][ii] = cp_u / cv_u;
                    }
                    else
                    {
                        m_ku[iCurrentCycle][ii] = 0.0F;
                        display("*** ERROR *** cvu = 0 or cpu = 0", iIndentLevel);
                        iErrorCount++;
                    }
                    if (cv_b != 0 && cp_b != 0)
                    {
                        m_kb[iCurrentCycle][ii] = cp_b / cv_b;
                    }
                    else
                    {
                        m_kb[iCurrentCycle][ii] = 0.0F;
                        display("*** ERROR *** cpb = 0 or cpu = 0", iIndentLevel);
                        iErrorCount++;
                    }

                    float dkdthetau;
                    // Both dk terms are zero for the first two two-zone samples, because ii−1 must
                    // exceed nSOC+1, and whenever either k involved is zero.
                    if (ii - 1 > nSOC + 1)
                    {
                        if (m_ku[iCurrentCycle][ii - 1] != 0 && m_ku[iCurrentCycle][ii] != 0)
                        {
                            dkdthetau = m_ku[iCurrentCycle][ii] - m_ku[iCurrentCycle][ii - 1];
                        }
                        else
                        {
                            dkdthetau = 0.0F;
                        }
                    }
                    else
                    {
                        dkdthetau = 0.0F;
                    }

                    float dkdthetab;
                    if (ii - 1 > nSOC + 1)
                    {
                        if (m_kb[iCurrentCycle][ii - 1] != 0 && m_kb[iCurrentCycle][ii] != 0)
                        {
                            dkdthetab = m_kb[iCurrentCycle][ii] - m_kb[iCurrentCycle][ii - 1];
                        }
                        else
                        {
                            dkdthetab = 0.0F;
                        }
                    }
                    else
                    {
                        dkdthetab = 0.0F;
                    }

                    // Per-unit-heat consumption of combustibles, computed as in the first pass but
                    // without error reports for zero amounts.
                    float fuelSum = m_Nu_H2[iCurrentCycle][ii] + m_Nu_CO[iCurrentCycle][ii] + m_Nu_CH4[iCurrentCycle][ii] + m_Nu_Fuel[iCurrentCycle][ii];
                    float C_Fuel;
                    if (fuelSum != 0)
                    {
                        C_Fuel = (m_LHV_Fuel * m_Mol_Fuel * m_Nu_Fuel[iCurrentCycle][ii] + 243921.52f * m_Nu_H2[iCurrentCycle][ii] + 282901f * m_Nu_CO[iCurrentCycle][ii] + 890331f * m_Nu_CH4[iCurrentCycle][ii]) / fuelSum;
                    }
                    else
                    {
                        C_Fuel = m_LHV_Fuel;
                    }

                    float fuel_H2, fuel_CO, fuel_CH4, fuel_Fuel;
                    if (fuelSum != 0 && C_Fuel != 0)
                    {
                        fuel_H2 = 1.0F / C_Fuel * m_Nu_H2[iCurrentCycle][ii] / fuelSum;
                        fuel_CO = 1.0F / C_Fuel * m_Nu_CO[iCurrentCycle][ii] / fuelSum;
                        fuel_CH4 = 1.0F / C_Fuel * m_Nu_CH4[iCurrentCycle][ii] / fuelSum;
                        fuel_Fuel = 1.0F / C_Fuel * m_Nu_Fuel[iCurrentCycle][ii] / fuelSum;
                    }
                    else
                    {
                        fuel_Fuel = 0.0F;
                        fuel_H2 = 0.0F;
                        fuel_CO = 0.0F;
                        fuel_CH4 = 0.0F;
                    }
                    float coef_O2 = fuel_Fuel * (m_X_C + m_X_H / 4F - m_X_O / 2F) + fuel_H2 * 1F / 2F + fuel_CO * 1F / 2F + fuel_CH4 * 2F;

                    //moles of unburned mixture moving to the burned zone per unit of heat released
                    float tr_N2, tr_O2, tr_Ar, tr_CO2, tr_H2O, tr_H2, tr_CO, tr_CH4, tr_Fuel;
                    // Unburned mixture moved into the burned zone per unit heat, in the unburned
                    // proportions, scaled so that the fuel moved equals fuel_Fuel; if the unburned
                    // zone holds 50 N2 per fuel, 50·fuel_Fuel of N2 moves. With no unburned fuel,
                    // nothing moves.
                    if (m_Nu_Fuel[iCurrentCycle][ii] != 0)
                    {
                        tr_N2 = m_Nu_N2[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_O2 = m_Nu_O2[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_Ar = m_Nu_Ar[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_CO2 = m_Nu_CO2[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_H2O = m_Nu_H2O[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_H2 = m_Nu_H2[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_CO = m_Nu_CO[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_CH4 = m_Nu_CH4[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                        tr_Fuel = m_Nu_Fuel[iCurrentCycle][ii] * fuel_Fuel / m_Nu_Fuel[iCurrentCycle][ii];
                    }
                    else
                    {
                        tr_N2 = 0.0F;
                        tr_O2 = 0.0F;
                        tr_Ar = 0.0F;
                        tr_CO2 = 0.0F;
                        tr_H2O = 0.0F;
                        tr_H2 = 0.0F;
                        tr_CO = 0.0F;
                        tr_CH4 = 0.0F;
                        tr_Fuel = 0.0F;
                    }

                    // If the moved mixture brings less O2 than combustion needs, every transfer
                    // scales by coef_O2/tr_O2 so that exactly the needed O2 moves; needing 2.5e-6
                    // with 2.0e-6 carried moves 1.25 times more of every species.
                    if (coef_O2 > tr_O2 && tr_O2 != 0)
                    {
                        tr_N2 = tr_N2 * coef_O2 / tr_O2;
                        tr_Ar = tr_Ar * coef_O2 / tr_O2;
                        tr_CO2 = tr_CO2 * coef_O2 / tr_O2;
                        tr_H2O = tr_H2O * coef_O2 / tr_O2;
                        tr_H2 = tr_H2 * coef_O2 / tr_O2;
                        tr_CO = tr_CO * coef_O2 / tr_O2;
                        tr_CH4 = tr_CH4 * coef_O2 / tr_O2;
                        tr_Fuel = tr_Fuel * coef_O2 / tr_O2;
                        tr_O2 = tr_O2 * coef_O2 / tr_O2;
                    }

                    float coef_All = coef_O2 + fuel_H2 + fuel_CO + fuel_CH4 + fuel_Fuel;
                    float coef_CO2 = fuel_Fuel * m_X_C + fuel_CO * 1F + fuel_CH4 * 1F;
                    float coef_H2O = fuel_Fuel * (m_X_H / 2F) + fuel_H2 * 1F + fuel_CH4 * 2F;
                    float Sum_products = coef_CO2 + coef_H2O;

                    //change of unburned moles per unit of heat released
                    float coef_dNu_N2 = -1F * tr_N2;
                    float coef_dNu_O2 = -1F * tr_O2;
                    float coef_dNu_Ar = -1F * tr_Ar;
                    float coef_dNu_CO2 = -1F * tr_CO2;
                    float coef_dNu_H2O = -1F * tr_H2O;
                    float coef_dNu_H2 = -1F * tr_H2;
                    float coef_dNu_CO = -1F * tr_CO;
                    float coef_dNu_CH4 = -1F * tr_CH4;
                    float coef_dNu_Fuel = -1F * tr_Fuel;
                    float coef_dNu = coef_dNu_N2 + coef_dNu_O2 + coef_dNu_Ar + coef_dNu_CO2 + coef_dNu_H2O + coef_dNu_H2 + coef_dNu_CO + coef_dNu_CH4 + coef_dNu_Fuel;

                    //change of burned moles per unit of heat released
                    float coef_dNb = -1F * coef_dNu - coef_All + Sum_products;
                    float coef_dNb_N2 = tr_N2;
                    float coef_dNb_O2 = tr_O2 - coef_O2;
                    float coef_dNb_Ar = tr_Ar;
                    float coef_dNb_CO2 = tr_CO2 + coef_CO2;
                    float coef_dNb_H2O = tr_H2O + coef_H2O;
                    float coef_dNb_H2 = tr_H2 - fuel_H2;
                    float coef_dNb_CO = tr_CO - fuel_CO;
                    float coef_dNb_CH4 = tr_CH4 - fuel_CH4;
                    float coef_dNb_Fuel = tr_Fuel - fuel_Fuel;

                    //enthalpy carried from the unburned to the burned zone
                    float h_Transfer = coef_dNu * cp_u * m_Tu[iCurrentCycle][ii];
                    float coef_Hu = -h_Transfer;
                    float coef_Hb = h_Transfer;

                    // Each zone's first-law coefficients on dP, dV and dk use that zone's own
                    // volume and k, in the same form as the single-zone equation.
                    float u_dP, u_dV, u_dk;
                    if (m_ku[iCurrentCycle][ii] - 1f != 0f)
                    {
                        u_dP = 1f / (m_ku[iCurrentCycle][ii] - 1f) * m_Vu[iCurrentCycle][ii];
                        u_dV = m_ku[iCurrentCycle][ii] / (m_ku[iCurrentCycle][ii] - 1f) * SPresTr[ii];
                        u_dk = -(SPresTr[ii] * m_Vu[iCurrentCycle][ii]) / (float)System.Math.Pow((double)(m_ku[iCurrentCycle][ii] - 1f), 2.0);
                    }
                    else
                    {
                        u_dP = 0f;
                        u_dV = 0f;
                        u_dk = 0f;
                    }

                    float b_dP, b_dV, b_dk;
                    if (m_kb[iCurrentCycle][ii] - 1f != 0f)
                    {
                        b_dP = 1f / (m_kb[iCurrentCycle][ii] - 1f) * m_Vb[iCurrentCycle][ii];
                        b_dV = m_kb[iCurrentCycle][ii] / (m_kb[iCurrentCycle][ii] - 1f) * SPresTr[ii];
                        b_dk = -(SPresTr[ii] * m_Vb[iCurrentCycle][ii]) / (float)System.Math.Pow((double)(m_kb[iCurrentCycle][ii] - 1f), 2.0);
                    }
                    else
                    {
                        b_dP = 0f;
                        b_dV = 0f;
                        b_dk = 0f;
                    }

                    // The two zone balances share dP and must satisfy dVu + dVb = dV; multiplying
                    // the unburned balance by dVRatio = b_dV/u_dV lets its volume term replace the
                    // burned one, leaving dQ as the only unknown. With u_dV = 0 the ratio falls
                    // back to 1.
                    float dVRatio;
                    if (u_dV != 0f)
                    {
                        dVRatio = b_dV / u_dV;
                    }
                    else
                    {
                        dVRatio = 1f;
                    }

                    // After nEOC the burned-zone dk contribution is zero in both the heat equation
                    // and the burned volume equation.
                    float b_dkTerm = ii < nEOC ? b_dk * dkdthetab : 0f;

                    // Solving the combined balance: the numerator gathers the pressure, volume and
                    // dk terms, the denominator is 1 − coef_Hb − coef_Hu·dVRatio, and a zero
                    // denominator gives dQ = 0.
                    if (1f - coef_Hb - coef_Hu * dVRatio != 0f)
                    {
                        m_dQ[iCurrentCycle][ii] = ((b_dP + u_dP * dVRatio) * dPdt[ii] + b_dV * m_dV[ii] + b_dkTerm + u_dk * dVRatio * dkdthetau) / (1f - coef_Hb - coef_Hu * dVRatio);
                    }
                    else
                    {
                        m_dQ[iCurrentCycle][ii] = 0f;
                    }

                    // These mole changes are added at the next sample, as in the first pass.
                    dNu = coef_dNu * m_dQ[iCurrentCycle][ii];
                    dNu_N2 = coef_dNu_N2 * m_dQ[iCurrentCycle][ii];
                    dNu_O2 = coef_dNu_O2 * m_dQ[iCurrentCycle][ii];
                    dNu_Ar = coef_dNu_Ar * m_dQ[iCurrentCycle][ii];
                    dNu_CO2 = coef_dNu_CO2 * m_dQ[iCurrentCycle][ii];
                    dNu_H2O = coef_dNu_H2O * m_dQ[iCurrentCycle][ii];
                    dNu_H2 = coef_dNu_H2 * m_dQ[iCurrentCycle][ii];
                    dNu_CO = coef_dNu_CO * m_dQ[iCurrentCycle][ii];
                    dNu_CH4 = coef_dNu_CH4 * m_dQ[iCurrentCycle][ii];
                    dNu_Fuel = coef_dNu_Fuel * m_dQ[iCurrentCycle][ii];
                    dNb = coef_dNb * m_dQ[iCurrentCycle][ii];
                    dNb_N2 = coef_dNb_N2 * m_dQ[iCurrentCycle][ii];
                    dNb_O2 = coef_dNb_O2 * m_dQ[iCurrentCycle][ii];
                    dNb_Ar = coef_dNb_Ar * m_dQ[iCurrentCycle][ii];
                    dNb_CO2 = coef_dNb_CO2 * m_dQ[iCurrentCycle][ii];
                    dNb_H2O = coef_dNb_H2O * m_dQ[iCurrentCycle][ii];
                    dNb_H2 = coef_dNb_H2 * m_dQ[iCurrentCycle][ii];
                    dNb_CO = coef_dNb_CO * m_dQ[iCurrentCycle][ii];
                    dNb_CH4 = coef_dNb_CH4 * m_dQ[iCurrentCycle][ii];
                    dNb_Fuel = coef_dNb_Fuel * m_dQ[iCurrentCycle][ii];

                    //volume changes of the two zones
                    if (u_dV != 0f && b_dV != 0f)
                    {
                        // Each zone's volume change follows from its own balance with the dQ just
                        // found, and becomes the step added at the next sample; if either volume
                        // coefficient is zero, the whole cylinder change goes to the unburned zone
                        // and an error is counted.
                        coef_dVu = (-coef_Hu * m_dQ[iCurrentCycle][ii] - u_dP * dPdt[ii] - u_dk * dkdthetau) / u_dV;
                        coef_dVb = ((1f - coef_Hb) * m_dQ[iCurrentCycle][ii] - b_dP * dPdt[ii] - b_dkTerm) / b_dV;
                    }
                    else
                    {
                        coef_dVu = m_dV[ii];
                        coef_dVb = 0.0F;
                        display("*** ERROR *** Coeff_dVu = 0 or Coeff_dVb = 0", iIndentLevel);
                        iErrorCount++;
                    }
                }

                // Final per-degree rate over all samples; samples up to nSOC keep the first-pass
                // dQ, and those from nSOC+1 up to EVO carry the two-zone dQ.
                for (int ii = 0; ii < N_Trace; ii++)
                {
                    m_RoHR[iCurrentCycle][ii] = m_dQ[iCurrentCycle][ii] / m_EncRes;
                }

                // Cumulative heat is rebuilt from the final dQ with the same one-sample lag.
                m_HR[iCurrentCycle][0] = 0;
                for (int ii = 1; ii < N_Trace; ii++)
                {
                    m_HR[iCurrentCycle][ii] = m_HR[iCurrentCycle][ii - 1]+ m_dQ[iCurrentCycle][ii-1];
                }

                // Calculate Maximum Heat Release
                m_MRoHR = m_RoHR[iCurrentCycle][0];
                // Peak per-degree rate and its sample; the index is written only when a later
                // sample exceeds the running maximum.
                for (int ii = 1;ii< N_Trace; ii++)
                {
                    if (m_RoHR[iCurrentCycle][ii] > m_MRoHR)
                    {
                        m_MRoHR = m_RoHR[iCurrentCycle][ii];
                        m_Idx_LMRoHR = ii;
                    }
                }
                // Angle of the peak from cycle 0 of tqca, converted from degrees to radians; for
                // example 10° gives ≈ 0.1745 rad.
                m_LMRoHR = m_tqca.Data[0][m_Idx_LMRoHR] * (float)(Math.PI / 180.0);

                // Calculate total heat released
                m_HRTOT = m_HR[iCurrentCycle][0];
                // Total heat released is the maximum of the cumulative curve rather than its last
                // value, so a fall after the peak does not reduce it.
                for (int ii = 1; ii < N_Trace; ii++)
                {
                    if (m_HR[iCurrentCycle][ii] > m_HRTOT)
                    {
                        m_HRTOT = m_HR[iCurrentCycle][ii];
                    }
                }

                //smooth the rate of heat release
                Rates_final[0] = m_RoHR[iCurrentCycle][0];
                // The final rate is smoothed again with the same 5-point scheme for the
                // combustion-start search below.
                Rates_final[1] = (m_RoHR[iCurrentCycle][0] + m_RoHR[iCurrentCycle][1] + m_RoHR[iCurrentCycle][2]) / 3f;
                for (int ii = 2; ii < N_Trace - 2; ii++)
                {
                    Rates_final[ii] = (m_RoHR[iCurrentCycle][ii - 2] + m_RoHR[iCurrentCycle][ii - 1] + m_RoHR[iCurrentCycle][ii] + m_RoHR[iCurrentCycle][ii + 1] + m_RoHR[iCurrentCycle][ii + 2]) / 5f;
                }
                Rates_final[N_Trace - 2] = (m_RoHR[iCurrentCycle][N_Trace - 3] + m_RoHR[iCurrentCycle][N_Trace - 2] + m_RoHR[iCurrentCycle][N_Trace - 1]) / 3f;
                Rates_final[N_Trace - 1] = m_RoHR[iCurrentCycle][N_Trace - 1];

                // calculate combustion start to show this as well
                m_CASOC = m_tqca.Data[0][1] * (float)(Math.PI / 180.0);
                // The start search runs only up to the sample of peak rate, using the same 1 J/deg
                // threshold as the first pass. The value is stored in radians.
                for (int ii = 1; ii < m_Idx_LMRoHR; ii++)
                {
                    if (Rates_final[ii] < 1f)
                    {
                        m_CASOC = m_tqca.Data[0][ii] * (float)(Math.PI / 180.0);
                    }
                }
                // Scalars are saved per cycle; these arrays back the scalar getters and survive
                // PostCalculate.
                m_aCASOC[iCurrentCycle] = m_CASOC;
                m_aLMRoHR[iCurrentCycle] = m_LMRoHR;
                // The peak was found on the per-degree rate; it is kept in J/rad like the output rate.
                m_aMRoHR[iCurrentCycle] = m_MRoHR * (float)(180.0 / Math.PI);
                m_aHRTOT[iCurrentCycle] = m_HRTOT;

                for (int ii = 0; ii < N_Trace; ii++)
                {
                    // The output rate is dQ per crank degree (dQ / m_EncRes) multiplied by 180/π
                    // (≈ 57.296), in J/rad. m_RoHR is then set to it, replacing the per-degree
                    // values computed above.
                    base.Data[iCurrentCycle][ii] = (float)(m_dQ[iCurrentCycle][ii] / m_EncRes * 180.0 / Math.PI);
                    m_RoHR[iCurrentCycle][ii] = Data[iCurrentCycle][ii]; //Rate of Heat Release
                }

            }
            catch (Exception ex)
            {
                // An exception thrown mid-cycle leaves the cycle already marked as run, so a
                // repeat call for it returns 0 without recomputing.
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Evaluates JANAF[0]·T^6 + … + JANAF[6] using Math.Pow in double, casting each term to
        /// float, and needs at least seven coefficients. Example with the Fuel rows: 0.4112·500 +
        /// 46.6082 ≈ 252.2; the Ar rows give 20.786 at any temperature.
        /// </summary>
        protected float PolySum(float[] JANAF, float Tu)
        {
            return JANAF[0] * (float)Math.Pow((double)Tu, 6.0) + JANAF[1] * (float)Math.Pow((double)Tu, 5.0) + JANAF[2] * (float)Math.Pow((double)Tu, 4.0) + JANAF[3] * (float)Math.Pow((double)Tu, 3.0) + JANAF[4] * (float)Math.Pow((double)Tu, 2.0) + JANAF[5] * (float)Math.Pow((double)Tu, 1.0) + JANAF[6] * (float)Math.Pow((double)Tu, 0.0);
        }

        /// <summary>
        /// Releases the input calculations and many per-sample arrays once processing ends, so the
        /// getters that read those arrays stop working, while the m_a* scalar arrays stay.
        /// m_bCalcRunForThisCycle is created only in the constructor, so after this call Calculate
        /// cannot run on the same instance without the catch counting an error.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                m_presTrace = null;
                m_vol = null;
                m_tqca = null;
                m_trtime = null;
                m_RoHR = null;
                m_HR = null;
                m_Vu = null;
                m_Vb = null;
                m_Tu = null;
                m_Tb = null;
                m_N = null;
                m_N_N2 = null; 
                m_N_O2 = null; 
                m_N_CO2 = null; 
                m_N_Ar = null; 
                m_N_H2O = null;
                m_N_H2 = null; 
                m_N_CO = null; 
                m_N_CH4 = null; 
                m_N_Fuel = null; 
                m_Nb = null; 
                m_Nb_N2 = null; 
                m_Nb_O2 = null; 
                m_Nb_CO2 = null; 
                m_Nb_Ar = null; 
                m_Nb_CO = null; 
                m_Nb_CH4 = null; 
                m_Nb_Fuel = null; 
                m_Nu = null; 
                m_Nu_N2 = null; 
                m_Nu_O2 = null; 
                m_Nu_CO2 = null; 
                m_Nu_Ar = null; 
                m_Nu_H2O = null; 
                m_Nu_H2 = null; 
                m_Nu_CO = null; 
                m_Nu_CH4 = null; 
                m_Nu_Fuel = null;
                m_JANAF_O2_T1 = null; 
                m_JANAF_Ar_T1 = null; 
                m_JANAF_CO2_T1 = null; 
                m_JANAF_H2O_T1 = null; 
                m_JANAF_H2_T1 = null; 
                m_JANAF_CO_T1 = null; 
                m_JANAF_CH4_T1 = null; 
                m_JANAF_Fuel_T1 = null; 
                m_JANAF_N2_T2 = null; 
                m_JANAF_O2_T2 = null; 
                m_JANAF_Ar_T2 = null;
                m_JANAF_CO2_T2 = null; 
                m_JANAF_H2O_T2 = null; 
                m_JANAF_H2_T2 = null; 
                m_JANAF_CO_T2 = null; 
                m_JANAF_CH4_T2 = null; 
                m_JANAF_Fuel_T2 = null; 
                m_ku = null; 
                m_kb = null; 
                m_dQ = null; 
                m_bCalcRunForThisCycle = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n" +
                    "\n" +
                    "Please copy this information and report this incident to WelreNor, Inc.\n" +
                    "\n" +
                            ex.ToString(), iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Registers the five properties of one operating input, which SetDZHRProperty reads by
        /// name plus suffix: the type, the signal name, the fixed value, and the start and end of
        /// the averaging range; here the input is the EGR rate in percent.
        /// </summary>
        protected void AddEGRRateProperties()
        {
            GlobalProperties.Add(new DZHR_EGRRateProperty());
            GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
            GlobalProperties.Add(new DZHR_EGRRateValueProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
        }

        /// <summary>
        /// Same five-property pattern for relative humidity, a percentage that Calculate divides by
        /// 100 in the water-moles formula.
        /// </summary>
        protected void AddRelativeHumidityProperties()
        {
            GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
            GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for exhaust pressure, which sets the trapped residual moles at exhaust
        /// valve closing.
        /// </summary>
        protected void AddExhaustPressureProperties()
        {
            GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for exhaust temperature, the other input of the trapped residual moles; a
        /// zero value gives no trapped gas.
        /// </summary>
        protected void AddExhaustTemperatureProperties()
        {
            GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for intake flow rate, which Calculate multiplies by the cycle time span and
        /// divides by the cylinder count.
        /// </summary>
        protected void AddIntakeFlowRateProperties()
        {
            GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for intake pressure, used in the ideal-gas intake moles.
        /// </summary>
        protected void AddIntakePressureProperties()
        {
            GlobalProperties.Add(new DZHR_IntakePressureProperty());
            GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for intake temperature, used in both the intake moles and the humidity
        /// formula.
        /// </summary>
        protected void AddIntakeTemperatureProperties()
        {
            GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
        }

        /// <summary>
        /// Same pattern for the air-fuel mass ratio, which sets the intake fuel moles; a zero value
        /// gives no fuel and one counted error.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
    }
}
