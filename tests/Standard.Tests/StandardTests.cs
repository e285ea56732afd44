using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Standard;
using QUATETRA.Configuration;
using QUATETRA.FileIO;
using QUATETRA.Units;
using Xunit;
using static Tests.Cas.CasTestData;
using static Tests.Shared.CalculationTestSupport;

namespace Standard.Tests
{
	public class StandardTests
	{
		#region Helpers
		private static CCalculations LoadStandard(string strDir)
		{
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

		/// <summary> 1000 Pa with 500 Pa at 8 periods a cycle (133 Hz at 2000 rpm) and 200 Pa at 3000 Hz. </summary>
		private static double Mixed(int i)
		{
			return 1000 + 500 * Math.Sin(2 * Math.PI * 8 * i / Samples) + 200 * Math.Sin(Math.PI * i / 2);
		}

		private static CCalculation Create(CCalculations calculations, string strName, params string[] astrProperties)
		{
			CCalculation calc = calculations.Create(strName);
			for (int i = 0; i < astrProperties.Length; i += 2)
			{
				CCalculationProperty property = calc.SpecificProperties.Find(astrProperties[i]);
				(property ?? calc.GlobalProperties.Find(astrProperties[i])).Value = astrProperties[i + 1];
			}
			return calc;
		}
		#endregion

		[Fact]
		public void StandardCalculationsOnTheRawChainOfAMadeCasFile()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadStandard(strDir);
			WriteCylinder(strDir, new float[][] { Cycle(i => 1000), Cycle(Mixed), Cycle(i => 1000) });
			CCalculation[] all;
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, strOut, messages, out all,
				Create(calculations, "Smooth"), Create(calculations, "Filtered", "Filter Type", "FIR"), Create(calculations, "Work"),
				Create(calculations, "Energy"), Create(calculations, "FFT"), Create(calculations, "Pres Deriv"),
				Create(calculations, "Matlab", "CalculationNumber", "2", "Number Of Inputs", "2", "Number Of Outputs", "2",
					"Input Type1", "Raw Data", "Input Type2", "Volume Data")));

			// A centred mean over 21 samples: 8 periods a cycle keep sin(21 pi/90) / (21 sin(pi/90)), 3000 Hz keeps -1/21.
			double dGain = Math.Sin(21 * Math.PI / 90) / (21 * Math.Sin(Math.PI / 90));
			Func<int, double> smoothed = i => 1000 + 500 * dGain * Math.Sin(2 * Math.PI * 8 * i / Samples) - 200 * Math.Sin(Math.PI * i / 2) / 21;
			float[][] afSmooth = Logged(strOut, "Smooth.Cyl1.001"), afFiltered = Logged(strOut, "Filtered.Cyl1.001");
			for (int i = 101; i < 600; i += 50)
			{
				Assert.Equal(smoothed(i), afSmooth[1][i], 2);
				// The FIR low pass (1000 Hz cut-off, 2000 Hz rejection, 40 dB) keeps 133 Hz and removes 3000 Hz.
				Assert.Equal(1000 + 500 * Math.Sin(2 * Math.PI * 8 * i / Samples), afFiltered[1][i], 20.0);
			}
			Assert.Equal(1000, afSmooth[0][0], 3);

			// At 1000 Pa the work from BDC (-180 deg) to TDC (0 deg) is -1000 Pa times the swept volume, and 0 back at BDC;
			// the energy divides each step by n - 1 of compression (1.33) up to 0 deg, of expansion (1.37) after it.
			double dWork = 1000 * 0.08 * 0.09 * 0.09 * Math.PI / 4;
			float[][] afWork = Logged(strOut, "Work.Cyl1.001"), afEnergy = Logged(strOut, "Energy.Cyl1.001");
			Assert.Equal(-dWork, afWork[0][180], 4);
			Assert.Equal(0, afWork[0][360], 4);
			Assert.Equal(-dWork / 0.33, afEnergy[0][180], 3);
			Assert.Equal(dWork / 0.37 - dWork / 0.33, afEnergy[0][Samples - 1], 3);

			// 8 periods a cycle of 500 Pa: bin 8 of the spectrum; the constant cycle has none.
			float[][] afFFT = Logged(strOut, "FFT.Cyl1.001");
			Assert.Equal(500, afFFT[1][8], 5.0);
			Assert.True(afFFT[0].All(f => Math.Abs(f) < 0.01));
			Assert.Equal((Mixed(1) - Mixed(0)) * 180 / Math.PI, Logged(strOut, "Pres Deriv.Cyl1.001")[1][1], 0.01);

