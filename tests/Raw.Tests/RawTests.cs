/*
 * Runs the RAW calculation chain on made CAS files of one cylinder and checks what it logs. Each
 * test loads the calculations with the Raw and Standard plug-ins and writes the cylinder's
 * pressure, angle and time files into a scratch folder. CasTestData.Run then processes the chain
 * into a second folder, and Logged reads the results back. The last test drives the smoothing form
 * itself: a WinForms timer acts on the modal form while ShowForm blocks.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Raw;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using Xunit;
using static Tests.Cas.CasTestData;
using static Tests.Shared.CalculationTestSupport;

namespace Raw.Tests
{
	public class RawTests
	{
		#region Helpers
		private static CCalculations LoadRaw(string strDir)
		{
			// Both plug-in names are resolved against the build folder. The calculations file is
			// saved into the same scratch folder that later holds the data files.
			return LoadWith(strDir + "\\QUATETRA.Calculations.xml", "QUATETRA.Calculations.Raw.dll", "QUATETRA.Calculations.Standard.dll");
		}

		/// <summary> A cycle of f(sample index). </summary>
		private static float[] Cycle(Func<int, double> f)
		{
			float[] afCycle = new float[Samples];
			for (int i = 0; i < Samples; i++)
				afCycle[i] = (float)f(i);
			return afCycle;
		}

		/// <summary> Once the modal form opens, act on it. </summary>
		private static void Answer(Action<Form> act)
		{
			// A WinForms timer ticks on the UI thread, so it still fires inside the modal message
			// loop of ShowForm. It is disposed before act runs so that a later tick cannot act on
			// the form a second time.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.Modal)
					{
						timer.Dispose();
						act(form);
						return;
					}
			};
			timer.Start();
		}

		private static T Find<T>(Form form, string strName) where T : Control
		{
			return (T)form.Controls.Find(strName, true)[0];
		}

		/// <summary> 1000 Pa with 500 Pa at 8 periods a cycle (133 Hz at 2000 rpm) and 200 Pa at 3000 Hz. </summary>
		private static double Mixed(int i)
		{
			// At 2000 rpm a sample lasts 60 / 720000 s, about 83.3 us. Sin(pi i / 2) repeats every
			// 4 samples, 333 us, which is 3000 Hz; 8 periods over the 720-sample cycle (0.06 s) is
			// about 133 Hz.
			return 1000 + 500 * Math.Sin(2 * Math.PI * 8 * i / Samples) + 200 * Math.Sin(Math.PI * i / 2);
		}
		#endregion

		[Fact]
		public void RawChainReadsTheCasFilesAndSmoothsEachCycle()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadRaw(strDir);
			CCASConfiguration config = MakeConfiguration();
			config.CommonSettings.LoggingSettings.TestType = CLoggingSettings.TestTypes.FFTKnockAnalysis;
			// Cycle 1 alternates 0 and 3 to show the smoothing; the constant cycles around it
			// should pass through unchanged.
			WriteCylinder(strDir, new float[][] { Cycle(i => 1000), Cycle(i => 3 * (i % 2)), Cycle(i => 1000) });
			float[][] afKnock = new float[3][];
			for (int k = 0; k < 3; k++)
				afKnock[k] = Cycle(i => Math.Min(i, 7 + k));
			CCASDataFile knock = new CCASDataFile();
			// RecordLength counts the samples of all cycles, BlockSize those of one.
			knock.RecordLength = 3 * Samples;
			knock.BlockSize = Samples;
			knock.DataBin = afKnock;
			knock.Write(strDir + "\\KnockWnd.KCyl1.001");
			CCalculation raw = calculations.Create("RAW");
			raw.SpecificProperties.Find("Cylinder1 Smoothing / Filtering Method").Value = "Smooth";
			raw.SpecificProperties.Find("Cylinder1 Smoothing Window Size").Value = "3";
			ArrayList messages = new ArrayList();

			CCalculation[] all;
			// The same configuration is passed as the old one, so the pegging has not changed
			// since logging.
			Assert.Equal(0, Run(calculations, config, config, strDir, strOut, messages, out all, raw, calculations.Create("Volume")));
			// Smoothing over 3 samples, 2 at each end: 0 3 0 3 ... 0 3 gives 0 1 2 1 ... 2 3.
			float[][] afRaw = Logged(strOut, "PresTrace.Cyl1.001");
			Assert.Equal(new float[] { 0, 1, 2, 1 }, new ArraySegment<float>(afRaw[1], 0, 4));
			Assert.Equal(3, afRaw[1][Samples - 1]);
			Assert.Equal(1000, afRaw[2][400], 3);
			Assert.Equal(new float[] { -180, 539 }, new float[] { Logged(strOut, "tqca.Cyl1.001")[0][0], Logged(strOut, "tqca.Cyl1.001")[0][Samples - 1] });
			// Cycle 2 starts 1440 samples in: 1440 * 83.3 us = 0.12 s.
			Assert.Equal(2 * Samples * SampleTime, Logged(strOut, "trtime.Cyl1.001")[2][0], 6);
			// Default cylinder: bore 0.09 m, stroke 0.08 m, compression ratio 9; TDC at 0 deg, BDC at -180 deg.
			double dSwept = 0.08 * 0.09 * 0.09 * Math.PI / 4;
			float[][] afVolume = Logged(strOut, "Volume.Cyl1.001");
			Assert.Equal(3, afVolume.Length);
			// Sample 180 is 0 deg (TDC), so the volume there is the clearance, swept / (9 - 1).
			// Sample 0 is -180 deg (BDC), where the volume is swept + swept / 8.
			Assert.Equal(dSwept / 8, afVolume[2][180], 7);
			Assert.Equal(dSwept * 9 / 8, afVolume[2][0], 7);
			// The knock window of the last cycle stops changing at sample 9.
			Assert.Equal(9, ((CFftKnockWindow)Array.Find(all, calc => calc is CFftKnockWindow)).End);
		}

		[Theory]
		[InlineData("FIR Filter", 20)]
		[InlineData("Fourier Series", 0.1)]
		public void FilteringKeepsTheLowFrequencyAndRemoves3000Hz(string strMethod, double dTolerance)
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadRaw(strDir);
			CCASConfiguration config = MakeConfiguration();
			WriteCylinder(strDir, new float[][] { Cycle(Mixed), Cycle(Mixed), Cycle(Mixed) });
			CCalculation raw = calculations.Create("RAW");
			// The FIR filter's defaults: low pass, 1000 Hz cut-off, 2000 Hz rejection, 2000 rpm, 360 samples a revolution.
			raw.SpecificProperties.Find("Cylinder1 Smoothing / Filtering Method").Value = strMethod;
			CCalculation[] all;

			Assert.Equal(0, Run(calculations, config, config, strDir, strOut, new ArrayList(), out all, raw));
			float[] afFiltered = Logged(strOut, "PresTrace.Cyl1.001")[1];
			// Samples 101 to 551 stay clear of the cycle ends. Each is compared with the offset
			// plus the 133 Hz part only.
			for (int i = 101; i < 600; i += 50)
				Assert.Equal(1000 + 500 * Math.Sin(2 * Math.PI * 8 * i / Samples), afFiltered[i], dTolerance);
		}

		[Fact]
		public void RawIsRepeggedToTheValueWhenThePeggingChangedSinceLogging()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadRaw(strDir);
			CCASConfiguration config = MakeConfiguration();
			// The old configuration passed below is a fresh one without this value, so the chain
			// sees the pegging changed.
			config.Wiring.Wires[0].Pegging.Value = 500;
			WriteCylinder(strDir, new float[][] { Cycle(i => 1000), Cycle(Mixed), Cycle(i => 1000) });
			CCalculation[] all;

			Assert.Equal(0, Run(calculations, config, MakeConfiguration(), strDir, strOut, new ArrayList(), out all, calculations.Create("RAW")));
			// Each cycle is shifted so that its mean from -180 deg over the 10 deg window is 500 Pa.
			float[][] afRaw = Logged(strOut, "PresTrace.Cyl1.001");
			Assert.Equal(500, afRaw[0][300], 3);
			double dMean = 0;
			for (int i = 0; i < 10; i++)
				dMean += afRaw[1][i] / 10;
			Assert.Equal(500, dMean, 2);
			// A repegged cycle is only shifted by a constant, so differences between its samples
			// are kept.
			Assert.Equal(Mixed(300) - Mixed(0) + afRaw[1][0], afRaw[1][300], 2);
		}

		[Fact]
		public void MissingTraceFileCancelsTheRawChain()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadRaw(strDir);
			ArrayList messages = new ArrayList();
			CCalculation[] all;

			// No files were written into strDir, so loading PresTrace fails and the chain counts
			// errors.
			Assert.NotEqual(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, strOut, messages, out all, calculations.Create("RAW")));
			Assert.Contains("*** ERROR *** Unable to load file: " + strDir + "\\PresTrace.Cyl1.001", messages.ToArray());
			Assert.Contains("Cyl1RAW: Processing cancelled", messages.ToArray());
			Assert.Null(Logged(strOut, "PresTrace.Cyl1.001"));
		}

		[Fact]
		public void SmoothingFormWritesTheMethodOfEachTestObjectBack()
		{
			CRaw raw = new CRaw();
			CCalculationProperty property = raw.SpecificProperties.Find("Smoothing / Filtering");
			// The form writes its settings back through the property's calculation.
			property.Calculation = raw;
			// Scheduled before ShowForm, because ShowForm does not return until the form is
			// closed.
			Answer(delegate(Form form)
			{
				ComboBox testObject = Find<ComboBox>(form, "cmbTestObject");
				Find<RadioButton>(form, "rbnSmooth").Checked = true;
				TextBox samples = Find<TextBox>(form, "txtNumberOfSamples");
				samples.Text = "7";
				// The size is taken when the field is left.
				typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(samples, new object[] { EventArgs.Empty });
				// Selecting another test object after Cylinder1's settings are taken, so that both
				// are written back.
				testObject.SelectedItem = "Generic2";
				Find<RadioButton>(form, "rbnFourierSeries").Checked = true;
				Find<TrackBar>(form, "trbNumberOfCoefficients").Value = 40;
				Find<Button>(form, "btnOK").PerformClick();
			});

			property.ShowForm(null, null);
			Assert.Equal("Smooth", raw.SpecificProperties.Find("Cylinder1 Smoothing / Filtering Method").Value);
			Assert.Equal("7", raw.SpecificProperties.Find("Cylinder1 Smoothing Window Size").Value);
			Assert.Equal("Fourier Series", raw.SpecificProperties.Find("Generic2 Smoothing / Filtering Method").Value);
			Assert.Equal("40", raw.SpecificProperties.Find("Generic2 Number Of Coefficients").Value);
			// An untouched test object keeps the method None.
			Assert.Equal("None", raw.SpecificProperties.Find("Cylinder2 Smoothing / Filtering Method").Value);
		}
	}
}
