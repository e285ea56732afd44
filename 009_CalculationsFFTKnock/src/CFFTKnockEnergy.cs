/*
 * Computes, for each engine cycle, the spectral energy of the FFTKnockWindow trace inside up to
 * three configurable frequency bands, and stores their total as this calculation's value. The
 * constructor registers the band properties, and AddDependencies declares the window trace as a
 * parent. PreCalculate reads every property into fields and sizes the per-band sum arrays.
 * Calculate transforms one cycle and fills the three sums, and PostCalculate drops the references.
 * The per-band sums can be read through Sum1 to Sum3 only between PreCalculate and PostCalculate,
 * which is how KnockEnergyBin1 and KnockEnergyBin2 get their values.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Calculations;
using QUATETRA.Calculations.Knock;
using QUATETRA.Engine;
using FFTNamespace;

namespace Calculations.FFTKnock
{
	public class CFFTKnockEnergy : CCalculation
	{
		/// <summary>
		/// Parent trace found in PreCalculate. Each entry of its Data is one cycle's float[] of
		/// samples, and its Data.Length sets the number of cycles.
		/// </summary>
		protected CCalculation					m_knkwindowTrace;
		/// <summary>
		/// Band switches that stay false until PreCalculate reads the Enabled properties. A band
		/// that is off adds nothing to its sum in Calculate.
		/// </summary>
		protected bool							m_bUseRange1;
		protected bool							m_bUseRange2;
		protected bool							m_bUseRange3;
		/// <summary>
		/// Band limits in Hz, inclusive at both ends. Calculate compares each FFT bin's frequency
		/// against them.
		/// </summary>
		protected float							m_fRange1Start;
		protected float							m_fRange1End;
		protected float							m_fRange2Start;
		protected float							m_fRange2End;
		protected float							m_fRange3Start;
		protected float							m_fRange3End;
		/// <summary>
		/// Per-band weights that multiply every bin's energy before it is added to that band's sum.
		/// </summary>
		protected float							m_fMultiplier1;
		protected float							m_fMultiplier2;
		protected float							m_fMultiplier3;
		/// <summary>
		/// Per-band thresholds read in PreCalculate. This class only returns them through the
		/// Threshold1 to Threshold3 accessors.
		/// </summary>
		protected float							m_fThreshold1;
		protected float							m_fThreshold2;
		protected float							m_fThreshold3;
		/// <summary>
		/// Per-cycle band sums. They are allocated in PreCalculate with one slot per window-trace
		/// cycle and set to null in PostCalculate.
		/// </summary>
		protected float[]						m_pfSum1;
		protected float[]						m_pfSum2;
		protected float[]						m_pfSum3;
		/// <summary>
		/// Overall threshold. It is the first property PreCalculate requires and is only returned
		/// by the Threshold accessor.
		/// </summary>
		protected float							m_fThreshold;

		/// <summary>
		/// Sets the name and grouping and starts every band off, with weight 1 and threshold 0. It
		/// also registers the properties that PreCalculate later looks up by name.
		/// </summary>
		public CFFTKnockEnergy()
		{
			Name						= "KnockEnergy";
			Settings.Type				= CalculationTypes.Parameter; 
			Settings.Group				= "FFTKnock";
			Settings.UnitType			= "PRESSURE";
			Settings.EnableCylinder		= true;

			m_bUseRange1				= m_bUseRange2 = m_bUseRange3 = false;
			m_fMultiplier1				= m_fMultiplier2 = m_fMultiplier3 = 1.0f;
			m_fThreshold1				= m_fThreshold2 = m_fThreshold3 = 0.0f;

			GlobalProperties.Add(new CKnockWindowStartProperty());
			GlobalProperties.Add(new CKnockWindowEndProperty());
			GlobalProperties.Add(new CFFTKnockBin1EnabledProperty());
			GlobalProperties.Add(new CFFTKnockBin2EnabledProperty());
			GlobalProperties.Add(new CFFTKnockBin3EnabledProperty());
			GlobalProperties.Add(new CFFTKnockBin1StartAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin1EndAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin1ThresholdProperty());
			GlobalProperties.Add(new CFFTKnockBin1MultiplierProperty());
			GlobalProperties.Add(new CFFTKnockBin2StartAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin2EndAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin2ThresholdProperty());
			GlobalProperties.Add(new CFFTKnockBin2MultiplierProperty());
			GlobalProperties.Add(new CFFTKnockBin3StartAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin3EndAngleProperty());
			GlobalProperties.Add(new CFFTKnockBin3ThresholdProperty());
			GlobalProperties.Add(new CFFTKnockBin3MultiplierProperty());
			GlobalProperties.Add(new CFFTKnockThresholdProperty());
		}

		// Called after all calculations have been cloned.
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties,  MessageDisplayer2 display, int iIndentLevel)
		{
			// Adds the base dependencies plus FFTKnockWindow, so that PreCalculate can fetch that
			// trace with Parents.Find. The result counts errors, and an exception adds one.
			int		retval = 0;

			try
			{
				retval += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				retval += AddDependency(testObj, "FFTKnockWindow",		calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		/// <summary>
		/// Reports a property that Find did not return. Callers count the error themselves.
		/// </summary>
		protected void NullProp(string strPropName, MessageDisplayer2 display, int iIndentLevel)
		{
			display("*** ERROR *** Unable to find " + strPropName + " Property", iIndentLevel+1);
		}
		/// <summary>
		/// Copies the five band-1 properties into fields and returns how many were missing, from 0
		/// to 5. Each lookup uses the Name of a fresh property object, so the name string is
		/// defined only in that class. A missing property is reported and its field keeps its
		/// previous value, while the remaining lookups still run. A non-numeric value makes
		/// Convert.ToSingle throw, and that exception reaches PreCalculate's catch.
		/// </summary>
		protected int Bin1Props(MessageDisplayer2 display, int iIndentLevel)
		{
			int						retval = 0;
			CCalculationProperty	calProp;
			string					propName;

			propName			= (new CFFTKnockBin1EnabledProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_bUseRange1	= ("1" == calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin1StartAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange1Start	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin1EndAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange1End	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin1ThresholdProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fThreshold1	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin1MultiplierProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fMultiplier1	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			return retval;
		}

		/// <summary>
		/// Same lookup and error counting as Bin1Props, applied to the band-2 properties and
		/// fields.
		/// </summary>
		protected int Bin2Props(MessageDisplayer2 display, int iIndentLevel)
		{
			int						retval = 0;
			CCalculationProperty	calProp;
			string					propName;

			propName			= (new CFFTKnockBin2EnabledProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_bUseRange2	= ("1" == calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin2StartAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange2Start	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin2EndAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange2End	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin2ThresholdProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fThreshold2	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin2MultiplierProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fMultiplier2	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			return retval;
		}

		/// <summary>
		/// Same lookup and error counting as Bin1Props, applied to the band-3 properties and
		/// fields.
		/// </summary>
		protected int Bin3Props(MessageDisplayer2 display, int iIndentLevel)
		{
			int						retval = 0;
			CCalculationProperty	calProp;
			string					propName;

			propName			= (new CFFTKnockBin3EnabledProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_bUseRange3	= ("1" == calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin3StartAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange3Start	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin3EndAngleProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fRange3End	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin3ThresholdProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fThreshold3	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			propName			= (new CFFTKnockBin3MultiplierProperty()).Name;
			calProp				= GlobalProperties.Find(propName);
			if(null != calProp)
				m_fMultiplier3	= Convert.ToSingle(calProp.Calculate());
			else
			{
				retval++;
				NullProp(propName, display, iIndentLevel);
			}
			return retval;
		}

		/// <summary>
		/// Loads all settings and allocates per-cycle storage before any Calculate call. A missing
		/// overall threshold cancels processing at once. Each band is then loaded in turn, and any
		/// missing property cancels processing before the next band is read, so later bands keep
		/// their previous field values. The sum arrays are created only when every property is
		/// present.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int						retval = 0;

			try
			{
				// If no parent of this name is found, a member access on the trace below throws,
				// and the catch counts one error.
				m_knkwindowTrace	= Parents.Find("FFTKnockWindow", testObj);
				
				string					propName;
				CCalculationProperty	calProp;

				propName			= (new CFFTKnockThresholdProperty()).Name;
				calProp				= GlobalProperties.Find(propName);
				if(null != calProp)
					m_fThreshold	= Convert.ToSingle(calProp.Calculate());
				else
				{
					retval++;
					NullProp(propName, display, iIndentLevel);
					CancelProcessing(display, iIndentLevel+1);
					return retval;
				}

				// set member vars of globals on the calc object
				retval += Bin1Props(display, iIndentLevel);

				// Any missing band-1 property stops here, before the band-2 properties are read.
				if(0 < retval)
				{
					CancelProcessing(display, iIndentLevel+1);
					return retval;
				}

				retval += Bin2Props(display, iIndentLevel);

				if(0 < retval)
				{
					CancelProcessing(display, iIndentLevel+1);
					return retval;
				}

				retval += Bin3Props(display, iIndentLevel);

				if(0 < retval)
				{
					CancelProcessing(display, iIndentLevel+1);
					return retval;
				}


				SetDataSize(m_knkwindowTrace);

				// The sum arrays get one slot per cycle of the window trace, matching the cycle
				// index that Calculate uses for the trace's Data.
				int			iNumCycles	= m_knkwindowTrace.Data.Length;

				m_pfSum1			= new float[iNumCycles];
				m_pfSum2			= new float[iNumCycles];
				m_pfSum3			= new float[iNumCycles];
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		/// <summary>
		/// For one cycle, it runs a real FFT on the window samples and walks the bins of the lower
		/// half of the spectrum. It adds the scaled energy of each bin at or above 4000 Hz to every
		/// enabled band containing that frequency. It then stores the total of the three band sums
		/// as the cycle's value. An exception is reported and counted, and the cycle's value is
		/// left unwritten.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int			retval = 0;

			try
			{
				// The cast requires each cycle entry of the window trace to be a float[]. Anything
				// else throws InvalidCastException, which goes to the catch.
				float[]		afKnkWindowData	= (float[])m_knkwindowTrace.Data[iCurrentCycle];
				// bufrealsize comes from the sample data, separately from the array length cecVal.
				// It is used only as the divisor for each bin's energy below.
				int			bufrealsize		= FFTKnockUtilities.CalculateTimeBasedSize(afKnkWindowData);
				int			cecVal			= afKnkWindowData.Length;
				// Integer division, so an odd length drops the last sample from the bin count. A
				// length below 2 gives 0, which makes freqStep infinite, so the loop does not run
				// and the cycle's value is 0.
				int			halfCecVal		= cecVal / 2;
				double[]	data			= new double[cecVal+1];	//needs to be a size+1

				// The samples are copied starting at index 1 and slot 0 is left unused, because
				// the transform works on data[1..cecVal]. Each float is widened to double in the
				// copy.
				afKnkWindowData.CopyTo(data, 1);
				FFTGlobalClass.realft(data , cecVal);

				float[]		realdata;
				float		fFreq;
				float		tempsum;
				float		freqStep;
				
				// realdata has cecVal entries holding data[1..cecVal] moved to zero-based
				// positions, so bin i's values are read from realdata.
				realdata	= new float[data.Length-1];
				for(int i=0; i<cecVal; i++)
				{
					realdata[i]		= (float)data[i+1];
				}
				// The sums are reset each cycle, so a band that is off, or that no bin reaches,
				// contributes 0 to the total.
				m_pfSum1[iCurrentCycle]	= 0.0f;
				m_pfSum2[iCurrentCycle]	= 0.0f;
				m_pfSum3[iCurrentCycle]	= 0.0f;
			
				//calculate sum of squares from 4000 Hz to Nyquist frequency (50000 Hz here)
				freqStep	= 50000.0f / halfCecVal;
				// Bin i stands for i * freqStep Hz. Example with 1024 samples: halfCecVal is 512
				// and freqStep is 97.65625 Hz, so bin 40 (3906.25 Hz) is skipped and bin 41
				// (4003.9 Hz) is the first one counted. With the default band 1 of 7000 to 8000,
				// bins 72 (7031.25 Hz) through 81 (7910.16 Hz) add to m_pfSum1.
				for(int i=0; i < halfCecVal; i++)
				{
					fFreq		= i * freqStep;

					//do not want to activate FFT before 4000 Hz, so we discard the information below 4000 Hz
					if(fFreq >= 4000.0)
					{
						// Energy is scaled by the time-based buffer size and doubled. Each band
						// that contains the bin adds this value times its own multiplier.
						tempsum	= 2 * (FFTKnockUtilities.CalcEnergy(realdata, i) / bufrealsize);
						// These are three separate tests, not else-if, so a bin inside overlapping
						// bands is added to each of those bands with that band's weight.
						if(m_bUseRange1 && fFreq >= m_fRange1Start && fFreq <= m_fRange1End)
							m_pfSum1[iCurrentCycle]	+= tempsum * m_fMultiplier1;
						if(m_bUseRange2 && fFreq >= m_fRange2Start && fFreq <= m_fRange2End)
							m_pfSum2[iCurrentCycle]	+= tempsum * m_fMultiplier2;
						if(m_bUseRange3 && fFreq >= m_fRange3Start && fFreq <= m_fRange3End)
							m_pfSum3[iCurrentCycle]	+= tempsum * m_fMultiplier3;
					}
				}
				// The stored value is the total of the three weighted band energies. The separate
				// parts stay in m_pfSum1 to m_pfSum3 for the Sum accessors.
				Data[iCurrentCycle][0]	= m_pfSum1[iCurrentCycle] + m_pfSum2[iCurrentCycle] + m_pfSum3[iCurrentCycle];

			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		/// <summary>
		/// Drops the trace reference and the sum arrays after the run. From then on Sum1 to Sum3
		/// throw NullReferenceException, so readers must call them before this runs.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		retval = 0;

			try
			{
				m_knkwindowTrace	= null;

				m_pfSum1			= null;
				m_pfSum2			= null;
				m_pfSum3			= null;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel+1);
				retval++;
			}
			return retval;
		}

		/// <summary>
		/// Sum1 to Sum3 return one band's weighted energy for a cycle and throw
		/// IndexOutOfRangeException for a cycle outside the allocated range. Sum returns the stored
		/// total.
		/// </summary>
		public float	Sum1(int iCycle)	{   return	m_pfSum1[iCycle];	}
		public float	Sum2(int iCycle)	{   return	m_pfSum2[iCycle];	}
		public float	Sum3(int iCycle)	{   return	m_pfSum3[iCycle];	}
		public float	Sum(int iCycle)		{   return	Data[iCycle][0];	}
		/// <summary>
		/// Read-only views of the settings loaded in PreCalculate. Before PreCalculate runs, they
		/// hold the constructor defaults of false and 0.
		/// </summary>
		public bool		Bin1Enabled			{   get { return m_bUseRange1;	}	}
		public bool		Bin2Enabled			{   get { return m_bUseRange2;	}	}
		public bool		Bin3Enabled			{   get { return m_bUseRange3;	}	}
		public float	Threshold1			{   get { return m_fThreshold1;	}	}
		public float	Threshold2			{   get { return m_fThreshold2;	}	}
		public float	Threshold3			{   get { return m_fThreshold3;	}	}
		public float	Threshold			{   get { return m_fThreshold;	}	}
	}
}
