/*
 * Defines the choice property that CIgnDelay reads to pick which injector calculation marks the
 * start of the delay. The chosen text is the name passed to AddDependency and Parents.Find.
 */
namespace QUATETRA.Calculations.Burn
{
	public class CIgnDelayInjectionStartTypeProperty : CCalculationProperty
	{
		public CIgnDelayInjectionStartTypeProperty()
		{
			
			try
			{
				Name						=	"Injection Start Type";
				Type						=	CalculationPropertyTypes.Choice;
				ValueList.Add("SSCPilot1");
				ValueList.Add("SSCPilot2");
				ValueList.Add("SSCMain");
				ValueList.Add("SSCPost1");
				ValueList.Add("SSCPost2");
				// Index 2 makes SSCMain the default choice.
				Value						=	ValueList[2].ToString();
			} // end try.
			catch(System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(
					"Please copy this information and report this incident to Example Vendor.\n\n" + e.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			} // end try - catch.

		} // end method.

	} // end CIgnDelayInjectionStartTypeProperty class.
} // end namespace.
