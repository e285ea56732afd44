/*
 * Finds, for each cycle, the tqca value at which the Nth pulse of the RAW signal starts, with N
 * taken from the Event Number property. It stores that value multiplied by π/180, which turns
 * degrees into radians. The Alias getter and GetProperties show and edit the event number, and
 * AddDependencies registers the RAW and tqca parents. PreCalculate must run before Calculate,
 * because it resolves those parents and loads the active level, polarity, thresholds and event
 * number into fields. Unipolar signals are split with two crossing levels, bipolar ones with four
 * levels taken from a baseline in percentage mode, and PostCalculate then drops the parent
 * references.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.StartAndDuration
{
  /// <summary>
  /// This calculates the start and duration based upon the "equal event crossing"
  /// algorithm.
  /// </summary>
  public class CESC : CCalculation
  {
    /// <summary>
    /// Parent whose row for the current cycle holds the samples Calculate scans; set in
    /// PreCalculate and cleared in PostCalculate.
    /// </summary>
    private CCalculation m_raw;
    /// <summary>
    /// Parent whose row 0 supplies the tqca value for each sample index in every cycle; set in
    /// PreCalculate and cleared in PostCalculate.
    /// </summary>
    private CCalculation m_tqca;
    /// <summary>
    /// Events are counted from 1, so a value of 0, a negative value, or one larger than the number
    /// of pulses in a cycle leaves that cycle's result at tqca[0].
    /// </summary>
    private int m_iEventNumber;
    private bool m_bActiveHigh;
    private bool m_bUnipolar;
    /// <summary>
    /// True when the unit type names Percentage, ignoring case; the six threshold fields then hold
    /// percentages that Calculate scales per cycle.
    /// </summary>
    private bool m_bUsePercentage;
    private float m_fLowToHighThreshold;
    private float m_fHighToLowThreshold;
    /// <summary>
    /// Bipolar only. While searching, each sample on the inactive side of this level, at or below
    /// it when active high, moves the candidate start time to that sample.
    /// </summary>
    private float m_fActiveStartThreshold;
    /// <summary>
    /// Bipolar only. A sample beyond this level on the active side counts as an event.
    /// </summary>
    private float m_fActiveDetectionThreshold;
    /// <summary>
    /// Bipolar only. After an event, reaching this level on the inactive side begins the wait for
    /// re-arming.
    /// </summary>
    private float m_fInactiveDetectionThreshold;
    /// <summary>
    /// Bipolar only. Crossing back past this level, after the inactive detection level has been
    /// reached, re-arms the search for the next event.
    /// </summary>
    private float m_fInactiveThreshold;

    /// <summary>
    /// Setup the properties of the calculation.
    /// </summary>
    public CESC()
    {
      // An exception while registering is shown in a message box and not rethrown.
      try
      {
        // Same settings as the maximum-pulse variant, but with an event number as its only
        // specific property.
        Name = "ESC";
                  
        Settings.Type = CalculationTypes.Parameter;
        Settings.Group = "Start And Duration";
        Settings.EnableInjection = true;
        Settings.EnableGenericTestObject = true;
        Settings.UnitType = "ANGLE";

        //specific properties
        SpecificProperties.Add(new CStartAndDurationEventNumberProperty());

        //global properties
        CStartAndDuration.AddInjectionEventsProperties(this);
        CStartAndDuration.AddGenericEventsProperties(this);
      }
      catch (System.Exception e)
      {
        MessageBox.Show("Please copy this information and report this incident to Fabrikam Ltd.\n\n"
          + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Appends the stored Event Number text to the base alias unless it is "0"; a base alias "X"
    /// with event 2 becomes "X2", so calculations for different events get different aliases.
    /// </summary>
    public override string Alias
    {
      get
      {
        //if this calculation has to be executed for certain test objects, make the alias include the event number
        string s = base.Alias;
        try
        {
          CCalculationProperty property = SpecificProperties.Find("Event Number");
          if (property != null)
          {
            if (property.Value != "0")
              s += property.Value;
          }
        }
        catch (System.Exception e)
        {
          // After an exception, the alias is returned as far as it was built, normally the base
          // alias alone.
          MessageBox.Show("Please copy this information and report this incident to Fabrikam Ltd.\n\n"
            + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return s;
      }
    }

   /// <summary>
    /// Displays the property form.
    /// </summary>
    /// <returns></returns>
    public override bool GetProperties()
    {
      // Returns true only when the dialog closes with OK and the new event number has been stored;
      // a missing property, a cancelled dialog or an exception returns false.
      try
      {
        CCalculationProperty property = SpecificProperties.Find("Event Number");
        // A missing property returns false before any form is shown. The stored text is parsed
        // with int.Parse to seed the form, so text that is not a number throws and ends in the
        // catch.
        if (property == null)
          return false;

        //create the form
        CStartAndDurationEventPropertyForm form = new CStartAndDurationEventPropertyForm(int.Parse(property.Value));
        if (form.ShowDialog() == DialogResult.OK)
        {
          //set the desired properties
          property.Value = form.EventNumber;
          return true;
        }
      }
      catch (System.Exception e)
      {
        MessageBox.Show("Please copy this information and report this incident to Fabrikam Ltd.\n\n"
          + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return false;
    }

    /// <summary>
    /// Add all the parent calculations.
    /// </summary>
    /// <param name="testObj"></param>
    /// <param name="calcList"></param>
    /// <param name="calculations"></param>
    /// <param name="globalProperties"></param>
    /// <param name="display"></param>
    /// <param name="iIndentLevel"></param>
    /// <returns></returns>
    public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
      CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
    {
      int count = 0;
      try
      {
        // The error counts from both AddDependency calls are summed; PreCalculate later finds
        // these parents by the same "RAW" and "tqca" names.
        count += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
        count += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
      }
      catch (System.Exception e)
      {
        // An exception counts as one error and cancels processing; the count is returned, not
        // rethrown.
        display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display.Invoke(e.ToString(), iIndentLevel + 2);
        count++;
        CancelProcessing(display, iIndentLevel + 1);
      }

      return count;
    }

    /// <summary>
    /// Find all child calculations that are to be used in the calculations and make sure they are there.
    /// </summary>
    /// <param name="testObj"></param>
    /// <param name="display"></param>
    /// <param name="iIndentLevel"></param>
    /// <returns></returns>
    protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
    {
      int count = 0;
      try
      {
        //check the unit types of this calculation
        CCalculationProperty property = null;
        // The unit type property name depends on the test object type; any other type leaves
        // property null and stops with an error below.
        if (testObj.Type == TestObjectTypes.Injector)
          property = GlobalProperties.Find("Injection Threshold Unit Type");
        else if (testObj.Type == TestObjectTypes.IgnitionCoil)
          property = GlobalProperties.Find("Ignition Threshold Unit Type");
        else if (testObj.Type == TestObjectTypes.Generic)
          property = GlobalProperties.Find("Generic Threshold Unit Type");
        if (property == null)
        {
          display.Invoke("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }
        string unitType = property.Calculate();
        // A percentage setting skips the wire and transducer check; only absolute unit types must
        // match the wire.
        m_bUsePercentage = (string.Compare(unitType, QUATETRA.Configuration.ThresholdMethods.Percentage.ToString(), true) == 0);
        if (!m_bUsePercentage)
        {
          //this is the expected unit type
          QUATETRA.Wiring.CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
          if (wire == null)
          {
            display.Invoke("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          //this is the received unit type
          QUATETRA.Instruments.CTransducer transducer = wire.Transducer;
          if (transducer == null)
          {
            display.Invoke("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          // Analog wires count as VOLTAGE, and other wires use the transducer's unit type; the
          // string comparison is exact and case-sensitive.
          string wireUnitType = (wire.Type == QUATETRA.Wiring.WireTypes.Analog ? "VOLTAGE" : transducer.UnitType);
          if (wireUnitType != unitType)
          {
            display.Invoke("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
            display.Invoke("Expected: " + unitType, iIndentLevel + 2);
            display.Invoke("Received: " + wireUnitType, iIndentLevel + 2);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
        }

        //make the child calculations
        m_raw = Parents.Find("RAW", testObj);
        // Both parents must resolve before Calculate reads their Data; each failure is reported
        // with the alias joined to the missing name.
        if (m_raw == null)
        {
          display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }
        m_tqca = Parents.Find("tqca", testObj);
        if (m_tqca == null)
        {
          display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }

        //get the active level
        property = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
        if (property == null)
        {
          display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }
        // Anything other than "high", in any case, selects active-low scanning.
        m_bActiveHigh = (property.Calculate().ToLower() == "high");

        //find the unit and polarity
        if (testObj.Type == TestObjectTypes.Injector)
          property = GlobalProperties.Find("Injection Threshold Units");
        else if (testObj.Type == TestObjectTypes.IgnitionCoil)
          property = GlobalProperties.Find("Ignition Threshold Units");
        else if (testObj.Type == TestObjectTypes.Generic)
          property = GlobalProperties.Find("Generic Threshold Units");
        if (property == null)
        {
          display.Invoke("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }
        string sUnit = property.Calculate();
        // Ignition coils skip the polarity lookup and always use the unipolar path.
        if (testObj.Type == TestObjectTypes.Injector || testObj.Type == TestObjectTypes.Generic)
        {
          property = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_bUnipolar = (property.Calculate().ToLower() == "unipolar");
        }
        else
        {
          m_bUnipolar = true;
        }

        //setup markers
        if (m_bUnipolar)
        {
          //get thresholds
          property = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          // float.Parse throws on text that is not a number; the catch at the end turns that into
          // one error.
          m_fLowToHighThreshold = float.Parse(property.Calculate());
          property = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_fHighToLowThreshold = float.Parse(property.Calculate());

                    // Absolute levels are converted once here into system units; percentages stay
                    // as plain numbers for Calculate to scale.
                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, sUnit);
                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, sUnit);
                    }
        }
        else
        {
          // Bipolar signals need four levels, each a float read from a property named after the
          // test object; a missing one stops with an error.
          property = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_fActiveStartThreshold = float.Parse(property.Calculate());

          property = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_fActiveDetectionThreshold = float.Parse(property.Calculate());

          property = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

          property = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          m_fInactiveThreshold = float.Parse(property.Calculate());

          //pick the actual threshold if percentage is not used
          if (!m_bUsePercentage)
          {
            // Converted only when absolute, just like the two crossing levels; percentage values
            // are turned into levels per cycle in Calculate.
            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, sUnit);
            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, sUnit);
            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, sUnit);
            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, sUnit);
          }
        }

        property = SpecificProperties.Find("Event Number");
        if (property == null)
        {
          display.Invoke("*** ERROR *** Unable to find event number property.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }
        // int.Parse throws on text that is not a number; no test-object type check follows, so
        // injectors, ignition coils and generic objects that pass the checks above all proceed.
        m_iEventNumber = int.Parse(property.Calculate());

        // Runs only after every lookup has succeeded; Calculate writes element 0 of each cycle's
        // row.
        SetDataSize(m_raw);
      }
      catch (System.Exception e)
      {
        display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display.Invoke(e.ToString(), iIndentLevel + 2);
        count++;
        CancelProcessing(display, iIndentLevel + 1);
      }
      return count;
    }

    /// <summary>
    /// Do the calculation for this cycle.
    /// </summary>
    /// <param name="iCurrentCycle"></param>
    /// <param name="testObject"></param>
    /// <param name="display"></param>
    /// <param name="iIndentLevel"></param>
    /// <returns></returns>
    protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
    {
      int count = 0;
      try
      {
        //get a shortcut
        float[] raw = m_raw.Data[iCurrentCycle];
        // tqca comes from row 0 for every cycle and is read at the same index as raw; time
        // defaults to tqca[0] and keeps that value if the requested event is never found.
        float[] tqca = m_tqca.Data[0];
        int iEventCount = 0;
        float time = tqca[0];

        if (m_bUnipolar)
        {
          float lowToHighThreshold = m_fLowToHighThreshold;
          float highToLowThreshold = m_fHighToLowThreshold;
          if (m_bUsePercentage)
          {
            // With min 0, max 5 and 20%, a level is 0 + 5 * 20 / 100 = 1.0; both crossing levels
            // are scaled this way from the cycle's own range.
            float min = raw[0];
            float max = raw[0];
            for (int i = 0; i < raw.Length; i++)
            {
              if (raw[i] < min)
                min = raw[i];
              if (raw[i] > max)
                max = raw[i];
            }
            lowToHighThreshold = min + (max - min) * m_fLowToHighThreshold / 100;
            highToLowThreshold = min + (max - min) * m_fHighToLowThreshold / 100;
          }

          //find the start and end
          int iDataIndex = 0;
          // A pulse counts at its first sample above lowToHighThreshold, and the signal must fall
          // to highToLowThreshold or below before another can count. With levels 2 and 1, samples
          // 0, 3, 3, 0, 3 and event 2, index 1 counts 1, index 3 re-arms, and index 4 counts 2, so
          // time = tqca[4].
          if (m_bActiveHigh)
          {
            /*These markers will find the start/end of the signal when the
              initial high is used as the indication of the start*/
            bool lookForStart = true;
            while (iDataIndex < raw.Length)
            {
              if (lookForStart && raw[iDataIndex] > lowToHighThreshold)       //find the high to low
              {
                iEventCount++;
                // The scan stops at the requested event, so later pulses are never examined.
                if (iEventCount == m_iEventNumber)
                {
                  time = tqca[iDataIndex];
                  break;
                }
                lookForStart = false;
              }
              else if (!lookForStart && raw[iDataIndex] <= highToLowThreshold)    //find the low to high
                lookForStart = true;

              iDataIndex++;
            }
          }
          else
          {
            /*These markers will find the start/end of the signal when the
              initial low is used as the indication of the start*/
            bool lookForStart = true;
            while (iDataIndex < raw.Length)
            {
              // Mirror of the active-high scan: a pulse counts at a sample at or below
              // highToLowThreshold, and re-arming needs a sample above lowToHighThreshold.
              if (lookForStart && raw[iDataIndex] <= highToLowThreshold)       //find the low to high
              {
                iEventCount++;
                if (iEventCount == m_iEventNumber)
                {
                  time = tqca[iDataIndex];
                  break;
                }
                lookForStart = false;
              }
              else if (!lookForStart && raw[iDataIndex] > lowToHighThreshold)    //find the high to low
                lookForStart = true;

              iDataIndex++;
            }
          }
        }
        else
        {
          float activeStartThreshold = m_fActiveStartThreshold;
          float activeThreshold = m_fActiveDetectionThreshold;
          float inactiveDetectionThreshold = m_fInactiveDetectionThreshold;
          float inactiveThreshold = m_fInactiveThreshold;
          if (m_bUsePercentage)
          {
            float baseline = 0;
            // The baseline is the mean of the samples whose tqca lies within
            // GetAdjustedWindowLength(10) of the first sample; for example, samples 1, 1 and 2
            // inside the window give 4 / 3. If none qualify, the baseline stays 0.
            float baselineEnd = tqca[0] + GetAdjustedWindowLength(10);
            int count2 = 0;
            for (int i = 0; i < raw.Length; i++)
            {
              if (tqca[i] > baselineEnd)
                break;
              baseline += raw[i];
              count2++;
            }
            if (count2 != 0)
              baseline /= count2;

            float min = raw[0];
            float max = raw[0];
            for (int i = 1; i < raw.Length; i++)
            {
              if (raw[i] < min)
                min = raw[i];
              if (raw[i] > max)
                max = raw[i];
            }

            // Active levels are a percentage of the rise from baseline to max, and inactive levels
            // a percentage of the fall from baseline to min. With baseline 1, max 9 and 25%, the
            // level is 1 + 8 * 0.25 = 3. With min -3 and 50%, the inactive level is 1 - 4 * 0.5 =
            // -1. Active low mirrors this.
            activeStartThreshold = m_bActiveHigh ? baseline + (max - baseline) * m_fActiveStartThreshold / 100 : baseline - (baseline - min) * m_fActiveStartThreshold / 100;
            activeThreshold = m_bActiveHigh ? baseline + (max - baseline) * m_fActiveDetectionThreshold / 100 : baseline - (baseline - min) * m_fActiveDetectionThreshold / 100;
            inactiveDetectionThreshold = m_bActiveHigh ? baseline - (baseline - min) * m_fInactiveDetectionThreshold / 100 : baseline + (max - baseline) * m_fInactiveDetectionThreshold / 100;
            inactiveThreshold = m_bActiveHigh ? baseline - (baseline - min) * m_fInactiveThreshold / 100 : baseline + (max - baseline) * m_fInactiveThreshold / 100;
          }

          //if not unipolar, the start is the end of the holding current
          int iDataIndex = 0;
          // temp follows the last sample at or below activeStartThreshold, so the reported start
          // is that sample's tqca and not the detection crossing; samples between the two levels
          // leave it unchanged. With levels 1 and 4 and values 0.5, 2, 5 at tqca 10, 11, 12, time
          // is 10.
          if (m_bActiveHigh)
          {
            float temp = tqca[0];
            bool searching = true;        //determined if we're searching for a new start
            while (iDataIndex < raw.Length)
            {
              if (searching)
              {
                if (raw[iDataIndex] <= activeStartThreshold)
                  temp = tqca[iDataIndex];
                else if (raw[iDataIndex] > activeThreshold)
                {
                  //found an active peak, do something with it
                  iEventCount++;
                  if (iEventCount == m_iEventNumber)
                  {
                    time = temp;
                    break;
                  }
                  searching = false;
                }
              }
              else
              {
                // After an event, nothing is counted until the signal falls to
                // inactiveDetectionThreshold or below.
                if (raw[iDataIndex] <= inactiveDetectionThreshold)    //find the active peak to switch back to searching
                {
                  // The inner loop advances the shared index until a sample rises above
                  // inactiveThreshold and sets searching. The outer increment then steps past that
                  // sample, so it is never tested as a start candidate.
                  while (iDataIndex < raw.Length)
                  {
                    if (raw[iDataIndex] > inactiveThreshold)
                    {
                      searching = true;
                      break;
                    }
                    iDataIndex++;
                  }
                }
              }
              iDataIndex++;
            }
          }
          else
          {
            // Active low mirrors this: temp follows the last sample at or above
            // activeStartThreshold, and an event is a sample below activeThreshold.
            float temp = tqca[0];
            bool searching = true;        //determined if we're searching for a new start
            while (iDataIndex < raw.Length)
            {
              if (searching)                //looking for the first active peak
              {
                if (raw[iDataIndex] >= activeStartThreshold)
                  temp = tqca[iDataIndex];
                else if (raw[iDataIndex] < activeThreshold)
                {
                  //found an active peak, do something with it
                  iEventCount++;
                  // Events are numbered from 1; the scan stops at the match, reporting the last
                  // start candidate seen before it.
                  if (iEventCount == m_iEventNumber)
                  {
                    time = temp;
                    break;
                  }
                  searching = false;
                }
              }
              else
              {
                if (raw[iDataIndex] >= inactiveDetectionThreshold)    //find the active peak to swith back to searching
                {
                  // The shared index advances here as well. Re-arming needs a sample at or below
                  // the inactive threshold after the signal has risen to the inactive detection
                  // level.
                  while (iDataIndex < raw.Length)
                  {
                    if (raw[iDataIndex] <= inactiveThreshold)
                    {
                      searching = true;
                      break;
                    }
                    iDataIndex++;
                  }
                }
              }
              iDataIndex++;
            }
          }
        }

        //store, 1 dimensional
        Data[iCurrentCycle][0] = (float)(time * Math.PI / 180f);
      }
      catch (System.Exception e)
      {
        display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display.Invoke(e.ToString(), iIndentLevel + 2);
        count++;
        CancelProcessing(display, iIndentLevel + 1);
      }

      return count;
    }

    /// <summary>
    /// Drops the references to the RAW and tqca parents set in PreCalculate, so PreCalculate must
    /// run again before another Calculate reads them.
    /// </summary>
    protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
    {
      int count = 0;
      try
      {
        //free any memory we were using
        m_raw = null;
        m_tqca = null;
      }
      catch (System.Exception e)
      {
        display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display.Invoke(e.ToString(), iIndentLevel + 2);
        count++;
        CancelProcessing(display, iIndentLevel + 1);
      }

      return count;
    }
  } //end class CESC
} //end namespace
