using System;
using System.Collections;
using System.IO;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace NVH.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary> Made traces by calculation name: three cycles (tqca: three rows) of Trace(name, cycle). </summary>
	public static class Made
	{
		public static Func<string, int, float[]> Trace;

		public static int Fill(CCalculation calc)
		{
			calc.Data = new float[3][];
			for (int c = 0; c < calc.Data.Length; c++)
				calc.Data[c] = Trace(calc.Name, c);
			return 0;
		}
	}

	public class TestFFT : CCalculation
	{
		public TestFFT() { Name = "FFT"; Settings.Type = CalculationTypes.Trace; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { return Made.Fill(this); }
	}

	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { return Made.Fill(this); }
	}

	public class TestTrTime : CCalculation
	{
		public TestTrTime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { return Made.Fill(this); }
	}

	/// <summary> The volume trace CNLTrace depends on: not read, but logged with it. </summary>
	public class TestVol : CCalculation
	{
		public TestVol() { Name = "vol"; Settings.Type = CalculationTypes.Trace; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { return Made.Fill(this); }
	}
	#endregion

	public class NVHTests
	{
		#region Helpers
		/// <summary>
		/// 1001 samples a cycle from -180 to 540 degrees, dSampleTime seconds apart; the spectrum has
		/// one line, at bin 50, of 1000 in the first cycle and ten times more in each next one.
		/// </summary>
		private static void MakeTraces(double dSampleTime)
		{
			Made.Trace = delegate(string strName, int c)
			{
				float[] afTrace = new float[1001];
				for (int i = 0; i < afTrace.Length; i++)
					if (strName == "tqca")
						afTrace[i] = -180 + 0.72f * i;
					else if (strName == "trtime")
						afTrace[i] = (float)((c * 1001 + i) * dSampleTime);
				if (strName == "FFT")
					afTrace[50] = (float)(1000 * Math.Pow(10, c));
				return afTrace;
			};
		}

		private static CCalculations Load()
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", typeof(TestFFT).Assembly.Location);
			// The file keeps no QUATETRA plug-in (LoadDefaults adds them from the program's folder, the
			// SDK's under the test host): add this one from the build folder.
			calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.NVH.dll"), true, false));
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}

		/// <summary>
		/// Runs the calculations on the cylinder as the program joins them: each enabled for it and
		/// logged into strDir, the dependencies of the growing list added, the list processed
		/// dependencies first. Returns the errors counted.
		/// </summary>
		private static int Run(CCalculations calculations, CCylinder cylinder, string strDir, ArrayList messages, params CCalculation[] calcs)
		{
			int iErrors = 0;
			CCalculationCollection calcList = new CCalculationCollection();
			foreach (CCalculation calc in calcs)
			{
				calc.InputSignals.Add(cylinder);
				calc.Configuration = new CCASConfiguration();
				calc.Log = true;
				calcList.Add(calc);
			}
			for (int i = 0; i < calcList.Count; i++)
				Assert.Equal(0, calcList[i].AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0));

			ArrayList order = new ArrayList();
			for (int i = calcList.Count - 1; i >= 0; i--)
				order.Add(calcList[i]);
			foreach (CCalculation calc in order)
			{
				calc.Units = new CUnits();
				calc.Destination = strDir;
				iErrors += calc.Process(calcList, Display(messages), 0);
			}
			return iErrors;
		}

		private static float[][] Logged(string strDir, string strName)
		{
			CCASDataFile file = new CCASDataFile();
			Assert.True(file.ReadEx(strDir + "\\" + strName + ".Cyl1.001"));
			return file.DataBin;
		}

		private static CCylinder Cylinder()
		{
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			return cylinder;
		}
		#endregion

		[Fact]
		public void NoiseLevelOfAOneKilohertzLine()
		{
			// 1001 samples at 20.02 kHz span 0.05 s: 20 Hz bins, so bin 50 is 1 kHz, where A-weighting
			// is 1 and the standard attenuation -97 dB.
			MakeTraces(1.0 / 20020);
			CCalculations calculations = Load();
			CCalculation cnl = calculations.Create("CNL");
			cnl.GlobalProperties.Find("CNL Correction").Value = "1";
			cnl.GlobalProperties.Find("CNL Correction Value").Value = "3";
			string strDir = TempDir();
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(calculations, Cylinder(), strDir, messages, cnl, calculations.Create("CNLTrace")));

			float[][] trace = Logged(strDir, "CNLTrace");
			float[][] level = Logged(strDir, "CNL");
			for (int c = 0; c < 3; c++)
			{
				Assert.Equal(1000 * Math.Pow(10, c) * Math.Pow(10, -97 / 20.0), trace[c][50], 1e-3 * Math.Pow(10, c));
				Assert.Equal(0, trace[c][49]);
				// One value a cycle: 10 log10(line^2) - 97 + 91, plus the correction of 3 dB.
				Assert.Single(level[c]);
				Assert.Equal(20 * (3 + c) - 97 + 91 + 3, level[c][0], 0.01);
			}
		}

		[Fact]
		public void TooSlowSamplingIsReportedForEachCycleAndTheLevelStillComputed()
		{
			// 5.005 kHz: 5 Hz bins, so the 1001 bins span 5 kHz, below the 10 kHz needed; bin 50 is
			// 250 Hz, standard attenuation -124.9 dB; no A-weighting.
			MakeTraces(1.0 / 5005);
			CCalculations calculations = Load();
			CCalculation cnl = calculations.Create("CNL");
			string strDir = TempDir();
			ArrayList messages = new ArrayList();
			CCalculation trace = calculations.Create("CNLTrace");
			trace.GlobalProperties.Find("CNL A-Weighting").Value = "0";

			Assert.Equal(3, Run(calculations, Cylinder(), strDir, messages, cnl, trace));

			Assert.True(messages.Contains("*** ERROR *** Sampling rate to low for cycle: 3"));
			float[][] level = Logged(strDir, "CNL");
			for (int c = 0; c < 3; c++)
				Assert.Equal(20 * (3 + c) - 124.9 + 91, level[c][0], 2);
		}

		[Fact]
		public void UserDefinedAttenuationIsReadFromItsFile()
		{
			// A flat -20 dB curve; the heading without a comma is skipped.
			string strFile = Path.Combine(TempDir(), "flat.saf");
			File.WriteAllText(strFile, "Hz dB\n100,-20\n\n10000,-20\n");
			MakeTraces(50e-6);
			CCalculations calculations = Load();
			CCalculation trace = calculations.Create("CNLTrace");
			trace.GlobalProperties.Find("CNL A-Weighting").Value = "0";
			trace.GlobalProperties.Find("CNL Attenuation Function Type").Value = "User Defined";
			trace.GlobalProperties.Find("User Defined Attenuation Function").Value = strFile;
			string strDir = TempDir();

			Assert.Equal(0, Run(calculations, Cylinder(), strDir, new ArrayList(), calculations.Create("CNL"), trace));

			float[][] level = Logged(strDir, "CNL");
			for (int c = 0; c < 3; c++)
				Assert.Equal(20 * (2 + c) + 91, level[c][0], 0.01);
		}

		[Fact]
		public void FftWindowNarrowerThanTheCycleKeepsTheCycleBinWidth()
		{
			// The FFT zero-pads a 0 to 180 degree window over the whole 720 degree cycle, so the bins
			// stay 20 Hz and bin 50 stays 1 kHz (not 4 kHz).
			MakeTraces(1.0 / 20020);
			CCalculations calculations = Load();
			CCalculation trace = calculations.Create("CNLTrace");
			trace.GlobalProperties.Find("FFT Start Angle").Value = "0";
			trace.GlobalProperties.Find("FFT End Angle").Value = "180";
			string strDir = TempDir();

			Assert.Equal(0, Run(calculations, Cylinder(), strDir, new ArrayList(), trace));

			Assert.Equal(1000 * Math.Pow(10, -97 / 20.0), Logged(strDir, "CNLTrace")[0][50], 1e-3);
		}
	}
}
