using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Wiring;

namespace QUATETRA.Filters
{
	/// <summary>
	/// Name, Description, XmlName, AddAttribute and GetAttribute are not declared in this class, so
	/// they come from CDefinition. The overridden WriteData and ReadData fill in this class's part
	/// of the XML node.
	/// </summary>
	public class CFilter : CDefinition
	{
		#region Constructor
		/// <summary>
		/// Creates an empty filter with its own calculation factory and an empty collection.
		/// ReadData can then be called on it directly, because ReadData needs both objects to be
		/// non-null.
		/// </summary>
		public CFilter()
		{
			// If either allocation throws, control jumps to the catch and the XmlName assignment
			// below is never reached.
			try
			{
				CalculationReferences = new CCalculations();
				Calculations = new CCalculationCollection();

				// Named-Value Properties
				XmlName = "CalcSet";

			}
			catch (Exception ex)
			{
				// The full exception text is shown in a modal error dialog and then swallowed. The
				// caller always gets a constructed object back, even if some fields are still
				// unset.
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The base part is copied through base(filter). The calculation list is rebuilt from
		/// filter.Calculations, with calculationReferences handed to the collection's copy
		/// constructor so it can resolve each calculation.
		/// </summary>
		public CFilter(CFilter filter, CCalculations calculationReferences) : base(filter)
		{
			try
			{
				// A null filter would already throw inside base(filter). That happens before this
				// try block, so the exception reaches the caller and is not shown here.
				Calculations = new CCalculationCollection(filter.Calculations, calculationReferences);

				// Named-Value Properties
				XmlName = "CalcSet";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds the default calculation set from the calculations named in
		/// config.CommonSettings.LogList, using calculationsComponent as the factory.
		/// </summary>
		public CFilter(CCASConfiguration config, CCalculations calculationsComponent)
		{
			try
			{
				Name = "Default";
				XmlName = "CalcSet";
				Description = "Default CalcSet created from configuration.";

				// Passing true is what creates the Calculations collection in this constructor.
				// Nothing here creates it beforehand, so passing false would leave the collection
				// null, and the first Exists call would throw.
				CreateFromLogList(config, config.CommonSettings.LogList, calculationsComponent, true);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
        #endregion Constructor

        /// <summary>
        /// Adds the calculations named in OnlineLogList to the current set without clearing it.
        /// Entries that match an existing calculation reuse it and only add missing input signals.
        /// Calculations must already be non-null, as any constructor leaves it when it completes
        /// normally. The call also replaces CalculationReferences with calculationsComponent.
        /// </summary>
        public void AppendOnlineCalcs(CCASConfiguration config, CCalculations calculationsComponent)
        {
            CreateFromLogList(config, config.CommonSettings.OnlineLogList, calculationsComponent, false);
        }

        /// <summary>
        /// Returns true only for an exact match with one of matlab1 to matlab32. Callers pass
        /// lowercased text, so a log name of Matlab3 matches, while matlab0, matlab33 and a bare
        /// matlab give false.
        /// </summary>
        private bool MatlabCalc(string strTemp)
        {
            if ("matlab1" != strTemp
                && "matlab2" != strTemp
                && "matlab3" != strTemp
                && "matlab4" != strTemp
                && "matlab5" != strTemp
                && "matlab6" != strTemp
                && "matlab7" != strTemp
                && "matlab8" != strTemp
                && "matlab9" != strTemp
                && "matlab10" != strTemp
                && "matlab11" != strTemp
                && "matlab12" != strTemp
                && "matlab13" != strTemp
                && "matlab14" != strTemp
                && "matlab15" != strTemp
                && "matlab16" != strTemp
                && "matlab17" != strTemp
                && "matlab18" != strTemp
                && "matlab19" != strTemp
                && "matlab20" != strTemp
                && "matlab21" != strTemp
                && "matlab22" != strTemp
                && "matlab23" != strTemp
                && "matlab24" != strTemp
                && "matlab25" != strTemp
                && "matlab26" != strTemp
                && "matlab27" != strTemp
                && "matlab28" != strTemp
                && "matlab29" != strTemp
                && "matlab30" != strTemp
                && "matlab31" != strTemp
                && "matlab32" != strTemp)
            {
                // False means no numbered entry matched, so CreateFromLogList keys the calculation
                // by its converted name instead of its alias.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only for msr1 to msr10 exactly. msr, msr0 and msr11 give false and are
        /// keyed by their converted name.
        /// </summary>
        private bool MsrCalc(string strTemp)
        {
            if ("msr1" != strTemp
                && "msr2" != strTemp
                && "msr3" != strTemp
                && "msr4" != strTemp
                && "msr5" != strTemp
                && "msr6" != strTemp
                && "msr7" != strTemp
                && "msr8" != strTemp
                && "msr9" != strTemp
                && "msr10" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers ca1 to ca7 only. caign, caeoc and casoc are not in this list, so repeated entries
        /// of those share one calculation.
        /// </summary>
        private bool CaCalc(string strTemp)
        {
            if ("ca1" != strTemp
                && "ca2" != strTemp
                && "ca3" != strTemp
                && "ca4" != strTemp
                && "ca5" != strTemp
                && "ca6" != strTemp
                && "ca7" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers dzca1 to dzca5. A true result counts as a burn family through SomeBurnCalc.
        /// </summary>
        private bool DzCaCalc(string strTemp)
        {
            if ("dzca1" != strTemp
                && "dzca2" != strTemp
                && "dzca3" != strTemp
                && "dzca4" != strTemp
                && "dzca5" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers dzburn1 to dzburn5. This list is matched separately from the plain burn list.
        /// </summary>
        private bool DzBurnCalc(string strTemp)
        {
            if ("dzburn1" != strTemp
                && "dzburn2" != strTemp
                && "dzburn3" != strTemp
                && "dzburn4" != strTemp
                && "dzburn5" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers hrca1 to hrca5. Its slots are indexed 0 to 4 later in SetProperties.
        /// </summary>
        private bool HrCaCalc(string strTemp)
        {
            if ("hrca1" != strTemp
                && "hrca2" != strTemp
                && "hrca3" != strTemp
                && "hrca4" != strTemp
                && "hrca5" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers hrburn1 to hrburn5. A name such as hrburn6 gives false here and falls through to
        /// the name-keyed path.
        /// </summary>
        private bool HrBurnCalc(string strTemp)
        {
            if ("hrburn1" != strTemp
                && "hrburn2" != strTemp
                && "hrburn3" != strTemp
                && "hrburn4" != strTemp
                && "hrburn5" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Combines the six burn-style families. Example: hrca3 is true through HrCaCalc, while
        /// burn7 is false in all six checks and is therefore keyed by its converted name.
        /// </summary>
        private bool SomeBurnCalc(string strTemp)
        {
            if (false == BurnCalc(strTemp)
                && false == CaCalc(strTemp)
                && false == HrBurnCalc(strTemp)
                && false == HrCaCalc(strTemp)
                && false == DzBurnCalc(strTemp)
                && false == DzCaCalc(strTemp))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers burn1 to burn6. Only these six names reach the burn cases of SetProperties'
        /// switch.
        /// </summary>
        private bool BurnCalc(string strTemp)
        {
            if ("burn1" != strTemp
                && "burn2" != strTemp
                && "burn3" != strTemp
                && "burn4" != strTemp
                && "burn5" != strTemp
                && "burn6" != strTemp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Matches the four main event names exactly. These names are excluded from the
        /// numbered-event routing.
        /// </summary>
        private bool EventMainCalc(string strName)
        {
            if ("escmain" != strName
                && "eecmain" != strName
                && "edcmain" != strName
                && "edtmain" != strName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts any name that starts with esc, eec, edc or edt, other than the four main names.
        /// Only the prefix is checked, so esc2 and escx both give true. The text after the prefix
        /// is parsed as a number later, in SetEventProperties.
        /// </summary>
        private bool EventNbrCalc(string strName)
        {
            // The main names share their prefixes with the numbered events, so they must be
            // rejected first. Without this check, escmain would be routed as a numbered event and
            // keyed by its alias.
            if (EventMainCalc(strName))
            {
                return false;
            }
            if (!strName.StartsWith("esc")
                && !strName.StartsWith("eec")
                && !strName.StartsWith("edc")
                && !strName.StartsWith("edt"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns log entries into calculations. For each entry it gets or creates a calculation,
        /// records the entry's signal as an input, and fills properties from config. A final pass
        /// swaps name-only inputs for wired test objects. With bCreateNewList true, Calculations is
        /// replaced by an empty collection first. With false, new calculations are appended to the
        /// existing set. A throw in any step, including setters without their own try, skips the
        /// remaining entries and the final pass after the dialog is shown.
        /// </summary>
        private void CreateFromLogList(CCASConfiguration config, CLogEntryCollection logList, 
            CCalculations calculationsComponent, bool bCreateNewList)
        {
		    try
		    {
			    // The factory is kept so that ReadData can create calculations later. In this
			    // method, the parameter itself is what AddCalculation receives.
			    CalculationReferences = calculationsComponent;

                if (bCreateNewList)
                {
			        Calculations = new CCalculationCollection();
                }

                // Assigned on every pass in both branches below. An unwired signal therefore gets
                // null and never inherits the previous entry's test object.
                CTestObject TestObject;

				// Loop through the log entries
				//
				for (int ii = 0; ii < logList.Count; ii++)
				{
					CLogEntry logEntry = logList[ii];
					CCalculation calc;
                    string strName = "";
                    string strCalcName = "";
                    // Parameter entries carry the calculation name in Parameter, not in Name. Reading
                    // Name for them would look up the trace text as if it were a calculation.
                    if (LogTypes.Parameter == logEntry.Type)
                    {
                        strName = logEntry.Parameter;
                    }
                    else
                    {
                        strName = logEntry.Name;
                    }
                    // The lowercase copy is used only for family matching. The original strName
                    // still goes to GetFullAlias, ConvertName and SetProperties, and SetProperties
                    // lowercases it again for its own switch.
                    string strTemp = strName.ToLower();
                    // These families come in numbered copies (burn1..burn6, msr1..msr10,
                    // matlab1..matlab32, esc2 and the like) built from one calculation type. They
                    // are keyed by their full alias so that each number gets its own calculation.
                    // All other names are keyed by the converted calculation name, so repeated log
                    // entries share one calculation.
                    if (SomeBurnCalc(strTemp) || MsrCalc(strTemp) || MatlabCalc(strTemp) || EventNbrCalc(strTemp))
                    {
                        // Example: an entry named burn2 takes this path. Its full alias from
                        // config is the lookup key, and ConvertName supplies the name the factory
                        // creates the calculation from.
                        string strFullAlias = config.GetFullAlias(strName);
                        strCalcName = config.ConvertName(strName);
                        calc = AddCalculation(strCalcName, strFullAlias, logEntry.Signal, calculationsComponent);
                    }
                    else
                    {
                        strCalcName = config.ConvertName(strName);

					    // The raw logEntry.Signal becomes the input's name, not the
					    // wiring-resolved name. A null result means the factory could not create
					    // the converted name; the entry is then skipped and no properties are set.
					    calc = AddCalculation(strCalcName, logEntry.Signal, calculationsComponent);
                    }

					// If the calculation was added or already existed, set its properties
					//
                    if (calc != null)
                    {
                        // strSignal starts as the logged alias. When the wire carries a test
                        // object, strSignal becomes that object's name.
                        // SetPeakAndRiseRateProperties uses this name to build keys such as
                        // "<name> Start Angle Type".
                        string strSignal = logEntry.Signal;
                        // When FindAlias returns null, the signal name stays as logged and
                        // TestObject becomes null. The event setters then skip thresholds, while
                        // the pilot, main and post setters throw on the null and show the dialog.
                        CWire wire = config.Wiring.Wires.FindAlias(strSignal);
                        if (wire != null)
                        {
                            if (wire.TestObject != null)
                            {
                                strSignal = wire.TestObject.Name;
                            }
                            // The wire's test object is copied even when it is null, so the
                            // setters see exactly what the wiring holds.
                            TestObject = wire.TestObject;
                        }
                        else
                        {
                            TestObject = null;
                        }

                        // SetProperties receives the original-case name. Its own lowercasing and
                        // the event-number parsing in SetEventProperties both start from the text
                        // as logged.
                        SetProperties(strName, strSignal, calc, TestObject, config);
                    }
				}

                // This pass covers every calculation, including ones that already existed before
                // an append. Each input whose name matches a wire alias is replaced with that
                // wire's test object. Inputs whose names match no alias stay as they are.
                for (int kk = 0; kk < Calculations.Count; kk++)
                {
                    for (int mm = 0; mm < Calculations[kk].InputSignals.Count; mm++)
                    {
                        CTestObject input = Calculations[kk].InputSignals[mm];
                        CWire wire = config.Wiring.Wires.FindAlias(input.Name);
                        if (wire != null)
                        {
                            // Replacing by index keeps the input order that AddCalculation built.
                            Calculations[kk].InputSignals[mm] = wire.TestObject;
                        }
                    }
                }
			}
			catch (Exception ex)
			{
				// Reached by any throw in the loop or in the replacement pass. Calculations added
				// before the throw stay in the collection, and later entries are not processed.
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }

        /// <summary>
        /// Builds the default set from OnlineLogList instead of LogList, always with a new
        /// collection. The bool parameter only selects this overload.
        /// </summary>
        public CFilter(CCASConfiguration config, CCalculations calculationsComponent, bool bCreateOnline)
        {
            try
            {
                Name = "Default";
                XmlName = "CalcSet";
                Description = "Default CalcSet created from configuration.";

                // True creates the collection here as well, exactly as in the LogList constructor.
                CreateFromLogList(config, config.CommonSettings.OnlineLogList, calculationsComponent, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Finds the calculation named strCalc in Calculations, or asks the factory to create it
		/// and adds it. It then makes sure strSignal appears once among the calculation's inputs.
		/// If the factory returns null, nothing is added and null is returned. Example: two entries
		/// that convert to the same name on signal S1 leave one calculation with one input; a third
		/// entry on S2 adds a second input.
		/// </summary>
		private CCalculation AddCalculation(string strCalc, string strSignal, CCalculations calculations)
		{
			CCalculation calc;

			// Lookup is by calculation name, so entries that convert to the same name share one
			// calculation.
			if (Calculations.Exists(strCalc))
			{
				calc = Calculations.Find(strCalc);
			}
			else
			{
				calc = calculations.Create(strCalc);
				if (calc == null)
				{
					return null;
				}
				Calculations.Add(calc);
			}

			if (calc == null)
				return null;

			// Inputs are matched by name, so a duplicate log entry for the same signal adds
			// nothing. The new input holds only its name until CreateFromLogList's last pass
			// replaces it with the wired test object.
			if (!calc.InputSignals.Exists(strSignal))
			{
				CTestObject tstObject = new CTestObject();
				tstObject.Name = strSignal;
				calc.InputSignals.Add(tstObject);
			}

			return calc;
		}

		/// <summary>
		/// Works like the name-keyed overload, except that an existing calculation is looked up by
		/// strAlias while a new one is still created from strCalc. CreateFromLogList uses it for
		/// the numbered families. The null return and the input rule are the same.
		/// </summary>
		private CCalculation AddCalculation(string strCalc, string strAlias, string strSignal, CCalculations calculations)
		{
			CCalculation calc;

			// Lookup is by the full alias rather than the converted name. The alias is what the
			// numbered-family path in CreateFromLogList relies on.
			if (Calculations.AliasExists(strAlias))
			{
				calc = Calculations.FindAlias(strAlias);
			}
			else
			{
				calc = calculations.Create(strCalc);
				if (calc == null)
				{
					return null;
				}
				Calculations.Add(calc);
			}

			if (calc == null)
				return null;

			if (!calc.InputSignals.Exists(strSignal))
			{
				CTestObject tstObject = new CTestObject();
				tstObject.Name = strSignal;
				calc.InputSignals.Add(tstObject);
			}

			return calc;
		}

        /// <summary>
        /// Handles event-family entries. The branch is chosen by the created calculation's Name and
        /// its uppercase prefix (EDC, EDT, EEC or ESC), not by strName. A calculation named exactly
        /// with the Main suffix gets no changes. For other calculations, strName after its first
        /// three characters is parsed as the event number. The test object's type then picks the
        /// injector, ignition-coil or generic threshold setter. A null test object, or any other
        /// type, gets only the event number.
        /// </summary>
        private void SetEventProperties(string strName, string strSignal, CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            string strTmp = calc.Name;
            // If calc.Name starts with none of the four uppercase prefixes, no branch runs and the
            // calculation keeps its properties.
            if (strTmp.StartsWith("EDC"))
            {
                if ("EDCMain" == strTmp)
                {
                }
                else
                {
                    // strName arrives lowercased from SetProperties, so edc3 yields 3. A
                    // non-numeric remainder such as edcx makes int.Parse throw. This method and
                    // SetProperties have no try block, so the throw reaches CreateFromLogList's
                    // handler and ends the remaining entries.
                    SetEventProperties(int.Parse(strName.Substring(3)), calc, config);
                    if (testObject == null)
                    {
                    }
                    else if (testObject.Type == TestObjectTypes.Injector)
                    {
                        SetInjSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.IgnitionCoil)
                    {
                        // The ignition-coil setter casts the test object to CCylinder. If the
                        // wired object is not a cylinder, the cast throws and only that setter's
                        // dialog appears.
                        SetIgnSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.Generic)
                    {
                        SetGenericSignalCommonProperties(calc, testObject, config);
                    }
                }
            }
            else if (strTmp.StartsWith("EDT"))
            {
                if ("EDTMain" == strTmp)
                {
                }
                else
                {
                    // Same steps as the EDC branch; only the excluded EDTMain name differs.
                    SetEventProperties(int.Parse(strName.Substring(3)), calc, config);
                    if (testObject == null)
                    {
                    }
                    else if (testObject.Type == TestObjectTypes.Injector)
                    {
                        SetInjSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.IgnitionCoil)
                    {
                        SetIgnSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.Generic)
                    {
                        SetGenericSignalCommonProperties(calc, testObject, config);
                    }
                }
            }
            else if (strTmp.StartsWith("EEC"))
            {
                if ("EECMain" == strTmp)
                {
                }
                else
                {
                    // Same steps as the EDC branch; only the excluded EECMain name differs.
                    SetEventProperties(int.Parse(strName.Substring(3)), calc, config);
                    if (testObject == null)
                    {
                    }
                    else if (testObject.Type == TestObjectTypes.Injector)
                    {
                        SetInjSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.IgnitionCoil)
                    {
                        SetIgnSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.Generic)
                    {
                        SetGenericSignalCommonProperties(calc, testObject, config);
                    }
                }
            }
            else if (strTmp.StartsWith("ESC"))
            {
                if ("ESCMain" == strTmp)
                {
                }
                else
                {
                    // Same steps as the EDC branch; only the excluded ESCMain name differs.
                    SetEventProperties(int.Parse(strName.Substring(3)), calc, config);
                    if (testObject == null)
                    {
                    }
                    else if (testObject.Type == TestObjectTypes.Injector)
                    {
                        SetInjSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.IgnitionCoil)
                    {
                        SetIgnSignalCommonProperties(calc, testObject, config);
                    }
                    else if (testObject.Type == TestObjectTypes.Generic)
                    {
                        SetGenericSignalCommonProperties(calc, testObject, config);
                    }
                }
            }
        }

        /// <summary>
        /// Routes one log entry's name to the setters that fill its calculation. The event prefixes
        /// are tested before the switch. Every name starting with edc, edt, eec or esc, main or
        /// numbered, goes to SetEventProperties and never reaches the switch. Switch cases are
        /// exact lowercase strings. Anything unlisted, such as a misspelled or unknown name, leaves
        /// the calculation's properties untouched. This method has no try block, so setters without
        /// their own try pass their throws up to CreateFromLogList.
        /// </summary>
        private void SetProperties(string strName, string strSignal, CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            // Read once per entry; only the burn5 case uses it.
            bool bIs52OrGreater = config.Is52OrGreater();

            string strTmp = strName.ToLower();
            if (strTmp.StartsWith("edc")
                || strTmp.StartsWith("edt")
                || strTmp.StartsWith("eec")
                || strTmp.StartsWith("esc"))
            {
                SetEventProperties(strTmp, strSignal, calc, testObject, config);
            }
            else
            {
                // Each calculation has its own unique properties
                // These properties need to be locally set in the filter
                // This requires mapping the calculation name to unique property sets
                //
                switch (strTmp)
                {
                    case "aeap":
                        SetAEAPProperties(calc, config);
                        break;
                    // Both spellings reach the same setter. Its averaging window comes from the
                    // MSR common attributes, not from a separate average group.
                    case "avg":
                    case "average":
                        SetAverageProperties(calc, config);
                        break;
                    // bcog reads its start and end from the burn attributes' centre-of-gravity
                    // values.
                    case "bcog":
                        SetBCOGProperties(calc, config);
                        break;

                    // Burn cases pass a zero-based slot into the burn start and end arrays: burn1
                    // to burn4 use slots 0 to 3.
                    case "burn1":
                        SetBurnProperties(0, calc, config);
                        break;
                    case "burn2":
                        SetBurnProperties(1, calc, config);
                        break;
                    case "burn3":
                        SetBurnProperties(2, calc, config);
                        break;
                    case "burn4":
                        SetBurnProperties(3, calc, config);
                        break;
                    // When config.Is52OrGreater() is true, burn5 uses slot 5 and burn6 uses slot
                    // 4, so they read different slots. Otherwise both use slot 4 and get the same
                    // start and end.
                    case "burn5":
                        if (bIs52OrGreater)
                        {
                            SetBurnProperties(5, calc, config);
                        }
                        else
                        {
                            SetBurnProperties(4, calc, config);
                        }
                        break;
                    case "burn6":
                        SetBurnProperties(4, calc, config);
                        break;

                    // ca1 to ca5 pass their own number, ca6 passes 0 and ca7 passes 6. Together
                    // the seven names cover slots 0 to 6 of CAOfPercentageValues, but not in name
                    // order.
                    case "ca1":
                        SetCAProperties(1, calc, config);
                        break;
                    case "ca2":
                        SetCAProperties(2, calc, config);
                        break;
                    case "ca3":
                        SetCAProperties(3, calc, config);
                        break;
                    case "ca4":
                        SetCAProperties(4, calc, config);
                        break;
                    case "ca5":
                        SetCAProperties(5, calc, config);
                        break;
                    case "ca6":
                        SetCAProperties(0, calc, config);
                        break;
                    case "ca7":
                        SetCAProperties(6, calc, config);
                        break;
                    case "caeoc":
                        SetCAEOCProperties(calc, config);
                        break;
                    case "caign":
                        SetCAIGNProperties(calc, config);
                        break;
                    // casoc writes its own search settings first, then the shared ignition and
                    // polytropic groups.
                    case "casoc":
                        SetCASOCProperties(calc, config);
                        SetIgnitionProperties(calc, config);
                        SetPolytropicProperties(calc, config);
                        break;

                    case "dilpar":
                        SetDilParProperties(calc, config);
                        break;

                    // energy, mbf, rohr, volhr and volrohr get only the per-cylinder polytropic
                    // settings.
                    case "energy":
                        SetPolytropicProperties(calc, config);
                        break;

                    // Cases that call only SetEngineAverageProperties get just the twelve Include
                    // Cylinder flags.
                    case "esmode":
                        SetEngineAverageProperties(calc, config);
                        break;

                    case "hr":
                        SetHRProperties(calc, config);
                        break;
                    // The hrburn, hrca, dzburn and dzca families use slots 0 to 4 for the suffixes
                    // 1 to 5, unlike the ca family's mapping.
                    case "hrburn1":
                        SetHRBURNProperties(0, calc, config);
                        break;
                    case "hrburn2":
                        SetHRBURNProperties(1, calc, config);
                        break;
                    case "hrburn3":
                        SetHRBURNProperties(2, calc, config);
                        break;
                    case "hrburn4":
                        SetHRBURNProperties(3, calc, config);
                        break;
                    case "hrburn5":
                        SetHRBURNProperties(4, calc, config);
                        break;
                    case "hrca1":
                        SetHRCAProperties(0, calc, config);
                        break;
                    case "hrca2":
                        SetHRCAProperties(1, calc, config);
                        break;
                    case "hrca3":
                        SetHRCAProperties(2, calc, config);
                        break;
                    case "hrca4":
                        SetHRCAProperties(3, calc, config);
                        break;
                    case "hrca5":
                        SetHRCAProperties(4, calc, config);
                        break;

                    // dzburn and dzca read the same heat-release arrays as hrburn and hrca. They
                    // then write dual-zone settings instead of the ignition, polytropic and
                    // efficiency groups.
                    case "dzburn1":
                        SetDZBURNProperties(0, calc, config);
                        break;
                    case "dzburn2":
                        SetDZBURNProperties(1, calc, config);
                        break;
                    case "dzburn3":
                        SetDZBURNProperties(2, calc, config);
                        break;
                    case "dzburn4":
                        SetDZBURNProperties(3, calc, config);
                        break;
                    case "dzburn5":
                        SetDZBURNProperties(4, calc, config);
                        break;
                    case "dzca1":
                        SetDZCAProperties(0, calc, config);
                        break;
                    case "dzca2":
                        SetDZCAProperties(1, calc, config);
                        break;
                    case "dzca3":
                        SetDZCAProperties(2, calc, config);
                        break;
                    case "dzca4":
                        SetDZCAProperties(3, calc, config);
                        break;
                    case "dzca5":
                        SetDZCAProperties(4, calc, config);
                        break;
                    // dzdq and dzhr share the dual-zone setter. It writes fuel and intake/exhaust
                    // values but no start, end or location.
                    case "dzdq":
                    case "dzhr":
                        SetDzHrProperties(calc, config);
                        break;

                    case "hrtot":
                        SetHRTOTProperties(calc, config);
                        break;

                    case "imep_pl":
                        SetEngineAverageProperties(calc, config);
                        break;


                    // cnl and cnltrace write the noise settings and then the FFT window. fft alone
                    // writes only the window.
                    case "cnl":
                    case "cnltrace":
                        SetCNLProperties(calc, config);
                        SetFftProperties(calc, config);
                        break;
                    case "fft":
                        SetFftProperties(calc, config);
                        break;


                    // Each knock case accepts a compact name and a spaced alias. After the knock
                    // window settings, every one of them also writes the Include Cylinder flags.
                    case "knockamplitude":
                    case "knock amplitude":
                        SetKnockProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockfreq":
                    case "knock frequency":
                        SetKnockFreqProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockint":
                    case "knock intensity":
                        SetKnockProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockintsquared":
                    case "knock int-squared":
                        SetKnockProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockmeter":
                    case "knock meter":
                        SetKnockMeterProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockpeak":
                    case "knock pk-pk":
                        SetKnockProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "knockwdw":
                    case "knockwindow":
                        SetKnockProperties(calc, config);
                        SetEngineAverageProperties(calc, config);
                        break;

                    // The FFT-based knock names write the knock window, the overall FFT threshold
                    // and three bin ranges, but no Include Cylinder flags.
                    case "knockenergy":
                    case "knockenergybin1":
                    case "knockenergybin2":
                    case "knockenergybin3":
                    case "knockindicator":
                    case "knockindicatorbin1":
                    case "knockindicatorbin2":
                    case "knockindicatorbin3":
                        SetFFTKnockProperties(calc, config);
                        break;

                    case "lmrohr":
                        SetLMRoHRProperties(calc, config);
                        break;
                    case "mbf":
                        SetPolytropicProperties(calc, config);
                        break;
                    // minpeak, and later maxrise, peak and their variants, pass strSignal. That is
                    // the wired test object's name when wiring found one, so their property keys
                    // follow that name.
                    case "minpeak":
                        SetPeakAndRiseRateProperties(calc, strSignal, config);
                        SetEngineAverageProperties(calc, config);
                        break;

                    case "mrohr":
                        SetMRoHRProperties(calc, config);
                        break;

                    // msr1 to msr10 map to Angles slots 0 to 9.
                    case "msr1":
                        SetMSRProperties(0, calc, config);
                        break;
                    case "msr2":
                        SetMSRProperties(1, calc, config);
                        break;
                    case "msr3":
                        SetMSRProperties(2, calc, config);
                        break;
                    case "msr4":
                        SetMSRProperties(3, calc, config);
                        break;
                    case "msr5":
                        SetMSRProperties(4, calc, config);
                        break;
                    case "msr6":
                        SetMSRProperties(5, calc, config);
                        break;
                    case "msr7":
                        SetMSRProperties(6, calc, config);
                        break;
                    case "msr8":
                        SetMSRProperties(7, calc, config);
                        break;
                    case "msr9":
                        SetMSRProperties(8, calc, config);
                        break;
                    case "msr10":
                        SetMSRProperties(9, calc, config);
                        break;

                    // Both igpp spellings write only the ignition type and value.
                    case "igpp":
                    case "igpp delay":
                        SetIGPPProperties(calc, config);
                        break;

                    case "imep":
                        SetEngineAverageProperties(calc, config);
                        break;
                    case "imbal":
                        SetEngineAverageProperties(calc, config);
                        break;

                    // The rise and peak cases call the same three setters. When the peak setter
                    // runs in ignition mode, SetIgnitionProperties runs twice and writes the same
                    // values again.
                    case "maxrise":
                    case "max rise":
                        SetPeakAndRiseRateProperties(calc, strSignal, config);
                        SetEngineAverageProperties(calc, config);
                        SetIgnitionProperties(calc, config);
                        break;

                    case "maxriseloc":
                    case "max rise loc":
                        SetPeakAndRiseRateProperties(calc, strSignal, config);
                        SetEngineAverageProperties(calc, config);
                        SetIgnitionProperties(calc, config);
                        break;


                    case "nmep":
                        SetEngineAverageProperties(calc, config);
                        break;

                    // The pct and tot variants share the low thresholds. Only the calculation each
                    // name reaches differs.
                    case "pctlow":
                    case "imeppctlow":
                        SetLowProperties(calc, config);
                        break;

                    case "totlow":
                    case "imeptotlow":
                        SetLowProperties(calc, config);
                        break;

                    case "peak":
                        SetPeakAndRiseRateProperties(calc, strSignal, config);
                        SetEngineAverageProperties(calc, config);
                        SetIgnitionProperties(calc, config);
                        break;
                    case "peakloc":
                    case "peak loc":
                        SetPeakAndRiseRateProperties(calc, strSignal, config);
                        SetEngineAverageProperties(calc, config);
                        SetIgnitionProperties(calc, config);
                        break;

                    case "pign":
                        SetPIGNProperties(calc, config);
                        break;

                    case "pmep":
                        SetEngineAverageProperties(calc, config);
                        break;

                    case "polyc":
                        SetPOLYCProperties(calc, config);
                        break;
                    case "polye":
                        SetPOLYEProperties(calc, config);
                        break;

                    // Both misfire pairs write the same single threshold.
                    case "pctmisfires":
                    case "imeppctmis":
                        SetMisfireProperties(calc, config);
                        break;

                    case "totmisfires":
                    case "imeptotmis":
                        SetMisfireProperties(calc, config);
                        break;

                    // raswi and raswideriv get the ignition, polytropic and efficiency groups in
                    // the same order.
                    case "raswi":
                        SetIgnitionProperties(calc, config);
                        SetPolytropicProperties(calc, config);
                        SetCombustionEfficiencyProperties(calc, config);
                        break;
                    case "raswideriv":
                        SetIgnitionProperties(calc, config);
                        SetPolytropicProperties(calc, config);
                        SetCombustionEfficiencyProperties(calc, config);
                        break;

                    case "rohr":
                        SetPolytropicProperties(calc, config);
                        break;

					// sac and sat write threshold, range and level for every manifold and generic
					// signal. The sdc, sdt, sec and ssc group writes only each object's SSC
					// threshold.
					case "sac":
					case "sat":
                        SetSignalActiveProperties(calc, config);
                        break;
					case "sdc":
					case "sdt":
					case "sec":
					case "ssc":
						SetSignalStartProperties(calc, config);
						break;

                    case "volhr":
						SetPolytropicProperties(calc, config);
                        break;

                    case "volrohr":
						SetPolytropicProperties(calc, config);
                        break;

                    // Matlab
                    case "matlab1":
                        // The matlab names pass their own suffix, 1 to 32, unlike the zero-based
                        // burn and msr slots. The number is written as the calculation number and
                        // is not used as an array index.
                        SetMatlabProperties(1, calc, config);
                        break;
                    case "matlab2":
                        SetMatlabProperties(2, calc, config);
                        break;
                    case "matlab3":
                        SetMatlabProperties(3, calc, config);
                        break;
                    case "matlab4":
                        SetMatlabProperties(4, calc, config);
                        break;
                    case "matlab5":
                        SetMatlabProperties(5, calc, config);
                        break;
                    case "matlab6":
                        SetMatlabProperties(6, calc, config);
                        break;
                    case "matlab7":
                        SetMatlabProperties(7, calc, config);
                        break;
                    case "matlab8":
                        SetMatlabProperties(8, calc, config);
                        break;
                    case "matlab9":
                        SetMatlabProperties(9, calc, config);
                        break;
                    case "matlab10":
                        SetMatlabProperties(10, calc, config);
                        break;
                    case "matlab11":
                        SetMatlabProperties(11, calc, config);
                        break;
                    case "matlab12":
                        SetMatlabProperties(12, calc, config);
                        break;
                    case "matlab13":
                        SetMatlabProperties(13, calc, config);
                        break;
                    case "matlab14":
                        SetMatlabProperties(14, calc, config);
                        break;
                    case "matlab15":
                        SetMatlabProperties(15, calc, config);
                        break;
                    case "matlab16":
                        SetMatlabProperties(16, calc, config);
                        break;
                    case "matlab17":
                        SetMatlabProperties(17, calc, config);
                        break;
                    case "matlab18":
                        SetMatlabProperties(18, calc, config);
                        break;
                    case "matlab19":
                        SetMatlabProperties(19, calc, config);
                        break;
                    case "matlab20":
                        SetMatlabProperties(20, calc, config);
                        break;
                    case "matlab21":
                        SetMatlabProperties(21, calc, config);
                        break;
                    case "matlab22":
                        SetMatlabProperties(22, calc, config);
                        break;
                    case "matlab23":
                        SetMatlabProperties(23, calc, config);
                        break;
                    case "matlab24":
                        SetMatlabProperties(24, calc, config);
                        break;
                    case "matlab25":
                        SetMatlabProperties(25, calc, config);
                        break;
                    case "matlab26":
                        SetMatlabProperties(26, calc, config);
                        break;
                    case "matlab27":
                        SetMatlabProperties(27, calc, config);
                        break;
                    case "matlab28":
                        SetMatlabProperties(28, calc, config);
                        break;
                    case "matlab29":
                        SetMatlabProperties(29, calc, config);
                        break;
                    case "matlab30":
                        SetMatlabProperties(30, calc, config);
                        break;
                    case "matlab31":
                        SetMatlabProperties(31, calc, config);
                        break;
                    case "matlab32":
                        SetMatlabProperties(32, calc, config);
                        break;

                    // Five groups map numbered and named variants to one window each:
                    // crssc1/crsec1/crsac1/crsat1 and the pilot1 names to pilot 1, the 2 names and
                    // pilot2 to pilot 2, the 3 names and the main names to main, and the 4 and 5
                    // names to post1 and post2. These setters read testObject.Type first, so an
                    // unwired signal throws there and is shown by that setter's catch.
                    case "crssc1":
                    case "crsec1":
                    case "crsac1":
                    case "crsat1":
                    case "sscpilot1":
                    case "secpilot1":
                    case "sacpilot1":
                    case "satpilot1":
                        SetSignalPilot1Properties(calc, testObject, config);
                        break;
                    case "crssc2":
                    case "crsec2":
                    case "crsac2":
                    case "crsat2":
                    case "sscpilot2":
                    case "secpilot2":
                    case "sacpilot2":
                    case "satpilot2":
                        SetSignalPilot2Properties(calc, testObject, config);
                        break;
                    case "crssc3":
                    case "crsec3":
                    case "crsac3":
                    case "crsat3":
                    case "sscmain":
                    case "secmain":
                    case "sacmain":
                    case "satmain":
                        SetSignalMainProperties(calc, testObject, config);
                        break;
                    case "crssc4":
                    case "crsec4":
                    case "crsac4":
                    case "crsat4":
                    case "sscpost1":
                    case "secpost1":
                    case "sacpost1":
                    case "satpost1":
                        SetSignalPost1Properties(calc, testObject, config);
                        break;
                    case "crssc5":
                    case "crsec5":
                    case "crsac5":
                    case "crsat5":
                    case "sscpost2":
                    case "secpost2":
                    case "sacpost2":
                    case "satpost2":
                        SetSignalPost2Properties(calc, testObject, config);
                        break;
                }
            }
        }

		#region Properties
		/// <summary>
		/// The calculation factory. CreateFromLogList assigns it, and ReadData calls its Create to
		/// instantiate each saved calculation by name.
		/// </summary>
		public CCalculations CalculationReferences
		{
			get { return m_calculations; }
			set { m_calculations = value; }
		}
		/// <summary>
		/// Null until a constructor or CreateFromLogList assigns it.
		/// </summary>
		private CCalculations m_calculations = null;

		/// <summary>
		/// The calculations this filter owns. CreateFromLogList's last pass, WriteData and both
		/// reports walk it by index, and ReadData appends to it.
		/// </summary>
		public CCalculationCollection Calculations
		{
			get { return m_calculationCollection; }
			set { m_calculationCollection = value; }
		}
		/// <summary>
		/// Null until a constructor or CreateFromLogList creates it. Methods that use it do not
		/// check for null, and their catch blocks handle the resulting exception.
		/// </summary>
		private CCalculationCollection m_calculationCollection = null;
		#endregion Properties

		#region Methods
		/// <summary>
		/// Writes Name and Description as attributes, then a GlobalProperties element, then each
		/// calculation through its own Write into the same node. A failed calculation write makes
		/// the result false, but later calculations are still written. An exception shows the
		/// dialog and also returns false.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bRetVal = true;

			try
			{
				AddAttribute(doc, node, "Name", Name);
				AddAttribute(doc, node, "Description", Description);

				// Refreshed before writing so the saved global list matches the current
				// calculations. ReadData refreshes again after loading.
				Calculations.RefreshGlobalProperties();

				XmlNode xmlGlobalPropertiesList = doc.CreateElement("GlobalProperties");
				for (int ii = 0; ii < Calculations.GlobalProperties.Count; ii++)
					Calculations.GlobalProperties[ii].Write(doc, xmlGlobalPropertiesList);
				// Appended before the calculation children, so the global list comes first in the
				// saved node.
				node.AppendChild(xmlGlobalPropertiesList);

				// The loop does not stop on the first failure; bRetVal only records that one
				// occurred.
				for (int ii = 0; ii < Calculations.Count; ii++)
					if (!Calculations[ii].Write(doc, node))
						bRetVal = false;

			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Loads Name, Description, calculations and the shared global property list from node.
		/// Calculation elements are created by name through CalculationReferences and appended
		/// without clearing Calculations, so reading into a non-empty filter adds to what it
		/// already holds. Child elements with any other name are ignored.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bRetVal = true;

			try
			{
				Name = GetAttribute(node, "Name", "");
				// An empty or missing Name marks the read as failed, but reading continues. The
				// caller gets the loaded data together with a false result.
				if (Name == "")
					bRetVal = false;
				Description = GetAttribute(node, "Description", "");

				for (int ii = 0; ii < node.ChildNodes.Count; ii++)
				{
					if (node.ChildNodes[ii].Name == "Calculation")
					{
						string strCalcName = GetAttribute(node.ChildNodes[ii], "Name", "");
						// A null from Create, or a false from Read, drops that element without
						// changing the result flag.
						CCalculation calc = CalculationReferences.Create(strCalcName);
						if (calc != null && calc.Read(node.ChildNodes[ii]))
							Calculations.Add(calc);
					}
					else if (node.ChildNodes[ii].Name == "GlobalProperties")
					{
						// Cleared before loading, so a second GlobalProperties element replaces
						// the first instead of adding to it.
						Calculations.GlobalProperties.Clear();

						for (int jj = 0; jj < node.ChildNodes[ii].ChildNodes.Count; jj++)
						{
							CCalculationProperty globalProperty = new CCalculationProperty();
							// Entries whose Read returns false are skipped, and the remaining
							// entries are still loaded.
							if (globalProperty.Read(node.ChildNodes[ii].ChildNodes[jj]))
								Calculations.GlobalProperties.Add(globalProperty);
						}
					}
				}

				// Runs after every child is read, so the GlobalProperties element may come before
				// or after the Calculation elements.
				Calculations.RefreshGlobalProperties();
			}

			catch (Exception ex)
			{
				// Whatever was added before the throw stays in Calculations, and the method
				// reports false.
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Builds a plain report: a Name line, a Description line, a blank line, then each
		/// calculation's own report string followed by a newline. The normal return is inside the
		/// try. The final return is reached only after an exception, and it returns the text built
		/// so far.
		/// </summary>
		public string ToFilterReportString()
		{
			string strReport = "";

			try
			{
				strReport += "Name:        " + Name + "\n";
				strReport += "Description: " + Description + "\n";
				strReport += "\n";

				for (int ii = 0; ii < Calculations.Count; ii++)
					strReport += Calculations[ii].ToFilterReportString() + "\n";

				return strReport;
			}

			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return strReport;
		}

		/// <summary>
		/// Width in characters of the banner's '=' rules, and the span the title is centred in.
		/// </summary>
		private const int MAX_REPORT_WIDTH = 80;
		private const string REPORT_TITLE = "CalcSet Report";

		/// <summary>
		/// Static report for one filter: an optional banner, Name and Description lines, a 60-dash
		/// rule, then each calculation's GenerateReport text appended unchanged, so each
		/// calculation supplies its own line endings. After an exception the dialog is shown and
		/// the text built so far is returned.
		/// </summary>
		public static string GenerateReport(CFilter filter, bool bIncludeHeader)
		{
            System.Text.StringBuilder sbRet = new System.Text.StringBuilder();

			try
			{
				if (bIncludeHeader)
				{
					sbRet.Append(string.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
					// Centres the 14-character title by left-padding it to (80 + 14) / 2 = 47
					// characters, which gives 33 leading spaces. Integer division drops any half
					// space when the sum is odd.
					sbRet.Append(string.Format("{0}\n", REPORT_TITLE.PadLeft((MAX_REPORT_WIDTH + REPORT_TITLE.Length) / 2, ' ')));
					sbRet.Append(string.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
					sbRet.Append("\n");
				}

				sbRet.Append(string.Format("Name:       {0}\n", filter.Name));
				sbRet.Append(string.Format("Descrption: {0}\n", filter.Description));
				// The divider is 60 dashes, narrower than the 80-character banner.
				sbRet.Append("".PadLeft(60, '-'));
				sbRet.Append("\n");

				for (int ii = 0; ii < filter.Calculations.Count; ii++)
				{
					sbRet.Append(filter.Calculations[ii].GenerateReport());
				}
			}

			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return sbRet.ToString();
		}
		#endregion Methods

        /// <summary>
        /// Writes threshold settings for a generic signal. Each key is the test object's name
        /// followed by the setting, for example "&lt;name&gt; Polarity". The unit type is always
        /// VOLTAGE. testObject must be a CGenericTestObject; otherwise the cast throws and only the
        /// dialog results. Each property is optional, and names the calculation lacks are skipped.
        /// </summary>
        private static void SetGenericSignalCommonProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CGenericTestObject signal = (CGenericTestObject)testObject;
                CCalculationProperty prop;

                // The unit-type key is read from a new instance of its property class, so the
                // lookup follows whatever Name that class reports.
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CGenericThresholdUnitTypeProperty().Name);
                if (prop != null)
                    prop.Value = "VOLTAGE";

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Level", testObject.Name));
                // ActiveHigh maps to the lowercase words high and low.
                if (prop != null)
                    prop.Value = signal.ActiveHigh ? "high" : "low";

                prop = calc.GlobalProperties.Find(string.Format("{0} Polarity", testObject.Name));
                if (prop != null)
                    prop.Value = signal.InputType.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = signal.LowToHighThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = signal.HighToLowThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Start", testObject.Name));
                if (prop != null)
                    prop.Value = signal.ActiveStartThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Detection", testObject.Name));
                if (prop != null)
                    prop.Value = signal.ActiveDetectionThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Inactive Detection", testObject.Name));
                if (prop != null)
                    prop.Value = signal.InactiveDetectionThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = signal.InactiveThreshold.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same key pattern and settings as the generic setter, with two differences: the unit type
        /// comes from the injector common attributes, and polarity comes from InjectorType.
        /// testObject must be a CInjector, or the cast throws before any property is written.
        /// </summary>
        private static void SetInjSignalCommonProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CInjector injector = (CInjector)testObject;
                CCalculationProperty prop;

                // The unit type is shared by all injectors, so it comes from the common attributes
                // rather than from this injector.
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionThresholdUnitTypeProperty().Name);
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.ThresholdMethod.ToString();
                    // The configured threshold method is stored by its enum name, except
                    // Volts, which the calculation expects as "VOLTAGE".
                    if (prop.Value == ThresholdMethods.Volts.ToString())
                    {
                        prop.Value = "VOLTAGE";
                    }
                }

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Level", testObject.Name));
                if (prop != null)
                    prop.Value = injector.ActiveHigh ? "high" : "low";

                prop = calc.GlobalProperties.Find(string.Format("{0} Polarity", testObject.Name));
                if (prop != null)
                    prop.Value = injector.InjectorType.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = injector.LowToHighThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = injector.HighToLowThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Start", testObject.Name));
                if (prop != null)
                    prop.Value = injector.ActiveStartThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Active Detection", testObject.Name));
                if (prop != null)
                    prop.Value = injector.ActiveDetectionThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Inactive Detection", testObject.Name));
                if (prop != null)
                    prop.Value = injector.InactiveDetectionThreshold.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObject.Name));
                if (prop != null)
                    prop.Value = injector.InactiveThreshold.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Keys are built from the coil's name, not the cylinder's, plus each property class's
        /// Name. testObject must be a CCylinder with its IgnitionCoil set; otherwise the cast or
        /// the coil access throws and only the dialog results. Only the active level and the two
        /// transition thresholds are written.
        /// </summary>
        private static void SetIgnSignalCommonProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CIgnitionCoil coil = ((CCylinder)testObject).IgnitionCoil;
                CCalculationProperty prop;

                prop = calc.GlobalProperties.Find(string.Format("{0} {1}",
                    coil.Name, new QUATETRA.Calculations.StartAndDuration.CActiveLevelProperty().Name));
                // A Positive firing edge is written as high, and every other edge value as low.
                if (prop != null)
                    prop.Value = coil.FiringEdge == IgnitionCoilFiringEdges.Positive ? "high" : "low";

                prop = calc.GlobalProperties.Find(string.Format("{0} {1}",
                    coil.Name, new QUATETRA.Calculations.StartAndDuration.CLowToHighThresholdProperty().Name));
                if (prop != null)
                    prop.Value = coil.LowToHighTransition.ToString();

                prop = calc.GlobalProperties.Find(string.Format("{0} {1}",
                    coil.Name, new QUATETRA.Calculations.StartAndDuration.CHighToLowThresholdProperty().Name));
                if (prop != null)
                   prop.Value = coil.HighToLowTransition.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Chooses the injector or ignition pilot-1 setter by the test object's type. Every
        /// non-injector type, including generic signals, takes the ignition path, which later casts
        /// to CCylinder.
        /// </summary>
        private static void SetSignalPilot1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                if (TestObjectTypes.Injector == testObject.Type)
                {
                    SetInjSignalPilot1Properties(calc, testObject, config);
                }
                else
                {
                    SetIgnSignalPilot1Properties(calc, testObject, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the pilot-1 window as a start angle and an end angle, where end = start + length;
        /// for example, start -30 and length 8 give -22. iStart is loaded only when the start
        /// property exists; if it is missing, the end equals the length alone. The shared injector
        /// threshold settings are written afterwards.
        /// </summary>
        private static void SetInjSignalPilot1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                // SetSignalPilot1Properties calls this only for Injector-typed objects, so the
                // cast expects a CInjector.
                CInjector injector = (CInjector)testObject;

                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPilot1StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot1Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPilot1EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot1Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetInjSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Ignition counterpart of the injector pilot-1 setter. It reads the ignition common
        /// attributes and computes the end angle the same way, including the zero start when the
        /// start property is absent.
        /// </summary>
        private static void SetIgnSignalPilot1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPilot1StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot1Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPilot1EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot1Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetIgnSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same routing rule as pilot 1, applied to the pilot-2 window.
        /// </summary>
        private static void SetSignalPilot2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                if (TestObjectTypes.Injector == testObject.Type)
                {
                    SetInjSignalPilot2Properties(calc, testObject, config);
                }
                else
                {
                    SetIgnSignalPilot2Properties(calc, testObject, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Pilot-2 window for injectors: end = Pilot2Start + Pilot2Length, with the start treated
        /// as zero when its property is missing, followed by the shared injector thresholds.
        /// </summary>
        private static void SetInjSignalPilot2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CInjector injector = (CInjector)testObject;

                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPilot2StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot2Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPilot2EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot2Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetInjSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Pilot-2 window for ignition, computed like the injector version from the ignition common
        /// attributes, followed by the coil thresholds.
        /// </summary>
        private static void SetIgnSignalPilot2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPilot2StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot2Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPilot2EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot2Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetIgnSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same routing rule as pilot 1, applied to the main window.
        /// </summary>
        private static void SetSignalMainProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                if (TestObjectTypes.Injector == testObject.Type)
                {
                    SetInjSignalMainProperties(calc, testObject, config);
                }
                else
                {
                    SetIgnSignalMainProperties(calc, testObject, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Main window for injectors: end = MainStart + MainLength; for example, start -10 and
        /// length 20 give 10. The shared injector thresholds follow.
        /// </summary>
        private static void SetInjSignalMainProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CInjector injector = (CInjector)testObject;

                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionMainStartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.MainStart;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionMainEndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.MainLength;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetInjSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Main window for ignition, from the ignition common attributes' MainStart and MainLength,
        /// followed by the coil thresholds.
        /// </summary>
        private static void SetIgnSignalMainProperties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionMainStartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.MainStart;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionMainEndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.MainLength;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetIgnSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same routing rule as pilot 1, applied to the post-1 window.
        /// </summary>
        private static void SetSignalPost1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                if (TestObjectTypes.Injector == testObject.Type)
                {
                    SetInjSignalPost1Properties(calc, testObject, config);
                }
                else
                {
                    SetIgnSignalPost1Properties(calc, testObject, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Post-1 window for injectors: end = Post1Start + Post1Length, then the shared injector
        /// thresholds.
        /// </summary>
        private static void SetInjSignalPost1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CInjector injector = (CInjector)testObject;

                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPost1StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post1Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPost1EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post1Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetInjSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Post-1 window for ignition from the ignition common attributes, then the coil
        /// thresholds.
        /// </summary>
        private static void SetIgnSignalPost1Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPost1StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post1Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPost1EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post1Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetIgnSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same routing rule as pilot 1, applied to the post-2 window.
        /// </summary>
        private static void SetSignalPost2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                if (TestObjectTypes.Injector == testObject.Type)
                {
                    SetInjSignalPost2Properties(calc, testObject, config);
                }
                else
                {
                    SetIgnSignalPost2Properties(calc, testObject, config);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Post-2 window for injectors: end = Post2Start + Post2Length, then the shared injector
        /// thresholds.
        /// </summary>
        private static void SetInjSignalPost2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CInjector injector = (CInjector)testObject;

                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPost2StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post2Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CInjectionPost2EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post2Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetInjSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Post-2 window for ignition from the ignition common attributes, then the coil
        /// thresholds.
        /// </summary>
        private static void SetIgnSignalPost2Properties(CCalculation calc, CTestObject testObject, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                int iStart = 0, iEnd = 0, iLength = 0;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPost2StartAngleProperty().Name);
                if (prop != null)
                {
                    iStart = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post2Start;
                    prop.Value = iStart.ToString();
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.StartAndDuration.CIgnitionPost2EndAngleProperty().Name);
                if (prop != null)
                {
                    iLength = config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post2Length;
                    iEnd = (int)(iStart + iLength);
                    prop.Value = iEnd.ToString();
                }
                SetIgnSignalCommonProperties(calc, testObject, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the lower limit, and an upper limit equal to lower plus the angular length. For
        /// example, lower 20 and length 40 give an upper limit of 60.
        /// </summary>
        private static void SetAEAPProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Lower Limit");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.AEAPCommonAttributes.LowerAngularLimit.ToString();
                }

                prop = calc.SpecificProperties.Find("Upper Limit");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.AEAPCommonAttributes.AngularLength
                        + config.CommonSettings.CommonAttributes.AEAPCommonAttributes.LowerAngularLimit).ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The averaging window comes from the MSR common attributes' WindowLength.
        /// </summary>
        private static void SetAverageProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.SpecificProperties.Find("Averaging Window");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MSRCommonAttributes.WindowLength.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the centre-of-gravity start and end scaled by 100, so a stored 0.5 is written as
        /// 50. The ignition, polytropic and Include Cylinder groups follow.
        /// </summary>
        private static void SetBCOGProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = string.Format("{0}", config.CommonSettings.CommonAttributes.BurnCommonAttributes.CenterOfGravityStart * 100);
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = string.Format("{0}", config.CommonSettings.CommonAttributes.BurnCommonAttributes.CenterOfGravityEnd * 100);
                }

                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes one dual-zone source group whose keys are strDzHrName followed by a fixed suffix
        /// from DZHR_PropertyNames. The type is Fixed Value when UseReferenceValue is set,
        /// otherwise Average Over Range when UseAngleRange is set, otherwise Average Over Cycle.
        /// UseReferenceValue wins when both flags are true. Signal, value and range are written
        /// whatever the type.
        /// </summary>
        private static void SetDzHrCommonProperties(string strDzHrName, CDzHrCommonProperty DzHrCommonAttribute, CCalculation calc)
        {
            try
            {
                CCalculationProperty prop;
                string strName;
                strName = strDzHrName + global::Calculations.DualZoneHR.DZHR_PropertyNames.spType;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    if (DzHrCommonAttribute.UseReferenceValue)
                        prop.Value = "Fixed Value";
                    else if (DzHrCommonAttribute.UseAngleRange)
                        prop.Value = "Average Over Range";
                    else
                        prop.Value = "Average Over Cycle";
                }

                strName = strDzHrName + global::Calculations.DualZoneHR.DZHR_PropertyNames.spSignal;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = DzHrCommonAttribute.Signal;
                }

                strName = strDzHrName + global::Calculations.DualZoneHR.DZHR_PropertyNames.spValue;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = DzHrCommonAttribute.Value.ToString();
                }

                strName = strDzHrName + global::Calculations.DualZoneHR.DZHR_PropertyNames.spRangeStart;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = DzHrCommonAttribute.RangeStart.ToString();
                }

                strName = strDzHrName + global::Calculations.DualZoneHR.DZHR_PropertyNames.spRangeEnd;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = DzHrCommonAttribute.RangeEnd.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Fills the dual-zone fuel and composition values. It then writes eight source groups
        /// (EGR, humidity, exhaust pressure and temperature, intake flow, pressure and temperature,
        /// and air-fuel ratio), each through SetDzHrCommonProperties with its own name prefix.
        /// </summary>
        private static void SetDzHrProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;

                // Each key is taken from a new instance of its property class, so these lookups
                // follow the names those classes report.
                string strName = new global::Calculations.DualZoneHR.DZHR_HeatRatioFuelProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.HeatCapacityOfFuel.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_FuelFlowRateProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.FuelMassFlowRate.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_SW_k_FuelProperty().Name;
                prop = calc.GlobalProperties.Find(strName);

                strName = new global::Calculations.DualZoneHR.DZHR_NumAtomsCProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.NumberOfCAtoms.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_NumAtomsHProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.NumberOfHAtoms.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_NumAtomsOProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.NumberOfOAtoms.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_MassAddH2Property().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.MassOfAddedH2.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_MassAddCOProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.MassOfAddedCO.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_MassAddCO2Property().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.MassOfAddedCO2.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_MassAddN2Property().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.MassOfAddedN2.ToString();

				strName = new global::Calculations.DualZoneHR.DZHR_MassAddCH4Property().Name;
				prop = calc.GlobalProperties.Find(strName);
				if (prop != null)
					prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.MassOfAddedCH4.ToString();

                strName = new global::Calculations.DualZoneHR.DZHR_LHV_FuelProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.DzHrCommonAttributes.LowerHeatingValueOfFuel.ToString();

                // The group calls run inside this method's try. A throw in one group is caught
                // inside SetDzHrCommonProperties, so the later groups still run.
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHREGR,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.EGRRate, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRRelativeHumidity,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.IntakeRelativeHumidity, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRExhaustPressure,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.ExhaustPressure, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRExhaustTemperature,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.ExhaustTemperature, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRIntakeFlowRate,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.IntakeFlowRate, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRIntakePressure,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.IntakePressure, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRIntakeTemperature,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.IntakeTemperature, calc);
                SetDzHrCommonProperties(global::Calculations.DualZoneHR.DZHR_PropertyNames.DZHRAFR,
                    config.CommonSettings.CommonAttributes.DzHrCommonAttributes.AirFuelRatio, calc);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// index selects the slot in PercentStartValues and PercentEndValues, written scaled by 100
        /// as Start and End. Both arrays must hold that slot; burn5 with Is52OrGreater uses slot 5,
        /// which needs six entries. A missing slot throws inside the try, so the dialog shows and
        /// the group setters below are skipped.
        /// </summary>
        private static void SetBurnProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[index] * 100).ToString();
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[index] * 100).ToString();
                }

                // The efficiency, ignition, polytropic and Include Cylinder groups run after Start
                // and End, each in its own try.
                SetCombustionEfficiencyProperties(calc, config);

                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the event number taken from the log name into the start-and-duration event-number
        /// property, as a decimal string.
        /// </summary>
        private static void SetEventProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find(new QUATETRA.Calculations.StartAndDuration.CStartAndDurationEventNumberProperty().Name);
                if (prop != null)
                {
                    prop.Value = index.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the CAIGN search start angle and search window length from the CAIGN common
        /// attributes.
        /// </summary>
        private static void SetCAIGNProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.GlobalProperties.Find("Search Start Angle");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.CAIGNCommonAttributes.WindowBegin.ToString();
                }
                prop = calc.GlobalProperties.Find("Search Window");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.CAIGNCommonAttributes.WindowLengthInCA.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes CAOfPercentageValues[index] scaled by 100 as Location (for example, 0.5 becomes
        /// 50), then the shared groups. Callers use slots 0 to 6, so the array needs seven entries
        /// for ca7.
        /// </summary>
        private static void SetCAProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Location");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[index] * 100).ToString();
                }

                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// End-of-combustion needs only the ignition and polytropic groups; it has no settings of
        /// its own.
        /// </summary>
        private static void SetCAEOCProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Copies the five start-of-combustion search settings from the burn attributes, each
        /// written with ToString.
        /// </summary>
        private static void SetCASOCProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start Of Search Region");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SOCStartType.ToString();
                prop = calc.SpecificProperties.Find("Fixed Value");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SOCAngle.ToString();
                prop = calc.SpecificProperties.Find("End Search At");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SOCEndAngle.ToString();
                prop = calc.SpecificProperties.Find("Smoothing Window");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SOCSmoothing.ToString();
                prop = calc.SpecificProperties.Find("Threshold");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SOCThreshold.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the three relative angles. Unlike its neighbours this method has no try block, so
        /// a throw here passes through SetProperties to CreateFromLogList's handler and ends
        /// processing of the remaining entries.
        /// </summary>
        private static void SetDilParProperties(CCalculation calc, CCASConfiguration config)
        {
            // Calculation specific properties
            CCalculationProperty prop = calc.SpecificProperties.Find("PRM Relative Angle 1");
            if (prop != null)
                prop.Value = config.CommonSettings.CommonAttributes.DilParCommonAttributes.Angle1.ToString();
            prop = calc.SpecificProperties.Find("PRM Relative Angle 2");
            if (prop != null)
                prop.Value = config.CommonSettings.CommonAttributes.DilParCommonAttributes.Angle2.ToString();
            prop = calc.SpecificProperties.Find("PRM Relative Angle 3");
            if (prop != null)
                prop.Value = config.CommonSettings.CommonAttributes.DilParCommonAttributes.Angle3.ToString();
        }
        /// <summary>
        /// Writes "1" or "0" for Include Cylinder1 to Include Cylinder12, from the twelve
        /// UseCylinder flags. SetPolytropicProperties covers 16 cylinders instead.
        /// </summary>
        private static void SetEngineAverageProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Global Properties
                CCalculationProperty prop;
                CEngGlobalCommonAttributes attributes = config.CommonSettings.CommonAttributes.EngGlobalCommonAttributes;

                prop = calc.GlobalProperties.Find("Include Cylinder1");
                if (prop != null)
                    prop.Value = attributes.UseCylinder1 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder2");
                if (prop != null)
                    prop.Value = attributes.UseCylinder2 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder3");
                if (prop != null)
                    prop.Value = attributes.UseCylinder3 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder4");
                if (prop != null)
                    prop.Value = attributes.UseCylinder4 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder5");
                if (prop != null)
                    prop.Value = attributes.UseCylinder5 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder6");
                if (prop != null)
                    prop.Value = attributes.UseCylinder6 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder7");
                if (prop != null)
                    prop.Value = attributes.UseCylinder7 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder8");
                if (prop != null)
                    prop.Value = attributes.UseCylinder8 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder9");
                if (prop != null)
                    prop.Value = attributes.UseCylinder9 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder10");
                if (prop != null)
                    prop.Value = attributes.UseCylinder10 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder11");
                if (prop != null)
                    prop.Value = attributes.UseCylinder11 ? "1" : "0";
                prop = calc.GlobalProperties.Find("Include Cylinder12");
                if (prop != null)
                    prop.Value = attributes.UseCylinder12 ? "1" : "0";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Has no try of its own. Each of the three callees catches separately, so a failure in one
        /// does not stop the next.
        /// </summary>
        private static void SetHRProperties(CCalculation calc, CCASConfiguration config)
        {
            SetIgnitionProperties(calc, config);
            SetPolytropicProperties(calc, config);
            SetCombustionEfficiencyProperties(calc, config);
        }
        /// <summary>
        /// Reads HRPercentStartValues and HRPercentEndValues at index (0 to 4), writes them scaled
        /// by 100, then the four shared groups.
        /// </summary>
        private static void SetHRBURNProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[index] * 100).ToString();
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[index] * 100).ToString();
                }

                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetCombustionEfficiencyProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes HRCAOfPercentageValues[index] scaled by 100 as Location, then the four shared
        /// groups.
        /// </summary>
        private static void SetHRCAProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Location");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[index] * 100).ToString();
                }

                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetCombustionEfficiencyProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Uses the same heat-release start and end arrays as SetHRBURNProperties, then the
        /// dual-zone settings in place of the ignition, polytropic, efficiency and Include Cylinder
        /// groups.
        /// </summary>
        private static void SetDZBURNProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[index] * 100).ToString();
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[index] * 100).ToString();
                }

                SetDzHrProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Location comes from the same heat-release percentage array as SetHRCAProperties,
        /// followed by the dual-zone settings.
        /// </summary>
        private static void SetDZCAProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Location");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[index] * 100).ToString();
                }
                SetDzHrProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// No settings of its own: it writes the ignition, polytropic, efficiency and Include
        /// Cylinder groups.
        /// </summary>
        private static void SetHRTOTProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetIgnitionProperties(calc, config);
                SetPolytropicProperties(calc, config);
                SetCombustionEfficiencyProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes only the ignition type and value.
        /// </summary>
        private static void SetIGPPProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetIgnitionProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// FFT Start Angle gets WindowStart, and FFT End Angle gets start plus WindowLength; for
        /// example, 10 and 60 give 70. iWindowStart is loaded only when the start property exists,
        /// so without it the end is the length alone.
        /// </summary>
        private static void SetFftProperties(CCalculation calc, CCASConfiguration config)
        {
            int iWindowStart = 0;
            int iWindowEnd = 0;
			int iWindowLength = 0;
			
            try
            {
                CCalculationProperty prop = calc.GlobalProperties.Find("FFT Start Angle");
                if (prop != null)
                {
                    iWindowStart = config.CommonSettings.CommonAttributes.FFTCommonAttributes.WindowStart;
                    prop.Value = config.CommonSettings.CommonAttributes.FFTCommonAttributes.WindowStart.ToString();
                }
                prop = calc.GlobalProperties.Find("FFT End Angle");
                if (prop != null)
                {
                    iWindowLength = config.CommonSettings.CommonAttributes.FFTCommonAttributes.WindowLength;
                    iWindowEnd = iWindowStart + iWindowLength;
                    prop.Value = iWindowEnd.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The knock window starts at CenterOfMeasureWindow and ends at that value plus
        /// WindowLengthInCA; for example, 10 and 40 give 10 and 50. The filter value is read from
        /// AveragingWindowLength.
        /// </summary>
        private static void SetKnockProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.GlobalProperties.Find("Knock Window Start");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.CenterOfMeasureWindow.ToString();
                }
                prop = calc.GlobalProperties.Find("Knock Window End");
                if (prop != null)
                {
                    prop.Value = (config.CommonSettings.CommonAttributes.KnockCommonAttributes.CenterOfMeasureWindow +
                        config.CommonSettings.CommonAttributes.KnockCommonAttributes.WindowLengthInCA).ToString();
                }
                prop = calc.GlobalProperties.Find("Knock Filter Type");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FilterType.ToString();
                }
                prop = calc.GlobalProperties.Find("Knock Filter Value");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.AveragingWindowLength.ToString();
                }
                prop = calc.GlobalProperties.Find("Use Most Positive Peak");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.UseMostPositivePeak.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Copies the five fields of FFTKnockRanges[iIdx] into a new FFTKnockRange returned through
        /// the out parameter. iIdx must be a valid slot; the three bin setters use 0, 1 and 2.
        /// </summary>
        private static void GetFFTKnockRangeProperties(CCASConfiguration config, int iIdx, out FFTKnockRange fftKnockRange)
        {
            FFTKnockRange range = new FFTKnockRange();
            range.Enabled = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockRanges[iIdx].Enabled;
            range.Start = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockRanges[iIdx].Start;
            range.End = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockRanges[iIdx].End;
            range.Multiplier = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockRanges[iIdx].Multiplier;
            range.Threshold = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockRanges[iIdx].Threshold;
            fftKnockRange = range;
        }
        /// <summary>
        /// Bin 1 reads range slot 0. There is no try here, so a throw goes to
        /// SetFFTKnockProperties' handler and the later bins are skipped. Enabled is written as 1
        /// or 0, and the other fields with ToString.
        /// </summary>
        private static void SetFFTKnockBin1Properties(CCalculation calc, CCASConfiguration config)
        {
            CCalculationProperty prop;
            FFTKnockRange actualKnockRange;
            string strName;
            GetFFTKnockRangeProperties(config, 0, out actualKnockRange);

            strName = new global::Calculations.FFTKnock.CFFTKnockBin1EnabledProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Enabled ? "1" : "0";
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin1StartAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Start.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin1EndAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.End.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin1ThresholdProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Threshold.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin1MultiplierProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Multiplier.ToString();
            }
        }
        /// <summary>
        /// Bin 2 reads range slot 1, with the same keys pattern, output format and error path as
        /// bin 1.
        /// </summary>
        private static void SetFFTKnockBin2Properties(CCalculation calc, CCASConfiguration config)
        {
            CCalculationProperty prop;
            FFTKnockRange actualKnockRange;
            string strName;
            GetFFTKnockRangeProperties(config, 1, out actualKnockRange);

            strName = new global::Calculations.FFTKnock.CFFTKnockBin2EnabledProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Enabled ? "1" : "0";
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin2StartAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Start.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin2EndAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.End.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin2ThresholdProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Threshold.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin2MultiplierProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Multiplier.ToString();
            }
        }
        /// <summary>
        /// Bin 3 reads range slot 2, with the same keys pattern, output format and error path as
        /// bin 1.
        /// </summary>
        private static void SetFFTKnockBin3Properties(CCalculation calc, CCASConfiguration config)
        {
            CCalculationProperty prop;
            FFTKnockRange actualKnockRange;
            string strName;
            GetFFTKnockRangeProperties(config, 2, out actualKnockRange);

            strName = new global::Calculations.FFTKnock.CFFTKnockBin3EnabledProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Enabled ? "1" : "0";
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin3StartAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Start.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin3EndAngleProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.End.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin3ThresholdProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Threshold.ToString();
            }
            strName = new global::Calculations.FFTKnock.CFFTKnockBin3MultiplierProperty().Name;
            prop = calc.GlobalProperties.Find(strName);
            if (prop != null)
            {
                prop.Value = actualKnockRange.Multiplier.ToString();
            }
        }
        /// <summary>
        /// Computes the window from the same attributes as SetKnockProperties, but writes it to the
        /// keys named by the knock window property classes. It then writes the overall FFT
        /// threshold and the three bins, in the order 1, 2, 3.
        /// </summary>
        private static void SetFFTKnockProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                string strName;
                int iWinStart = config.CommonSettings.CommonAttributes.KnockCommonAttributes.CenterOfMeasureWindow;
                int iWinLength = config.CommonSettings.CommonAttributes.KnockCommonAttributes.WindowLengthInCA;
                // Example: a window start of 10 and a length of 40 give an end of 50.
                int iWinEnd = iWinStart + iWinLength;

                strName = new QUATETRA.Calculations.Knock.CKnockWindowStartProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = iWinStart.ToString();
                }
                strName = new QUATETRA.Calculations.Knock.CKnockWindowEndProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    prop.Value = iWinEnd.ToString();
                }
                strName = new global::Calculations.FFTKnock.CFFTKnockThresholdProperty().Name;
                prop = calc.GlobalProperties.Find(strName);
                if (prop != null)
                {
                    float fThreshold = config.CommonSettings.CommonAttributes.KnockCommonAttributes.FFTKnockThreshold;
                    prop.Value = fThreshold.ToString();
                }
                SetFFTKnockBin1Properties(calc, config);
                SetFFTKnockBin2Properties(calc, config);
                SetFFTKnockBin3Properties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the cycle count and the two peak limits, then the common knock window and filter
        /// settings.
        /// </summary>
        private static void SetKnockFreqProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Calculate Over");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.CycleCount.ToString();
                }
                prop = calc.SpecificProperties.Find("Peak @ 1000 RPM");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.KpMin1000.ToString();
                }
                prop = calc.SpecificProperties.Find("Peak @ 6000 RPM");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.KpMin6000.ToString();
                }

                SetKnockProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the averaging cycle count, then the weighting factors and pressure ranges under
        /// indexed keys, then the common knock settings.
        /// </summary>
        private static void SetKnockMeterProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Average Over");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.NumberOfCyclesToCompute.ToString();
                }
                int iCount;
                iCount = config.CommonSettings.CommonAttributes.KnockCommonAttributes.WeightingFactors.Length;
                // The loop runs to the longer of the two arrays, and each write is guarded by its
                // own array's length. Example: 4 weighting factors and 6 pressure ranges loop over
                // 0 to 5, writing WeightingFactor0 to WeightingFactor3 and Max Pressure0 to Max
                // Pressure5.
                if (iCount < config.CommonSettings.CommonAttributes.KnockCommonAttributes.PressureRanges.Length)
                {
                    iCount = config.CommonSettings.CommonAttributes.KnockCommonAttributes.PressureRanges.Length;
                }

                for (int ii = 0; ii < iCount; ii++)
                {
                    // The index is appended with no space, so the keys are WeightingFactor0,
                    // WeightingFactor1 and so on.
                    prop = calc.SpecificProperties.Find("WeightingFactor" + ii.ToString());
                    if (prop != null && ii < config.CommonSettings.CommonAttributes.KnockCommonAttributes.WeightingFactors.Length)
                    {
                        prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.WeightingFactors[ii].ToString();

                    }
                    prop = calc.SpecificProperties.Find("Max Pressure" + ii.ToString());
                    if (prop != null && ii < config.CommonSettings.CommonAttributes.KnockCommonAttributes.PressureRanges.Length)
                    {
                        prop.Value = config.CommonSettings.CommonAttributes.KnockCommonAttributes.PressureRanges[ii].ToString();
                    }
                }

                SetKnockProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private static void SetKnockPkPkProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetKnockProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
        /// <summary>
        /// Same three groups as SetHRProperties in a different order, inside its own try.
        /// </summary>
        private static void SetLMRoHRProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetPolytropicProperties(calc, config);
                SetIgnitionProperties(calc, config);
                SetCombustionEfficiencyProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the lower and upper IMEP low thresholds from the low common attributes.
        /// </summary>
        private static void SetLowProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.GlobalProperties.Find("IMEP Low Lower Threshold");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.LowCommonAttributes.LowLimit.ToString();
                }
                prop = calc.GlobalProperties.Find("IMEP Low Upper Threshold");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.LowCommonAttributes.HighLimit.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the single IMEP misfire threshold.
        /// </summary>
        private static void SetMisfireProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.GlobalProperties.Find("IMEP Misfire Threshold");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MisfireCommonAttributes.Threshold.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same groups as SetLMRoHRProperties, plus the Include Cylinder flags.
        /// </summary>
        private static void SetMRoHRProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                SetPolytropicProperties(calc, config);
                SetIgnitionProperties(calc, config);
                SetCombustionEfficiencyProperties(calc, config);
                SetEngineAverageProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
        /// <summary>
        /// Relative Angle comes from Angles[index], slots 0 to 9 for msr1 to msr10. The global
        /// Measure Averaging Window is read from WindowStart.
        /// </summary>
        private static void SetMSRProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.SpecificProperties.Find("Relative Angle");

                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[index].ToString();
                }
                prop = calc.GlobalProperties.Find("Measure Averaging Window");

                if (prop != null)
                {
					prop.Value = config.CommonSettings.CommonAttributes.MSRCommonAttributes.WindowStart.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Sets the search range for peak and rise-rate calculations, with keys prefixed by the
        /// signal name. Nothing is written if the engine has no test object with that name.
        /// </summary>
        private static void SetPeakAndRiseRateProperties(CCalculation calc, string strSignal, CCASConfiguration config)
        {
            try
            {
                // The lookup uses the name passed in, which is the wired test object's name when
                // wiring resolved one, otherwise the logged alias.
                CTestObject TestObject = config.Engine.FindTestObject(strSignal);
                if (TestObject == null)
                {
                    return;
                }

                CCalculationProperty prop1 = calc.GlobalProperties.Find(string.Format("{0} {1}", strSignal, "Start Angle Type"));
                CCalculationProperty prop2 = calc.GlobalProperties.Find(string.Format("{0} {1}", strSignal, "StartAngle"));
                CCalculationProperty prop3 = calc.GlobalProperties.Find(string.Format("{0} {1}", strSignal, "End Angle Type"));
                CCalculationProperty prop4 = calc.GlobalProperties.Find(string.Format("{0} {1}", strSignal, "EndAngle"));

                // The modes are tested in order: EntireCycle first, then StartAtCAIGN, then fixed
                // angles. A test object with both flags set uses the whole cycle.
                if (TestObject.PeakAndRiseAttributes.EntireCycle)
                {
                    if (prop1 != null)
                    {
                        prop1.Value = "StartOfCycle";
                    }
                    if (prop3 != null)
                    {
                        prop3.Value = "EndOfCycle";
                    }
                }
                else if (TestObject.PeakAndRiseAttributes.StartAtCAIGN)
                {
                    // Ignition mode starts at CAIGN and ends at a fixed 120, and also writes the
                    // ignition settings. The start angle value is left unchanged.
                    if (prop1 != null)
                    {
                        prop1.Value = "Ignition";
                    }
                    if (prop3 != null)
                    {
                        prop3.Value = "Value";
                    }
                    if (prop4 != null)
                    {
                        prop4.Value = "120";
                    }

                    SetIgnitionProperties(calc, config);
                }
                else
                {
                    // Fixed mode writes -90 and 90 as the start and end angles.
                    if (prop1 != null)
                    {
                        prop1.Value = "Value";
                    }
                    if (prop2 != null)
                    {
                        prop2.Value = "-90";
                    }
                    if (prop3 != null)
                    {
                        prop3.Value = "Value";
                    }
                    if (prop4 != null)
                    {
                        prop4.Value = "90";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the PIGN averaging window, then the ignition settings.
        /// </summary>
        private static void SetPIGNProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Averaging Window");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PIGNAveragingWindow.ToString();
                }

                SetIgnitionProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the compression start and end. POLYC and POLYE both write the same global
        /// Polytropic Averaging Window Size.
        /// </summary>
        private static void SetPOLYCProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeStart.ToString();
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeEnd.ToString();
                }
                prop = calc.GlobalProperties.Find("Polytropic Averaging Window Size");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyAveragingWindow.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the expansion start and end, plus the shared averaging window size.
        /// </summary>
        private static void SetPOLYEProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Calculation specific properties
                CCalculationProperty prop = calc.SpecificProperties.Find("Start");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyERangeStart.ToString();
                }
                prop = calc.SpecificProperties.Find("End");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyERangeEnd.ToString();
                }
                prop = calc.GlobalProperties.Find("Polytropic Averaging Window Size");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyAveragingWindow.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The source is Fixed when CombustionEfficiencyFixed is set, and Signal otherwise. The
        /// signal name and the fixed value are written in either case.
        /// </summary>
        private static void SetCombustionEfficiencyProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Global Properties
                CCalculationProperty prop;

                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.CCombustionEfficiencySignalProperty().Name);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.CombustionSignal;
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.CCombustionEfficiencySourceProperty().Name);
                if (prop != null)
                {
                    if (config.CommonSettings.CommonAttributes.BurnCommonAttributes.CombustionEfficiencyFixed)
                        prop.Value = "Fixed";
                    else
                        prop.Value = "Signal";
                }
                prop = calc.GlobalProperties.Find(new QUATETRA.Calculations.CCombustionEfficiencyValueProperty().Name);
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.CombustionEfficiency.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the ignition type from BurnType and the reference value from CAIGNRefValue. Many
        /// setters above call this.
        /// </summary>
        private static void SetIgnitionProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Global Properties
                CCalculationProperty prop;
                prop = calc.GlobalProperties.Find("Ignition Type");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.BurnType.ToString();
                prop = calc.GlobalProperties.Find("Ignition Value");
                if (prop != null)
                    prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.CAIGNRefValue.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Visits Cylinder1 to Cylinder16. The type is written whenever the calculation has the
        /// key, whether or not the engine defines that cylinder.
        /// </summary>
        private static void SetPolytropicProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Global Properties
                CCalculationProperty prop;
                for (int ii = 0; ii < 16; ii++)
                {
                    prop = calc.GlobalProperties.Find(
                        string.Format("{0}{1} {2}", "Cylinder", ii + 1, new QUATETRA.Calculations.CPolytropicTypeProperty().Name));
                    if (prop != null)
                        prop.Value = config.CommonSettings.CommonAttributes.BurnCommonAttributes.SourceOfPolyValue.ToString();
                    // Compression and expansion values come from the engine cylinder with the same
                    // name and are written only when that cylinder exists.
                    CCylinder cyl = config.Engine.Cylinders.Find(string.Format("{0}{1}", "Cylinder", ii + 1));
                    if (cyl != null)
                    {
                        prop = calc.GlobalProperties.Find(string.Format("{0}{1} {2}",
                            "Cylinder", ii + 1, new QUATETRA.Calculations.CPolytropicCompressionProperty().Name));
                        if (prop != null)
                            prop.Value = cyl.PolyC.ToString();
                        prop = calc.GlobalProperties.Find(string.Format("{0}{1} {2}",
                            "Cylinder", ii + 1, new QUATETRA.Calculations.CPolytropicExpansionProperty().Name));
                        if (prop != null)
                            prop.Value = cyl.PolyE.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Visits each exhaust manifold, generic test object and intake manifold in turn, writing
        /// "&lt;name&gt; Signal Active Threshold", Range and Level. Range is CAIGN to CAIGN or
        /// Current Cycle. Level uses capitalised High and Low, unlike the lowercase words in the
        /// threshold setters. The ignition settings follow.
        /// </summary>
        private static void SetSignalActiveProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop;
                for (int ii = 0; ii < config.Engine.ExhaustManifolds.Count; ii++)
                {
                    CExhaustManifold exMani = config.Engine.ExhaustManifolds[ii];
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Threshold", exMani.Name));
                    if (prop != null)
                        prop.Value = exMani.StartAndDurationAttributes.Threshold.ToString();
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Range", exMani.Name));
                    if (prop != null)
                        prop.Value = exMani.StartAndDurationAttributes.RangeCAIGNToCAIGN ? "CAIGN to CAIGN" : "Current Cycle";
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Level", exMani.Name));
                    if (prop != null)
                        prop.Value = exMani.StartAndDurationAttributes.ActiveHigh ? "High" : "Low";
                }

                for (int ii = 0; ii < config.Engine.GenericTestObjects.Count; ii++)
                {
                    CGenericTestObject genericSignal = config.Engine.GenericTestObjects[ii];
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Threshold", genericSignal.Name));
                    if (prop != null)
                        prop.Value = genericSignal.StartAndDurationAttributes.Threshold.ToString();
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Range", genericSignal.Name));
                    if (prop != null)
                        prop.Value = genericSignal.StartAndDurationAttributes.RangeCAIGNToCAIGN ? "CAIGN to CAIGN" : "Current Cycle";
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Level", genericSignal.Name));
                    if (prop != null)
                        prop.Value = genericSignal.StartAndDurationAttributes.ActiveHigh ? "High" : "Low";
                }

                for (int ii = 0; ii < config.Engine.IntakeManifolds.Count; ii++)
                {
                    CIntakeManifold inMani = config.Engine.IntakeManifolds[ii];
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Threshold", inMani.Name));
                    if (prop != null)
                        prop.Value = inMani.StartAndDurationAttributes.Threshold.ToString();
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Range", inMani.Name));
                    if (prop != null)
                        prop.Value = inMani.StartAndDurationAttributes.RangeCAIGNToCAIGN ? "CAIGN to CAIGN" : "Current Cycle";
                    prop = calc.GlobalProperties.Find(string.Format("{0} Signal Active Level", inMani.Name));
                    if (prop != null)
                        prop.Value = inMani.StartAndDurationAttributes.ActiveHigh ? "High" : "Low";
                }

                SetIgnitionProperties(calc, config);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exeption Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
		/// <summary>
		/// Writes "&lt;name&gt; SSCThreshold" for every exhaust manifold, generic test object and
		/// intake manifold. The ignition settings are not written.
		/// </summary>
		private static void SetSignalStartProperties(CCalculation calc, CCASConfiguration config)
		{
			try
			{
				CCalculationProperty prop;
				for (int ii = 0; ii < config.Engine.ExhaustManifolds.Count; ii++)
				{
					CExhaustManifold exMani = config.Engine.ExhaustManifolds[ii];
					prop = calc.GlobalProperties.Find(string.Format("{0} SSCThreshold", exMani.Name));
					if (prop != null)
						prop.Value = exMani.StartAndDurationAttributes.SSCThreshold.ToString();
				}

				for (int ii = 0; ii < config.Engine.GenericTestObjects.Count; ii++)
				{
					CGenericTestObject genericSignal = config.Engine.GenericTestObjects[ii];
					prop = calc.GlobalProperties.Find(string.Format("{0} SSCThreshold", genericSignal.Name));
					if (prop != null)
						prop.Value = genericSignal.StartAndDurationAttributes.SSCThreshold.ToString();
				}

				for (int ii = 0; ii < config.Engine.IntakeManifolds.Count; ii++)
				{
					CIntakeManifold inMani = config.Engine.IntakeManifolds[ii];
					prop = calc.GlobalProperties.Find(string.Format("{0} SSCThreshold", inMani.Name));
					if (prop != null)
						prop.Value = inMani.StartAndDurationAttributes.SSCThreshold.ToString();
				}
			}

			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
					+ "\n\n" + ex.ToString(), "Exeption Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
        /// <summary>
        /// Writes the calculation number, which is the suffix 1 to 32 from the log name. The class
        /// name, function name, units and input/output counts come from the shared common
        /// attributes, so every matlab calculation gets the same values apart from its number. An
        /// input type is then written for each configured input.
        /// </summary>
        private static void SetMatlabProperties(int index, CCalculation calc, CCASConfiguration config)
        {
            try
            {
                CCalculationProperty prop = calc.SpecificProperties.Find("CalculationNumber");

                if (prop != null)
                {
                    prop.Value = index.ToString();
                }
                prop = calc.GlobalProperties.Find("Class Name");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.ClassName;
                }
                prop = calc.GlobalProperties.Find("Function Name");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.FunctionName;
                }
                prop = calc.GlobalProperties.Find("Units");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.UnitType;
                }
                prop = calc.GlobalProperties.Find("Number Of Inputs");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.NumberOfInputs.ToString();
                }
                prop = calc.GlobalProperties.Find("Number Of Outputs");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.NumberOfOutputs.ToString();
                }

                int iCount;
                string strAngle;
                // The loop count is the configured number of inputs. Input types are read from
                // the Inputs array by position, so that array needs at least this many entries.
                iCount = config.CommonSettings.CommonAttributes.MatlabCommonAttributes.NumberOfInputs;
                for (int ii = 0; ii < iCount; ii++)
                {
                    // Keys are numbered from 1, so Inputs[0] goes to Input Type1.
                    strAngle = string.Format("{0}{1}", "Input Type", ii + 1);
                    prop = calc.GlobalProperties.Find(strAngle);
                    if (prop != null)
                    {
                        // Each InputTypes member maps to the label the calculation expects. A
                        // member not listed here leaves the property unchanged.
                        switch (config.CommonSettings.CommonAttributes.MatlabCommonAttributes.Inputs[ii])
                        {
                            case CMatlabCommonAttributes.InputTypes.Angle:
                                prop.Value = "Angle Data";
                                break;
                            case CMatlabCommonAttributes.InputTypes.Ignition:
                                prop.Value = "CAIGN";
                                break;
                            case CMatlabCommonAttributes.InputTypes.Raw:
                                prop.Value = "Raw Data";
                                break;
                            case CMatlabCommonAttributes.InputTypes.RPM:
                                prop.Value = "RPM";
                                break;
                            case CMatlabCommonAttributes.InputTypes.Volume:
                                prop.Value = "Volume Data";
                                break;
                            case CMatlabCommonAttributes.InputTypes.Injector:
                                prop.Value = "Injector Data";
                                break;
                            case CMatlabCommonAttributes.InputTypes.HeatRelease:
                                prop.Value = "Heat Release Data";
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes the A-weighting flag, the correction flag and offset, the attenuation function
        /// type, and the attenuation file name. The type choice depends on the two flags and on
        /// whether a file name was given.
        /// </summary>
        private static void SetCNLProperties(CCalculation calc, CCASConfiguration config)
        {
            try
            {
                // Global Properties
                bool bNoCorrection = config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.StandardCNLCorrection;
                bool bUseSafFile = config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.UseSafFile;
                string strSafFileName = config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.SafFileName;
                CCalculationProperty prop;
                prop = calc.GlobalProperties.Find("CNL A-Weighting");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.AWeighting ? "1" : "0";
                }
                prop = calc.GlobalProperties.Find("CNL Correction");
                if (prop != null)
                {
                    prop.Value = config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.CNLCorrection ? "1" : "0";
                }
                prop = calc.GlobalProperties.Find("CNL Correction Value");
                if (prop != null)
                {
                    prop.Value = string.Format("{0}", config.CommonSettings.CommonAttributes.CombustionNoiseCommonAttributes.CNLOffset);
                }
                // When StandardCNLCorrection and UseSafFile agree, the file name decides. A null,
                // empty or "browse..." name (compared after ToLower) means no correction, and any
                // other name means correction. Example: false and true disagree, so bNoCorrection
                // stays false; true and true with "browse..." gives true.
                if (bNoCorrection == bUseSafFile)
                {
                    if (strSafFileName == null || "" == strSafFileName || strSafFileName.ToLower() == "browse...")
                    {
                        bNoCorrection = true;
                    }
                    else
                    {
                        bNoCorrection = false;
                    }
                }
                prop = calc.GlobalProperties.Find("CNL Attenuation Function Type");
                if (prop != null)
                {
                    // Slot 0 of ValueList is used for no correction and slot 1 otherwise, so the
                    // property's value list needs at least two entries.
                    prop.Value = prop.ValueList[bNoCorrection ? 0 : 1].ToString();

                }
                prop = calc.GlobalProperties.Find("User Defined Attenuation Function");
                if (prop != null)
                {
                    // The file name is written in every case, including "browse..." or null.
                    prop.Value = strSafFileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc."
                    + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
	}
}
