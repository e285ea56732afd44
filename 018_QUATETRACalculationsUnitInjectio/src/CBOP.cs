/*
 * Finds, for each cycle, the angle at which the injector pressure first rises above a baseline,
 * less the associated cylinder's BDC offset, and stores it in radians. The baseline is the mean
 * pressure over an angle window set by the start-angle and window-size properties, and the
 * offset-pressure property is added to it to form the threshold. PreCalculate resolves the RAW and
 * tqca parents and caches the settings, Calculate applies them to every cycle, and PostCalculate
 * clears the parent references.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Instruments;
using QUATETRA.Engine;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.UnitInjection
{
	public class CBOP : CCalculation
	{
		#region Fields

		private CCalculation m_raw;
		private CCalculation m_tqca;
		/// <summary>
		/// Window bounds in degrees on the tqca axis; m_fEndAngle is start plus size and is
		/// excluded from the window.
		/// </summary>
		private float m_fStartAngle;
		private float m_fWindowSize;
		private float m_fOffsetPressure;
		private float m_fEndAngle;
		/// <summary>
		/// Subtracted from the crossing angle; zero when the injector has no associated cylinder.
		/// </summary>
		private float m_fBDCOffset;

		#endregion

		#region Constructor

		/// <summary>
		/// Adds the three settings that PreCalculate later reads back by name.
		/// </summary>
		public CBOP()
			:
			base()
		{
			try
			{
				this.Name = "BOP";

				this.Settings.Type = CalculationTypes.Parameter;
				this.Settings.Group = "Unit Injection";
				this.Settings.EnableInjection = true;
				this.Settings.UnitType = "ANGLE";

				this.SpecificProperties.Add(new CBOPStartAngleProperty());
				this.SpecificProperties.Add(new CBOPWindowSizeProperty());
				this.SpecificProperties.Add(new CBOPOffsetPressureProperty());
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Methods

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try 
			{
				iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Finds the injector's RAW and tqca, reads the window and offset settings, takes the BDC
		/// offset of the associated cylinder (none without one) and sizes the result.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				m_raw = Parents.Find("RAW", testObj);
				m_tqca = Parents.Find("tqca", testObj);
				if (m_raw == null || m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + (m_raw == null ? "RAW." : "tqca."), iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				// If Find yields no property, the Calculate call on it throws and the catch
				// reports one error.
				m_fStartAngle = float.Parse(SpecificProperties.Find(new CBOPStartAngleProperty().Name).Calculate());
				m_fWindowSize = float.Parse(SpecificProperties.Find(new CBOPWindowSizeProperty().Name).Calculate());
				m_fOffsetPressure = float.Parse(SpecificProperties.Find(new CBOPOffsetPressureProperty().Name).Calculate());
				m_fEndAngle = m_fStartAngle + m_fWindowSize;

				CCylinder cylinder = ((CInjector)testObj).AssociatedCylinder;
				m_fBDCOffset = (cylinder == null) ? 0 : cylinder.BDCOffset;

				SetDataSize(m_raw);
			}
			catch(Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			MessageDisplayer2 display, 
			int iIndentLevel)
		{
			int iErrors = 0;
			
			try
			{
				float[] raw = m_raw.Data[iCurrentCycle];
				float[] tqca = m_tqca.Data[0];
				float fAverage = 0;
				int iAveragePointCount = 0;
				// Averages samples whose angle lies in [start, end) and stops scanning at the
				// first angle beyond the end. An angle exactly equal to the end is neither summed
				// nor stops the scan.
				for (int i = 0; i < raw.Length; i++)
				{
					if (tqca[i] >= m_fStartAngle && tqca[i] < m_fEndAngle)
					{
						fAverage += raw[i];
						iAveragePointCount++;
					}
					else if (tqca[i] > m_fEndAngle)
					{
						break;
					}
				}
				// With no samples in the window the average stays 0, so the threshold becomes the
				// offset alone.
				if (iAveragePointCount != 0)
				{
					fAverage /= iAveragePointCount;
				}

				// Example: start -60 and window 20 give [-60, -40); a mean of 100 with offset 1
				// makes the threshold 101, and the first sample above it sets the angle.
				float fThreshold = fAverage + m_fOffsetPressure;
				// If no sample crosses the threshold, the first angle is kept and the BDC offset
				// is not subtracted.
				float fBop = tqca[0];
				for (int i = 0; i < raw.Length; i++)
				{
					if (raw[i] > fThreshold)
					{
						fBop = tqca[i] - m_fBDCOffset;
						break;
					}
				}

				Data[iCurrentCycle][0] = (float)(fBop * Math.PI / 180);
			}
			catch(Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try 
			{
				m_raw = null;
				m_tqca = null;
			}
			catch(Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		#endregion
	}
}
