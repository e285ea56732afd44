/*
 * Exposes the smoothing/filtering settings as one form-type property whose ShowForm opens
 * SmoothingFilteringForm. The settings themselves live in per-object properties of the owning
 * calculation. They are found by a name made of prefix, 1-based number, a space and the property
 * class's Name, e.g. "Cylinder3 Smoothing / Filtering Method". ShowForm reads them into arrays for
 * 16 cylinders and 32 generic objects and hands these to the form. It writes them back only when
 * the dialog returns OK.
 */
namespace QUATETRA.Calculations.Raw {
	using System;

	using QUATETRA.Configuration;

	using QUATETRA.Common;

  using QUATETRA.Calculations;
  using QUATETRA.Calculations.Standard;

  /// <summary>
  /// 'Smoothing / Filtering' property.
  /// </summary>
	public class SmoothingFilteringProperty : CCalculationProperty {
		#region Construction

    /// <summary>
    /// Initializes an instance of the 'SmoothingFilteringProperty' class.
    /// </summary>
		public SmoothingFilteringProperty() {
			this.Name = "Smoothing / Filtering";

			this.Scope = CalculationPropertyScopes.Local;

			this.Type = CalculationPropertyTypes.Form;

			// The value is only the text shown for this entry; the actual settings are kept in the
			// per-object properties.
			this.Value = "Edit...";
		}

    #endregion

		/// <summary>
		/// Shows the form for this property.
		/// </summary>
		public override void ShowForm( System.Windows.Forms.IWin32Window owner, System.Drawing.Icon icon ) {
			// A new form is built on each call, so no state carries over between openings except
			// through the calculation's properties.
			SmoothingFilteringForm formSmoothingFiltering = new SmoothingFilteringForm();


      formSmoothingFiltering.Icon                             = icon;

      // The counts 16 and 32 must match the form's fixed loops and combo items, which index these
      // arrays up to 15 and 31.
      formSmoothingFiltering.CylinderSmoothingFilteringMethods = GetSmoothingFilteringMethods( "Cylinder", 16 );
      formSmoothingFiltering.GenericTestObjectSmoothingFilteringMethods = GetSmoothingFilteringMethods( "Generic", 32 );

      formSmoothingFiltering.CylinderNumberOfCoefficients     = GetNumberOfCoefficients( "Cylinder", 16 );
      formSmoothingFiltering.GenericTestObjectNumberOfCoefficients = GetNumberOfCoefficients( "Generic", 32 );

      formSmoothingFiltering.CylinderSmoothingWindowSizes     = GetSmoothingWindowSizes( "Cylinder", 16 );
      formSmoothingFiltering.GenericTestObjectSmoothingWindowSizes = GetSmoothingWindowSizes( "Generic", 32 );

      // Passes the property object itself so the form can open its editor; nothing for it is
      // written back in this method.
      formSmoothingFiltering.FilteredFIRFilterProperty        = GetFilteredFIRFilterProperty();

      // On Cancel the arrays are discarded and the calculation's properties stay unchanged.
      if ( System.Windows.Forms.DialogResult.OK == formSmoothingFiltering.ShowDialog( owner ) ) {
        SetSmoothingFilteringMethods( "Cylinder", formSmoothingFiltering.CylinderSmoothingFilteringMethods );
        SetSmoothingFilteringMethods( "Generic", formSmoothingFiltering.GenericTestObjectSmoothingFilteringMethods );

        SetNumberOfCoefficients( "Cylinder", formSmoothingFiltering.CylinderNumberOfCoefficients );
        SetNumberOfCoefficients( "Generic", formSmoothingFiltering.GenericTestObjectNumberOfCoefficients );

        SetSmoothingWindowSizes( "Cylinder", formSmoothingFiltering.CylinderSmoothingWindowSizes );
        SetSmoothingWindowSizes( "Generic", formSmoothingFiltering.GenericTestObjectSmoothingWindowSizes );
      }
		}

    private CCalculationProperty GetFilteredFIRFilterProperty() {
      // A temporary instance supplies the name, so the lookup uses the same string the property
      // class defines.
      string strName = new CFilteredFIRFilterProperty().Name;

      // If Find yields null, the form's configure button does nothing.
      return Calculation.SpecificProperties.Find(strName);
    }

