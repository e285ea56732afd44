/*
 * Computes, for each cylinder cycle, the angle from the ignition event to the pressure peak
 * location. AddDependencies queues Peak Loc, tqca and the ignition inputs. PreCalculate finds Peak
 * Loc and tqca among the parents and sizes the output like Peak Loc. Calculate subtracts the
 * ignition angle, scaled by π/180, from the peak location. PostCalculate drops the peak reference.
 * PreCalculate must run before Calculate, because Calculate reads both stored references.
 */
using System;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{
	public class CIGPPDelay : CCalculation
	{
		#region Fields

		/// <summary>
		/// Peak Loc result for this cylinder, set in PreCalculate. Calculate reads element 0 of
		/// each cycle.
		/// </summary>
		CCalculation m_peakLoc;

		/// <summary>
		/// tqca calculation for this cylinder, handed to GetCAIgnition on every cycle.
		/// </summary>
		CCalculation m_tqca;

		#endregion


		#region Constructors

		public CIGPPDelay()
		{
			Name						=	"IGPP Delay";
			Settings.Type				=	CalculationTypes.Parameter;
			Settings.Group				=	"Burn";
			Settings.UnitType			=	"ANGLE";
			Settings.EnableCylinder		=	true;
			AddIgnitionProperties();
		} // end method.

		#endregion


		#region Methods

		/// <summary>
		/// The error counts from each dependency call are summed, so the caller gets the total
		/// number of failures. A caught exception adds one more.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
			CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				iError += AddDependency(testObj, "Peak Loc", calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		protected override int PreCalculate(CTestObject testObj,
					MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				//-- Grab peak location.
				m_peakLoc = Parents.Find("Peak Loc", testObj);
				// A missing parent cancels processing and returns before the output is sized, so
				// Calculate never runs with a null reference.
				if (m_peakLoc == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "Peak Loc", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Grab the Tqca.
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR ***: Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Set our data size.
				SetDataSize(m_peakLoc);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			// Only the ignition term is scaled by π/180. With a peak location of 0.5 and an
			// ignition angle of 10, the stored value is 0.5 − 0.1745 = 0.3255. An exception in
			// either lookup is reported and counted once, and it leaves this cycle's slot
			// unwritten.
			try
			{
				//-- Grab the CA.
				float f2PeakLoc = m_peakLoc.Data[iCurrentCycle][0];

				//-- Grab the start of ignition.
				float f2Ignition = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);

				//-- Save the result.
				Data[iCurrentCycle][0] = (float) (f2PeakLoc - f2Ignition * Math.PI / 180.0f);
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		/// <summary>
		/// Runs after all cycles and releases the Peak Loc reference that PreCalculate stored.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				//-- Clear our reference to the peak loc.
				m_peakLoc = null;
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.

		#endregion

	} // end CIGPPDelay class.
} // end namespace.
