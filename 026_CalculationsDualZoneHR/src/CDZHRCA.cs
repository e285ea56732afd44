/*
 * Computes, for each cycle, the angle at which a set fraction of the peak of the DZHR parent's
 * data row is reached, and stores it in radians as a single-value parameter. The constructor
 * registers the Location setting and the shared input settings, and both the properties dialog and
 * Alias work through that Location property. AddDependencies wires the parents first. PreCalculate
 * caches the DZHR and tqca parents and the location fraction in fields, Calculate reads those
 * fields for every cycle, and PostCalculate drops the cached parent references. For a test object
 * named EA the class only links itself to per-cylinder child calculations and holds one value per
 * cycle.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
	public class CDZHRCA : CCalculation
	{
		/// <summary>
		/// Parent found under "DZHR" in PreCalculate; Calculate searches its row for each cycle for
		/// the peak. It is null outside the span between PreCalculate and PostCalculate.
		/// </summary>
		private CCalculation m_hr;
		/// <summary>
		/// Parent found under "tqca". Calculate reads the first row of its data as the angle for
		/// each sample index.
		/// </summary>
		private CCalculation m_tqca;
		/// <summary>
		/// Location value after PreCalculate divides the parsed setting by 100, so a setting of 50
		/// is held as 0.5.
		/// </summary>
		private float m_fLocation;

		public CDZHRCA()
		{
			// Marks this as a parameter in angle units, enabled per cylinder and for the engine,
			// in the "Dual Zone Heat Release" group.
			this.Name = "DZCA";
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

			// Fuel and added-gas settings are added after the eight measured-input groups; entries
			// land in GlobalProperties in the order they are added here.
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
			// The ignition and combustion-efficiency groups have matching dependency calls in
			// AddDependencies, and the engine-average group pairs with
			// AddEngineAverageDependencies in the EA branch.
			this.AddIgnitionProperties();
			this.AddPolytropicProperties();
			this.AddEngineAverageProperties();
		}
        
		/// <summary>
		/// Appends the Location value to the base alias, left-padded with '0' to at least two
		/// characters, so "5" becomes "05" while "50" and "100" stay as they are. Without a
		/// Location property the base alias is returned unchanged.
		/// </summary>
		public override string Alias
		{
			get
			{
				string strAlias = base.Alias;

				CCalculationProperty prop = this.SpecificProperties.Find("Location");
				if (prop != null)
				{
					strAlias += prop.Calculate().PadLeft(2, '0');
				}

				return strAlias;
			}
		}

		/// <summary>
		/// Shows the dialog modally. On OK it writes the dialog's BurnLocation into the Location
		/// property and returns true; on any other result it changes nothing and returns false.
		/// </summary>
		public override bool GetProperties()
		{
			DZHRCAPropertiesForm dlg = new DZHRCAPropertiesForm();

			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				CCalculationProperty prop = this.SpecificProperties.Find("Location");
				if (prop != null)
				{
					prop.Value = dlg.BurnLocation;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Registers the parents this calculation needs and returns the summed error count. An
		/// ordinary test object gets DZHR, tqca, ignition and combustion-efficiency parents; EA
		/// instead links to per-cylinder child calculations.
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
				// one for each enabled cylinder) we need to first copy this 
				// child class to each of these children, the child classes needs
				// to be self-sufficient since there are children

				if (testObj.Name != "EA")
				{
					// Error counts are added rather than checked, so all four registrations are
					// attempted even when an earlier one reports errors.
					iError += this.AddDependency(testObj, "DZHR", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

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

					// When AddEngineAverageDependencies yields no children, the existing parent
					// list is left untouched.
					if (childCalcs.Count > 0)
					{
						// remove the ea parent from this list
						this.Parents.Clear();

						// For each child, the loop clears its Children list and gives it this
						// calculation's property collections. It then links it with this
						// calculation as parent and child.
						for (int i = 0; i < childCalcs.Count; i++)
						{
							// remove the parents from this child calc
							childCalcs[i].Children.Clear();

							// assign the properties to the child weighted properties are
							// copied in the engine average class
							childCalcs[i].SpecificProperties = this.SpecificProperties;
							childCalcs[i].GlobalProperties = this.GlobalProperties;

							// attach this child calc to the list if its not already there
							CCalculation calc = calcList.FindAlias(childCalcs[i].Alias, childCalcs[i].InputSignals[0]);
							// FindAlias looks for an entry already in calcList with the same alias
							// and first input signal. A match is reused so calcList does not gain
							// a second copy; only an unmatched child is added.
							if (calc == null)
							{
								// add to the list
								calcList.Add(childCalcs[i]);

								// calc now refers to whichever instance is in calcList, so the
								// links below point at the listed one.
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
				// Any exception is written to display with its full text and counted as one error
				// instead of propagating.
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
		/// Sets up per-run state before the cycle loop. Calculate depends on the fields and Data
		/// assigned here.
		/// </summary>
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
					this.m_hr = this.Parents.Find("DZHR", testObj);
					// A missing parent is reported one indent deeper and processing is cancelled.
					// The method returns before the location or data size is set.
					if (this.m_hr == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "Dual Zone HR", iIndentLevel + 1);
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

					CCalculationProperty prop = this.SpecificProperties.Find("Location");

					if (prop == null)
					{
						display("*** ERROR *** Unable to find location property.", iIndentLevel + 1);
						iError++;
						
						this.CancelProcessing(display, iIndentLevel);
						return iError++;
					}

					// The Location text is parsed and scaled by 1/100, e.g. "50" gives 0.5. Text
					// that does not parse throws and is counted in the catch below.
					this.m_fLocation = Single.Parse(prop.Calculate());
					this.m_fLocation = this.m_fLocation / 100;

					// Data is sized with the DZHR parent as reference. The rows must exist before
					// Calculate writes element 0 of each cycle's row.
					this.SetDataSize(this.m_hr);
				}
				else
				{

					// set the data to be an array of 1
					if (this.Parents.Count > 0)
					{
						// EA gets one row per row of the first parent's Data, each holding a
						// single value. With no parents, Data is not allocated here.
						this.Data = new float[this.Parents[0].Data.Length][];
						for (int i = 0; i < this.Data.Length; i++)
						{
							this.Data[i] = new float[1];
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
				// The hr row changes with the cycle, but the angle axis always comes from the
				// first row of the tqca data.
				float[] hr = this.m_hr.Data[iCurrentCycle];
				float[] tqc = this.m_tqca.Data[0];

				// rCombEff starts at 100 and is passed by ref so GetCombustionEfficiency can
				// replace it. Its error count is added to this method's count.
				float rCAIgnition = this.GetCAIgnition(iCurrentCycle, testObject, this.m_tqca, display, iIndentLevel);
				float rCombEff = 100.0f;
				iError += this.GetCombustionEfficiency(iCurrentCycle, display, iIndentLevel, ref rCombEff);

				// Linear scan for the peak of the hr row, starting from element 0.
				float rCAValue = hr[0];
				for (int i = 1; i < hr.Length; i++)
				{
					if (hr[i] > rCAValue)
						rCAValue = hr[i];
				}

				// Evaluated left to right as ((location × peak) / efficiency) × 100. With location
				// 0.5 and peak 800, efficiency 100 gives a target of 400 and efficiency 80 gives
				// 500.
				float rAccumulatedHeat = (this.m_fLocation * rCAValue) / rCombEff * 100f;

				int ii;
				// Finds the first sample whose angle is at or past the ignition angle. The target
				// search starts there, so earlier samples are never chosen.
				for (ii = 0; ii < tqc.Length; ii++)
					if (tqc[ii] >= rCAIgnition)
						break;

				// Fallback result: if no later sample reaches the target, the angle at the
				// ignition index is kept.
				float rSOC = tqc[ii];

				// The first sample from the ignition index on where hr meets or exceeds the target
				// supplies the angle. Target 400 with hr 350, 390, 410 at angles 8, 9, 10 gives
				// 10.
				for (; ii < tqc.Length; ii++)
				{
					if (hr[ii] >= rAccumulatedHeat)
					{
						rSOC = tqc[ii];
						break;
					}
				}

				// Converts the angle to radians before storing: 10 × π / 180 ≈ 0.1745.
				this.Data[iCurrentCycle][0] = (float) (rSOC * Math.PI / 180);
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
		/// Clears the parent references cached by PreCalculate. Calculate dereferences them, so it
		/// needs another PreCalculate before it can run again.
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
				this.m_hr = null;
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
		/// Each group helper appends five entries in a fixed order: the main property, then its
		/// Signal, Value, RangeStart and RangeEnd properties.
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
		/// Air-fuel ratio group, the last of the eight measured-input groups called from the
		/// constructor.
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
