/*
 * Computes one angle-type value per cycle for an injector, or for a cylinder or ignition coil by
 * way of that coil's signals. AddDependencies registers the RAW and tqca calculations of the
 * object itself or of its coil, and PreCalculate finds those parent results and reads the global
 * properties into fields: the start and end angles, the active level, the polarity and the
 * thresholds, converted to system units when they are absolute. Calculate depends on those fields
 * and passes them, per cycle, to one of two CStartAndDuration.CalculateSEC overloads, chosen by
 * polarity. PostCalculate drops the parent references, and SetFile builds a cylinder-specific
 * output name.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
    // Define a calculation class that inherits from CCalculation.
    public class CSECMain : CCalculation
    {
        /// <summary>
        /// RAW parent result, taken from the injector itself or from the ignition coil; SetDataSize
        /// sizes this calculation's output from it at the end of PreCalculate.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// Remains null in the bipolar injector branch of PreCalculate, and is then passed to
        /// CalculateSEC as null.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Start and end angles are read from the injection or the ignition main start and end
        /// properties, depending on the branch PreCalculate takes.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// Chooses which CalculateSEC overload Calculate uses. It is true only when the Polarity
        /// property lowercases to "unipolar", and the ignition branch always forces it to true.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True only when the Active Level text lowercases to "high"; any other text, including
        /// "low" or a misspelling, gives false.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// Only the injector branch can set this to true; the ignition branch always sets it to
        /// false.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// Unipolar thresholds. The injector branch converts them from user to system units unless
        /// percentage mode is on, and the ignition branch keeps them exactly as parsed.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// These four thresholds are read only for bipolar injectors, and only the bipolar
        /// CalculateSEC overload uses them.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        // Define a constructor.
        public CSECMain()
        {
            // Construction errors are shown in a message box instead of propagating, so a failed
            // setup still yields an object.
            try
            {
                // Fill in the CCalculation.Name data member. This is the
                // default shortened name of the calculation.
                Name = "SECMain";

                // Fill in the CCalculation.Settings.Type data member. This 
                // member takes one of 3 values:
                //		CCalculation.Cycle - the calculation will be calculated
                //			once per cycle and the results saved in an array.
                //		CCalculation.Enumeration - the calulcation will be 
                //			calculated once per cycle and the results saved in
                //			an array.
                //		CCalculation.Single - the calculation will produce one 
                //			piece of data every time it is calculated. This will
                //			usually be some sort of global calculation of a 
                //			complete test data file.
                Settings.Type = CalculationTypes.Parameter;

                // Fill in the CCalculation.Settings.Group data member. Products
                // are free to create their own group names, but care should be
                // taken not to conflict with another product. Here are a few
                // group names:
                //		"Generic"
                //		"Fourier Transforms"
                Settings.Group = "Start And Duration";

                // Indicate which types of test objects we are able to work with.
                Settings.EnableInjection = true;
                // One calculation serves both injection and ignition objects, and its output is an
                // angle.
                Settings.EnableIgnition = true;
				Settings.UnitType = "ANGLE";

                // Add global properties.
                CStartAndDuration.AddInjectionRangeProperties(this);
                // Both property sets are registered because the branch used is not known until
                // PreCalculate sees the test object.
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" +
                    e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Injector objects depend on their own RAW and tqca. Cylinders and coils depend on the
        /// coil's, so coil data has to be produced first.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            // Each AddDependency call adds its own error count, so the total covers every failed
            // registration.
            int errorCount = 0;

            try
            {
				if(testObj.Type == TestObjectTypes.Injector)
				{
					// Injectors supply their own signals, so their RAW and tqca results are
					// required directly.
					errorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					errorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					// Resolved the same way in PreCalculate, so both methods agree on which coil
					// supplies the data.
					CIgnitionCoil coil;
					// A cylinder resolves to its coil; any other non-injector object is cast
					// directly, and that cast throws if the object is not a coil.
					if (testObj.Type == TestObjectTypes.Cylinder)
						coil = (testObj as CCylinder).IgnitionCoil;
					else
						coil = (CIgnitionCoil)testObj;

					// A missing coil returns without calling CancelProcessing, unlike the
					// exception path below.
					if(coil == null) 
					{
						display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						++errorCount;
						return errorCount; 
					}

					// Registering against the coil means cylinders that share one coil depend on
					// the same RAW and tqca results.
					errorCount += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					errorCount += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}

            }
            catch (Exception e)
            {
                // Any exception counts as one error and cancels processing, and the method still
                // returns a count.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++errorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return (errorCount);
        }

        /// <summary>
        /// Each failed lookup reports, counts one error, cancels processing and returns at once, so
        /// every field after it stays at its value from any earlier run.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int errorCount = 0;
            try
            {
                // One variable is reused for every property lookup, so each null check covers only
                // the lookup just before it.
                CCalculationProperty theProp;
				// sThresholdType first holds the threshold method text and is later reused for the
				// unit name passed to the unit conversion.
				string sThresholdUnitType, sThresholdType;

                // if we inherit from another calculation, that 
                // calculation needs to be executed as well as this one.
				if(testObj.Type == TestObjectTypes.Injector)
				{
					// Parents can only be found here if AddDependencies registered them earlier.
					m_raw = Parents.Find("RAW", testObj);

					if (m_raw == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return (errorCount);
					}

					m_tqca = Parents.Find("tqca", testObj);

					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return (errorCount);
					}
					// Global names without an object prefix mean every injector shares these
					// threshold settings.
					theProp = GlobalProperties.Find((new CInjectionThresholdUnitTypeProperty()).Name);
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return errorCount;
					}
					// The result is compared with the Percentage enum name, ignoring case, to
					// choose relative or absolute thresholds.
					sThresholdType = theProp.Calculate();

					if (String.Compare(sThresholdType, ThresholdMethods.Percentage.ToString(), true) == 0)
						m_bUsePercentage = true;
					else
						m_bUsePercentage = false;

					// Absolute thresholds need the signal's units to match the threshold's units,
					// so the wire and transducer are looked up by the object's name.
					if (!m_bUsePercentage)
					{
						// warning if the threshold is voltage and the signal is not or vise versa
						CWire wire;
						wire = Configuration.Wiring.Wires.Find(testObj.Name);
						if (wire == null)
						{
							display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return errorCount;
						}
						CTransducer transducer;
						transducer = wire.Transducer;
						if (transducer == null)
						{
							display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return errorCount;
						}
						// An analog wire is treated as a voltage signal, and any other wire type
						// takes the transducer's unit type.
						if (WireTypes.Analog == wire.Type)
							sThresholdUnitType = "VOLTAGE";
						else
							sThresholdUnitType = transducer.UnitType;

						// This compare is exact and case-sensitive. A property value of "VOLTAGE"
						// with an analog wire passes, while a transducer unit type that differs in
						// any character fails.
						if (sThresholdUnitType != sThresholdType)
						{
							display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
							display("Expected: " + sThresholdType, iIndentLevel + 2);
							display("Received: " + sThresholdUnitType, iIndentLevel + 2);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return errorCount;
						}
					}

					theProp = GlobalProperties.Find((new CInjectionMainStartAngleProperty()).Name);

					if (theProp == null)
					{
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return (errorCount);
					}

					// float.Parse throws on text it cannot read, and the outer catch turns that
					// into one counted error and cancels processing.
					m_fStart = float.Parse(theProp.Calculate());
					theProp = GlobalProperties.Find((new CInjectionMainEndAngleProperty()).Name);
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return (errorCount);
					}

					m_fEnd = float.Parse(theProp.Calculate());
					// Per-object properties are found by the object's name plus a fixed suffix, so
					// renaming an object means it no longer finds them.
					theProp = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					m_bActiveHigh = theProp.Calculate().ToLower() == "high";

					theProp = GlobalProperties.Find((new CInjectionThresholdUnitsProperty()).Name);
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return errorCount;
					}
					// sThresholdType now holds the unit name that ConvertUserToSystem uses to
					// scale the absolute thresholds.
					sThresholdType = theProp.Calculate();

					theProp = GlobalProperties.Find(String.Format("{0} Polarity", testObj.Name));
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					// Any text other than "unipolar", ignoring case, selects the four-threshold
					// bipolar path.
					m_bUnipolar = theProp.Calculate().ToLower() == "unipolar";

					if (m_bUnipolar)
					{
						theProp = GlobalProperties.Find(String.Format("{0} Low To High Threshold", testObj.Name));
						if (theProp == null)
						{
						   display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						m_fLowToHighThreshold = float.Parse(theProp.Calculate());
						theProp = GlobalProperties.Find(String.Format("{0} High To Low Threshold", testObj.Name));
						if (theProp == null)
						{
							display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
							 ++errorCount;
							 CancelProcessing(display, iIndentLevel + 1);

							 return(errorCount);
						}

						m_fHighToLowThreshold = float.Parse(theProp.Calculate());
						// Percentage thresholds are kept as entered, and only absolute values are
						// scaled into system units.
						if (!m_bUsePercentage)
						{
							// Both unipolar values use the same units property, so they always end
							// up in the same units.
							m_fLowToHighThreshold = (float)(Units.ConvertUserToSystem(m_fLowToHighThreshold, sThresholdType));
							m_fHighToLowThreshold = (float)(Units.ConvertUserToSystem(m_fHighToLowThreshold, sThresholdType));
						}
					}
					else
					{

						if (m_raw == null)
						{
							display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						// The four bipolar thresholds are read in a fixed order, and the first one
						// missing stops the method.
						theProp = GlobalProperties.Find(String.Format("{0} Active Start", testObj.Name));
						if (theProp == null)
						{
							display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						m_fActiveStartThreshold = float.Parse(theProp.Calculate());
						theProp = GlobalProperties.Find(String.Format("{0} Active Detection", testObj.Name));

						if (theProp == null)
						{
							display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						m_fActiveDetectionThreshold = float.Parse(theProp.Calculate());
						theProp = GlobalProperties.Find(String.Format("{0} Inactive Detection", testObj.Name));

						if (theProp == null)
						{
							display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						m_fInactiveDetectionThreshold = float.Parse(theProp.Calculate());
						theProp = GlobalProperties.Find(String.Format("{0} Inactive Threshold", testObj.Name));

						if (theProp == null)
						{
							display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
							++errorCount;
							CancelProcessing(display, iIndentLevel + 1);
							return(errorCount);
						}

						m_fInactiveThreshold = float.Parse(theProp.Calculate());
						// Same rule as the unipolar case: conversion happens only for absolute
						// thresholds.
						if (!m_bUsePercentage)
						{
							m_fActiveStartThreshold = (float)(Units.ConvertUserToSystem(m_fActiveStartThreshold, sThresholdType));
							m_fActiveDetectionThreshold = (float)(Units.ConvertUserToSystem(m_fActiveDetectionThreshold, sThresholdType));
							m_fInactiveDetectionThreshold = (float)(Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, sThresholdType));
							m_fInactiveThreshold = (float)(Units.ConvertUserToSystem(m_fInactiveThreshold, sThresholdType));

						}
					}
				}
				else
				{
					// A cylinder maps to its ignition coil, and any other non-injector object is
					// cast to a coil directly.
					CIgnitionCoil coil;
					if (testObj.Type == TestObjectTypes.Cylinder)
						coil = (testObj as CCylinder).IgnitionCoil;
					else
						coil = (CIgnitionCoil)testObj;
					// As in AddDependencies, a missing coil returns without cancelling processing.
					if(coil == null) 
					{
						display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						++errorCount;
						return errorCount; 
					}

					// for each cylinder, set the raw data value to a factor value
					m_raw = Parents.Find("RAW", coil);

					if (m_raw == null)
					{
						display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					m_tqca = Parents.Find("tqca", coil);

					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					// Ignition always uses absolute unipolar thresholds, so the polarity and
					// percentage properties are never read for it.
					m_bUsePercentage = false;
					m_bUnipolar = true;
					theProp = GlobalProperties.Find((new CIgnitionMainStartAngleProperty()).Name);

					if (theProp == null)
					{
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return (errorCount);
					}

					m_fStart = float.Parse(theProp.Calculate());
					theProp = GlobalProperties.Find((new CIgnitionMainEndAngleProperty()).Name);
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					m_fEnd = float.Parse(theProp.Calculate());
					// Coil-prefixed names mean all cylinders on one coil share its active level
					// and thresholds.
					theProp = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CActiveLevelProperty()).Name));
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					m_bActiveHigh = theProp.Calculate().ToLower() == "high";
					theProp = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CLowToHighThresholdProperty()).Name));
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
						++errorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return(errorCount);
					}

					// Unlike the injector branch, these thresholds are stored as parsed, with no
					// unit conversion.
					m_fLowToHighThreshold = float.Parse(theProp.Calculate());
					theProp = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CHighToLowThresholdProperty()).Name));
					if (theProp == null)
					{
						display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
						 ++errorCount;
						 CancelProcessing(display, iIndentLevel + 1);
						 return(errorCount);
					}

					m_fHighToLowThreshold = float.Parse(theProp.Calculate());
				}

				//Make sure our result is set to the appropriate size
				SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++errorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return (errorCount);
           
        }

		/// <summary>
		/// Runs once per cycle using the fields PreCalculate set, and writes one value into that
		/// cycle's row.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;
			try
			{
                float fValue = 0.0f;

                // The unipolar overload takes high-to-low before low-to-high, so swapping these
                // arguments would swap the meaning of the two thresholds.
                if (m_bUnipolar)
                {
                    fValue = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, 
                        m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    fValue = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, 
                        m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, 
                        m_fInactiveDetectionThreshold, m_fInactiveThreshold);                        
                }

                // Each cycle holds a single result in slot 0 of its row.
                Data[iCurrentCycle][0] = fValue;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				++errorCount;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return (errorCount);

		}

		/// <summary>
		/// Only the parent references are cleared. Thresholds and flags stay set until the next
		/// PreCalculate overwrites them.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

			try
			{
				// Clearing these makes the next object's PreCalculate resolve its own parents
				// instead of reusing this object's.
				m_raw = null;
				m_tqca = null;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				++errorCount;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return (errorCount);
		}


		/// <summary>
		/// Cylinders get a name that includes both the cylinder and its coil, so several cylinders
		/// on one coil write to separate files.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;
			// The out parameter is set before the try block, so a value is still returned if the
			// base call throws.
			strFileName = "";
			try
			{
				// The name from the base call stays in place for every input type except a
				// cylinder.
				errorCount += base.SetFile(out strFileName, file, display, iIndentLevel);
				if (TestObjectTypes.Cylinder == InputSignals[0].Type)
				{
					CCylinder cyl = (CCylinder)InputSignals[0];
					CIgnitionCoil ic = cyl.IgnitionCoil;
					// With aliases A, C1 and IC1 for this calculation, the cylinder and its coil,
					// the name becomes "A.C1.IC1.001".
					strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, ic.Alias);
				}
			}
			catch(Exception e)
			{
				// Errors here are only reported and counted, and processing is not cancelled.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Instruments Ltd.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				errorCount++;
			}

			return errorCount;
		}
    }
}
