using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.HeatRelease;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace HeatRelease.Tests
{
	#region Test-only inputs (picked up as plug-ins from this assembly)
	/// <summary>
	/// Two cycles on a 1 degree grid from -180 to 179 at a constant volume of 0.5. Cylinder1's
	/// pressure is 10 up to TDC, rises by 0.125 s a degree to 10 + 5 s at 40, holds, and drops by
	/// 0.125 s at 90 (s = 1 in the first cycle, 2 in the second); any other cylinder stays at 10.
	/// With both polytropic exponents at 1.25 the heat released from ignition (-20) on is
	/// V dp / (n - 1) = 2 (p - 10): s / 4 a degree up to 10 s at 40, 9.75 s from 90 on.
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
		public static float P(string strObject, int iCycle, float fCA)
		{
			float s = iCycle + 1;
			if (strObject != "Cylinder1" || fCA <= 0)
				return 10;
			return fCA <= 40 ? 10 + 0.125f * s * fCA : fCA < 90 ? 10 + 5 * s : 10 + 5 * s - 0.125f * s;
		}
		/// <summary> The heat released up to an angle, by hand: 2 (p - 10). </summary>
		public static float HR(int iCycle, float fCA) { return 2 * (P("Cylinder1", iCycle, fCA) - 10); }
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
				Data[c] = Trace.Of(i => Trace.P(testObj.Name, c, Trace.CA[i]));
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

	/// <summary> Ignition at 10.5 degrees in the first cycle and 20.5 in the second, kept in radians. </summary>
	public class TestCaign : CCalculation
	{
		public TestCaign() { Name = "CAIGN"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Angles(10.5); return 0; }
		/// <summary> An angle a cycle in radians: dFirst degrees in the first cycle, 10 more in the second. </summary>
		public static float[][] Angles(double dFirst)
		{
			float[][] data = new float[Trace.Cycles][];
			for (int c = 0; c < data.Length; c++)
				data[c] = new float[] { (float)((dFirst + 10 * c) * Math.PI / 180) };
			return data;
		}
	}

	/// <summary> Start of combustion at 5.5 degrees in the first cycle and 15.5 in the second. </summary>
	public class TestCasoc : CCalculation
	{
		public TestCasoc() { Name = "CASOC"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = TestCaign.Angles(5.5); return 0; }
	}

	/// <summary> End of combustion at 30.5 degrees in the first cycle and 40.5 in the second. </summary>
	public class TestCaeoc : CCalculation
	{
		public TestCaeoc() { Name = "CAEOC"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = TestCaign.Angles(30.5); return 0; }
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
	}
	#endregion

	public class HeatReleaseTests
	{
		#region Helpers
		private static CCylinder Cylinder(string strName)
		{
			CCylinder cylinder = new CCylinder();
			cylinder.Name = strName;
			cylinder.Alias = "Cyl" + strName.Substring(8);
			return cylinder;
		}

		/// <summary>
		/// Joins the calculations on the cylinder as the program does (every calculation of the
		/// growing list adds its dependencies, the global properties shared, both exponents 1.25),
		/// then processes each once its parents are done; returns the error count.
		/// </summary>
		private static int Run(CCalculations calculations, CCylinder cylinder, ArrayList messages, params CCalculation[] calcs)
		{
			CCalculationCollection calcList = new CCalculationCollection();
			CCASConfiguration config = new CCASConfiguration();
			foreach (CCalculation calc in calcs)
			{
				calc.InputSignals.Add(cylinder);
				calc.Configuration = config;
				calcList.Add(calc);
			}
			calcList.RefreshGlobalProperties();
			calcList.GlobalProperties.Find(cylinder.Name + " Polytropic Compression").Value = "1.25";
			calcList.GlobalProperties.Find(cylinder.Name + " Polytropic Expansion").Value = "1.25";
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

		private static void Enter(Form form, string strControl, string strText) { form.Controls.Find(strControl, true)[0].Text = strText; }
		private static void Press(Form form, string strButton) { ((Button)form.Controls.Find(strButton, true)[0]).PerformClick(); }

		/// <summary>
		/// The calculations with the plug-in, and with the test inputs unless bInputs is false. The
		/// saved file keeps no QUATETRA.* library (LoadDefaults takes those from beside the program,
		/// the SDK folder under the test host), so the plug-in is added again from the build folder
		/// and the references refreshed, as Load does with the defaults.
		/// </summary>
		private static CCalculations Load(bool bInputs = true)
		{
			string strPlugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.HeatRelease.dll");
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", bInputs ? typeof(TestRaw).Assembly.Location : strPlugIn);
			calculations.References.Assemblies.Add(new CCalculationAssembly(strPlugIn, true, false));
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}
		#endregion

		[Fact]
		public void HeatReleaseOfAKnownPressureRiseThroughTheChain()
		{
			CCalculations calculations = Load();
			CCylinder cylinder = Cylinder("Cylinder1");
			CCalculation burn = calculations.Create("HRBURN");
			burn.SpecificProperties.Find("Start").Value = "10";
			burn.SpecificProperties.Find("End").Value = "90";
			TestProbe probe = Probe(calculations, "HR", "MBF", "HRBURN1090", "RoHR", "MRoHR", "VolHR", "VolRoHR");
			ArrayList messages = new ArrayList();
			int iErrors = 0;

			Assert.Equal(0, DismissingDialogs(delegate
			{
				iErrors = Run(calculations, cylinder, messages, calculations.Create("MBF"), burn, calculations.Create("MRoHR"),
					calculations.Create("VolHR"), calculations.Create("VolRoHR"), probe);
			}));
			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			float fSwept = cylinder.GetSweptVolume(new CCommonSettings().UsingSliderCrank);
			for (int c = 0; c < Trace.Cycles; c++)
			{
				float s = c + 1;
				for (int i = 1; i < Trace.CA.Length; i++)
				{
					// Per radian: the heat of one degree times 180 / pi.
					float fRate = (float)((Trace.HR(c, Trace.CA[i]) - Trace.HR(c, Trace.CA[i - 1])) * 180 / Math.PI);
					Assert.Equal(Trace.HR(c, Trace.CA[i]), ((float[][])probe.Results["HR"])[c][i], 4);
					Assert.Equal(Trace.HR(c, Trace.CA[i]) / (10 * s), ((float[][])probe.Results["MBF"])[c][i], 5);
					Assert.Equal(fRate, ((float[][])probe.Results["RoHR"])[c][i], 3);
					Assert.Equal(Trace.HR(c, Trace.CA[i]), ((float[][])probe.Results["VolHR"])[c][i] * fSwept, 4);
					Assert.Equal(fRate, ((float[][])probe.Results["VolRoHR"])[c][i] * fSwept, 3);
				}
				// The peak rate is 0.25 s a degree; 10 % of the heat is reached at 4 degrees and
				// 90 % at 36, 32 degrees apart.
				Assert.Equal(0.25 * s * 180 / Math.PI, ((float[][])probe.Results["MRoHR"])[c][0], 3);
				Assert.Equal(32 * Math.PI / 180, ((float[][])probe.Results["HRBURN1090"])[c][0], 5);
			}
		}

		[Fact]
		public void FlatPressureReleasesNoHeatAndTheMassFractionStaysZero()
		{
			CCalculations calculations = Load();
			TestProbe probe = Probe(calculations, "HR", "MBF");
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(calculations, Cylinder("Cylinder2"), messages, calculations.Create("MBF"), probe));
			// No peak to divide by: the fraction is left at zero instead of NaN.
			Assert.Equal(new float[360], ((float[][])probe.Results["HR"])[0]);
			Assert.Equal(new float[360], ((float[][])probe.Results["MBF"])[1]);
		}

		[Fact]
		public void MissingInputsAreReportedAndCancelTheHeatRelease()
		{
			CCalculations calculations = Load(false);
			CCalculation mbf = calculations.Create("MBF");
			ArrayList messages = new ArrayList();

			Assert.True(Run(calculations, Cylinder("Cylinder1"), messages, mbf) > 0);
			Assert.Contains("*** ERROR ***: Unable to create dependency - Cyl1RAW", messages.ToArray());
			Assert.Contains("*** ERROR *** Unable to find calculation Cyl1RAW", messages.ToArray());
			Assert.Equal(CalculationStatus.Done, mbf.Status);
		}

		[Fact]
		public void HRBURNFormWritesTheEnteredPercentagesAndRefusesOneOutOfRange()
		{
			CHRBURN burn = (CHRBURN)Load().Create("HRBURN");
			bool bOK = false;

			WithDialog<CHRBURNPropertiesForm>(delegate { bOK = burn.GetProperties(); }, delegate(CHRBURNPropertiesForm form)
			{
				Enter(form, "txtStart", "25");
				Enter(form, "txtEnd", "75");
				Press(form, "btnOK");
			});
			Assert.True(bOK);
			Assert.Equal("25", burn.SpecificProperties.Find("Start").Value);
			Assert.Equal("HRBURN2575", burn.Alias);

			// An end past 100 is refused with a warning and the dialog stays open.
			using (CHRBURNPropertiesForm form = new CHRBURNPropertiesForm())
			{
				form.Show();
				Enter(form, "txtEnd", "150");
				form.DialogResult = DialogResult.OK;
				Assert.Equal(1, DismissingDialogs(form.Close));
				Assert.True(form.Visible);
			}
		}

		[Fact]
		public void Method2FormSetsTheWindowTheHeatReleaseIsSummedOver()
		{
			CCalculations calculations = Load();
			CCalculation hr = calculations.Create("HR");
			hr.SpecificProperties.Find("Calculation Method").Value = "Method2";
			CCalculationProperty method2 = hr.SpecificProperties.Find("Method2 Properties");
			method2.Calculation = hr;

			WithDialog<HRMethod2PropertiesForm>(delegate { method2.ShowForm(null, null); }, delegate(HRMethod2PropertiesForm form)
			{
				((RadioButton)form.Controls.Find("rbnEndAngleUseReferenceValue", true)[0]).Checked = true;
				Enter(form, "txtFixedEndAngle", "30");
				((RadioButton)form.Controls.Find("rbnZeroOffsetAngleUseReferenceValue", true)[0]).Checked = true;
				Enter(form, "txtFixedZeroOffsetAngle", "20");
				form.ValidateChildren();
				Press(form, "btnOK");
			});
			Assert.Equal("Fixed", hr.SpecificProperties.Find("End Angle").Value);
			Assert.Equal("30", hr.SpecificProperties.Find("Fixed End Angle").Value);
			Assert.Equal("20", hr.SpecificProperties.Find("Fixed Zero Offset Angle").Value);

			TestProbe probe = Probe(calculations, "HR");
			Assert.Equal(0, Run(calculations, Cylinder("Cylinder1"), new ArrayList(), hr, probe));
			// Summed from -20 to 30 only, and read from zero at 20.
			for (int c = 0; c < Trace.Cycles; c++)
				for (int i = 0; i < Trace.CA.Length; i++)
					Assert.Equal(Trace.HR(c, Math.Min(Trace.CA[i], 30)) - Trace.HR(c, 20), ((float[][])probe.Results["HR"])[c][i], 4);
		}

		[Fact]
		public void Method2StartsTheSumAtTheIgnitionSignalOfEachCycle()
		{
			CCalculations calculations = Load();
			CCalculation hr = calculations.Create("HR");
			hr.SpecificProperties.Find("Calculation Method").Value = "Method2";
			hr.SpecificProperties.Find("Start Angle").Value = "Signal";
			hr.SpecificProperties.Find("End Angle").Value = "Fixed";
			TestProbe probe = Probe(calculations, "HR");

			Assert.Equal(0, Run(calculations, Cylinder("Cylinder1"), new ArrayList(), hr, probe));
			// Summed from the first sample after ignition: 11 in the first cycle, 21 in the second.
			for (int c = 0; c < Trace.Cycles; c++)
				for (int i = 0; i < Trace.CA.Length; i++)
					Assert.Equal(Trace.HR(c, Math.Max(Trace.CA[i], 10 + 10 * c)) - Trace.HR(c, 10 + 10 * c), ((float[][])probe.Results["HR"])[c][i], 4);
		}

		[Fact]
		public void Method2EndsAtTheEndOfCombustionAndZeroesAtTheSelectedAngleOfEachCycle()
		{
			// Zeroed at the start of combustion (5.5 and 15.5 degrees) or at the ignition signal
			// (10.5 and 20.5): the value of the sample before each.
			foreach (string strZero in new[] { "Calculated", "Signal" })
			{
				CCalculations calculations = Load();
				CCalculation hr = calculations.Create("HR");
				hr.SpecificProperties.Find("Calculation Method").Value = "Method2";
				hr.SpecificProperties.Find("End Angle").Value = "Calculated";
				hr.SpecificProperties.Find("Zero Offset Angle").Value = strZero;
				TestProbe probe = Probe(calculations, "HR");

				Assert.Equal(0, Run(calculations, Cylinder("Cylinder1"), new ArrayList(), hr, probe));
				// Summed from -20 up to the end of combustion: 30 in the first cycle, 40 in the second.
				for (int c = 0; c < Trace.Cycles; c++)
					for (int i = 0; i < Trace.CA.Length; i++)
						Assert.Equal(Trace.HR(c, Math.Min(Trace.CA[i], 30 + 10 * c)) - Trace.HR(c, (strZero == "Signal" ? 10 : 5) + 10 * c), ((float[][])probe.Results["HR"])[c][i], 4);
			}
		}
	}
}
