/*
 * A global property of Form type that shows "Edit..." and stores none of the edited settings in
 * its own value. ShowForm reads five other global properties by name, opens the settings dialog
 * with them, and writes the five results back only when the dialog returns OK. GetProperty falls
 * back to a freshly built property's default when no global of that name exists, and SetProperty
 * adds the fresh instance as a new global when none is found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.UnitInjection
{
	//==========================================================================
	public class CUnitInjectionSettingsProperty : CCalculationProperty
	{
		//----------------------------------------------------------------------
		#region Constructor

		public CUnitInjectionSettingsProperty()
		{
			try
			{
				Name = "Unit Injection Settings";
				Type = CalculationPropertyTypes.Form;
				Value = "Edit...";
				Scope = CalculationPropertyScopes.Global;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion Constructor
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region CCalculationProperty Overrides

		public override void ShowForm(IWin32Window owner, Icon icon)
		{
			try
			{
				// Each new instance serves only as the name key and default value for the lookup.
				string strUseNeedleLift = GetProperty(new CUseNeedleLiftProperty());
				string strUseTangent = GetProperty(new CUseTangentProperty());
				string strThreshold1 = GetProperty(new CInjection1ThresholdProperty());
				string strThreshold2 = GetProperty(new CInjection2ThresholdProperty());
				string strSoundVelocity = GetProperty(new CFuelSoundVelocityProperty());
				CUnitInjectionSettingsForm form = new CUnitInjectionSettingsForm(icon, strUseNeedleLift, strUseTangent, strThreshold1, strThreshold2, strSoundVelocity);
				// Cancel or closing the dialog leaves all five globals untouched.
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					SetProperty(new CUseNeedleLiftProperty(), form.UseNeedleLift);
					SetProperty(new CUseTangentProperty(), form.UseTangent);
					SetProperty(new CInjection1ThresholdProperty(), form.Threshold1);
					SetProperty(new CInjection2ThresholdProperty(), form.Threshold2);
					SetProperty(new CFuelSoundVelocityProperty(), form.SoundVelocity);
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion CCalculationProperty Overrides
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Methods

		private string GetProperty(CCalculationProperty property)
		{
			// Starts from the new instance's default and keeps it if Find returns null or throws.
			// For example, with no "Use Needle Lift" global, this yields "False".
			string strValue = property.Value;
			try
			{
				property = Calculation.GlobalProperties.Find(property.Name);
				if (property != null)
				{
					strValue = property.Value;
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return strValue;
		}

		private void SetProperty(CCalculationProperty property, string strValue)
		{
			try
			{
				// An existing global is updated in place; otherwise the passed instance itself is
				// added, and its value is set afterwards.
				CCalculationProperty element = Calculation.GlobalProperties.Find(property.Name);
				if (element == null)
				{
					element = property;
					Calculation.GlobalProperties.Add(element);
				}
				element.Value = strValue;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		
		#endregion Methods
		//----------------------------------------------------------------------
	}
}
