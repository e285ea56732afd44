/*
 * Produces a smoothed version of the RAW pressure trace for each cycle, using either a
 * fixed-window filter or an FIR filter chosen by the Filter Type property. The constructor
 * registers the filter-type choice along with the window-size and FIR settings as specific
 * properties. PreCalculate resolves the RAW, trtime, tqca and vol parents, reads those properties
 * into fields, and sizes the output after RAW. Calculate then filters one cycle at a time from
 * those fields and passes RAW through unchanged when the type is unknown or an FIR setting is
 * missing. PostCalculate drops the parent references.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.Standard
{
	public class CSmoothed : CCalculation
	{
		private CCalculation m_raw;
		private CCalculation m_trtime;
		private CCalculation m_tqca;
		private CCalculation m_vol;

		/// <summary>
		/// Fixed-window width. It is reset to 3 in every PreCalculate before the window-size
		/// property is read.
		/// </summary>
		private int				m_iWindowSize;
		/// <summary>
		/// Stays Unknown unless the Filter Type property reads exactly Fixed or FIR.
		/// </summary>
		private FilterTypes		m_iType;
		/// <summary>
		/// True only when all eight FIR property lookups in PreCalculate succeed. If any one is
		/// missing, Calculate skips the FIR filter.
		/// </summary>
		private bool			m_bFIRFilterConfigured;
		private int				m_iCDM;
		private int				m_iRPM;
		private int				m_iAttenuation;
		private int				m_iCutoff;
		private int				m_iCutoff2;
		private int				m_iRejection;
		private int				m_iRejection2;
		private string			m_strFilterType;

		/// <summary>
		/// Every property added here except the FIR filter property is looked up by name in
		/// PreCalculate. Only the FIR filter property is given a reference back to this
		/// calculation.
		/// </summary>
		public CSmoothed()
		{
			this.Name = "Smooth";
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Standard";
			this.Settings.UnitType = "PRESSURE";
			this.Settings.EnableCylinder = true;
			SpecificProperties.Add(new CSmoothedFilterTypeProperty());
			SpecificProperties.Add(new CFilteredFixedWindowSizeProperty());
			CCalculationProperty pFIRFilter = new CFilteredFIRFilterProperty();
			pFIRFilter.Calculation = this;
			SpecificProperties.Add(pFIRFilter);
			SpecificProperties.Add(new CFilteredFIRFilterRPMProperty());
			SpecificProperties.Add(new CFilteredFIRCDMProperty());
			SpecificProperties.Add(new CFilteredFIRAttenuationProperty());
			SpecificProperties.Add(new CFilteredFIRTypeProperty());
			SpecificProperties.Add(new CFilteredFIRCutoffProperty());
			SpecificProperties.Add(new CFilteredFIRCutoff2Property());
			SpecificProperties.Add(new CFilteredFIRRejectionProperty());
			SpecificProperties.Add(new CFilteredFIRRejection2Property());
		}

		#region CCalculation Members

		/// <summary>
		/// Registers exactly the four parents that PreCalculate looks up. Error counts from each
		/// call are summed, and with no try block an exception goes to the caller.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
			iNumErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
			iNumErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
			iNumErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
			iNumErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			return iNumErrors;
		}

		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			// There is no try block here, so a failed lookup or Int32.Parse throws to the caller.
			// The first missing parent cancels processing and returns, and the filter settings
			// from any earlier run stay in place.
			m_raw = Parents.Find("RAW", testObj);
			if (null == m_raw)
			{
				display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel+1);
				iNumErrors++;
				CancelProcessing(display, iIndentLevel);
				return iNumErrors;
			}

			m_trtime = Parents.Find("trtime", testObj);
			if (null == m_trtime)
			{
				display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel+1);
				iNumErrors++;
				CancelProcessing(display, iIndentLevel);
				return iNumErrors;
			}

			m_tqca = Parents.Find("tqca", testObj);
			if (null == m_tqca)
			{
				display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel+1);
				iNumErrors++;
				CancelProcessing(display, iIndentLevel);
				return iNumErrors;
			}

			m_vol = Parents.Find("vol", testObj);
			if (null == m_vol)
			{
				display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel+1);
				iNumErrors++;
				CancelProcessing(display, iIndentLevel);
				return iNumErrors;
			}

			//Smooth Method
			m_iWindowSize = 3;
			m_iType = FilterTypes.Unknown;
			// The comparison is exact and case-sensitive. Any other value leaves the type Unknown,
			// and Calculate then passes RAW through.
			CCalculationProperty gProp = SpecificProperties.Find(new CSmoothedFilterTypeProperty().Name);
			if (null != gProp)
			{
				if (gProp.Value == "Fixed")
					m_iType = FilterTypes.Fixed;
				else if (gProp.Value == "FIR")
					m_iType = FilterTypes.FIR;
			}

			gProp = SpecificProperties.Find(new CFilteredFixedWindowSizeProperty().Name);
			if (null != gProp)
			{
				// The text returned by Calculate() must parse as a whole number, or Int32.Parse
				// throws a FormatException.
				m_iWindowSize =  Int32.Parse(gProp.Calculate());
			}

			// Starts true, and each missing FIR property below clears it. Properties that are
			// found still overwrite their fields even when another one is missing.
			m_bFIRFilterConfigured = true;

			gProp = SpecificProperties.Find(new CFilteredFIRFilterRPMProperty().Name);
			if (null != gProp)
				m_iRPM = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRCDMProperty().Name);
			if (null != gProp)
				m_iCDM = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRAttenuationProperty().Name);
			if (null != gProp)
				m_iAttenuation = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRTypeProperty().Name);
			if (null != gProp)
				m_strFilterType = gProp.Calculate();
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRCutoffProperty().Name);
			if (null != gProp)
				m_iCutoff = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRCutoff2Property().Name);
			if (null != gProp)
				m_iCutoff2 = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRRejectionProperty().Name);
			if (null != gProp)
				m_iRejection = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			gProp = SpecificProperties.Find(new CFilteredFIRRejection2Property().Name);
			if (null != gProp)
				m_iRejection2 = Int32.Parse(gProp.Calculate());
			else
				m_bFIRFilterConfigured = false;

			if (Log)
			{
				m_tqca.Log = true;
				m_trtime.Log = true;
				m_vol.Log = true;
			}

			// Output rows are sized after RAW before any cycle is filtered.
			SetDataSize(m_raw);

			return iNumErrors;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				float[] input = m_raw.Data[iCurrentCycle];
				// All three branches use fields set in PreCalculate, so every cycle in a run takes
				// the same branch.
				if (FilterTypes.Fixed == m_iType)
				{
					Data[iCurrentCycle] = CalculateFixedWindowFilter(input, m_iWindowSize);
				}
				else if (FilterTypes.FIR == m_iType)
				{
					if (m_bFIRFilterConfigured)
						Data[iCurrentCycle] = CalculateFIRFilter(input);
					else
					{
						display("FIR filter properties not found - no filter applied...", iIndentLevel);
						// Stores the RAW row array itself, not a copy, so this row and RAW's row
						// are the same array.
						Data[iCurrentCycle] = input;
					}
				}
				else
				{
					display("Unknown filter type - no filter applied...", iIndentLevel);
					Data[iCurrentCycle] = input;
				}
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Acme Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}

			return iNumErrors;
		}

		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
			// Only the parent references are cleared. The filter settings stay until the next
			// PreCalculate overwrites them.
			m_raw = null;
			m_tqca = null;
			m_trtime = null;
			m_vol = null;
			return (iNumErrors);
		}

		#endregion

		/// <summary>
		/// Builds a new CFIR from the cached fields on every call, that is once per cycle, so no
		/// filter object is reused between cycles.
		/// </summary>
		private float[] CalculateFIRFilter(float[] input)
		{
			CFIR fir = new CFIR();
			fir.CDM = m_iCDM;
			fir.RPM = m_iRPM;
			fir.Attenuation = m_iAttenuation;
			fir.Cutoff = m_iCutoff;
			fir.Cutoff2 = m_iCutoff2;
			fir.Rejection = m_iRejection;
			fir.Rejection2 = m_iRejection2;
			fir.FilterType = m_strFilterType;
			return fir.DoFilter(input);
		}

		/// <summary>
		/// Unlike the FIR helper this one is public. It builds a fresh CFixedPoint on each call
		/// with the given window size.
		/// </summary>
		public float[] CalculateFixedWindowFilter(float[] input, int windowSize)
		{
			CFixedPoint fp = new CFixedPoint();
			fp.WindowSize = windowSize;
			return fp.DoFilter(input);
		}
	}

	public class CSmoothedFilterTypeProperty : CCalculationProperty
	{
		public CSmoothedFilterTypeProperty()
		{
			// The default value Fixed makes a new Smooth calculation use the fixed-window filter.
			// The two list entries are the exact strings that PreCalculate compares against.
			Name = "Filter Type";
			Value = "Fixed";
			ValueList.Add("Fixed");
			ValueList.Add("FIR");

			this.Type = CalculationPropertyTypes.Choice;
		}
	}
}
