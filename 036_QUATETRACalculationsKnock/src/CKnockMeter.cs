using System;
using System.Windows.Forms;
using System.Collections;

using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Knock meter: each cycle's peak absolute knock pressure selects a weighting factor from an
	/// 18-row table. The factors are kept in a circular buffer over a user-set number of cycles,
	/// and 20 times their mean is output.
	/// </summary>
	public class CKnockMeter : CCalculation
	{
		public const int	NUM_TABLE_ENTRIES			= 18;
		/// <summary>
		/// The buffer state lives on the instance and is reset in PreCalculate, so each
		/// run of the same object starts with an empty buffer.
		/// </summary>
		private bool		m_bBufFull					= false;
		private bool		m_b1stTime					= true;
		/// <summary>
		/// These are the default factors for each row. They are paired by index with
		/// m_adMaxPressures.
		/// </summary>
		private double[]	m_adWeightingFactors		= new double[]							// kc
		{
			0.0, 0.7, 2.1, 4.9, 7.7, 10.5, 13.3, 16.1, 18.9, 21.7, 24.5, 27.3, 30.1, 32.9, 35.7, 38.5, 41.3, 44.1
		}; // kc
		/// <summary>
		/// Upper bounds of the table rows in Pa, rising in order. Row i covers the range from the
		/// previous bound up to this one.
		/// </summary>
		private double[]	m_adMaxPressures			= new double[]
		{
			100.0E3,	// 100 kPa				
			200.0E3,	// 200 kPa				
			400.0E3,	// 400 kPa				
			800.0E3,	// 800 kPa				
			1.2E6,		// 1.2 MPa
			1.6E6,		// 1.6 MPa	
			2.0E6,		// 2.0 MPa	
			2.4E6,		// 2.4 MPa	
			2.8E6,		// 2.8 MPa	
			3.2E6,		// 3.2 MPa	
			3.6E6,		// 3.6 MPa	
			4.0E6,		// 4.0 MPa	
			4.4E6,		// 4.4 MPa	
			4.8E6,		// 4.8 MPa	
			5.2E6,		// 5.2 MPa	
			5.6E6,		// 5.6 MPa	
			6.0E6,		// 6.0 MPa	
			10.0E6		// 10.0 MPa	
		};
		private double[]	m_adMalleData;
		private int			m_iMalleIndex;
		private QUATETRA.Calculations.CCalculation	m_knock;
		private int			m_iWindow;

		public CKnockMeter()
		{
			try
			{
				this.Name				= "Knock Meter";
				this.Settings.Type		= CalculationTypes.Parameter;
				Settings.Group			= "Knock";
				this.Settings.EnableCylinder = true;
				this.Settings.EnableEngine	 = true;

				this.SpecificProperties.Add(new CKnockMeterAveragingWindow());

				CCalculationProperty table	= new CKnockMeterTableProperty();
				table.Calculation		= this;
				this.SpecificProperties.Add(table);

				// The table rows are added after the table property itself, and the averaging
				// window is added before both.
				AddTable();

				GlobalProperties.Add(new CKnockWindowStartProperty());
				GlobalProperties.Add(new CKnockWindowEndProperty());
				GlobalProperties.Add(new CKnockFilterTypeProperty());
				GlobalProperties.Add(new CKnockFilterValueProperty());

				AddEngineAverageProperties();
			}
			catch (Exception exception)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
			}
		}

		// Fill the knock meter table with default values.
		private void AddTable()
		{
			try
			{
				for (int i = 0; i < NUM_TABLE_ENTRIES; i++)
				{
					CKnockMeterWeightingFactorProperty kc = new CKnockMeterWeightingFactorProperty();
					// The row index is appended to the base name, giving "Weighting Factor0", "Max
					// Pressure0" and so on; GetTableColumn looks rows up by these names.
					kc.Name += i.ToString();
					kc.Value = m_adWeightingFactors[i].ToString();

					CKnockMeterMaxPressureProperty p	= new CKnockMeterMaxPressureProperty();
					p.Name += i.ToString();
					p.Value = m_adMaxPressures[i].ToString();

					SpecificProperties.Add(kc);
					SpecificProperties.Add(p);
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Example Instruments Ltd." +
					"\n" + "\n" + exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
			}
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
				if (testObj.Name != "EA")
				{
					iRetValue += this.AddDependency(testObj, "Knock", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iRetValue += this.AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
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

		/**
		 * Finds the knock calculation, reads the table and the averaging
		 * window supplied by the user, and sets the data size.
		 */
		protected override int PreCalculate(
			CTestObject testObj,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				if (testObj.Name != "EA")
				{
					// Find dependencies
					m_knock = Parents.Find("Knock", testObj);
					if (m_knock == null)
					{
						display.Invoke("ERROR: Unable to find calculation " + testObj.Alias + "Knock", iIndentLevel + 1);
						++iRetValue;
						CancelProcessing(display, iIndentLevel);
						return iRetValue;
					}

					// Update max pressures and their weighting factors if user changed any
					double[] newvals;
					// A column replaces the defaults only if every row was read. Otherwise newvals
					// stays null and the previous values are kept.
					iRetValue += GetTableColumn("Max Pressure", display, iIndentLevel, out newvals);
					if (newvals != null) m_adMaxPressures      = newvals;
					iRetValue += GetTableColumn("Weighting Factor",      display, iIndentLevel, out newvals);
					if (newvals != null) m_adWeightingFactors  = newvals;

					// Get window size param
					CCalculationProperty window = this.SpecificProperties.Find("Average over");
					if (window == null)
					{
						display.Invoke("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
						++iRetValue;
						CancelProcessing(display, iIndentLevel);
						return iRetValue;
					}
					// A window of 0 passes validation and makes the mean a division by zero.
					m_iWindow = int.Parse(window.Calculate());
					m_bBufFull = false;
					m_b1stTime = true;
					m_iMalleIndex = 0;

					// Set the dependant's data size
					this.SetDataSize(m_knock);
				}
				else
				{
					if (Parents.Count > 0)
					{
						SetDataSize(Parents[0]);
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

		/**
		 * Reads a column of the table into an array.
		 * Return values:
		 * 0  - success
		 * !0 - failure
		 */
		private int GetTableColumn(string strName, CCalculation.MessageDisplayer2 display, int iIndentLevel, out double[] adColumn)
		{
			int iRetValue = 0;
			adColumn = null;

			try
			{
				// Get table entries across a specific column
				ArrayList values = new ArrayList();
				// Only used to pick the extra format arguments below.
				bool bPressure = (strName == "Max Pressure");
				for (int i = 0; i < NUM_TABLE_ENTRIES; i++)
				{
					CCalculationProperty prop = this.SpecificProperties.Find(String.Format("{0}{1}", strName, i));
					if (prop == null)
					{
						display.Invoke(
							String.Format("*** ERROR *** Unable to find {0}{1} property.", strName, i,
							bPressure ? m_adMaxPressures[i]        : m_adWeightingFactors[i],
							bPressure ? " "                        : "",
							bPressure ? "Pa"					   : ""), iIndentLevel+1);
						++iRetValue;
						CancelProcessing(display, iIndentLevel);
						return iRetValue;
					}

					// Add each value to a pool of userspecified values used for every lookup
                    values.Add(Double.Parse(prop.Calculate()));
				}

				// convert arraylist to array
				adColumn = new double[values.Count];
				for (int i = 0; i < adColumn.Length; i++) adColumn[i] = (double)values[i];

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

		// Find weighting factor and write it to the info buffer for averaging.
		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue	= 0;

			try
			{
				float[] knock = m_knock.Data[iCurrentCycle];

				// Find max and min
				float fMin = knock[0], fMax = knock[0];
				for (int i = 1; i < knock.Length; i++)
				{
					if (knock[i] > fMax) fMax = knock[i];
					if (knock[i] < fMin) fMin = knock[i];
				}
                			
				// Find absolute max (pressure will be + or -)
				float fMaxPressure;
				// Knock pressure swings either way, so the larger magnitude is used.
				if (Math.Abs(fMin) > Math.Abs(fMax))
				    fMaxPressure = (float) Math.Abs(fMin);
				else
				    fMaxPressure = (float) Math.Abs(fMax);

				// Get weighting factor
				float fWeightingFactor = 0.0f;
                float fHighVal = 0.0f;
				float fLowVal  = 0.0f;
				// Every row is scanned and the last match wins, and the first row's lower bound is
				// 0. A peak at or above the last bound (10 MPa by default) matches no row and
				// keeps factor 0.
				for (int i = 0; i < NUM_TABLE_ENTRIES; i++)
				{
                    fLowVal  = fHighVal;
                    fHighVal = (float)m_adMaxPressures[i];
                    if (fMaxPressure < fHighVal && fMaxPressure >= fLowVal)
                    {
                        fWeightingFactor = (float)m_adWeightingFactors[i];
                    }
				}

				// Average the knock meter value over time
				double dSum = 0.0;

				// Fill phase: the average is not output until the buffer has filled.
				if (false == m_bBufFull)
				{
					if (m_b1stTime)
					{
						m_b1stTime = false;
						m_adMalleData = new double[m_iWindow];
					}
					m_adMalleData[m_iMalleIndex++] = fWeightingFactor;
					if (m_iMalleIndex >= m_iWindow)
					{
						// It is now filled. Wrap around.
						m_iMalleIndex = 0;
						m_bBufFull = true;
                        // On the filling cycle dSum is only element 0, so that cycle outputs a
                        // partial value rather than the full mean.
                        dSum = m_adMalleData[0];
					}
					else
					{
                        // If this index is the last index of the buffer, then it will be filled on next update(). 
                        if (m_iMalleIndex == m_iWindow - 1)
                        {
                            // Setting the full flag here makes the next cycle write the last slot
                            // through the full branch, which also wraps the index.
                            m_bBufFull = true;
                        }

						// The filter buffer isn't full yet, so initiate the displayed value to zero
                        dSum = 0.0;
					}
				}
				else
				{
					// Update the filter buffer
					m_adMalleData[m_iMalleIndex++] = fWeightingFactor;
					if (m_iMalleIndex >= m_iWindow)
					{
						// Wrap around
						m_iMalleIndex = 0;
					}

					// Find the average filtered value of the system for display
					dSum = 0.0;
					// This is a full re-sum each cycle, so the cost is proportional to the window
					// size.
					for (int i = 0; i < m_iWindow; i++)
					{
						dSum += m_adMalleData[i];
					}
				}
				
				// Example: with a window of 50 and every factor 2.1, the result is 2.1*50*20/50 =
				// 42.
				Data[iCurrentCycle][0] = (float)((double)(dSum * 20.0 / m_iWindow));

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
				// The weighting table and the buffer are kept; only the parent link is cleared.
				m_knock				= null;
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
