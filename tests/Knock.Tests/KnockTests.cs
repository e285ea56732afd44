using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Knock;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Knock.Tests
{
	#region Test-only signals (picked up as plug-ins from this assembly)
	/// <summary>
	/// Four cycles of 720 samples, one a crank degree from -360, at 2000 rpm: the pressure is
	/// P0 plus a knock sine of amplitude A and a period of 9 samples.
	/// </summary>
	public static class Trace
	{
		public const float P0 = 1.0e6f, A = 3.0e5f;
		public static float Knock(int i) { return (float)(A * Math.Sin(2 * Math.PI * i / 9)); }
		public static float[][] Of(Func<int, float> f)
		{
			float[][] a = new float[4][];
			for (int c = 0; c < a.Length; c++)
			{
				a[c] = new float[720];
				for (int i = 0; i < a[c].Length; i++)
					a[c][i] = f(i);
			}
			return a;
		}
	}

	public class TestRaw : CCalculation
	{
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of(i => Trace.P0 + Trace.Knock(i)); return 0; }
	}

	public class TestTqca : CCalculation
	{
		public TestTqca() { Name = "tqca"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of(i => i - 360); return 0; }
	}

	/// <summary> 2000 rpm: 0.06 s a cycle. </summary>
	public class TestTrtime : CCalculation
	{
		public TestTrtime() { Name = "trtime"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of(i => i * 0.06f / 720); return 0; }
	}

	public class TestVol : CCalculation
	{
		public TestVol() { Name = "vol"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) { Data = Trace.Of(i => 5.0e-4f); return 0; }
	}

	/// <summary> Shares the knock window settings and keeps the data of the knock results it depends on. </summary>
	public class TestSink : CCalculation
	{
		public static readonly string[] Inputs = { "Knock", "Knock Amplitude", "Knock Frequency", "Knock Int-Squared",
			"Knock Intensity", "Knock Meter", "Knock Pk-Pk", "Knock Window" };
		public Hashtable Results = new Hashtable();
		public TestSink()
		{
			Name = "Sink"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test";
			GlobalProperties.Add(new CKnockWindowStartProperty());
			GlobalProperties.Add(new CKnockWindowEndProperty());
			GlobalProperties.Add(new CKnockFilterTypeProperty());
			GlobalProperties.Add(new CKnockFilterValueProperty());
		}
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

	public class KnockTests
	{
		#region Helpers
		/// <summary>
		/// The calculations with the plug-in, and with the test signals unless bSignals is false. The
		/// saved file keeps no QUATETRA.* library (LoadDefaults takes those from beside the program,
		/// the SDK folder under the test host), so the plug-in is added again from the build folder
		/// and the references refreshed.
		/// </summary>
		private static CCalculations Load(bool bSignals = true)
		{
			string strPlugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.Knock.dll");
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", bSignals ? new string[] { typeof(TestRaw).Assembly.Location } : new string[0]);
			calculations.References.Assemblies.Add(new CCalculationAssembly(strPlugIn, true, false));
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}

		/// <summary>
		/// Joins the sink to its knock results on Cylinder1 with the given window settings, lets
		/// prepare set what else it needs, and processes every calculation once its parents are
		/// done, as the program does. Returns the errors counted.
		/// </summary>
		private static int Run(TestSink sink, string strStart, string strEnd, string strFilterType, CCylinder cylinder,
			Action<CCalculationCollection> prepare, ArrayList messages)
		{
			CCalculations calculations = Load();
			CCASConfiguration config = new CCASConfiguration();
			config.Instruments.Encoders.Add(new CEncoder());
			CUnits units = new CUnits();
			units.LoadDefaults();
			CCalculationCollection calcList = new CCalculationCollection();
			sink.InputSignals.Add(cylinder);
			sink.Configuration = config;
			calcList.Add(sink);
			calcList.RefreshGlobalProperties();
			calcList.GlobalProperties.Find("Knock Window Start").Value = strStart;
			calcList.GlobalProperties.Find("Knock Window End").Value = strEnd;
			calcList.GlobalProperties.Find("Knock Filter Type").Value = strFilterType;
			calcList.GlobalProperties.Find("Knock Filter Value").Value = "45";
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			prepare(calcList);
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
						calc.Units = units;
						iErrors += calc.Process(calcList, Display(messages), 0);
						bRan = true;
					}
				}
			}
			return iErrors;
		}

		private static CCylinder Cylinder()
		{
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			return cylinder;
		}

		private static float[] Column(TestSink sink, string strName)
		{
			float[][] data = (float[][])sink.Results[strName];
			float[] column = new float[data.Length];
			for (int c = 0; c < data.Length; c++)
				column[c] = data[c][0];
			return column;
		}
		#endregion

		/// <summary>
		/// The window runs from -338 to -6 degrees (samples 22 to 354, 37 periods of the sine) with a
		/// fixed 45-sample average (5 periods, its first one starting at sample 0, so the sliding sum
		/// drops the trace's early samples one by one), which leaves the sine alone in the knock trace: peak
		/// A sin 80, pk-pk twice that, intensity 37 A cot 10 (the sum of |sin| over a period of 9 is
		/// cot 10 degrees), int-squared 37 * 4.5 A^2. Every cycle knocks above the 0.1 to 0.6 bar
		/// threshold (2 * 10^4 Pa at 2000 rpm): over 2 cycles 0, 0, 100, 100 percent. The knock meter
		/// peak lies in class 2 (200 to 400 kPa, factor 2.1): over 2 cycles 0, then 20 * 2.1.
		/// </summary>
		[Fact]
		public void KnockChainOnASineOfNineSamplePeriodGivesTheHandWorkedValues()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();
			int iErrors = Run(sink, "-338", "-6", "Fixed", Cylinder(), delegate(CCalculationCollection calcList)
			{
				CCalculation frequency = calcList.FindAlias("Knock Frequency", sink.InputSignals[0]);
				frequency.SpecificProperties.Find("Calculate Over").Value = "2";
				frequency.SpecificProperties.Find("Peak @ 1000 RPM").Value = "0.1";
				frequency.SpecificProperties.Find("Peak @ 6000 RPM").Value = "0.6";
				calcList.FindAlias("Knock Meter", sink.InputSignals[0]).SpecificProperties.Find("Average over").Value = "2";
			}, messages);

			Assert.True(iErrors == 0, string.Join("\n", (string[])messages.ToArray(typeof(string))));
			float[] knock = ((float[][])sink.Results["Knock"])[3];
			Assert.Equal(0, knock[21]);
			Assert.Equal(0, knock[355]);
			for (int i = 22; i <= 354; i++)
				Assert.True(Math.Abs(knock[i] - Trace.Knock(i)) < 5, "sample " + i + ": " + knock[i] + " for " + Trace.Knock(i));
			double dPeak = Trace.A * Math.Sin(80 * Math.PI / 180);
			Assert.Equal(dPeak, Column(sink, "Knock Amplitude")[3], 5.0);
			Assert.Equal(2 * dPeak, Column(sink, "Knock Pk-Pk")[3], 10.0);
			Assert.Equal(1.0, Column(sink, "Knock Intensity")[3] / (37 * Trace.A / Math.Tan(10 * Math.PI / 180)), 1e-5);
			Assert.Equal(1.0, Column(sink, "Knock Int-Squared")[3] / (37 * 4.5 * Trace.A * Trace.A), 1e-5);
			Assert.Equal(new float[] { 0, 0, 100, 100 }, Column(sink, "Knock Frequency"));
			Assert.Equal(new float[] { 0, 42, 42, 42 }, Column(sink, "Knock Meter"));
			Assert.Equal(new float[] { 45, 45, 45, 45 }, Column(sink, "Knock Window"));
		}

		/// <summary>
		/// At 2000 rpm and encoder CDM 360 the speed term is 12; a bore of 2 gives 12 / (0.57 / 2)
		/// = 42.1 samples, floored to 42 and raised to the odd 43; a bore of 0.5 gives 10.5, made 11
		/// and held at the lower bound 13; a bore of 5 gives 105, held at the upper bound 65.
		/// </summary>
		[Theory]
		[InlineData(2f, 43)]
		[InlineData(0.5f, 13)]
		[InlineData(5f, 65)]
		public void AdaptiveWindowIsOddAndBoundedFromSpeedAndBore(float fBore, float fWindow)
		{
			TestSink sink = new TestSink();
			CCylinder cylinder = Cylinder();
			cylinder.Bore = fBore;
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(sink, "-338", "-6", "Adaptive", cylinder, delegate { }, messages));
			Assert.Equal(new float[] { fWindow, fWindow, fWindow, fWindow }, Column(sink, "Knock Window"));
		}

		[Fact]
		public void WindowAfterTheLastAngleLeavesTheKnockTraceZero()
		{
			TestSink sink = new TestSink();
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(sink, "400", "500", "Fixed", Cylinder(), delegate { }, messages));
			Assert.Equal(new float[] { 0, 0, 0, 0 }, Column(sink, "Knock Pk-Pk"));
			Assert.Equal(new float[] { 0, 0, 0, 0 }, Column(sink, "Knock Intensity"));
		}

		[Fact]
		public void KnockWithoutItsRawParentIsCancelledWithItsChildren()
		{
			CCalculations calculations = Load(false);
			CCylinder cylinder = Cylinder();
			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation amplitude = calculations.Create("Knock Amplitude");
			amplitude.InputSignals.Add(cylinder);
			calcList.Add(amplitude);
			ArrayList messages = new ArrayList();

			// RAW, tqca, trtime and vol come from no loaded plug-in.
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			Assert.Equal(4, iErrors);
			CCalculation knock = calcList.FindAlias("Knock", cylinder);
			Assert.Equal(1, knock.Process(calcList, Display(messages), 0));
			Assert.Contains("*** ERROR *** Unable to find calculation Cyl1RAW", messages.ToArray());
			Assert.Equal(CalculationStatus.Done, amplitude.Status);
		}

		[Fact]
		public void FilterValueMustBeAnOddNumberOfSamplesFrom9To65()
		{
			CCalculationProperty value = new CKnockFilterValueProperty();
			bool bEven = true, bLarge = true, bOdd = false;
			int iMessages = DismissingDialogs(delegate { bEven = value.SetValue("44"); bLarge = value.SetValue("67"); bOdd = value.SetValue("9"); });

			Assert.False(bEven);
			Assert.False(bLarge);
			Assert.True(bOdd);
			Assert.Equal(2, iMessages);
			Assert.Equal("9", value.Value);
		}

		/// <summary>
		/// The table form opens on the knock meter's classes; a weighting factor and a max pressure
		/// typed into class 2 are written back to the calculation's properties, the pressure in
		/// system units.
		/// </summary>
		[Fact]
		public void KnockMeterTableFormWritesTheTypedClassBack()
		{
			CCalculations calculations = Load();
			CCalculation meter = calculations.Create("Knock Meter");
			CCalculationProperty table = meter.SpecificProperties.Find("Knock Meter Table");
			CUnits units = new CUnits();
			units.LoadDefaults();
			table.Calculation = meter;
			table.Units = units;
			string strUnit = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is CKnockMeterTableForm && form.Visible)
					{
						timer.Stop();
						strUnit = ((CKnockMeterTableForm)form).Unit;
						DataGridView grid = (DataGridView)form.Controls.Find("fpKnockMeterTable", true)[0].Controls[0];
						// Leaving an edited cell rebuilds the table, so each entry is left for the class column.
						Type(grid, 2, 1, "3.5");
						grid.CurrentCell = grid[0, 0];
						Type(grid, 2, 3, units.ConvertSystemToUser(350000, strUnit).ToString());
						grid.CurrentCell = grid[0, 0];
						((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
						break;
					}
			};
			timer.Start();
			table.ShowForm(null, null);
			timer.Dispose();

			Assert.NotNull(strUnit);
			Assert.Equal("3.5", meter.SpecificProperties.Find("Weighting Factor2").Value);
			Assert.Equal(350000, double.Parse(meter.SpecificProperties.Find("Max Pressure2").Value), 1e-3);
			Assert.Equal(strUnit, meter.SpecificProperties.Find("Max Pressure2").DisplayUnit);
			Assert.Equal("4.9", meter.SpecificProperties.Find("Weighting Factor3").Value);
		}

		private static void Type(DataGridView grid, int iRow, int iColumn, string strText)
		{
			grid.CurrentCell = grid[iColumn, iRow];
			grid.BeginEdit(true);
			grid.EditingControl.Text = strText;
			grid.EndEdit();
		}
	}
}
