/*
 * Computes a per-cylinder burn duration: the crank-angle span between the first points after
 * ignition where the cycle's cumulative heat release reaches the Start and End percentages of its
 * peak, scaled by combustion efficiency. The result is stored as one value per cycle, in radians.
 * For ordinary test objects, AddDependencies registers the HR trace, crank angle, ignition and
 * combustion-efficiency parents, PreCalculate turns the two percentages into fractions, and
 * Calculate runs per cycle. For the engine-average object, it instead collects per-cylinder
 * calculations carrying this one's properties and links them as its only parents. The Start and
 * End values are appended to the alias, so calculations with different limits get different
 * aliases.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.HeatRelease
{
    public class CHRBURN : CCalculation
    {
        private CCalculation m_hr;
        private CCalculation m_tqca;
        /// <summary>
        /// Start and End limits as fractions; after PreCalculate, 10 percent is held as 0.1.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;

        public CHRBURN()
        {
            Name = "HRBURN";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Heat Release";
            Settings.UnitType = "ANGLE";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;

            SpecificProperties.Add(new CHRBURNStartProperty());
            SpecificProperties.Add(new CHRBURNEndProperty());

            AddCombustionEfficiencyProperties();
            AddIgnitionProperties();
            AddPolytropicProperties();

            AddEngineAverageProperties();
        }

        /// <summary>
        /// Appends Start, then End, each left-padded with zeros to two characters. Limits 5 and 10
        /// add "05" then "10", while 100 stays three characters.
        /// </summary>
        public override string Alias
        {
            get
            {
                String alias = base.Alias;

                CCalculationProperty property;

                // Add any needed alias parameters
                property = SpecificProperties.Find("Start");
                if (property != null)
                {
                    alias += property.Calculate().PadLeft(2, '0');
                }

                // Add any needed alias parameters
                property = SpecificProperties.Find("End");
                if (property != null)
                {
                    alias += property.Calculate().PadLeft(2, '0');
                }

                return alias;
            }
        }

        /// <summary>
        /// Shows the limits dialog. On OK it copies the dialog's Start and End into the matching
        /// properties and returns true; any other result changes nothing and returns false.
        /// </summary>
        public override bool GetProperties()
        {
            CHRBURNPropertiesForm propForm = new CHRBURNPropertiesForm();
            if (propForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Add any needed alias parameters
                CCalculationProperty property = SpecificProperties.Find("Start");
                if (property != null)
                {
                    property.Value = propForm.Start;
                }
                property = SpecificProperties.Find("End");
                if (property != null)
                {
                    property.Value = propForm.End;
                }
                return true;
            }
            return false;
        }
        #region Dependencies

        // Adds any children dependencies needed to calculate the calculation
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int errors = 0;
            try
            {
                // Any object other than the one named EA gets the per-cylinder parents.
                if (testObj.Name != "EA")
                {
                    errors += base.AddDependency(testObj, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
                    errors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                    errors += base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    errors += base.AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // The engine-average path collects calculations into a separate list first, so
                    // nothing is linked when that list comes back empty.
                    CCalculationCollection engCalcList = new CCalculationCollection();
                    errors += AddEngineAverageDependencies(engCalcList, calculations, globalProperties, display, iIndentLevel);

                    if (engCalcList.Count <= 0)
                    {
                        return errors;
                    }

                    // Clearing Parents makes the engine-average entries the only parents of this
                    // calculation.
                    Parents.Clear();

                    for (int i = 0; i < engCalcList.Count; i++)
                    {
                        engCalcList[i].Children.Clear(); // remove self dependencies - happens only if dependency had already been calculated

                        // Each entry is given this calculation's property collections, so its
                        // alias and limits match this one's.
                        engCalcList[i].SpecificProperties = SpecificProperties;
                        engCalcList[i].GlobalProperties = GlobalProperties;

                        // An existing calculation with the same alias on the same first input
                        // signal is reused instead of adding a duplicate. Either way it becomes a
                        // parent, and this calculation becomes its child.
                        CCalculation newCalc = calcList.FindAlias(engCalcList[i].Alias, engCalcList[i].InputSignals[0]);
                        if (newCalc == null)
                        {
                            calcList.Add(engCalcList[i]);
                            newCalc = engCalcList[i];
                        }

                        newCalc.Children.Add(this);
                        Parents.Add(newCalc);
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
                errors++;
            }

            return errors;
        }

        #endregion

        #region Calculation

        // Perform any pre-calculation calculations
        //   - Ensure parents are available
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int errors = 0;

            try
            {
                // Ordinary objects need both HR and tqca; the engine-average branch only sizes
                // Data.
                if (testObj.Alias != "EA")
                {
                    m_hr = Parents.Find("HR", testObj);
                    if (m_hr == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "HR", iIndentLevel + 1);
                        errors++;
                        CancelProcessing(display, iIndentLevel);
                        return errors;
                    }
                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        errors++;
                        CancelProcessing(display, iIndentLevel);
                        return errors;
                    }

                    // Collect the property values needed for calculation
                    CCalculationProperty property = SpecificProperties.Find("Start");
                    if (property == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        errors++;
                        CancelProcessing(display, iIndentLevel);
                        return errors;
                    }
                    m_fStart = float.Parse(property.Calculate());

                    property = SpecificProperties.Find("End");
                    if (property == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        errors++;
                        CancelProcessing(display, iIndentLevel);
                        return errors;
                    }
                    m_fEnd = float.Parse(property.Calculate());

                    // adjust starts and ends to 0 fraction of 1
                    m_fStart /= 100.0f;
                    m_fEnd /= 100.0f;

                    SetDataSize(m_hr);
                }
                else
                {
                    // Allocates one single-value row per row of the first parent's Data. With no
                    // parents, Data is left as it was.
                    if (Parents.Count > 0)
                    {
                        Data = new float[Parents[0].Data.Length][];
                        for (int i = 0; i < Data.Length; i++)
                        {
                            Data[i] = new float[1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
                errors++;
            }

            return errors;
        }

        // Perform the calculation
        // iCurrentCycle = the cycle being calculated
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int errors = 0;
            try
            {
                // Get the raw data
                float caign		= GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
                // hr is this cycle's cumulative heat release and cyca the shared crank angles;
                // both are indexed together.
                float[] hr		= m_hr.Data[iCurrentCycle];
                float[] cyca	= m_tqca.Data[0];

                // Efficiency defaults to 100 percent, in which case the thresholds are plain
                // fractions of the peak.
                float combEfficiency = 100.0f;
                errors += GetCombustionEfficiency(iCurrentCycle, display, iIndentLevel, ref combEfficiency);

                // Calculate the HRBURN value

                // Get the maximium hrheat release
                float hrmax = hr[0];
                for (int i = 1; i < hr.Length; i++)
                {
                    if (hr[i] > hrmax)
                    {
                        hrmax = hr[i];
                    }
                }

                // Thresholds rise when efficiency is below 100. Start 0.1, peak 500 and efficiency
                // 80 give 0.1·500/80·100 = 62.5 instead of 50.
                float hrStart = m_fStart * hrmax / combEfficiency * 100.0f;
                float hrEnd   = m_fEnd * hrmax / combEfficiency * 100.0f;

                // Find the first cylinder angle at or after ignition
                int nIdx = 0;
                // nIdx walks forward through three consecutive searches and is never reset, so
                // each search starts where the previous one stopped.
                for (; nIdx < cyca.Length; nIdx++)
                {
                    if (cyca[nIdx] >= caign)
                    break;
                }

                // If the start threshold is never reached, fHRQ0 stays at the first angle and nIdx
                // is already at the end. The end search then finds nothing, and the result is 0.
                float fHRQ0 = cyca[0];
                for (; nIdx < cyca.Length; nIdx++)
                {
                    if (hr[nIdx] >= hrStart)
                    {
                        fHRQ0 = cyca[nIdx];
                        break;
                    }
                }

                // The end search begins at the start index, so when hrEnd is at or below hrStart
                // the same sample matches and the duration is 0. If the end threshold is never
                // reached, the duration is also 0.
                float fHRQ1 = fHRQ0;
                for (; nIdx < cyca.Length; nIdx++)
                {
                    if (hr[nIdx] >= hrEnd)
                    {
                        fHRQ1 = cyca[nIdx];
                        break;
                    }
                }
                // Converts degrees to radians; a span of 10 is stored as about 0.1745.
                Data[iCurrentCycle][0] = (float)((fHRQ1-fHRQ0) * Math.PI / 180.0f);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
                errors++;
            }

            return errors;
        }

        // Remove any precalculated data stored for the calculation
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            // Releases the parent references, so PreCalculate has to run again before the next
            // Calculate.
            int errors = 0;

            try
            {
                // Release any references
                m_hr = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
                errors++;
            }

            return errors;
        }

        #endregion
    }
}
