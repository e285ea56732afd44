using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Measure;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Measure.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary> Three cycles of one sample a degree from -180 to 539: Pressure(object name, angle, cycle). </summary>
	public class TestRaw : CCalculation
	{
		public static Func<string, int, int, float> Pressure;

		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[3][];
			for (int c = 0; c < Data.Length; c++)
			{
				Data[c] = new float[720];
				for (int i = 0; i < 720; i++)
					Data[c][i] = Pressure(testObj.Name, i - 180, c);
			}
			return 0;
		}
	}

	/// <summary> The angle rows (instantaneous, window, angle), each -180 to 539. </summary>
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
			Data = new float[3][];
			for (int r = 0; r < Data.Length; r++)
			{
				Data[r] = new float[720];
				for (int i = 0; i < 720; i++)
					Data[r][i] = i - 180;
			}
			return 0;
		}
	}
	#endregion

	public class MeasureTests
	{
		#region Helpers
		/// <summary>
		/// Cylinder 1 (Cyl1) on a pressure wire pegged to the intake manifold MAP, a 360-count encoder;
		/// the cylinder's pressure is its angle plus 1000 a cycle, MAP's half its angle.
		/// </summary>
		private static CCASConfiguration Bench(string strPegSignal)
		{
			CCASConfiguration config = new CCASConfiguration();
			config.Engine.StrokeType = EngineStrokeTypes.FourStroke;
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			config.Engine.Cylinders.Add(cylinder);
			CIntakeManifold map = new CIntakeManifold();
			map.Name = "IntakeManifold1";
			map.Alias = "MAP";
			config.Engine.IntakeManifolds.Add(map);
			CEncoder encoder = new CEncoder();
			encoder.CDM = 360;
			config.Instruments.Encoders.Add(encoder);
			CWire wire = new CWire();
			wire.TestObject = cylinder;
			wire.Transducer = new CRelativePressureTransducer();
			wire.Pegging.Type = PeggingTypes.Signal;
			wire.Pegging.PegSignal = strPegSignal;
			config.Wiring.Wires.Add(wire);
			TestRaw.Pressure = delegate(string strObject, int iAngle, int c)
			{
				return strObject == "Cylinder1" ? iAngle + 1000 * c : iAngle / 2f;
			};
			return config;
		}

		private static CCalculations Load()
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", typeof(TestRaw).Assembly.Location);
			// The file keeps no QUATETRA plug-in (LoadDefaults adds them from the program's folder, the
			// SDK's under the test host): add this one from the build folder.
			calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.Measure.dll"), true, false));
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}

		/// <summary>
		/// Runs the calculations on Cylinder1 as the program joins them: each enabled for it and logged
		/// into strDir, the dependencies of the growing list added, the list processed dependencies
		/// first. Returns the errors counted.
		/// </summary>
		private static int Run(CCalculations calculations, CCASConfiguration config, string strDir, ArrayList messages, params CCalculation[] calcs)
		{
			int iErrors = 0;
			CTestObject cylinder = config.Engine.Cylinders[0];
			CCalculationCollection calcList = new CCalculationCollection();
			foreach (CCalculation calc in calcs)
			{
				calc.InputSignals.Add(cylinder);
				calc.Configuration = config;
				calc.Log = true;
				calcList.Add(calc);
			}
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, calculations, calcList.GlobalProperties, Display(messages), 0);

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

		private static void AssertLogged(string strDir, string strAlias, params double[] expected)
		{
			CCASDataFile file = new CCASDataFile();
			Assert.True(file.ReadEx(strDir + "\\" + strAlias + ".Cyl1.001"));
			for (int c = 0; c < expected.Length; c++)
				Assert.Equal(expected[c], file.DataBin[c][0], 3);
		}
		#endregion

		[Fact]
		public void MeasuresOfARampPerCycle()
		{
			CCalculations calculations = Load();
			CCalculation msr = calculations.Create("MSR");
			msr.SpecificProperties.Find("Relative Angle").Value = "60";
			string strDir = TempDir();

			Assert.Equal(0, Run(calculations, Bench("MAP"), strDir, new ArrayList(),
				msr, calculations.Create("AEAP"), calculations.Create("Average"), calculations.Create("Drift")));

			// 60 +/- 20 degrees, both ends in.
			AssertLogged(strDir, "MSR@60", 60, 1060, 2060);
			// 220 up to, not with, 320.
			AssertLogged(strDir, "AEAP", 269.5, 1269.5, 2269.5);
			// The whole cycle, -180 to 539.
			AssertLogged(strDir, "Average", 179.5, 1179.5, 2179.5);
			// |(p(-177) - p(537)) - (MAP(-177) - MAP(537))| = |-714 + 357|.
			AssertLogged(strDir, "Drift", 357, 357, 357);
		}

		[Fact]
		public void WindowOutsideTheRecordedCycleGivesZero()
		{
			CCalculations calculations = Load();
			CCalculation aeap = calculations.Create("AEAP");
			aeap.SpecificProperties.Find("Lower Limit").Value = "-360";
			aeap.SpecificProperties.Find("Upper Limit").Value = "-200";
			string strDir = TempDir();

			Assert.Equal(0, Run(calculations, Bench("MAP"), strDir, new ArrayList(), aeap));

			AssertLogged(strDir, "AEAP", 0, 0, 0);
		}

		[Fact]
		public void DriftPeggedToAMissingSignalIsAnErrorAndNothingIsLogged()
		{
			CCalculations calculations = Load();
			string strDir = TempDir();
			ArrayList messages = new ArrayList();

			Assert.Equal(1, Run(calculations, Bench("EGR"), strDir, messages, calculations.Create("Drift")));

			Assert.True(messages.Contains("*** ERROR *** Cyl1Drift is unable to find pegging signal EGR"));
			Assert.False(File.Exists(strDir + "\\Drift.Cyl1.001"));
		}

		[Fact]
		public void PropertiesFormRejectsAFractionalAngleThenWritesTheAngleTyped()
		{
			CCalculation msr = Load().Create("MSR");
			ArrayList typed = new ArrayList { "12.5", "-60" };
			int iRejected = 0;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				CMSRProperties props = null;
				foreach (Form form in new ArrayList(Application.OpenForms))
					if (form is CMSRProperties)
						props = (CMSRProperties)form;
					else if (form.Modal)
					{
						// The Relative Angle property's message about the fractional angle.
						form.Close();
						iRejected++;
						return;
					}
				if (props != null && props.Visible && typed.Count > 0)
				{
					props.Controls.Find("txtAngle", true)[0].Text = (string)typed[0];
					typed.RemoveAt(0);
					// Clicked after the tick returns, so the timer closes a message the click opens.
					props.BeginInvoke((MethodInvoker)((Button)props.Controls.Find("btnOK", true)[0]).PerformClick);
				}
			};
			timer.Start();
			bool bOK;
			try { bOK = msr.GetProperties(); }
			finally { timer.Dispose(); }

			Assert.True(bOK);
			Assert.Equal(1, iRejected);
			Assert.Equal("-60", msr.SpecificProperties.Find("Relative Angle").Value);
			Assert.Equal("MSR@-60", msr.Alias);
		}
	}
}
