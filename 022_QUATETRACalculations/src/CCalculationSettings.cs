/*
 * Holds the settings of one calculation: its type, group, unit type, a filter flag and one flag
 * per signal family. Each family flag says whether the calculation may be applied to signals of
 * that family. CCalculations.IsValid reads these flags by matching the start of a signal name, so
 * a name starting with Cylinder consults EnableCylinder. The default constructor turns off every
 * family flag and turns on only the filter flag. The copy constructor copies each value from
 * another instance, and the class otherwise just stores values through plain properties.
 */
using System;

using QUATETRA.FileIO;

namespace QUATETRA.Calculations
{
    /// <summary>
    /// Stores the parameters that are associated with a specific calculation.
    /// </summary>
    public class CCalculationSettings : CXmlSerialize
    {
        #region Data Members

        /// <summary>
        /// Starts as CalculationTypes.Parameter. The same enum's names fill the list built by
        /// CCalculations.GetCalculationTypes.
        /// </summary>
        private CalculationTypes m_type;
        private string m_strGroup;

        /// <summary>
        /// Every family flag starts false, so a new instance is valid for no signal until one of
        /// them is set.
        /// </summary>
        private bool m_bEnableCrankshaft;
        private bool m_bEnableCylinder;
        private bool m_bEnableEncoder;
        private bool m_bEnableEngine;
        private bool m_bEnableFiringIndicator;
        private bool m_bEnableIntakeManifold;
        private bool m_bEnableExhaustManifold;
        private bool m_bEnableGenericTestObject;
        private bool m_bEnableIgnition;
        private bool m_bEnableInjection;
        private bool m_bEnableKnockSensor;
        private bool m_bEnableNeedleLift;
        private bool m_bEnableSlowAnalog;
        private string m_strUnitType;
        private bool m_bEnableFilter;

        #endregion

        #region Constructors

        // Default constructor
        public CCalculationSettings()
        {
            Type = CalculationTypes.Parameter;
            Group = "";
            EnableCrankshaft = false;
            EnableCylinder = false;
            EnableEncoder = false;
            EnableEngine = false;
            EnableFiringIndicator = false;
            EnableIntakeManifold = false;
            EnableExhaustManifold = false;
            EnableGenericTestObject = false;
            EnableIgnition = false;
            EnableInjection = false;
            EnableKnockSensor = false;
            EnableNeedleLift = false;
            EnableSlowAnalog = false;
            UnitType = "";
            EnableFilter = true;
        }

        // Copy Constructor
        public CCalculationSettings(CCalculationSettings calculationSettings)
        {
            // Values are copied one by one, including the two strings. A null argument throws on
            // this first line, before any field is set.
            Type = calculationSettings.Type;
            Group = calculationSettings.Group;
            EnableCrankshaft = calculationSettings.EnableCrankshaft;
            EnableCylinder = calculationSettings.EnableCylinder;
            EnableEncoder = calculationSettings.EnableEncoder;
            EnableEngine = calculationSettings.EnableEngine;
            EnableFiringIndicator = calculationSettings.EnableFiringIndicator;
            EnableIntakeManifold = calculationSettings.EnableIntakeManifold;
            EnableExhaustManifold = calculationSettings.EnableExhaustManifold;
            EnableGenericTestObject = calculationSettings.EnableGenericTestObject;
            EnableIgnition = calculationSettings.EnableIgnition;
            EnableInjection = calculationSettings.EnableInjection;
            EnableKnockSensor = calculationSettings.EnableKnockSensor;
            EnableNeedleLift = calculationSettings.EnableNeedleLift;
            EnableSlowAnalog = calculationSettings.EnableSlowAnalog;
            UnitType = calculationSettings.UnitType;
            EnableFilter = calculationSettings.EnableFilter;
        }

        #endregion

        #region Properties

        public CalculationTypes Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string Group
        {
            get { return m_strGroup; }
            set { m_strGroup = value; }
        }

        public bool EnableCrankshaft
        {
            get { return m_bEnableCrankshaft; }
            set { m_bEnableCrankshaft = value; }
        }

        public bool EnableCylinder
        {
            get { return m_bEnableCylinder; }
            set { m_bEnableCylinder = value; }
        }

        public bool EnableEncoder
        {
            get { return m_bEnableEncoder; }
            set { m_bEnableEncoder = value; }
        }

        /// <summary>
        /// Gates signals whose names start with EA. The only engine signal is named exactly EA,
        /// with no number.
        /// </summary>
        public bool EnableEngine
        {
            get { return m_bEnableEngine; }
            set { m_bEnableEngine = value; }
        }

        public bool EnableFiringIndicator
        {
            get { return m_bEnableFiringIndicator; }
            set { m_bEnableFiringIndicator = value; }
        }

        public bool EnableIntakeManifold
        {
            get { return m_bEnableIntakeManifold; }
            set { m_bEnableIntakeManifold = value; }
        }

        /// <summary>
        /// Gates KnockSensor1 to KnockSensor16.
        /// </summary>
        public bool EnableKnockSensor
        {
            get { return m_bEnableKnockSensor; }
            set { m_bEnableKnockSensor = value; }

        }

        /// <summary>
        /// Gates ExhaustManifold1 to ExhaustManifold8. IsValid tests this prefix after EA, and the
        /// two do not clash because matching is case-sensitive and Ex differs from EA.
        /// </summary>
        public bool EnableExhaustManifold
        {
            get { return m_bEnableExhaustManifold; }
            set { m_bEnableExhaustManifold = value; }
        }

        /// <summary>
        /// Gates Generic1 to Generic32.
        /// </summary>
        public bool EnableGenericTestObject
        {
            get { return m_bEnableGenericTestObject; }
            set { m_bEnableGenericTestObject = value; }
        }

        /// <summary>
        /// Gates signals whose names start with IgnitionCoil.
        /// </summary>
        public bool EnableIgnition
        {
            get { return m_bEnableIgnition; }
            set { m_bEnableIgnition = value; }
        }

        /// <summary>
        /// Gates signals whose names start with Injector.
        /// </summary>
        public bool EnableInjection
        {
            get { return m_bEnableInjection; }
            set { m_bEnableInjection = value; }
        }

        /// <summary>
        /// Gates signals whose names start with Needle.
        /// </summary>
        public bool EnableNeedleLift
        {
            get { return m_bEnableNeedleLift; }
            set { m_bEnableNeedleLift = value; }
        }

        /// <summary>
        /// Gates SlowInput1 to SlowInput8.
        /// </summary>
        public bool EnableSlowAnalog
        {
            get { return m_bEnableSlowAnalog; }
            set { m_bEnableSlowAnalog = value; }
        }

        public string UnitType
        {
            get { return m_strUnitType; }
            set { m_strUnitType = value; }
        }

        public bool EnableFilter
        {
            get { return m_bEnableFilter; }
            set { m_bEnableFilter = value; }
        }

        #endregion
    }
}
