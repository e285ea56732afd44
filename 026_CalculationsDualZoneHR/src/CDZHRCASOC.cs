/*
 * Produces one angle value per cycle by copying what the DZDQ parent's getCASOC returns for that
 * cycle. AddDependencies registers DZDQ, tqca, ignition and combustion-efficiency parents.
 * PreCalculate then caches the DZDQ and tqca parents and sizes Data, Calculate fills element 0 of
 * each cycle's row, and PostCalculate clears the cached references. For a test object named EA it
 * only links itself to per-cylinder child calculations and keeps one value per cycle.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
	public class CDZHRCASOC : CCalculation
	{
		/// <summary>
		/// Typed as CDZHRdQ rather than CCalculation because Calculate calls its getCASOC method.
		/// PreCalculate assigns it through a cast.
		/// </summary>
		private CDZHRdQ m_dQ;
		/// <summary>
		/// tqca parent; PreCalculate fails and cancels processing if it cannot be found.
		/// </summary>
		private CCalculation m_tqca;

		public CDZHRCASOC()
		{
			// Same settings as DZCA apart from the name, and the same Location property and global
			// input groups are registered.
			this.Name = "DZHRCASOC";
			this.Settings.Type = CalculationTypes.Parameter;
			this.Settings.Group = "Dual Zone Heat Release";
			this.Settings.UnitType = "ANGLE";
			this.Settings.EnableCylinder = true;
			this.Settings.EnableEngine = true;

			// Specific Properties

			this.SpecificProperties.Add(new DZHR_CALocationProperty());
			
			// Global Properties

			this.AddEGRRateProperties();
			this.AddRelativeHumidityProperties();
			this.AddExhaustPressureProperties();
			this.AddExhaustTemperatureProperties();
			this.AddIntakeFlowRateProperties();
			this.AddIntakePressureProperties();
			this.AddIntakeTemperatureProperties();
			this.AddAirFuelRatioProperties();

			this.GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());
			this.GlobalProperties.Add(new DZHR_FuelFlowRateProperty());
			this.GlobalProperties.Add(new DZHR_SW_k_FuelProperty());
			this.GlobalProperties.Add(new DZHR_NumAtomsCProperty());
			this.GlobalProperties.Add(new DZHR_NumAtomsHProperty());
			this.GlobalProperties.Add(new DZHR_NumAtomsOProperty());
			this.GlobalProperties.Add(new DZHR_MassAddH2Property());
			this.GlobalProperties.Add(new DZHR_MassAddCOProperty());
			this.GlobalProperties.Add(new DZHR_MassAddCO2Property());
			this.GlobalProperties.Add(new DZHR_MassAddN2Property());
			this.GlobalProperties.Add(new DZHR_MassAddCH4Property());
			this.GlobalProperties.Add(new DZHR_LHV_FuelProperty());

			// General properties
		    
			this.AddCombustionEfficiencyProperties();
			this.AddIgnitionProperties();
			this.AddPolytropicProperties();
			this.AddEngineAverageProperties();
		}

		/// <summary>
		/// Same wiring as DZCA except that the first parent is DZDQ instead of DZHR. Each step's
		/// error count is summed and returned.
		/// </summary>
		public override int AddDependencies
		(
			CTestObject testObj,
			CCalculationCollection calcList,
			CCalculations calculations,
			CCalculationPropertyCollection globalProperties,
			MessageDisplayer2 display,
			int iIndentLevel
		)
		{
			int iError = 0;

			try
			{
				// add the dependency on the HR variable
				// if this is an engine test object, we need to
				// add the child individually to ea's average child (which created
				// one for each enbled cylinder) we need to first copy this 
				// child class to each of these children, the child classes needs
				// to be self-sufficient since there are children

				if (testObj.Name != "EA")
				{
					// DZDQ must be registered here because PreCalculate looks it up under that
					// name and casts it.
					iError += base.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					// get the dependency calcs
					CCalculationCollection childCalcs = new CCalculationCollection();

					iError += this.AddEngineAverageDependencies
					(
						childCalcs,
						calculations,
						globalProperties,
						display,
						iIndentLevel
					);

					// Only when AddEngineAverageDependencies returned children are this
					// calculation's parents replaced by them.
					if (childCalcs.Count > 0)
					{
						// remove the ea parent from this list
						this.Parents.Clear();

						// For each child, the loop clears its Children list and gives it this
						// calculation's property collections. It reuses an existing calcList entry
						// with the same alias and first input signal in place of the child, then
						// links that entry and this calculation as parent and child.
						for (int i = 0; i < childCalcs.Count; i++)
						{
							// remove the parents from this child calc
							childCalcs[i].Children.Clear();

							// assign the properties to the child weighted properties are copied in the engine average class
							childCalcs[i].SpecificProperties = this.SpecificProperties;
							childCalcs[i].GlobalProperties = this.GlobalProperties;

							// attach this child calc to the list if its not already there
							CCalculation calc = calcList.FindAlias(childCalcs[i].Alias, childCalcs[i].InputSignals[0]);
							if (calc == null)
							{
								// add to the list
								calcList.Add(childCalcs[i]);

								calc = childCalcs[i];
							}

							// htook this list and assigned it to the children calcs so its okay
							calc.Children.Add(this);

							// attach this to the children's list of parents
							this.Parents.Add(calc);
						}
					}
				}
			}
			catch (Exception e)
			{
				display
				(
					"*** ERROR *** " +
					"Exception Caught!\n\n" +
					"Please copy this information and report this incident to WelreNor, Inc.\n\n" +
					e.ToString() +
					"\n",
					iIndentLevel
				);
				iError++;
			}

			return iError;
		}

		protected override int PreCalculate
		(
			CTestObject testObj,
			MessageDisplayer2 display,
			int iIndentLevel
		)
		{
			int iError = 0;

			try
			{
				// if this is not an engine average test object
				if (testObj.Name != "EA")
				{
					// make sure we found the parents
					this.m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);
					if (this.m_dQ == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
						iError++;
						this.CancelProcessing(display, iIndentLevel);

						return iError;
					}

					this.m_tqca = this.Parents.Find("tqca", testObj);
					if (this.m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
						iError++;
						this.CancelProcessing(display, iIndentLevel);

						return iError;
					}

					// SetDataSize takes the DZDQ parent as reference, and Calculate writes element
					// 0 of the row for each cycle.
					this.SetDataSize(this.m_dQ);
				}
				else
				{
					// set the data to be an array of 1
					if (this.Parents.Count > 0)
					{
						// EA gets one row per row of the first parent's Data, each one value long.
						// Nothing is allocated when there are no parents.
						this.Data = new float[this.Parents[0].Data.Length][];
						for (int i = 0; i < this.Data.Length; i++)
							this.Data[i] = new float[1];
					}
				}
			}
			catch (Exception e)
			{
				display
				(
					"*** ERROR *** " +
					"Exception Caught!\n\n" +
					"Please copy this information and report this incident to WelreNor, Inc.\n\n" +
					e.ToString() +
					"\n",
					iIndentLevel
				);
				iError++;
			}

			return iError;
		}

		protected override int Calculate
		(
			int iCurrentCycle,
			CTestObject testObject,
			MessageDisplayer2 display,
			int iIndentLevel
		)
		{
			int iError = 0;

			try
			{
				// Needs m_dQ from PreCalculate. If it is null the dereference throws and is
				// counted as one error.
				this.Data[iCurrentCycle][0] = this.m_dQ.getCASOC(iCurrentCycle);
			}
			catch (Exception e)
			{
				display
				(
					"*** ERROR *** " +
					"Exception Caught!\n\n" +
					"Please copy this information and report this incident to WelreNor, Inc.\n\n" +
					e.ToString() +
					"\n",
					iIndentLevel
				);
				iError++;
			}

			return iError;
		}

		/// <summary>
		/// Releases the cached parents after the run. A new PreCalculate is required before
		/// Calculate can run again.
		/// </summary>
		protected override int PostCalculate
		(
			CTestObject testObj,
			MessageDisplayer2 display,
			int iIndentLevel
		)
		{
			int iError = 0;

			try
			{
				// delete any data we don't need

				// remove the references to the parent
				this.m_dQ = null;
				this.m_tqca = null;
			}
			catch (Exception e)
			{
				display
				(
					"*** ERROR *** " +
					"Exception Caught!\n\n" +
					"Please copy this information and report this incident to WelreNor, Inc.\n\n" +
					e.ToString() +
					"\n",
					iIndentLevel
				);
				iError++;
			}

			return iError;
		}

		/// <summary>
		/// Five entries per input group, in the order main, Signal, Value, RangeStart, RangeEnd;
		/// every group helper in this class follows that pattern.
		/// </summary>
		protected void AddEGRRateProperties()
		{
			this.GlobalProperties.Add(new DZHR_EGRRateProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateValueProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
		}
		protected void AddRelativeHumidityProperties()
		{
			this.GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
		}
		protected void AddExhaustPressureProperties()
		{
			this.GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
		}

		protected void AddExhaustTemperatureProperties()
		{
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
		}
		protected void AddIntakeFlowRateProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
		}
		protected void AddIntakePressureProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakePressureProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
		}
		protected void AddIntakeTemperatureProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
		}
		/// <summary>
		/// Air-fuel ratio group, the last measured-input group the constructor adds before the fuel
		/// properties.
		/// </summary>
		protected void AddAirFuelRatioProperties()
		{
			this.GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
		}

	}
}
