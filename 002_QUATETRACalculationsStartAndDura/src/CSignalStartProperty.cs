/*
 * Provides a form-type property, shown with the value "Edit...". Its ShowForm gathers each
 * signal's start threshold from the global properties, opens CSignalStartPropertiesForm on them
 * and, if the user confirms with OK, writes the edited values back. Each threshold is looked up
 * under a key built from the group prefix, a 1-based number and the name of
 * CSignalStartThresholdProperty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Calculations.StartAndDuration
{
	/*===========================================================================
	' CLASS:
	'	CSignalStartProperty
	'
	'===========================================================================*/
	public class CSignalStartProperty : CCalculationProperty
	{
		/*===========================================================================
		' METHOD:
		'	CSignalStartProperty() [constructor]
		'
		' DESCRIPTION:
		'===========================================================================*/
		public CSignalStartProperty()
		{
			try
			{
				Name         = "Signal Start Properties";
				DisplayColor = Color.CornflowerBlue;
				Type         = CalculationPropertyTypes.Form;
				Value        = "Edit...";
				Scope        = CalculationPropertyScopes.Local;
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	ShowForm()
		'
		' DESCRIPTION:
		'===========================================================================*/
		public override void ShowForm(IWin32Window owner, Icon icon)
		{
			try
			{
				// These counts fix the array lengths, and so how many rows each group gets in the
				// form: 8 exhaust, 32 generic and 8 intake signals.
				string[] a_strExhaustThresholds  = GetThresholds(8,  "ExhaustManifold");
				string[] a_strGenericThresholds  = GetThresholds(32, "Generic");
				string[] a_strIntakeThresholds   = GetThresholds(8,  "IntakeManifold");

				CSignalStartPropertiesForm form = new CSignalStartPropertiesForm(icon, a_strExhaustThresholds, a_strGenericThresholds, a_strIntakeThresholds);

				// On Cancel nothing is written back; the edited arrays are local to this call and
				// are dropped.
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					SetThresholds("ExhaustManifold", form.ExhaustThresholds);
					SetThresholds("Generic",         form.GenericThresholds);
					SetThresholds("IntakeManifold",  form.IntakeThresholds);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	GetThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private string[] GetThresholds(int iNumSignals, string strSignalName)
		{
			string[] results = new string[iNumSignals];
			
			try
			{
				for (int i = 0; i < iNumSignals; i++)
				{
					// The key is prefix, number, space, then threshold name, e.g.
					// "ExhaustManifold1 SSCThreshold". This is the same shape as the key CSSC
					// builds from a test object's name.
					CCalculationProperty property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", strSignalName, i+1, new CSignalStartThresholdProperty().Name));

					if (property == null)
					{
						// A signal with no stored property gets the value of a new default
						// instance, so the form shows "50" for it.
						property = new CSignalStartThresholdProperty();
					}

					// If an exception stops the loop, the remaining entries stay null.
					results[i] = property.Value;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return results;
		}

		/*===========================================================================
		' METHOD:
		'	SetThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void SetThresholds(string strSignalName, string[] astrThresholds)
		{
			try
			{
				for (int i = 0; i < astrThresholds.Length; i++)
				{
					CCalculationProperty property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", strSignalName, i+1, new CSignalStartThresholdProperty().Name));

					// Only existing properties are updated, so a signal that showed a default
					// because it had no property still has none after OK.
					if (property != null)
					{
						property.Value = astrThresholds[i];
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	};
};
