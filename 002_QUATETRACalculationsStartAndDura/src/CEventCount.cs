/*
 * Counts the complete events in each cycle of a raw signal and stores the count as the cycle's
 * single value. AddDependencies registers the RAW and tqca calculations. PreCalculate resolves
 * those inputs, checks units, and reads either the two unipolar thresholds or the bipolar
 * detection settings into fields. Calculate runs a two-state scan over each cycle using those
 * fields, and PostCalculate drops the references to both parent calculations, so PreCalculate must
 * run again before Calculate is used afterwards. Unlike CESCMain, this calculation accepts bipolar
 * signals and any test object type whose properties are found.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.Configuration;
using QUATETRA.Common;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
  public class CEventCount : CCalculation
  {
    /// <summary>
    /// Parent calculation with the raw samples per cycle; PreCalculate sets it and PostCalculate
    /// clears it.
    /// </summary>
    private CCalculation m_raw;
    /// <summary>
    /// Parent calculation whose first row gives the time of each sample for every cycle;
    /// PreCalculate sets it and PostCalculate clears it.
    /// </summary>
    private CCalculation m_tqca;
    private bool m_bActiveHigh;
    /// <summary>
    /// Chooses between the unipolar two-level scan and the bipolar scan on detection levels.
    /// </summary>
    private bool m_bUnipolar;
    /// <summary>
    /// When true, every threshold is a percentage that Calculate turns into a level for each cycle;
    /// when false, every threshold is already in system units.
    /// </summary>
    private bool m_bUsePercentage;
    /// <summary>
    /// Unipolar level that starts an active-high event and ends an active-low one.
    /// </summary>
    private float m_fLowToHighThreshold;
    /// <summary>
    /// Unipolar level that ends an active-high event and starts an active-low one.
    /// </summary>
    private float m_fHighToLowThreshold;
    private float m_fActiveStartThreshold;
    /// <summary>
    /// Bipolar level the signal must pass, moving away from its resting level, to start an event.
    /// </summary>
    private float m_fActiveDetectionThreshold;
    /// <summary>
    /// Bipolar level the signal must return past to end an event.
    /// </summary>
    private float m_fInactiveDetectionThreshold;
    private float m_fInactiveThreshold;

    /// <summary>
    /// The constructor has no display delegate, so a failure can only be shown in a message box.
    /// </summary>
    public CEventCount()
      : base()
    {
      try
      {
        Name = "EventCount";
        Settings.Type = CalculationTypes.Parameter;
        Settings.Group = "Start And Duration";
        Settings.EnableInjection = true;
        Settings.EnableGenericTestObject = true;

        CStartAndDuration.AddInjectionEventsProperties(this);
        CStartAndDuration.AddGenericEventsProperties(this);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc." +
          "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Appends the Event Number property's value to the base alias unless that value is "0". For
    /// example, event number 2 turns alias X into X2, while 0 keeps X. With no such property, the
    /// base alias is returned unchanged.
    /// </summary>
    public override string Alias
    {
      get
      {
        string strAlias = base.Alias;

        try
        {
          CCalculationProperty oEventNumberProperty = SpecificProperties.Find("Event Number");
          if (oEventNumberProperty != null)
          {
            string strEventNumber = oEventNumberProperty.Value;
            if (strEventNumber != "0")
              strAlias += strEventNumber;
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc." +
            "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return (strAlias);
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

        // Each supported test object type has its own threshold property names; any other type
        // leaves oProperty null and fails the check below.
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
        // The comparison above ignores case. Percentage thresholds skip the unit check because
        // they scale to each cycle's own data.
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
          // An analog wire counts as VOLTAGE whatever its transducer reports. The match below is
          // exact and case-sensitive.
          strActualUnitType = oWire.Type == QUATETRA.Wiring.WireTypes.Analog ? "VOLTAGE" : oTransducer.UnitType;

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

        // Both parents must resolve here, because Calculate reads their data without further
        // checks.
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
        // Any active level other than "high", in any letter case, selects active low.
        m_bActiveHigh = (strActiveLevel.ToLower() == "high");

        // Only the three supported types pass the first lookup, so one branch always replaces
        // oProperty here.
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
          // Ignition coils have no polarity setting and take the else branch as unipolar.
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


        // Unipolar signals read a low-to-high and a high-to-low level. Bipolar signals instead
        // read four named settings, and each of them must exist or processing is cancelled.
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

          // float.Parse throws on a malformed value, and the outer catch reports it.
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
            // Absolute levels are converted once, from user units to system units; percentages are
            // kept as entered.
            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnits);
            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnits);
          }
        }
        else
        {
          oProperty = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));

          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          m_fActiveStartThreshold = float.Parse(oProperty.Calculate());

          oProperty = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
          
          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          m_fActiveDetectionThreshold = float.Parse(oProperty.Calculate());

          oProperty = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));

          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          m_fInactiveDetectionThreshold = float.Parse(oProperty.Calculate());

          oProperty = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
          
          if (oProperty == null)
          {
            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
            iErrors++;
            CancelProcessing(display, iIndentLevel + 1);
            return (iErrors);
          }

          m_fInactiveThreshold = float.Parse(oProperty.Calculate());

          if (m_bUsePercentage == false)
          {
            // All four bipolar values are converted with the same user units as the unipolar pair.
            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strThresholdUnits);
            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strThresholdUnits);
            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strThresholdUnits);
            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strThresholdUnits);
          }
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
    /// Counts an event only when it ends: a start crossing moves the scan to active, and the
    /// matching end crossing adds one and returns it to idle. Because the checks are else-if, the
    /// sample that starts an event cannot also end it, and an event still active at the end of the
    /// cycle is not counted. For example, with start above 3 and end at or below 2, samples 0, 5,
    /// 0, 5, 5 count 1.
    /// </summary>
    protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
    {
      int iErrors = 0;
      try
      {
        float[] fDataRaw = m_raw.Data[iCurrentCycle];
        // Times use the same index as the raw samples, so the first row of tqca must cover each
        // cycle's length.
        float[] fDataTimes = m_tqca.Data[0];

        int iCount = 0;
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

            // For example, min -2, max 8 and 60 % give -2 + 10 * 60 / 100 = 4.
            fLowToHighThreshold = fMin + (fMax - fMin) * m_fLowToHighThreshold / 100;
            fHighToLowThreshold = fMin + (fMax - fMin) * m_fHighToLowThreshold / 100;
          }

          if (m_bActiveHigh == true)
          {
            bool bDone = true;

            while (iIndex < fDataRaw.Length)
            {
              if (bDone == true && fDataRaw[iIndex] > fLowToHighThreshold)
              {
                bDone = false;
              }
              else if (bDone == false && fDataRaw[iIndex] <= fHighToLowThreshold)
              {
                iCount++;
                bDone = true;
              }
              iIndex++;
            }
          }
          else //Active low...
          {
            bool bDone = true;

            while (iIndex < fDataRaw.Length)
            {
              // Active low reverses the two levels: an event starts at or below the high-to-low
              // level and ends above the low-to-high level.
              if (bDone == true && fDataRaw[iIndex] <= fHighToLowThreshold)
              {
                bDone = false;
              }
              else if (bDone == false && fDataRaw[iIndex] > fLowToHighThreshold)
              {
                iCount++;
                bDone = true;
              }
              iIndex++;
            }
          }
        }
        else
        {
          float fActiveDetection = m_fActiveDetectionThreshold;
          float fInactiveDetection = m_fInactiveDetectionThreshold;

          if (m_bUsePercentage == true)
          {
            float fInactive = 0;
            // The resting level is the mean of the leading samples whose time is no more than 10
            // past the first time value. The loop stops at the first later sample, so it relies on
            // ascending times.
            float fInactiveEdge = fDataTimes[0] + 10;
            int iInactiveCount = 0;

            for (int i = 0; i < fDataRaw.Length; i++)
            {
              if (fDataTimes[i] > fInactiveEdge)
                break;

              fInactive += fDataRaw[i];
              iInactiveCount++;
            }

            // The guard skips the division when no sample was taken, leaving the resting level at
            // 0.
            if (iInactiveCount > 0)
              fInactive /= iInactiveCount;

            float fMin;
            float fMax;

            // Min and max cover the whole cycle, not just the leading window used for the resting
            // level.
            fMin = fDataRaw[0];
            fMax = fDataRaw[0];
            for (int i = 1; i < fDataRaw.Length; i++)
            {
              if (fDataRaw[i] < fMin)
                fMin = fDataRaw[i];
              if (fDataRaw[i] > fMax)
                fMax = fDataRaw[i];
            }

            // For active high, active detection sits above the inactive level by a percentage of
            // the gap to the max. Inactive detection sits below it by a percentage of the gap to
            // the min. For example, inactive 2, max 6, min 0 and 50 % each gives active 4 and
            // inactive 1. Active low mirrors this.
            if (m_bActiveHigh == true)
            {
              fActiveDetection = fInactive + (fMax - fInactive) * m_fActiveDetectionThreshold / 100;
              fInactiveDetection = fInactive - (fInactive - fMin) * m_fInactiveDetectionThreshold / 100;
            }
            else
            {
              fActiveDetection = fInactive - (fInactive - fMin) * m_fActiveDetectionThreshold / 100;
              fInactiveDetection = fInactive + (fMax - fInactive) * m_fInactiveDetectionThreshold / 100;
            }
          }

          // Without percentages, the configured detection levels are used unchanged.
          if (m_bActiveHigh == true)
          {
            bool bDone = true;

            while (iIndex < fDataRaw.Length)
            {
              // Active high starts strictly above the active detection level and ends at or below
              // the inactive detection level.
              if (bDone == true && fDataRaw[iIndex] > fActiveDetection)
              {
                bDone = false;
              }
              else if (bDone == false && fDataRaw[iIndex] <= fInactiveDetection)
              {
                iCount++;
                bDone = true;
              }
              iIndex++;
            }
          }
          else
          {
            bool bDone = true;

            while (iIndex < fDataRaw.Length)
            {
              // Active low starts strictly below the active detection level and ends at or above
              // the inactive detection level, which reverses the comparisons of active high.
              if (bDone == true && fDataRaw[iIndex] < fActiveDetection)
              {
                bDone = false;
              }
              else if (bDone == false && fDataRaw[iIndex] >= fInactiveDetection)
              {
                iCount++;
                bDone = true;
              }
              iIndex++;
            }
          }
        }

        // The count is stored as a float in the first slot of the cycle's row.
        Data[iCurrentCycle][0] = iCount;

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
    /// Clears both parent references. Calculate dereferences them without a check, so calling it
    /// again before PreCalculate sets them would throw and be reported through the catch.
    /// </summary>
    protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
    {
      int iErrors = 0;
      try
      {
        m_raw = null;
        m_tqca = null;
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
