/*
 * Holds the settings for a heat-release style calculation: fuel constants, valve timing angles,
 * fuel atom counts, masses of added gases, and eight averaged inputs held as CDzHrCommonProperty
 * objects. The parameterless constructor seeds the scalars from the constants. The copy
 * constructor, which Clone uses, copies every scalar and gives each property its own new object
 * through CopyProperty. WriteData writes the scalars as attributes of the node and then one child
 * element per property through CreateNode. ReadData reads them back in the same layout, with
 * ReadElement building a fresh property object for each child element it recognises. Every failure
 * is reported in a message box rather than thrown to the caller.
 */
using System;
using System.Xml;
using QUATETRA.FileIO;
using System.Windows.Forms;


namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CDzhrCommonAttributes.
	/// </summary>
	public class CDzHrCommonAttributes : CXmlSerialize, ICloneable
	{
        #region Constants

        /// <summary>
        /// These constants are used only by the parameterless constructor; the copy constructor and
        /// ReadData take their values from another object or from the XML.
        /// </summary>
        private const float m_fDefaultHeatCapacityOfFuel = 0.0f;
        /// <summary>
        /// The compiler folds this to 0.001.
        /// </summary>
        private const float m_fDefaultFuelMassFlowRate = 1.0f / 1000.0f;
        private const float m_fDefaultLowerHeatingValueOfFuel = 44000000.0f;
        /// <summary>
        /// The defaults put intake close at -150, exhaust open at 150 and exhaust close at 365, so
        /// exhaust open to exhaust close spans 215 on the same scale.
        /// </summary>
        private const float m_fDefaultIntakeValveClose = -150.0f;
        private const float m_fDefaultExhaustValveOpen = 150.0f;
        private const float m_fDefaultExhaustValveClose = 365.0f;
        /// <summary>
        /// Together with the 18 hydrogen atoms and 0 oxygen atoms below, the default fuel formula
        /// is C8H18.
        /// </summary>
        private const float m_fDefaultNumberOfCAtoms = 8.0f;
        private const float m_fDefaultNumberOfHAtoms = 18.0f;
        private const float m_fDefaultNumberOfOAtoms = 0.0f;
        /// <summary>
        /// All added-gas masses start at zero.
        /// </summary>
        private const float m_fDefaultMassOfAddedH2 = 0.0f;
        private const float m_fDefaultMassOfAddedCO = 0.0f;
        private const float m_fDefaultMassOfAddedCO2 = 0.0f;
        private const float m_fDefaultMassOfAddedN2 = 0.0f;
        private const float m_fDefaultMassOfAddedCH4 = 0.0f;

        #endregion // Constants
        #region Data

        /// <summary>
        /// The field initializers give every instance eight non-null property objects before any
        /// constructor body runs. The parameterless constructor keeps them, and ReadData replaces
        /// only those whose child element it finds. Each trailing comment gives the XML element
        /// name used by WriteData and ReadData.
        /// </summary>
        private CDzHrCommonProperty m_dzcpEGRRate				= new CDzHrCommonProperty();			// DZHR_EGRRateProperty
		private CDzHrCommonProperty m_dzcpIntakeRelativeHumidity= new CDzHrCommonProperty();			// DZHR_IntakeRelativeHumidity
		private CDzHrCommonProperty m_dzcpIntakePressure		= new CDzHrCommonProperty();			// DZHR_IntakePressureProperty
		private CDzHrCommonProperty m_dzcpIntakeTemperature		= new CDzHrCommonProperty();			// DZHR_IntakeTemperatureProperty
		private CDzHrCommonProperty m_dzcpIntakeFlowRate		= new CDzHrCommonProperty();			// DZHR_IntakeFlowRateProperty
		private CDzHrCommonProperty m_dzcpExhaustPressure		= new CDzHrCommonProperty();			// DZHR_ExhaustPressureProperty
		private CDzHrCommonProperty m_dzcpExhaustTemperature	= new CDzHrCommonProperty();			// DZHR_ExhaustTemperatureProperty
		private CDzHrCommonProperty m_dzcpAirFuelRatio			= new CDzHrCommonProperty();			// DZHR_AirFuelRatioProperty

		/// <summary>
		/// Each trailing comment gives the XML attribute name under which the value is written and
		/// read.
		/// </summary>
		private float				m_fHeatCapacityOfFuel;		// DZHR_HeatCapacityOfFuel
		private float				m_fFuelMassFlowRate;		// DZHR_FuelMassFlowRate
		private float				m_fLowerHeatingValueOfFuel;	// DZHR_LowerHeatingValueOfFuel
		private float				m_fIntakeValveClose;		// DZHR_IntakeValveClose
		private float				m_fExhaustValveOpen;		// DZHR_ExhaustValveOpen
		private float				m_fExhaustValveClose;		// DZHR_ExhaustValveClose
		private float				m_fNumberOfCAtoms;			// DZHR_NumberOfCAtoms
		private float				m_fNumberOfHAtoms;			// DZHR_NumberOfHAtoms
		private float				m_fNumberOfOAtoms;			// DZHR_NumberOfOAtoms
		private float				m_fMassOfAddedH2;			// DZHR_MassOfAddedH2
		private float				m_fMassOfAddedCO;			// DZHR_MassOfAddedCO
		/// <summary>
		/// This value is stored under the attribute name CombustionEfficiencyFixed, and WriteData
		/// and ReadData both use that name. Renaming it on one side only would stop saved files
		/// from loading this value.
		/// </summary>
		private float				m_fMassOfAddedCO2;			// CombustionEfficiencyFixed
		private float				m_fMassOfAddedN2;			// DZHR_MassOfAddedN2
		private float				m_fMassOfAddedCH4;			// DZHR_MassOfAddedCH4
		
		/// <summary>
		/// The property accessors store and return the object reference without checks or copies. A
		/// caller that gets a property and changes it changes this object, and a null set here
		/// stays null.
		/// </summary>
		public CDzHrCommonProperty	EGRRate
		{
			get		{	return m_dzcpEGRRate;		}
			set		{	m_dzcpEGRRate = value;		}
		}

		public CDzHrCommonProperty	IntakeRelativeHumidity
		{
			get		{	return m_dzcpIntakeRelativeHumidity;	}
			set		{	m_dzcpIntakeRelativeHumidity = value;	}
		}

		public CDzHrCommonProperty	IntakePressure
		{
			get		{	return m_dzcpIntakePressure;	}
			set		{	m_dzcpIntakePressure = value;	}
		}

		public CDzHrCommonProperty	IntakeTemperature
		{
			get		{	return m_dzcpIntakeTemperature;	}
			set		{	m_dzcpIntakeTemperature = value;}
		}

		public CDzHrCommonProperty	IntakeFlowRate
		{
			get		{	return m_dzcpIntakeFlowRate;	}
			set		{	m_dzcpIntakeFlowRate = value;	}
		}

		public CDzHrCommonProperty	ExhaustPressure
		{
			get		{	return m_dzcpExhaustPressure;	}
			set		{	m_dzcpExhaustPressure = value;	}
		}

		public CDzHrCommonProperty	ExhaustTemperature
		{
			get		{	return m_dzcpExhaustTemperature;}
			set		{	m_dzcpExhaustTemperature = value;}
		}

		public CDzHrCommonProperty	AirFuelRatio
		{
			get		{	return m_dzcpAirFuelRatio;		}
			set		{	m_dzcpAirFuelRatio = value;		}
		}

		/// <summary>
		/// The float accessors have no range checks, so any value, including NaN or a negative
		/// mass, is stored as given.
		/// </summary>
		public float				HeatCapacityOfFuel
		{
			get		{	return m_fHeatCapacityOfFuel;		}
			set		{	m_fHeatCapacityOfFuel = value;		}
		}

		public float				FuelMassFlowRate
		{
			get		{	return m_fFuelMassFlowRate;			}
			set		{	m_fFuelMassFlowRate = value;		}
		}

		public float				LowerHeatingValueOfFuel
		{
			get		{	return m_fLowerHeatingValueOfFuel;	}
			set		{	m_fLowerHeatingValueOfFuel = value;	}
		}

		public float				IntakeValveClose
		{
			get		{	return m_fIntakeValveClose;			}
			set		{	m_fIntakeValveClose = value;		}
		}

		public float				ExhaustValveOpen
		{
			get		{	return m_fExhaustValveOpen;			}
			set		{	m_fExhaustValveOpen = value;		}
		}

		public float				ExhaustValveClose
		{
			get		{	return m_fExhaustValveClose;		}
			set		{	m_fExhaustValveClose = value;		}
		}

		public float				NumberOfCAtoms
		{
			get		{	return m_fNumberOfCAtoms;			}
			set		{	m_fNumberOfCAtoms = value;			}
		}

		public float				NumberOfHAtoms
		{
			get		{	return m_fNumberOfHAtoms;			}
			set		{	m_fNumberOfHAtoms = value;			}
		}

		public float				NumberOfOAtoms
		{
			get		{	return m_fNumberOfOAtoms;			}
			set		{	m_fNumberOfOAtoms = value;			}
		}

		public float				MassOfAddedH2
		{
			get		{	return m_fMassOfAddedH2;			}
			set		{	m_fMassOfAddedH2 = value;			}
		}

		public float				MassOfAddedCO
		{
			get		{	return m_fMassOfAddedCO;			}
			set		{	m_fMassOfAddedCO = value;			}
		}

		public float				MassOfAddedCO2
		{
			get		{	return m_fMassOfAddedCO2;			}
			set		{	m_fMassOfAddedCO2 = value;			}
		}

		public float				MassOfAddedN2
		{
			get		{	return m_fMassOfAddedN2;			}
			set		{	m_fMassOfAddedN2 = value;			}
		}

		public float				MassOfAddedCH4
		{
			get		{	return m_fMassOfAddedCH4;			}
			set		{	m_fMassOfAddedCH4 = value;			}
		}

		#endregion	// Data

		#region		Construction

		/// <summary>
		/// Sets each scalar to its constant default and leaves the eight property objects from the
		/// field initializers unchanged.
		/// </summary>
		public CDzHrCommonAttributes()
		{
            try
            {
                HeatCapacityOfFuel = m_fDefaultHeatCapacityOfFuel;
                FuelMassFlowRate = m_fDefaultFuelMassFlowRate;
                LowerHeatingValueOfFuel = m_fDefaultLowerHeatingValueOfFuel;
                IntakeValveClose = m_fDefaultIntakeValveClose;
                ExhaustValveOpen = m_fDefaultExhaustValveOpen;
                ExhaustValveClose = m_fDefaultExhaustValveClose;
                NumberOfCAtoms = m_fDefaultNumberOfCAtoms;
                NumberOfHAtoms = m_fDefaultNumberOfHAtoms;
                NumberOfOAtoms = m_fDefaultNumberOfOAtoms;
                MassOfAddedH2 = m_fDefaultMassOfAddedH2;
                MassOfAddedCO = m_fDefaultMassOfAddedCO;
                MassOfAddedCO2 = m_fDefaultMassOfAddedCO2;
                MassOfAddedN2 = m_fDefaultMassOfAddedN2;
                MassOfAddedCH4 = m_fDefaultMassOfAddedCH4;
                // Both constructors set this same XmlName, so a default object and a copy get the
                // same name.
                XmlName = "DZHRCommonAttributes";
            }
            catch (Exception e)
            {
                // The exception is shown and not rethrown, so the caller gets an object with only
                // the steps done before the failure applied.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		/// <summary>
		/// Makes a deep copy. If attributes is null, its first read throws and the catch shows the
		/// message. The new object then keeps zero floats, the property objects from the field
		/// initializers, and no XmlName.
		/// </summary>
		public CDzHrCommonAttributes(CDzHrCommonAttributes attributes)
		{
            try
            {
                HeatCapacityOfFuel = attributes.HeatCapacityOfFuel;
                FuelMassFlowRate = attributes.FuelMassFlowRate;
                LowerHeatingValueOfFuel = attributes.LowerHeatingValueOfFuel;
                IntakeValveClose = attributes.IntakeValveClose;
                ExhaustValveOpen = attributes.ExhaustValveOpen;
                ExhaustValveClose = attributes.ExhaustValveClose;
                NumberOfCAtoms = attributes.NumberOfCAtoms;
                NumberOfHAtoms = attributes.NumberOfHAtoms;
                NumberOfOAtoms = attributes.NumberOfOAtoms;
                MassOfAddedH2 = attributes.MassOfAddedH2;
                MassOfAddedCO = attributes.MassOfAddedCO;
                MassOfAddedCO2 = attributes.MassOfAddedCO2;
                MassOfAddedN2 = attributes.MassOfAddedN2;
                MassOfAddedCH4 = attributes.MassOfAddedCH4;
                // Each property is copied into its own object, so the copy does not share property
                // objects with attributes.
                EGRRate = CopyProperty(attributes.EGRRate);
                // CopyProperty returns null for a null source, so a null property stays null in
                // the copy.
                IntakeRelativeHumidity = CopyProperty(attributes.IntakeRelativeHumidity);
                IntakePressure = CopyProperty(attributes.IntakePressure);
                IntakeTemperature = CopyProperty(attributes.IntakeTemperature);
                IntakeFlowRate = CopyProperty(attributes.IntakeFlowRate);
                ExhaustPressure = CopyProperty(attributes.ExhaustPressure);
                ExhaustTemperature = CopyProperty(attributes.ExhaustTemperature);
                AirFuelRatio = CopyProperty(attributes.AirFuelRatio);
                XmlName = "DZHRCommonAttributes";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion	// Construction

		#region ICloneable Members

		/// <summary>
		/// Relies on the copy constructor for the deep copy. Null is returned only when an
		/// exception escapes that constructor, so callers that cast the result should allow for
		/// null.
		/// </summary>
		public object Clone()
		{
            try
            {
                CDzHrCommonAttributes dzhrCommonAttributes = new CDzHrCommonAttributes(this);

                return dzhrCommonAttributes;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return null;
		}

		#endregion

		#region Overridable functions
		/// <summary>
		/// Override this method - write the node for this object, and write all attributes
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// The output is the fourteen scalar attributes on node, followed by eight child
			// elements in a fixed order. ReadData matches children by name, not by position.
			bool bReturn = true;

            try
            {
                AddAttribute(doc, node, "DZHR_HeatCapacityOfFuel", HeatCapacityOfFuel);
                AddAttribute(doc, node, "DZHR_FuelMassFlowRate", FuelMassFlowRate);
                AddAttribute(doc, node, "DZHR_LowerHeatingValueOfFuel", LowerHeatingValueOfFuel);
                AddAttribute(doc, node, "DZHR_IntakeValveClose", IntakeValveClose);
                AddAttribute(doc, node, "DZHR_ExhaustValveOpen", ExhaustValveOpen);
                AddAttribute(doc, node, "DZHR_ExhaustValveClose", ExhaustValveClose);
                AddAttribute(doc, node, "DZHR_NumberOfCAtoms", NumberOfCAtoms);
                AddAttribute(doc, node, "DZHR_NumberOfHAtoms", NumberOfHAtoms);
                AddAttribute(doc, node, "DZHR_NumberOfOAtoms", NumberOfOAtoms);
                AddAttribute(doc, node, "DZHR_MassOfAddedH2", MassOfAddedH2);
                AddAttribute(doc, node, "DZHR_MassOfAddedCO", MassOfAddedCO);
                // MassOfAddedCO2 is written under CombustionEfficiencyFixed, the same name
                // ReadData reads it from.
                AddAttribute(doc, node, "CombustionEfficiencyFixed", MassOfAddedCO2);
                AddAttribute(doc, node, "DZHR_MassOfAddedN2", MassOfAddedN2);
                AddAttribute(doc, node, "DZHR_MassOfAddedCH4", MassOfAddedCH4);
                // CreateNode returns a detached element; AppendChild adds it under node, and the
                // order of these calls is the order of the elements in the document.
                node.AppendChild(CreateNode(doc, "DZHR_EGRRateProperty", EGRRate));
                node.AppendChild(CreateNode(doc, "DZHR_IntakeRelativeHumidity", IntakeRelativeHumidity));
                node.AppendChild(CreateNode(doc, "DZHR_IntakePressureProperty", IntakePressure));
                node.AppendChild(CreateNode(doc, "DZHR_IntakeTemperatureProperty", IntakeTemperature));
                node.AppendChild(CreateNode(doc, "DZHR_IntakeFlowRateProperty", IntakeFlowRate));
                node.AppendChild(CreateNode(doc, "DZHR_ExhaustPressureProperty", ExhaustPressure));
                node.AppendChild(CreateNode(doc, "DZHR_ExhaustTemperatureProperty", ExhaustTemperature));
                node.AppendChild(CreateNode(doc, "DZHR_AirFuelRatioProperty", AirFuelRatio));
            }
            catch (Exception e)
            {
                // Attributes and children written before the failure stay on node, so a false
                // return can come with a partly filled node.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bReturn = false;
            }

            return bReturn;
		}

		/// <summary>
		/// Override this method - read the node for this object, and read all attributes
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bReturn = true;

            try
            {
                // A failure in the base read only sets the result to false; this class's
                // attributes and children are still read.
                if (!base.ReadData(node))
                {
                    bReturn = false;
                }
                // Each read passes the current value as GetAttribute's default argument. After the
                // parameterless constructor that value is the constant default, not a fixed
                // literal.
                HeatCapacityOfFuel = GetAttribute(node, "DZHR_HeatCapacityOfFuel", HeatCapacityOfFuel);
                FuelMassFlowRate = GetAttribute(node, "DZHR_FuelMassFlowRate", FuelMassFlowRate);
                LowerHeatingValueOfFuel = GetAttribute(node, "DZHR_LowerHeatingValueOfFuel", LowerHeatingValueOfFuel);
                IntakeValveClose = GetAttribute(node, "DZHR_IntakeValveClose", IntakeValveClose);
                ExhaustValveOpen = GetAttribute(node, "DZHR_ExhaustValveOpen", ExhaustValveOpen);
                ExhaustValveClose = GetAttribute(node, "DZHR_ExhaustValveClose", ExhaustValveClose);
                NumberOfCAtoms = GetAttribute(node, "DZHR_NumberOfCAtoms", NumberOfCAtoms);
                NumberOfHAtoms = GetAttribute(node, "DZHR_NumberOfHAtoms", NumberOfHAtoms);
                NumberOfOAtoms = GetAttribute(node, "DZHR_NumberOfOAtoms", NumberOfOAtoms);
                MassOfAddedH2 = GetAttribute(node, "DZHR_MassOfAddedH2", MassOfAddedH2);
                MassOfAddedCO = GetAttribute(node, "DZHR_MassOfAddedCO", MassOfAddedCO);
                MassOfAddedCO2 = GetAttribute(node, "CombustionEfficiencyFixed", MassOfAddedCO2);
                MassOfAddedN2 = GetAttribute(node, "DZHR_MassOfAddedN2", MassOfAddedN2);
                MassOfAddedCH4 = GetAttribute(node, "DZHR_MassOfAddedCH4", MassOfAddedCH4);
                // One local is reused for every child. ReadElement assigns a new object through
                // ref on each call, so the properties never end up sharing one object.
                CDzHrCommonProperty dzhrCommonProperty = new CDzHrCommonProperty();
                // Children are matched by element name. An unknown name falls to the default case
                // and is skipped. If a name appears twice, the later element wins because it is
                // assigned last.
                for (int i = 0; i < node.ChildNodes.Count; ++i)
                {
                    switch (node.ChildNodes[i].Name)
                    {
                        case "DZHR_EGRRateProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                EGRRate = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_IntakeRelativeHumidity":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                IntakeRelativeHumidity = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_IntakePressureProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                IntakePressure = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_IntakeTemperatureProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                IntakeTemperature = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_IntakeFlowRateProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                IntakeFlowRate = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_ExhaustPressureProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                ExhaustPressure = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_ExhaustTemperatureProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                ExhaustTemperature = dzhrCommonProperty;
                                break;
                            }
                        case "DZHR_AirFuelRatioProperty":
                            {
                                ReadElement(node.ChildNodes[i], ref dzhrCommonProperty);
                                AirFuelRatio = dzhrCommonProperty;
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                bReturn = false;
            }

            return bReturn;
		}

		#endregion // Overridable functions

		#region Support Functions

		/// <summary>
		/// Returns a separate property object holding the same values.
		/// </summary>
		private CDzHrCommonProperty	CopyProperty(CDzHrCommonProperty source)
		{
			// Returns null for a null source, so a null property on the source stays null instead
			// of throwing.
			if (source == null)
			{
				return null;
			}
			// Copies the six members one by one. A member added to CDzHrCommonProperty must also
			// be added here, in CreateNode and in ReadElement, or it will be lost on copy or save.
			CDzHrCommonProperty copy = new CDzHrCommonProperty();
			copy.UseReferenceValue = source.UseReferenceValue;
			copy.Signal = source.Signal;
			copy.Value = source.Value;
			copy.UseAngleRange = source.UseAngleRange;
			copy.RangeStart = source.RangeStart;
			copy.RangeEnd = source.RangeEnd;
			return copy;
		}

		/// <summary>
		/// The element is created before the try, so a failure in CreateElement reaches WriteData's
		/// catch. A null property throws on its first read inside the try, and an element with no
		/// attributes is returned.
		/// </summary>
		private XmlNode		CreateNode(XmlDocument doc, string strName, CDzHrCommonProperty dzhrCommonProperty)
		{
			XmlNode	xmlNode = doc.CreateElement(strName);

            try
            {
                // The two bool members are written as words: Type is Value when UseReferenceValue
                // is true and Signal otherwise, and AverageType is Range when UseAngleRange is
                // true and Cycle otherwise.
                AddAttribute(doc, xmlNode, "Type", (dzhrCommonProperty.UseReferenceValue ? "Value" : "Signal"));
                AddAttribute(doc, xmlNode, "Signal", dzhrCommonProperty.Signal);
                AddAttribute(doc, xmlNode, "Value", dzhrCommonProperty.Value);

                AddAttribute(doc, xmlNode, "AverageType", (dzhrCommonProperty.UseAngleRange ? "Range" : "Cycle"));
                AddAttribute(doc, xmlNode, "RangeStart", dzhrCommonProperty.RangeStart);
                AddAttribute(doc, xmlNode, "RangeEnd", dzhrCommonProperty.RangeEnd);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return xmlNode;
		}

		/// <summary>
		/// Builds the property from the element's attributes through the string setters
		/// (sUseReferenceValue, sValue, sUseAngleRange, sRangeStart, sRangeEnd), with Signal set
		/// directly.
		/// </summary>
		private void		ReadElement(XmlNode node, ref CDzHrCommonProperty dzhrCommonProperty)
		{
            try
            {
                // Replacing the caller's reference first means values from the previous child
                // never carry over into this one.
                dzhrCommonProperty = new CDzHrCommonProperty();
                dzhrCommonProperty.sUseReferenceValue = GetAttribute(node, "Type", "Value");
                dzhrCommonProperty.Signal = GetAttribute(node, "Signal", "");
                // The fallback strings are Type "Value", Signal "", Value "10", AverageType
                // "Range", and RangeStart and RangeEnd "0".
                dzhrCommonProperty.sValue = GetAttribute(node, "Value", "10");
                dzhrCommonProperty.sUseAngleRange = GetAttribute(node, "AverageType", "Range");
                dzhrCommonProperty.sRangeStart = GetAttribute(node, "RangeStart", "0");
                dzhrCommonProperty.sRangeEnd = GetAttribute(node, "RangeEnd", "0");
            }
            catch (Exception e)
            {
                // After the new object is assigned, a failure here leaves the caller holding it
                // partly filled, and ReadData still stores it.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion
	}
}
