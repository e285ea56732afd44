/*
 * Derives heat-release results from a parent "HR" trace: a burn-fraction trace, a per-angle rate
 * trace, the peak of that rate, and each of the two traces divided by the cylinder's swept volume.
 * The calculation classes share one lifecycle. AddDependencies registers parents by name,
 * PreCalculate finds them in Parents, caches them in fields and sizes Data, Calculate then fills
 * Data for one cycle at a time, and PostCalculate clears the cached fields. Calculate therefore
 * relies on a successful PreCalculate in the same run. The property classes at the end hold hidden
 * angle settings, which a form-type property edits through a dialog.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Engine;

namespace QUATETRA.Calculations.HeatRelease
{
	#region MBF
	/// <summary>
	/// Burn-fraction trace: each cycle's HR samples are divided by that cycle's peak HR and scaled
	/// by the combustion efficiency over 100. It requires HR, tqca, trtime and vol, and its
	/// constructor adds efficiency, ignition and polytropic settings.
	/// </summary>
	public class CMBF : CCalculation
	{
		#region member variables
		// dependency calculations
		private CCalculation m_hr;
		/// <summary>
		/// tqca, trtime and vol are never read in Calculate. They are looked up so that a missing
		/// parent cancels processing, and so that logging can be switched on for them.
		/// </summary>
		private CCalculation m_trtime;
		private CCalculation m_tqca;
		private CCalculation m_vol;
		#endregion

		#region CCalculation overrides
		public CMBF()
		{
			Name = "MBF";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Heat Release";
			Settings.EnableCylinder = true;

			// These helper calls add settings that the base class reads later. For example,
			// GetCombustionEfficiency in Calculate uses the efficiency settings, and
			// AddCombustionEfficiencyDependencies may add more parents.
			AddCombustionEfficiencyProperties();
			AddIgnitionProperties();
			AddPolytropicProperties();
		}

		/// <summary>
		/// Returns the number of errors rather than throwing. The caller sums these counts, so an
		/// exception here counts as one error and the remaining registrations are skipped.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, 
											CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											MessageDisplayer2 display, 
											int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// The names registered here must match the names PreCalculate passes to
				// Parents.Find. If a name is not registered, the later lookup returns null and
				// processing is cancelled.
				iErrors += AddDependency(testObj, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);

				// burn efficiency properties can create more dependencies
				iErrors += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
                // Exceptions are reported through the display callback with the full exception
                // text, then counted. Nothing is rethrown, so the caller goes on with the other
                // calculations.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion

		#region overridables
		/// <summary>
		/// Resolves the cached parent references before any cycle is processed. The first parent
		/// that cannot be found stops the method early, so later fields stay null and Data is never
		/// sized.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// get dependency calcs
				m_hr = Parents.Find("HR", testObj);
				// Each missing parent is reported, counted, and followed by CancelProcessing
				// before returning. Without the early return, SetDataSize would be reached with a
				// null HR reference.
				if (m_hr == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "HR",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_trtime = Parents.Find("trtime", testObj);
				if (m_trtime == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_vol = Parents.Find("vol", testObj);
				if (m_vol == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}

                // if we are logging then we need to ensure that
                // the dependent calculations are logging as well
                if (Log == true)
                {
                    // The parents are set to log only when this calculation logs. This method
                    // never clears their Log flag, and HR's flag is not touched here.
                    m_tqca.Log = true;
                    m_trtime.Log = true;
                    m_vol.Log = true;
                }
				// setup calculation with correct data sizes
				SetDataSize(m_hr);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
				// Unlike the exception handlers in Calculate, a failure during setup also cancels
				// processing, because Data may not have been sized.
				CancelProcessing(display, iIndentLevel+1);
			}

			return iErrors;
		}

		/// <summary>
		/// Fills one cycle. If HR's trace for this cycle is empty, reading fHR[0] throws, and the
		/// handler below counts that as one error.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// local data to make calculations easier to follow
				float[] fHR = m_hr.Data[iCurrentCycle];
				float fBurnEfficiency = 0;
				// The efficiency starts at 0 and is passed by ref. Any errors from the helper add
				// to this method's count, and if the helper leaves the value unchanged, every
				// output sample is 0.
				iErrors += GetCombustionEfficiency(iCurrentCycle,
													display,
													iIndentLevel,
													ref fBurnEfficiency);
				
				// find the maximum
				float fMax = fHR[0];
				// This is a linear scan for the largest sample, seeded with the first one.
				// Negative samples are kept, so an all-negative trace gives a negative peak.
				for (int i=0; i<fHR.Length; ++i)
				{
					if (fHR[i] > fMax)
						fMax = fHR[i];
				}
				
				// perform calculation
				if (fMax != 0)
				{
					// Each output is HR times efficiency over the peak times 100. For example,
					// with a peak of 500, a sample of 250 and an efficiency of 95, the result is
					// 250*95/(500*100) = 0.475. A zero peak skips the loop, so Data keeps whatever
					// it already held for this cycle.
					for (int i=0; i<fHR.Length; ++i)
						Data[iCurrentCycle][i] = (fHR[i] * fBurnEfficiency) / (fMax*100.0f);
				}
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Clearing the cached parents lets them be collected. Calculate must not run again until
		/// PreCalculate has set them again.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// do some memory conservation!
				m_hr = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion
	}
	#endregion

	#region RoHR
	/// <summary>
	/// Single value per cycle, the peak of the RoHR trace. For a test object named "EA" it works as
	/// an engine-average parameter instead: dependencies come from the base class's engine-average
	/// helper, and Data is sized to one value per cycle.
	/// </summary>
	public class CMRoHR : CCalculation
	{
		// dependency calculations
		private CCalculation m_rohr;

		#region CCalculation overrides
		public CMRoHR()
		{
			Name = "MRoHR";
			Settings.Type = CalculationTypes.Parameter;
			Settings.Group = "Heat Release";
			Settings.UnitType = "ENERGYPERANGLE";
			Settings.EnableCylinder = true;
            // Both cylinder and engine level are enabled, which is why AddDependencies and
            // PreCalculate branch on the "EA" name.
            Settings.EnableEngine = true;

			AddCombustionEfficiencyProperties();
			AddIgnitionProperties();
			AddPolytropicProperties();
            AddEngineAverageProperties();
		}

		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, 
											CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											MessageDisplayer2 display, 
											int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
                // "EA" is the test-object name that selects the engine-average path. Any other
                // name is treated as a cylinder that reads its own RoHR trace.
                if (testObj.Name != "EA")
                {
				    iErrors += AddDependency(testObj, "RoHR", calcList, calculations, globalProperties, display, iIndentLevel);

				    // burn efficiency properties can create more dependencies
				    iErrors += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // if this is a cylinder average type then it is dependent on
                    // the other calculation
                    iErrors += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion

		#region overridables
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
                // Same name test as in AddDependencies. On the "EA" path, m_rohr is never assigned
                // here.
                if (testObj.Name != "EA")
                {
				    // get dependency calcs
				    m_rohr = Parents.Find("RoHR", testObj);
				    if (m_rohr == null)
				    {
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RoHR",
							iIndentLevel+1);
					    ++iErrors;
						CancelProcessing(display, iIndentLevel);
						return iErrors;
				    }

				    // setup calculation with correct data sizes
				    SetDataSize(m_rohr);
                }
                else if (Parents.Count > 0)
                {
                    // create the data structure
                    Data = new float[Parents[0].Data.Length][];
                    // Each cycle gets a one-element array, because a parameter holds one value per
                    // cycle. The cycle count is taken from the first parent's Data. If Parents is
                    // empty, Data is left as it was.
                    for (int i = 0; i < Data.Length; ++i)
                        Data[i] = new float[1];
                }
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Writes one value into slot 0 for this cycle. An empty RoHR trace makes fRoHR[0] throw,
		/// and that is counted as one error.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// local data to make calculations easier to follow
				float[] fRoHR = m_rohr.Data[iCurrentCycle];
				
				// find the maximum
				float fMax = fRoHR[0];
				// The scan starts at index 1 because the first sample already seeds fMax. For
				// example, samples [3, 7, 5] give 7.
				for (int i=1; i<fRoHR.Length; ++i)
				{
					if (fRoHR[i] > fMax)
						fMax = fRoHR[i];
				}
				
				// store the value
				Data[iCurrentCycle][0] = fMax;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Drops the cached RoHR reference after the run, so a later Calculate needs a fresh
		/// PreCalculate.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// do some memory conservation!
				m_rohr = null;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion
	}

	/// <summary>
	/// Rate trace: the per-sample change in HR divided by the change in tqca's angle value, with
	/// the slope multiplied by 180/π. It has no efficiency or ignition settings. It caches four
	/// parents, but only HR and tqca are read when calculating.
	/// </summary>
	public class CRoHR : CCalculation
	{
		// dependency calculations
		private CCalculation m_hr;
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		private CCalculation m_vol;

		#region CCalculation overrides
		public CRoHR()
		{
			Name = "RoHR";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Heat Release";
			Settings.UnitType = "ENERGYPERANGLE";
			Settings.EnableCylinder = true;

			// no burn efficiency or ignition timing properties required for this
			// calculation
        }

		/// <summary>
		/// Add this calc's dependencies to the list of calculations.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, 
											CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											MessageDisplayer2 display, 
											int iIndentLevel)
		{
			// The same four parents as the burn-fraction trace. PreCalculate looks them up again
			// by these exact names.
			int iErrors = 0;

			try
			{
				iErrors += AddDependency(testObj, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion

		#region overridables
		/// <summary>
		/// Resolves the parents and sizes Data to match HR's layout, so the output has as many
		/// samples per cycle as HR does.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// find parent calculations
				m_hr = Parents.Find("HR", testObj);
				if (m_hr == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "HR",
						iIndentLevel+1);
					++iErrors;
					// A missing HR or tqca cancels at the caller's indent level, while a missing
					// trtime or vol cancels one level deeper. Only the message layout differs.
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}
				m_trtime = Parents.Find("trtime", testObj);
				if (m_trtime == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_vol = Parents.Find("vol", testObj);
				if (m_vol == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}

                // if we are logging then we need to ensure that
                // the dependent calculations are logging as well
                if (Log == true)
                {
                    m_tqca.Log = true;
                    m_trtime.Log = true;
                    m_vol.Log = true;
                }
				
				// setup calculation with correct data sizes
				SetDataSize(m_hr);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Computes a backward difference over the angle axis, writing one slope per angle sample.
		/// Index 0 always gets 0, because the previous and current values are both seeded with the
		/// first sample.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// local data to make calculations easier to follow
				float[] fHR = m_hr.Data[iCurrentCycle];
				// Row 0 of tqca is used for every cycle, so all cycles share one angle axis. The
				// loop is bounded by the axis length, which means HR and Data must have at least
				// that many samples per cycle.
				float[] fCAD = m_tqca.Data[0];
				
				float fVal = 0;						
				// fVal and cad1 hold the previous sample, while fVal1 and cad0 hold the current
				// one. The shifts at the top of the loop move the current pair into the previous
				// pair before reading index j.
				float fVal1 = fHR[0];
				float cad1;
				float cad0 = fCAD[0];
			
				for(int j = 0; j < fCAD.Length; j++)
				{
					fVal = fVal1;				
					fVal1 = fHR[j];

					cad1 = cad0;						
					cad0 = fCAD[j];
				
					float fSlope = 0;					
					// Equal consecutive angles give a slope of 0 instead of a division by zero.
					if (cad1 != cad0)
						fSlope= (fVal1-fVal)/(cad0-cad1);
					
					// The slope is scaled by 180/π (about 57.2958). For example, HR going from 10
					// to 12 while the angle goes from 1.0 to 1.5 gives a slope of 4, stored as
					// about 229.18.
					Data[iCurrentCycle][j] = (float)(fSlope * 180 / Math.PI);
				}
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// do some memory conservation!
				m_hr = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion
	}
	#endregion

	#region VolHR
	/// <summary>
	/// HR trace divided by the swept volume of the cylinder being processed, sample by sample. The
	/// lookups of tqca, trtime and vol only enforce that they exist and pass logging on to them.
	/// </summary>
	public class CVolHR : CCalculation
	{
		// dependency calculations
		private CCalculation m_hr;
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		private CCalculation m_vol;

		#region CCalculation overrides
		public CVolHR()
		{
			Name = "VolHR";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Heat Release";
			Settings.UnitType = "ENERGYPERVOLUME";
			Settings.EnableCylinder = true;

			// no burn efficiency or ignition timing properties required for this
			// calculation
		}

		/// <summary>
		/// Registers the same four parents as the rate trace. The output is sized from HR in
		/// PreCalculate.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, 
											CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											MessageDisplayer2 display, 
											int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				iErrors += AddDependency(testObj, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion

		#region overridables
		/// <summary>
		/// Looks up and validates the parents in order, stopping at the first that is missing, then
		/// copies HR's data layout into Data.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// find parent calculations
				m_hr = Parents.Find("HR", testObj);
				if (m_hr == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "HR",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_trtime = Parents.Find("trtime", testObj);
				if (m_trtime == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_vol = Parents.Find("vol", testObj);
				if (m_vol == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}

                // if we are logging then we need to ensure that
                // the dependent calculations are logging as well
                if (Log == true)
                {
                    m_tqca.Log = true;
                    m_trtime.Log = true;
                    m_vol.Log = true;
                }

				// setup calculation with correct data sizes
				SetDataSize(m_hr);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// The test object is cast to CCylinder. A non-cylinder object throws an invalid cast,
		/// which is caught and counted as one error.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// local data to make calculations easier to follow
				float[] fHR = m_hr.Data[iCurrentCycle];

				// perform calculation
                double fCylVol = ((CCylinder)testObject).GetSweptVolume(Configuration.CommonSettings.UsingSliderCrank);
				// The swept volume is a double, so a zero volume gives infinities or NaN rather
				// than an exception. For example, an HR sample of 1200 with a volume of 0.0005
				// gives 2,400,000.
				for (int i=0; i<fHR.Length; ++i)
					Data[iCurrentCycle][i] = (float)(fHR[i] / fCylVol);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Releases the four cached parents. These fields are only valid between PreCalculate and
		/// PostCalculate.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// do some memory conservation!
				m_hr = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion
	}
	#endregion

	#region VolRoHR
	/// <summary>
	/// RoHR trace divided by the cylinder's swept volume. It mirrors the HR-per-volume class, but
	/// its parent is the rate trace, so Data takes RoHR's layout.
	/// </summary>
	public class CVolRoHR : CCalculation
	{
		// dependency calculations
		private CCalculation m_rohr;
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		private CCalculation m_vol;

		#region CCalculation overrides
		public CVolRoHR()
		{
			Name = "VolRoHR";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Heat Release";
			Settings.UnitType = "ENERGYPERANGLEPERVOLUME";
			Settings.EnableCylinder = true;

			// no burn efficiency or ignition timing properties required for this
			// calculation
		}

		/// <summary>
		/// Depends on the computed rate trace rather than on HR, so the rate calculation has to
		/// produce its output before this one reads it.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, 
											CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											MessageDisplayer2 display, 
											int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				iErrors += AddDependency(testObj, "RoHR", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion

		#region overridables
		/// <summary>
		/// Resolves RoHR first, because SetDataSize copies its layout. The other three parents are
		/// checked only so that a missing one cancels processing and logging can be propagated.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// find parent calculations
				m_rohr = Parents.Find("RoHR", testObj);
				if (m_rohr == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RoHR",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_trtime = Parents.Find("trtime", testObj);
				if (m_trtime == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}
				m_vol = Parents.Find("vol", testObj);
				if (m_vol == null)
				{
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
						iIndentLevel+1);
					++iErrors;
					CancelProcessing(display, iIndentLevel+1);
					return iErrors;
				}

                // if we are logging then we need to ensure that
                // the dependent calculations are logging as well
                if (Log == true)
                {
                    m_tqca.Log = true;
                    m_trtime.Log = true;
                    m_vol.Log = true;
                }

				// setup calculation with correct data sizes
				SetDataSize(m_rohr);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Same division as the HR-per-volume calculation, applied to the rate samples. The volume
		/// is read once per cycle from the cylinder, using the shared slider-crank setting.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// local data to make calculations easier to follow
				float[] fRoHR = m_rohr.Data[iCurrentCycle];

				// do calculation
                double fCylVol = ((CCylinder)testObject).GetSweptVolume(Configuration.CommonSettings.UsingSliderCrank);
				for (int i=0; i<fRoHR.Length; ++i)
					Data[iCurrentCycle][i] = (float)(fRoHR[i] / fCylVol);
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// do some memory conservation!
				m_rohr = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
			}
			catch (Exception e)
			{
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", 
					iIndentLevel
				);
				++iErrors;
			}

			return iErrors;
		}
		#endregion
	}
	#endregion

	#region Custom Properties
	/// <summary>
	/// Two-choice setting whose default is the first entry, "Method1". Its value is stored as the
	/// chosen text.
	/// </summary>
	public class HRCalculationMethodProperty : CCalculationProperty
	{
		public HRCalculationMethodProperty()
		{
			Name = "Calculation Method";
			Type = CalculationPropertyTypes.Choice;
			ValueList.Add("Method1");
			ValueList.Add("Method2");
			Value = ValueList[0].ToString();
		}
	}

	/// <summary>
	/// Choice setting, hidden from display, that holds an end-angle mode as the text name of an
	/// enum member.
	/// </summary>
	public class HREndAngleProperty : CCalculationProperty
	{
		/// <summary>
		/// Members are listed in declaration order, so their order in ValueList matches their
		/// numeric values, starting at 0.
		/// </summary>
		public enum EndAngles
		{
			Calculated = 0, 
			Fixed, 
            EndOfCycle
		};

		public HREndAngleProperty()
		{
			Name = "End Angle";
			Type = CalculationPropertyTypes.Choice;
			// The default value is the text "Calculated". The dialog accessors parse this text
			// back with Enum.Parse, so it must stay a valid member name.
			Value = EndAngles.Calculated.ToString();
            string[] names = System.Enum.GetNames(typeof(EndAngles));
            // Enum.GetNames returns the names in value order, so the choice list stays in step
            // with the enum without separate upkeep.
            for (int i = 0; i < names.Length; ++i)
                ValueList.Add(names[i]);

			Display = false;
		}
	}

	/// <summary>
	/// Hidden float setting stored as text, with a default of 180. It is read back with float.Parse
	/// by the dialog property below.
	/// </summary>
	public class HRFixedEndAngleProperty : CCalculationProperty
	{
		public HRFixedEndAngleProperty()
		{
			Name = "Fixed End Angle";
			Type = CalculationPropertyTypes.Float;
			Value = "180";

			Display = false;
		}
	}

	/// <summary>
	/// Hidden float setting stored as text, with a default of -20. The dialog getter uses the same
	/// value as its fallback.
	/// </summary>
	public class HRFixedStartAngleProperty : CCalculationProperty
	{
		public HRFixedStartAngleProperty()
		{
			Name = "Fixed Start Angle";
			Type = CalculationPropertyTypes.Float;
			Value = "-20";

			Display = false;
		}
	}

	/// <summary>
	/// Hidden float setting stored as text, with a default of -20, which is also the dialog
	/// getter's fallback.
	/// </summary>
	public class HRFixedZeroOffsetAngleProperty : CCalculationProperty
	{
		public HRFixedZeroOffsetAngleProperty()
		{
			Name = "Fixed Zero Offset Angle";
			Type = CalculationPropertyTypes.Float;
			Value = "-20";

			Display = false;
		}
	}

	/// <summary>
	/// Form-type property whose visible value is the text "Edit...". It edits six other settings of
	/// the same calculation by finding them in SpecificProperties by name. Each name is taken from
	/// a fresh instance of that property class, so the lookups follow any change to those names.
	/// </summary>
	public class HRMethod2Properties : CCalculationProperty
	{
		public HRMethod2Properties()
		{
			Name = "Method2 Properties";
			Value = "Edit...";
			Type = CalculationPropertyTypes.Form;
		}

        /// <summary>
        /// Copies the six settings into the dialog and writes them all back only when the result is
        /// OK; cancelling changes nothing. No exception is caught here, so an unparsable stored
        /// value stops this method before the dialog opens.
        /// </summary>
        public override void ShowForm(System.Windows.Forms.IWin32Window owner, System.Drawing.Icon icon)
        {
			// initial config
			HRMethod2PropertiesForm form = new HRMethod2PropertiesForm();
			// All getters run before the dialog is shown. A missing setting falls back to the
			// getter's default, so the dialog always opens with values filled in.
			form.StartAngle = GetStartAngle();
			form.FixedStartAngle = GetFixedStartAngle();
			form.EndAngle = GetEndAngle();
			form.FixedEndAngle = GetFixedEndAngle();
			form.ZeroOffsetAngle = GetZeroOffsetAngle();
			form.FixedZeroOffsetAngle = GetFixedZeroOffsetAngle();

			// perform and process changes
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				// All six settings are written back, changed or not. Each setter quietly skips a
				// setting the calculation does not have.
				SetStartAngle(form.StartAngle);
				SetFixedStartAngle(form.FixedStartAngle);
				SetEndAngle(form.EndAngle);
				SetFixedEndAngle(form.FixedEndAngle);
				SetZeroOffsetAngle(form.ZeroOffsetAngle);
				SetFixedZeroOffsetAngle(form.FixedZeroOffsetAngle);
			}
        }

		/// <summary>
		/// Falls back to Fixed when the calculation has no start-angle setting. Otherwise it parses
		/// the stored text, and an unknown name makes Enum.Parse throw.
		/// </summary>
		private HRStartAngleProperty.StartAngles GetStartAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRStartAngleProperty().Name);
			HRStartAngleProperty.StartAngles angle = HRStartAngleProperty.StartAngles.Fixed;
			if (prop != null)
				angle = (HRStartAngleProperty.StartAngles)Enum.Parse(typeof(HRStartAngleProperty.StartAngles), prop.Calculate());

			return angle;
		}

		/// <summary>
		/// Parses the stored text with the current culture. That matches the culture used by
		/// float.ToString in SetFixedStartAngle, so values written by this class read back
		/// correctly.
		/// </summary>
		private float GetFixedStartAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedStartAngleProperty().Name);
			float fStart = -20;
			if (prop != null)
				fStart = float.Parse(prop.Calculate());

			return fStart;
		}

		/// <summary>
		/// Falls back to Fixed when the setting is absent. Note that HREndAngleProperty's own
		/// default is Calculated, so an absent setting and a new one show different modes.
		/// </summary>
		private HREndAngleProperty.EndAngles GetEndAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HREndAngleProperty().Name);
			HREndAngleProperty.EndAngles angle = HREndAngleProperty.EndAngles.Fixed;
			if (prop != null)
				angle = (HREndAngleProperty.EndAngles)Enum.Parse(typeof(HREndAngleProperty.EndAngles), prop.Calculate());

			return angle;
		}

		/// <summary>
		/// The fallback of 180 equals HRFixedEndAngleProperty's default, so an absent setting and a
		/// new one show the same angle.
		/// </summary>
		private float GetFixedEndAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedEndAngleProperty().Name);
			float fEnd = 180;
			if (prop != null)
				fEnd = float.Parse(prop.Calculate());

			return fEnd;
		}

		/// <summary>
		/// Falls back to None when the calculation has no zero-offset setting. Otherwise it parses
		/// the stored name into the enum.
		/// </summary>
		private HRZeroOffsetAngleProperty.ZeroOffsetAngles GetZeroOffsetAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRZeroOffsetAngleProperty().Name);
			HRZeroOffsetAngleProperty.ZeroOffsetAngles angle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.None;
			if (prop != null)
				angle = (HRZeroOffsetAngleProperty.ZeroOffsetAngles)Enum.Parse(typeof(HRZeroOffsetAngleProperty.ZeroOffsetAngles), prop.Calculate());

			return angle;
		}

		/// <summary>
		/// Reads the fixed zero-offset angle, falling back to -20, which is the default of
		/// HRFixedZeroOffsetAngleProperty.
		/// </summary>
		private float GetFixedZeroOffsetAngle()
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedZeroOffsetAngleProperty().Name);
			float fStart = -20;
			if (prop != null)
				fStart = float.Parse(prop.Calculate());

			return fStart;
		}

		/// <summary>
		/// Stores the enum member's name, which is the form GetStartAngle parses back.
		/// </summary>
		private void SetStartAngle(HRStartAngleProperty.StartAngles eAngle)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRStartAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = eAngle.ToString();
			}
		}

		private void SetEndAngle(HREndAngleProperty.EndAngles eAngle)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HREndAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = eAngle.ToString();
			}
		}

		private void SetZeroOffsetAngle(HRZeroOffsetAngleProperty.ZeroOffsetAngles eAngle)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRZeroOffsetAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = eAngle.ToString();
			}
		}

		/// <summary>
		/// Stores the float with current-culture formatting, so it round-trips through float.Parse
		/// in GetFixedStartAngle on the same machine.
		/// </summary>
		private void SetFixedStartAngle(float fValue)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedStartAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = fValue.ToString();
			}
		}

		private void SetFixedEndAngle(float fValue)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedEndAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = fValue.ToString();
			}
		}

		/// <summary>
		/// If the calculation lacks this setting, the dialog value is dropped without notice.
		/// </summary>
		private void SetFixedZeroOffsetAngle(float fValue)
		{
			CCalculationProperty prop = Calculation.SpecificProperties.Find(new HRFixedZeroOffsetAngleProperty().Name);
			if (prop != null)
			{
				prop.Value = fValue.ToString();
			}
		}
	}
	#endregion
}
