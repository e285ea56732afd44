/*
 * Registers the global properties that define each test object's peak search window, and converts
 * saved search-region settings into them. AddPeakAndRiseRateProperties adds one settings entry
 * plus four properties for each of 64 objects (16 cylinders, 8 exhaust manifolds, 32 generic
 * objects and 8 intake manifolds): a start angle type, start angle, end angle type and end angle.
 * Each is named by family, one-based index and the property's default name. SetProperties reads a
 * search-region value from an XML node of saved global properties and writes it into those four
 * properties, so it must run after they have been added.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class PeakAndRiseRate
	{
		public static void AddPeakAndRiseRateProperties(CCalculation calc)
		{
			try	
			{
				// A null calculation adds nothing and raises no error.
				if( calc == null ) 
				{
					return;
				}

                // Create global property for peak and rise rate settings
				calc.GlobalProperties.Add(new CPeakAndRiseRateProperty());

				// Add global start angle propertiese for the Cylinder, Exhaust Manifold, Generic Test Object and Intake Manifold
				AddStartAngleTypeProperties(16, "Cylinder", calc);
				AddStartAngleTypeProperties(8, "ExhaustManifold", calc);
				AddStartAngleTypeProperties(32, "Generic", calc);
				AddStartAngleTypeProperties(8, "IntakeManifold", calc);

				AddStartAngleProperties(16, "Cylinder", calc);
				AddStartAngleProperties(8, "ExhaustManifold", calc);
				AddStartAngleProperties(32, "Generic", calc);
				AddStartAngleProperties(8, "IntakeManifold", calc);

				// Add global end angle properties for the Cylinder, Exhaust Manifold, Generic Test Object and IntakeManifold
				AddEndAngleTypeProperties(16, "Cylinder", calc);
				AddEndAngleTypeProperties(8, "ExhaustManifold", calc);
				AddEndAngleTypeProperties(32, "Generic", calc);
				AddEndAngleTypeProperties(8, "IntakeManifold", calc);

				AddEndAngleProperties(16, "Cylinder", calc);
				AddEndAngleProperties(8, "ExhaustManifold", calc);
				AddEndAngleProperties(32, "Generic", calc);
				AddEndAngleProperties(8, "IntakeManifold", calc);
			}
			catch( Exception ex ) 
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Each new property keeps its default value and only gains the prefix, so family
		/// "Cylinder" with count 16 gives names from "Cylinder1 " through "Cylinder16 ", each
		/// followed by the default name.
		/// </summary>
		private static void AddStartAngleTypeProperties(int numberSupported, string testObjectName, CCalculation calc)
		{
			for( int i = 0; i < numberSupported; i++ ) 
			{
				PeakAndRiseRateStartAngleType property = new PeakAndRiseRateStartAngleType();
				property.Name = string.Format("{0}{1} {2}", testObjectName, i + 1, property.Name);
				calc.GlobalProperties.Add(property);
			}
		}

		/// <summary>
		/// With the default name "End Angle Type", family "ExhaustManifold" and count 8 yield
		/// "ExhaustManifold1 End Angle Type" through "ExhaustManifold8 End Angle Type".
		/// </summary>
		private static void AddEndAngleTypeProperties(int numberSupported, string testObjectName, CCalculation calc)
		{
			for( int i = 0; i < numberSupported; i++ ) 
			{
				PeakAndRiseRateEndAngleType property = new PeakAndRiseRateEndAngleType();
				property.Name = string.Format("{0}{1} {2}", testObjectName, i + 1, property.Name);
				calc.GlobalProperties.Add(property);
			}
		}

		/// <summary>
		/// Uses the same naming for the numeric start angle, which CPeakAndRiseRateProperty reads
		/// back with int.Parse.
		/// </summary>
		private static void AddStartAngleProperties(int numberSupported, string testObjectName, CCalculation calc)
		{
			for( int i = 0; i < numberSupported; i++ ) 
			{
				PeakAndRiseRateStartAngle property = new PeakAndRiseRateStartAngle();
				property.Name = string.Format("{0}{1} {2}", testObjectName, i + 1, property.Name);
				calc.GlobalProperties.Add(property);
			}
		}

		/// <summary>
		/// The default name "EndAngle" gives names such as "IntakeManifold3 EndAngle", each
		/// starting at Value "90".
		/// </summary>
		private static void AddEndAngleProperties(int numberSupported, string testObjectName, CCalculation calc)
		{
			for( int i = 0; i < numberSupported; i++ ) 
			{
				PeakAndRiseRateEndAngle property = new PeakAndRiseRateEndAngle();
				property.Name = string.Format("{0}{1} {2}", testObjectName, i + 1, property.Name);
				calc.GlobalProperties.Add(property);
			}
		}

		/// <summary>
		/// Creates search-region properties with the same prefix scheme. A null calc returns early,
		/// and exceptions are shown in a message box.
		/// </summary>
		private static void AddRangeProperties(int iNumSupported, string strTestObjectName, CCalculation calc)
		{
			try 
			{
				if( calc == null ) 
				{
					return;
				}

				for( int i = 0; i < iNumSupported; i++ ) 
				{
					CPeakAndRiseRateSearchProperty property = new  CPeakAndRiseRateSearchProperty();
					property.Name = string.Format("{0}{1} {2}", strTestObjectName, i + 1, property.Name);
					calc.GlobalProperties.Add(property);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Maps each object's saved search region onto its window properties. "Entire Engine Cycle"
		/// sets the types to StartOfCycle and EndOfCycle and leaves the angle values as they were.
		/// "Limited ( -90 to 90 )" sets both types to Value and the angles to -90 and 90. Any other
		/// value, a missing node or a missing Value attribute changes nothing, and each target
		/// property is written only if it exists in calc.
		/// </summary>
		public static void SetProperties(int numberSupported, string testObjectName, XmlNode globalPropertiesNode, CCalculation calc)
		{
			// loop through test objects
			for( int i = 0; i < numberSupported; i++ ) 
			{
				// create test object label: cylinder1, manifold1, etc
				string testObject = string.Format("{0}{1}", testObjectName, i + 1);

				// find Peak and Rise Rate Search Region global property for test object
				XmlNode node = FindNode(string.Format("{0} Peak And Rise Rate Search Region", testObject), globalPropertiesNode);
				if( node != null ) 
				{
					// found global property, get property value
					XmlAttribute attributeValue = node.Attributes["Value"];
					if( attributeValue != null ) 
					{
						string value = attributeValue.Value;
						// The comparison is exact and case-sensitive, so the text must equal one
						// of the two ValueList entries of CPeakAndRiseRateSearchProperty.
						if( value == "Entire Engine Cycle" ) 
						{
							// found Entire Engine Cycle, set Start Angle to beginning of cycle
							CCalculationProperty property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateStartAngleType().Name));
							if( property != null ) 
							{
								property.Value = PeakAndRiseRateStartAngleType.Types.StartOfCycle.ToString();
							}

							// set End Angle type to end of cycle
							property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateEndAngleType().Name));
							if( property != null ) 
							{
								property.Value = PeakAndRiseRateEndAngleType.Types.EndOfCycle.ToString();
							}
						}
						else if( value == "Limited ( -90 to 90 )" ) 
						{
							// found -90 to 90, set Start Angle to -90
							CCalculationProperty property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateStartAngleType().Name));
							if( property != null ) 
							{
								property.Value = PeakAndRiseRateStartAngleType.Types.Value.ToString();
							}
							property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateStartAngle().Name));
							if( property != null ) 
							{
								property.Value = "-90";
							}

							// set End Angle to 90
							property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateEndAngleType().Name));
							if( property != null ) 
							{
								property.Value = PeakAndRiseRateEndAngleType.Types.Value.ToString();
							}
							property = calc.GlobalProperties.Find(string.Format("{0} {1}", 
								testObject, new PeakAndRiseRateEndAngle().Name));
							if( property != null ) 
							{
								property.Value = "90";
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Scans only the direct children of parent and returns the first whose Name attribute
		/// equals name exactly, or null when none does.
		/// </summary>
		private static XmlNode FindNode(string name, XmlNode parent)
		{
			for( int i = 0; i < parent.ChildNodes.Count; i++ ) 
			{
				XmlAttribute attributeName = parent.ChildNodes[i].Attributes["Name"];
				if( attributeName != null && attributeName.Value == name ) 
				{
					return parent.ChildNodes[i];
				}
			}

			return null;
		}
	}
}
