/*
 * Produces a filtered version of each cycle of the RAW pressure trace, using the method chosen by
 * a Filter Type property. The constructor registers the filter settings as specific properties.
 * PreCalculate caches the RAW, trtime, tqca and vol parents, resets every setting to a default,
 * overrides it from whichever properties are present and reports when the chosen type will pass
 * data through. Calculate applies the fixed-window residual, the FIR filter or no filter to each
 * cycle, and PostCalculate drops the parent references. The classes at the end define the property
 * defaults and choices.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CFiltered.
	/// </summary>
	public class CFiltered : CCalculation
	{
        /// <summary>
        /// Parent references set by PreCalculate and cleared by PostCalculate.
        /// </summary>
        private CCalculation m_raw = null;
        private CCalculation m_trtime = null;
        private CCalculation m_tqca = null;
        private CCalculation m_vol = null;

        /// <summary>
        /// Filter settings refilled on every PreCalculate: defaults first, then property values.
        /// </summary>
        private int m_iWindowSize;
        private FilterTypes m_iType;
        /// <summary>
        /// True only when all eight FIR properties were found; otherwise Calculate passes the data
        /// through unfiltered.
        /// </summary>
        private bool m_bFIRFilterConfigured;

        private int m_iCDM;
        private int m_iRPM;
        private int m_iAttenuation;
        private int m_iCutoff;
        private int m_iCutoff2;
        private int m_iRejection;
        private int m_iRejection2;
        private string m_strFilterType;

        public CFiltered()
        {
            Name = "Filtered";
            this.Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Standard";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;

            SpecificProperties.Add(new CFilteredFilterTypeProperty());
            SpecificProperties.Add(new CFilteredFixedWindowSizeProperty());

            // This property, unlike the others, gets a back-reference to this calculation.
            CCalculationProperty prop = new CFilteredFIRFilterProperty();
            prop.Calculation = this;
            SpecificProperties.Add(prop);
            SpecificProperties.Add(new CFilteredFIRFilterRPMProperty());
            SpecificProperties.Add(new CFilteredFIRCDMProperty());
            SpecificProperties.Add(new CFilteredFIRAttenuationProperty());
            SpecificProperties.Add(new CFilteredFIRTypeProperty());
            SpecificProperties.Add(new CFilteredFIRCutoffProperty());
            SpecificProperties.Add(new CFilteredFIRCutoff2Property());
            SpecificProperties.Add(new CFilteredFIRRejectionProperty());
            SpecificProperties.Add(new CFilteredFIRRejection2Property());
        }

        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
                // No try/catch here; the error counts returned by each AddDependency are summed,
                // with RAW registered explicitly alongside tqca, trtime and vol.
                return 0 
                    + AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel) 
                    + AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel)
                    + AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel)
                    + AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
        }

        protected override int PreCalculate(
            CTestObject testObj, 
            MessageDisplayer2 display,
            int iIndentLevel )
        {
            int result = 0;

            // PreCalculate has no try/catch, so exceptions such as a failed Int32.Parse leave this
            // method instead of being counted. The first missing parent cancels processing and
            // returns 1.
            m_raw = Parents.Find("RAW", testObj);
            if (null == m_raw)
            {
                display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel+1);
                result++;
                CancelProcessing(display, iIndentLevel);
                return result;
            }

            m_trtime = Parents.Find("trtime", testObj);
            if (null == m_trtime)
            {
                display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel+1);
                result++;
                CancelProcessing(display, iIndentLevel);
                return result;
            }

            m_tqca = Parents.Find("tqca", testObj);
            if (null == m_tqca)
            {
                display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel+1);
                result++;
                CancelProcessing(display, iIndentLevel);
                return result;
            }

            m_vol = Parents.Find("vol", testObj);
            if (null == m_vol)
            {
                display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel+1);
                result++;
                CancelProcessing(display, iIndentLevel);
                return result;
            }

            //set the default values
            m_iWindowSize = 9;
            // Defaults are reset on each run, so a property missing now keeps no value from an
            // earlier run. m_iType stays Unknown when the type property is absent or holds any
            // other text.
            m_iType = FilterTypes.Unknown;
            m_iCDM = 360;
            m_iRPM = 2000;
            m_iAttenuation = 40;
            m_iCutoff = 1000;
            m_iCutoff2 = 3000;
            m_iRejection = 2000;
            m_iRejection2 = 4000;
            m_strFilterType = "Low Pass";
            m_bFIRFilterConfigured = true;

            // Properties are found by the Name a fresh instance gets from its constructor, which
            // keeps the lookup in step with those names.
            CCalculationProperty a_prop = SpecificProperties.Find((new CFilteredFilterTypeProperty()).Name);
            if (a_prop != null)
            {
                // Matching is exact and case-sensitive, so "fixed" would leave the type Unknown.
                if (a_prop.Value == "Fixed")
                {
                    m_iType = FilterTypes.Fixed;
                }
                else if (a_prop.Value == "Adaptive")
                {
                    m_iType = FilterTypes.Adaptive;
                }
                else if (a_prop.Value == "FIR")
                {
                    m_iType = FilterTypes.FIR;
                }
            }

            a_prop = SpecificProperties.Find((new CFilteredFixedWindowSizeProperty()).Name);
            if (a_prop != null)
            {
                m_iWindowSize = Int32.Parse(a_prop.Calculate());
            }

            //look for the FIR filter properties
            a_prop = SpecificProperties.Find((new CFilteredFIRFilterRPMProperty()).Name);
            if (a_prop != null)
            {
                m_iRPM = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                // Any one missing FIR property clears the flag, although defaults are still used
                // for the rest.
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRCDMProperty()).Name);
            if (a_prop != null)
            {
                m_iCDM = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRAttenuationProperty()).Name);
            if (a_prop != null)
            {
                m_iAttenuation = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRTypeProperty()).Name);
            if (a_prop != null)
            {
                m_strFilterType = a_prop.Calculate();
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRCutoffProperty()).Name);
            if (a_prop != null)
            {
                m_iCutoff = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRCutoff2Property()).Name);
            if (a_prop != null)
            {
                m_iCutoff2 = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRRejectionProperty()).Name);
            if (a_prop != null)
            {
                m_iRejection = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            a_prop = SpecificProperties.Find((new CFilteredFIRRejection2Property()).Name);
            if (a_prop != null)
            {
                m_iRejection2 = Int32.Parse(a_prop.Calculate());
            }
            else
            {
                m_bFIRFilterConfigured = false;
            }

            //if the filter type is set to FIR, but the filter properties are missing, send a notification
            if (FilterTypes.FIR == m_iType)
            {
                // Only messages are shown here; Calculate makes the matching pass-through
                // decision, and the Fixed type shows nothing.
                if ( !m_bFIRFilterConfigured )
                {
                    display("FIR filter properties not found - no filter applied...", iIndentLevel);
                }
            }
            else
            if ( m_iType == FilterTypes.Adaptive )
            {
                // The property's own default is Adaptive, so an untouched setting ends up here and
                // passes data through.
                display("Adaptive filter not supported - no filter applied...", iIndentLevel);
            }
            else
            if ( FilterTypes.Unknown == m_iType )
            {
                display("Unknown filter type - no filter applied...", iIndentLevel);
            }

            // With logging on, the trtime, tqca and vol parents log too.
            if ( Log == true)
            {
                m_tqca.Log = true;
                m_trtime.Log = true;
                m_vol.Log = true;
            }

            SetDataSize(m_raw);

            return result;
        }

        protected override int Calculate(
            int iCurrentCycle,
            CTestObject testObject, 
            MessageDisplayer2 display,
            int iIndentLevel)
        {
            int result = 0;
            try
            {
                float[] raw = m_raw.Data[iCurrentCycle];

                //if this is a fixed window type filter
                if ( FilterTypes.Fixed == m_iType )
                {
                    // Fixed builds a new array in which each raw sample has the CFixedPoint output
                    // at the same index subtracted from it.
                    this.Data[iCurrentCycle] = CalculateFixedWindowFilter(raw, m_iWindowSize);
                }
                else if ( FilterTypes.FIR == m_iType )
                {
                    //if the filter properties are set, continue
                    if ( m_bFIRFilterConfigured )
                    {
                        // A new CFIR is built for every cycle from the settings cached by
                        // PreCalculate.
                        this.Data[iCurrentCycle] = CalculateFIRFilter(raw);
                    }
                        //if the filter properties are missing, return the data unaltered
                    else
                    {
                        // Missing FIR settings, Adaptive and Unknown all store the RAW cycle array
                        // as the result.
                        this.Data[iCurrentCycle] = raw;
                    }
                }
                else if ( FilterTypes.Adaptive == m_iType )
                {
                    this.Data[iCurrentCycle] = raw;
                }
                else
                {
                    this.Data[iCurrentCycle] = raw;
                }
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                result++;
            }
            return result;
        }

        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int result = 0;

            // Only the parent references are released; the filter settings remain until the next
            // PreCalculate resets them.
            m_raw = null;
            m_tqca = null;
            m_trtime = null;
            m_vol = null;

            return result;
        }

        private float[] CalculateFIRFilter(float[] input) 
        {
            CFIR filter = new CFIR();

            filter.CDM = m_iCDM;
            filter.RPM = m_iRPM;
            filter.Attenuation = m_iAttenuation;
            filter.Cutoff = m_iCutoff;
            filter.Cutoff2 = m_iCutoff2;
            filter.Rejection = m_iRejection;
            filter.Rejection2 = m_iRejection2;
            // FilterType is the text of the FIR type property, "Low Pass" when that property is
            // absent.
            filter.FilterType = m_strFilterType;

	        return filter.DoFilter(input);
        }

        /// <summary>
        /// windowSize goes straight to CFixedPoint. The result is the residual input minus
        /// filtered, so an input of 5 with a filtered value of 3 gives 2; filteredValues must be at
        /// least as long as input.
        /// </summary>
        public float[] CalculateFixedWindowFilter(
	        float[] input, 
	        int windowSize) 
        {
	        CFixedPoint fixedWindowFilter = new CFixedPoint();
	        fixedWindowFilter.WindowSize = windowSize;
	        float[] filteredValues = fixedWindowFilter.DoFilter(input);

	        int length = input.Length;
	        float[] filteredData = new float[length];

	        for ( int i=0; i<length; i++) 
	        {
		        filteredData[i] = input[i] - filteredValues[i];
	        }

	        return filteredData;
        }
	}

    public class CFilteredFilterTypeProperty : CCalculationProperty
    {
        public CFilteredFilterTypeProperty()
        {
            Name = "Filter Type";
            // These three entries are the only texts PreCalculate recognises; the default Adaptive
            // results in pass-through.
            Value = "Adaptive";
            ValueList.Add("Adaptive");
            ValueList.Add("Fixed");
            ValueList.Add("FIR");
            Type = CalculationPropertyTypes.Choice;
        }
    }

    public class CFilteredFIRAttenuationProperty : CCalculationProperty
    {
        public CFilteredFIRAttenuationProperty()
        {
            Name = "Attenuation";
            Value = "40";
            // Offers the choices 20, 30, 40, 50 and 60; the default 40 matches the fallback in
            // PreCalculate.
            for ( int x = 20; x <= 60; x += 10)
            {
                this.ValueList.Add(x.ToString());
            }
            Type = CalculationPropertyTypes.Choice;
            // Hidden from display, as are the CDM and cutoff properties.
            Display = false;
        }
    }
    
    public class CFilteredFIRCDMProperty : CCalculationProperty
    {
        public CFilteredFIRCDMProperty()
        {
            Name = "CDM";
            // 360 matches the fallback for m_iCDM in PreCalculate.
            this.Value = "360";
            this.Type = CalculationPropertyTypes.Integer;
            this.Display = false;
        }
    }

    public class CFilteredFIRCutoff2Property : CCalculationProperty
    {
        public CFilteredFIRCutoff2Property()
        {
            Name = "Cutoff Frequency 2";
            // 3000 matches the fallback for m_iCutoff2 in PreCalculate.
            Value = "3000";
            Type = CalculationPropertyTypes.Integer;
            Display = false;
        }
    }

    public class CFilteredFIRCutoffProperty : CCalculationProperty
    {
        public CFilteredFIRCutoffProperty()
        {
            Name = "Cutoff Frequency";
            // 1000 matches the fallback for m_iCutoff in PreCalculate.
            Value = "1000";
            Type = CalculationPropertyTypes.Integer;
            Display = false;
        }
    }
}
