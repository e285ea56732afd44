/*
 * Holds the settings of one fuel injector test object: flow rate, thresholds, distances, type, and
 * links to an associated cylinder and a needle-lift object. Construction sets defaults. The copy
 * constructor and Clone duplicate the settings but leave both links null, and Dispose drops the
 * links before the base disposes. WriteData and ReadData extend the base CTestObject XML with one
 * attribute per setting. ReadData also creates the associated cylinder from the injector's own
 * name, so that link is rebuilt on load rather than stored.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// No setter validates its value, so ranges and any relation between the two threshold pairs
    /// are left to callers.
    /// </summary>
    public class CInjector : CTestObject, System.ICloneable
    {
        float m_fMassFlowRate;
        bool m_bActiveHigh;
        float m_fHighToLowThreshold;
        float m_fLowToHighThreshold;
        float m_fDistanceToTransducer;
        float m_fNozzleLimitPressure;
        float m_fMaximumNeedleLift;
        InjectorTypes m_eInjectorType;
        /// <summary>
        /// This starts as true, and the default constructor also sets it to true.
        /// </summary>
        bool m_bThresholdInVolts = true;
        /// <summary>
        /// These use the same names and XML attribute names as on the ignition coil, and the
        /// constructor sets them to 0, 1, -1 and 0.
        /// </summary>
        float m_fActiveStartThreshold;
        float m_fActiveDetectionThreshold;
        float m_fInactiveDetectionThreshold;
        float m_fInactiveThreshold;
        /// <summary>
        /// Not written to XML. ReadData derives it from the injector's name, and new or copied
        /// injectors start with null.
        /// </summary>
        CCylinder m_associatedCylinder;
        /// <summary>
        /// No code in this class sets this to anything but null; construction, copying and Dispose
        /// all clear it, so callers must assign it.
        /// </summary>
        CNeedleLift m_needle;

        public CInjector()
        {
            // An exception is shown and swallowed, so the constructor still returns an object, and
            // settings after the failing step keep their type defaults.
            try
            {
                MassFlowRate = 1;
                ActiveHigh = true;
                HighToLowThreshold = 2;
                LowToHighThreshold = 3;
                DistanceToTransducer = 0.4f;
                NozzleLimitPressure = 100000;
                MaximumNeedleLift = 0.0005f;
                InjectorType = InjectorTypes.Unipolar;
                ActiveStartThreshold = 0;
                ActiveDetectionThreshold = 1;
                InactiveDetectionThreshold = -1;
                InactiveThreshold = 0;
                Type = TestObjectTypes.Injector;
                AssociatedCylinder = null;
                Needle = null;
                XmlName = "Injector";
                ThresholdInVolts = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// The copy carries the numeric settings and ThresholdInVolts, but the
        /// cylinder and needle links are cleared, not copied.
        /// </summary>
        public CInjector(CInjector injector) : base(injector)
        {
            try
            {
                // base(injector) has already copied the CTestObject part when these assignments
                // run.
                MassFlowRate = injector.MassFlowRate;
                ActiveHigh = injector.ActiveHigh;
                HighToLowThreshold = injector.HighToLowThreshold;
                LowToHighThreshold = injector.LowToHighThreshold;
                DistanceToTransducer = injector.DistanceToTransducer;
                NozzleLimitPressure = injector.NozzleLimitPressure;
                MaximumNeedleLift = injector.MaximumNeedleLift;
                InjectorType = injector.InjectorType;
                ActiveStartThreshold = injector.ActiveStartThreshold;
                ActiveDetectionThreshold = injector.ActiveDetectionThreshold;
                InactiveDetectionThreshold = injector.InactiveDetectionThreshold;
                InactiveThreshold = injector.InactiveThreshold;
                // Type and XmlName are fixed here rather than copied, so the clone serializes
                // under the Injector element name.
                Type = TestObjectTypes.Injector;
                AssociatedCylinder = null;
                Needle = null;
                XmlName = "Injector";
                ThresholdInVolts = injector.ThresholdInVolts;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Runs Dispose(false) on finalization. An exception opens a message box from the finalizer
        /// thread.
        /// </summary>
        ~CInjector()
        {
            try
            {
                Dispose(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

		// ICloneable
		public object Clone()
		{
			try
			{
				// Delegates to the copy constructor, so a clone has null cylinder and needle
				// links.
				return new CInjector(this);
			}
			catch (Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			// Reached only when an exception escapes the copy constructor, so callers can receive
			// null.
			return null;
		}

        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // Clean-up and the base Dispose run only while m_bDisposed is false.
                if (m_bDisposed == false)
                {
                    // Clean up managed objects
                    AssociatedCylinder = null;
                    // Both links are cleared before base.Dispose, and this class never disposes
                    // either object itself.
                    Needle = null;

                    base.Dispose(bDisposing);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public float MassFlowRate
        {
            get { return m_fMassFlowRate; }
            set { m_fMassFlowRate = value; }
        }

        public bool ActiveHigh
        {
            get { return m_bActiveHigh; }
            set { m_bActiveHigh = value; }
        }

        public float HighToLowThreshold
        {
            get { return m_fHighToLowThreshold; }
            set { m_fHighToLowThreshold = value; }
        }

        public float LowToHighThreshold
        {
            get { return m_fLowToHighThreshold; }
            set { m_fLowToHighThreshold = value; }
        }

        public float DistanceToTransducer
        {
            get { return m_fDistanceToTransducer; }
            set { m_fDistanceToTransducer = value; }
        }

        public float NozzleLimitPressure
        {
            get { return m_fNozzleLimitPressure; }
            set { m_fNozzleLimitPressure = value; }
        }
        
        public float MaximumNeedleLift
        {
            get { return m_fMaximumNeedleLift; }
            set { m_fMaximumNeedleLift = value; }
        }

        public InjectorTypes InjectorType
        {
            get { return m_eInjectorType; }
            set { m_eInjectorType = value; }
        }
        
        public float ActiveStartThreshold
        {
            get { return m_fActiveStartThreshold; }
            set { m_fActiveStartThreshold = value; }
        }

        public float ActiveDetectionThreshold
        {
            get { return m_fActiveDetectionThreshold; }
            set { m_fActiveDetectionThreshold = value; }
        }

        public float InactiveDetectionThreshold
        {
            get { return m_fInactiveDetectionThreshold; }
            set { m_fInactiveDetectionThreshold = value; }
        }
        
        public float InactiveThreshold
        {
            get { return m_fInactiveThreshold; }
            set { m_fInactiveThreshold = value; }
        }
        
        public bool ThresholdInVolts
        {
            get { return m_bThresholdInVolts; }
            set { m_bThresholdInVolts = value; }
        }

        public CCylinder AssociatedCylinder
        {
            get { return m_associatedCylinder; }
            set { m_associatedCylinder = value; }
        }
        
        public CNeedleLift Needle
        {
            get { return m_needle; }
            set { m_needle = value; }
        }

        /// <summary>
        /// UnipolarThresholdInVolts is written, so after a save and reload ThresholdInVolts
        /// keeps its value.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            // A base failure is recorded, but the injector's attributes are still added, and the
            // combined result is returned.
            bool bSuccess = true;

            try
            {
                if (base.WriteData(doc, node) == false)
                    bSuccess = false;

                AddAttribute(doc, node, "MassFlowRate", MassFlowRate);
                AddAttribute(doc, node, "LowToHighThreshold", LowToHighThreshold);
                AddAttribute(doc, node, "HighToLowThreshold", HighToLowThreshold);
                AddAttribute(doc, node, "ActiveHigh", ActiveHigh);
                AddAttribute(doc, node, "DistanceToTransducer", DistanceToTransducer);
                AddAttribute(doc, node, "NozzleLimitPressure", NozzleLimitPressure);
                AddAttribute(doc, node, "MaximumNeedleLift", MaximumNeedleLift);
                // Written by enum name. ReadData recognises only "Bipolar" and maps anything else
                // to Unipolar.
                AddAttribute(doc, node, "InjectorType", InjectorType.ToString());
                // These are the same Inductive-prefixed names the ignition coil writes.
                AddAttribute(doc, node, "InductiveActiveStartThreshold", ActiveStartThreshold);
                AddAttribute(doc, node, "InductiveActiveDetectionThreshold", ActiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveDetectionThreshold", InactiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveThreshold", InactiveThreshold);
                AddAttribute(doc, node, "UnipolarThresholdInVolts", ThresholdInVolts);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bSuccess = false;
            }

            return bSuccess;
        }

        protected override bool ReadData(XmlNode node)
        {
            // Reads the base data first, then each setting with a fallback default used when the
            // attribute is absent. Last, it rebuilds the cylinder link from the name.
            bool bSuccess = true;

            try
            {
                if (base.ReadData(node) == false)
                    bSuccess = false;

                MassFlowRate = GetAttribute(node, "MassFlowRate", 1f);
                LowToHighThreshold = GetAttribute(node, "LowToHighThreshold", 2f);
                HighToLowThreshold = GetAttribute(node, "HighToLowThreshold", 3f);
                ActiveHigh = GetAttribute(node, "ActiveHigh", false);
                DistanceToTransducer = GetAttribute(node, "DistanceToTransducer", 0.4f);
                NozzleLimitPressure = GetAttribute(node, "NozzleLimitPressure", 100000f);
                MaximumNeedleLift = GetAttribute(node, "MaximumNeedleLift", 0.0005f);
                // Only an exact "Bipolar" gives Bipolar, and a missing or unknown value gives
                // Unipolar.
                if (GetAttribute(node, "InjectorType", "") == InjectorTypes.Bipolar.ToString())
                    InjectorType = InjectorTypes.Bipolar;
                else
                    InjectorType = InjectorTypes.Unipolar;
                ActiveStartThreshold = GetAttribute(node, "InductiveActiveStartThreshold", 0f);
                ActiveDetectionThreshold = GetAttribute(node, "InductiveActiveDetectionThreshold", 1f);
                InactiveDetectionThreshold = GetAttribute(node, "InductiveInactiveDetectionThreshold", -1f);
                // Accepts two names. The Inductive-prefixed attribute wins; if it is absent, the
                // plain InactiveThreshold attribute is used, and then 0. For example, a node with
                // only InactiveThreshold="2" yields 2.
                InactiveThreshold = GetAttribute(node, "InductiveInactiveThreshold", GetAttribute(node, "InactiveThreshold", 0f));
                // A missing attribute gives true.
                ThresholdInVolts = GetAttribute(node, "UnipolarThresholdInVolts", true);

                // Setup the Cylinder associated with the Injector.
                // The name of the Cylinder will be CylinderX where X stands for the 
                // cylinder number associated for the X'th injector.
                // eg. Injector_1 has Cylinder_1
                string strName = Name;
                // Each read makes a new CCylinder carrying only a name and replaces any earlier
                // link. It is not looked up among existing cylinders.
                AssociatedCylinder = new CCylinder();
                // Every "Injector" in the name is replaced. A name without it gives a cylinder
                // with the injector's own name, and a null Name throws here, so the read reports
                // failure.
                AssociatedCylinder.Name = strName.Replace("Injector", "Cylinder");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Settings already read stay in place, and false is returned.
                bSuccess = false;
            }

            return bSuccess;
        }
    }
}
