using System;
using System.Collections;
using System.Windows.Forms;
using Calculations.DualZoneHR;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace DualZoneHR.Tests
{
	#region Test-only traces (picked up as plug-ins from this assembly)
	/// <summary>
	/// Two cycles of 720 samples, one a crank degree from -360 (PerDegree samples a degree where
	/// a test sets it). The volume is V0 up to TDC, grows
	/// smoothly to 2 V0 by 100 degrees and then stays; the cylinder pressure keeps P V = C with
	/// C = P0 V0 in cycle 0 and 1.5 P0 V0 in cycle 1 (an isothermal expansion doing the work C ln 2).
	/// Any other test object reads the sample number as its signal.
	/// </summary>
	public static class Trace
	{
		public const float P0 = 1.0e6f, V0 = 5.0e-4f;
		public static int PerDegree = 1;
		public static float CA(int i) { return -360 + (float)i / PerDegree; }
		public static float V(int i) { return (float)(V0 * (1.5 - 0.5 * Math.Cos(Math.PI * Math.Min(Math.Max(CA(i), 0), 100) / 100))); }
		public static double C(int c) { return (1 + c / 2.0) * P0 * V0; }
		public static float[][] Of(Func<int, int, float> f)
		{
			float[][] a = new float[2][];
			for (int c = 0; c < a.Length; c++)
			{
				a[c] = new float[720 * PerDegree];
				for (int i = 0; i < a[c].Length; i++)
					a[c][i] = f(c, i);
			}
			return a;
		}
	}

	public class TestRaw : CCalculation
	{
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = testObj is CCylinder ? Trace.Of((c, i) => (float)(Trace.C(c) / Trace.V(i))) : Trace.Of((c, i) => i);
			return 0;
		}
	}

	public class TestVol : CCalculation
	{
		public TestVol() { Name = "vol"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of((c, i) => Trace.V(i)); return 0; }
	}

	/// <summary> Instantaneous and window angles alike. </summary>
	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of((c, i) => Trace.CA(i)); return 0; }
	}

	/// <summary> 1000 rpm: 0.12 s a cycle. </summary>
	public class TestTrtime : CCalculation
	{
		public TestTrtime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of((c, i) => i * 0.12f / 720 / Trace.PerDegree); return 0; }
	}

	/// <summary> Depends on the named calculations and keeps their data. </summary>
	public class TestSink : CCalculation
	{
		public ArrayList Inputs = new ArrayList();
		public Hashtable Results = new Hashtable();
		public TestSink() { Name = "Sink"; Settings.Group = "Test"; }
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
		public float At(string strName, int iCycle, int iSample) { return ((float[][])Results[strName])[iCycle][iSample]; }
	}
	#endregion

	public class DualZoneHRTests
	{
		#region Helpers
		private const double R = 8.31446;
		private const int IVC = 210, EVO = 510;	// samples of the cylinder's default -150 and 150 degrees

		/// <summary>
		/// Joins every dual-zone calculation to a sink on Cylinder1 as the program does (dependencies
		/// added down the list, each run once its parents are done), with the given global
		/// property values (name, value, ...), and returns the sink.
		/// </summary>
		private static TestSink Run(CCASConfiguration config, ArrayList messages, ref int iErrors, params string[] astrGlobals)
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "Calculations.DualZoneHR.dll", typeof(TestRaw).Assembly.Location);
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			config.Engine.Cylinders.Add(cylinder);
			CCalculationCollection calcList = new CCalculationCollection();
			for (int i = 0; i < astrGlobals.Length; i += 2)
			{
				CCalculationProperty property = calculations.Create("DZDQ").GlobalProperties.Find(astrGlobals[i]);
				property.Value = astrGlobals[i + 1];
				calcList.GlobalProperties.Add(property);
			}
			TestSink sink = (TestSink)calculations.Create("Sink");
			sink.Inputs = calculations.GetCalculations("All Types", "Dual Zone Heat Release", "Cylinder", false);
			sink.InputSignals.Add(cylinder);
			sink.Configuration = config;
			calcList.Add(sink);
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			for (bool bRan = true; bRan; )
			{
				bRan = false;
				for (int i = 0; i < calcList.Count && !bRan; i++)
				{
					bRan = calcList[i].Status == CalculationStatus.Ready;
					for (int j = 0; j < calcList[i].Parents.Count; j++)
						bRan &= calcList[i].Parents[j].Status == CalculationStatus.Done;
					if (bRan)
						iErrors += calcList[i].Process(calcList, Display(messages), 0);
				}
			}
			return sink;
		}

		/// <summary>
		/// Unburned temperature at intake valve closing, by hand: the charge is the intake air of
		/// 0.008 m3/s over the 0.12 s cycle at 101325 Pa, its C8H18 at an air-fuel ratio of 14.7 and
		/// the exhaust (101325 Pa, 800 K) trapped in the 2 V0 at exhaust valve closing; T = P V / (n R).
		/// </summary>
		private static double TuAtIVC(int iCycle, double dIntakeTemperature)
		{
			double dAir = 101325 * 0.008 * 0.12 / (R * dIntakeTemperature);
			double dMoles = dAir * (1 + 0.028966 / 14.7 / (8 * 0.0120107 + 18 * 0.00100794)) + 101325 * 2 * Trace.V0 / (R * 800);
			return Trace.C(iCycle) / (dMoles * R);
		}
		#endregion

		[Fact]
		public void IsothermalExpansionReleasesItsWorkPlusTheRiseOfInternalEnergy()
		{
			ArrayList messages = new ArrayList();
			int iErrors = 0;
			TestSink sink = Run(new CCASConfiguration(), messages, ref iErrors,
				DZHR_PropertyNames.DZHRRelativeHumidityValue, "0", DZHR_PropertyNames.DZHREGRValue, "0");

			Assert.Equal(0, iErrors);
			Assert.Equal(33, sink.Inputs.Count);
			foreach (string strName in sink.Inputs)
				Assert.Equal(2, ((float[][])sink.Results[strName]).Length);
			for (int c = 0; c < 2; c++)
			{
				float[] hr = ((float[][])sink.Results["DZHR"])[c];
				Assert.Equal(0, hr[IVC + 100]);
				Assert.Equal(TuAtIVC(c, 300), sink.At("Tu", c, IVC), 0.0002 * TuAtIVC(c, 300));
				// First law: Q = work C ln 2 + U(end) - U(IVC), U = P V / (k - 1) summed over the zones.
				double dUStart = Trace.C(c) / (sink.At("ku", c, IVC) - 1);
				double dUEnd = Trace.C(c) / (2 * Trace.V0) * (sink.At("Vu", c, EVO - 1) / (sink.At("ku", c, EVO - 1) - 1) + sink.At("Vb", c, EVO - 1) / (sink.At("kb", c, EVO - 1) - 1));
				double dHeat = Trace.C(c) * Math.Log(2) + dUEnd - dUStart;
				Assert.Equal(dHeat, hr[EVO], 0.01 * dHeat);
				Assert.Equal(2 * Trace.V0, sink.At("Vu", c, EVO - 1) + sink.At("Vb", c, EVO - 1), 1e-6);
				// Totals are per cycle; the 10 % burn point ends the 0-10 % burn from ignition at -20 degrees.
				float fMax = hr[0];
				foreach (float f in hr)
					fMax = Math.Max(fMax, f);
				Assert.Equal(fMax, sink.At("DZHRTOT", c, 0));
				int i10 = Array.FindIndex(hr, f => f >= 0.1f * fMax);
				Assert.Equal(Trace.CA(i10) * Math.PI / 180, sink.At("DZCA", c, 0), 5);
				Assert.Equal((Trace.CA(i10) + 20) * Math.PI / 180, sink.At("DZBURN", c, 0), 5);
			}
			Assert.NotEqual(sink.At("DZHRTOT", 0, 0), sink.At("DZHRTOT", 1, 0));
		}

		[Fact]
		public void RatesAreInJoulesPerRadianAtHalfADegreeASample()
		{
			ArrayList messages = new ArrayList();
			int iErrors = 0;
			Trace.PerDegree = 2;
			try
			{
				TestSink sink = Run(new CCASConfiguration(), messages, ref iErrors,
					DZHR_PropertyNames.DZHRRelativeHumidityValue, "0", DZHR_PropertyNames.DZHREGRValue, "0");

				Assert.Equal(0, iErrors);
				for (int c = 0; c < 2; c++)
				{
					// The heat at EVO is the sum of the rate over the half degrees (in radians) before it.
					double dDQ = 0, dRoHR = 0;
					int iPeak = 0;
					for (int i = 0; i < 2 * EVO; i++)
					{
						dDQ += sink.At("DZDQ", c, i) * Math.PI / 360;
						dRoHR += sink.At("RoDZHR", c, i) * Math.PI / 360;
						iPeak = sink.At("RoDZHR", c, i) > sink.At("RoDZHR", c, iPeak) ? i : iPeak;
					}
					Assert.Equal(sink.At("DZHR", c, 2 * EVO), dDQ, 0.001 * dDQ);
					Assert.Equal(sink.At("DZHR", c, 2 * EVO), dRoHR, 0.001 * dRoHR);
					// The peak rate and its angle likewise in J/rad and radians.
					Assert.Equal(sink.At("RoDZHR", c, iPeak), sink.At("MRoDZHR", c, 0), 0.0001 * sink.At("RoDZHR", c, iPeak));
					Assert.Equal(Trace.CA(iPeak) * Math.PI / 180, sink.At("LMRoDZHR", c, 0), 5);
				}
			}
			finally { Trace.PerDegree = 1; }
		}

		[Fact]
		public void IntakeTemperatureAveragedOverARangeOfItsSignal()
		{
			CCASConfiguration config = new CCASConfiguration();
			CGenericTestObject signal = new CGenericTestObject();
			signal.Name = "Generic1";
			signal.Alias = "TIn";
			config.Engine.GenericTestObjects.Add(signal);
			ArrayList messages = new ArrayList();
			int iErrors = 0;
			// The signal is the sample number: -180 to 0 degrees are samples 180 to 360, averaging 270 K.
			TestSink sink = Run(config, messages, ref iErrors,
				DZHR_PropertyNames.DZHRRelativeHumidityValue, "0", DZHR_PropertyNames.DZHREGRValue, "0",
				DZHR_PropertyNames.DZHRIntakeTemperatureType, "Average Over Range", DZHR_PropertyNames.DZHRIntakeTemperatureSignal, "TIn");

			Assert.Equal(0, iErrors);
			Assert.Equal(TuAtIVC(0, 270), sink.At("Tu", 0, IVC), 0.0002 * TuAtIVC(0, 270));
		}

		[Fact]
		public void AllExhaustRecirculatedIsAZeroDivisionReported()
		{
			ArrayList messages = new ArrayList();
			int iErrors = 0;
			Run(new CCASConfiguration(), messages, ref iErrors, DZHR_PropertyNames.DZHREGRValue, "100");

			Assert.Equal(2, iErrors);
			Assert.Contains("*** ERROR ***  (100 - EGRRate) = 0", messages.ToArray());
		}

		[Fact]
		public void PropertyFormsWriteTheEnteredValuesToTheirCalculations()
		{
			CDZHRBURN burn = new CDZHRBURN();
			Answer("txtStart", "5", "txtEnd", "90");
			Assert.True(burn.GetProperties());
			Assert.Equal("DZBURN0590", burn.Alias);

			CDZHRCA ca = new CDZHRCA();
			Answer("txtLocation", "50");
			Assert.True(ca.GetProperties());
			Assert.Equal("DZCA50", ca.Alias);
		}

		/// <summary> Types the values (control name, text, ...) into the next dialog shown and presses OK. </summary>
		private static void Answer(params string[] astrEntries)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.Modal)
					{
						timer.Dispose();
						for (int i = 0; i < astrEntries.Length; i += 2)
							form.Controls.Find(astrEntries[i], true)[0].Text = astrEntries[i + 1];
						((Button)form.AcceptButton).PerformClick();
						return;
					}
			};
			timer.Start();
		}
	}
}
