/*
 * Publishes band 2 of the KnockEnergy calculation as its own per-cycle value. AddDependencies
 * makes FFTKnockWindow and KnockEnergy parents of this calculation. PreCalculate sizes the data
 * from the window trace and keeps a reference to the KnockEnergy object. Calculate copies that
 * object's band-2 sum for each cycle, or 0 when the band is off, and PostCalculate drops both
 * references.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using System.Windows.Forms;

namespace Calculations.FFTKnock
{
	public class CFFTKnockEnergyBin2 : CCalculation
	{
		private CCalculation					m_knkwindowTrace;
		private CFFTKnockEnergy					m_calcFftKnockEnergy;

		/// <summary>
		/// Registers the band-2 properties under the names that CFFTKnockEnergy looks up. This
		/// class uses the values KnockEnergy has already loaded rather than reading these itself.
		/// </summary>
		public CFFTKnockEnergyBin2()
		{
			Name=						"KnockEnergyBin2";
			Settings.Type=				CalculationTypes.Parameter; 
			Settings.Group=				"FFTKnock";
			Settings.UnitType=			"PRESSURE";
			Settings.EnableCylinder=	true;

			GlobalProperties.Add(new CFFTKnockBin2EnabledProperty());
			GlobalProperties.Add(new CFFTKnockBin2StartAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin2EndAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin2ThresholdProperty());
			GlobalProperties.Add(new CFFTKnockBin2MultiplierProperty());
		}

		// Called after all calculations have been cloned.
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties,  MessageDisplayer2 display, int iIndentLevel)
		{
			int		retval = 0;

			try
			{
				retval += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				retval += AddDependency(testObj, "FFTKnockWindow",		calcList, calculations, globalProperties, display, iIndentLevel);
				retval += AddDependency(testObj, "KnockEnergy",			calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		retval = 0;

			try
			{
				m_knkwindowTrace		= Parents.Find("FFTKnockWindow", testObj);

				SetDataSize(m_knkwindowTrace);

				// A parent of another type makes the cast throw InvalidCastException, which is
				// counted as one error. If Find returns null, every Calculate call then fails.
				m_calcFftKnockEnergy	= (CFFTKnockEnergy)Parents.Find("KnockEnergy", testObj);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int		retval = 0;

			try
			{
				// Uses KnockEnergy's band-2 sum for the same cycle, so KnockEnergy must have
				// calculated this cycle and not yet released its arrays in PostCalculate.
				Data[iCurrentCycle][0]	= m_calcFftKnockEnergy.Bin2Enabled ? m_calcFftKnockEnergy.Sum2(iCurrentCycle) : 0.0f;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		retval = 0;

			try
			{
				m_knkwindowTrace			= null;
				m_calcFftKnockEnergy		= null;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}
	}
}
