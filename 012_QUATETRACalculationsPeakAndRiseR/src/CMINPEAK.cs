/*
 * Produces an engine-level parameter, in pressure units, holding the lowest per-cycle value among
 * the "Peak" results of selected test objects. AddDependencies runs for the test object named "EA"
 * and makes each wire's test object a parent when that object's "Include <name>" global property
 * is set. PreCalculate then sizes this calculation's data from the first parent.
 * CalculateEngineAverage compares every parent's first value for the current cycle. Each phase
 * returns a count of failures instead of throwing.
 */
using System;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
    public class CMINPEAK : CCalculation
    {
        public CMINPEAK()
            : base()
        {
            Name = "MINPEAK";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Peak and Rise Rate";
            Settings.UnitType = "PRESSURE";

            Settings.EnableEngine = true;

            PeakAndRiseRate.AddPeakAndRiseRateProperties(this);
            AddEngineAverageProperties();
        }

        #region Dependency Methods

        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
            CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // Only "EA" gets dependencies; any other test object adds none and returns 0. The
                // include flag must equal the string "1" exactly, so a missing property or any
                // other value leaves that wire's Peak out.
                if (testObj.Name == "EA")
                {
                    // find any peak calcs that are selected for use
                    for (int i = 0; i < Configuration.Wiring.Wires.Count; ++i)
                    {
                        CWire curWire = Configuration.Wiring.Wires[i];

                        CCalculationProperty prop = GlobalProperties.Find(@"Include " + curWire.TestObject.Name);
                        if (prop != null && prop.Value == "1")
                            iError += AddDependency(curWire.TestObject, "Peak", calcList, calculations, globalProperties, display, iIndentLevel);
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception is reported with its full text and counted as one error; unlike the
                // other peak calculations, processing is not cancelled here.
                display.Invoke("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        #endregion


        #region Calculation Methods

        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                if (testObj.Name == "EA")
                {
                    // get the size from the parent(s)
                    if (Parents.Count > 0)
                        SetDataSize(Parents[0]);
                }
            }
            catch (Exception exc)
            {
                display.Invoke("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        protected override int CalculateEngineAverage(int iCurrentCycle, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // find the minimum across all cylinders for this peak or rise rate result
                float fMin = float.MaxValue;
                // Only element [0] of each parent's row for this cycle is compared. Starting at
                // float.MaxValue lets any real value replace it, so with no parents the stored
                // result stays float.MaxValue. Example: parent values 52.1, 49.8 and 51.0 give
                // 49.8.
                for (int i = 0; i < Parents.Count; ++i)
                {
                    if (Parents[i].Data[iCurrentCycle][0] < fMin) fMin = Parents[i].Data[iCurrentCycle][0];
                }

                Data[iCurrentCycle][0] = fMin;
            }
            catch (Exception exc)
            {
                display.Invoke("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        #endregion
    }

}
