/*
 * Finds, in each cycle of an injector's raw signal, the event that sets the largest value of the
 * chosen measure (peak amplitude, area or duration) and stores that event's start time, in
 * radians, as the cycle's single value. AddDependencies registers the RAW and tqca calculations as
 * inputs. PreCalculate resolves those inputs, reads and checks the global and specific properties,
 * and keeps the thresholds, active level and detection method in fields. Calculate reads those
 * fields on every cycle, so it relies on a PreCalculate that finished without errors. Each failing
 * step logs a message, counts one error and calls CancelProcessing.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Common;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
  /// <summary>
  /// Reports in ANGLE units and writes one value per cycle, at index 0 of that cycle's data row.
  /// </summary>
  public class CESCMain : CCalculation
  {
    /// <summary>
    /// Parent calculation that holds the raw samples, indexed by cycle; PreCalculate sets it.
    /// </summary>
    private CCalculation m_raw;
    /// <summary>
    /// Parent calculation whose first data row gives the time of each raw sample; that one row
    /// serves every cycle.
    /// </summary>
    private CCalculation m_tqca;
    /// <summary>
    /// True only when the active level property reads "high" in any letter case; any other value
    /// selects active low.
    /// </summary>
    private bool m_bActiveHigh;
    private bool m_bUnipolar;
    /// <summary>
    /// When true, the two thresholds hold percentages of each cycle's min-to-max range and become
    /// signal levels inside Calculate; when false they are already in system units.
    /// </summary>
    private bool m_bUsePercentage;
    /// <summary>
    /// An active-high event starts when a sample rises above this level; an active-low event ends
    /// when a sample rises above it.
    /// </summary>
    private float m_fLowToHighThreshold;
    /// <summary>
    /// An active-high event ends when a sample falls to or below this level; an active-low event
    /// starts at the first sample at or below it.
    /// </summary>
    private float m_fHighToLowThreshold;
    /// <summary>
    /// Selects whether events are ranked by peak amplitude, accumulated area or duration.
    /// </summary>
    private MainDetectionMethods m_eDetectionMethod;

    public CESCMain()
      : base()
    {
      // The constructor has no display delegate, so a failure here can only be shown in a message
      // box.
      try
      {
        Name = "ESCMain";
        Settings.Type = CalculationTypes.Parameter;
        Settings.Group = "Start And Duration";
        Settings.EnableInjection = true;
        Settings.EnableGenericTestObject = true;

        Settings.UnitType = "ANGLE";

        SpecificProperties.Add(new CInjectionMainDetectionMethodProperty());

        CStartAndDuration.AddInjectionEventsProperties(this);
        CStartAndDuration.AddGenericEventsProperties(this);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc." +
          "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
    {
      int iErrors = 0;
      try
      {
        // Both inputs are requested even when the first request fails, and their error counts are
        // added together.
        iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
        iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
      }
      catch (Exception ex)
      {
        display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display(ex.ToString(), iIndentLevel + 2);
        iErrors++;

        CancelProcessing(display, iIndentLevel + 1);
      }

      return (iErrors);
    }

    protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
    {
      int iErrors = 0;
      try
      {
        string strThresholdUnitType;
        string strActiveLevel;
        string strExpectedUnitType;
        string strActualUnitType;
        CWire oWire;
        CTransducer oTransducer;
        CCalculationProperty oProperty = null;

        // Each supported test object type keeps its threshold settings under its own global
        // property names; any other type leaves oProperty null and fails the check below.
        if (testObj.Type == TestObjectTypes.Injector)
          oProperty = GlobalProperties.Find("Injection Threshold Unit Type");
        else if (testObj.Type == TestObjectTypes.IgnitionCoil)
          oProperty = GlobalProperties.Find("Ignition Threshold Unit Type");
        else if (testObj.Type == TestObjectTypes.Generic)
          oProperty = GlobalProperties.Find("Generic Threshold Unit Type");

        if (oProperty == null)
        {
          display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        strThresholdUnitType = oProperty.Calculate();

        //if threshold unit type IS NOT percentage, check transducer/wire unit type matches threshold unit type
        m_bUsePercentage = !(String.Compare(strThresholdUnitType, ThresholdMethods.Percentage.ToString(), true) != 0);
        // The comparison ignores case, so any casing of the Percentage name turns on percentage
        // mode. Percentage thresholds skip the wire and transducer check because they scale to
        // each cycle's own range.
        if (m_bUsePercentage == false)
        {
          oWire = Configuration.Wiring.Wires.Find(testObj.Name);
          if (oWire == null)
          {
            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }
          oTransducer = oWire.Transducer;
          if (oTransducer == null)
          {
            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          strExpectedUnitType = strThresholdUnitType;
          // An analog wire counts as VOLTAGE whatever its transducer reports; other wires take the
          // transducer's unit type. The match below is exact and case-sensitive, unlike the
          // percentage test.
          strActualUnitType = oWire.Type == WireTypes.Analog ? "VOLTAGE" : oTransducer.UnitType;

          if (strActualUnitType != strExpectedUnitType)
          {
            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
            display("Expected: " + strExpectedUnitType, iIndentLevel + 2);
            display("Received: " + strActualUnitType, iIndentLevel + 2);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }
        }

        // Both parents must resolve before any threshold is read, because Calculate reads their
        // data without further checks.
        m_raw = Parents.Find("RAW", testObj);
        if (m_raw == null)
        {
          display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        m_tqca = Parents.Find("tqca", testObj);
        if (m_tqca == null)
        {
          display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        oProperty = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
        if (oProperty == null)
        {
          display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        strActiveLevel = oProperty.Calculate();
        m_bActiveHigh = (strActiveLevel.ToLower() == "high");

        // oProperty still holds the active level property at this point. The first lookup has
        // already rejected every other type, so one of these branches always runs and replaces it.
        if (testObj.Type == TestObjectTypes.Injector)
          oProperty = GlobalProperties.Find("Injection Threshold Units");
        else if (testObj.Type == TestObjectTypes.IgnitionCoil)
          oProperty = GlobalProperties.Find("Ignition Threshold Units");
        else if (testObj.Type == TestObjectTypes.Generic)
          oProperty = GlobalProperties.Find("Generic Threshold Units");

        if (oProperty == null)
        {
          display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        string strThresholdUnits = oProperty.Calculate();

        // Determine the polarity
        if (testObj.Type == TestObjectTypes.Injector ||
            testObj.Type == TestObjectTypes.Generic)
        {
          // Only injectors and generic objects have a polarity setting; ignition coils take the
          // else branch and count as unipolar.
          oProperty = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));

          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          string strPolarity = oProperty.Calculate();

          m_bUnipolar = (strPolarity.ToLower() == "unipolar");
        }
        else
          m_bUnipolar = true;


        // Bipolar signals are rejected below, so after a successful PreCalculate, Calculate only
        // sees m_bUnipolar set to true.
        if (m_bUnipolar == true)
        {
          oProperty = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
        
          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          // float.Parse throws on a malformed value; the outer catch reports it as an exception
          // and cancels.
          m_fLowToHighThreshold = float.Parse(oProperty.Calculate());

          oProperty = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
          
          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          m_fHighToLowThreshold = float.Parse(oProperty.Calculate());

          if (m_bUsePercentage == false)
          {
            // Absolute thresholds are converted once, from the configured user units into system
            // units. Percentages are left as entered and scaled per cycle.
            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnits);
            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnits);
          }
        }
        else
        {
          display("*** ERROR *** This calculation is only valid for unipolar injectors.", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        // Ignition coils and generic objects reach this point only to be rejected here, because
        // the detection method is read for injectors alone.
        if (testObj.Type == TestObjectTypes.Injector)
        {
          // The lookup uses the Name of a fresh instance, which matches the property added in the
          // constructor.
          oProperty = SpecificProperties.Find(new CInjectionMainDetectionMethodProperty().Name);
          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find detection method property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }
          // Enum.Parse is case-sensitive and throws on an unknown name; the outer catch reports
          // that.
          m_eDetectionMethod = (MainDetectionMethods)Enum.Parse(typeof(MainDetectionMethods), oProperty.Calculate());
        }
        else
        {
          display("*** ERROR *** Test Object not supported.", iIndentLevel + 1);
          iErrors++;
          CancelProcessing(display, iIndentLevel + 1);
          return (iErrors);
        }

        // The output is sized from the raw calculation only after every check has passed.
        SetDataSize(m_raw);
      }
      catch (Exception ex)
      {
        display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display(ex.ToString(), iIndentLevel + 2);
        iErrors++;

        CancelProcessing(display, iIndentLevel + 1);
      }

      return (iErrors);
    }

    /// <summary>
    /// Scans one cycle as a two-state machine: idle until a sample crosses the start level, then
    /// active until a sample crosses the end level. The best value of the measure is never reset
    /// between events, so a later event wins only by beating everything seen earlier in the cycle.
    /// Ties keep the earlier event because the comparisons are strict.
    /// </summary>
    protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
    {
      int iErrors = 0;
      try
      {
        float[] fDataRaw = m_raw.Data[iCurrentCycle];
        // The times use the same index as the raw samples, so tqca's first row must be at least as
        // long as each cycle's data.
        float[] fDataTimes = m_tqca.Data[0];

        // If no event ends while holding a new best value, the cycle reports the first time value.
        float fEventStart = fDataTimes[0];
        float fEventTime = fDataTimes[0];
        int iIndex = 0;

        if (m_bUnipolar == true)
        {

          float fLowToHighThreshold = m_fLowToHighThreshold;
          float fHighToLowThreshold = m_fHighToLowThreshold;

          if (m_bUsePercentage == true)
          {
            float fMin = fDataRaw[0];
            float fMax = fDataRaw[0];
            for (int i = 0; i < fDataRaw.Length; i++)
            {
              if (fDataRaw[i] < fMin)
                fMin = fDataRaw[i];
              if (fDataRaw[i] > fMax)
                fMax = fDataRaw[i];
            }

            // For example, min 1, max 9 and 25 % give 1 + 8 * 25 / 100 = 3.
            fLowToHighThreshold = fMin + (fMax - fMin) * m_fLowToHighThreshold / 100;
            fHighToLowThreshold = fMin + (fMax - fMin) * m_fHighToLowThreshold / 100;
          }

          if (m_bActiveHigh == true)
          {
            bool bDone = true;
            // Amplitude is compared as a magnitude, starting from the first sample's magnitude, so
            // an event must exceed that magnitude to be chosen.
            double dMaximumAmplitude = Math.Abs(fDataRaw[0]);
            double dMaximumArea = 0;
            double dCurrentArea = 0;
            double dMaximumDuration = 0;
            // bLastStop marks that the current event has set a new best value. It is cleared at
            // each event start and acted on only when the event ends.
            bool bLastStop = false;

            while (iIndex < fDataRaw.Length)
            {
              // The start sample adds nothing to area or duration; only the amplitude check looks
              // at it.
              if (bDone == true && fDataRaw[iIndex] > fLowToHighThreshold)
              {
                fEventStart = fDataTimes[iIndex];
                dCurrentArea = 0;
                bLastStop = false;

                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                {
                  if (Math.Abs(fDataRaw[iIndex]) > dMaximumAmplitude)
                  {
                    dMaximumAmplitude = Math.Abs(fDataRaw[iIndex]);
                    bLastStop = true;
                  }
                }

                bDone = false;
              }
              else if (bDone == false)
              {
                switch (m_eDetectionMethod)
                {
                  case MainDetectionMethods.Amplitude:
                    if (Math.Abs(fDataRaw[iIndex]) > dMaximumAmplitude)
                    {
                      dMaximumAmplitude = Math.Abs(fDataRaw[iIndex]);
                      bLastStop = true;
                    }
                    break;
                  case MainDetectionMethods.Area:
                    // iIndex - 1 is always valid here, because this branch runs only after an
                    // event started at an earlier index. Each sample adds its value times the time
                    // step back to the previous sample.
                    dCurrentArea += fDataRaw[iIndex] * (fDataTimes[iIndex] - fDataTimes[iIndex - 1]);
                    if (dCurrentArea > dMaximumArea)
                    {
                      dMaximumArea = dCurrentArea;
                      bLastStop = true;
                    }
                    break;
                  case MainDetectionMethods.Duration:
                    // Duration runs to the current sample, and that includes the sample that ends
                    // the event, because this switch runs before the end check.
                    double dCurrentDuration = fDataTimes[iIndex] - fEventStart;
                    if (dCurrentDuration > dMaximumDuration)
                    {
                      dMaximumDuration = dCurrentDuration;
                      bLastStop = true;
                    }
                    break;
                }

                // An event still active when the data runs out never reaches this point. It can
                // raise the best value, but it never becomes the result.
                if (fDataRaw[iIndex] <= fHighToLowThreshold)
                {
                  bDone = true;

                  if (bLastStop == true)
                    fEventTime = fEventStart;
                }
              }
              iIndex++;
            }
          }
          else //Active low...
          {
            bool bDone = true;
            // Active low ranks amplitude by the lowest signed value, not by magnitude. Starting
            // from double.MaxValue lets any finite start sample of the first event set a new best
            // value.
            double dMaximumAmplitude = double.MaxValue;
            double dMaximumArea = 0;
            double dCurrentArea = 0;
            double dMaximumDuration = 0;
            bool bLastStop = false;

            while (iIndex < fDataRaw.Length)
            {
              // An active-low event starts at or below the high-to-low level and ends only when a
              // sample rises above the low-to-high level.
              if (bDone == true && fDataRaw[iIndex] <= fHighToLowThreshold)
              {
                bLastStop = false;
                dCurrentArea = 0;
                fEventStart = fDataTimes[iIndex];

                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                {
                  if (fDataRaw[iIndex] < dMaximumAmplitude)
                  {
                    dMaximumAmplitude = fDataRaw[iIndex];
                    bLastStop = true;
                  }
                }

                bDone = false;
              }
              else if (bDone == false)
              {
                switch (m_eDetectionMethod)
                {
                  case MainDetectionMethods.Amplitude:
                    if (fDataRaw[iIndex] < dMaximumAmplitude)
                    {
                      dMaximumAmplitude = fDataRaw[iIndex];
                      bLastStop = true;
                    }
                    break;
                  case MainDetectionMethods.Area:
                    // Area sums the depth of each sample below the low-to-high threshold, so a
                    // deeper or longer dip gives a larger area.
                    dCurrentArea += (fLowToHighThreshold - fDataRaw[iIndex]) * (fDataTimes[iIndex] - fDataTimes[iIndex - 1]);
                    if (dCurrentArea > dMaximumArea)
                    {
                      dMaximumArea = dCurrentArea;
                      bLastStop = true;
                    }
                    break;
                  case MainDetectionMethods.Duration:
                    double dCurrentDuration = fDataTimes[iIndex] - fEventStart;
                    if (dCurrentDuration > dMaximumDuration)
                    {
                      dMaximumDuration = dCurrentDuration;
                      bLastStop = true;
                    }
                    break;
                }

                if (fDataRaw[iIndex] > fLowToHighThreshold)
                {
                  bDone = true;

                  if (bLastStop == true)
                    fEventTime = fEventStart;
                }
              }
              iIndex++;
            }
          }

        }

        // For example, an event time of 90 is stored as about 1.5708.
        Data[iCurrentCycle][0] = (float) (fEventTime * Math.PI / 180); // convert to radians

      }
      catch (Exception ex)
      {
        display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display(ex.ToString(), iIndentLevel + 2);
        iErrors++;

        CancelProcessing(display, iIndentLevel + 1);
      }

      return (iErrors);
    }


  }
}
