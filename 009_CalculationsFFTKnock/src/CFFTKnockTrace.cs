/*
 * Turns each cycle of the FFTKnockWindow trace into a magnitude spectrum. Calculate copies the
 * window samples into a 1-based double buffer, runs the real FFT in place, and shifts the output
 * back to 0-based order. It then computes one magnitude for each pair of output values, which
 * gives half as many points as there were samples. SetFile marks the output as having no vertical
 * units.
 */
using System;
using FFTNamespace;
using QUATETRA.FileIO;
using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.FFTKnock
{
	public class CFFTKnockTrace : CCalculation
	{
		/// <summary>
		/// This field is set in PreCalculate and cleared in PostCalculate. Calculate reads the
		/// current cycle's window samples through it.
		/// </summary>
		protected CCalculation m_knkwindowTrace;
		public CFFTKnockTrace()
			: base()
		{
			// Other calculations find this one by the registered name FFTKnockEnergy, not by the
			// class name.
			Name = "FFTKnockEnergy";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "FFTKnock";
			Settings.EnableCylinder = true;
		}
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
										   CCalculations calculations, CCalculationPropertyCollection globalProperties,
										   MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddDependency(testObj, "FFTKnockWindow", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (System.Exception e)
			{
				display(
					"*** ERROR *** Exception Caught!"
					+ "\n\n" + "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n"
					+ e.ToString() + "\n", iIndentLevel);
				iError++;
			}
			return iError;
		}
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				m_knkwindowTrace = Parents.Find("FFTKnockWindow", testObj);
				// This sizes Data like the window trace, but Calculate later replaces each cycle's
				// row with a shorter array.
				SetDataSize(m_knkwindowTrace);
			}
			catch (System.Exception e)
			{
				display(
					"*** ERROR *** Exception Caught!"
					+ "\n\n" + "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n"
					+ e.ToString() + "\n", iIndentLevel);
				iError++;
			}
			return iError;
		}
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				// The cast throws if the cycle's data is not a float array, and the catch counts
				// it as an error.
				float[] tempFftSourceData = (float[])m_knkwindowTrace.Data[iCurrentCycle];
				FFTKnockUtilities.CalculateTimeBasedSize(tempFftSourceData);

				int tempArraySize = tempFftSourceData.Length;
				// For 256 window samples, this gives 128 magnitude points.
				int resultSize = tempArraySize / 2;
				// The extra slot exists because the FFT routine indexes from 1, so element 0 is
				// never used.
				double[] tempData = new double[tempArraySize + 1];
				tempFftSourceData.CopyTo(tempData, 1); // Copy is 0 based, FFT is 1 based
				// The transform overwrites tempData in place, using elements 1 through
				// tempArraySize.
				FFTGlobalClass.realft(tempData, tempArraySize);
				float[] tempFftResults = new float[tempData.Length - 1];
				for (int i = 0; i < tempArraySize; i++) tempFftResults[i] = (float)tempData[i + 1];
				float[] results = new float[resultSize];
				// Point i is built from output values 2i and 2i+1.
				for (int i = 0; i < resultSize; i++) results[i] = (float)FFTKnockUtilities.CalcEnergy(tempFftResults, i);
				// The cycle's row is replaced with the new array, so its length is resultSize and
				// not the window length.
				Data[iCurrentCycle] = results;
			}
			catch (System.Exception e)
			{
				display(
					"*** ERROR *** Exception Caught!"
					+ "\n\n" + "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n"
					+ e.ToString() + "\n\n",
					iIndentLevel + 1);
				iError++;
			}
			return iError;
		}
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				m_knkwindowTrace = null;
			}
			catch (System.Exception e)
			{
				display(
					"*** ERROR *** Exception Caught!"
					+ "\n\n" + "Please copy this information and report this incident to Samplefield Instruments Co." + "\n\n"
					+ e.ToString() + "\n\n",
					iIndentLevel + 1);
				iError++;
			}
			return iError;
		}
		/// <summary>
		/// The base settings are applied first, then the vertical units are cleared with a scale of
		/// 1 and an offset of 0, so stored values are used as they are.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			iError += base.SetFile(out strFileName, file, display, iIndentLevel);
			file.VertUnits.Name = "";  // We have no units
			file.VertUnits.Scale = 1.0;
			file.VertUnits.Offset = 0.0;
			return iError;
		}
	}
}
