/*
 * Builds a per-cycle cumulative heat release trace for a cylinder from its pressure trace, the
 * shared crank angle and volume traces, and compression and expansion polytropic exponents.
 * AddDependencies reads the calculation-method property and, for Method2, the start, end and
 * zero-offset angle modes, registering the CASOC, CAIGN or CAEOC parents those modes need.
 * PreCalculate then resolves all parents into fields, Calculate runs once per cycle, and
 * PostCalculate drops the references. Without Method2 the trace integrates from the ignition angle
 * up to 180. It can optionally freeze once a short window of heat release turns negative after
 * ignition plus 100. Method2 computes increments over the whole cycle, accumulates only between
 * the chosen start and end angles, and can shift the curve so it reads zero at a chosen angle.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.HeatRelease
{
    /// <summary>
    /// Registered as a per-cylinder trace calculation named HR with ENERGY units. Its mode fields
    /// are set in AddDependencies and read by PreCalculate and the per-cycle methods, so
    /// AddDependencies must run first.
    /// </summary>
    public class CHR : CCalculation
    {
        /// <summary>
        /// Method2 start-angle mode. It is overwritten from the start-angle property in
        /// AddDependencies and selects the branch GetStartAngle takes.
        /// </summary>
        private HRStartAngleProperty.StartAngles m_eStartAngle = HRStartAngleProperty.StartAngles.Fixed;
        /// <summary>
        /// Start angle for Fixed mode. PreCalculate takes it from the fixed start-angle property,
        /// and it is passed through GetAdjustedCA before use.
        /// </summary>
        private float m_fFixedStartAngle = -20.0f;
        /// <summary>
        /// End angle for Fixed mode. It keeps 180 when the fixed end-angle property is missing,
        /// because PreCalculate does not treat that as an error, unlike a missing start-angle
        /// property.
        /// </summary>
        private float m_fFixedEndAngle = 180.0f;
        /// <summary>
        /// Turns on the end-of-combustion freeze in the non-Method2 path. It is set in the
        /// constructor and defaults to true.
        /// </summary>
        private bool m_bUseEocHR;
        /// <summary>
        /// Method2 zero-offset mode; None leaves the accumulated curve unshifted.
        /// </summary>
        private HRZeroOffsetAngleProperty.ZeroOffsetAngles m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.None;
        /// <summary>
        /// Zero-offset angle for Fixed mode; it keeps -20 when its property is missing.
        /// </summary>
        private float m_fFixedZeroOffsetAngle = -20.0f;

        /// <summary>
        /// Width in crank-angle units of the trailing window summed by the end-of-combustion check.
        /// A sample enters the sum when its angle is greater than the current angle minus 4.
        /// </summary>
        private const int EOB_VALUES = 4;
        /// <summary>
        /// Length of the ring buffer of recent samples. If more than 160 samples fell inside the
        /// EOB_VALUES window, the oldest would already be overwritten and left out of the sum.
        /// </summary>
        private const int VAL_ARRAY_SIZE = 160;
        /// <summary>
        /// Pairs a crank angle with the heat release increment computed at it, for the ring buffer
        /// used by the end-of-combustion check.
        /// </summary>
        private struct TestValue
        {
            public float fCa;
            public float fVal;
        }

        /// <summary>
        /// Pressure trace of this cylinder, found as the RAW parent and indexed by cycle.
        /// </summary>
        private CCalculation m_presTrace;
        /// <summary>
        /// Only row 0 of the volume and crank-angle traces is read, so one volume curve and one
        /// angle curve serve every cycle.
        /// </summary>
        private CCalculation m_vol;				// Volume (passthrough)
        private CCalculation m_tqca;			// Crankshaft rotation angle (passthrough)
        private CCalculation m_trtime;			// Time (passthrough)

        /// <summary>
        /// CASOC, CAIGN and CAEOC values are read from element 0 of the current cycle's row and
        /// converted from radians to degrees.
        /// </summary>
        private CCalculation m_casoc;			// Start of combustion
        private CCalculation m_caign;			// Ignition point
        private CCalculation m_caeoc;			// End of combustion
        /// <summary>
        /// Holds the CASOC or CAIGN parent, as chosen by the zero-offset mode in PreCalculate.
        /// </summary>
        private CCalculation m_cazero;			// Zero offset angle
        /// <summary>
        /// True only when the calculation-method property reads exactly "Method2"; any other value
        /// selects the default path. If the property is missing, the previous value stays.
        /// </summary>
        private bool m_bMethod2;
        /// <summary>
        /// Method2 end-angle mode. Only Fixed and Calculated have their own branches; every other
        /// value ends at the last crank angle.
        /// </summary>
        private HREndAngleProperty.EndAngles m_eEndAngle;

        /// <summary>
        /// Registers the property list in a fixed order, then reads the end-of-combustion switch
        /// from the per-user registry.
        /// </summary>
        public CHR()
        {
            Name = "HR";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Heat Release";
            Settings.UnitType = "ENERGY";
            Settings.EnableCylinder = true;

            AddIgnitionProperties();
            AddPolytropicProperties();

            SpecificProperties.Add(new HRCalculationMethodProperty());
            SpecificProperties.Add(new HRMethod2Properties());
            SpecificProperties.Add(new HRStartAngleProperty());
            SpecificProperties.Add(new HRFixedStartAngleProperty());
            SpecificProperties.Add(new HREndAngleProperty());
            SpecificProperties.Add(new HRFixedEndAngleProperty());
            SpecificProperties.Add(new HRZeroOffsetAngleProperty());
            SpecificProperties.Add(new HRFixedZeroOffsetAngleProperty());

            // This default is kept whenever the registry value cannot be read.
            m_bUseEocHR = true;
            string subKey = "SOFTWARE\\Example Instruments\\Post Processing Pro\\Settings";
            // CreateSubKey opens the per-user settings key and creates it if it is absent, so a
            // first run gets a key but no value in it.
            Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(subKey);
            if (rKey != null)
            {
                try
                {
                    // Unboxing to int throws when the value is missing (null) or stored as a
                    // non-integer type, and the empty catch then keeps true. A nonzero DWORD such
                    // as 1 gives true, and 0 gives false.
                    int x = (int)rKey.GetValue("UseEocHR");
                    m_bUseEocHR = Convert.ToBoolean(x);
                }
                catch
                {
                }
            }
        }

        #region Dependencies

        // Adds any children dependencies needed to calculate the calculation
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            // Each dependency call returns an error count, and the counts are summed. An exception
            // anywhere adds one more error and skips the remaining registrations.
            int errors = 0;
            try
            {
                errors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // tqca, vol and trtime are needed in both modes; PreCalculate fails the
                // calculation if any of them is missing.
                errors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                errors += base.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
                errors += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);

                // A throwaway property instance supplies the name to look up, so the lookup key
                // always equals that property's own Name.
                CCalculationProperty csProp = SpecificProperties.Find((new HRCalculationMethodProperty()).Name);
                if (csProp != null)
                {
                    m_bMethod2 = csProp.Calculate() == "Method2";
                }
                if (m_bMethod2)
                {
                    csProp = SpecificProperties.Find((new HRStartAngleProperty()).Name);
                    if (csProp != null)
                    {
                        // Enum.Parse throws when the property text is not an enum member name; the
                        // catch then counts one error. A parsed mode stays in the field for
                        // PreCalculate and GetStartAngle.
                        m_eStartAngle = (HRStartAngleProperty.StartAngles)Enum.Parse(typeof(HRStartAngleProperty.StartAngles),csProp.Calculate());
                        // Fixed adds no parent here, because its angle comes from a property in
                        // PreCalculate.
                        switch (m_eStartAngle)
                        {
                            case HRStartAngleProperty.StartAngles.Calculated:
                                errors += base.AddDependency(testObj, "CASOC", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                            // Cylinder1Signal takes its ignition angle from the cylinder named
                            // Cylinder1 rather than this test object, so every cylinder using this
                            // mode reads the same ignition reference.
                            case HRStartAngleProperty.StartAngles.Cylinder1Signal:
                            {
                                CCylinder cylinder = Configuration.Engine.Cylinders.Find("Cylinder1");
                                errors += base.AddDependency(cylinder, "CAIGN", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                            }
                            case HRStartAngleProperty.StartAngles.Signal:
                                errors += base.AddDependency(testObj, "CAIGN", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                        }
                    }

                    csProp = SpecificProperties.Find((new HREndAngleProperty()).Name);
                    if (csProp != null)
                    {
                        m_eEndAngle = (HREndAngleProperty.EndAngles) Enum.Parse(typeof(HREndAngleProperty.EndAngles), csProp.Calculate());
                        // Only Calculated needs a parent; the other end modes are resolved without
                        // one.
                        switch (m_eEndAngle)
                        {
// ReSharper disable SwitchStatementMissingSomeCases
                            case HREndAngleProperty.EndAngles.Calculated:
// ReSharper restore SwitchStatementMissingSomeCases
                                errors += base.AddDependency(testObj, "CAEOC", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                        }
                    }

                    csProp = SpecificProperties.Find((new HRZeroOffsetAngleProperty()).Name);
                    if (csProp != null)
                    {
                        m_eZeroOffsetAngle = (HRZeroOffsetAngleProperty.ZeroOffsetAngles) Enum.Parse(typeof(HRZeroOffsetAngleProperty.ZeroOffsetAngles), csProp.Calculate());
                        // Mirrors the start-angle switch. The parent added here must match the one
                        // PreCalculate looks up for m_cazero, or that lookup fails and processing
                        // is cancelled.
                        switch (m_eZeroOffsetAngle)
                        {
                            case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Calculated:
                                errors += base.AddDependency(testObj, "CASOC", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                            case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Cylinder1Signal:
                            {
                                CCylinder cylinder = Configuration.Engine.Cylinders.Find("Cylinder1");
                                errors += base.AddDependency(cylinder, "CAIGN", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                            }
                            case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Signal:
                                errors += base.AddDependency(testObj, "CAIGN", calcList, calculations, globalProperties, display, iIndentLevel);
                                break;
                        }
                    }

                }
                else
                {
                    // The default path takes its start from the shared ignition settings instead
                    // of the Method2 angle modes.
                    errors += base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                // Both paths use compression and expansion polytropic exponents, so these
                // dependencies are added in either case.
                errors += base.AddPolytropicDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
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
            // Each missing parent reports an error, cancels processing and returns at once,
            // leaving later fields unset. An exception counts one error without cancelling.
            int errors = 0;

            try
            {
                // RAW is looked up on this test object. The error text names the object's alias
                // followed by the calculation name.
                m_presTrace = Parents.Find("RAW", testObj);
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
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
                m_vol = Parents.Find("vol", testObj);
                if (m_vol == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
                    errors++;
                    CancelProcessing(display, iIndentLevel);
                    return errors;
                }
                m_trtime = Parents.Find("trtime", testObj);
                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
                    errors++;
                    CancelProcessing(display, iIndentLevel);
                    return errors;
                }

                // Force logging on dependencies if we are logging our calculation
                if (Log)
                {
                    m_tqca.Log = true;
                    m_vol.Log = true;
                    m_trtime.Log = true;
                }
                SetDataSize(m_presTrace);

                if (m_bMethod2)
                {
                    // Only the parent the chosen start mode needs is resolved, and m_casoc or
                    // m_caign stays null otherwise. GetStartAngle reads only the field its mode
                    // selects.
                    if (m_eStartAngle == HRStartAngleProperty.StartAngles.Fixed)
                    {
                        String name = (new HRFixedStartAngleProperty()).Name;
                        CCalculationProperty property = SpecificProperties.Find(name);
                        if (property == null)
                        {
                            display("*** ERROR *** Unable to find " + name + " property.", iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
                        }
                        // float.Parse uses the current culture. A non-numeric value throws and is
                        // counted by the catch, without cancelling processing.
                        m_fFixedStartAngle = float.Parse(property.Calculate());
                    }
                    else if (m_eStartAngle == HRStartAngleProperty.StartAngles.Calculated)
                    {
                        m_casoc = Parents.Find("CASOC", testObj);
                        if (m_casoc == null)
                        {
                            display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "CASOC", iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
                        }
                    }
                    else if (m_eStartAngle == HRStartAngleProperty.StartAngles.Cylinder1Signal)
                    {
                        CCylinder cylinder = Configuration.Engine.Cylinders.Find("Cylinder1");
                        m_caign = Parents.Find("CAIGN", cylinder);
                        if (m_caign == null)
                        {
                            display("*** ERROR *** Unable to find calculation: " + cylinder.Alias + "CAIGN", iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
                        }
                    }
                    else if (m_eStartAngle == HRStartAngleProperty.StartAngles.Signal)
                    {
                        m_caign = Parents.Find("CAIGN", testObj);
                        if (m_caign == null)
                        {
                            display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "CAIGN", iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
                        }
                    }

                    // A missing fixed end-angle property is tolerated; m_fFixedEndAngle keeps its
                    // last value, initially 180.
                    if (m_eEndAngle == HREndAngleProperty.EndAngles.Fixed)
                    {
                        String name = (new HRFixedEndAngleProperty()).Name;
                        CCalculationProperty property = SpecificProperties.Find(name);
                        if (property != null)
                        {
                            m_fFixedEndAngle = float.Parse(property.Calculate());
                        }
                    }
                    else if (m_eEndAngle == HREndAngleProperty.EndAngles.Calculated)
                    {
                        m_caeoc = Parents.Find("CAEOC", testObj);
                        if (m_caeoc == null)
                        {
                            display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "CAEOC", iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
                        }
                    }

                    // As with the end angle, a missing fixed zero-offset property keeps the last
                    // value, initially -20. None needs no lookup at all.
                    if (m_eZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed)
                    {
                        String name = (new HRFixedZeroOffsetAngleProperty()).Name;
                        CCalculationProperty property = SpecificProperties.Find(name);
                        if (property != null)
                        {
                            m_fFixedZeroOffsetAngle = float.Parse(property.Calculate());
                        }
                    }
                    else if (m_eZeroOffsetAngle != HRZeroOffsetAngleProperty.ZeroOffsetAngles.None)
                    {
                        // Calculated zeroes at this cylinder's CASOC, Signal at its CAIGN and
                        // Cylinder1Signal at Cylinder1's CAIGN, as AddDependencies added them.
                        CTestObject source = m_eZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Cylinder1Signal ? Configuration.Engine.Cylinders.Find("Cylinder1") : testObj;
                        String calcName = m_eZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Calculated ? "CASOC" : "CAIGN";
                        m_cazero = Parents.Find(calcName, source);
                        if (m_cazero == null)
                        {
                            display("*** ERROR *** Unable to find calculation: " + source.Alias + calcName, iIndentLevel + 1);
                            errors++;
                            CancelProcessing(display, iIndentLevel);
                            return errors;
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
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            // Method2 runs its own routine and returns that routine's error count. Otherwise the
            // default integration fills Data[iCurrentCycle] in place, one value per pressure
            // sample.
            int errors = 0;
            try
            {
                if (m_bMethod2)
                {
                    errors += CalculateMethod2(iCurrentCycle, testObject, display, iIndentLevel);
                    return errors;
                }
                // Get the raw data
                float[] pres	= m_presTrace.Data[iCurrentCycle];
                float[] cyca	= m_tqca.Data[0];
                float[] volume	= m_vol.Data[0];

                // Ignition angle for this cycle, taken from the shared ignition settings;
                // accumulation starts at this angle.
                float caign		= GetCAIgnition(iCurrentCycle, testObject, m_tqca, false, display, iIndentLevel);

                // Accumulation stops at 180. cacut is where the end-of-combustion check begins;
                // for example, ignition at -15 gives 85.
                float caend		= 180.0f;
                float cacut		= caign + 100;
                // The ring buffer is filled with the first crank angle and zero heat. An unused
                // slot joins the window sum only if cyca[0] lies within EOB_VALUES of the current
                // angle, and then it adds nothing.
                TestValue[] lAverages = new TestValue[VAL_ARRAY_SIZE];
                for (int k = 0; k < VAL_ARRAY_SIZE; k++ )
                {
                    lAverages[k].fCa = cyca[0];
                    lAverages[k].fVal = 0;
                }
                int x		= 0;
                float comp_poly = 0; errors += GetCompressionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref comp_poly);
                float exp_poly = 0; errors += GetExpansionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref exp_poly);
                // The previous pressure and volume are seeded with the last samples, so the first
                // step's differences span from the end of the trace back to its start. That step
                // only counts if the first angle lies inside the integration range.
                float pi = pres[pres.Length - 1];
                float vi = volume[volume.Length - 1];
                float ca = cyca[cyca.Length - 1] - cyca.Length;

                // dlt is the heat released over one step, and dltq is the running total written to
                // the output.
                float dlt = 0;
                float dltq = 0;

                bool bEOE = false;
                for (int i = 0; i < pres.Length; i++)
                {
                    ca = cyca[i];
                    float prev_pi = pi;
                    pi = pres[i];
                    float prev_vi = vi;
                    vi = volume[i];
                    // Outside [caign, 180) a step adds nothing, so the total stays flat there.
                    if (ca < caign || ca >= caend)
                    {
                        dlt = 0;
                    }
                    else
                    {
                        // NOTE: calculate the heat release using the pressure
                        //		 and volume before combustion begins 
                        float p_const = ca <= 0 ? comp_poly : exp_poly;
                        // Exponents under 1.01 are treated as 1.01. Since 1/(1.01-1) = 100, that
                        // is the factor in the next line, and it keeps the divisor away from zero.
                        if (p_const < 1.01)
                        {
                            dlt = (1.01f * pi * (vi - prev_vi) + vi * (pi - prev_pi)) * 100.0f; // 1.01: simple Cv = Cp/1.4 workaround: better would be using the calculated Cv
                        }
                        else
                        {
                            // Increment (k·p·dV + V·dp)/(k-1) with exponent k. For k=1.3, p=2,
                            // previous p=1.9, V=0.5 and previous V=0.51, it gives (1.3·2·-0.01 +
                            // 0.5·0.1)/0.3 = 0.08.
                            dlt = ((p_const * pi * (vi - prev_vi) + vi * (pi - prev_pi))) / (p_const - 1.0f);
                        }
                    }

                    dltq += dlt;
                    // Before angle 0 a negative running total is reset to zero, so the curve
                    // cannot dip below zero there. After angle 0, negative totals are kept.
                    if (ca < 0 && dltq < 0)
                    {
                        dltq = 0;
                    }
                    Data[iCurrentCycle][i] = dltq;

                    // The check runs only when m_bUseEocHR is set; otherwise the total is
                    // accumulated all the way to 180.
                    if (m_bUseEocHR)
                    {
                        // Check for end of combustion
                        if (ca > 0)
                        {
                            // Only samples after angle 0 enter the ring buffer. x wraps to 0 after
                            // 160 entries and overwrites the oldest.
                            lAverages[x].fCa = ca;
                            lAverages[x].fVal = dlt;
                            x++;
                            if (x >= VAL_ARRAY_SIZE)
                            {
                                x = 0;
                            }
                            // From cacut on, buffered increments whose angle lies within
                            // EOB_VALUES of the current angle are summed. With 1-degree samples at
                            // angle 90, that takes the entries at 87 through 90.
                            if (ca >= cacut)
                            {
                                double heatRelease = 0;
                                for (int k = 0; k < VAL_ARRAY_SIZE; k++)
                                {
                                    if (lAverages[k].fCa > (ca - EOB_VALUES))
                                    {
                                        heatRelease += lAverages[k].fVal;
                                    }
                                }
                                // A negative window sum sets bEOE, which triggers the freeze below
                                // in this same iteration.
                                if (heatRelease < 0.0)
                                {
                                    bEOE = true;
                                }
                            }
                        }
                        // Check for end of combustion
                        if (bEOE)
                        {
                            // Copies the current total into every remaining sample and advances i
                            // to the end. The outer loop then exits, and the curve stays flat
                            // after the detected end.
                            for (; i < pres.Length; i++)
                            {
                                Data[iCurrentCycle][i] = dltq;
                            }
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

        /// <summary>
        /// Computes a heat release increment for every sample, then a running sum restricted to the
        /// start–end window, then an optional shift. The result replaces this cycle's Data row with
        /// a new array.
        /// </summary>
        private int CalculateMethod2(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int errors = 0;
            // Get the raw data
            float[] pres = m_presTrace.Data[iCurrentCycle];
            float[] cyca = m_tqca.Data[0];
            float[] volume = m_vol.Data[0];

            float comp_poly = 0; errors += GetCompressionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref comp_poly);
            float exp_poly = 0; errors += GetExpansionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref exp_poly);

            // rawHR[0] stays 0, because there is no previous sample to difference against.
            float[] rawHR = new float[pres.Length];
            
            for (int i = 1; i < pres.Length; i++)    // first value is unknown!
            {
                // Uses the same exponent choice and 1.01 floor as the default path, but with no
                // angle window and no reset of negative values.
                float p_const = cyca[i] <= 0 ? comp_poly : exp_poly;
                if (p_const < 1.01)
                {
                    rawHR[i] = (1.01f * pres[i] * (volume[i] - volume[i - 1]) + volume[i] * (pres[i] - pres[i - 1])) * 100.0f; // 1.01: simple Cv = Cp/1.4 workaround: better would be using the calculated Cv
                }
                else
                {
                    rawHR[i] = ((float)(p_const * pres[i] * (volume[i] - volume[i - 1]) + volume[i] * (pres[i] - pres[i - 1]))) / (float)(p_const - 1);
                }
            }

            // start and end are crank angles in the tqca units, and both bounds are inclusive.
            float start = GetStartAngle(iCurrentCycle);
            float end = GetEndAngle(iCurrentCycle);
            float[] compHR = new float[rawHR.Length];
            for (int i = 1; i < rawHR.Length; i++)
            {
                if (cyca[i] >= start && cyca[i] <= end)
                {
                    // Inside the window the increment is added to the previous total. Outside it
                    // the total is carried forward unchanged, so the curve is flat before start
                    // and after end, and compHR[0] stays 0.
                    compHR[i] = rawHR[i] + compHR[i - 1];
                }
                else
                {
                    compHR[i] = compHR[i - 1];
                }
            }

            if (m_eZeroOffsetAngle != HRZeroOffsetAngleProperty.ZeroOffsetAngles.None)
            {
                // The value GetAtCA returns for the zero-offset angle is subtracted from every
                // sample, so the curve reads zero there. For example, if that value is 5, each
                // sample drops by 5.
                float zero = CCalculation.GetAtCA(GetZeroOffsetAngle(iCurrentCycle), compHR, m_tqca.Data[0]);
                for (int i = 0; i < compHR.Length; i++)
                {
                    compHR[i] -= zero;
                }
            }

            // Replaces the row reference rather than writing into the existing array.
            Data[iCurrentCycle] = compHR;

            return errors;
        }

        /// <summary>
        /// Returns this cycle's Method2 start angle for the mode chosen in AddDependencies.
        /// </summary>
        private float GetStartAngle(int iCurrentCycle)
        {
            switch (m_eStartAngle)
            {
                case HRStartAngleProperty.StartAngles.Fixed:
                    return GetAdjustedCA(m_fFixedStartAngle, m_tqca);
                case HRStartAngleProperty.StartAngles.Calculated:
                    // Calculated starts at the CASOC value of the current cycle; Cylinder1Signal
                    // and Signal start at the CAIGN value looked up earlier. Both are stored in
                    // radians.
                    return (float)(m_casoc.Data[iCurrentCycle][0] * 180 / Math.PI);
                case HRStartAngleProperty.StartAngles.Cylinder1Signal:
                case HRStartAngleProperty.StartAngles.Signal:
                    // The radian-to-degree conversion turns 0.1 into about 5.73.
                    return (float)(m_caign.Data[iCurrentCycle][0] * 180 / Math.PI);
                // Any other mode starts at the first crank angle, so accumulation begins at the
                // start of the trace.
                default:
                    return m_tqca.Data[0][0];
            }
        }

        /// <summary>
        /// Returns this cycle's Method2 end angle for the end mode chosen in AddDependencies.
        /// </summary>
        private float GetEndAngle(int iCurrentCycle)
        {
            switch (m_eEndAngle)
            {
                case HREndAngleProperty.EndAngles.Fixed:
                    return GetAdjustedCA(m_fFixedEndAngle, m_tqca);
                case HREndAngleProperty.EndAngles.Calculated:
                    // Calculated ends at the CAEOC value of the current cycle, stored in radians.
                    return (float)(m_caeoc.Data[iCurrentCycle][0] * 180 / Math.PI);
                // Any other end mode runs to the last crank angle.
                default:
                    return m_tqca.Data[0][m_tqca.Data[0].Length - 1];
            }
        }

        private float GetZeroOffsetAngle(int iCurrentCycle)
        {
            // Fixed zeroes at the set angle; the others at the CASOC or CAIGN value of the current
            // cycle looked up in PreCalculate, stored in radians.
            if (m_eZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed)
            {
                return GetAdjustedCA(m_fFixedZeroOffsetAngle, m_tqca);
            }
            // Reached for every mode other than Fixed. CalculateMethod2 calls this only when the
            // mode is not None, and PreCalculate sets m_cazero for those modes.
            return (float)(m_cazero.Data[iCurrentCycle][0] * 180 / Math.PI);
        }

        // Remove any precalculated data stored for the calculation
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            // Drops every parent reference, so PreCalculate must run again before the next
            // Calculate. Data and the mode fields are left as they are.
            int errors = 0;

            try
            {
                m_presTrace = null;
                m_vol = null;
                m_tqca = null;
                m_trtime = null;

                m_casoc = null;
                m_caign = null;
                m_caeoc = null;
                m_cazero = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e, iIndentLevel);
                errors++;
            }

            return errors;
        }

        #endregion
    }
}
