/*
 * Exposes the signal active settings as a single calculation property that opens
 * CSignalActivePropertiesForm. ShowForm reads thresholds, levels and ranges for 8 exhaust
 * manifold, 32 generic and 8 intake manifold signals from Calculation.GlobalProperties into new
 * arrays and hands them to the dialog. Only when the dialog closes with OK are the arrays written
 * back to the same global properties. Each global property is found by a name built from the
 * group, the 1-based signal number and the name of a per-setting property type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.StartAndDuration
{
	public class CSignalActiveProperty : CCalculationProperty
	{
		//-------------------------------------------------------------------------
		// CSignalActiveProperty
		//-------------------------------------------------------------------------
		public CSignalActiveProperty()
		{
			// The Form type matches the ShowForm override below, and "Edit..." is a fixed label
			// rather than a stored setting.
			try
			{
				this.Name = "Signal Active Properties";
				this.Value = "Edit...";
				base.DisplayColor = System.Drawing.Color.CornflowerBlue;
				this.Scope = CalculationPropertyScopes.Local;
				this.Type = CalculationPropertyTypes.Form;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		//-------------------------------------------------------------------------
		// ShowForm
		//-------------------------------------------------------------------------
		public override void ShowForm(
			IWin32Window owner,
			Icon icon)
		{
			try
			{
				// These counts must match the ones the form passes to AddToSpread (8, 32, 8),
				// because the form reads one element per grid row.
				float[] afExhaustThresholds = GetThresholds(8, "ExhaustManifold");
				string[] astrExhaustLevels = GetLevels(8, "ExhaustManifold");
				string[] astrExhaustRanges = GetRanges(8, "ExhaustManifold");

				float[] afGenericThresholds = GetThresholds(32, "Generic");
				string[] astrGenericLevels = GetLevels(32, "Generic");
				string[] astrGenericRanges = GetRanges(32, "Generic");

				float[] afIntakeThresholds = GetThresholds(8, "IntakeManifold");
				string[] astrIntakeLevels = GetLevels(8, "IntakeManifold");
				string[] astrIntakeRanges = GetRanges(8, "IntakeManifold");

				// The arrays are created anew on each call, so any edits made in a cancelled
				// dialog are discarded with them.
				CSignalActivePropertiesForm DlgProperties = new CSignalActivePropertiesForm(
					icon,
					afExhaustThresholds,
					astrExhaustLevels,
					astrExhaustRanges,
					afGenericThresholds,
					astrGenericLevels,
					astrGenericRanges,
					afIntakeThresholds,
					astrIntakeLevels,
					astrIntakeRanges);
				// Only OK writes back. The form's properties return the same arrays the dialog
				// edited, so no further copying is needed.
				if (DlgProperties.ShowDialog(owner) == DialogResult.OK)
				{
					SetThresholds("ExhaustManifold", DlgProperties.ExhaustThresholds);
					SetLevels("ExhaustManifold", DlgProperties.ExhaustLevels);
					SetRanges("ExhaustManifold", DlgProperties.ExhaustRanges);
					SetThresholds("Generic", DlgProperties.GenericThresholds);
					SetLevels("Generic", DlgProperties.GenericLevels);
					SetRanges("Generic", DlgProperties.GenericRanges);
					SetThresholds("IntakeManifold", DlgProperties.IntakeThresholds);
					SetLevels("IntakeManifold", DlgProperties.IntakeLevels);
					SetRanges("IntakeManifold", DlgProperties.IntakeRanges);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(owner, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		//-------------------------------------------------------------------------
		// GetThresholds
		//-------------------------------------------------------------------------
		private float[] GetThresholds(
			int iNumberOfSignals,
			string strSignalName)
		{
			// For each signal it looks up a name such as "ExhaustManifold1 " followed by the
			// threshold property's name. When the property is missing, the default Value of a new
			// CSignalActiveThresholdProperty is used. If a Value fails float.Parse, the loop stops
			// and the remaining elements stay 0.
			float[] afThresholds = new float[iNumberOfSignals];
			try
			{
				for (int i = 0; i < afThresholds.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveThresholdProperty().Name));
					if (Property == null) Property = new CSignalActiveThresholdProperty();
					afThresholds[i] = float.Parse(Property.Value);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return afThresholds;
		}
		
		//-------------------------------------------------------------------------
		// SetThresholds
		//-------------------------------------------------------------------------
		private void SetThresholds(
			string strSignalName,
			float[] afThresholds)
		{
			// Writes only to properties that already exist and skips missing ones, whereas
			// GetThresholds substitutes a default. Values are stored with float.ToString, and
			// GetThresholds parses them back on the next ShowForm.
			try
			{
				for (int i = 0; i < afThresholds.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveThresholdProperty().Name));
					if (Property != null)
					{
						Property.Value = afThresholds[i].ToString();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// GetLevels
		//-------------------------------------------------------------------------
		private string[] GetLevels(
			int iNumberOfSignals,
			string strSignalName)
		{
			// Uses the same lookup and default fallback as GetThresholds, but for level
			// properties; the text is copied without parsing.
			string[] astrLevels = new string[iNumberOfSignals];
			try
			{
				for (int i = 0; i < astrLevels.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveLevelProperty().Name));
					if (Property == null) Property = new CSignalActiveLevelProperty();
					astrLevels[i] = Property.Value;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return astrLevels;
		}
		
		//-------------------------------------------------------------------------
		// SetLevels
		//-------------------------------------------------------------------------
		private void SetLevels(
			string strSignalName,
			string[] astrLevels)
		{
			// Writes each level back only where a matching global property already exists.
			try
			{
				for (int i = 0; i < astrLevels.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveLevelProperty().Name));
					if (Property != null)
					{
						Property.Value = astrLevels[i];
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// GetRanges
		//-------------------------------------------------------------------------
		private string[] GetRanges(
			int iNumberOfSignals,
			string strSignalName)
		{
			// Uses the same lookup and default fallback as GetThresholds, but for range
			// properties; the text is copied as it is.
			string[] astrRanges = new string[iNumberOfSignals];
			try
			{
				for (int i = 0; i < astrRanges.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveRangeProperty().Name));
					if (Property == null) Property = new CSignalActiveRangeProperty();
					astrRanges[i] = Property.Value;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return astrRanges;
		}
		
		//-------------------------------------------------------------------------
		// SetRanges
		//-------------------------------------------------------------------------
		private void SetRanges(
			string strSignalName,
			string[] astrRanges)
		{
			// Writes each range back only where a matching global property already exists; signals
			// without one are skipped.
			try
			{
				for (int i = 0; i < astrRanges.Length; i++)
				{
					CCalculationProperty Property = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						strSignalName,
						i + 1,
						new CSignalActiveRangeProperty().Name));
					if (Property != null)
					{
						Property.Value = astrRanges[i];
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	}
}
