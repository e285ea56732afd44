/*
 * Checks the Peak and Rise Rate plug-in against a pressure trace whose peak and slope are known in
 * closed form. RAW and tqca are trace calculations from this assembly that the loaded calculations
 * pick up beside the plug-in. Sink is a parameter calculation that asks for named results as its
 * dependencies and keeps their cycle data once processed. Load, Engine and AddSink build the
 * calculations, an engine configuration and the sinks. Run joins every dependency first, then
 * processes each calculation only after all its parents are Done. The last test fills in the
 * settings form from a timer while the form is shown modally.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.PeakAndRiseRate;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace PeakAndRiseRate.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary>
	/// Two cycles of 720 samples, one a degree from -180: the pressure is 1 up to -20, rises by s
	/// a degree to 1 + 30 s at 10, falls by s/2 a degree back to 1 at 70; s is 0.5 in cycle 0
	/// and 1 in cycle 1.
	/// </summary>
	public class TestRaw : CCalculation
	{
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; }
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel) { return 0; }
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			Data = new float[2][];
			for (int c = 0; c < 2; c++)
			{
				float s = 0.5f * (c + 1);
				Data[c] = new float[720];
				for (int i = 0; i < 720; i++)
				{
					// Sample i sits at angle i - 180, so index 190 is the peak at 10 degrees and
					// index 162 is -18.
					int a = i - 180;
					// The rising part reaches 1 + 30 s at 10 degrees (16 in cycle 0, 31 in cycle
					// 1). The falling part drops s/2 a degree and reaches exactly 1 at 70, so it
					// joins the flat part without a step; at 20 degrees it is 1 + 25 s.
					Data[c][i] = a <= -20 || a >= 70 ? 1 : a <= 10 ? 1 + s * (a + 20) : 1 + 30 * s - s / 2 * (a - 10);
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
			// Every row holds the same angles, so sample i is at i - 180 degrees whichever row is
			// read, matching RAW's samples one for one.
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

	/// <summary> Keeps the data of the results it depends on. </summary>
	public class Sink : CCalculation
	{
		/// <summary>
		/// Both AddDependencies and PreCalculate walk this array, so it must be set before the sink
		/// is joined.
		/// </summary>
		public string[] Inputs = new string[0];
		/// <summary>
		/// Maps each input name to that parent's float[cycle][value] data, which Result reads back.
		/// </summary>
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

	public class PeakAndRiseRateTests
	{
		#region Helpers
		/// <summary>
		/// The plug-in is one of the defaults the program adds from its own folder (a saved file
		/// leaves them out), so it is added here from the build folder as LoadDefaults does.
		/// </summary>
		private static CCalculations Load()
		{
			// Calculations load from a fresh temporary file with this test assembly as a
			// reference, so the test-only calculations are available by name.
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", typeof(TestRaw).Assembly.Location);
			calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.PeakAndRiseRate.dll"), true, false));
			// Refresh runs with its dialogs dismissed, so any message box it raises is closed
			// instead of blocking the test.
			DismissingDialogs(calculations.Refresh);
			return calculations;
		}

		/// <summary> An engine of pressure cylinders Cylinder1..n, each wired to a pressure transducer. </summary>
		private static CCASConfiguration Engine(int iCylinders)
		{
			CCASConfiguration config = new CCASConfiguration();
			// Cylinders are numbered from 1, so Engine(2) gives Cylinder1/Cyl1 and Cylinder2/Cyl2,
			// and Engine(0) gives an engine with none.
			for (int i = 1; i <= iCylinders; i++)
			{
				CCylinder cylinder = new CCylinder();
				cylinder.Name = "Cylinder" + i;
				cylinder.Alias = "Cyl" + i;
				config.Engine.Cylinders.Add(cylinder);
				CWire wire = new CWire();
				wire.TestObject = cylinder;
				wire.Transducer = new CAbsolutePressureTransducer();
				config.Wiring.Wires.Add(wire);
			}
			return config;
		}

		private static Sink AddSink(CCalculationCollection calcList, CTestObject testObj, CCASConfiguration config, params string[] inputs)
		{
			Sink sink = new Sink();
			sink.Inputs = inputs;
			// Run hands this first input signal to AddDependencies as the test object.
			sink.InputSignals.Add(testObj);
			sink.Configuration = config;
			calcList.Add(sink);
			return sink;
		}

		/// <summary> Adds the dependencies of every calculation, then processes each once its parents are done. </summary>
		private static int Run(CCalculationCollection calcList, CCalculations calculations, ArrayList messages)
		{
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(calcList[i].InputSignals[0], calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			// Each pass processes at most one calculation, the first Ready one whose parents are
			// all Done, and then restarts at index 0. The list is empty once the run ends (see the
			// first test), so a kept index could skip entries. The loop ends after a pass that
			// finds nothing ready.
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

		private static float Result(Sink sink, string strName, int iCycle)
		{
			// Each sink result holds one value a cycle, at index 0 of that cycle's row.
			return ((float[][])sink.Results[strName])[iCycle][0];
		}
		#endregion

		[Fact]
		public void PeakAndRiseOfAKnownTraceAndTheEngineMinimumOfAWindowedPeak()
		{
			CCalculations calculations = Load();
			CCASConfiguration config = Engine(2);
			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation peak = calculations.Create("Peak");
			// Peak's global properties are copied onto the collection because Run gives
			// AddDependencies the collection's properties, not Peak's own.
			for (int i = 0; i < peak.GlobalProperties.Count; i++)
				calcList.GlobalProperties.Add(peak.GlobalProperties[i]);
			// Cylinder2 only looks from 20 to 40 degrees, where the trace falls from 1 + 25 s.
			calcList.GlobalProperties.Find("Cylinder2 Start Angle Type").Value = "Value";
			calcList.GlobalProperties.Find("Cylinder2 StartAngle").Value = "20";
			calcList.GlobalProperties.Find("Cylinder2 End Angle Type").Value = "Value";
			calcList.GlobalProperties.Find("Cylinder2 EndAngle").Value = "40";
			// An engine-level test object; the MINPEAK asked for on it is expected to be the
			// smaller of the two cylinders' peaks.
			CTestObject ea = new CTestObject();
			ea.Name = "EA";
			ea.Alias = "EA";
			Sink cyl1 = AddSink(calcList, config.Engine.Cylinders[0], config, "Peak", "Peak Loc", "Max Rise", "Max Rise Loc");
			Sink engine = AddSink(calcList, ea, config, "MINPEAK");
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(calcList, calculations, messages));
			for (int c = 0; c < 2; c++)
			{
				float s = 0.5f * (c + 1);
				// For s = 0.5: the peak is 16 at 10 degrees (0.17453 rad), and the rise is 0.5 a
				// degree, about 28.65 per radian. Cylinder2's windowed peak is 13.5 at 20 degrees,
				// the smaller one, so MINPEAK is 13.5.
				Assert.Equal(1 + 30 * s, Result(cyl1, "Peak", c));
				Assert.Equal(10 * Math.PI / 180, Result(cyl1, "Peak Loc", c), 5);
				// The rise is kept per radian; it is steepest first at -18 (the five-point slope is s from there).
				Assert.Equal(s * 180 / Math.PI, Result(cyl1, "Max Rise", c), 4);
				Assert.Equal(-18 * Math.PI / 180, Result(cyl1, "Max Rise Loc", c), 5);
				Assert.Equal(1 + 25 * s, Result(engine, "MINPEAK", c));
			}
			// The run leaves the collection empty.
			Assert.Equal(0, calcList.Count);
		}

		[Fact]
		public void AnObjectBeyondTheSupportedCountHasNoWindowAndIsCancelled()
		{
			CCalculations calculations = Load();
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder17";
			CCalculation peak = calculations.Create("Peak");
			peak.InputSignals.Add(cylinder);
			peak.Configuration = Engine(0);
			ArrayList messages = new ArrayList();

			// An empty property collection and a configuration with no cylinders give Cylinder17
			// no window. AddDependencies counts one error, logs it and marks Peak Done, so a loop
			// waiting for Ready never processes it.
			Assert.Equal(1, peak.AddDependencies(cylinder, new CCalculationCollection(), calculations, new CCalculationPropertyCollection(), Display(messages), 0));
			Assert.Contains("*** ERROR *** Unable to find Start Angle Type Property", messages.ToArray());
			Assert.Equal(CalculationStatus.Done, peak.Status);
		}

		[Fact]
		public void SettingsFormWritesTheWindowEnteredBackToTheProperties()
		{
			CCalculation peak = new CPeak();
			CCalculationProperty settings = peak.GlobalProperties.Find("Peak And Rise Rate Settings");
			settings.Calculation = peak;
			// ShowForm blocks while the dialog is open, so a WinForms timer on the same thread
			// polls every 100 ms for the visible form and fills it in.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is PeakAndRiseRatePropertiesForm2 && form.Visible)
					{
						// Stopped first so a later tick cannot act on the form again while it
						// closes.
						timer.Stop();
						Func<string, Control> find = delegate(string strName) { return form.Controls.Find(strName, true)[0]; };
						((ComboBox)find("cmbSignal")).SelectedItem = "Cylinder2";
						((RadioButton)find("rbnStartAngleTypeValue")).Checked = true;
						// Each text box takes the focus before its text is set, and the focus
						// moves on afterwards, as when a user types into it.
						find("txtStartAngle").Focus();
						find("txtStartAngle").Text = "30";
						((RadioButton)find("rbnEndAngleTypeValue")).Checked = true;
						find("txtEndAngle").Focus();
						find("txtEndAngle").Text = "120";
						find("btnOK").Focus();
						((Button)find("btnOK")).PerformClick();
						return;
					}
			};
			timer.Start();
			settings.ShowForm(null, null);
			timer.Dispose();

			Assert.Equal("Value", peak.GlobalProperties.Find("Cylinder2 Start Angle Type").Value);
			Assert.Equal("30", peak.GlobalProperties.Find("Cylinder2 StartAngle").Value);
			Assert.Equal("Value", peak.GlobalProperties.Find("Cylinder2 End Angle Type").Value);
			Assert.Equal("120", peak.GlobalProperties.Find("Cylinder2 EndAngle").Value);
			// Cylinder1 was not touched in the form, so it keeps its default.
			Assert.Equal("StartOfCycle", peak.GlobalProperties.Find("Cylinder1 Start Angle Type").Value);
		}
	}
}