			// The Matlab function's first output is the highest pressure of the cycle, its second the highest volume.
			Assert.Equal(new float[] { 1000, Cycle(Mixed).Max(), 1000 }, Logged(strOut, "Matlab1.Cyl1.001").Select(c => c[0]));
			Assert.Equal(dWork / 1000 * 9 / 8, Logged(strOut, "Matlab2.Cyl1.001")[2][0], 7);
		}

		[Theory]
		[InlineData("3", "Raw Data", "*** ERROR *** Not enough outputs from Matlab function ")]
		[InlineData("1", "Injector Data", "*** ERROR *** Injector undefined for Cyl1")]
		public void MatlabRefusesAnOutputOrInputTheTestObjectCannotGive(string strNumber, string strInput, string strError)
		{
			string strDir = TempDir();
			CCalculations calculations = LoadStandard(strDir);
			WriteCylinder(strDir, new float[][] { Cycle(i => 1000), Cycle(i => 1000), Cycle(i => 1000) });
			ArrayList messages = new ArrayList();
			CCalculation[] all;

			Assert.NotEqual(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, TempDir(), messages, out all,
				Create(calculations, "Matlab", "CalculationNumber", strNumber, "Number Of Outputs", "2", "Input Type1", strInput)));
			Assert.Contains(strError, messages.ToArray());
		}

		[Fact]
		public void SmoothingAConstantCycleKeepsItsValueToTheLastSample()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadStandard(strDir);
			WriteCylinder(strDir, new float[][] { Cycle(i => 1000), Cycle(i => 1000), Cycle(i => 1000) });
			CCalculation[] all;

			Assert.Equal(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, strOut, new ArrayList(), out all,
				Create(calculations, "Smooth")));
			// The last 10 samples of the 21-sample window run past the end of the cycle.
			float[] afSmooth = Logged(strOut, "Smooth.Cyl1.001")[0];
			for (int i = Samples - 11; i < Samples; i++)
				Assert.Equal(1000, afSmooth[i], 1);
		}

		[Fact]
		public void FFTBinSpacingOfAWindowIsOneOverTheWholeCycle()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadStandard(strDir);
			WriteCylinder(strDir, new float[][] { Cycle(Mixed), Cycle(Mixed), Cycle(Mixed) });
			CCalculation[] all;

			Assert.Equal(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, strOut, new ArrayList(), out all,
				Create(calculations, "FFT", "FFT Start Angle", "0", "FFT End Angle", "180")));
			// The zeroed samples outside the window stay in the transform, so bin 8 is still 8
			// periods a cycle: 133 Hz at 2000 rpm.
			CCASDataFile file = new CCASDataFile();
			Assert.True(file.ReadEx(strOut + "\\FFT.Cyl1.001"));
			Assert.Equal(8 / (Samples * SampleTime), 8 * file.HorzUnits.Scale, 2);
		}

		[Fact]
		public void FFTWindowEndingBeforeItStartsIsAnError()
		{
			string strDir = TempDir(), strOut = TempDir();
			CCalculations calculations = LoadStandard(strDir);
			WriteCylinder(strDir, new float[][] { Cycle(Mixed), Cycle(Mixed), Cycle(Mixed) });
			ArrayList messages = new ArrayList();
			CCalculation[] all;

			Assert.NotEqual(0, Run(calculations, MakeConfiguration(), MakeConfiguration(), strDir, strOut, messages, out all,
				Create(calculations, "FFT", "FFT Start Angle", "200", "FFT End Angle", "100")));
			Assert.Contains("*** ERROR *** Invalid time index", messages.ToArray());
			Assert.Null(Logged(strOut, "FFT.Cyl1.001"));
		}

		[Theory]
		[InlineData("High Pass", 0, 0)]
		[InlineData("Notch", 80, 60)]
		public void FIRWithAnOddEstimatedOrderPassesTheTopOfTheBand(string strType, int iCutoff2, int iRejection2)
		{
			// 3000 rpm and CDM 4 give FMax 200 Hz; 56 dB over a 20 Hz transition
			// estimates order 33.
			CFIR fir = new CFIR();
			fir.RPM = 3000;
			fir.CDM = 4;
			fir.Attenuation = 56;
			fir.FilterType = strType;
			fir.Rejection = strType == "Notch" ? 40 : 20;
			fir.Cutoff = strType == "Notch" ? 20 : 40;
			fir.Rejection2 = iRejection2;
			fir.Cutoff2 = iCutoff2;
			double[] adResponse = fir.CalculateFIRFreqResp();
			// The last of the 1000 points is half the sample rate, in the pass band.
			Assert.Equal(0, adResponse[999], 0.1);
		}

		[Fact]
		public void MatlabPropertiesFormWritesTheFunctionAndItsInputsBack()
		{
			CMatlab matlab = new CMatlab();
			CCalculationProperty property = matlab.GlobalProperties.Find("Matlab Properties");
			property.Calculation = matlab;
			property.Units = new CUnits();
			property.Units.Load(AppDomain.CurrentDomain.BaseDirectory + "QUATETRA.Units.xml");
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (form == null)
					return;
				timer.Dispose();
				Func<string, Control> find = strName => form.Controls.Find(strName, true)[0];
				find("txtFunctionName").Text = "KnockIndex";
				((ComboBox)find("cmbUnitType")).SelectedItem = "ENERGY";
				((NumericUpDown)find("numOutputs")).Value = 3;
				((NumericUpDown)find("numInputs")).Value = 2;
				((ComboBox)find("cmbInput2")).SelectedItem = "Heat Release Data";
				((Button)find("btnOK")).PerformClick();
			};
			timer.Start();

			property.ShowForm(null, null);
			Assert.Equal(new string[] { "KnockIndex", "ENERGY", "3", "2", "Raw Data", "Heat Release Data" },
				new string[] { "Function Name", "Units", "Number Of Outputs", "Number Of Inputs", "Input Type1", "Input Type2" }
					.Select(strName => matlab.GlobalProperties.Find(strName).Value));
		}
	}
}
