/*
 * Computes one angle value per cycle for an injector, a cylinder or an ignition coil. It finds two
 * parent calculations, "RAW" and "tqca", reads a start/end window and threshold settings from
 * global properties, and hands them to CStartAndDuration.CalculateSAC. AddDependencies registers
 * the parents. PreCalculate then resolves them and caches every setting in fields, and only after
 * that can Calculate read those fields for each cycle; PostCalculate drops the parent references.
 * Each stage reports problems through the display delegate and returns an error count instead of
 * throwing, and most failure paths also call CancelProcessing. SetFile names the output file,
 * using a cylinder-specific form that includes the coil alias.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// The fields are state shared from PreCalculate to Calculate. Nothing resets the flags and
	/// thresholds between test objects, so each one keeps its value until a later PreCalculate
	/// overwrites it.
	/// </summary>
	public class CSACPost1 : CCalculation
	{
		/// <summary>
		/// Parent calculations located in PreCalculate and set to null in PostCalculate. m_raw also
		/// supplies the size passed to SetDataSize.
		/// </summary>
		private CCalculation m_raw;
		private CCalculation m_tqca;
		/// <summary>
		/// Window bounds parsed from the Post1 start and end angle properties; the injector and
		/// ignition paths each read their own pair.
		/// </summary>
		private float m_fStart;
		private float m_fEnd;
		/// <summary>
		/// Chooses which CalculateSAC overload Calculate uses. The ignition path always sets it to
		/// true.
		/// </summary>
		private bool m_bUnipolar;
		private bool m_bActiveHigh;
		/// <summary>
		/// True when the threshold unit type matches ThresholdMethods.Percentage, ignoring case.
		/// When it is false, injector thresholds are converted from user units; the ignition path
		/// always sets it to false.
		/// </summary>
		private bool m_bUsePercentage;
		/// <summary>
		/// Rising and falling thresholds, read only on the unipolar path.
		/// </summary>
		private float m_fHighToLowThreshold;
		private float m_fLowToHighThreshold;
		/// <summary>
		/// The four bipolar thresholds, read only when the injector polarity is not unipolar.
		/// </summary>
		private float m_fActiveStartThreshold;
		private float m_fActiveDetectionThreshold;
		private float m_fInactiveDetectionThreshold;
		private float m_fInactiveThreshold;

		public CSACPost1( )
		{
			try
			{
				Name = "SACPost1";

				// Marks this as a parameter calculation in the "Start And Duration" group, enabled
				// for both injection and ignition, with results in ANGLE units.
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Start And Duration";
				Settings.EnableInjection = true;
				Settings.EnableIgnition = true;
				Settings.UnitType = "ANGLE";

				// Passes this calculation to CStartAndDuration so it can attach the injection and
				// ignition range properties.
				CStartAndDuration.AddInjectionRangeProperties( this);
				CStartAndDuration.AddIgnitionRangeProperties( this);
			}
			catch( System.Exception e)
			{
				// Construction errors are shown in a modal message box and not rethrown, so the
				// constructor still returns an object even if setup stopped partway.
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Example Systems, Inc.\n\n" +
					e.ToString( ),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Injectors depend directly on their own RAW and tqca. Cylinders and coils depend on those
		/// of the ignition coil, so a cylinder with no coil adds one error and no dependencies.
		/// </summary>
		public override int AddDependencies( CTestObject testObj,
		                                     CCalculationCollection calcList,
		                                     CCalculations calculations,
		                                     CCalculationPropertyCollection globalProperties,
		                                     MessageDisplayer2 display,
		                                     int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				// An injector depends on its own RAW and tqca. The two counts are added, so both
				// lookups are reported even if the first fails.
				if( TestObjectTypes.Injector == testObj.Type)
				{
					iErrorCount += AddDependency( testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency( testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					// Any non-injector object is treated as a cylinder or a coil. A cylinder maps
					// to its IgnitionCoil. Any other type goes through the direct cast, which
					// throws InvalidCastException and is handled by the catch below.
					CIgnitionCoil coil;
					if( TestObjectTypes.Cylinder == testObj.Type)
						coil = ( (CCylinder)testObj).IgnitionCoil;
					else coil = (CIgnitionCoil)testObj;
					if( null == coil)
					{
						display( "ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

						++iErrorCount;

						// A missing coil returns after counting one error, without calling
						// CancelProcessing, unlike the exception path.
						return iErrorCount;
					}

					iErrorCount += AddDependency( coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency( coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch( System.Exception e)
			{
				// Unexpected exceptions are printed one level deeper, counted as one error, and
				// processing is cancelled.
				display( "*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display( e.ToString( ), iIndentLevel + 2);

				++iErrorCount;

				CancelProcessing( display, iIndentLevel + 1);
			}

			return iErrorCount;
		}
		/// <summary>
		/// Resolves the parents and reads every setting into fields before any cycle is calculated.
		/// Each missing item stops the method with one error, and every stop except a missing coil
		/// also cancels processing.
		/// </summary>
		protected override int PreCalculate( CTestObject testObj,
		                                    MessageDisplayer2 display,
		                                    int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				string strThresholdUnitType,
				       strTransducerUnitType,
				       strThresholdUnits;
				CCalculationProperty globalProperty = null;

				// Injector path: its own parents, unit checks, then either unipolar or bipolar
				// thresholds.
				if( TestObjectTypes.Injector == testObj.Type)
				{
					m_raw = Parents.Find( "RAW", testObj);
					if( null == m_raw)
					{
						display( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_tqca = Parents.Find( "tqca", testObj);
					if( null == m_tqca)
					{
						display( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// The lookup key is the Name of a new instance of the property class, so it
					// stays tied to whatever name that class defines.
					globalProperty = GlobalProperties.Find( ( new CInjectionThresholdUnitTypeProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find threshold unit type property",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					strThresholdUnitType = globalProperty.Calculate( );

					// The comparison ignores case, so "percentage" and "PERCENTAGE" both select
					// percentage thresholds.
					m_bUsePercentage = ( 0 == string.Compare( strThresholdUnitType,
					                                          ThresholdMethods.Percentage.ToString( ),
					                                          true));
					// Absolute thresholds must match the sensor's unit. The wire is found by the
					// test object's name, and an analog wire counts as VOLTAGE whatever its
					// transducer reports. For example, threshold type "VOLTAGE" on an analog wire
					// passes; on any other wire it must equal transducer.UnitType exactly, and
					// this comparison is case-sensitive, unlike the percentage check.
					if( m_bUsePercentage == false)
					{
						CWire wire = Configuration.Wiring.Wires.Find( testObj.Name);
						if( null == wire)
						{
							display( "*** ERROR *** Unable to find wire.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						CTransducer transducer = wire.Transducer;
						if( null == transducer)
						{
							display( "*** ERROR *** Unable to find transducer.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						strTransducerUnitType = WireTypes.Analog == wire.Type ? "VOLTAGE" : transducer.UnitType;
						if( strTransducerUnitType != strThresholdUnitType)
						{
							display( "*** ERROR *** Incompatible unit types",
							         iIndentLevel + 1);
							display( "Expected: " + strThresholdUnitType,
							         iIndentLevel + 2);
							display( "Received: " + strTransducerUnitType,
							         iIndentLevel + 2);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}
					}


					// Start and end come from the injection-specific Post1 angle properties.
					globalProperty = GlobalProperties.Find( ( new CInjectionPost1StartAngleProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find start property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// float.Parse uses the current culture and throws FormatException on
					// unparsable text, which the outer catch turns into one error.
					m_fStart = float.Parse( globalProperty.Calculate( ));

					globalProperty = GlobalProperties.Find( ( new CInjectionPost1EndAngleProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find end property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_fEnd = float.Parse( globalProperty.Calculate( ));

					// Per-object keys are built as the test object name plus a suffix; for
					// example, an object named "Inj1" is looked up as "Inj1 Active Level".
					globalProperty = GlobalProperties.Find( testObj.Name +
					                                       " Active Level");
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find active level property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// Any value other than "high", ignoring case, makes the signal active low.
					m_bActiveHigh = ( globalProperty.Calculate( ).ToLower( ) == "high");

					globalProperty = GlobalProperties.Find( ( new CInjectionThresholdUnitsProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find threshold unit property",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// The units string is only used below, when thresholds are absolute and must
					// be converted.
					strThresholdUnits = globalProperty.Calculate( );

					globalProperty = GlobalProperties.Find( testObj.Name + " Polarity");
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find polarity property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// Any polarity text other than "unipolar" selects the bipolar path with four
					// thresholds.
					m_bUnipolar = ( globalProperty.Calculate( ).ToLower( ) == "unipolar");

					if( m_bUnipolar)
					{
						globalProperty = GlobalProperties.Find( testObj.Name + " Low To High Threshold");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find low to high threshold property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fLowToHighThreshold = float.Parse( globalProperty.Calculate( ));

						globalProperty = GlobalProperties.Find( testObj.Name + " High To Low Threshold");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find high to low transition property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fHighToLowThreshold = float.Parse( globalProperty.Calculate( ));


						// Conversion runs after parsing, so properties hold user-unit numbers;
						// percentage values are kept exactly as entered.
						if( false == m_bUsePercentage)
						{
							m_fLowToHighThreshold = (float)( Units.ConvertUserToSystem( m_fLowToHighThreshold, strThresholdUnits));
							m_fHighToLowThreshold = (float)( Units.ConvertUserToSystem( m_fHighToLowThreshold, strThresholdUnits));
						}
					}
					else
					{
						globalProperty = GlobalProperties.Find( testObj.Name + " Active Start");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find active start threshold property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fActiveStartThreshold = float.Parse( globalProperty.Calculate( ));

						globalProperty = GlobalProperties.Find( testObj.Name + " Active Detection");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find active detection threshold property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fActiveDetectionThreshold = float.Parse( globalProperty.Calculate( ));

						globalProperty = GlobalProperties.Find( testObj.Name + " Inactive Detection");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find inactive detection threshold property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fInactiveDetectionThreshold = float.Parse( globalProperty.Calculate( ));

						globalProperty = GlobalProperties.Find( testObj.Name + " Inactive Threshold");
						if( null == globalProperty)
						{
							display( "*** ERROR *** Unable to find inactive threshold property.",
							         iIndentLevel + 1);

							++iErrorCount;

							CancelProcessing( display, iIndentLevel + 1);

							return iErrorCount;
						}

						m_fInactiveThreshold = float.Parse( globalProperty.Calculate( ));

						// Same rule for all four bipolar thresholds: converted only when absolute,
						// otherwise kept as percentages.
						if( false == m_bUsePercentage)
						{
							m_fActiveStartThreshold = (float)( Units.ConvertUserToSystem( m_fActiveStartThreshold, strThresholdUnits));
							m_fActiveDetectionThreshold = (float)( Units.ConvertUserToSystem( m_fActiveDetectionThreshold, strThresholdUnits));
							m_fInactiveDetectionThreshold = (float)( Units.ConvertUserToSystem( m_fInactiveDetectionThreshold, strThresholdUnits));
							m_fInactiveThreshold = (float)( Units.ConvertUserToSystem( m_fInactiveThreshold, strThresholdUnits));
						}
					}
				}
				else
				{
					// Coil path: a cylinder uses its ignition coil, and the coil's RAW and tqca
					// are the parents.
					CIgnitionCoil coil;

					if( TestObjectTypes.Cylinder == testObj.Type)
						coil = ( (CCylinder)testObj).IgnitionCoil;
					else coil = (CIgnitionCoil)testObj;

					if( null == coil)
					{
						display( "ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

						++iErrorCount;

						// As in AddDependencies, a missing coil returns without cancelling
						// processing.
						return iErrorCount;
					}

					m_raw = Parents.Find( "RAW", coil);
					if( null == m_raw)
					{
						display( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_tqca = Parents.Find( "tqca", coil);
					if( null == m_tqca)
					{
						display( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					// Ignition is always unipolar with absolute thresholds. No Units conversion
					// happens on this path, so the thresholds stay as parsed.
					m_bUsePercentage = false;
					m_bUnipolar = true;

					// The ignition Post1 start and end angle properties are read, not the
					// injection ones.
					globalProperty = GlobalProperties.Find( ( new CIgnitionPost1StartAngleProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find start property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_fStart = float.Parse( globalProperty.Calculate( ));

					globalProperty = GlobalProperties.Find( ( new CIgnitionPost1EndAngleProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find end property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_fEnd = float.Parse( globalProperty.Calculate( ));

					// Coil keys use the coil's name, not the cylinder's, joined by a space to the
					// property class's Name.
					globalProperty = GlobalProperties.Find( coil.Name + " " +
					                                        ( new CActiveLevelProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find active level property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_bActiveHigh = ( globalProperty.Calculate( ).ToLower( ) == "high");

					globalProperty = GlobalProperties.Find( coil.Name + " " +
					                                        ( new CLowToHighThresholdProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find low to high threshold property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_fLowToHighThreshold = float.Parse( globalProperty.Calculate( ));

					globalProperty = GlobalProperties.Find( coil.Name + " " +
					                                        ( new CHighToLowThresholdProperty( )).Name);
					if( null == globalProperty)
					{
						display( "*** ERROR *** Unable to find high to low transition property.",
						         iIndentLevel + 1);

						++iErrorCount;

						CancelProcessing( display, iIndentLevel + 1);

						return iErrorCount;
					}

					m_fHighToLowThreshold = float.Parse( globalProperty.Calculate( ));
				}

				// Runs only when every lookup above succeeded, because each failure returns
				// earlier. Both branches meet here, and Data is sized from m_raw.
				SetDataSize( m_raw);
			}
			catch( System.Exception e)
			{
				display( "*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display( e.ToString( ), iIndentLevel + 2);

				++iErrorCount;

				CancelProcessing( display, iIndentLevel + 1);
			}

			return iErrorCount;
		}
		protected override int Calculate( int iCurrentCycle,
		                                 CTestObject testObject,
		                                 MessageDisplayer2 display,
		                                 int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				// Calculate relies on PreCalculate having set m_raw, m_tqca and the thresholds for
				// this test object.
				float fSAC = 0.0f;

				// Unipolar signals use one rising and one falling threshold together with the
				// active level and the percentage flag. Bipolar signals use four thresholds plus
				// the active level and the percentage flag.
				if( m_bUnipolar)
					fSAC = CStartAndDuration.CalculateSAC( iCurrentCycle,
					                                       m_raw,
					                                       m_tqca,
					                                       m_fStart,
					                                       m_fEnd,
					                                       m_bActiveHigh, m_bUsePercentage,
					                                       m_fHighToLowThreshold,
					                                       m_fLowToHighThreshold);
				else fSAC = CStartAndDuration.CalculateSAC( iCurrentCycle,
				                                            m_raw,
				                                            m_tqca,
				                                            m_fStart,
				                                            m_fEnd,
				                                            m_bActiveHigh, m_bUsePercentage,
				                                            m_fActiveStartThreshold,
				                                            m_fActiveDetectionThreshold,
				                                            m_fInactiveDetectionThreshold,
				                                            m_fInactiveThreshold);

				// One result per cycle, stored in column 0 of that cycle's row.
				Data[iCurrentCycle][0] = fSAC;
			}
			catch( System.Exception e)
			{
				display( "*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display( e.ToString( ), iIndentLevel + 2);

				++iErrorCount;

				CancelProcessing( display, iIndentLevel + 1);
			}

			return iErrorCount;
		}
		protected override int PostCalculate( CTestObject testObj,
		                                     MessageDisplayer2 display,
		                                     int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				// Only the parent references are cleared. Flags and thresholds stay, so the next
				// PreCalculate must run before Calculate is used again.
				m_raw = null;
				m_tqca = null;
			}
			catch( System.Exception e)
			{
				display( "*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display( e.ToString( ), iIndentLevel + 2);

				++iErrorCount;

				CancelProcessing( display, iIndentLevel + 1);
			}

			return iErrorCount;
		}
		protected override int SetFile( out string strFileName,
		                               CCASDataFile file,
		                               MessageDisplayer2 display,
		                               int iIndentLevel)
		{
			int iErrorCount = 0;
			// The out parameter is assigned before the try block, so it holds a value even if
			// base.SetFile throws.
			strFileName = "";

			try
			{
				// The base method supplies the default name; only a cylinder input replaces it.
				iErrorCount += base.SetFile( out strFileName,
				                             file,
				                             display,
				                             iIndentLevel);

				// Only the first input signal is checked. For example, if Alias is "A", the
				// cylinder alias is "C1" and the coil alias is "K1", the result is "A.C1.K1.001".
				if( TestObjectTypes.Cylinder == InputSignals[0].Type)
				{
					CCylinder cyl = (CCylinder)InputSignals[0];
					CIgnitionCoil coil = cyl.IgnitionCoil;
					strFileName = string.Format( "{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias );
				}
			}
			catch( Exception e)
			{
				// Errors here are reported through display with the incident text and counted, but
				// processing is not cancelled, unlike the other methods.
				display( "*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Systems, Inc.\n\n" +
				         e.ToString( ) +
				         "\n",
					iIndentLevel );
				++iErrorCount;
			}

			return( iErrorCount );
		}
	}
}
