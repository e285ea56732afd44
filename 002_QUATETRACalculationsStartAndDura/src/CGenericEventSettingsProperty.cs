/*
 * Provides the global "Generic Event Settings" entry, whose displayed value is the text "Edit...",
 * and a dialog that edits the settings of 32 generic events at once. ShowForm reads each setting
 * from the calculation's global property list and passes the values to
 * CGenericEventPropertiesForm. Per-event settings are read through GetProperties, which covers 32
 * slots named "Generic{n} {name}"; settings shared by all events are read through GetProperty. The
 * values are written back through SetProperties or SetProperty only when the dialog returns OK. A
 * missing entry reads as the default Value of a freshly built template property, and saving adds
 * any entry that does not exist yet. Every method catches its own exceptions and shows them in a
 * message box, so no exception reaches the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QUATETRA.Common;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for generic event settings
	/// </summary>
	public class CGenericEventSettingsProperty : CCalculationProperty
	{
		/// <summary>
		/// Sets this entry up as a global, form-type property whose value is only the label
		/// "Edit..."; the real settings live in separate global properties that ShowForm reads and
		/// writes.
		/// </summary>
		public CGenericEventSettingsProperty()
		{
			try
			{
				Name			= "Generic Event Settings";
				Type			= CalculationPropertyTypes.Form;
				Value			= "Edit...";
				DisplayColor	= Color.CornflowerBlue;
				Scope			= CalculationPropertyScopes.Global;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Reads every setting before the dialog opens and writes nothing unless the user confirms,
		/// so a cancelled dialog leaves the global list unchanged.
		/// </summary>
		public override void ShowForm(IWin32Window owner, Icon icon)
		{
			try
			{
				// Active level and polarity each need two arrays: the 32 current per-event values
				// and the sorted list of choices the form can offer.
				string[] ActiveLevels				= GetProperties(new CActiveLevelProperty());
				string[] ActiveLevelValueList		= GetValueListArray(new CActiveLevelProperty());
				string[] Polarity					= GetProperties(new CPolarityProperty());
				string[] PolarityValueList			= GetValueListArray(new CPolarityProperty());
				// Threshold unit type and units are single values shared by all 32 events, so they
				// use GetProperty rather than the per-event GetProperties.
				string strThresholdUnitType			= GetProperty(new CGenericThresholdUnitTypeProperty());
				string strThresholdUnits			= GetProperty(new CGenericThresholdUnitsProperty());
                string[] LowToHighThresholds        = GetProperties(new CLowToHighThresholdProperty());
                string[] HighToLowThresholds        = GetProperties(new CHighToLowThresholdProperty());
				string[] ActiveStart				= GetProperties(new CActiveStartProperty());
				string[] ActiveDetection			= GetProperties(new CActiveDetectionProperty());
				string[] InactiveDetection			= GetProperties(new CInactiveDetectionProperty());
				string[] InactiveThreshold			= GetProperties(new CInactiveThresholdProperty());

				// The count 32 and the prefix "Generic" must match the fixed loop bound and the
				// name format in GetProperties and SetProperties. Units is not declared in this
				// class.
				CGenericEventPropertiesForm form	= new CGenericEventPropertiesForm(icon, Name, "Generic",
																					32,
																					ActiveLevels,
																					ActiveLevelValueList,
																					Polarity,
																					PolarityValueList,
																					strThresholdUnitType,
																					strThresholdUnits,
																					LowToHighThresholds,
																					HighToLowThresholds,
																					ActiveStart,
																					ActiveDetection,
																					InactiveDetection,
																					InactiveThreshold,
																					Units);

				// Only an OK result triggers the write-back below.
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					// Each call gets a new template instance because SetProperty adds the template
					// object itself to the list when no entry exists, and SetProperties copies it,
					// so a shared instance would end up in the list.
					SetProperties(new CActiveLevelProperty(), form.ActiveLevels);
					SetProperties(new CPolarityProperty(), form.Polarity);
					SetProperty(new CGenericThresholdUnitTypeProperty(), form.ThresholdUnitType);
					SetProperty(new CGenericThresholdUnitsProperty(), form.ThresholdUnits);
					SetProperties(new CLowToHighThresholdProperty(), form.LowToHighThresholds);
					SetProperties(new CHighToLowThresholdProperty(), form.HighToLowThresholds);
					SetProperties(new CActiveStartProperty(), form.ActiveStart);
					SetProperties(new CActiveDetectionProperty(), form.ActiveDetection);
					SetProperties(new CInactiveDetectionProperty(), form.InactiveDetection);
					SetProperties(new CInactiveThresholdProperty(), form.InactiveThreshold);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Support Methods

		/// <summary>
		/// Looks up the global entry by the template's unprefixed name. It returns that entry's
		/// value or, if there is none, the template's default; for example, with no "Generic
		/// Threshold Units" entry it returns "V". If an exception occurs, the default is also
		/// returned.
		/// </summary>
		private string GetProperty(CCalculationProperty property)
		{
			string strValue = property.Value;

			try
			{

				CCalculationProperty p = Calculation.GlobalProperties.Find(property.Name);

				if (p != null)
				{
					strValue = p.Value;
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return strValue;
		}
		/// <summary>
		/// Updates an existing entry in place. If none exists, it stores strValue in the template
		/// and adds that same object, so the list takes ownership of the instance the caller passed
		/// in.
		/// </summary>
		private void SetProperty(CCalculationProperty property, string strValue)
		{
			try
			{

				CCalculationProperty p = Calculation.GlobalProperties.Find(property.Name);

				if (p == null)
				{
					property.Value = strValue;
					Calculation.GlobalProperties.Add(property);
				}
				else
				{
					p.Value = strValue;
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds 32 values, one per event. Slot i reads the entry named "Generic{i+1} {name}"; for
		/// example, i=0 with the high-to-low template reads "Generic1 High To Low Threshold". A
		/// missing entry falls back to the template default "5". If an exception stops the loop,
		/// the remaining slots stay null.
		/// </summary>
		private string[] GetProperties(CCalculationProperty property)
		{
			string[] astrValues = new string[32];

			try
			{
				for(int i=0; i<32; i++)
				{

					CCalculationProperty p = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						"Generic", i+1, property.Name));

					if (p == null)
					{
						astrValues[i] = property.Value;
					}
					else
					{
						astrValues[i] = p.Value;
					}

				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return astrValues;
		}
		/// <summary>
		/// astrValues needs at least 32 items. With fewer, indexing past the end throws, and the
		/// exception is caught after the earlier slots have already been written.
		/// </summary>
		private void SetProperties(CCalculationProperty property, string[] astrValues)
		{
			try
			{
				for(int i=0; i<32; i++)
				{

					CCalculationProperty p = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}",
						"Generic", i+1, property.Name));

					if (p == null)
					{
						// Copies the template, using the constructor that takes another property,
						// so a new entry inherits its type, scope and other settings before it is
						// renamed.
						p = new CCalculationProperty(property);
						// The copy still carries the template's plain name, so it is prefixed with
						// the event number; for example, i=4 gives "Generic5 " followed by that
						// name.
						p.Name = string.Format("{0}{1} {2}", "Generic", i+1, p.Name);
						Calculation.GlobalProperties.Add(p);
					}
					p.Value = astrValues[i];
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sorts the template's own ValueList in place and converts each item to text. Only the
		/// fresh template passed in is changed. The array is sized before the try block, so if the
		/// sort throws, an array of nulls is returned.
		/// </summary>
		private string[] GetValueListArray(CCalculationProperty property)
		{
			string[] astrValues = new string[property.ValueList.Count];
			
			try
			{
				property.ValueList.Sort();

				for(int i=0; i<property.ValueList.Count; i++)
				{
					astrValues[i] = property.ValueList[i].ToString();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return astrValues;
		}

		#endregion
	}
}
