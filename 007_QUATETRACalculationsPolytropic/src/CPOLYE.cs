/*
 * Computes one polytropic index per cycle for a cylinder's pressure trace between a start and an
 * end crank angle, with defaults of 60 to 90 degrees, or sizes a one-value-per-row result for the
 * "EA" test object. AddDependencies adds the base dependencies plus "vol" and "tqca". PreCalculate
 * finds the "RAW", "vol" and "tqca" parents, reads the Start, End and window properties, and
 * caches the averaging ranges and volumes in fields. Calculate feeds each cycle's pressure row and
 * those cached values to CPolytropic.Calculate. PostCalculate clears the parent references, so a
 * new PreCalculate must come before the next Calculate.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPOLYE : CCalculation
	{
		#region Member Variables
		/// <summary>
		/// Pressure parent; Calculate reads the row for the current cycle.
		/// </summary>
		private CCalculation m_presTrace;
		/// <summary>
		/// Volume parent; only row 0 is used, so every cycle shares one volume curve.
		/// </summary>
		private CCalculation m_volTrace;
		/// <summary>
		/// Crank-angle parent; row 0 maps sample index to angle for both pressure and volume.
		/// </summary>
		private CCalculation m_tqca;

		private float m_fStart;
		private float m_fEnd;
		private float m_fAveragingWindow;
		/// <summary>
		/// Lower and upper bounds of the averaging ranges around the start and end angles; each is
		/// the angle minus or plus the adjusted window, passed through GetAdjustedCA.
		/// </summary>
		private float m_fAdjustedStartStart;
		private float m_fAdjustedStartEnd;
		private float m_fAdjustedEndStart;
		private float m_fAdjustedEndEnd;
		/// <summary>
		/// Volumes at the start and end angles themselves, not at the widened ranges.
		/// </summary>
		private float m_fVolumeStart;
		private float m_fVolumeEnd;
		#endregion

		#region Construction / Destruction
		public CPOLYE()
		{
			this.Name = "POLYE";
			this.Settings.Type = CalculationTypes.Parameter;
			this.Settings.Group = "Polytropic";
			this.Settings.EnableCylinder = true;

			// PreCalculate looks these up by the names "Start", "End" and the window's name, so
			// the names must stay in step.
			this.SpecificProperties.Add(new CPOLYEStartProperty());
			this.SpecificProperties.Add(new CPOLYEEndProperty());
			this.GlobalProperties.Add(new CPolytropicAveragingWindowProperty());
			this.AddEngineAverageProperties();
		}
		#endregion

		#region Dependency Stage
		public override int AddDependencies(CTestObject testObj, 
			CCalculationCollection calcList, 
			CCalculations calculations, 
			CCalculationPropertyCollection globalProperties, 
			CCalculation.MessageDisplayer2 display, 
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// "EA" uses the engine-average dependency path instead of the per-cylinder traces.
				if (testObj.Name != "EA")
				{
					iErrors += base.AddDependencies(
						testObj,
						calcList,
						calculations,
						globalProperties,
						display,
						iIndentLevel);

					iErrors += base.AddDependency(
						testObj,
						"vol",
						calcList,
						calculations,
						globalProperties,
						display,
						iIndentLevel);

					iErrors += base.AddDependency(
						testObj,
						"tqca",
						calcList,
						calculations,
						globalProperties,
						display,
						iIndentLevel);
				}
				else
				{
					iErrors += this.AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception err)
			{
				// Exceptions become one counted error and are not rethrown.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}
		#endregion

		#region Calculations Stage
		protected override int PreCalculate(CTestObject testObj,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				if (testObj.Name != "EA")
				{
					// Any missing parent or property logs, cancels processing and returns at once,
					// leaving the later fields unset.
					m_presTrace = base.Parents.Find("RAW", testObj);
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_volTrace = base.Parents.Find("vol", testObj);
					if (m_volTrace == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_tqca = base.Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// get some properties
					CCalculationProperty prop = base.SpecificProperties.Find("Start");
					if (prop == null)
					{
						display("*** ERROR *** Unable to find start angle property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Property text that float.Parse cannot read throws and is counted as one
					// error in the catch below.
					m_fStart = float.Parse(prop.Calculate());

					prop = base.SpecificProperties.Find("End");
					if (prop == null)
					{
						display("*** ERROR *** Unable to find end angle propery.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fEnd = float.Parse(prop.Calculate());

					prop = base.GlobalProperties.Find("Polytropic Averaging Window Size");
					if (prop == null)
					{
						display("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
						this.CancelProcessing(display, iIndentLevel + 1);
						iErrors++;
						return iErrors;
					}
					m_fAveragingWindow = float.Parse(prop.Calculate());

					float fAdjustedAveragingWindow = GetAdjustedWindowLength(m_fAveragingWindow);

					float fStartOriginal = GetAdjustedCA(m_fStart, m_tqca);
					float fEndOriginal = GetAdjustedCA(m_fEnd, m_tqca);

					// Example: with Start 60 and an adjusted window w, the start range is
					// GetAdjustedCA(60 - w) to GetAdjustedCA(60 + w); with w at 0, both bounds are
					// the same angle.
					m_fAdjustedStartStart = GetAdjustedCA(fStartOriginal - fAdjustedAveragingWindow, m_tqca);
					m_fAdjustedStartEnd = GetAdjustedCA(fStartOriginal + fAdjustedAveragingWindow, m_tqca);
					m_fAdjustedEndStart = GetAdjustedCA(fEndOriginal - fAdjustedAveragingWindow, m_tqca);
					m_fAdjustedEndEnd = GetAdjustedCA(fEndOriginal + fAdjustedAveragingWindow, m_tqca);

					// Volumes come from row 0 of the volume and angle traces at the unwidened
					// angles.
					m_fVolumeStart = CCalculation.GetAtCA(fStartOriginal, m_volTrace.Data[0], m_tqca.Data[0]);
					m_fVolumeEnd = CCalculation.GetAtCA(fEndOriginal, m_volTrace.Data[0], m_tqca.Data[0]);

					// Calculate writes Data[cycle][0] for every cycle index, so Data needs a row
					// per pressure cycle.
					SetDataSize(m_presTrace);
				} // testObj.Name != "EA"
				else
				{
					if (this.Parents.Count > 0)
					{
						// One single-value row per row of the first parent; with no parents, Data
						// is left unchanged.
						this.Data = new float[this.Parents[0].Data.Length][];
						for (int i = 0; i < this.Data.Length; i++)
						{
							this.Data[i] = new float[1];
						}
					}
				} // testObj.Name == "EA"
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}

		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// Relies on the references that PreCalculate set; a null throws and counts as one
				// error.
				float[] fTrace = m_presTrace.Data[iCurrentCycle];
				float fResult = 0;
				// The result stays 0 when the volumes are equal or either averaged pressure is not
				// positive.
				iErrors += CPolytropic.Calculate(
					out fResult,
					fTrace,
					m_tqca.Data[0],
					m_fAdjustedStartStart,
					m_fAdjustedStartEnd,
					m_fAdjustedEndStart,
					m_fAdjustedEndEnd,
					m_fVolumeStart,
					m_fVolumeEnd,
					new CPolytropic.MessageDisplayer(display),
					iIndentLevel);

				// Column 0 holds this cycle's single parameter value.
				Data[iCurrentCycle][0] = fResult;
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}

		protected override int PostCalculate(
			CTestObject testObj,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// release resources
				m_presTrace = null;
				m_volTrace = null;
				m_tqca = null;
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}
		#endregion

		#region Protected Methods
		protected override int SetFile(
			out string strFileName,
			CCASDataFile file,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

			// volume trace has units, data trace does not
			file.VertUnits.Name = "";
			file.VertUnits.Scale = 1;
			file.VertUnits.Offset = 0;

			return iErrors;
		}
		#endregion
	}
}
