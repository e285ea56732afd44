using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Burn;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Burn.Tests
{
	#region Test-only inputs (picked up as plug-ins from this assembly)
	/// <summary>
	/// Two cycles on a 1 degree grid from -180 to 179 at a constant volume of 0.5. Cylinder1's
	/// pressure is 10 up to TDC, rises by 0.125 s a degree to 10 + 5 s at 40, holds, and drops by
	/// 0.125 s at 90 (s = 1 in the first cycle, 2 in the second), so the burned fraction is θ / 40
	/// from TDC to 40, 1 until 90 and 0.975 after. Coil1 is at 5 from -50 up to TDC and 0 elsewhere;
	/// any other object stays at 10.
	/// </summary>
	public static class Trace
	{
		public const int Cycles = 2;
		public static readonly float[] CA = Of(i => i - 180);
		public static float[] Of(Func<int, float> f)
		{
			float[] a = new float[360];
			for (int i = 0; i < a.Length; i++)
				a[i] = f(i);
			return a;
		}
		public static float Signal(string strObject, int iCycle, float fCA)
		{
			float s = iCycle + 1;
			if (strObject == "Coil1")
				return fCA >= -50 && fCA < 0 ? 5 : 0;
			if (strObject != "Cylinder1" || fCA <= 0)
				return 10;
			return fCA <= 40 ? 10 + 0.125f * s * fCA : fCA < 90 ? 10 + 5 * s : 10 + 5 * s - 0.125f * s;
		}
		/// <summary> The burned fraction by hand: (p - 10) / 5 s, 0.975 from 90 on. </summary>
		public static float Burned(int iCycle, float fCA) { return (Signal("Cylinder1", iCycle, fCA) - 10) / (5 * (iCycle + 1)); }
		public static float Rad(double dDegrees) { return (float)(dDegrees * Math.PI / 180); }
	}

	public class TestRaw : CCalculation
	{
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[Trace.Cycles][];
			for (int c = 0; c < Data.Length; c++)
				Data[c] = Trace.Of(i => Trace.Signal(testObj.Name, c, Trace.CA[i]));
			return 0;
		}
	}

	/// <summary> Instantaneous and window angles alike. </summary>
	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = new float[][] { Trace.CA, Trace.CA }; return 0; }
	}

	public class TestVol : CCalculation
	{
		public TestVol() { Name = "vol"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = new float[][] { Trace.Of(i => 0.5f) }; return 0; }
	}

	public class TestTrtime : CCalculation
	{
		public TestTrtime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = new float[][] { Trace.Of(i => i * 1e-4f) }; return 0; }
	}

	/// <summary> Stands in for the main injection start (002): -30 degrees each cycle. </summary>
	public class TestSSCMain : CCalculation
	{
		public TestSSCMain() { Name = "SSCMain"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { new float[] { Trace.Rad(-30) }, new float[] { Trace.Rad(-30) } };
			return 0;
		}
	}

	/// <summary> Stands in for the peak pressure location (012): 10 degrees each cycle. </summary>
	public class TestPeakLoc : CCalculation
	{
		public TestPeakLoc() { Name = "Peak Loc"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { new float[] { Trace.Rad(10) }, new float[] { Trace.Rad(10) } };
			return 0;
		}
	}

	/// <summary> Keeps the data of the calculations it depends on, named by alias. </summary>
	public class TestProbe : CCalculation
	{
		public string[] Aliases = new string[0];
		public Hashtable Results = new Hashtable();
		public TestProbe() { Name = "Probe"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			foreach (string strAlias in Aliases)
				iErrors += AddDependency(testObj, strAlias, calcList, calculations, globalProperties, display, iIndentLevel);
			return iErrors;
		}
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			foreach (string strAlias in Aliases)
				Results[strAlias] = Parents.FindAlias(strAlias, testObj).Data;
			return 0;
		}
		public float At(string strAlias, int iCycle, int i = 0) { return ((float[][])Results[strAlias])[iCycle][i]; }
	}
	#endregion

	public class BurnTests
	{
		#region Helpers
		/// <summary>
		/// Cylinder1 with Coil1 (fires on the positive edge, thresholds 2.5 V) and Injector1, in a
		/// configuration with a 1 degree encoder and the coil wired in volts.
		/// </summary>
		private static CCylinder Cylinder(out CCASConfiguration config)
		{
			config = new CCASConfiguration();
			config.Instruments.Encoders.Add(new CEncoder());
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			CIgnitionCoil coil = new CIgnitionCoil();
			coil.Name = "Coil1";
			coil.Alias = "Coil1";
			coil.FiringEdge = IgnitionCoilFiringEdges.Positive;
			coil.LowToHighTransition = 2.5f;
			coil.HighToLowTransition = 2.5f;
			coil.AssociatedCylinders.Add(cylinder);
			cylinder.IgnitionCoil = coil;
			cylinder.Injector = new CInjector();
			cylinder.Injector.Name = "Injector1";
			CWire wire = new CWire();
			wire.TestObject = coil;
			wire.DisplayUnit = "V";
			config.Wiring.Wires.Add(wire);
			return cylinder;
		}

		/// <summary>
		/// Joins the calculations on the cylinder as the program does (every calculation of the
		/// growing list adds its dependencies, the global properties shared, both exponents 1.25 and
		/// the given name / value pairs set), then processes each once its parents are done;
		/// returns the error count.
		/// </summary>
		private static int Run(CCalculations calculations, CCASConfiguration config, CCylinder cylinder, ArrayList messages, string[] globals, params CCalculation[] calcs)
		{
			CCalculationCollection calcList = new CCalculationCollection();
			foreach (CCalculation calc in calcs)
			{
				calc.InputSignals.Add(cylinder);
				calc.Configuration = config;
				calcList.Add(calc);
			}
			calcList.RefreshGlobalProperties();
			calcList.GlobalProperties.Find(cylinder.Name + " Polytropic Compression").Value = "1.25";
			calcList.GlobalProperties.Find(cylinder.Name + " Polytropic Expansion").Value = "1.25";
			for (int i = 0; i < globals.Length; i += 2)
				calcList.GlobalProperties.Find(globals[i]).Value = globals[i + 1];
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			for (bool bRan = true; bRan; )
			{
				bRan = false;
				for (int i = 0; i < calcList.Count && !bRan; i++)
				{
					CCalculation calc = calcList[i];
					bool bReady = calc.Status == CalculationStatus.Ready;
					for (int j = 0; j < calc.Parents.Count; j++)
						bReady &= calc.Parents[j].Status == CalculationStatus.Done;
					if (bReady)
					{
						iErrors += calc.Process(calcList, Display(messages), 0);
						bRan = true;
					}
				}
			}
			return iErrors;
		}

		private static CCalculation Create(CCalculations calculations, string strName, params string[] properties)
		{
			CCalculation calc = calculations.Create(strName);
			for (int i = 0; i < properties.Length; i += 2)
				calc.SpecificProperties.Find(properties[i]).Value = properties[i + 1];
			return calc;
		}

		private static TestProbe Probe(CCalculations calculations, params string[] aliases)
		{
			TestProbe probe = (TestProbe)calculations.Create("Probe");
			probe.Aliases = aliases;
			return probe;
		}

		/// <summary> Runs show, which opens a modal dialog, and lets enter fill in the dialog of type T once it is up. </summary>
		private static void WithDialog<T>(MethodInvoker show, Action<T> enter) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible)
					{
						timer.Stop();
						enter((T)form);
						break;
					}
			};
			timer.Start();
			try { show(); }
			finally { timer.Dispose(); }
		}

		private static Control Find(Form form, string strControl) { return form.Controls.Find(strControl, true)[0]; }

		/// <summary>
		/// The calculations with the plug-in and the test inputs. The saved file keeps no
		/// QUATETRA.* library (LoadDefaults takes those from beside the program, the SDK folder
		/// under the test host), so the plug-in is added again from the build folder and the
		/// references refreshed, as Load does with the defaults.
		/// </summary>
		private static CCalculations Load()
		{
			string strPlugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.Burn.dll");
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", typeof(TestRaw).Assembly.Location);
			calculations.References.Assemblies.Add(new CCalculationAssembly(strPlugIn, true, false));
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}
		#endregion

		[Fact]
		public void BurnedFractionOfAKnownPressureRiseThroughTheChain()
		{
			CCalculations calculations = Load();
			CCASConfiguration config;
			CCylinder cylinder = Cylinder(out config);
			TestProbe probe = Probe(calculations, "RasWi", "RasWiDeriv", "CAEOC", "RasWiDuration", "CA10", "CA00", "Burn1290", "BCOG", "CASOC", "PIGN", "DilPar");
			ArrayList messages = new ArrayList();
			int iErrors = 0;

			Assert.Equal(0, DismissingDialogs(delegate
			{
				iErrors = Run(calculations, config, cylinder, messages, new string[0], calculations.Create("RasWiDuration"),
					calculations.Create("CA"), Create(calculations, "CA", "Location", "0"), Create(calculations, "Burn", "Start", "12", "End", "90"),
					Create(calculations, "BCOG", "Start", "12", "End", "88"), calculations.Create("CASOC"), calculations.Create("PIGN"),
					calculations.Create("DilPar"), probe);
			}));
			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			for (int c = 0; c < Trace.Cycles; c++)
			{
				for (int i = 1; i < Trace.CA.Length; i++)
				{
					Assert.Equal(Trace.Burned(c, Trace.CA[i]), probe.At("RasWi", c, i), 5);
					// Per radian: the fraction of one degree times 180 / pi.
					Assert.Equal((Trace.Burned(c, Trace.CA[i]) - Trace.Burned(c, Trace.CA[i - 1])) * 180 / Math.PI, probe.At("RasWiDeriv", c, i), 4);
				}
				// The burn ends where the fraction falls, at 90; it starts at 1, the first burned degree.
				Assert.Equal(Trace.Rad(90), probe.At("CAEOC", c), 5);
				Assert.Equal(Trace.Rad(89), probe.At("RasWiDuration", c), 5);
				// 10 % of the final 0.975 is passed at 4 degrees; a location of 0 gives the ignition (-20).
				Assert.Equal(Trace.Rad(4), probe.At("CA10", c), 5);
				Assert.Equal(Trace.Rad(-20), probe.At("CA00", c), 5);
				// 12 % at 5 degrees, 90 % of 0.975 at 36.
				Assert.Equal(Trace.Rad(31), probe.At("Burn1290", c), 5);
				// Equal increments from 5 to 36 (12 % to 88 %): their centre, 20.5.
				Assert.Equal(Trace.Rad(20.5), probe.At("BCOG", c), 5);
				// The release smoothed over +-3 degrees is last zero at -3, searching from -20.
				Assert.Equal(Trace.Rad(-3), probe.At("CASOC", c), 5);
				Assert.Equal(10, probe.At("PIGN", c), 5);
			}
			// At -35, 10 and 55: p2 / p1 = 1 + 1.25 s / 10, p3 / p1 = 1 + 5 s / 10, so the ratio of
			// their excesses is 0.25 and the parameter p3 / p1 + 0.125 - 1.275.
			Assert.Equal(0.35, probe.At("DilPar", 0), 5);
			Assert.Equal(0.85, probe.At("DilPar", 1), 5);
		}

		[Fact]
		public void BurnDurationTakesBothPercentagesOfTheFinalBurnedFraction()
		{
			CCalculations calculations = Load();
			CCASConfiguration config;
			CCylinder cylinder = Cylinder(out config);
			CCalculation burn = Create(calculations, "Burn", "Start", "51", "End", "90");
			TestProbe probe = Probe(calculations, burn.Alias);
			ArrayList messages = new ArrayList();
			int iErrors = 0;

			DismissingDialogs(delegate { iErrors = Run(calculations, config, cylinder, messages, new string[0], burn, probe); });
			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			// 51 % of the final 0.975 is passed at 20 degrees, 90 % of it at 36.
			for (int c = 0; c < Trace.Cycles; c++)
				Assert.Equal(Trace.Rad(16), probe.At(burn.Alias, c), 5);
		}

		[Fact]
		public void PressureAtIgnitionAndStartOfCombustionOverDecimalWindows()
		{
			CCalculations calculations = Load();
			CCASConfiguration config;
			CCylinder cylinder = Cylinder(out config);
			TestProbe probe = Probe(calculations, "PIGN", "CASOC");
			ArrayList messages = new ArrayList();
			int iErrors = 0;

			DismissingDialogs(delegate { iErrors = Run(calculations, config, cylinder, messages, new string[0], calculations.Create("CA"),
				Create(calculations, "PIGN", "Averaging Window", "2.5"), Create(calculations, "CASOC", "Smoothing Window", "2.5"), probe); });
			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			Assert.Equal(10, probe.At("PIGN", 0), 5);
			// 2.5 degrees takes in the whole encoder degree 3, so the release is last zero at -3.
			Assert.Equal(Trace.Rad(-3), probe.At("CASOC", 0), 5);
		}

		[Fact]
		public void IgnitionTimingFromTheCoilSignalAndTheDelaysMeasuredFromIt()
		{
			CCalculations calculations = Load();
			CCASConfiguration config;
			CCylinder cylinder = Cylinder(out config);
			TestProbe probe = Probe(calculations, "CAIGN", "DWELL", "IgnDelay", "IGPP Delay", "CASOC");
			ArrayList messages = new ArrayList();
			int iErrors = 0;

			Assert.Equal(0, DismissingDialogs(delegate
			{
				iErrors = Run(calculations, config, cylinder, messages, new string[] { "Ignition Type", "Signal" },
					calculations.Create("DWELL"), calculations.Create("IgnDelay"), calculations.Create("IGPP Delay"),
					Create(calculations, "CASOC", "Start Of Search Region", "CAIGN"), probe);
			}));
			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			for (int c = 0; c < Trace.Cycles; c++)
			{
				// The coil falls at TDC after charging from -50; injection at -30, peak at 10.
				Assert.Equal(0, probe.At("CAIGN", c), 5);
				Assert.Equal(Trace.Rad(50), probe.At("DWELL", c), 5);
				Assert.Equal(Trace.Rad(30), probe.At("IgnDelay", c), 5);
				Assert.Equal(Trace.Rad(10), probe.At("IGPP Delay", c), 5);
				// Searched from the ignition on, no smoothed release is zero before the peak: the
				// start of the search is the answer.
				Assert.Equal(0, probe.At("CASOC", c), 5);
			}
		}

		[Fact]
		public void DwellOfACylinderWithoutACoilIsAnError()
		{
			CCalculations calculations = Load();
			CCalculation dwell = calculations.Create("DWELL");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			ArrayList messages = new ArrayList();

			Assert.Equal(1, dwell.AddDependencies(cylinder, new CCalculationCollection(), calculations, new CCalculationPropertyCollection(), Display(messages), 0));
			Assert.Contains("ERROR: DWELL: Ignition Coil for Cylinder1 is unavailable.", messages.ToArray());
		}

		[Fact]
		public void BurnFormWritesTheEnteredPercentages()
		{
			CBurn burn = (CBurn)Load().Create("Burn");
			bool bOK = false;

			WithDialog<CBurnPropertiesForm>(delegate { bOK = burn.GetProperties(); }, delegate(CBurnPropertiesForm form)
			{
				Find(form, "txtStart").Text = "25";
				Find(form, "txtEnd").Text = "75";
				((Button)Find(form, "btnOK")).PerformClick();
			});
			Assert.True(bOK);
			Assert.Equal("75", burn.SpecificProperties.Find("End").Value);
			Assert.Equal("Burn2575", burn.Alias);
		}

		[Fact]
		public void CAFormWritesACustomLocationAndRefusesOneOutOfRange()
		{
			CCA ca = (CCA)Load().Create("CA");
			bool bOK = false;

			WithDialog<CCAPropertiesForm>(delegate { bOK = ca.GetProperties(); }, delegate(CCAPropertiesForm form)
			{
				((RadioButton)Find(form, "radioCustom")).Checked = true;
				Find(form, "txtCustom").Text = "25";
				((Button)Find(form, "btnOK")).PerformClick();
			});
			Assert.True(bOK);
			Assert.Equal("CA25", ca.Alias);

			// A custom location past 100 is refused with an error and the dialog stays open.
			using (CCAPropertiesForm form = new CCAPropertiesForm())
			{
				form.Show();
				((RadioButton)Find(form, "radioCustom")).Checked = true;
				Find(form, "txtCustom").Text = "150";
				form.DialogResult = DialogResult.OK;
				Assert.Equal(1, DismissingDialogs(form.Close));
				Assert.True(form.Visible);
			}
		}
	}
}
