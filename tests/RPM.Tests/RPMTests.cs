using System;
using System.Collections;
using System.IO;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace RPM.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary> The crankshaft's timer trace: three cycles, Cycle(c) gives the sample times of cycle c in seconds. </summary>
	public class TestRaw : CCalculation
	{
		public static Func<int, float[]> Cycle;

		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[3][];
			for (int i = 0; i < Data.Length; i++)
				Data[i] = Cycle(i);
			return 0;
		}
	}

	/// <summary> The time and angle traces RPMTrace depends on (it reads neither). </summary>
	public class TestTrTime : CCalculation { public TestTrTime() { Name = "trtime"; } }
	public class TestTqca : CCalculation { public TestTqca() { Name = "tqca"; } }
	#endregion

	public class RPMTests
	{
		#region Helpers
		/// <summary>
		/// One sample a degree, 720 a cycle, each cycle 0.108 s long: the first 360 degrees at 200 us a
		/// degree (833.33 rpm), the rest at 100 us a degree (1666.67 rpm).
		/// </summary>
		private static float[] TwoSpeedCycle(int iCycle)
		{
			float[] afTimes = new float[720];
			for (int k = 0; k < 720; k++)
				afTimes[k] = (float)(iCycle * 0.108 + (k <= 360 ? k * 200e-6 : 0.072 + (k - 360) * 100e-6));
			return afTimes;
		}

		private static CCASConfiguration FourStroke(CLoggingSettings.TestTypes testType)
		{
			CCASConfiguration config = new CCASConfiguration();
			config.Engine.StrokeType = EngineStrokeTypes.FourStroke;
			CEncoder encoder = new CEncoder();
			encoder.CDM = 360;
			config.Instruments.Encoders.Add(encoder);
			config.CommonSettings.LoggingSettings.TestType = testType;
			return config;
		}

		/// <summary>
		/// Runs the named calculations on the crankshaft as the program joins them: each created, enabled
		/// for it and logged into a scratch folder, the dependencies of the growing list added, the list
		/// processed dependencies first. Returns the logged results by calculation name.
		/// </summary>
		private static Hashtable Run(CCASConfiguration config, params string[] names)
		{
			string strDir = TempDir();
			CCalculations calculations = LoadWith(strDir + "\\QUATETRA.Calculations.xml", typeof(TestRaw).Assembly.Location);
			// The file keeps no QUATETRA plug-in (LoadDefaults adds them from the program's folder, the
			// SDK's under the test host): add this one from the build folder.
			calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.RPM.dll"), true, false));
			DismissingDialogs(calculations.Refresh);
			CTestObject crank = config.Engine.Crankshafts[0];
			CCalculationCollection calcList = new CCalculationCollection();
			ArrayList messages = new ArrayList();
			foreach (string strName in names)
			{
				CCalculation calc = calculations.Create(strName);
				calc.InputSignals.Add(crank);
				calc.Configuration = config;
				calc.Log = true;
				calcList.Add(calc);
			}
			for (int i = 0; i < calcList.Count; i++)
				Assert.Equal(0, calcList[i].AddDependencies(crank, calcList, calculations, calcList.GlobalProperties, Display(messages), 0));

			ArrayList order = new ArrayList();
			for (int i = calcList.Count - 1; i >= 0; i--)
				order.Add(calcList[i]);
			foreach (CCalculation calc in order)
			{
				calc.Units = new CUnits();
				calc.Destination = strDir;
				Assert.Equal(0, calc.Process(calcList, Display(messages), 0));
			}

			Hashtable results = new Hashtable();
			foreach (string strName in names)
			{
				CCASDataFile file = new CCASDataFile();
				Assert.True(file.ReadEx(strDir + "\\" + strName + "." + crank.Alias + ".001"));
				results[strName] = file.DataBin;
			}
			return results;
		}

		private static void AssertCycles(float[][] data, params double[] expected)
		{
			for (int c = 0; c < expected.Length; c++)
				Assert.Equal(expected[c], data[c][0], 0.01);
		}
		#endregion

		[Fact]
		public void SpeedsOfATwoSpeedCycle()
		{
			TestRaw.Cycle = TwoSpeedCycle;
			Hashtable results = Run(FourStroke(CLoggingSettings.TestTypes.Normal),
				"RPM", "CycleNumber", "MaxIRpm", "MinIRpm", "MRocIRpm", "LMRocIRpm", "RPMTrace");

			for (int c = 0; c < 3; c++)
			{
				// 720 degrees in 0.108 s: 2 revolutions / 0.108 s * 60.
				Assert.Equal(1111.11, ((float[][])results["RPM"])[c][0], 0.01);
				Assert.Equal(c + 1, ((float[][])results["CycleNumber"])[c][0]);
				// 20-degree windows wholly in the fast and wholly in the slow half (the max and min of
				// the float timer's rounding over 2 ms windows, so within 0.1).
				Assert.Equal(1666.67, ((float[][])results["MaxIRpm"])[c][0], 0.1);
				Assert.Equal(833.33, ((float[][])results["MinIRpm"])[c][0], 0.1);
				// Window speeds R(a) = 33333.33 / (20 + a), a the slow degrees in the window. The
				// stencil R(+3) - R(+1) + 2 (R(+4) - R(0)) peaks when the window leading at sample 376
				// holds 4 slow degrees: R(1) - R(3) + 2 (R(0) - R(4)), shown per radian.
				double dPeak = 33333.333333 * (1.0 / 21 - 1.0 / 23 + 2 * (1.0 / 20 - 1.0 / 24));
				Assert.Equal(dPeak * 180 / Math.PI, ((float[][])results["MRocIRpm"])[c][0], 0.5);
				// At cycle begin -180 + sample 376 + 2, in radians.
				Assert.Equal(198 * Math.PI / 180, ((float[][])results["LMRocIRpm"])[c][0], 4);
				// RPMTrace spreads the 720 degrees over the 719 steps between the cycle's samples; one
				// float step of the timer is read with a few parts in 10000.
				float[] afTrace = ((float[][])results["RPMTrace"])[c];
				Assert.Equal(720, afTrace.Length);
				Assert.Equal(833.33 * 720 / 719, afTrace[0], 0.5);
				Assert.Equal(1666.67 * 720 / 719, afTrace[719], 0.5);
			}
		}

		[Fact]
		public void ColdStartSkipsTheEmptyStartOfACycleAndEqualTimesGiveZero()
		{
			// The second cycle's first half is empty (no timer counts yet).
			TestRaw.Cycle = delegate(int c)
			{
				float[] afTimes = TwoSpeedCycle(c);
				if (c == 1)
					Array.Clear(afTimes, 0, 360);
				return afTimes;
			};

			float[][] coldStart = (float[][])Run(FourStroke(CLoggingSettings.TestTypes.StartUp), "RPM")["RPM"];
			// The partly empty cycle has no speed; the next one runs the 360 degrees from its first
			// count, 0.180 s, to its own start, 0.216 s.
			AssertCycles(coldStart, 1111.11, 0, 1666.67);

			float[][] normal = (float[][])Run(FourStroke(CLoggingSettings.TestTypes.Normal), "RPM")["RPM"];
			// Outside a cold start the empty first sample equals the one before: 0 instead of a
			// division by zero, then 720 degrees from 0 to 0.216 s.
			AssertCycles(normal, 1111.11, 0, 555.56);
		}
	}
}