    /// <summary>
    /// Builds one method per object from its choice property. A missing property leaves the slot at
    /// the enum's default value, and any text other than the three named choices maps to None.
    /// </summary>
    private CRaw.SmoothingFilteringMethods[] GetSmoothingFilteringMethods( string strName, int count ) {
      string strSmothingFilteringMethodPropertyName = new SmoothingFilteringMethodProperty().Name;

      CRaw.SmoothingFilteringMethods[] aeMethods = new CRaw.SmoothingFilteringMethods[count];
      for ( int i = 0; i < count; i++ ) {
        // For strName "Generic" and i = 0 this looks up "Generic1 Smoothing / Filtering Method".
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strSmothingFilteringMethodPropertyName ) );

        if ( null != property ) {
          if ( "Smooth" == property.Value ) {
            aeMethods[i] = CRaw.SmoothingFilteringMethods.Smooth;
          }
          else if ( "Fourier Series" == property.Value ) {
            aeMethods[i] = CRaw.SmoothingFilteringMethods.FourierSeries;
          }
          else if ( "FIR Filter" == property.Value ) {
            aeMethods[i] = CRaw.SmoothingFilteringMethods.FIRFilter;
          }
          else {
            aeMethods[i] = CRaw.SmoothingFilteringMethods.None;
          }
        }
      }

      return aeMethods;
    }

    /// <summary>
    /// Walks the whole array passed in and writes the matching choice text. Objects with no such
    /// property are skipped.
    /// </summary>
    private void SetSmoothingFilteringMethods( string strName, CRaw.SmoothingFilteringMethods[] aeMethods ){
      string strSmothingFilteringMethodPropertyName = new SmoothingFilteringMethodProperty().Name;

      for ( int i = 0; i < aeMethods.Length; i++ ) {
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strSmothingFilteringMethodPropertyName ) );

        if ( null != property ) {
          if ( CRaw.SmoothingFilteringMethods.FourierSeries == aeMethods[i] ) {
            property.Value = "Fourier Series";
          }
          else if ( CRaw.SmoothingFilteringMethods.Smooth == aeMethods[i] ) {
            property.Value = "Smooth";
          }
          else if ( CRaw.SmoothingFilteringMethods.FIRFilter == aeMethods[i] ) {
            property.Value = "FIR Filter";
          }
          else {
            property.Value = "None";
          }
        }
      }
    }

    /// <summary>
    /// A missing property leaves 0 in the slot. A stored value that is not an integer makes
    /// int.Parse throw, which ends ShowForm before the form opens.
    /// </summary>
    private int[] GetNumberOfCoefficients( string strName, int count ) {
      string strNumberOfCoefficientsPropertyName = new NumberOfCoefficientsProperty().Name;

      int[] aiCoefficients = new int[count];
      for ( int i = 0; i < count; i++ ) {
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strNumberOfCoefficientsPropertyName ) );

        if ( null != property ) {
          aiCoefficients[i] = int.Parse( property.Value );
        }
      }

      return aiCoefficients;
    }

    /// <summary>
    /// Writes each count back as decimal text; objects with no such property are skipped.
    /// </summary>
    private void SetNumberOfCoefficients( string strName, int[] aiCoefficients ) {
      string strNumberOfCoefficientsPropertyName = new NumberOfCoefficientsProperty().Name;

      for ( int i = 0; i < aiCoefficients.Length; i++ ) {
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strNumberOfCoefficientsPropertyName ) );

        if ( null != property ) {
          property.Value = aiCoefficients[i].ToString();
        }
      }
    }

    /// <summary>
    /// Same lookup as GetNumberOfCoefficients but for the window size property: missing entries
    /// stay 0, and non-integer text throws.
    /// </summary>
    private int[] GetSmoothingWindowSizes( string strName, int count ) {
      string strSmoothingWindowSizePropertyName = new SmoothingWindowSizeProperty().Name;

      int[] aiCoefficients = new int[count];
      for ( int i = 0; i < count; i++ ) {
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strSmoothingWindowSizePropertyName ) );

        if ( null != property ) {
          aiCoefficients[i] = int.Parse( property.Value );
        }
      }

      return aiCoefficients;
    }

    /// <summary>
    /// Writes each window size back as decimal text. Values are not range-checked here; the form's
    /// OK validation checks them only for objects set to Smooth.
    /// </summary>
    private void SetSmoothingWindowSizes( string strName, int[] aiSmoothingWindowSizes ) {
      string strSmoothingWindowSizePropertyName = new SmoothingWindowSizeProperty().Name;

      for ( int i = 0; i < aiSmoothingWindowSizes.Length; i++ ) {
        CCalculationProperty property = Calculation.SpecificProperties.Find( string.Format( "{0}{1} {2}", strName, i + 1, strSmoothingWindowSizePropertyName ) );

        if ( null != property ) {
          property.Value = aiSmoothingWindowSizes[i].ToString();
        }
      }
    }
  }
}
