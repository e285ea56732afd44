/*
 * Loads a test object's logged trace from disk and, when the wiring, transducer or encoder
 * settings now differ from those the data was logged with, rescales, realigns and repegs it before
 * optional statistics and smoothing. AddDependencies runs first: it registers the parent
 * calculations, looks up the old and new wires, and sets the realign, rescale and repeg flags plus
 * the pegging parameters in fields. PreCalculate then resolves those parents and reads the FIR
 * filter settings. Calculate reads the file and applies rescale, realign, repeg, statistics and
 * smoothing in that order, all on Data in place. SetFile names the output and PostCalculate drops
 * the parent references.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Windows.Forms;

using QUATETRA.Calculations;
using QUATETRA.Calculations.Standard;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.Raw
{
	/// <summary>
	/// Raw trace calculation. Most of its state lives in fields that one phase writes and a later
	/// phase reads, so the base class must call AddDependencies, PreCalculate and Calculate in that
	/// order on the same instance.
	/// </summary>
	public class CRaw : CCalculation
	{
		#region Enums
		/// <summary>
		/// Numeric codes for the smoothing choices. Calculate does not use them; it picks a method
		/// by comparing the smoothing property's text ("Fourier Series", "Smooth", "FIR Filter").
		/// </summary>
		public enum SmoothingFilteringMethods
		{
			FourierSeries			= 0,
			None					= 1,
			Smooth					= 2,
			FIRFilter				= 3,
		};
		#endregion

		#region Private Variables
		/// <summary>
		/// Crank angle table of this test object. RepegToValue and the poly code read its row 1,
		/// while GetAverage callers and RealignData use row 0, which RealignData also rewrites in
		/// place.
		/// </summary>
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		private CCalculation m_vol;
		/// <summary>
		/// Set only for cylinders in FFT knock mode, and used here only to switch on logging.
		/// </summary>
		private CCalculation m_fftknockwindow;

		/// <summary>
		/// Logged RPM rows read from the RPM timer file; CalculateFIRFilter reads column 0 of row N
		/// as the speed for cycle N.
		/// </summary>
		private float[][] m_rpm;
		private bool m_bDebugRPM;		// doing debugging code for rpm tracking?

		/// <summary>
		/// Peg signal's RAW calculation, found in RepegToSignal. It is a parent because
		/// AddDependencies registered it.
		/// </summary>
		private CCalculation m_pegSignalCalc;
		private CCalculation m_pegSignalTqca;

		/// <summary>
		/// First row of the volume calculation. GetPolyFactor reads it against the angle table.
		/// </summary>
		private float[] m_volume;

		/// <summary>
		/// Wire found for this test object in the configuration the data was logged with.
		/// DetermineRescale, RescaleData and the DetermineRepeg* methods compare it against
		/// m_newWire.
		/// </summary>
		private CWire m_oldWire;
		private CWire m_newWire;
		/// <summary>
		/// Decision flags set in AddDependencies and read in Calculate. Realign and rescale both
		/// force repeg on. DetermineRepeg clears it again for wires that are not relative.
		/// </summary>
		private bool m_bRepeg;
		private bool m_bRealign;
		private bool m_bRescale;

		/// <summary>
		/// Pegging parameters copied from the new wire by DetermineRepegToSignal or
		/// DetermineRepegToValue, then used later by the Repeg* methods.
		/// </summary>
		private double m_dAngle;
		private double m_dWindow;
		private double m_dValue;
		private CTestObject m_pegSignal;
		private double m_dPegAngle;

		/// <summary>
		/// Polytropic pegging range and window, taken from a POLYC calculation or from the common
		/// settings. They are parsed as integers when they come from a POLYC calculation.
		/// </summary>
		private double m_dPolyCStart;
		private double m_dPolyCEnd;
		private double m_dPolyWindow;
		private double m_dPolyC;

		// filtering properties
		private int		m_iCDM;
		private int		m_iRPM;
		private int		m_iAttenuation;
		private int		m_iCutoff;
		private int		m_iCutoff2;
		private int		m_iRejection;
		private int		m_iRejection2;
		private string	m_strFilterType;
		private bool	m_bFIRFilterConfigured;
		private bool	m_bUseLoggedRPM;

		private bool	m_bFFTKnockMode;

		/// <summary>
		/// Unit info taken from the source file for crankshaft, firing indicator and encoder
		/// objects, so that SetFile can write the same units back out.
		/// </summary>
		private CCASDataFileUnitInfo m_FileUserUnits;
		private CCASDataFileUnitInfo m_FileVertUnits;
		#endregion

		#region Constructors
		public CRaw()
		{
			// Any failure while building the property list is shown in a modal error box rather
			// than thrown, so the object can still be constructed with a partial property list.
			try
			{
				m_bUseLoggedRPM = false;

				m_bDebugRPM = false;

				Name				= "RAW";

				// Defaults for this calculation. Calculate may later replace UnitType with the
				// unit type of the file or the transducer.
				Settings.Type		= CalculationTypes.Trace;
				Settings.Group		= "Raw";
				Settings.UnitType	= "PRESSURE";

				Settings.EnableCrankshaft		= true;
				Settings.EnableCylinder			= true;
				Settings.EnableEncoder			= true;
				Settings.EnableExhaustManifold	= true;
				Settings.EnableFiringIndicator	= true;
				Settings.EnableGenericTestObject= true;
				Settings.EnableIgnition			= true;
				Settings.EnableInjection		= true;
				Settings.EnableIntakeManifold	= true;
				Settings.EnableNeedleLift		= true;
				Settings.EnableSlowAnalog		= false;

				SpecificProperties.Add(new SmoothingFilteringProperty());
				SpecificProperties.Add(new CalculateStatisticProperty());
				SpecificProperties.Add(new StatisticProperty());
				CCalculationProperty calcProperty;
				// Only the FIR filter property is given a back reference to this calculation; the
				// other properties are added without one.
				calcProperty = new CFilteredFIRFilterProperty();
				calcProperty.Calculation = this;
				SpecificProperties.Add(calcProperty);
				SpecificProperties.Add(new CFilteredFIRFilterRPMProperty());
				SpecificProperties.Add(new CFilteredFIRFilterUseLoggedRPMProperty());
				SpecificProperties.Add(new CFilteredFIRCDMProperty());
				SpecificProperties.Add(new CFilteredFIRAttenuationProperty());
				SpecificProperties.Add(new CFilteredFIRTypeProperty());
				SpecificProperties.Add(new CFilteredFIRCutoffProperty());
				SpecificProperties.Add(new CFilteredFIRCutoff2Property());
				SpecificProperties.Add(new CFilteredFIRRejectionProperty());
				SpecificProperties.Add(new CFilteredFIRRejection2Property());

				// Adds one property per channel, named by prefix and a 1-based index: 16 cylinder
				// and 32 generic entries for each of the three kinds. Calculate later looks them
				// up by test object name.
				AddSmoothingFilteringMethods("Cylinder", 16);
				AddSmoothingFilteringMethods("Generic", 32);

				AddNumberOfCoefficientsProperties("Cylinder", 16);
				AddNumberOfCoefficientsProperties("Generic", 32);

				AddSmoothingWindowSizeProperties("Cylinder", 16);
				AddSmoothingWindowSizeProperties("Generic", 32);

				m_FileUserUnits = null;
				m_FileVertUnits = null;
			}
			catch(Exception ex)
			{
				MessageBox.Show(	"Please copy this information and report this incident to WelreNor, Inc.\n\n" + 
									ex.ToString(),
									"Exception Caught!",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Utility
		/// <summary>
		/// Adds count smoothing-method properties. Each name is the prefix, the 1-based index, a
		/// space and the default name; for example, prefix "Cylinder" with i = 0 gives "Cylinder1 "
		/// followed by the property's own name.
		/// </summary>
		private void AddSmoothingFilteringMethods(string strName, int count)
		{
			for(int i=0; i<count; ++i)
			{
				SmoothingFilteringMethodProperty calcProperty = new SmoothingFilteringMethodProperty();
				calcProperty.Name = string.Format("{0}{1} {2}", strName, i + 1, calcProperty.Name);
				SpecificProperties.Add(calcProperty);
			}
		}

		/// <summary>
		/// Same naming scheme as AddSmoothingFilteringMethods, for the coefficient-count property
		/// that CalculateFourierSeries reads.
		/// </summary>
		private void AddNumberOfCoefficientsProperties(string strName, int count)
		{
			for(int i=0; i<count; ++i)
			{
				NumberOfCoefficientsProperty calcProperty = new NumberOfCoefficientsProperty();
				calcProperty.Name = string.Format("{0}{1} {2}", strName, i + 1, calcProperty.Name);
				SpecificProperties.Add(calcProperty);
			}
		}

		/// <summary>
		/// Same naming scheme, for the window-size property that CalculateSmooth reads.
		/// </summary>
		private void AddSmoothingWindowSizeProperties(string strName, int count)
		{
			for(int i=0; i<count; ++i)
			{
				SmoothingWindowSizeProperty calcProperty = new SmoothingWindowSizeProperty();
				calcProperty.Name = string.Format("{0}{1} {2}", strName, i + 1, calcProperty.Name);
				SpecificProperties.Add(calcProperty);
			}
		}
		#endregion

		#region CCalculation Overrides
		/// <summary>
		/// Registers the parent calculations, then compares the new and old configurations to
		/// decide which corrections Calculate must apply. Returns the number of errors. Every field
		/// it sets (wires, flags, pegging parameters) must stay unchanged until Calculate runs.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// check for FFT mode
				m_bFFTKnockMode = false;
				// The FFT knock mode flag is stored here so that PreCalculate can decide whether
				// to look up the knock window parent.
				if(Configuration.CommonSettings.LoggingSettings.TestType == CLoggingSettings.TestTypes.FFTKnockAnalysis)
				{
					m_bFFTKnockMode = true;
				}

				// Every object needs its angle and time tables. Only cylinders also need volume,
				// which is used by polytropic pegging.
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				if(testObj.Type == TestObjectTypes.Cylinder)
				{
					iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);

					if(m_bFFTKnockMode)
					{
						iErrors += AddDependency(testObj, "FFTKnockWindow", calcList, calculations, globalProperties, display, iIndentLevel);
					}
				}

				// Crankshaft and firing indicator traces are never corrected. They return before
				// SetWiring, so m_newWire stays null, and Calculate relies on that null check.
				if((testObj.Type == TestObjectTypes.Crankshaft) || (testObj.Type == TestObjectTypes.FiringIndicator))
					return iErrors;

				iErrors += SetWiring(testObj, display, iIndentLevel);

				// A calculation already marked Done needs no correction analysis.
				if(Status == CalculationStatus.Done)
					return iErrors;

				// we are going to check to see if this signal needs to be repegged
				// if it doesn't we leave this function
				iErrors += DetermineRealign(display, iIndentLevel);

				// Realign and rescale run before DetermineRepeg on purpose: they may force
				// m_bRepeg on, and DetermineRepeg then has the final say (for example it clears
				// the flag for non-relative wires).
				iErrors += DetermineRescale(display, iIndentLevel);

				iErrors += DetermineRepeg(testObj, calcList, display, iIndentLevel);

				// if we need to repeg we need to make sure the calculation we repegged to is available
				if(m_bRepeg)
				{
					// Signal and Cylinder1 pegging both read another test object's trace. Its RAW
					// and tqca are registered as dependencies so that both exist when
					// RepegToSignal looks them up through Parents.
					if((m_newWire.Pegging.Type == PeggingTypes.Cylinder1) || (m_newWire.Pegging.Type == PeggingTypes.Signal))
					{
						string strPegSignal = m_newWire.Pegging.PegSignal;
						m_pegSignal = Configuration.Engine.FindTestObjectAlias(strPegSignal);
						if(m_pegSignal == null)
						{
							display.Invoke("*** ERROR *** Unable to find pegging test object " + strPegSignal, iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}

						iErrors += AddDependency(m_pegSignal, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
						iErrors += AddDependency(m_pegSignal, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					}
				}
			}
			catch(Exception ex)
			{
				// Errors are reported through the display and counted rather than thrown. Callers
				// decide what to do from the returned count.
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				CancelProcessing(display, iIndentLevel + 1);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Resolves the parents registered in AddDependencies, loads optional logged RPM, and
		/// caches the FIR settings. Each missing parent stops processing with one counted error.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			string key = "SOFTWARE\\WelreNor\\Post Processing Pro";
			// An optional DWORD under the current user hive turns on per-cycle RPM output in
			// CalculateFIRFilter. A missing key leaves the flag false, and an unreadable value
			// sets it false.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(key);

			if(rk != null)
			{
				try
				{
					int dwTemp = (int)(rk.GetValue("DebugRPM"));
					m_bDebugRPM = Convert.ToBoolean(dwTemp);
				}
				catch(Exception )
				{
					m_bDebugRPM = false;
				}
			}

			int iErrors = 0;
			try
			{
				m_tqca = Parents.Find("tqca", testObj);
				if(m_tqca == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_trtime = Parents.Find("trtime", testObj);
				if(m_trtime == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime.", iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				if(testObj.Type == TestObjectTypes.Cylinder)
				{
					m_vol = Parents.Find("vol", testObj);
					if(m_vol == null)
					{
						display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Only the first row of volume is kept. It is assumed to be a single table
					// indexed like the angle table.
					m_volume = m_vol.Data[0];

					m_fftknockwindow = null;
					if(m_bFFTKnockMode)
					{
						m_fftknockwindow = Parents.Find("FFTKnockWindow", testObj);
					}
				}

				// pull out FIR filter options
				m_bFIRFilterConfigured = true;
				// Properties are found by creating a throwaway instance and taking its default
				// Name.
				CCalculationProperty calcProperty = SpecificProperties.Find((new CFilteredFIRFilterRPMProperty()).Name);
				if(calcProperty != null)
				{
					m_iRPM = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRFilterUseLoggedRPMProperty()).Name);
				m_bUseLoggedRPM = false;
				if(calcProperty != null)
				{
					// The property's text "1" enables logged RPM. A load failure of the RPM file
					// falls back to the entered RPM instead of counting as an error.
					m_bUseLoggedRPM = (1 == (int.Parse(calcProperty.Calculate())));

					if(m_bUseLoggedRPM)
					{
						// we need to load and parse the rpm file
						string strFileName = string.Format("{0}{1}.{2}.001", Source, "RPM", "Timer");
						display.Invoke("Loading File: " + strFileName, iIndentLevel + 1);
						CCASDataFile file = new CCASDataFile();
						if(!file.ReadEx(strFileName))
						{
							display.Invoke("Unable To Load RPM.Timer.001 file.", iIndentLevel + 2);
							display.Invoke("Defaulting to entered RPM value.", iIndentLevel + 2);
							m_bUseLoggedRPM = false;
						}
						else
						{
							m_rpm = file.DataBin;
						}
					}
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRCDMProperty()).Name);
				if(calcProperty != null)
				{
					m_iCDM = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRAttenuationProperty()).Name);
				if(calcProperty != null)
				{
					m_iAttenuation = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRTypeProperty()).Name);
				if(calcProperty != null)
				{
					m_strFilterType = calcProperty.Calculate();
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRCutoffProperty()).Name);
				if(calcProperty != null)
				{
					m_iCutoff = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRCutoff2Property()).Name);
				if(calcProperty != null)
				{
					m_iCutoff2 = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRRejectionProperty()).Name);
				if(calcProperty != null)
				{
					m_iRejection = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				calcProperty = SpecificProperties.Find((new CFilteredFIRRejection2Property()).Name);
				if(calcProperty != null)
				{
					m_iRejection2 = int.Parse(calcProperty.Calculate());
				}
				else
				{
					m_bFIRFilterConfigured = false;
				}

				// Logging on this calculation turns logging on for each parent it resolved.
				if(Log == true)
				{
					m_tqca.Log = true;
					m_trtime.Log = true;
					if(m_vol != null)
						m_vol.Log = true;
					if(m_fftknockwindow != null)
						m_fftknockwindow.Log = true;
				}

				// Placeholder for Data. Calculate replaces it with the file's rows.
				Data = new float[1][];
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
			}

			System.GC.Collect();

			return iErrors;
		}

		/// <summary>
		/// Sets realign and repeg when the first encoder's offset differs between the current and
		/// old configurations, because shifting the angles also moves the pegging window. If the
		/// offsets match, the flags are left as they were.
		/// </summary>
		private int DetermineRealign(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CEncoder newEncoder = Configuration.Instruments.Encoders[0];
				CEncoder originalEncoder = OldConfiguration.Instruments.Encoders[0];

				if(newEncoder.Offset != originalEncoder.Offset)
				{
					m_bRealign = true;
					m_bRepeg = true;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				CancelProcessing(display, iIndentLevel + 1);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Selects the repeg check for the new wire's pegging type. A change of pegging type alone
		/// forces repeg. Each per-type check then copies the parameters that the Repeg* methods
		/// will use.
		/// </summary>
		private int DetermineRepeg(CTestObject testObj, CCalculationCollection calcList, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// A null object or a firing indicator makes no decision here and returns zero
				// errors.
				if(testObj == null || testObj.Type == TestObjectTypes.FiringIndicator)
				{
					return iErrors;
				}

				// Non-relative wires are never repegged. This overrides any repeg forced earlier
				// by realign or rescale.
				if(m_newWire.IsRelative == false)
				{
					// we don't need to pegg this signal
					m_bRepeg = false;
					return iErrors;
				}

				if(m_newWire.Pegging.Type != m_oldWire.Pegging.Type)
					m_bRepeg = true;

				// The Poly case needs the cylinder volume and is reached only for cylinders. The
				// others compare stored pegging fields.
				switch(m_newWire.Pegging.Type)
				{
					case PeggingTypes.Signal:
						iErrors += DetermineRepegToSignal(display, iIndentLevel);
						break;
					case PeggingTypes.Poly:
						iErrors += DetermineRepegToPoly(testObj, calcList, display, iIndentLevel);
						break;
					case PeggingTypes.Cylinder1:
						iErrors += DetermineRepegToSignal(display, iIndentLevel);
						break;
					case PeggingTypes.Value:
						iErrors += DetermineRepegToValue(display, iIndentLevel);
						break;
					default:
						display.Invoke("*** ERROR *** Unknown pegging type: " + m_newWire.Pegging.Type, iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						break;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Gathers the polytropic range and window, preferring an existing POLYC calculation's
		/// properties and falling back to the common burn settings. Repeg is forced when any of
		/// them, or the cylinder's PolyC, differs from the old configuration.
		/// </summary>
		private int DetermineRepegToPoly(CTestObject testObj, CCalculationCollection calcList, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// first check to see if the poly-tropic configureation has changed
				// we need to get the poly-c cafrom, cato and window properities
				// if they differ from the old cacfrom, cato and window properities
				// we need to check the poly-c value also
				CCalculation calc = calcList.Find("POLYC", testObj);
				CCylinder cylinder;
				if(calc == null)
				{
					m_dPolyCStart = Configuration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeStart;
					m_dPolyCEnd = Configuration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeEnd;
					m_dPolyWindow = Configuration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyAveragingWindow;
				}
				else
				{
					CCalculationProperty calcProperty;
					calcProperty = calc.SpecificProperties.Find("Start");
					if(calcProperty == null)
					{
						display.Invoke("*** ERROR *** Unable to find " + calc.Alias + " start property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_dPolyCStart = int.Parse(calcProperty.Calculate());

					calcProperty = calc.SpecificProperties.Find("End");
					if(calcProperty == null)
					{
						display.Invoke("*** ERROR *** Unable to find " + calc.Alias + "end property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_dPolyCEnd = int.Parse(calcProperty.Calculate());

					calcProperty = calc.GlobalProperties.Find("Polytropic Averaging Window Size");
					if(calcProperty == null)
					{
						display.Invoke("*** ERROR *** Unable to find polytropic averaging window property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_dPolyWindow = int.Parse(calcProperty.Calculate());
				}
				// The test object is cast to a cylinder, so this path requires a cylinder test
				// object.
				cylinder = (CCylinder)testObj;
				m_dPolyC = cylinder.PolyC;

				// The checks run as an else-if chain, so the old cylinder's PolyC is read only
				// when the range and window all match.
				if(m_dPolyCStart != OldConfiguration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeStart)
				{
					m_bRepeg = true;
				}
				else if(m_dPolyCEnd != OldConfiguration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeEnd)
				{
					m_bRepeg = true;
				}
				else if(m_dPolyWindow != OldConfiguration.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyAveragingWindow)
				{
					m_bRepeg = true;
				}
				else
				{
					// we need to check cylinder poly-c's also
					CCylinder oldCylinder = OldConfiguration.Engine.Cylinders.Find(testObj.Name);
					if(m_dPolyC != oldCylinder.PolyC)
					{
						m_bRepeg = true;
					}
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Shared by Signal and Cylinder1 pegging. Copies the window angle, width, peg signal name
		/// and peg angle for RepegToSignal, and forces repeg if any of them differs from the old
		/// wire.
		/// </summary>
		private int DetermineRepegToSignal(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				m_dAngle = m_newWire.Pegging.Angle;
				m_dWindow = m_newWire.Pegging.Window;
				string strSignal = m_newWire.Pegging.PegSignal;
				m_dPegAngle = m_newWire.Pegging.PegAngle;

				if(m_dAngle != m_oldWire.Pegging.Angle)
				{
					m_bRepeg = true;
				}
				else if(m_dWindow != m_oldWire.Pegging.Window)
				{
					m_bRepeg = true;
				}
				else if(strSignal != m_oldWire.Pegging.PegSignal)
				{
					m_bRepeg = true;
				}
				else if(m_dPegAngle != m_oldWire.Pegging.PegAngle)
				{
					m_bRepeg = true;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Copies the window angle, width and target value for RepegToValue, and forces repeg if
		/// any differs from the old wire.
		/// </summary>
		private int DetermineRepegToValue(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				m_dAngle = m_newWire.Pegging.Angle;
				m_dWindow = m_newWire.Pegging.Window;
				m_dValue = m_newWire.Pegging.Value;

				if(m_dAngle != m_oldWire.Pegging.Angle)
				{
					m_bRepeg = true;
				}
				else if(m_dWindow != m_oldWire.Pegging.Window)
				{
					m_bRepeg = true;
				}
				else if(m_dValue != m_oldWire.Pegging.Value)
				{
					m_bRepeg = true;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Decides whether analog data must be rescaled to the new transducer. Absolute transducer
		/// types compare sensitivity and offset. Relative types compare only sensitivity, since
		/// pegging sets their level anyway. A change of transducer type always rescales.
		/// </summary>
		private int DetermineRescale(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CTransducer originalTrans = m_oldWire.Transducer;
				CTransducer newTrans      = m_newWire.Transducer;
				// If either wire is not analog, the method returns before touching m_bRescale,
				// which then keeps its previous value.
				if((m_oldWire.Type != WireTypes.Analog) || (m_newWire.Type != WireTypes.Analog))
				{
					return iErrors;
				}

				if(originalTrans.Type == newTrans.Type)
				{
					switch(newTrans.Type)
					{
						case InstrumentTypes.AbsoluteGenericTransducer:
						{
							CAbsoluteGenericTransducer origTran = (CAbsoluteGenericTransducer)originalTrans;
							CAbsoluteGenericTransducer newTran = (CAbsoluteGenericTransducer)newTrans;

							// check scale and offset and recalculate
							if(origTran.Sensitivity == newTran.Sensitivity)
							{
								m_bRescale = (origTran.Offset != newTran.Offset);
							}
							else
							{
								m_bRescale = true;
							}
						}
							break;
						case InstrumentTypes.AbsolutePressureTransducer:
						{
							CAbsolutePressureTransducer origTran = (CAbsolutePressureTransducer)originalTrans;
							CAbsolutePressureTransducer newTran = (CAbsolutePressureTransducer)newTrans;

							// what we really want to do here is rescale using the original channels transducer settings
							if(origTran.Sensitivity == newTran.Sensitivity)
							{
								m_bRescale = (origTran.Offset != newTran.Offset);
							}
							else
							{
								m_bRescale = true;
							}
						}
							break;
						case InstrumentTypes.NegativeSensitivityTransducer:
						{
							CNegativeSensitivityTransducer origTran = (CNegativeSensitivityTransducer)originalTrans;
							CNegativeSensitivityTransducer newTran = (CNegativeSensitivityTransducer)newTrans;

							// check scale and offset and recalculate
							if(origTran.Sensitivity == newTran.Sensitivity)
							{
								m_bRescale = (origTran.Offset != newTran.Offset);
							}
							else
							{
								m_bRescale = true;
							}
						}
							break;
						case InstrumentTypes.RelativeGenericTransducer:
						{
							CRelativeGenericTransducer origTran = (CRelativeGenericTransducer)originalTrans;
							CRelativeGenericTransducer newTran = (CRelativeGenericTransducer)newTrans;
							// for relative instruments it will be handled when the wire is pegged
							m_bRescale = (origTran.Sensitivity != newTran.Sensitivity);
						}
							break;
						case InstrumentTypes.RelativePressureTransducer:
						{
							CRelativePressureTransducer origTran = (CRelativePressureTransducer)originalTrans;
							CRelativePressureTransducer newTran = (CRelativePressureTransducer)newTrans;
							// for relative instruments it will be handled when the wire is pegged
							m_bRescale = (origTran.Sensitivity != newTran.Sensitivity);
						}
							break;
						case InstrumentTypes.Encoder:
						case InstrumentTypes.Unknown:
						// Encoder, Unknown and any other type cancel processing, because
						// GetScalingInfo has no sensitivity for them either.
						default:
							display.Invoke("*** ERROR *** Unknown transducer type: " + newTrans.Type, iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
					}
				}
				else
				{
					// the input and output transducers are of diferent types
					m_bRescale = true;
				}

				// Rescaling changes the level of the trace, so a rescaled trace must also be
				// repegged.
				if(m_bRescale)
					m_bRepeg = true;
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				CancelProcessing(display, iIndentLevel + 1);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Reads the logged trace file for one object and applies the corrections and filters in a
		/// fixed order: rescale, realign, repeg, statistics, smoothing. Rescale must precede repeg
		/// so that pegging works in the new units. Statistics collapse the cycles before smoothing.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				string fileType = "Trace";
				switch(testObject.Type)
				{
					case TestObjectTypes.Cylinder:
						fileType = "PresTrace";
						break;
					case TestObjectTypes.IntakeManifold:
						fileType = "MAP";
						break;
					default:
						break;
				}
				// The file name is Source, a type word, a dot, the alias and ".001". With an alias
				// of Cyl1, a cylinder gives "PresTrace.Cyl1.001" after Source.
				fileType = string.Format("{0}{1}.{2}.001", Source, fileType, testObject.Alias);

				display.Invoke("Loading File: " + fileType, iIndentLevel + 1);

				CCASDataFile file = new CCASDataFile();
				// An unreadable file counts one error but, unlike the parent lookups, does not
				// cancel processing.
				if(!file.ReadEx(fileType))
				{
					display.Invoke("*** ERROR *** Unable To Load File!", iIndentLevel + 2);
					++iErrors;
					return iErrors;
				}

				// if this is a pulse type test object we need to convert the U_T info into a format we can read
				m_FileUserUnits = null;
				m_FileVertUnits = null;
				// For pulse-type objects the file's own units are adopted, if a matching
				// conversion exists, and kept for SetFile.
				if(	(testObject.Name == "Crankshaft")	||
					(testObject.Type == TestObjectTypes.FiringIndicator)	||
					(testObject.Name == "Encoder"))
				{
					CUnitConversion unitConv = Units.Conversions.Find(file.UserUnits.Name);
					if(unitConv != null)
					{
						Settings.UnitType = unitConv.UnitType;
						m_FileUserUnits	 = file.UserUnits;
						m_FileVertUnits	 = file.VertUnits;
					}
				}

				Data = file.DataBin;

				if(m_newWire != null)
				{
					// For wired objects, the transducer's unit type replaces any unit type chosen
					// from the file.
					Settings.UnitType = m_newWire.Transducer.UnitType;
				}

				// Crankshaft and Encoder are matched by name and are never corrected.
				if((testObject.Name != "Encoder") && (testObject.Name != "Crankshaft"))
				{
					if(m_bRescale == true)
					{
						RescaleData(display, iIndentLevel);
					}

					if(m_bRealign == true)
					{
						// RealignData leaves one fewer cycle and rotates the shared tqca row 0 in
						// place, so repeg, which runs after it, averages against the rotated
						// angles.
						RealignData(testObject, display, iIndentLevel);
					}

					if(m_bRepeg == true)
					{
						RepegData(testObject, display, iIndentLevel);
					}
				}

				// now see if we need to do any filtering
				bool bCalculateStatistics = false;
				// Statistics are enabled when the CalculateStatistic property's text is "1". The
				// statistic property's Value then selects Average, Minimum or Maximum; any other
				// text does nothing.
				CCalculationProperty statisticsProperty = SpecificProperties.Find(new CalculateStatisticProperty().Name);
				if(statisticsProperty != null)
					bCalculateStatistics = (statisticsProperty.Calculate() == "1");

				if(bCalculateStatistics == true)
				{
					statisticsProperty = SpecificProperties.Find(new StatisticProperty().Name);
					if(statisticsProperty != null)
					{
						if(statisticsProperty.Value == "Average")
							CalculateAverage(display, iIndentLevel);
						else if(statisticsProperty.Value == "Minimum")
							CalculateMinimum(display, iIndentLevel);
						else if(statisticsProperty.Value == "Maximum")
							CalculateMaximum(display, iIndentLevel);
					}
				}

				// The key is the object name, a space and the default property name. It matches
				// only names registered in the constructor, such as Cylinder1 to Cylinder16 or
				// Generic1 to Generic32; any other name gets no smoothing.
				CCalculationProperty calcProperty = SpecificProperties.Find(testObject.Name + " " + (new SmoothingFilteringMethodProperty()).Name);
				if(calcProperty != null)
				{
					if(calcProperty.Value == "Fourier Series")
					{
						CalculateFourierSeries(testObject, display, iIndentLevel);
					}
					else if(calcProperty.Value == "Smooth")
					{
						CalculateSmooth(testObject, display, iIndentLevel);
					}
					else if(calcProperty.Value == "FIR Filter")
					{
						CalculateFIRFilter(testObject, display, iIndentLevel);
					}
				}

				// Done is set even when a correction step reported errors, because those methods
				// count errors internally and their return values are ignored here.
				Status = CalculationStatus.Done;

				file = null;
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
			}

			System.GC.Collect();

			return iErrors;
		}

		/// <summary>
		/// Replaces all cycles with one point-by-point average trace. Rows may differ in length;
		/// each point averages only the rows long enough to have it. With rows of lengths 3 and 2,
		/// point 2 is just row 0's value.
		/// </summary>
		private void CalculateAverage(MessageDisplayer2 display, int iIndentLevel)
		{
			display.Invoke("Calculating Average Trace", iIndentLevel + 1);

			int iMaximum = int.MinValue;
			for(int i=0; i<Data.Length; ++i)
			{
				if(Data[i].Length > iMaximum)
					iMaximum = Data[i].Length;
			}

			float[] fAverage = new float[iMaximum];
			for(int j=0; j<iMaximum; ++j)
			{
				float fTotal = 0;
				int iCount = 0;
				for(int k=0; k<Data.Length; ++k)
				{
					if(j < Data[k].Length)
					{
						fTotal += Data[k][j];
						++iCount;
					}
				}

				if(iCount != 0)
				{
					fAverage[j] = fTotal / iCount;
				}
			}

			Data = new float[1][];
			Data[0] = fAverage;
		}

		/// <summary>
		/// Collapses all cycles into one trace of the point-by-point maximum. Its length is that of
		/// the longest row, and shorter rows are skipped past their end.
		/// </summary>
		private void CalculateMaximum(MessageDisplayer2 display, int iIndentLevel)
		{
			display.Invoke("Calculating Maximum Trace", iIndentLevel + 1);

			int iMaximum = int.MinValue;
			for(int i=0; i<Data.Length; ++i)
			{
				if(Data[i].Length > iMaximum)
					iMaximum = Data[i].Length;
			}

			float[] fMaximum = new float[iMaximum];
			for(int j=0; j<iMaximum; ++j)
			{
				// Every point in the range has at least one row that is long enough, so the
				// float.MinValue seed is always replaced.
				float fMax = float.MinValue;
				for(int k=0; k<Data.Length; ++k)
				{
					if(j < Data[k].Length)
					{
						if(Data[k][j] > fMax)
							fMax = Data[k][j];
					}
				}

				fMaximum[j] = fMax;
			}

			Data = new float[1][];
			Data[0] = fMaximum;
		}

		/// <summary>
		/// Collapses all cycles into one trace of the point-by-point minimum, using the same
		/// ragged-row handling as CalculateMaximum.
		/// </summary>
		private void CalculateMinimum(MessageDisplayer2 display, int iIndentLevel)
		{
			display.Invoke("Calculating Minimum Trace", iIndentLevel + 1);

			int iMaximum = int.MinValue;
			for(int i=0; i<Data.Length; ++i)
			{
				if(Data[i].Length > iMaximum)
					iMaximum = Data[i].Length;
			}

			float[] fMinimum = new float[iMaximum];
			for(int j=0; j<iMaximum; ++j)
			{
				float fMin = float.MaxValue;
				for(int k=0; k<Data.Length; ++k)
				{
					if(j < Data[k].Length)
					{
						if(Data[k][j] < fMin)
							fMin = Data[k][j];
					}
				}

				fMinimum[j] = fMin;
			}

			Data = new float[1][];
			Data[0] = fMinimum;
		}

		/// <summary>
		/// Smooths each cycle with a truncated Fourier series. The property gives a percentage that
		/// maps to between 2.5% and 10% of the cycle length as the coefficient count.
		/// </summary>
		private void CalculateFourierSeries(CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			display.Invoke("Calculating Fourier Series...", iIndentLevel + 1);

			// Get the smoothing factor.
			float fSmoothingFactor = 100.0f;
			CCalculationProperty calcProperty = SpecificProperties.Find(testObject.Name + " " + (new NumberOfCoefficientsProperty()).Name);
			if(calcProperty != null)
				fSmoothingFactor = (100.0f - (int.Parse(calcProperty.Calculate()))) / 100.0f;

			// Apply the smoothing.
			for(int iCycle = 0; iCycle < Data.Length; ++iCycle)
			{
				// For a 720-sample cycle with the property at 50, the factor is 0.5 and this gives
				// 72 − 0.5·72·0.75 = 45 coefficients. At 0 it gives 18, and at 100 it gives 72.
				int numCoeffs = (int)((Data[iCycle].Length * 0.1) - (fSmoothingFactor * Data[iCycle].Length * 0.1 * 0.75));
				Data[iCycle] = FourierSeries.Calculate(Data[iCycle], numCoeffs);
			}
		}

		/// <summary>
		/// Applies moving-point smoothing to each cycle. The window is taken from the per-channel
		/// window-size property, or is 5 points when that property is missing.
		/// </summary>
		private void CalculateSmooth(CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			display.Invoke("Calculating Smooth...", iIndentLevel + 1);

			// Get the number of smoothing points.
			int numSmoothingPoints = 5;
			CCalculationProperty calcProperty = SpecificProperties.Find(testObject.Name + " " + (new SmoothingWindowSizeProperty()).Name);
			if(calcProperty != null)
				numSmoothingPoints = int.Parse(calcProperty.Calculate());

			// Smooth the data.
			display.Invoke(string.Format("Applying {0} point smoothing...", numSmoothingPoints), iIndentLevel + 1);
			for(int iCycle = 0; iCycle < Data.Length; ++iCycle)
				Data[iCycle] = Smooth.Calculate(Data[iCycle], numSmoothingPoints);
		}

		/// <summary>
		/// Runs the FIR filter over every cycle with the settings cached in PreCalculate. When any
		/// setting was missing, it logs a message and leaves the data unchanged.
		/// </summary>
		private void CalculateFIRFilter(CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			if(m_bFIRFilterConfigured == false)
			{
				display.Invoke("FIR Filter properties not configured...", iIndentLevel + 1);
				display.Invoke("FIR Filter will not be applied.", iIndentLevel + 1);
				return;
			}

			display.Invoke("Calculating FIR Filter...", iIndentLevel + 1);

			// One filter object is reused for all cycles. Only its RPM changes per cycle, and only
			// when logged RPM is in use.
			CFIR firFilter = new CFIR();
			int iRunLength = 0;
			firFilter.CDM			= m_iCDM;
			firFilter.RPM			= m_iRPM;
			firFilter.Attenuation	= m_iAttenuation;
			firFilter.Cutoff		= m_iCutoff;
			firFilter.Cutoff2		= m_iCutoff2;
			firFilter.Rejection		= m_iRejection;
			firFilter.Rejection2	= m_iRejection2;
			firFilter.FilterType	= m_strFilterType;
			if(m_bUseLoggedRPM)
			{
				iRunLength = m_rpm.Length;
			}

			for(int iCycle = 0; iCycle < Data.Length; ++iCycle)
			{
				if(m_bUseLoggedRPM)
				{
					// Row iCycle of the RPM file supplies this cycle's speed, truncated to an
					// integer, so the RPM file needs at least as many rows as Data.
					firFilter.RPM = (int)(m_rpm[iCycle][0]);
				}

				if(m_bDebugRPM)
				{
					display.Invoke(String.Format("cycle = {0}, rpm = {1}", iCycle + 1, firFilter.RPM), iIndentLevel);
				}
				
				Data[iCycle] = firFilter.DoFilter(Data[iCycle]);
			}
		}

		/// <summary>
		/// Converts each sample from the old transducer's scale to the new one, then clamps it to
		/// the new wire's range. With an old sensitivity of 2 and offset of 1 and a new sensitivity
		/// of 4 and offset of 0, a sample of 5 becomes ((5−1)/2)·4 = 8 before clamping.
		/// </summary>
		private int RescaleData(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				display.Invoke("Rescaling Data", iIndentLevel + 1);

				CTransducer oldTrans = m_oldWire.Transducer;
				CTransducer newTrans = m_newWire.Transducer;
				double oldSl = 1;
				double oldOfs = 0;
				double newSl = 1;
				double newOfs = 0;

				double dMax = m_newWire.RangeMaximum;
				double dMin = m_newWire.RangeMinimum;

				// Relative transducers report offset 0, so for them only the gain changes here.
				iErrors += GetScalingInfo(oldTrans, out oldSl, out oldOfs, display, iIndentLevel);
				iErrors += GetScalingInfo(newTrans, out newSl, out newOfs, display, iIndentLevel);

				// now that we have the scaling information we need to rescale the data
				for(int i=0; i<Data.Length; ++i)
				{
					for(int j=0; j<Data[i].Length; ++j)
					{
						Data[i][j] = (float)((((Data[i][j] - oldOfs) / oldSl) * newSl) + newOfs);
						if(Data[i][j] > dMax)
							Data[i][j] = (float)dMax;
						else if(Data[i][j] < dMin)
							Data[i][j] = (float)dMin;
					}
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Shifts the angle table by the change in encoder offset and re-splices the data so that
		/// each cycle again starts at the cycle-begin angle. The last logged cycle has no successor
		/// to borrow from, so the result has one fewer cycle.
		/// </summary>
		private int RealignData(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CEncoder originalEncoder = OldConfiguration.Instruments.Encoders[0];
				CEncoder currentEncoder = Configuration.Instruments.Encoders[0];

				display.Invoke("Realigning Data", iIndentLevel + 1);

				float fCycleBegin	= Configuration.CommonSettings.LoggingSettings.CycleBegin;
				// The cycle length is 360 degrees for two-stroke engines and 720 degrees
				// otherwise.
				float fCycleLength	= (Configuration.Engine.StrokeType == EngineStrokeTypes.TwoStroke) ? 360.0f : 720.0f;
				float fCycleEnd		= fCycleBegin + fCycleLength;

				double offset = currentEncoder.Offset - originalEncoder.Offset;
				float[] newAngles = new float[m_tqca.Data[0].Length];
				float fMax = float.MinValue;
				float fMin = float.MaxValue;
				for(int i=0; i<newAngles.Length; ++i)
				{
					// Shifted angles wrap by one cycle length at most. With a cycle of −360 to
					// 360, an angle of 350 shifted by 20 becomes 370 and wraps to −350.
					newAngles[i] = (float)(m_tqca.Data[0][i] + offset);
					if(newAngles[i] < fCycleBegin)
					{
						newAngles[i] += fCycleLength;
					}
					else if(newAngles[i] > fCycleEnd)
					{
						newAngles[i] -= fCycleLength;
					}

					if((newAngles[i] <= fCycleBegin) && (newAngles[i] > fMax))
					{
						fMax = newAngles[i];
					}

					if((newAngles[i] >= fCycleBegin) && (newAngles[i] < fMin))
					{
						fMin = newAngles[i];
					}
				}

				// now we need to find the index of the 0 crank angle
				int indexOffset = GetIndexOffset(fCycleBegin, newAngles);

				// now that we have everything we need we need to replace the cycle information
				for(int i=0; i<newAngles.Length; ++i)
				{
					// This rotates the tqca parent's row 0 in place, so every later reader of that
					// parent sees the realigned angles.
					m_tqca.Data[0][i] = newAngles[(i + indexOffset) % newAngles.Length];
				}

				// and now our data
				float[][] newData = new float[Data.Length-1][];
				for(int i=0; i<newData.Length; ++i)
				{
					newData[i] = new float[newAngles.Length];
					for(int j=0; j<newData[i].Length; ++j)
					{
						// Samples past the end of row i are taken from the start of row i+1, which
						// stitches consecutive cycles together across the new start point.
						if(j + indexOffset < Data[i].Length)
						{
							newData[i][j] = Data[i][j + indexOffset];
						}
						else
						{
							newData[i][j] = Data[i+1][(j + indexOffset) % (Data[i].Length)];
						}
					}
				}
				Data = newData;
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Returns the index of the angle closest to fCA by absolute difference. On a tie the first
		/// such index wins, and an empty array returns 0.
		/// </summary>
		private int GetIndexOffset(float fCA, float[] afAngles)
		{
			double fMinDiff = Double.MaxValue;
			int iMinIndex = 0;
			for(int i=0; i<afAngles.Length; ++i)
			{
				double fDiff = Math.Abs(afAngles[i] - fCA);
				if(fDiff < fMinDiff)
				{
					fMinDiff = fDiff;
					iMinIndex = i;
				}
			}

			return iMinIndex;
		}

		/// <summary>
		/// Dispatches to the repeg routine for the new wire's pegging type. It does nothing unless
		/// m_bRepeg is set, and the parameters it uses were stored during AddDependencies.
		/// </summary>
		private int RepegData(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				if(m_bRepeg == false)
				{
					return iErrors;
				}

				display.Invoke("Repegging Data", iIndentLevel + 1);

				switch(m_newWire.Pegging.Type)
				{
					case PeggingTypes.Signal:
						RepegToSignal(testObj, display, iIndentLevel);
						break;
					case PeggingTypes.Poly:
						RepegToPoly(testObj, display, iIndentLevel);
						break;
					case PeggingTypes.Cylinder1:
						RepegToSignal(testObj, display, iIndentLevel);
						break;
					case PeggingTypes.Value:
						RepegToValue(display, iIndentLevel);
						break;
					default:
						display.Invoke("*** ERROR *** The pegging method: " + m_newWire.Pegging.Type + " is either not supported or is unknown.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						break;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Shifts each cycle so that its average over the pegging window equals the peg signal's
		/// average over its own window at the peg angle. The peg angle is adjusted by BDC offsets
		/// so that both windows refer to the same engine position.
		/// </summary>
		private int RepegToSignal(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CCylinder testCylinder = testObj as CCylinder;
				m_pegSignalCalc = Parents.Find("RAW", m_pegSignal);
				if(m_pegSignalCalc == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation: " + m_pegSignal.Name + "RAW.", iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}
				m_pegSignalTqca = Parents.Find("tqca", m_pegSignal);
				if(m_pegSignalTqca == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation: " + m_pegSignal.Name + "tqca.", iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel);
					return iErrors;
				}

				float fCA = GetAdjustedCA((float)m_dAngle, m_tqca);
				float fWindow = GetAdjustedWindowLength((float)m_dWindow);

				for(int iCycle = 0; iCycle < Data.Length; ++iCycle)
				{
					double dAverage = 0;
					// The window starts at the adjusted angle and covers the adjusted window
					// length; GetAverage leaves the average at 0 when no sample falls inside it.
					iErrors += GetAverage(out dAverage, Data[iCycle], m_tqca.Data[0], fCA, fWindow, display, iIndentLevel);

					double dPegAverage = 0;

					double dPegSignalBDCOffset = 0;
					// Only manifold and generic objects can be peg signals. Any other type logs an
					// error and cancels processing, but this cycle is still shifted using a BDC
					// offset of 0.
					switch(m_pegSignal.Type)
					{
						case TestObjectTypes.ExhaustManifold:
							CExhaustManifold exhaustManifold = (CExhaustManifold)m_pegSignal;

							if(exhaustManifold.AssociatedCylinder != null)
								dPegSignalBDCOffset = exhaustManifold.AssociatedCylinder.BDCOffset;
							break;
						case TestObjectTypes.Generic:
							CGenericTestObject genericTestObject = (CGenericTestObject)m_pegSignal;

							if(genericTestObject.AssociatedCylinder != null)
								dPegSignalBDCOffset = genericTestObject.AssociatedCylinder.BDCOffset;
							break;
						case TestObjectTypes.IntakeManifold:
							CIntakeManifold intakeManifold = (CIntakeManifold)m_pegSignal;

							if(intakeManifold.AssociatedCylinder != null)
								dPegSignalBDCOffset = intakeManifold.AssociatedCylinder.BDCOffset;
							break;
						default:
							display.Invoke("*** ERROR *** Unable to peg to test object: " + m_pegSignal.Name, iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							break;
					}

					double dOffset = 0;
					// For Cylinder1, the peg angle moves by the difference in BDC offsets. With
					// this cylinder at 180 and the peg signal's cylinder at 90, a peg angle of 10
					// becomes 100. For Signal pegging, only the peg signal's offset is subtracted.
					if(m_newWire.Pegging.Type == PeggingTypes.Cylinder1)
					{
						dOffset = ((testCylinder != null) ? testCylinder.BDCOffset : 0) - dPegSignalBDCOffset;
					}
					else
					{
						dOffset = -dPegSignalBDCOffset;
					}

					float fPegCA = GetAdjustedCA((float)(m_dPegAngle + dOffset), m_pegSignalTqca);
					// Cycle iCycle of the peg signal is paired with this cycle, so the peg signal
					// needs at least as many cycles.
					iErrors += GetAverage(out dPegAverage, m_pegSignalCalc.Data[iCycle], m_pegSignalTqca.Data[0], fPegCA, fWindow, display, iIndentLevel);

					double dDelta = dPegAverage - dAverage;

					for(int i=0; i<Data[iCycle].Length; ++i)
					{
						Data[iCycle][i] += (float)dDelta;
					}
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Shifts each cycle so that its mean over the pegging window equals the configured value.
		/// With a window mean of 1.2 and a value of 1.0, −0.2 is added to every sample.
		/// </summary>
		private int RepegToValue(MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				for(int cycle=0; cycle<Data.Length; ++cycle)
				{
					float afRange = 0f;
					int count = 0;
					float beginning = GetAdjustedCA((float)m_dAngle, m_tqca);
					// The window end is wrapped through GetAdjustedCA, but the loop below still
					// stops at the first angle at or past the end, so it averages only a forward,
					// non-wrapping range.
					float end = GetAdjustedCA(beginning + GetAdjustedWindowLength((float)m_dWindow), m_tqca);
					for(int i=0; i<Data[cycle].Length; ++i)
					{
						float angle = m_tqca.Data[1][i];
						if(angle >= end)
							break;

						if(angle >= beginning)
						{
							afRange += Data[cycle][i];
							++count;
						}
					}

					// If no sample falls in the window, the mean stays 0 and the whole value is
					// added as the shift.
					if(count > 0)
						afRange /= count;

					float scale = (float)(m_dValue - afRange);

					for(int i=0; i<Data[cycle].Length; ++i)
					{
						Data[cycle][i] = (float)(Data[cycle][i] + scale);
					}
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Applies polytropic pegging: one factor is computed from the volume ratio, then each
		/// cycle gets its own offset from its pressures at the range start and end.
		/// </summary>
		private int RepegToPoly(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CCylinder cylinder = (CCylinder)testObj;

				double dTQCA;
				iErrors += GetPolyFactor(out dTQCA, display, iIndentLevel);

				for(int iCycle = 0; iCycle < Data.Length; ++iCycle)
				{
					double dOffset;
					iErrors += GetPolyOffset(out dOffset, iCycle, dTQCA, display, iIndentLevel);
					for(int iElement = 0; iElement < Data[iCycle].Length; ++iElement)
					{
						Data[iCycle][iElement] += (float)dOffset;
					}
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Computes the offset that makes the cycle obey the polytropic relation between the start
		/// and end angles. With start pressure p1, end pressure p2 and factor f = 1/(r^n − 1), the
		/// offset is (p2 − p1)·f − p1, so p2 + offset = r^n·(p1 + offset).
		/// </summary>
		private int GetPolyOffset(out double dOffset, int iCycle, double dPolyFactor, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			dOffset = 0;
			try
			{
				double dAverageStart, dAverageStop;
				float fOpenCA = GetAdjustedCA((float)m_dPolyCStart, m_tqca);
				float fCloseCA = GetAdjustedCA((float)m_dPolyCEnd, m_tqca);
				float fWindow = GetAdjustedWindowLength((float)m_dPolyWindow);

				// A zero window takes single samples at the two angles. Otherwise each point is
				// the average over a span twice the window, centred on the angle because the start
				// is moved back by one window.
				if(m_dPolyWindow == 0)
				{
					dAverageStart = CCalculation.GetAtCA(fOpenCA, Data[iCycle], m_tqca.Data[1]);
					dAverageStop  = CCalculation.GetAtCA(fCloseCA, Data[iCycle], m_tqca.Data[1]);
				}
				else
				{
					fOpenCA = GetAdjustedCA(fOpenCA - fWindow, m_tqca);
					fCloseCA = GetAdjustedCA(fCloseCA - fWindow, m_tqca);

					iErrors += GetAverageForPoly(out dAverageStart, Data[iCycle], m_tqca.Data[1], fOpenCA, 2.0f * fWindow, display, iIndentLevel);
					iErrors += GetAverageForPoly(out dAverageStop,  Data[iCycle], m_tqca.Data[1], fCloseCA, 2.0f * fWindow, display, iIndentLevel);
				}
				dOffset = ((dAverageStop - dAverageStart) * dPolyFactor) - dAverageStart;
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Computes 1/((V_start/V_end)^n − 1) from the cylinder volume at the two range angles and
		/// the cylinder's PolyC. For a volume ratio of 2 and n = 1.3 this is 1/(2.462 − 1) ≈ 0.684.
		/// Equal volumes leave the factor at 0.
		/// </summary>
		private int GetPolyFactor(out double dFactor, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			dFactor = 0;
			try
			{
				float fCAStart, fCAEnd;
				double dStart, dEnd;

				fCAStart = GetAdjustedCA((float)m_dPolyCStart, m_tqca);
				fCAEnd = GetAdjustedCA((float)m_dPolyCEnd, m_tqca);

				dStart = CCalculation.GetAtCA(fCAStart, m_volume, m_tqca.Data[1]);
				dEnd   = CCalculation.GetAtCA(fCAEnd, m_volume, m_tqca.Data[1]);

				if(dStart != dEnd)
					dFactor = 1 / (Math.Pow((dStart / dEnd), m_dPolyC) - 1);
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Averages data over the half-open angle window [start, start + window), assuming the
		/// angles rise within the row. It returns 0 when no sample qualifies.
		/// </summary>
		private int GetAverage(out double dAverage, float[] data, float[] angles, float fCAStart, float fWindow, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			dAverage = 0;
			try
			{
				double dValue = 0;
				int iCount = 0;
				// A start before the first logged angle is mapped to the cycle length minus the
				// start. If the window end then wraps below it, samples from both ends of the row
				// are used.
				if(fCAStart < angles[0])
				{
					fCAStart = ((Configuration.Engine.StrokeType == EngineStrokeTypes.FourStroke) ? 720 : 360) - fCAStart;
					double fCAEnd = GetAdjustedCA(fCAStart + fWindow, m_tqca);

					if(fCAEnd < fCAStart)
					{
						for(int i=0; i<angles.Length; ++i)
						{
							if((angles[i] < fCAEnd) || (angles[i] >= fCAStart))
							{
								dValue += data[i];
								++iCount;
							}
						}
					}
					else
					{
						for(int i=0; i<angles.Length; ++i)
						{
							if(angles[i] >= fCAEnd)
								break;

							if(angles[i] >= fCAStart)
							{
								dValue += data[i];
								++iCount;
							}
						}
					}
				}
				else
				{
					float fCAEnd = GetAdjustedCA(fCAStart + fWindow, m_tqca);

					for(int i=0; i<angles.Length; ++i)
					{
						if(angles[i] >= fCAEnd)
							break;

						if(angles[i] >= fCAStart)
						{
							dValue += data[i];
							++iCount;
						}
					}
				}

				if(iCount > 0)
				{
					dAverage = dValue / iCount;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Same as GetAverage, except that the window end is inclusive and is computed from the
		/// unmapped start. Used only by the poly pegging code.
		/// </summary>
		private int GetAverageForPoly(out double dAverage, float[] data, float[] angles, float fCAStart, float fWindow, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			dAverage = 0;
			try
			{
				double dValue = 0;
				int iCount = 0;

				float fCAEnd = GetAdjustedCA(((float)fCAStart + fWindow), m_tqca);
				if(fCAStart < angles[0])
				{
					fCAStart = ((Configuration.Engine.StrokeType == EngineStrokeTypes.FourStroke) ? 720: 360) - fCAStart;

					if(fCAEnd < fCAStart)
					{
						for(int i=0; i<angles.Length; ++i)
						{
							if((angles[i] <= fCAEnd) || (angles[i] >= fCAStart))
							{
								dValue += data[i];
								++iCount;
							}
						}
					}
					else
					{
						for(int i=0; i<angles.Length; ++i)
						{
							if(angles[i] > fCAEnd)
								break;

							if(angles[i] >= fCAStart)
							{
								dValue += data[i];
								++iCount;
							}
						}
					}
				}
				else
				{
					for(int i=0; i<angles.Length; ++i)
					{
						if(angles[i] > fCAEnd)
							break;

						if(angles[i] >= fCAStart)
						{
							dValue += data[i];
							++iCount;
						}
					}
				}

				if(iCount > 0)
				{
					dAverage = dValue / iCount;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Returns the sensitivity and offset used by RescaleData. Relative transducers keep offset
		/// 0. Unsupported types keep the defaults of 1 and 0, count one error and cancel
		/// processing.
		/// </summary>
		private int GetScalingInfo(CTransducer transducer, out double dScale, out double dOffset, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			dScale = 1;
			dOffset = 0;
			try
			{
				switch(transducer.Type)
				{
					case InstrumentTypes.AbsoluteGenericTransducer:
					{
						CAbsoluteGenericTransducer trans = (CAbsoluteGenericTransducer)transducer;
						dScale = trans.Sensitivity;
						dOffset = trans.Offset;
					}
						break;
					case InstrumentTypes.AbsolutePressureTransducer:
					{
						CAbsolutePressureTransducer trans = (CAbsolutePressureTransducer)transducer;
						dScale = trans.Sensitivity;
						dOffset = trans.Offset;
					}
						break;
					case InstrumentTypes.NegativeSensitivityTransducer:
					{
						CNegativeSensitivityTransducer trans = (CNegativeSensitivityTransducer)transducer;
						dScale = trans.Sensitivity;
						dOffset = trans.Offset;
					}
						break;
					case InstrumentTypes.RelativeGenericTransducer:
					{
						CRelativeGenericTransducer trans = (CRelativeGenericTransducer)transducer;
						dScale = trans.Sensitivity;
					}
						break;
					case InstrumentTypes.RelativePressureTransducer:
					{
						CRelativePressureTransducer trans = (CRelativePressureTransducer)transducer;
						dScale = trans.Sensitivity;
					}
						break;
					case InstrumentTypes.Encoder:
					case InstrumentTypes.Unknown:
					default:
						display.Invoke("***ERROR*** Unknown transducer type: " + transducer.Type, iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						break;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Builds the output name from the base name: a leading "RAW" is replaced by a type word,
		/// Cylinder gets "PresTrace", IntakeManifold gets "Map", and all others get "Trace". The
		/// same word is appended to the alias for the file's signal name.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			strFileName = "";

			int iErrors = 0;
			try
			{
				iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

				if(strFileName.StartsWith("RAW"))
					strFileName = strFileName.Substring(3);

				switch(InputSignals[0].Type)
				{
					case TestObjectTypes.Cylinder:
						strFileName = "PresTrace" + strFileName;
						file.Signal = InputSignals[0].Alias + "PresTrace";
						break;
					case TestObjectTypes.IntakeManifold:
						strFileName = "Map" + strFileName;
						file.Signal = InputSignals[0].Alias + "Map";
						break;
					default:
						strFileName = "Trace" + strFileName;
						file.Signal = InputSignals[0].Alias + "Trace";
						break;
				}

				// Units kept by Calculate from a pulse-type source file are written back so that
				// the output keeps the file's original units.
				if(m_FileUserUnits != null)
				{
					file.UserUnits = m_FileUserUnits;
				}

				if(m_FileVertUnits != null)
				{
					file.VertUnits = m_FileVertUnits;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Looks up the wire with the test object's name in both the current and old
		/// configurations. Both must exist, because every later comparison reads from the two
		/// wires.
		/// </summary>
		private int SetWiring(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				m_newWire = Configuration.Wiring.Wires.Find(testObj.Name);
				if(m_newWire == null)
				{
					display.Invoke("*** ERROR *** Unable to find wire for " + testObj.Name, iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_oldWire = OldConfiguration.Wiring.Wires.Find(testObj.Name);
				if(m_oldWire == null)
				{
					display.Invoke("*** ERROR *** Unable to find original wire for " + testObj.Name, iIndentLevel + 1);
					++iErrors;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
			}
			catch(Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				CancelProcessing(display, iIndentLevel + 1);
				++iErrors;
			}

			return iErrors;
		}

		/// <summary>
		/// Drops the references to the parents and the RPM rows after calculation, so they are not
		/// held by this instance. The wires, flags and pegging parameters are left in place.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			// make sure everything gets cleaned up
			m_trtime = null;
			m_tqca = null;
			m_vol = null;
			m_rpm = null;

			return iErrors;
		}
		#endregion
	}
}
