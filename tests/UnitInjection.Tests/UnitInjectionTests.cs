using System;
using System.Collections;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.UnitInjection;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace UnitInjection.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary>
	/// Four cycles of 720 samples, one a degree from -180, cycle c shifted by c degrees. Injector
	/// line pressure: 2 up to 65, then rising by 0.5 a degree. Needle lift (P = 2^-13): 2.5 P at
	/// the first two samples, 0 until 10, a pilot rising by P a degree to 3 P at 13, held to 20,
	/// back to 0 at 21, then the main lift rising by P/2 a degree from 30 to 5 P at 40, held.
	/// With Seated, the needle rests on P before each rise: 2 P, P from 5, the pilot rising by P a
	/// degree from 10 to 4 P at 13, held to 20, 2 P from 21, P from 25, then the main lift rising
	/// by P/2 a degree from 30 to 6 P at 40, held.
	/// </summary>
	public class TestRaw : CCalculation
	{
		public const float P = 1f / 8192;
		public static bool Seated;
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[4][];
			for (int c = 0; c < Data.Length; c++)
			{
				Data[c] = new float[720];
				for (int i = 0; i < 720; i++)
				{
					float a = i - 180 - c;
					if (testObj is CInjector)
						Data[c][i] = a <= 65 ? 2 : 2 + 0.5f * (a - 65);
					else if (Seated)
						Data[c][i] = a < 5 ? 2 * P : a <= 10 ? P : a <= 13 ? P * (a - 9) : a <= 20 ? 4 * P
							: a < 25 ? 2 * P : a <= 30 ? P : a <= 40 ? P + P / 2 * (a - 30) : 6 * P;
					else
						Data[c][i] = i < 2 ? 2.5f * P : a <= 10 ? 0 : a <= 13 ? P * (a - 10) : a <= 20 ? 3 * P
							: a <= 30 ? 0 : a <= 40 ? P / 2 * (a - 30) : 5 * P;
				}
			}
			return 0;
		}
	}

	/// <summary> Instantaneous and window angles alike: -180 to 539. </summary>
	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[3][];
			for (int r = 0; r < 3; r++)
			{
				Data[r] = new float[720];
				for (int i = 0; i < 720; i++)
					Data[r][i] = i - 180;
			}
			return 0;
		}
	}

	/// <summary> Engine speed, 2000 rev/min in each cycle. </summary>
	public class TestRpm : CCalculation
	{
		public TestRpm() { Name = "RPM"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[4][];
			for (int c = 0; c < Data.Length; c++)
				Data[c] = new float[] { 2000 };
			return 0;
		}
	}

	/// <summary> Keeps the data of the results it depends on. </summary>
	public class Sink : CCalculation
	{
		public string[] Inputs = new string[0];
		public Hashtable Results = new Hashtable();
		public Sink() { Name = "Sink"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			foreach (string strName in Inputs)
				iErrors += AddDependency(testObj, strName, calcList, calculations, globalProperties, display, iIndentLevel);
			return iErrors;
		}
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			foreach (string strName in Inputs)
				Results[strName] = Parents.Find(strName, testObj).Data;
			return 0;
		}
	}
	#endregion

	public class UnitInjectionTests
	{
		#region Helpers
		private static CCalculations Load()
		{
			return LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "QUATETRA.Calculations.UnitInjection.dll", typeof(TestRaw).Assembly.Location);
		}

		/// <summary>
		/// A unit injector wired to a pressure transducer, with a needle, an associated cylinder
		/// whose BDC offset is 2 degrees and a nozzle limit pressure of 3; the whole run, with its
		/// sink, in one list, the needle lift used and the given global name / value pairs set.
		/// </summary>
		private static int Run(CCalculations calculations, bool bDualSpring, bool bUnitInjection, string strUseTangent,
			Sink sink, ArrayList messages, params string[] globals)
		{
			CCASConfiguration config = new CCASConfiguration();
			config.CommonSettings.CommonAttributes.InjectorCommonAttributes.DualSpring = bDualSpring;
			config.CommonSettings.CommonAttributes.InjectorCommonAttributes.UnitInjection = bUnitInjection;
			CInjector injector = new CInjector();
			injector.Name = "Injector1";
			injector.Alias = "Inj1";
			injector.MaximumNeedleLift = 4 * TestRaw.P;
			injector.NozzleLimitPressure = 3;
			injector.Needle = new CNeedleLift();
			injector.Needle.Name = "Needle1";
			injector.AssociatedCylinder = new CCylinder();
			injector.AssociatedCylinder.BDCOffset = 2;
			CWire wire = new CWire();
			wire.TestObject = injector;
			wire.Transducer = new CAbsolutePressureTransducer();
			config.Wiring.Wires.Add(wire);

			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation boi = calculations.Create("BOI");
			for (int i = 0; i < boi.GlobalProperties.Count; i++)
				calcList.GlobalProperties.Add(boi.GlobalProperties[i]);
			calcList.GlobalProperties.Find("Use Needle Lift").Value = "True";
			calcList.GlobalProperties.Find("Use Tangent").Value = strUseTangent;
			for (int i = 0; i < globals.Length; i += 2)
				calcList.GlobalProperties.Find(globals[i]).Value = globals[i + 1];
			sink.InputSignals.Add(injector);
			sink.Configuration = config;
			calcList.Add(sink);

			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			for (bool bRan = true; bRan; )
			{
				bRan = false;
				for (int i = 0; i < calcList.Count && !bRan; i++)
				{
					bool bReady = calcList[i].Status == CalculationStatus.Ready;
					for (int j = 0; j < calcList[i].Parents.Count; j++)
						bReady &= calcList[i].Parents[j].Status == CalculationStatus.Done;
					if (bReady)
					{
						iErrors += calcList[i].Process(calcList, Display(messages), 0);
						bRan = true;
					}
				}
			}
			return iErrors;
		}

		private static Sink Sink(params string[] inputs)
		{
			Sink sink = new Sink();
			sink.Inputs = inputs;
			return sink;
		}

		/// <summary> The result of each cycle, in degrees. </summary>
		private static void AssertDegrees(Sink sink, string strName, float fCycle0)
		{
			float[][] data = (float[][])sink.Results[strName];
			Assert.Equal(4, data.Length);
			for (int c = 0; c < data.Length; c++)
				Assert.Equal(fCycle0 + c, data[c][0] * 180 / Math.PI, 3);
		}
		#endregion

		[Fact]
		public void BeginAndEndOfInjectionAndBeginOfPressureOfAKnownInjection()
		{
			CCalculations calculations = Load();
			Assert.Equal(new ArrayList { "BOI", "BOI2", "BOP", "DOI", "EOI", "IM" }, calculations.GetCalculations("All Types", "Unit Injection", "Injector", false));
			Sink sink = Sink("BOI", "BOI2", "EOI", "BOP");
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(calculations, true, true, "True", sink, messages));
			// Tangents at the steepest rise: the pilot for BOI and EOI, the main lift after the steepest fall for BOI2.
			AssertDegrees(sink, "BOI", 10);
			AssertDegrees(sink, "EOI", 10);
			AssertDegrees(sink, "BOI2", 30);
			// The window -60..60 averages 2; 3 is first passed at 68, less the 2 degree BDC offset.
			AssertDegrees(sink, "BOP", 66);
		}

		[Fact]
		public void TangentAveragesEachSeatedSampleOnce()
		{
			Sink sink = Sink("BOI", "BOI2", "EOI");
			TestRaw.Seated = true;
			try
			{
				Assert.Equal(0, Run(Load(), true, true, "True", sink, new ArrayList()));
			}
			finally
			{
				TestRaw.Seated = false;
			}
			// The seated level averages to P, where each tangent meets it.
			AssertDegrees(sink, "EOI", 10);
			AssertDegrees(sink, "BOI", 10);
			AssertDegrees(sink, "BOI2", 30);
		}

		[Fact]
		public void ThresholdCountsOnlyARiseAfterTheNeedleWasBelowIt()
		{
			Sink sink = Sink("BOI");

			Assert.Equal(0, Run(Load(), false, true, "False", sink, new ArrayList()));
			// 50 % of 4 P is first passed at 13, not at the lifted start of the trace.
			AssertDegrees(sink, "BOI", 13);
		}

		[Fact]
		public void PressureMethodMovesTheCrossingEarlierByTheWaveTravelInDegrees()
		{
			Sink sink = Sink("BOI", "BOI2", "EOI");

			Assert.Equal(0, Run(Load(), true, true, "True", sink, new ArrayList(), "Use Needle Lift", "False", "Fuel Sound Velocity", "1200"));
			// The line pressure passes 3 at 68. Over 0.4 m at 1200 m/s the wave takes 1/3000 s, in
			// which the crank turns 2000 / 60 * 360 / 3000 = 4 degrees.
			AssertDegrees(sink, "BOI", 64);
			AssertDegrees(sink, "BOI2", 64);
			AssertDegrees(sink, "EOI", 64);
		}

		[Fact]
		public void UnitInjectionAndADualSpringInjectorAreRequired()
		{
			CCalculations calculations = Load();
			ArrayList messages = new ArrayList();

			Assert.NotEqual(0, Run(calculations, true, false, "True", Sink("BOI"), messages));
			Assert.Contains("*** ERROR *** This calculation is only valid for unit injection.", messages.ToArray());
			Assert.NotEqual(0, Run(calculations, false, true, "True", Sink("BOI2"), messages));
			Assert.Contains("*** ERROR *** This calculation is only valid for dual spring injectors.", messages.ToArray());
		}

		[Fact]
		public void SettingsFormWritesTheValuesEnteredBackToTheProperties()
		{
			CCalculation eoi = new CEOI();
			CCalculationProperty settings = eoi.GlobalProperties.Find("Unit Injection Settings");
			settings.Calculation = eoi;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is CUnitInjectionSettingsForm && form.Visible)
					{
						timer.Stop();
						Func<string, Control> find = delegate(string strName) { return form.Controls.Find(strName, true)[0]; };
						((CheckBox)find("chkUseNeedleLift")).Checked = true;
						((RadioButton)find("rbnThresholdMethod")).Checked = true;
						find("txtInjection1Threshold").Text = "40";
						find("txtInjection2Threshold").Text = "70";
						find("txtSoundVelocityOfFuel").Text = "1400";
						((Button)find("btnOK")).PerformClick();
						return;
					}
			};
			timer.Start();
			settings.ShowForm(null, null);
			timer.Dispose();

			Assert.Equal("True", eoi.GlobalProperties.Find("Use Needle Lift").Value);
			Assert.Equal("False", eoi.GlobalProperties.Find("Use Tangent").Value);
			Assert.Equal("40", eoi.GlobalProperties.Find("Injection 1 Threshold").Value);
			Assert.Equal("70", eoi.GlobalProperties.Find("Injection 2 Threshold").Value);
			Assert.Equal("1400", eoi.GlobalProperties.Find("Fuel Sound Velocity").Value);
		}
	}
}
