/*
 * Produces one value per cycle for knock energy bin 2 by reading it from the KnockEnergy
 * calculation instead of computing it here. AddDependencies registers FFTKnockWindow and
 * KnockEnergy as parents, PreCalculate looks both up and sizes the data from the window trace,
 * Calculate copies the bin-2 sum for each cycle, and PostCalculate drops both references. Each
 * stage returns an error count that is zero on success. An exception is reported through the
 * display delegate and adds one to that count instead of propagating.
 */
using QUATETRA.Calculations;
using QUATETRA.Engine;
namespace Calculations.FFTKnock
{
    /// <summary>
    /// Registered per cylinder as a trace-type calculation in the FFTKnock group with pressure
    /// units. The constructor attaches the bin-2 property set as global properties, so the enable
    /// flag, angle range, threshold and multiplier can be configured alongside it.
    /// </summary>
    public class CFFTKnockEnergyBin2 : CCalculation
    {
        private QUATETRA.Calculations.CCalculation m_knkwindowTrace;
        private CFFTKnockEnergy m_calcFftKnockEnergy;
        public CFFTKnockEnergyBin2()
        {
            Name = "KnockEnergyBin2";
            Settings.Type = CalculationTypes.TRACE;
            Settings.Group = "FFTKnock";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            GlobalProperties.Add(new CFFTKnockBin2EnabledProperty());
            GlobalProperties.Add(new CFFTKnockBin2StartAngleProperty());
            GlobalProperties.Add(new CFFTKnockBin2EndAngleProperty());
            GlobalProperties.Add(new CFFTKnockBin2ThresholdProperty());
            GlobalProperties.Add(new CFFTKnockBin2MultiplierProperty());
        }
        /// <summary>
        /// The count from the base call is added to the counts from both AddDependency calls, so
        /// any non-zero total means a failure somewhere in the chain.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                iError += AddDependency(testObj, "FFTKnockWindow", calcList, calculations, globalProperties, display, iIndentLevel);    // add the trace dependency if it has not already been calculated
                iError += AddDependency(testObj, "KnockEnergy", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!" + "\n\n" +
                "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n" +
                e.ToString() + "\n\n",
                iIndentLevel + 1);
                iError++;
            }
            return iError;
        }
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // This lookup depends on AddDependencies having registered the parent first. The
                // window trace is used here only to size Data.
                m_knkwindowTrace = Parents.Find("FFTKnockWindow", testObj);
                SetDataSize(m_knkwindowTrace);
                // The cast throws if the parent named KnockEnergy is not a CFFTKnockEnergy. The
                // catch then reports it, and the field stays null.
                m_calcFftKnockEnergy = (CFFTKnockEnergy)Parents.Find("KnockEnergy", testObj);
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!" + "\n\n" +
                "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n" +
                e.ToString() + "\n\n",
                iIndentLevel + 1);
                iError++;
            }
            return iError;
        }
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // Only element 0 of the cycle's row is written. With bin 2 disabled the value is
                // 0. If PreCalculate left the field null, this access throws and counts as one
                // error.
                Data[iCurrentCycle][0] = m_calcFftKnockEnergy.Bin2Enabled ? m_calcFftKnockEnergy.Sum2(iCurrentCycle): 0;
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!" + "\n\n" +
                "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n" +
                e.ToString() + "\n\n",
                iIndentLevel + 1);
                iError++;
            }
            return iError;
        }
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // After these references are cleared, any Calculate call that runs without a new
                // PreCalculate will throw.
                m_knkwindowTrace = null;
                m_calcFftKnockEnergy = null;
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!" + "\n\n" +
                "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n" +
                e.ToString() + "\n\n",
                iIndentLevel + 1);
                iError++;
            }
            return iError;
        }
    }
}
