using System;
using System.Collections;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.StartAndDuration;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace StartAndDuration.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary>
	/// An injector signal of two cycles, one sample a degree from -360: 10 from -175 to -170 (a pilot
	/// pulse) and from -135 to -125 (the main pulse), 0 elsewhere.
	/// </summary>
	public class TestRaw : CCalculation
	{
		/// <summary> When set, gives the sample at each degree instead of the pulses above. </summary>
		public static Func<int, float> Signal;

		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[2][];
			for (int c = 0; c < 2; c++)
			{
				Data[c] = new float[720];
				for (int k = 0; k < 720; k++)
					if (Signal != null)
						Data[c][k] = Signal(k - 360);
					else if ((k - 360 >= -175 && k - 360 <= -170) || (k - 360 >= -135 && k - 360 <= -125))
						Data[c][k] = 10;
			}
			return 0;
		}
	}

	/// <summary> The crank angle of each sample, -360 to 359, shared by the cycles. </summary>
	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { new float[720] };
			for (int k = 0; k < 720; k++)
				Data[0][k] = k - 360;
			return 0;
		}
	}

	/// <summary> The sample times: cycle 0 at 100 us a degree, cycle 1 (from 0.1 s) at 200 us. </summary>
	public class TestTrTime : CCalculation
	{
		public TestTrTime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { new float[720], new float[720] };
			for (int k = 0; k < 720; k++)
			{
				Data[0][k] = k * 100e-6f;
				Data[1][k] = 0.1f + k * 200e-6f;
			}
			return 0;
		}
	}
	#endregion

	public class StartAndDurationTests
	{
		#region Helpers
		private static CInjector Injector()
		{
			CInjector injector = new CInjector();
			injector.Name = "Injector1";
			injector.Alias = "Inj1";
			return injector;
		}

		/// <summary>
		/// Runs the named calculations on the injector as the program joins them: each created from
		/// the plug-ins, logged into a scratch folder, the dependencies of the list added, the list
		/// processed dependencies first. Returns the logged results by name (null where none was
		/// logged); messages collects what was displayed.
		/// </summary>
		private static Hashtable Run(CCASConfiguration config, ArrayList messages, Action<CCalculation> setUp, params string[] names)
		{
			string strDir = TempDir();
			CCalculations calculations = LoadWith(strDir + "\\QUATETRA.Calculations.xml",
				"QUATETRA.Calculations.StartAndDuration.dll", typeof(TestRaw).Assembly.Location);
			CInjector injector = Injector();
			CCalculationCollection calcList = new CCalculationCollection();
			// A calculation with an event number logs under its alias, e.g. EDC1.
			string[] astrAliases = new string[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				CCalculation calc = calculations.Create(names[i]);
				calc.InputSignals.Add(injector);
				calc.Configuration = config;
				calc.Log = true;
				setUp(calc);
				astrAliases[i] = calc.Alias;
				calcList.Add(calc);
			}
			for (int i = 0; i < calcList.Count; i++)
				Assert.Equal(0, calcList[i].AddDependencies(injector, calcList, calculations, calcList.GlobalProperties, Display(messages), 0));

			ArrayList order = new ArrayList();
			for (int i = calcList.Count - 1; i >= 0; i--)
				order.Add(calcList[i]);
			foreach (CCalculation calc in order)
			{
				calc.Units = new CUnits();
				calc.Destination = strDir;
				calc.Process(calcList, Display(messages), 0);
			}

			Hashtable results = new Hashtable();
			for (int i = 0; i < names.Length; i++)
			{
				string strFile = strDir + "\\" + astrAliases[i] + ".Inj1.001";
				CCASDataFile file = new CCASDataFile();
				if (System.IO.File.Exists(strFile) && file.ReadEx(strFile))
					results[names[i]] = file.DataBin;
			}
			return results;
		}

		private static void AssertCycles(Hashtable results, string strName, double dCycle0, double dCycle1)
		{
			float[][] data = (float[][])results[strName];
			Assert.Equal(dCycle0, data[0][0], 5);
			Assert.Equal(dCycle1, data[1][0], 5);
		}

		private static double Rad(double dDegrees)
		{
			return dDegrees * Math.PI / 180;
		}

		/// <summary>
		/// An active-low injector: 10 at rest, 0 during the pilot (-175 to -170) and main (-135 to
		/// -125) pulses, and 12 for the two samples after each pulse.
		/// </summary>
		private static float ActiveLowSignal(int iDegree)
		{
			if ((iDegree >= -175 && iDegree <= -170) || (iDegree >= -135 && iDegree <= -125))
				return 0;
			if (iDegree == -169 || iDegree == -168 || iDegree == -124 || iDegree == -123)
				return 12;
			return 10;
		}

		/// <summary> Runs the calculations as Run does, on the given RAW signal. </summary>
		private static Hashtable RunOn(Func<int, float> signal, ArrayList messages, Action<CCalculation> setUp, params string[] names)
		{
			TestRaw.Signal = signal;
			try
			{
				return Run(new CCASConfiguration(), messages, setUp, names);
			}
			finally { TestRaw.Signal = null; }
		}

		/// <summary>
		/// Runs all 20 S calculations on the given RAW signal, every injection window set to -140 to
		/// -120, and checks each window's SSC, SEC and SAC (degrees, the same in both cycles) and SAT
		/// (cycle 0 and cycle 1).
		/// </summary>
		private static void AssertEveryInjectionWindow(Func<int, float> signal, Action<CCalculation> setUp, float fSSC, float fSEC, float fSAC, double dSATFirst, double dSATLast)
		{
			string[] astrWindows = { "Pilot1", "Pilot2", "Main", "Post1", "Post2" };
			ArrayList names = new ArrayList();
			foreach (string strKind in new string[] { "SSC", "SEC", "SAC", "SAT" })
				foreach (string strWindow in astrWindows)
					names.Add(strKind + strWindow);
			Hashtable results = RunOn(signal, new ArrayList(), delegate(CCalculation calc)
			{
				setUp(calc);
				foreach (string strWindow in astrWindows)
				{
					calc.GlobalProperties.Find("Injection " + strWindow + " Start Angle").Value = "-140";
					calc.GlobalProperties.Find("Injection " + strWindow + " End Angle").Value = "-120";
				}
			}, (string[])names.ToArray(typeof(string)));

			foreach (string strWindow in astrWindows)
			{
				AssertCycles(results, "SSC" + strWindow, Rad(fSSC), Rad(fSSC));
				AssertCycles(results, "SEC" + strWindow, Rad(fSEC), Rad(fSEC));
				AssertCycles(results, "SAC" + strWindow, Rad(fSAC), Rad(fSAC));
				AssertCycles(results, "SAT" + strWindow, dSATFirst, dSATLast);
			}
		}
		#endregion

		[Fact]
		public void StartEndDurationAndCountOfTheInjectorPulses()
		{
			ArrayList messages = new ArrayList();
			Hashtable results = Run(new CCASConfiguration(), messages, delegate(CCalculation calc) { },
				"SSCMain", "SECMain", "SACMain", "SATMain", "SSCPilot1", "EventCount");

			// The main window is -140 to -120 (percentage thresholds, unipolar, active high, 5 and 5).
			AssertCycles(results, "SSCMain", Rad(-135), Rad(-135));
			// The end is the first sample back at or below the threshold.
			AssertCycles(results, "SECMain", Rad(-124), Rad(-124));
			// High from -135 to -125: 10 degrees, and 10 samples of each cycle's own time step.
			AssertCycles(results, "SACMain", Rad(10), Rad(10));
			AssertCycles(results, "SATMain", 0.001, 0.002);
			// The pilot window -180 to -160 holds only the pilot pulse.
			AssertCycles(results, "SSCPilot1", Rad(-175), Rad(-175));
			AssertCycles(results, "EventCount", 2, 2);
		}

		[Fact]
		public void UnipolarPercentageThresholdsAreLevelsOfTheCyclesRange()
		{
			// A pulse to 100 from a rest at 20, every window of the injector on it: the default 5 %
			// thresholds lie at 24, where 5 read as a level lies below the whole signal.
			AssertEveryInjectionWindow(delegate(int iDegree) { return iDegree >= -135 && iDegree <= -125 ? 100 : 20; },
				delegate(CCalculation calc) { }, -135, -124, 10, 0.001, 0.002);
		}

		[Fact]
		public void BipolarDetectorsFindTheEventByTheFourLevelsAndTheActiveLevel()
		{
			// A rise to 100 from -135 to -128, an undershoot to -20 to -125, 0 elsewhere, and the same
			// upside down for an active-low injector. Default levels 5, 80, 80 and 5 % lie at 5, 80,
			// -16 and -1: the start is the last quiet sample, the end the first back above -1.
			foreach (string strLevel in new string[] { "High", "Low" })
			{
				float fSign = strLevel == "High" ? 1 : -1;
				AssertEveryInjectionWindow(delegate(int iDegree) { return fSign * (iDegree >= -135 && iDegree <= -128 ? 100 : iDegree >= -127 && iDegree <= -125 ? -20 : 0); },
					delegate(CCalculation calc)
					{
						calc.GlobalProperties.Find("Injector1 Active Level").Value = strLevel;
						calc.GlobalProperties.Find("Injector1 Polarity").Value = "Bipolar";
					}, -136, -124, 12, 0.0012, 0.0024);
			}
		}

		[Fact]
		public void AnActiveLowBipolarInjectorsEventsAreItsDips()
		{
			Hashtable results = RunOn(ActiveLowSignal, new ArrayList(), delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injector1 Active Level").Value = "Low";
				calc.GlobalProperties.Find("Injector1 Polarity").Value = "Bipolar";
				if (calc.Name == "ESC")
					calc.SpecificProperties.Find("Event Number").Value = "2";
			}, "EDC", "ESC", "EventCount");

			// Baseline 10, min 0, max 12: start 9.5, detection 2, inactive detection 11.6 and
			// inactive 10.1. The pilot starts after -176 and ends where the overshoot falls back.
			AssertCycles(results, "EDC", Rad(9), Rad(9));
			AssertCycles(results, "ESC", Rad(-136), Rad(-136));
			AssertCycles(results, "EventCount", 2, 2);
		}

		[Fact]
		public void TheMainPulseOfAnActiveLowInjectorIsItsDeepestOrLargestDip()
		{
			// The pulses of TestRaw upside down: 10 at rest, 0 during each pulse.
			Hashtable results = RunOn(delegate(int iDegree) { return ActiveLowSignal(iDegree) == 0 ? 0 : 10; }, new ArrayList(), delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injector1 Active Level").Value = "Low";
				if (calc.Name == "ESCMain")
					calc.SpecificProperties.Find("Main Injection Detection Method").Value = "Area";
			}, "EDTMain", "ESCMain");

			// Both dips reach 0; by amplitude the first (the pilot, 6 samples) wins, by area the
			// longer main pulse.
			AssertCycles(results, "EDTMain", 0.0006, 0.0012);
			AssertCycles(results, "ESCMain", Rad(-135), Rad(-135));
		}

		[Fact]
		public void AnEventWithoutAnEndLastsNoTime()
		{
			Hashtable results = RunOn(delegate(int iDegree) { return iDegree >= -135 ? 10 : 0; }, new ArrayList(),
				delegate(CCalculation calc) { }, "EDT");

			AssertCycles(results, "EDT", 0, 0);
		}

		[Fact]
		public void TheMainEndOfABipolarInjectorIsCalculated()
		{
			ArrayList messages = new ArrayList();
			Hashtable results = Run(new CCASConfiguration(), messages, delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injector1 Polarity").Value = "Bipolar";
			}, "SECMain");

			Assert.NotNull(results["SECMain"]);
			Assert.DoesNotContain("*** ERROR *** Exception Caught!", messages.ToArray());
		}

		[Fact]
		public void AWindowWithoutAnEventGivesMinus360Degrees()
		{
			Hashtable results = Run(new CCASConfiguration(), new ArrayList(), delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injection Main Start Angle").Value = "0";
				calc.GlobalProperties.Find("Injection Main End Angle").Value = "100";
			}, "SSCMain", "SECMain");

			AssertCycles(results, "SSCMain", Rad(-360), Rad(-360));
			AssertCycles(results, "SECMain", Rad(-360), Rad(-360));
		}

		[Fact]
		public void AbsoluteThresholdsNeedTheInjectorsWireInTheirUnitType()
		{
			Action<CCalculation> voltage = delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injection Threshold Unit Type").Value = "VOLTAGE";
				calc.GlobalProperties.Find("Injection Threshold Units").Value = "V";
			};
			ArrayList messages = new ArrayList();
			CCASConfiguration config = new CCASConfiguration();

			Assert.Empty(Run(config, messages, voltage, "SACMain"));
			Assert.True(messages.Contains("*** ERROR *** Unable to find wire."));

			// An analog wire is read as VOLTAGE whatever its transducer measures.
			CWire wire = new CWire();
			wire.TestObject = Injector();
			wire.Type = WireTypes.Analog;
			wire.Transducer = new CTransducer();
			wire.Transducer.UnitType = "PRESSURE";
			config.Wiring.Wires.Add(wire);
			AssertCycles(Run(config, messages, voltage, "SACMain"), "SACMain", Rad(10), Rad(10));

			messages.Clear();
			Assert.Empty(Run(config, messages, delegate(CCalculation calc)
			{
				calc.GlobalProperties.Find("Injection Threshold Unit Type").Value = "PRESSURE";
			}, "SACMain"));
			Assert.True(messages.Contains("*** ERROR *** Incompatible unit types"));
			Assert.True(messages.Contains("Received: VOLTAGE"));
		}

		[Fact]
		public void ACylinderWithoutAnIgnitionCoilIsAnError()
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "QUATETRA.Calculations.StartAndDuration.dll");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			CCalculationCollection calcList = new CCalculationCollection();
			ArrayList messages = new ArrayList();

			Assert.Equal(1, calculations.Create("SACMain").AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0));
			Assert.True(messages.Contains("ERROR: SACMain: Ignition Coil for Cylinder1 is unavailable."));
			Assert.Equal(0, calcList.Count);
		}

		[Fact]
		public void EventAndRangeFormsWriteTheValuesEnteredBack()
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "QUATETRA.Calculations.StartAndDuration.dll");
			CCalculation edc = calculations.Create("EDC");
			CCalculation sacMain = calculations.Create("SACMain");
			CCalculationProperty range = sacMain.GlobalProperties.Find("Injection Range Settings");
			range.Calculation = sacMain;
			range.Units = new CUnits();
			range.Units.LoadDefaults();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is CStartAndDurationEventPropertyForm || form is CInjectionRangePropertiesForm)
					{
						if (form is CStartAndDurationEventPropertyForm)
							((NumericUpDown)form.Controls.Find("nudEventNumber", true)[0]).Value = 3;
						else
						{
							form.Controls.Find("txtMainStart", true)[0].Text = "-150";
							DataGridView grid = (DataGridView)form.Controls.Find("fpUnipolarThresholds", true)[0].Controls[0];
							grid.CurrentCell = grid[1, 0];
							grid.BeginEdit(true);
							grid.EditingControl.Text = "7";
							grid.EndEdit();
						}
						((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
						return;
					}
			};
			timer.Start();
			try
			{
				Assert.True(edc.GetProperties());
				range.ShowForm(null, null);
			}
			finally { timer.Dispose(); }

			Assert.Equal("3", edc.SpecificProperties.Find("Event Number").Value);
			Assert.Equal("-150", sacMain.GlobalProperties.Find("Injection Main Start Angle").Value);
			Assert.Equal("7", sacMain.GlobalProperties.Find("Injector1 Low To High Threshold").Value);
		}
	}
}
