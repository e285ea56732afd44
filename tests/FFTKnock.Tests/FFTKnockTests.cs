using System;
using System.Collections;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace FFTKnock.Tests
{
	#region Test-only signals (picked up as plug-ins from this assembly)
	/// <summary>
	/// Two cycles of a 64-sample knock window sampled at 100 kHz (bins of 1562.5 Hz): sines of
	/// amplitude A at bin 5 (7812.5 Hz, band 1), B at bin 6 (9375 Hz, band 2), C at bin 2 (3125 Hz,
	/// below 4000 Hz) and D at bin 10 (15625 Hz, in no band).
	/// </summary>
	public static class Window
	{
		public const float A = 1000, B = 2000, C = 4000, D = 8000;
		public static float Sample(int j)
		{
			Func<int, double> sine = k => Math.Sin(2 * Math.PI * k * j / 64);
			return (float)(A * sine(5) + B * sine(6) + C * sine(2) + D * sine(10));
		}
		public static float[][] Cycles()
		{
			float[][] a = new float[2][];
			for (int c = 0; c < a.Length; c++)
			{
				a[c] = new float[64];
				for (int j = 0; j < a[c].Length; j++)
					a[c][j] = Sample(j);
			}
			return a;
		}
	}

	public class TestRaw : CCalculation
	{
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Window.Cycles(); return 0; }
	}

	public class TestKnockWindow : CCalculation
	{
		public TestKnockWindow() { Name = "FFTKnockWindow"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Window.Cycles(); return 0; }
	}

	/// <summary> Keeps the data of the FFT knock results it depends on. </summary>
	public class TestSink : CCalculation
	{
		public static readonly string[] Inputs = { "KnockEnergy", "KnockEnergyBin1", "KnockEnergyBin2", "KnockEnergyBin3", "FFTKnockEnergy" };
		public Hashtable Results = new Hashtable();
		public TestSink() { Name = "Sink"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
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

	public class FFTKnockTests
	{
		#region Helpers
		/// <summary>
		/// Joins the sink to the FFT knock results on Cylinder1, lets prepare change the KnockEnergy
		/// settings, and processes every calculation once its parents are done, as the program does.
		/// Returns the errors counted.
		/// </summary>
		private static int Run(TestSink sink, Action<CCalculationPropertyCollection> prepare, ArrayList messages)
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "Calculations.FFTKnock.dll", typeof(TestRaw).Assembly.Location);
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			CCalculationCollection calcList = new CCalculationCollection();
			sink.InputSignals.Add(cylinder);
			calcList.Add(sink);
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			prepare(calcList.FindAlias("KnockEnergy", cylinder).GlobalProperties);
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

		private static float Value(TestSink sink, string strName, int iCycle)
		{
			return ((float[][])sink.Results[strName])[iCycle][0];
		}
		#endregion

		/// <summary>
		/// A sine of amplitude a in a 64-sample window has a bin magnitude of 32 a; the energy is
		/// twice that over the time-based size, 63 here (the index where the window's last value
		/// starts: no sample repeats it), so band 1 holds 64 A / 63, band 2 64 B / 63, band 3
		/// (11 to 12 kHz, between bins 7 and 8) nothing, and the 3125 Hz and 15625 Hz sines count
		/// nowhere.
		/// </summary>
		[Fact]
		public void FFTKnockChainOnSinesOfKnownFrequencyGivesTheHandWorkedBands()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();

			int iErrors = Run(sink, delegate { }, messages);

			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			float[] spectrum = ((float[][])sink.Results["FFTKnockEnergy"])[1];
			Assert.Equal(32, spectrum.Length);
			Assert.Equal(32 * Window.A, spectrum[5], 0.5);
			Assert.Equal(32 * Window.B, spectrum[6], 0.5);
			Assert.Equal(32 * Window.C, spectrum[2], 0.5);
			Assert.Equal(32 * Window.D, spectrum[10], 0.5);
			Assert.Equal(0, spectrum[7], 0.5);
			Assert.Equal(64 * Window.A / 63, Value(sink, "KnockEnergyBin1", 1), 0.01);
			Assert.Equal(64 * Window.B / 63, Value(sink, "KnockEnergyBin2", 1), 0.01);
			Assert.Equal(0, Value(sink, "KnockEnergyBin3", 1));
			Assert.Equal(64 * (Window.A + Window.B) / 63, Value(sink, "KnockEnergy", 1), 0.01);
		}

		[Fact]
		public void BinsBelow4000HzCountInNoBandAndADisabledBandAddsNothing()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(sink, delegate(CCalculationPropertyCollection properties)
			{
				properties.Find("FFTKnock Bin1 Start Angle").Value = "0";
				properties.Find("FFTKnock Bin2 Enabled").Value = "0";
			}, messages));
			Assert.Equal(64 * Window.A / 63, Value(sink, "KnockEnergyBin1", 0), 0.1);
			Assert.Equal(0, Value(sink, "KnockEnergyBin2", 0));
			Assert.Equal(64 * Window.A / 63, Value(sink, "KnockEnergy", 0), 0.1);
		}

		[Fact]
		public void BandMultiplierScalesItsSumAndTheTotal()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(sink, delegate(CCalculationPropertyCollection properties) { properties.Find("FFTKnock Bin1 Multiplier").Value = "2"; }, messages));
			Assert.Equal(2 * 64 * Window.A / 63, Value(sink, "KnockEnergyBin1", 0), 0.01);
			Assert.Equal(64 * (2 * Window.A + Window.B) / 63, Value(sink, "KnockEnergy", 0), 0.01);
		}

		[Fact]
		public void MissingBandSettingCancelsTheEnergyAndItsBins()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();

			int iErrors = Run(sink, delegate(CCalculationPropertyCollection properties) { properties.Delete("FFTKnock Bin2 Multiplier"); }, messages);

			Assert.Equal(1, iErrors);
			Assert.Contains("*** ERROR *** Unable to find FFTKnock Bin2 Multiplier Property", messages.ToArray());
			Assert.Contains("Cyl1KnockEnergyBin2: Processing cancelled", messages.ToArray());
			Assert.Null(sink.Results["KnockEnergy"]);
		}
	}
}
