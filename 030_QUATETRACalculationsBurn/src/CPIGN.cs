using System;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{
	/// <summary>
	/// Mean cylinder pressure over a window centred on the ignition angle, one scalar per cycle.
	/// </summary>
	public class CPIGN : CCalculation
	{
		#region Fields

		CCalculation m_presTrace;

		CCalculation m_tqca;

		float m_fWindow;

		#endregion


		#region Constructors

		public CPIGN()
		{
			Name						=	"PIGN";
			Settings.Type				=	CalculationTypes.Parameter;
			Settings.Group				=	"Burn";
			Settings.UnitType			=	"PRESSURE";
			Settings.EnableCylinder		=	true;
			SpecificProperties.Add(new CPIGNAveragingWindowProperty());
			AddIgnitionProperties();
		} // end method.

		#endregion


		#region Methods

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
			CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iError += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
			}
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
				//-- Grab the pressure trace.
				m_presTrace = Parents.Find("RAW", testObj);
				if (m_presTrace == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Grab the tqca.
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR *** Uanble to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Grab the averaging window value.
				CCalculationProperty prop = SpecificProperties.Find("Averaging Window");
				if (prop == null)
				{
					display("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.
				// The property dialog accepts decimal numbers, so the value is parsed as one.
				m_fWindow = Single.Parse(prop.Calculate());

				//-- Set our data size.
				SetDataSize(m_presTrace);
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

			try
			{
				float[]	f2Pressure	= m_presTrace.Data[iCurrentCycle];
				float[] f2tqca		= m_tqca.Data[0];
				float	fPressure	= 0f;		

				//-- Calculate the window length in radians.
				float f2Window = GetAdjustedWindowLength(m_fWindow);

				//-- Grab the ignition CA.
				float fCAIgnition = GetCAIgnition(iCurrentCycle, testObject, m_tqca, true, display, iIndentLevel);

				//-- Calculate the zero and span CA.
				float f2ZeroCA = GetAdjustedCA(fCAIgnition - f2Window, m_tqca);
				float f2SpanCA = GetAdjustedCA(fCAIgnition + f2Window, m_tqca);

				//-- Accumulate.
				float f2Accum = 0;
				int	iCount = 0;
				// The loop assumes tqca rises with index. It stops at the first angle past the
				// span, and samples before the zero angle are skipped.
				for (int i = 0; i < f2Pressure.Length; ++i)
				{
					if (f2tqca[i] > f2SpanCA)
						break;
					if (f2tqca[i] >= f2ZeroCA)
					{
						f2Accum += f2Pressure[i];
						++iCount;
					} // end if.
				} // end for.

				//-- Calculate the average.
				fPressure = 0f;
				// If no sample falls in the window, the result is 0 instead of a division by zero.
				if(iCount != 0)
					fPressure = (float)(f2Accum / iCount);

				//-- Save the resulting scalar.
				Data[iCurrentCycle][0] = fPressure;
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		protected override int PostCalculate(CTestObject testObj,
			MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			try
			{
				//-- Clear the reference to the pressure trace.
				m_presTrace = null;

				//-- Clear the reference to the tqca.
				m_tqca = null;
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.

		#endregion

	} // end CPIGN class.
} // end namespace.
