using System;
using QUATETRA.Engine;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.Burn
{
	/// <summary>
	/// Per-cycle coil dwell for one cylinder. The result is the crank angle from the coil charging
	/// edge to the ignition angle CAIGN, stored in radians.
	/// </summary>
	public class CDwell : CCalculation
	{
		#region Fields

		/// <summary>
		/// Coil signal trace for the cycle being processed, indexed the same way as the crank angle
		/// array from tqca.
		/// </summary>
		CCalculation m_raw;

		/// <summary>
		/// Crank angle per sample, in degrees. Only row 0 is read, so one angle array serves every
		/// cycle.
		/// </summary>
		CCalculation m_tqca;

		CCalculation m_caign;

		/// <summary>
		/// Angle where the edge search begins. It is the ignition search start minus the additional
		/// window, so the defaults give -60 - 60 = -120 degrees.
		/// </summary>
		float m_fStart;

		float m_fWindow;

		/// <summary>
		/// True when the coil fires on a low-to-high edge. This decides which threshold and which
		/// crossing direction the edge search uses.
		/// </summary>
		bool m_bActiveHigh;

		float m_fHighToLowThreshold;

		float m_fLowToHighThreshold;

		#endregion


		#region Constructors

		public CDwell()
		{
			Name					=	"DWELL";
			Settings.Type			=	CalculationTypes.Parameter;
			Settings.Group			=	"Burn";
			Settings.UnitType		=	"ANGLE";
			Settings.EnableCylinder	=	true;
			// The additional window is specific to this calculation. The start angle and search
			// window are global, so one setting is shared with the other ignition measures.
			SpecificProperties.Add(new CDwellAdditionSearchWindow());
			GlobalProperties.Add(new CIgnitionStartAngle());
			GlobalProperties.Add(new CIgnitionSearchWindow());
		} // end method.

		#endregion
	

		#region Methods

		public override int AddDependencies(CTestObject testObj,
					CCalculationCollection calcList,
					CCalculations calculations,
					CCalculationPropertyCollection globalProperties,
					MessageDisplayer2 display,
					int iIndentLevel)
		{
			int iError = 0;

			try
			{
				// The cast to CCylinder assumes this calculation is only attached to cylinders.
				// Any other test object makes the cast yield null and lands in the catch block.
				CIgnitionCoil coil = (testObj as CCylinder).IgnitionCoil;

				if (coil == null)
				{
					display("ERROR: " + Alias + ": Ignition Coil for "+ testObj.Name+" is unavailable.", iIndentLevel + 1);
					++iError;
					return iError;
				} // end if.

				//-- Add our dependencies.
				iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				//-- CAIGN, Tqca, and RAW need to be in the list.
				iError += AddDependency(testObj, "CAIGN", calcList, calculations, globalProperties, display, iIndentLevel);
				// RAW and tqca are looked up on the coil, not on the cylinder, so the coil signal
				// and its angle array come from the coil's own channel.
				iError += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iError;
			} // end try-catch.

			return iError;
		} // end method.


		/// <summary>
		/// Resolves every input and reads every setting once per run, so Calculate can use the
		/// fields directly. Any failure cancels processing before Calculate runs.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj,
					MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;


			try
			{
				//-- Save our test object.
				CCylinder cyl = (CCylinder) testObj;

				CIgnitionCoil coil = cyl.IgnitionCoil;
				if (coil == null)
				{
					display("ERROR: Unable to find ignition coil for " + cyl.Alias, iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Grab the RAW data.
				m_raw = Parents.Find("RAW", coil);
				if (m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.

				//-- Grab the Tqca calculation.
				m_tqca = Parents.Find("tqca", coil);
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.

				//-- Grab the CAIGN.
				m_caign =  Parents.Find("CAIGN", testObj);
				if (m_caign == null)
				{
					display("*** ERROR *** Unable to find calculation "  + cyl.Alias + "CAIGN.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.

				//-- Find the start angle.
				CCalculationProperty prop = GlobalProperties.Find(new CIgnitionStartAngle().Name);
				if (prop == null)
				{
					display("*** ERROR *** Unable to find search start angle property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.
				// Property values are strings. A value that cannot be parsed throws and is
				// reported by the catch block below.
				m_fStart = Single.Parse(prop.Calculate());

				//-- Find the search window.
				prop = GlobalProperties.Find(new CIgnitionSearchWindow().Name);
				if (prop == null)
				{
					display("*** ERROR *** Unable to find search window property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.
				m_fWindow = Single.Parse(prop.Calculate());

				//-- Find the additional search window.
				prop = SpecificProperties.Find(new CDwellAdditionSearchWindow().Name);
				if (prop == null)
				{
					display("*** ERROR *** Unable to find Additional search window property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel + 1);
					return iError;
				} // end if.
				// Widens the search backwards only: the start moves earlier and the end is never
				// bounded.
				m_fStart -= Single.Parse(prop.Calculate());

				//-- Save whether we're searching the edge that is active high.
				m_bActiveHigh = ((CCylinder)testObj).IgnitionCoil.FiringEdge == IgnitionCoilFiringEdges.Positive;

				//-- Save the high to low transition.
				m_fHighToLowThreshold = ((CCylinder)testObj).IgnitionCoil.HighToLowTransition;

				//-- Save the low to high transition..
				m_fLowToHighThreshold = ((CCylinder)testObj).IgnitionCoil.LowToHighTransition;

				//-- Set our data size.
				SetDataSize(m_raw);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		/// <summary>
		/// Finds the first charging edge at or after m_fStart, then takes dwell as CAIGN minus that
		/// edge angle. If no edge is found, fEdge stays 0 and the dwell equals CAIGN itself.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			float[] f2Raw	= m_raw.Data[iCurrentCycle];
			float[] f2tqca	= m_tqca.Data[0];

			try
			{
				//-- Grab the CAIGN and convert it to a float.
				float fCAIGN = (float) (m_caign.Data[iCurrentCycle][0] * 180.0f / Math.PI);

				//-- Find the crank angle degree index in the CA array.
				int iIdx = 0;
				// If no angle reaches m_fStart, iIdx ends at the array length and both edge loops
				// below are skipped.
				for (iIdx = 0; iIdx < f2tqca.Length; ++iIdx)
				{
					if (f2tqca[iIdx] >= m_fStart)
						break;
				} // end for.

				//-- Find the edge.
				float fEdge = 0;
				bool bEdgeFound = false;
				// An edge counts only after the signal has first been on the far side of the
				// threshold. This stops a trace that starts already past the threshold from
				// matching at the first sample.
				if (m_bActiveHigh)
				{
					for (; iIdx < f2tqca.Length; ++iIdx)
					{
						// Active high: wait for the signal to fall to or below the high-to-low
						// threshold, then take the first sample that rises above the low-to-high
						// threshold.
						if (f2Raw[iIdx] <= m_fHighToLowThreshold)
							bEdgeFound = true;
						if (bEdgeFound && f2Raw[iIdx] > m_fLowToHighThreshold)
						{
							fEdge = f2tqca[iIdx];
							break;
						} // end if.
					} // end for.
				} // end if.
				else
				{
					for(; iIdx < f2tqca.Length; ++iIdx)
					{
						// Active low: wait for the signal to reach the low-to-high threshold, then
						// take the first sample that drops below the high-to-low threshold.
						if (f2Raw[iIdx] >= m_fLowToHighThreshold)
							bEdgeFound = true;
						if (bEdgeFound && f2Raw[iIdx] < m_fHighToLowThreshold)
						{
							fEdge = f2tqca[iIdx];
							break;
						} // end if.
					} // end for.
				} // end if-else.

				//-- Convert the edge crank angle degree into a dwell duration in radians.
				fEdge = fCAIGN - fEdge;
				Data[iCurrentCycle][0] = (float)(fEdge * Math.PI / 180.0);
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
		/// Drops the references after the run so the parent calculations' data is not held between
		/// runs.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				//-- Clear our references to objects we used.
				m_raw = null;
				m_tqca = null;
				m_caign = null;
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		#region File Information

		/// <summary>
		/// The output file name combines this calculation, the cylinder and the coil aliases, for
		/// example DWELL.&lt;cyl&gt;.&lt;coil&gt;.001.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			strFileName = "";

			try
			{
				//-- Call our base-class implementation.
				iError += base.SetFile(out strFileName, file, display, iIndentLevel);

				//-- Extract a few pieces of info about the calculation.
				CCylinder cylinder = (CCylinder) InputSignals[0];
				CIgnitionCoil coil = cylinder.IgnitionCoil;

				//-- Set our desired output file name.
				strFileName = string.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, coil.Alias);
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.

		#endregion

		#endregion
	} // end CDwell class.
} // end namespace.
