using System;
using System.Windows.Forms;

using QUATETRA.Calculations.Burn;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{

	/**
		*	@class CCASOC
		*	@brief Provides a CASOC calculation.
		*/
	public class CCASOC : CCalculation
	{
		private CCalculation m_presTrace;
		private CCalculation m_tqca;
		private CCalculation m_vol;
		private CCalculation m_caign;

		private float m_fWindow;
		private int m_iStart;
		private int m_iEnd;
		private float m_fThreshold;

		private string m_strStartType;

		/** Constructor
			*	@brief Default Constructor.
			*/
		public CCASOC()
		{
			this.Name = "CASOC";

			this.Settings.Type = CalculationTypes.Parameter;

			// The calculation group
			this.Settings.Group = "Burn";

			// The default unit type.
			this.Settings.UnitType = "ANGLE";

			// Cylinder calculation.
			this.Settings.EnableCylinder = true;

			this.SpecificProperties.Add(new CCASOCSmoothingWindowProperty());
			this.SpecificProperties.Add(new CCASOCSearchTypeProperty());
			this.SpecificProperties.Add(new CCASOCStartValueProperty());
			this.SpecificProperties.Add(new CCASOCEndValueProperty());
			this.SpecificProperties.Add(new CCASOCThresholdProperty());

			this.AddPolytropicProperties();
			this.AddEngineAverageProperties();
		}

		/**
			*	@brief Adds the dependencies for this calculation.
			*
			*	@param testObj the test object.
			*	@param calcList the calculation list
			*	@param calculations the calculations
			*	@param display the message display delegate.
			*	@param iIndentLevel the indent level for displaying 
			*		messages.
			*
			*	@return the number of errors encountered while adding
			*		the dependencies.
			*/
		public override int AddDependencies(CTestObject testObj,
			CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties,
			CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// The "EA" test object takes the engine average path and skips the cylinder
				// dependencies.
				if (testObj.Name != "EA")
				{
					iErrors += base.AddDependencies(testObj, calcList, 
						calculations, globalProperties, display, iIndentLevel);

					iErrors += this.AddDependency(testObj, "tqca", calcList, 
						calculations, globalProperties, display, iIndentLevel);

					iErrors += this.AddDependency(testObj, "vol", calcList, 
						calculations, globalProperties, display, iIndentLevel);

					iErrors += this.AddPolytropicDependencies(testObj, calcList, 
						calculations, globalProperties, display, iIndentLevel);

					CCalculationProperty prop = this.SpecificProperties.Find("Start Of Search Region");
					if (prop == null)
					{
						display("*** ERROR *** " + testObj.Alias + this.Alias + 
							" cannot find start of search region property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel);
						return iErrors;
					}

					// The start type decides whose CAIGN is needed: this object's, Cylinder1's, or
					// none for a fixed value.
					string strType = prop.Calculate();
					if (strType == "CAIGN")
						iErrors += this.AddDependency(testObj, "CAIGN", calcList, calculations, 
							globalProperties, display, iIndentLevel);
					else if (strType == "Cylinder1 CAIGN")
					{
						// Cylinder1's CAIGN serves as the reference for every cylinder when this
						// type is chosen.
						CCylinder cyl1 = this.Configuration.Engine.Cylinders.Find("Cylinder1");
						if (cyl1 == null)
						{
							display("*** ERROR *** " + testObj.Alias + this.Alias + 
								" cannont find Cylinder1.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel);
							return iErrors;
						}
						iErrors += this.AddDependency(cyl1, "CAIGN", calcList, calculations, 
							globalProperties, display, iIndentLevel);
					}
				}
				else
					iErrors += this.AddEngineAverageDependencies(calcList, calculations, 
						globalProperties, display, iIndentLevel);
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!\n" +
					"\nPlease copy this information and report this incident to Example Instruments Co.\n\n" +
					exc + "\n", iIndentLevel);
				iErrors++;
			}

			return iErrors;
		}

		/**
			*	@brief Performs initial calculations for this calculation.
			*
			*	@param testObj the test object.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level for display messages.
			*
			*	@return the number of errors encountered while performing the
			*		initial calculations.
			*/
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, 
			int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				if (testObj.Name != "EA")
				{
					m_presTrace = this.Parents.Find("RAW", testObj);
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation " +
							testObj.Alias + "RAW", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_tqca = this.Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation " +
							testObj.Alias + "tqca", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_vol = this.Parents.Find("vol", testObj);
					if (m_vol == null)
					{
						display("*** ERROR *** Unable to find calculation " +
							testObj.Alias + "vol", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					CCalculationProperty prop = this.SpecificProperties.Find("Start Of Search Region");
					if (prop == null)
					{
						display("*** ERROR *** Unable to find start of search region property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// The start type is cached here so that GetCAStart can switch on it every
					// cycle without looking up the property again.
					m_strStartType = prop.Calculate();

					if (m_strStartType == "CAIGN")
					{
						m_caign = this.Parents.Find("CAIGN", testObj);
						if (m_caign == null)
						{
							display("*** ERROR *** Unable to find calculation " +
								testObj.Alias + "CAIGN.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
					}
					else if (m_strStartType == "Cylinder1 CAIGN")
					{
						CCylinder cyl1 = this.Configuration.Engine.Cylinders.Find("Cylinder1");
						if (cyl1 == null)
						{
							display("*** ERROR *** " + testObj.Alias + this.Alias + 
								" cannot find Cylinder1.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}

						m_caign = this.Parents.Find("CAIGN", cyl1);
						if (m_caign == null)
						{
							display("*** ERROR *** Unable to find calculation " +
								cyl1.Alias + "CAIGN.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
					}
					else if (m_strStartType == "Value")
					{
						prop = this.SpecificProperties.Find("Fixed Value");
						if (prop == null)
						{
							display("*** ERROR *** Unable to find vixed value property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}

						// m_iStart is only set for the "Value" type. The other types read CAIGN
						// each cycle instead.
						m_iStart = int.Parse(prop.Calculate());
					}

					prop = this.SpecificProperties.Find("Smoothing Window");
					if (prop == null)
					{
						display("*** ERROR *** Unable to find smoothing window property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fWindow = float.Parse(prop.Calculate());

					prop = this.SpecificProperties.Find("End Search At");
					if (prop == null)
					{
						display("*** ERROR *** Uanble to find search window end property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_iEnd = int.Parse(prop.Calculate());

					// The name is taken from a fresh property instance so this lookup tracks that
					// class's Name.
					prop = this.SpecificProperties.Find((new CCASOCThresholdProperty()).Name);
					if (prop == null)
					{
						display("*** ERROR *** Unable to find threshold property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_fThreshold = float.Parse(prop.Calculate());

					// The output is sized like the raw pressure trace, one row per cycle.
					this.SetDataSize(m_presTrace);
				}
				else
				{
					// The engine average sizes itself from its first parent, if there is one.
					if (this.Parents.Count > 0)
						this.SetDataSize(this.Parents[0]);
				}
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!\n" +
					"\nPlease copy this information and report this incident to Example Instruments Co.\n\n" +
					exc + "\n\n", iIndentLevel + 1);
				iErrors++;
			}

			return iErrors;
		}

		/**
			*	@brief Performs the calculation on the source data
			*
			*	@param iCurrentCycle the current engine cycle.
			*	@param testObj the test object.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level for display messages.
			*
			*	@return the number of errors encountered while performing the
			*		calculation.
			*/
		protected override int Calculate(int iCurrentCycle, CTestObject testObject,
			MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// The pressure is per cycle, but the angle and volume axes are read from row 0 and
				// shared by every cycle.
				float[] fData = m_presTrace.Data[iCurrentCycle];
				float[] fTQCA = m_tqca.Data[0];
				float[] fVol = m_vol.Data[0];

				// The start comes from CAIGN of the current cycle or from the fixed value, as
				// PreCalculate selected.
				float fStart = this.GetCAStart(iCurrentCycle);
				float fWindow = this.GetAdjustedWindowLength(m_fWindow);

				float fCompressionPoly = 0;
				float fExpansionPoly = 0;
				iErrors += this.GetCompressionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref fCompressionPoly);
				iErrors += this.GetExpansionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref fExpansionPoly);
				
				// calculate intermediary data set
				float fPrevPressure = fData[0];
				float fPrevVol = fVol[0];
				// fStopAt and fStart must be on the same adjusted angle scale as fTQCA, or the
				// region checks below fail.
				float fStopAt = this.GetAdjustedCA(m_iEnd, m_tqca);
				float[] fData2 = new float[fData.Length];
				for (int i = 0; i < fData.Length; i++)
				{
					float fPressure = fData[i];
					float fCurrentVol = fVol[i];
					float fData2Value = 0;

					// fData2 keeps zero for every sample outside the search region. Those zeros
					// flow into the averages near the edges.
					if (fTQCA[i] > fStopAt)
						break;
					else if (fTQCA[i] >= fStart)
					{
						// The compression polytropic is used at or before 0 degrees and the
						// expansion one after it.
						float fPoly = (fTQCA[i] <= 0) ? fCompressionPoly : fExpansionPoly;
						// Exponents below 1.01 are clamped to 1.01 so the divisor never drops to
						// zero or below. Multiplying by 100 is the same as dividing by 1.01 - 1 =
						// 0.01.
						if (fPoly < 1.01)
							fData2Value = (1.01f * fPressure * (fCurrentVol - fPrevVol) + fCurrentVol * (fPressure - fPrevPressure)) * 100f;
						else
						    fData2Value = (fPoly * fPressure * (fCurrentVol - fPrevVol) + fCurrentVol * (fPressure - fPrevPressure)) /
						        (fPoly - 1.0f);
						
						fData2[i] = fData2Value;
					}

					// The previous values also move on outside the search region, so the first
					// in-region step differs from its immediate neighbour.
					fPrevPressure = fPressure;
					fPrevVol = fCurrentVol;
				}

				// smoothem out
				float[] fData3 = new float[fData2.Length];
				// fMax and fMaxCA stay at float.MinValue when no sample falls inside the search
				// region.
				float fMax = float.MinValue; 
				float fMaxCA = float.MinValue; 
				for (int i = 0; i < fData2.Length; i++)
				{
					if (fTQCA[i] > fStopAt)
						break;
					else if (fTQCA[i] >= fStart)
					{
						float fCA = fTQCA[i];
						// The averaging window spans fWindow on each side of the current angle, so
						// a window of 3 around 10 degrees averages the samples from about 7 to 13
						// degrees.
						float fStartCA = this.GetAdjustedCA(fCA - fWindow, m_tqca);
						float fStopCA = this.GetAdjustedCA(fCA + fWindow, m_tqca);
						float fSum = 0;
						int iCount = 0;
						int iCounter = 1;

						while (true)
						{
							// This walks backwards from i and stops at the first sample before the
							// window or at the start of the array.
							if (i - iCounter < 0)
								break;
							// Samples before the search start are still averaged in; their fData2
							// entries were left at zero.
							if (fTQCA[i - iCounter] < fStartCA)
								break;
							fSum += fData2[i - iCounter];
							iCounter++;
							iCount++;
						}

						fSum += fData2[i];
						iCount++;

						iCounter = 1;
						// This walks forwards the same way and stops at the window end or the
						// array end. Samples past the stop angle are also averaged in as zeros.
						while (true)
						{
							if (i + iCounter >= fData3.Length)
								break;
							if (fTQCA[i + iCounter] > fStopCA)
								break;
							fSum += fData2[i + iCounter];
							iCounter++;
							iCount++;
						}

						// iCount is at least 1 here because the centre sample is always counted.
						if (iCount != 0)
							fSum /= iCount;

						fData3[i] = fSum;

						if (fSum > fMax)
						{
							fMax = fSum;
							fMaxCA = fTQCA[i];
						}
					}
				}

				// The threshold is a percentage of the smoothed peak; a peak of 200 with a
				// threshold of 10 gives a limit of 20. With the default of 0, the limit is 0, so
				// the result is the last point before the peak at or below zero.
				fMax *= (m_fThreshold / 100.0f);

				// If no smoothed point before the peak is at or below the threshold, the result is
				// the search start angle.
				float fResult = fStart;
				for (int i = 0; i < fTQCA.Length; i++)
				{
					float fCA = fTQCA[i];

					if (fCA > fStopAt)
						break;
					else if (fCA >= fStart)
					{
						// Only points up to the peak angle are searched, so the result is the last
						// angle before the peak whose smoothed value is at or below the threshold.
						if (fTQCA[i] > fMaxCA)
							break;
						else
						if (fData3[i] <= fMax)
							fResult = fTQCA[i];
					}
				}

				// The result is stored in radians although the search runs in degrees, so 20
				// degrees is written as about 0.349.
				this.Data[iCurrentCycle][0] = (float)(((double)fResult * Math.PI) / 180);
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!\n" +
					"\nPlease copy this information and report this incident to Example Instruments Co.\n\n" +
					exc + "\n\n", iIndentLevel + 1);
				iErrors++;
			}

			return iErrors;
		}

		private float GetCAStart(int iCycle)
		{
			// -360 is kept when the start type matches none of the cases below, so the search then
			// starts at the first sample of the axis.
			float fStart = -360;
			switch (m_strStartType)
			{
				case "CAIGN":
					// CAIGN data is held in radians and is turned into degrees here to be compared
					// with the crank angle axis.
					fStart = (float)(m_caign.Data[iCycle][0] * 180f / Math.PI);
					break;
				case "Cylinder1 CAIGN":
					fStart = (float)(m_caign.Data[iCycle][0] * 180f / Math.PI);
					break;
				case "Value":
					fStart = this.GetAdjustedCA(m_iStart, m_tqca);
					break;
			}

			return fStart;
		}
	}


	#region CCASOCEndValueProperty class
	/**
		*	@class CCASOCEndValueProperty
		*	@brief Provides specific property class for CASOC end 
		*		search window value.
		*/
	public class CCASOCEndValueProperty : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CCASOCEndValueProperty.
			*/
		public CCASOCEndValueProperty()
		{
			try
			{
				this.Name = "End Search At";
				this.Type = CalculationPropertyTypes.Integer;
				this.Value = "20";
				this.UnitType = "degrees";
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" +
					exc, "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return;
		}

		/**
			*	@brief Validates the value of the CASOC search window end.
			*
			*	@param strValue the value to validate.
			*
			*	@return true if valid, false if not.
			*/
		protected override bool ValidateValue(string strValue)
		{
			bool bValid = true;
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				int iValue = int.Parse(strValue);
				// The accepted range is -360 inclusive to 540 exclusive. A base validation failure
				// also shows this same message.
				if ((iValue < -360) || (iValue >= 540))
					throw new ArgumentOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Please enter an integer between -360 and 540.",
					"Invalid Property",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				bValid = false;
			}

			return bValid;
		}
	}
	#endregion


	#region CCASOCSearchTypeProperty class
	/**
		*	@class CCASOCSearchTypeProperty
		*	@brief Provides specific property class for determining the 
		*		CASOC search start type.
		*/
	public class CCASOCSearchTypeProperty : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CCASOCSearchTypeProperty.
			*/
		public CCASOCSearchTypeProperty()
		{
			this.Name = "Start Of Search Region";
			// "Value" is the default, so a fixed start angle of -20 degrees is used until another
			// option is chosen.
			this.Value = "Value";
			this.Type = CalculationPropertyTypes.Choice;

			this.ValueList.Add("Value");
			this.ValueList.Add("CAIGN");
			this.ValueList.Add("Cylinder1 CAIGN");
		}

		/**
			*	@brief Validates the value of the CASOC search start type.
			*
			*	@param strValue the value to validate.
			*
			*	@return true if valid, false if not.
			*/
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new IndexOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("CASOC search range must be a value from the list.",
					"Invalid Property",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}
	}
	#endregion


	#region CCASOCSmoothingWindowProperty class
	/**
		*	@class CCASOCSmoothingWindowProperty
		*	@brief Provides specific property class for CASOC smoothing
		*		window value.
		*/
	public class CCASOCSmoothingWindowProperty : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CCASOCSmoothingWindowProperty.
			*/
		public CCASOCSmoothingWindowProperty()
		{
			this.Name = "Smoothing Window";
			this.Value = "3";
			this.DisplayUnit = "degrees";
		}

		/**
			*	@brief Validates the value of the CASOC smoothing window.
			*
			*	@param strValue the value to validate.
			*
			*	@return true if valid, false if not.
			*/
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				double dValue = double.Parse(strValue);
				// Values from -90 to 20 inclusive are accepted. Parse failures and base failures
				// end in the same message.
				if ((dValue < -90) || (dValue > 20))
					throw new IndexOutOfRangeException();
			}
			catch 
			{
				MessageBox.Show("CASOC search value must be a number between -90 and 20.",
					"Invalid Property",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}
	}
	#endregion


	#region CCASOCStartValueProperty
	/**
		*	@class CCASOCStartValueProperty
		*	@brief Provides specific property class for CASOC start window
		*		fixed value.
		*/
	public class CCASOCStartValueProperty : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CCASOCStartValueProperty.
			*/
		public CCASOCStartValueProperty()
		{
			this.Name = "Fixed Value";
			this.Value = "-20";
			this.Type = CalculationPropertyTypes.Integer;
			this.UnitType = "degrees";
		}

		/**
			*	@brief Validates the fixed start value of the CASOC search window.
			*
			*	@param strValue the value to validate.
			*
			*	@return true if valid, false if not.
			*/
		protected override bool ValidateValue(string strValue)
		{
			bool bValid = true;
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				int iValue = int.Parse(strValue);
				if ((iValue < -360) || (iValue >= 540))
					throw new ArgumentOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Please enter an integer between -360 and 540.",
					"Invalid Property",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				bValid = false;
			}

			return bValid;
		}
	}
	#endregion


	#region CCASOCThresholdProperty class
	/**
		*	@class CCASOCThresholdProperty
		*	@brief Provides specific property class for CASOC threshold
		*		value.
		*/
	public class CCASOCThresholdProperty : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CCASOCThresholdProperty.
			*/
		public CCASOCThresholdProperty()
		{
			this.Name = "Threshold";
			this.DisplayUnit = "%";
			this.Type = CalculationPropertyTypes.Float;
			this.UnitType = "PERCENTAGE";
			this.Value = "0";
		}

		/**
			*	@brief Validates the CASOC threshold value.
			*
			*	@param strValue the value to validate.
			*
			*	@return true if valid, false if not.
			*/
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				float fValue = float.Parse(strValue);
				// Values from 0 to 50 percent inclusive are accepted. A value that cannot be
				// parsed is rejected by the same catch.
				if ((fValue < 0) || (fValue > 50))
					throw new ArgumentOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Please enter a value between 0 and 50.", "Invalid Threshold",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}
	}
	#endregion
}
