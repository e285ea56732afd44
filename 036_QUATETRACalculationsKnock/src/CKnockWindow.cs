/*
 * Computes, for each cycle, a knock window size in samples for a cylinder. When the Knock Filter
 * Type property is Fixed, the size is the Knock Filter Value. Otherwise it is derived from the
 * trtime parent's sample times and the cylinder bore, rounded to an odd count and clamped to 13 to
 * 65. PreCalculate must run first: it finds trtime, reads both filter properties into fields and
 * sizes the output. EA test objects use engine average dependencies instead.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockWindow.
	/// </summary>
	public class CKnockWindow : CCalculation
	{
		/// <summary>
		/// Parent calculation whose per-cycle data supplies the sample times. It is set in
		/// PreCalculate.
		/// </summary>
		private CCalculation	m_trtime;
        private string          m_strFilterType;
        /// <summary>
        /// Used as is when the filter type is Fixed. It is parsed as an int, so a fractional or
        /// non-numeric value throws in PreCalculate and is counted as an error.
        /// </summary>
        private int             m_iFilterSize;

		public CKnockWindow() : base()
		{
			// Settings
			Name								=	"Knock Window";
			Settings.Type						=	CalculationTypes.Parameter;
			Settings.Group						=	"Knock";
			Settings.UnitType					=	"Samples";
			Settings.EnableCylinder				=	true;
			Settings.EnableEngine				=	true;

			// Properties
			GlobalProperties.Add(new CKnockWindowStartProperty());
			GlobalProperties.Add(new CKnockWindowEndProperty());
            GlobalProperties.Add(new CKnockFilterTypeProperty());
            GlobalProperties.Add(new CKnockFilterValueProperty());
            AddEngineAverageProperties();

		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				if (testObj.Name != "EA")
				{
					// Non-EA objects keep the base class dependencies and add trtime.
					iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iError += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iError += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}
			
            return	iError;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int	iError	=	0;

			try
			{
				if (testObj.Name != "EA")
				{
					// Get Parent
					m_trtime	=	Parents.Find("trtime", testObj);
					
					if (m_trtime == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
						
						++iError;
						
                        CancelProcessing(display, iIndentLevel);
						return iError;
					}

                    // Get the filter type
                    CCalculationProperty prpFilterType = GlobalProperties.Find("Knock Filter Type");
                    if (prpFilterType == null)
                    {
                        display("*** ERROR *** Unable to find knock filter type property.", iIndentLevel + 1);

                        ++iError;

                        CancelProcessing(display, iIndentLevel);
                        return iError;
                    }
                    // The text from Calculate is later compared with Fixed exactly, case included.
                    // Any other text selects the derived window.
                    m_strFilterType = prpFilterType.Calculate();

                    // Get the filter size
                    CCalculationProperty prpFilterSize = GlobalProperties.Find("Knock Filter Value");
                    if (prpFilterSize == null)
                    {
                        display("*** ERROR *** Unable to find knock filter value property.", iIndentLevel + 1);

                        ++iError;

                        CancelProcessing(display, iIndentLevel);
                        return iError;
                    }
                    m_iFilterSize = int.Parse(prpFilterSize.Calculate());

                    // Set DataSize
					SetDataSize(m_trtime);
				}
				else
				{
					// Set Parent
					if (Parents.Count > 0)
					{
						SetDataSize(Parents[0]);
					}
				}
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}

			return	iError;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iError	=	0;

			try
			{
                float[] afTrTimes = m_trtime.Data[iCurrentCycle];
                int iResult;

                if (m_strFilterType == "Fixed")
                {
                    iResult = m_iFilterSize;
                }
                else
                {
                    int iLastSample = afTrTimes.Length - 1;

                    // The cycle span is taken as the first-to-last time plus one more step, the
                    // last interval. With times 0 to 99 and a final step of 1, the span is 100,
                    // giving 120/100 = 1.2 before scaling by the first encoder's CDM and dividing
                    // by 60000. At least two samples are needed; otherwise the index before the
                    // last is negative and throws.
                    double rpm = (120f / (afTrTimes[iLastSample] - afTrTimes[0] + (afTrTimes[iLastSample] - afTrTimes[iLastSample - 1]))) * Configuration.Instruments.Encoders[0].CDM / 60000f;

                    // Get the calculated window
                    CCylinder   cylinder        = (CCylinder)testObject;
                    double dInches = 0.57;
                    // With a bore of 4 this is 0.57/4 = 0.1425, so a speed value of 3 gives about
                    // 21.05.
                    double dInchesPerSample = dInches / cylinder.Bore;
                    double dMaxDegrees = rpm / dInchesPerSample;

                    // Keep an odd number of samples in the window
                    dMaxDegrees = Math.Floor(dMaxDegrees);
                    // 21.05 floors to 21 and stays; 20.7 floors to 20 and becomes 21.
                    if (dMaxDegrees % 2 == 0)
                        dMaxDegrees++;

                    // Verify that the result is within the acceptable range
                    // We don't want to get to close to 0 or some calculations will break
                    if (dMaxDegrees < 13)
                        dMaxDegrees = 13;

                    // We don't want it so big that it overlaps into another cycle
                    else if (dMaxDegrees > 65)
                        dMaxDegrees = 65;

                    // Both bounds are odd, so clamping keeps the result odd: 9 becomes 13 and 71
                    // becomes 65.
                    iResult = (int)dMaxDegrees;
                }

                // Set the value for this cylinder
                Data[iCurrentCycle][0]	=	iResult;
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}

			return iError;
		}
	}
}
