/*
 * Computes one pressure-typed value per cycle for each cylinder test object, and an engine-average
 * form for the object named "EA". AddDependencies registers the tqca and dVol parents,
 * PreCalculate looks up the RAW, tqca and dVol parents and sizes Data, Calculate fills one slot
 * per cycle, and PostCalculate clears the cached parents. The three parent fields are shared state
 * that PreCalculate must set before Calculate runs.
 */
using System;
using QUATETRA.Configuration;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.MEP
{
public class CULMEP : QUATETRA.Calculations.CCalculation
{
    /// <summary>
    /// Set in PreCalculate and cleared in PostCalculate; Calculate reads one row per cycle from it.
    /// </summary>
    private QUATETRA.Calculations.CCalculation m_presTrace;
    /// <summary>
    /// Calculate reads only row 0, so this input is the same for every cycle.
    /// </summary>
    private QUATETRA.Calculations.CCalculation m_tqca;
    private QUATETRA.Calculations.CCalculation m_dVol;
  
    public CULMEP()
    {
        this.Name = "ULMEP";
        this.Settings.Type = QUATETRA.Calculations.CalculationTypes.Parameter;
        this.Settings.Group = "MEP";
        this.Settings.UnitType = "PRESSURE";
        this.Settings.EnableCylinder = true;
        this.Settings.EnableEngine = true;

        this.AddEngineAverageProperties();
    }

    public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, QUATETRA.Calculations.CCalculationPropertyCollection globalProperties, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
    {
        int iErrorCount = 0;

        try
        {
            // The "EA" object takes the engine-average path instead of a per-cylinder calculation.
            if (testObj.Name != "EA")
            {
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                iErrorCount += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += this.AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);

            }
            else
            {
                iErrorCount += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                
            }

        }
        catch (Exception e)
        {
            // Any exception counts as a single error and is reported indented one level deeper.
            display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Vendor Co.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
            iErrorCount++;
        }

        return iErrorCount;
    }

    protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
    {
        int iErrorCount = 0;

        try
        {
            if (testObj.Name != "EA")
            {
                // Each failed lookup adds one error, cancels processing and returns at once, so
                // the later parents are never searched.
                m_presTrace = this.Parents.Find("RAW", testObj);
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    this.CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_tqca = this.Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    this.CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_dVol = this.Parents.Find("dVol", testObj);
                if (m_dVol == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "dVol", iIndentLevel + 1);
                    iErrorCount++;
                    this.CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                // Output size follows the RAW parent, so Data needs a row for each cycle that
                // Calculate will index.
                SetDataSize(m_presTrace);
            }
            else
            {
                // With no parents, Data is left untouched.
                if (this.Parents.Count > 0)
                {
                    // Each cycle of the first parent gets a one-element row, which holds a single
                    // value per cycle.
                    this.Data = new float[this.Parents[0].Data.Length][];
                    for (int j = 0; j < Data.Length; j++)
                    {
                        this.Data[j] = new float[1];
                    }

                }

            }

        }
        catch (Exception e)
        {
            display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Vendor Co.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
            iErrorCount++;
        }

        return iErrorCount;
    }

    protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
    {
        int iErrorCount = 0;

        try
        {
            float[] fPressTrace = m_presTrace.Data[iCurrentCycle];
            float[] fTqca = m_tqca.Data[0];
            float[] fDVol = m_dVol.Data[0];

            // True only for cycles 0 and 1 when the logging test type is Normal; from cycle 2 on
            // it is always false.
            bool pmmFlag = (iCurrentCycle < 2 && base.Configuration.CommonSettings.LoggingSettings.TestType == CLoggingSettings.TestTypes.Normal) ? true : false;

            // The cross point sets where the window starts, and the window always ends 360 past
            // it, for example 180 to 540.
            float crossPoint = CMEP.GetCrossPoint(fPressTrace, fTqca);
            float fMep = CMEP.Calculate(crossPoint, crossPoint + 360, fTqca, fPressTrace, fDVol, pmmFlag);

            // Slot 0 of this cycle's row receives the result, which relies on PreCalculate having
            // sized Data.
            Data[iCurrentCycle][0] = fMep;

        }
        catch (Exception e)
        {
            display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Vendor Co.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
            iErrorCount++;
        }

        return iErrorCount;
    }
    
    protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
    {
        int iErrorCount = 0;

        try
        {
            // Clearing the cached parents makes the next run look them up again in PreCalculate.
            m_presTrace = null;
            m_tqca = null;
            m_dVol = null;
        }
        catch (Exception e)
        {
            display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Vendor Co.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
            iErrorCount++;
        }

        return iErrorCount;
    }

}

}
