/*
 * Finds, for each cycle, the tqca value at which a chosen pulse of the RAW signal ends, and stores
 * it after multiplying by π/180, which turns degrees into radians. AddDependencies registers the
 * RAW and tqca parent calculations. PreCalculate must run before Calculate, because it resolves
 * those parents and fills the fields with the active level, polarity, thresholds and detection
 * method read from properties. Calculate splits the cycle into pulses using two thresholds. It
 * keeps the end of the last completed pulse that set a new running maximum of peak amplitude, area
 * or duration, depending on the detection method.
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
  public class CEECMain : CCalculation
  {
    /// <summary>
    /// Parent calculation whose row for the current cycle holds the signal samples that Calculate
    /// scans; resolved in PreCalculate.
    /// </summary>
    private CCalculation m_raw;
    /// <summary>
    /// Parent whose row 0 gives the tqca value for each sample index; every cycle uses that same
    /// row, read at the same index as the raw samples.
    /// </summary>
    private CCalculation m_tqca;
    /// <summary>
    /// True when the active level property reads "high" in any letter case; it chooses which of the
    /// two pulse scans Calculate runs.
    /// </summary>
    private bool m_bActiveHigh;
    /// <summary>
    /// Forced true for ignition coils; read from the polarity property for injectors and generic
    /// objects. PreCalculate stops with an error when it is false.
    /// </summary>
    private bool m_bUnipolar;
    /// <summary>
    /// True when the threshold unit type names Percentage, ignoring case; the two thresholds then
    /// hold percentages of the cycle's range rather than converted absolute levels.
    /// </summary>
    private bool m_bUsePercentage;
    /// <summary>
    /// Active high: a sample must rise above this level to start a pulse. Active low: a sample
    /// above it ends a pulse, and area is measured below it.
    /// </summary>
    private float m_fLowToHighThreshold;
    /// <summary>
    /// Active high: a sample at or below this level ends a pulse. Active low: a sample at or below
    /// it starts one.
    /// </summary>
    private float m_fHighToLowThreshold;
    /// <summary>
    /// Read only for injectors; it selects whether amplitude, area or duration decides which
    /// pulse's end is kept.
    /// </summary>
    private MainDetectionMethods m_eDetectionMethod;

    /// <summary>
    /// Setup the properties of the calculation.
    /// </summary>
    public CEECMain()
    {
      // An exception while registering is shown in a message box and not rethrown, so the object
      // may be left only partly set up.
      try
      {
        // Marks this as a parameter calculation in the Start And Duration group with result unit
        // type ANGLE, enabled for injection and generic test objects.
        Name = "EECMain";
                  
        Settings.Type = CalculationTypes.Parameter;
        Settings.Group = "Start And Duration";
        Settings.EnableInjection = true;
        Settings.EnableGenericTestObject = true;
        Settings.UnitType = "ANGLE";

        //specific properties
        SpecificProperties.Add(new CInjectionMainDetectionMethodProperty());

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
        // Each AddDependency call returns its own error count, and the counts are summed; "RAW"
        // and "tqca" are the same names PreCalculate later resolves through Parents.Find.
        count += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
        count += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
      }
      catch (System.Exception e)
      {
        // An exception counts as one error and cancels processing; the count is returned instead
        // of the exception propagating.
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
        // The unit type property name depends on the test object type; for any other type,
        // property stays null and the check below stops with an error.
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
        // Only absolute unit types go through the wire and transducer check below; a percentage
        // setting skips it.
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
          // Analog wires always count as VOLTAGE, and other wires take the transducer's unit type.
          // The string comparison is exact, so "voltage" against "VOLTAGE" is reported as
          // incompatible.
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
        // Both parents must resolve here, because Calculate reads their Data without further
        // checks; the message joins the test object's alias with the missing name.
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
        // Any value other than "high", including a misspelling, selects active-low scanning.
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
        // sUnit is used only to convert absolute thresholds a few steps below.
        string sUnit = property.Calculate();
        // Ignition coils skip the polarity lookup and are treated as unipolar.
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

                    if (!m_bUsePercentage)
                    {
                        // Converting once here lets Calculate compare samples against system-unit
                        // levels directly; percentages stay as plain numbers, such as 20 for 20%,
                        // and are scaled per cycle.
                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, sUnit);
                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, sUnit);
                    }
        }
        else
        {
          // Bipolar signals have no handling in Calculate, so they are stopped here.
          display.Invoke("*** ERROR *** This calculation is only valid for unipolar injectors.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }

        //get the detection method
        if (testObj.Type == TestObjectTypes.Injector)
        {

          // The property is found by the name of a new instance, which is the same type the
          // constructor added.
          property = SpecificProperties.Find(new CInjectionMainDetectionMethodProperty().Name);
          if (property == null)
          {
            display.Invoke("*** ERROR *** Unable to find detection method property.", iIndentLevel + 1);
            count++;
            CancelProcessing(display, iIndentLevel + 1);
            return count;
          }
          // Enum.Parse throws when the text is not a member name; the catch below reports that as
          // an error.
          m_eDetectionMethod = (MainDetectionMethods)Enum.Parse(typeof(MainDetectionMethods), property.Calculate());
        }
        else
        {
          // Ignition coils and generic objects pass every earlier check but are rejected here, so
          // only injectors reach Calculate.
          display.Invoke("*** ERROR *** Test Object not supported.", iIndentLevel + 1);
          count++;
          CancelProcessing(display, iIndentLevel + 1);
          return count;
        }

        // Runs only after every check has passed. Calculate writes element 0 of each cycle's row.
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
        // startTime and endTime both begin at tqca[0]; if no pulse qualifies, that value is what
        // gets stored.
        float[] tqca = m_tqca.Data[0];
        float startTime = tqca[0];
        float endTime = tqca[0];

        if (m_bUnipolar)
        {
          float lowToHighThreshold = m_fLowToHighThreshold;
          float highToLowThreshold = m_fHighToLowThreshold;
          if (m_bUsePercentage)
          {
            // The minimum and maximum over the whole cycle turn percentages into levels: min 0,
            // max 5 and 20% give 0 + 5 * 20 / 100 = 1.0.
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
          // A pulse starts at the first sample above lowToHighThreshold and ends at the first
          // later sample at or below highToLowThreshold; endTime is taken at that ending sample.
          if (m_bActiveHigh)
          {
            /*These markers will find the start/end of the signal when the
              initial high is used as the indication of the start*/
            bool lookForStart = true;
            // max, area and duration carry over from pulse to pulse, so bNewMax becomes true only
            // when a pulse beats every earlier one. Ties do not count, and max starts at the first
            // sample's magnitude.
            double max = Math.Abs(raw[0]);            //amplitude detection
            double area = 0;                          //area detection
            double newArea = 0;                       //area detection
            double duration = 0;                      //duration detection
            bool bNewMax = false;                 		//all detection methods
            while (iDataIndex < raw.Length)
            {
              if (lookForStart && raw[iDataIndex] > lowToHighThreshold)       //find the high to low
              {
                // startTime restarts at each new pulse and feeds the duration measure, and newArea
                // and bNewMax restart with it.
                startTime = tqca[iDataIndex];
                newArea = 0;
                bNewMax = false;
                // Only the amplitude method looks at the starting sample; area and duration begin
                // with the next sample.
                if(m_eDetectionMethod == MainDetectionMethods.Amplitude && Math.Abs(raw[iDataIndex]) > max)			
                {
                  //while we are here, track the max amplitude
                  max = Math.Abs(raw[iDataIndex]);
                  bNewMax = true;
                }
                lookForStart = false;
              }
              else if (!lookForStart)
              {
                if(m_eDetectionMethod == MainDetectionMethods.Amplitude)               //amplitude detection
                {
                  if(Math.Abs(raw[iDataIndex]) > max)
                  {
                    max = Math.Abs(raw[iDataIndex]);
                    bNewMax = true;
                  }
                }
                else if (m_eDetectionMethod == MainDetectionMethods.Area)               //area detection
                {
                  // Each sample adds its value times the tqca step from the previous sample, for
                  // example 4 * (12 - 10) = 8.
                  newArea += raw[iDataIndex] * (tqca[iDataIndex] - tqca[iDataIndex - 1]);
                  if (newArea > area)
                  {
                    area = newArea;
                    bNewMax = true;
                  }
                }
                else if (m_eDetectionMethod == MainDetectionMethods.Duration)           //duration detection
                {
                  // Measured from the pulse's starting sample to the current one, so the largest
                  // value is reached at the sample that ends the pulse.
                  double tempDur = tqca[iDataIndex] - startTime;
                  if (tempDur > duration)
                  {
                    duration = tempDur;
                    bNewMax = true;
                  }
                }
                if (raw[iDataIndex] <= highToLowThreshold)    //find the low to high
                {
                  lookForStart = true;

                  // Only a pulse that set a new maximum moves endTime. A pulse still active when
                  // the samples run out is never recorded.
                  if (bNewMax)
                  {
                    endTime = tqca[iDataIndex];
                  }
                }
              }

              iDataIndex++;
            }
          }
          else
          {
            /*These markers will find the start/end of the signal when the
              initial low is used as the indication of the start*/
            bool lookForStart = true;
            // Active low: max tracks the lowest sample, so it starts at double.MaxValue and the
            // first tested sample always replaces it; raw values are compared without Math.Abs.
            double max = double.MaxValue;             //amplitude detection
            double area = 0;                          //area detection
            double newArea = 0;                       //area detection
            double duration = 0;                      //duration detection
            bool bNewMax = false;                 		//all detection methods
            while (iDataIndex < raw.Length)
            {
              // Mirror of the active-high scan: a pulse starts at a sample at or below
              // highToLowThreshold and ends at the first later sample above lowToHighThreshold.
              if (lookForStart && raw[iDataIndex] <= highToLowThreshold)       //find the low to high
              {
                bNewMax = false;
                newArea = 0;
                startTime = tqca[iDataIndex];
                if(m_eDetectionMethod == MainDetectionMethods.Amplitude && raw[iDataIndex] < max)			
                {
                  //while we are here, track the max amplitude
                  max = raw[iDataIndex];
                  bNewMax = true;
                }
                lookForStart = false;
              }
              else if (!lookForStart)
              {
                switch(m_eDetectionMethod)
                {
                  case MainDetectionMethods.Amplitude:
                  {
                    if(raw[iDataIndex] < max)
                    {
                      max = raw[iDataIndex];
                      bNewMax = true;
                    }
                  }
                  break;
                  case MainDetectionMethods.Area:
                  {
                    // Area is measured below lowToHighThreshold: with a threshold of 2, a sample
                    // of -1 and a tqca step of 3, it adds (2 - (-1)) * 3 = 9.
                    newArea += (lowToHighThreshold - raw[iDataIndex]) * (tqca[iDataIndex] - tqca[iDataIndex - 1]);
                    if (newArea > area)
                    {
                      area = newArea;
                      bNewMax = true;
                    }
                  }
                  break;
                  case MainDetectionMethods.Duration:
                    double tempDur = tqca[iDataIndex] - startTime;
                    if (tempDur > duration)
                    {
                      duration = tempDur;
                      bNewMax = true;
                    }
                  break;
                }

                if(raw[iDataIndex] > lowToHighThreshold)    //find the high to low
                {
                  lookForStart = true;

                  if(bNewMax)
                  {
                    endTime = tqca[iDataIndex];
                  }
                }
              }

              iDataIndex++;
            }
          }


        }

        //store, 1 dimensional
        Data[iCurrentCycle][0] = (float)(endTime * Math.PI / 180f);
      }
      catch (System.Exception e)
      {
        // As in PreCalculate, an exception becomes one counted error and cancels processing; Data
        // for this cycle is left unwritten.
        display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
        display.Invoke(e.ToString(), iIndentLevel + 2);
        count++;
        CancelProcessing(display, iIndentLevel + 1);
      }

      return count;
    }
  } //end class CEECMain
} //end namespace
