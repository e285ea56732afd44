/*
 * Computes one value per cycle: the sum of each squared Knock sample times the step between
 * consecutive tqca entries, a squared-pressure integral over tqca. AddDependencies registers Knock
 * and tqca, or engine-average inputs for the "EA" object. PreCalculate resolves and stores them,
 * Calculate reads them for each cycle, and PostCalculate clears them. Every method returns a count
 * of errors rather than throwing.
 */
using System;

using QUATETRA.Engine;

namespace QUATETRA.Calculations.Knock
{
	public class CKnockIntSquared : CCalculation
	{
		private QUATETRA.Calculations.CCalculation	m_knock;
		/// <summary>
		/// Only row 0 of tqca is read, so one position axis serves every cycle.
		/// </summary>
		private QUATETRA.Calculations.CCalculation	m_tqca;

		public CKnockIntSquared()
		{
			Name				= "Knock Int-Squared";
			Settings.Type		= CalculationTypes.Parameter;
			Settings.Group		= "Knock";
			Settings.UnitType	= "PRESSURESQUARED";
			Settings.EnableCylinder		= true;
			Settings.EnableEngine		= true;

			GlobalProperties.Add(new CKnockWindowStartProperty());
			GlobalProperties.Add(new CKnockWindowEndProperty());
			GlobalProperties.Add(new CKnockFilterTypeProperty());
			GlobalProperties.Add(new CKnockFilterValueProperty());

			AddEngineAverageProperties();
		}

		public override int AddDependencies(
			CTestObject testObj,
			QUATETRA.Calculations.CCalculationCollection calcList,
			QUATETRA.Calculations.CCalculations calculations,
			QUATETRA.Calculations.CCalculationPropertyCollection globalProperties,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				// The engine-average object "EA" depends on engine-average inputs instead of its
				// own Knock and tqca.
				if (testObj.Name != "EA")
				{
					iRetValue += base.AddDependency(testObj, "Knock", calcList, calculations, globalProperties, display, iIndentLevel);
					iRetValue += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iRetValue += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception exception)
			{
				display.Invoke("*** ERROR *** Exception Caught!" +
					"\n" + "\n" + "Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString() +
					"\n", iIndentLevel);
				++iRetValue;
			}

			return iRetValue;
		}

		protected override int PreCalculate(
			CTestObject testObj,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				if (testObj.Name != "EA")
				{
					m_knock		= base.Parents.Find("Knock", testObj);

					// A missing parent cancels processing and returns at once, so tqca is never
					// looked up when Knock is missing.
					if (m_knock == null)
					{
						display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "Knock", iIndentLevel + 1);
						++iRetValue;
						base.CancelProcessing(display, iIndentLevel);
						return iRetValue;
					}

					m_tqca		= base.Parents.Find("tqca", testObj);

					if (m_tqca == null)
					{
						display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
						++iRetValue;
						base.CancelProcessing(display, iIndentLevel);
						return iRetValue;
					}

					// The output is sized from Knock, and Calculate writes only element 0 of each
					// cycle's row.
					base.SetDataSize(m_knock);
				}
				else
				{
					if (base.Parents.Count > 0)
					{
						base.SetDataSize(base.Parents[0]);
					}
				}
			}
			catch (Exception exception)
			{
				display.Invoke("*** ERROR *** Exception Caught!" +
					"\n" + "\n" + "Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString() +
					"\n" + "\n", iIndentLevel + 1);
				++iRetValue;
			}

			return iRetValue;
		}

		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				float[]	knock	= m_knock.Data[iCurrentCycle];
				float[]	tqca	= m_tqca.Data[0];

				// The first interval is measured from tqca's last entry minus its length: for tqca
				// {10,11,12,13}, position starts at 9, so sample 0 gets width 10 - 9 = 1, like the
				// others.
				float	position	= tqca[tqca.Length - 1] - tqca.Length;

				float lastPosition;
				float sum = 0.0F;

				// tqca must hold at least knock.Length entries; otherwise the index exception is
				// caught below and counted as one error, and this cycle's output is not written.
				for (int i = 0; i < knock.Length; ++i)
				{
					lastPosition = position;
					position = tqca[i];

					// For example, a sample of 2 over a tqca step of 1 adds 4.
					sum += (knock[i] * knock[i]) * (position - lastPosition);
				}

				base.Data[iCurrentCycle][0] = sum;
			}
			catch (Exception exception)
			{
				display.Invoke("*** ERROR *** Exception Caught!" +
					"\n" + "\n" + "Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString() +
					"\n" + "\n", iIndentLevel + 1);
				++iRetValue;
			}

			return iRetValue;
		}

		protected override int PostCalculate(
			CTestObject testObj,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				// Clearing both references means the next run must resolve its parents again in
				// PreCalculate.
				m_knock	= null;
				m_tqca = null;
			}
			catch (Exception exception)
			{
				display.Invoke("*** ERROR *** Exception Caught!" +
					"\n" + "\n" + "Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString() +
					"\n" + "\n", iIndentLevel + 1);
				++iRetValue;
			}

			return iRetValue;
		}
	}
}
