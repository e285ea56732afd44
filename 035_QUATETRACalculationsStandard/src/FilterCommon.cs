/*
 * Defines the calculation properties for the FIR and fixed-window filters, each setting a name,
 * default value and type in its constructor. CFilteredFIRFilterProperty opens a dialog that
 * gathers the other FIR properties by name from its calculation's SpecificProperties. It copies
 * their values into the form and writes them back only when the dialog returns OK. Names must
 * match exactly: several lookup strings pair with Name values set below, and the filter type
 * choices are the strings CFIR switches on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Standard
{
	// FIR Filtered
	public class CFilteredFIRFilterProperty : CCalculationProperty
	{
		public CFilteredFIRFilterProperty() : base()
		{
			Name = "FIR Filter Settings";
			Value = "Edit...";
			// Its Value is the fixed text Edit...; the settings live in the other properties and
			// are edited through ShowForm.
			Type = CalculationPropertyTypes.Form;
		}

		public override void ShowForm(IWin32Window owner, Icon icon)
		{
			CFilteredFIRFilterForm form = new CFilteredFIRFilterForm();
			CCalculationProperty rpm, loggedRPM, cdm, attenuation, filterType, cutoffFrequency, cutoffFrequency2,
				rejectionFrequency, rejectionFrequency2;
			// A property that cannot be found is left out of both loading and write-back.
			rpm = Calculation.SpecificProperties.Find("RPM");
			if (rpm != null)
			{
				form.RPM = rpm.Calculate();
			}
			// Whether UseLoggedRPM exists decides on its own whether the form offers that option.
			loggedRPM = Calculation.SpecificProperties.Find("UseLoggedRPM");
			if (loggedRPM != null)
			{
				form.ShowUseLoggedRPM = true;
				form.UseLoggedRPM = loggedRPM.Calculate();
			}
			else
			{
				form.ShowUseLoggedRPM = false;
			}
			cdm = Calculation.SpecificProperties.Find("CDM");
			if (cdm != null)
			{
				form.CDM = cdm.Calculate();
			}
			attenuation = Calculation.SpecificProperties.Find("Attenuation");
			if (attenuation != null)
			{
				// The choice list is copied along with the value so the form offers the same
				// options.
				form.AttenuationList = attenuation.ValueList;
				form.Attenuation = attenuation.Calculate();
			}
			filterType = Calculation.SpecificProperties.Find("FIR Filter Type");
			if (filterType != null)
			{
				form.FilterTypeList = filterType.ValueList;
				form.FilterType = filterType.Calculate();
			}
			cutoffFrequency = Calculation.SpecificProperties.Find("Cutoff Frequency");
			if (cutoffFrequency != null)
			{
				form.CutoffFrequency = cutoffFrequency.Calculate();
			}
			cutoffFrequency2 = Calculation.SpecificProperties.Find("Cutoff Frequency 2");
			if (cutoffFrequency2 != null)
			{
				form.CutoffFrequency2 = cutoffFrequency2.Calculate();
			}
			rejectionFrequency = Calculation.SpecificProperties.Find("Rejection Frequency");
			if (rejectionFrequency != null)
			{
				form.RejectionFrequency = rejectionFrequency.Calculate();
			}
			rejectionFrequency2 = Calculation.SpecificProperties.Find("Rejection Frequency 2");
			if (rejectionFrequency2 != null)
			{
				form.RejectionFrequency2 = rejectionFrequency2.Calculate();
			}

			// Cancelling leaves every property unchanged.
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (rpm != null)
				{
					rpm.Value = form.RPM;
				}
				if (loggedRPM != null)
				{
					loggedRPM.Value = form.UseLoggedRPM;
				}
				if (cdm != null)
				{
					cdm.Value = form.CDM;
				}
				if (attenuation != null)
				{
					attenuation.Value = form.Attenuation;
				}
				if (filterType != null)
				{
					filterType.Value = form.FilterType;
				}
				if (cutoffFrequency != null)
				{
					cutoffFrequency.Value = form.CutoffFrequency;
				}
				if (cutoffFrequency2 != null)
				{
					cutoffFrequency2.Value = form.CutoffFrequency2;
				}
				if (rejectionFrequency != null)
				{
					rejectionFrequency.Value = form.RejectionFrequency;
				}
				if (rejectionFrequency2 != null)
				{
					rejectionFrequency2.Value = form.RejectionFrequency2;
				}
			}
		}
	}

	public class CFilteredFIRFilterRPMProperty : CCalculationProperty
	{
		public CFilteredFIRFilterRPMProperty() : base()
		{
			Name = "RPM";
			Value = "2000";
			Type = CalculationPropertyTypes.Float;
			// These properties have Display false and are edited through the dialog of
			// CFilteredFIRFilterProperty.
			Display = false;
		}
	}

	public class CFilteredFIRFilterUseLoggedRPMProperty : CCalculationProperty
	{
		public CFilteredFIRFilterUseLoggedRPMProperty() : base()
		{
			Name = "UseLoggedRPM";
			Value = "0";
			Type = CalculationPropertyTypes.Boolean;
			Display = false;
		}
	}

	public class CFilteredFIRRejection2Property : CCalculationProperty
	{
		public CFilteredFIRRejection2Property() : base()
		{
			Name = "Rejection Frequency 2";
			Value = "4000";
			Type = CalculationPropertyTypes.Float;
			Display = false;
		}
	}

	public class CFilteredFIRRejectionProperty : CCalculationProperty
	{
		public CFilteredFIRRejectionProperty() : base()
		{
			Name = "Rejection Frequency";
			Value = "2000";
			Type = CalculationPropertyTypes.Float;
			Display = false;
		}
	}

	public class CFilteredFIRTypeProperty : CCalculationProperty
	{
		public CFilteredFIRTypeProperty() : base()
		{
			Name = "FIR Filter Type";
			Value = "Low Pass";
			// These four strings are compared verbatim in CFIR.CalculateFIRCoefficients, so a
			// renamed entry would match no case.
			ValueList.Add("Band Pass");
			ValueList.Add("High Pass");
			ValueList.Add("Low Pass");
			ValueList.Add("Notch");
			Type = CalculationPropertyTypes.Choice;
			Display = false;
		}
	}

	// Fixed Point
	public class CFilteredFixedWindowSizeProperty : CCalculationProperty
	{
		public CFilteredFixedWindowSizeProperty() : base()
		{
			Name = "Fixed Window Size";
			Value = "21";
			Type = CalculationPropertyTypes.Float;
		}

		/// <summary>
		/// Every failure, whether from the base check, int.Parse or the range test, lands in the
		/// one catch, which shows the message and returns false. "21" passes; "20", "67" and "21.0"
		/// fail, the last because int.Parse rejects a decimal point even though the type is Float.
		/// </summary>
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}
				int size = int.Parse(strValue);
				if (size < 9 || size > 65 || size % 2 == 0)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("Fixed Window Size must be an odd integer between 9 and 65.", "Invalid Property",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}
	}
}
