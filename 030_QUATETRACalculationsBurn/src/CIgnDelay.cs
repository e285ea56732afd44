using System;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{
	/// <summary>
	/// Per-cycle delay from the selected injection start event to ignition, in radians.
	/// </summary>
	public class CIgnDelay : CCalculation
	{
		#region Fields

		CCalculation m_startCalc;

		CCalculation m_tqca;

		#endregion


		#region Constructors

		public CIgnDelay()
		{
			
			try
			{
				Name					=	"IgnDelay";
				Settings.Type			=	CalculationTypes.Parameter;
				Settings.Group			=	"Burn";
				Settings.UnitType		=	"ANGLE";
				Settings.EnableCylinder	=	true;
				// The injection event used as the start point is chosen by name from the list
				// property.
				SpecificProperties.Add(new CIgnDelayInjectionStartTypeProperty());
				AddIgnitionProperties();
			} // end try.
			catch(System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(
					"Please copy this information and report this incident to Example Vendor.\n\n" + e.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			} // end try - catch.

		} // end method.

		#endregion


		#region Methods

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
			CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				// The return value of this tqca dependency is not added to iError, unlike the
				// other dependencies.
				AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

				//-- Look for the ignition coil.
				CCylinder cyl = (CCylinder)testObj;
				if (cyl.IgnitionCoil == null)
				{
					display("*** ERROR *** No ignition coil detected for " + testObj.Alias, iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.
				else if (Configuration.Wiring.Wires.Find(cyl.IgnitionCoil.Name) == null)
				{	
					display("*** ERROR *** " + cyl.IgnitionCoil.Name + " is not wired.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if - else.

				//-- Add the ignition event dependencies.
				iError += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				//-- Find the injection start type.
				CCalculationProperty prop = SpecificProperties.Find("Injection Start Type");
				if (prop == null)
				{
					display("*** ERROR *** " + testObj.Alias + Alias + " is unable to find injection start type property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
				} // end if.
				// The property value is used directly as the calculation name looked up on the
				// injector.
				string strType = prop.Calculate();

				//-- Add the appropraite injection event.
				CInjector inj = (testObj as CCylinder).Injector;
				iError += AddDependency(inj, strType, calcList, calculations, globalProperties, display, iIndentLevel);
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				//-- Grab the tqca.
				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Find the injection start type.
				string strType;
				CCalculationProperty prop = SpecificProperties.Find("Injection Start Type");
				if (prop == null)
				{
					display("*** ERROR *** Unable to find injection start type property.", iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.
				strType = prop.Calculate();

				//-- Find the event.
				CInjector inj = (testObj as CCylinder).Injector;
				// The start event is looked up on the injector, not on the cylinder.
				m_startCalc = Parents.Find(strType, inj);
				if (m_startCalc == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + strType, iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Check for valid data.
				if (m_startCalc.Data == null)
				{
					display("*** ERROR *** No data found for calculation " + m_startCalc.InputSignals[0].Alias +
						m_startCalc.Alias, iIndentLevel + 1);
					++iError;
					CancelProcessing(display, iIndentLevel);
					return iError;
				} // end if.

				//-- Set the data size.
				SetDataSize(m_startCalc);
			} // end try.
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
				//-- Grab the injection CA.
				float fStart = m_startCalc.Data[iCurrentCycle][0];

				//-- Grab the ignition CA.
				float fEnd = (float) (GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel) / 180.0f * Math.PI);

				//-- Save the difference.
				Data[iCurrentCycle][0] = fEnd - fStart;
			} // end try.
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor.\n\n" +
					e.ToString() + "\n\n", iIndentLevel + 1);
				++iError;
			} // end try - catch.

			return iError;
		} // end method.


		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				//-- Clear our reference to the start calc.
				m_startCalc = null;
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

	} // end CIgnDelay class.
} // end namespace.
