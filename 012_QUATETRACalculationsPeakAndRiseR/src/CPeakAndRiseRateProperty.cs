/*
 * Lets a user edit the peak-and-rise-rate angle windows for every cylinder, exhaust manifold,
 * generic test object and intake manifold through one dialog. ShowForm reads four kinds of
 * per-object global properties (start angle type, start angle, end angle type and end angle) into
 * arrays through the Get helpers. It hands all sixteen arrays to the dialog and, only when the
 * dialog returns OK, writes the edited arrays back through the matching Set helpers. Each helper
 * finds a property by a name built from the object family, a one-based index and the property's
 * default name, so the counts passed here must match those PeakAndRiseRate uses when it creates
 * the properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class CPeakAndRiseRateProperty : CCalculationProperty
	{
		public CPeakAndRiseRateProperty()
		{
			try 
			{
				Name = "Peak And Rise Rate Settings";
				Type = CalculationPropertyTypes.Form;
				Scope = CalculationPropertyScopes.Global;
				// This global settings entry holds no angles itself; the per-object angle
				// properties that ShowForm reads and writes carry the data.
				Value = "Edit...";
			}
			catch( Exception ex ) 
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
				                + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		public override void ShowForm(IWin32Window owner, Icon icon)
		{
			try 
			{
				// The cursor in effect before the wait cursor is kept so it can be put back once
				// the dialog closes and any write-back is done.
				Cursor orignal = Cursor.Current;
				// Default to a WaitCursor while working.
				Cursor.Current = Cursors.WaitCursor;
			
				// The counts 16, 8, 32 and 8 must equal the counts used to create the properties:
				// a larger count here reads defaults for the extra slots, and a smaller one leaves
				// later objects out of the dialog.
				PeakAndRiseRateStartAngleType.Types[] cylinderStartAngleTypes = GetStartAngleTypes(16, "Cylinder");
				PeakAndRiseRateStartAngleType.Types[] exhaustManifoldStartAngleTypes = GetStartAngleTypes(8, "ExhaustManifold");
				PeakAndRiseRateStartAngleType.Types[] genericTestObjectStartAngleTypes = GetStartAngleTypes(32, "Generic");
				PeakAndRiseRateStartAngleType.Types[] intakeManifoldStartAngleTypes = GetStartAngleTypes(8, "IntakeManifold");
	
				int[] cylinderStartAngles = GetStartAngles(16, "Cylinder");
				int[] exhaustManifoldStartAngles = GetStartAngles(8, "ExhaustManifold");
				int[] genericTestObjectStartAngles = GetStartAngles(32, "Generic");
				int[] intakeManifoldStartAngles = GetStartAngles(8, "IntakeManifold");
	
				PeakAndRiseRateEndAngleType.Types[] cylinderEndAngleTypes = GetEndAngleTypes(16, "Cylinder");
				PeakAndRiseRateEndAngleType.Types[] exhaustManifoldEndAngleTypes = GetEndAngleTypes(8, "ExhaustManifold");
				PeakAndRiseRateEndAngleType.Types[] genericTestObjectEndAngleTypes = GetEndAngleTypes(32, "Generic");
				PeakAndRiseRateEndAngleType.Types[] intakeManifoldEndAngleTypes = GetEndAngleTypes(8, "IntakeManifold");
	
				int[] cylinderEndAngles = GetEndAngles(16, "Cylinder");
				int[] exhaustManifoldEndAngles = GetEndAngles(8, "ExhaustManifold");
				int[] genericTestObjectEndAngles = GetEndAngles(32, "Generic");
				int[] intakeManifoldEndAngles = GetEndAngles(8, "IntakeManifold");
	
				PeakAndRiseRatePropertiesForm2 form = new PeakAndRiseRatePropertiesForm2(icon,
					cylinderStartAngleTypes, exhaustManifoldStartAngleTypes, genericTestObjectStartAngleTypes, intakeManifoldStartAngleTypes,
					cylinderStartAngles, exhaustManifoldStartAngles, genericTestObjectStartAngles, intakeManifoldStartAngles,
					cylinderEndAngleTypes, exhaustManifoldEndAngleTypes, genericTestObjectEndAngleTypes, intakeManifoldEndAngleTypes,
					cylinderEndAngles, exhaustManifoldEndAngles, genericTestObjectEndAngles, intakeManifoldEndAngles);
			
				// Cancelling leaves every property unchanged; on OK, the form's public arrays are
				// written back in the same family order and with the same counts used to read
				// them.
				if( form.ShowDialog(owner) == DialogResult.OK ) 
				{
					SetStartAngleTypes(16, "Cylinder", form.cylinderStartAngleTypes);
					SetStartAngleTypes(8, "ExhaustManifold", form.exhaustManifoldStartAngleTypes);
					SetStartAngleTypes(32, "Generic", form.genericTestObjectStartAngleTypes);
					SetStartAngleTypes(8, "IntakeManifold", form.intakeManifoldStartAngleTypes);
				
					SetStartAngles(16, "Cylinder", form.cylinderStartAngles);
					SetStartAngles(8, "ExhaustManifold", form.exhaustManifoldStartAngles);
					SetStartAngles(32, "Generic", form.genericTestObjectStartAngles);
					SetStartAngles(8, "IntakeManifold", form.intakeManifoldStartAngles);

					SetEndAngleTypes(16, "Cylinder", form.cylinderEndAngleTypes);
					SetEndAngleTypes(8, "ExhaustManifold", form.exhaustManifoldEndAngleTypes);
					SetEndAngleTypes(32, "Generic", form.genericTestObjectEndAngleTypes);
					SetEndAngleTypes(8, "IntakeManifold", form.intakeManifoldEndAngleTypes);

					SetEndAngles(16, "Cylinder", form.cylinderEndAngles);
					SetEndAngles(8, "ExhaustManifold", form.exhaustManifoldEndAngles);
					SetEndAngles(32, "Generic", form.genericTestObjectEndAngles);
					SetEndAngles(8, "IntakeManifold", form.intakeManifoldEndAngles);
				}
			
				Cursor.Current = orignal;

			}
			catch( Exception ex ) 
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Returns one start angle type per object, and an object whose property is missing gets
		/// StartOfCycle. Names are built as family, one-based index, a space and the property name,
		/// so family "Cylinder" with i = 0 looks up "Cylinder1 " followed by the start angle type
		/// property's name. Enum.Parse throws on stored text that is not a member name, and the
		/// exception reaches ShowForm's handler.
		/// </summary>
		private PeakAndRiseRateStartAngleType.Types[] GetStartAngleTypes(int numberSupported, string testObjectName)
		{
			PeakAndRiseRateStartAngleType.Types[] startAngleTypes = new PeakAndRiseRateStartAngleType.Types[numberSupported];
			string propertyName = new PeakAndRiseRateStartAngleType().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property == null ) 
				{
					startAngleTypes[i] = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
				}
                else 
				{
					startAngleTypes[i] = (PeakAndRiseRateStartAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateStartAngleType.Types), property.Value);
				}
			}

			return startAngleTypes;
		}

		/// <summary>
		/// Writes each element back as its enum name, the same text GetStartAngleTypes parses.
		/// Objects with no matching property are skipped, and the array must hold at least
		/// numberSupported elements.
		/// </summary>
		private void SetStartAngleTypes(int numberSupported, string testObjectName, PeakAndRiseRateStartAngleType.Types[] startAngleTypes)
		{
			string propertyName = new PeakAndRiseRateStartAngleType().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property != null ) 
				{
					property.Value = startAngleTypes[i].ToString();
				}
			}
		}

		/// <summary>
		/// Uses the same lookup as GetStartAngleTypes for the end angle type: family
		/// "IntakeManifold" with i = 7 looks up "IntakeManifold8 End Angle Type", and a missing
		/// property yields EndOfCycle.
		/// </summary>
		private PeakAndRiseRateEndAngleType.Types[] GetEndAngleTypes(int numberSupported, string testObjectName)
		{
			PeakAndRiseRateEndAngleType.Types[] endAngleTypes = new PeakAndRiseRateEndAngleType.Types[numberSupported];
			string propertyName = new PeakAndRiseRateEndAngleType().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property == null ) 
				{
					endAngleTypes[i] = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
				}
				else 
				{
					endAngleTypes[i] = (PeakAndRiseRateEndAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateEndAngleType.Types), property.Value);
				}
			}

			return endAngleTypes;
		}

		/// <summary>
		/// Stores the enum names of the edited end angle types, skipping objects whose property
		/// does not exist.
		/// </summary>
		private void SetEndAngleTypes(int numberSupported, string testObjectName, PeakAndRiseRateEndAngleType.Types[] endAngleTypes)
		{
			string propertyName = new PeakAndRiseRateEndAngleType().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property != null ) 
				{
					property.Value = endAngleTypes[i].ToString();
				}
			}
		}

		/// <summary>
		/// A missing start angle property defaults to -90. Stored text goes through int.Parse, so a
		/// non-integer value throws into ShowForm's handler.
		/// </summary>
		private int[] GetStartAngles(int numberSupported, string testObjectName)
		{
			int[] startAngles = new int[numberSupported];
			string propertyName = new PeakAndRiseRateStartAngle().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property == null ) 
				{
					startAngles[i] = -90;
				}
				else 
				{
					startAngles[i] = int.Parse(property.Value);
				}
			}

			return startAngles;
		}

		/// <summary>
		/// Writes each angle as its decimal string so that GetStartAngles can parse it back.
		/// </summary>
		private void SetStartAngles(int numberSupported, string testObjectName, int[] startAngles)
		{
			string propertyName = new PeakAndRiseRateStartAngle().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property != null ) 
				{
					property.Value = startAngles[i].ToString();
				}
			}
		}

		/// <summary>
		/// A missing end angle property defaults to 90, the same as the default Value of
		/// PeakAndRiseRateEndAngle; family "Generic" with i = 0 looks up "Generic1 EndAngle".
		/// </summary>
		private int[] GetEndAngles(int numberSupported, string testObjectName)
		{
			int[] endAngles = new int[numberSupported];
			string propertyName = new PeakAndRiseRateEndAngle().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property == null ) 
				{
					endAngles[i] = 90;
				}
				else 
				{
					endAngles[i] = int.Parse(property.Value);
				}
			}

			return endAngles;
		}

		/// <summary>
		/// Mirrors SetStartAngles for end angles, writing decimal strings and skipping absent
		/// properties.
		/// </summary>
		private void SetEndAngles(int numberSupported, string testObjectName, int[] endAngles)
		{
			string propertyName = new PeakAndRiseRateEndAngle().Name;
			for( int i = 0; i < numberSupported; i++ ) 
			{
				string name = string.Format("{0}{1} {2}", testObjectName, i + 1, propertyName);
				CCalculationProperty property = Calculation.GlobalProperties.Find(name);
				if( property != null ) 
				{
					property.Value = endAngles[i].ToString();
				}
			}
		}

		/// <summary>
		/// Returns the search-region text for each signal. Where no property exists, a fresh
		/// CPeakAndRiseRateSearchProperty supplies its default "Limited ( -90 to 90 )" value. An
		/// exception is shown in a message box, and the array is returned with the slots from the
		/// failing one onward left null.
		/// </summary>
		private string[] GetRanges(int iNumSignals, string strSignalName)
		{
			string[] ranges = new String[iNumSignals];

			try 
			{
				for( int i = 0; i < iNumSignals; ++i ) 
				{
					CCalculationProperty property = Calculation.GlobalProperties.Find(String.Format("{0}{1} {2}", 
						strSignalName, i + 1, new CPeakAndRiseRateSearchProperty().Name));
					if( property == null ) 
					{
						property = new CPeakAndRiseRateSearchProperty();
					}
					ranges[i] = property.Value;
				}
			}
			catch (System.Exception ex) 
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return ranges;
		}

		/// <summary>
		/// Writes astrRanges by position, so element 0 goes to the property for index 1. The array
		/// length, not a fixed count, bounds the loop, and absent properties are skipped.
		/// </summary>
		private void SetRanges(string strSignalName, string[] astrRanges)
		{
			try 
			{
				for( int i = 0; i < astrRanges.Length; ++i ) 
				{
					CCalculationProperty property = Calculation.GlobalProperties.Find(String.Format("{0}{1} {2}", 
						strSignalName, i + 1, new CPeakAndRiseRateSearchProperty().Name));
					if( property != null ) 
					{
						property.Value = astrRanges[i];
					}
				}
			}
			catch (System.Exception ex) 
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	}
}
