using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Tests.Bench
{
	#region Test-only raw calculations (stand in for 004's RAW, tqca, vol and trtime; picked up as plug-ins)
	/// <summary> The made trace of its test object, from EngineBench.Traces. </summary>
	public class MadeRaw : CCalculation
	{
		public MadeRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = EngineBench.Traces[testObj.Name];
			return 0;
		}
	}

	/// <summary> Crank angles, one a degree from -180 to 539: row 0 the instantaneous, row 1 the window angles. </summary>
	public class MadeTqca : CCalculation
	{
		public MadeTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; }

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { EngineBench.Trace(a => a), EngineBench.Trace(a => a) };
			return 0;
		}
	}

	/// <summary> Cylinder volume by crank angle, EngineBench.Volume. </summary>
	public class MadeVol : CCalculation
	{
		public MadeVol() { Name = "vol"; Settings.Type = CalculationTypes.Trace; }

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { EngineBench.Trace(EngineBench.Volume) };
			return 0;
		}
	}

	/// <summary> Time of each sample (only logged by its users). </summary>
	public class MadeTrTime : CCalculation
	{
		public MadeTrTime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; }

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[][] { EngineBench.Trace(a => a / 1000) };
			return 0;
		}
	}

	/// <summary> Depends on the calculation named Target and keeps its data before the framework releases it. </summary>
	public class Probe : CCalculation
	{
		public string Target = "RAW";
		public float[][] Result;

		public Probe() { Name = "Probe"; Settings.Group = "Test"; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return AddDependency(testObj, Target, calcList, calculations, globalProperties, display, iIndentLevel);
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Result = Parents.Count > 0 ? Parents[0].Data : null;
			return 0;
		}
	}
	#endregion

	/// <summary>
	/// A configuration with made traces, and the calculations loaded with a plug-in and the made
	/// raw calculations, joined and processed as the program (008) does.
	/// </summary>
	public class EngineBench
	{
		/// <summary> Made per-cycle traces by test object name, read by MadeRaw. </summary>
		public static readonly Dictionary<string, float[][]> Traces = new Dictionary<string, float[][]>();

		public CCalculations Calculations;
		public CCASConfiguration Config = new CCASConfiguration();
		public CCalculationPropertyCollection GlobalProperties = new CCalculationPropertyCollection();
		public ArrayList Messages = new ArrayList();

		public EngineBench(string strPlugIn)
		{
			Calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", typeof(EngineBench).Assembly.Location);
			// The file keeps no QUATETRA plug-in: LoadDefaults adds them from the program's folder,
			// the SDK's under the test host. Add this one from the build folder instead.
			Calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPlugIn), true, false));
			DismissingDialogs(Calculations.Refresh);
			CEncoder encoder = new CEncoder();
			encoder.CDM = 360;
			Config.Instruments.Encoders.Add(encoder);
			Config.CommonSettings.LoggingSettings.TestType = CLoggingSettings.TestTypes.StandAlone;
		}

		/// <summary> One sample a degree from -180 to 539. </summary>
		public static float[] Trace(Func<double, double> value)
		{
			float[] trace = new float[720];
			for (int i = 0; i < trace.Length; i++)
				trace[i] = (float)value(i - 180);
			return trace;
		}

		/// <summary> 1 at TDC (0 degrees), 3 at BDC. </summary>
		public static double Volume(double dAngle)
		{
			return 2 - Math.Cos(dAngle * Math.PI / 180);
		}

		/// <summary> A test object wired to a pressure transducer, with its made cycles. </summary>
		public T Wire<T>(T testObj, string strName, params float[][] cycles) where T : CTestObject
		{
			testObj.Name = strName;
			testObj.Alias = strName;
			testObj.IsWired = true;
			CWire wire = new CWire();
			wire.TestObject = testObj;
			wire.Transducer = new CRelativePressureTransducer();
			Config.Wiring.Wires.Add(wire);
			Traces[strName] = cycles;
			return testObj;
		}

		/// <summary> Adds strName on testObj with its dependencies, as CProcess.AddDependencies does. </summary>
		public Probe Join(CTestObject testObj, string strName, CCalculationCollection calcList)
		{
			Probe probe = new Probe();
			probe.Target = strName;
			probe.Configuration = Config;
			probe.InputSignals.Add(testObj);
			probe.AddDependencies(testObj, calcList, Calculations, GlobalProperties, Display(Messages), 0);
			for (int i = 0; i < calcList.Count; i++)
				calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, Calculations, GlobalProperties, Display(Messages), 0);
			return probe;
		}

		/// <summary> Processes each calculation after its parents and returns the joined calculation's data. </summary>
		public float[][] Process(Probe probe, CCalculationCollection calcList)
		{
			ArrayList all = new ArrayList();
			for (int i = 0; i < calcList.Count; i++)
				all.Add(calcList[i]);
			all.Add(probe);
			for (bool bRan = true; bRan; )
			{
				bRan = false;
				foreach (CCalculation calc in all)
					if (calc.Status == CalculationStatus.Ready && ParentsDone(calc))
					{
						calc.Process(calcList, Display(Messages), 0);
						bRan = true;
					}
			}
			return probe.Result;
		}

		private static bool ParentsDone(CCalculation calc)
		{
			for (int i = 0; i < calc.Parents.Count; i++)
				if (calc.Parents[i].Status != CalculationStatus.Done)
					return false;
			return true;
		}

		public float[][] Run(CTestObject testObj, string strName)
		{
			CCalculationCollection calcList = new CCalculationCollection();
			return Process(Join(testObj, strName, calcList), calcList);
		}

		/// <summary> Each cycle's first value is the expected one, to 0.01. </summary>
		public static void AssertCycles(float[][] actual, params double[] expected)
		{
			Assert.Equal(expected.Length, actual.Length);
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], actual[i][0], 0.01);
		}
	}
}
