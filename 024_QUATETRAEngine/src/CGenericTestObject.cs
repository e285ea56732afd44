/*
 * Represents a general-purpose test object with input channel settings: edge polarity, two
 * switching thresholds, an input type, four inductive thresholds, a volts flag and an optional
 * associated cylinder. The constructors set or copy these values together with the test-object
 * type and XML name, and Dispose clears the cylinder before handing off to the base. WriteData and
 * ReadData let the base class handle its part first, then store each setting as an attribute of
 * the same element. The cylinder is stored only as the number left after removing Cylinder from
 * its name, and on reading it is rebuilt as a new CCylinder that carries just that name.
 */
using System;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// The settings are plain fields behind properties with no range checks, so any float, bool or
    /// enum value is accepted.
    /// </summary>
    public class CGenericTestObject : CTestObject
    {
        #region Members
        
        //
        // Inductive channel settings
        //
        bool m_bActiveHigh;
        float m_fHighToLowThreshold;
        float m_fLowToHighThreshold;
        InputTypes m_eInputType;

        /// <summary>
        /// These four are written with an Inductive prefix on their attribute names, e.g.
        /// InductiveActiveStartThreshold.
        /// </summary>
        float m_fActiveStartThreshold;
        float m_fActiveDetectionThreshold;
        float m_fInactiveDetectionThreshold;
        float m_fInactiveThreshold;

        /// <summary>
        /// The field initializer sets true before the constructor body runs, and the default
        /// constructor sets it again.
        /// </summary>
        bool m_bThresholdInVolts = true;

        /// <summary>
        /// Set by callers or by ReadData, which always creates one. Dispose clears it.
        /// </summary>
        CCylinder m_associatedCylinder;

        #endregion
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CGenericTestObject()
        {
            try
            {
                // Starting values for a new object. ReadData supplies its own defaults for any
                // missing attributes.
                ActiveHigh = true;
                HighToLowThreshold = 2.0f;
                LowToHighThreshold = 3.0f;
                InputType = InputTypes.Unipolar;
                ActiveStartThreshold = 0.0f;
                ActiveDetectionThreshold = 1.0f;
                InactiveDetectionThreshold = -1.0f;
                InactiveThreshold = 0.0f;
                ThresholdInVolts = true;
                AssociatedCylinder = null;

                Type = TestObjectTypes.Generic;
                XmlName = "Generic";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="testObject">CGenericTestObject : The CGenericTestObject object to copy</param>
        public CGenericTestObject(CGenericTestObject testObject) : base(testObject)
        {
            try
            {
                // Every setting is copied. AssociatedCylinder is assigned from the source as is
                // and is not rebuilt.
                ActiveHigh = testObject.ActiveHigh;
                HighToLowThreshold = testObject.HighToLowThreshold;
                LowToHighThreshold = testObject.LowToHighThreshold;
                InputType = testObject.InputType;
                ActiveStartThreshold = testObject.ActiveStartThreshold;
                ActiveDetectionThreshold = testObject.ActiveDetectionThreshold;
                InactiveDetectionThreshold = testObject.InactiveDetectionThreshold;
                InactiveThreshold = testObject.InactiveThreshold;
                ThresholdInVolts = testObject.ThresholdInVolts;
                AssociatedCylinder = testObject.AssociatedCylinder;

                // Set again so that the copy's type and element name belong to this class,
                // whatever the base copy constructor assigned.
                Type = TestObjectTypes.Generic;
                XmlName = "Generic";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CGenericTestObject()
        {
            try
            {
                // Passing false marks this call as coming from the finalizer.
                Dispose(false);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Overridden functions

        /// <summary>
        /// Frees all the objects owned by this object and invokes the base object's dispose method
        /// </summary>
        /// <param name="bDisposing"></param>
        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // When the disposed flag is already set, the body is skipped.
                if (!m_bDisposed)
                {
                    // Cleared before base.Dispose runs. The cylinder is only dropped as a
                    // reference and is not disposed.
                    AssociatedCylinder = null;
                    base.Dispose(bDisposing);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Properties

        public bool ActiveHigh
        {
            get
            {
                return m_bActiveHigh;
            }
            set
            {
                m_bActiveHigh = value;
            }
        }

        public float HighToLowThreshold
        {
            get
            {
                return m_fHighToLowThreshold;
            }
            set
            {
                m_fHighToLowThreshold = value;
            }
        }

        public float LowToHighThreshold
        {
            get
            {
                return m_fLowToHighThreshold;
            }
            set
            {
                m_fLowToHighThreshold = value;
            }
        }
        
        public InputTypes InputType
        {
            get
            {
                return m_eInputType;
            }
            set
            {
                m_eInputType = value;
            }
        }

        public float ActiveStartThreshold
        {
            get
            {
                return m_fActiveStartThreshold;
            }
            set
            {
                m_fActiveStartThreshold = value;
            }
        }

        public float ActiveDetectionThreshold
        {
            get
            {
                return m_fActiveDetectionThreshold;
            }
            set
            {
                m_fActiveDetectionThreshold = value;
            }
        }

        public float InactiveDetectionThreshold
        {
            get
            {
                return m_fInactiveDetectionThreshold;
            }
            set
            {
                m_fInactiveDetectionThreshold = value;
            }
        }

        public float InactiveThreshold
        {
            get
            {
                return m_fInactiveThreshold;
            }
            set
            {
                m_fInactiveThreshold = value;
            }
        }

        public bool ThresholdInVolts
        {
            get
            {
                return m_bThresholdInVolts;
            }
            set
            {
                m_bThresholdInVolts = value;
            }
        }

        public CCylinder AssociatedCylinder
        {
            get
            {
                return m_associatedCylinder;
            }
            set
            {
                m_associatedCylinder = value;
            }
        }
        #endregion
        #region Xml Functions

        /// <summary>
        /// Write the object to an xml doc
        /// </summary>
        /// <param name="doc">XmlDocument : Current xml document object</param>
        /// <param name="node">XmlNode : Node to write data into</param>
        /// <returns>bool : True if success</returns>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bRtn = true;
            try
            {
                // The base writes its part first. A false result from it is remembered, but the
                // settings below are still written.
                if (!base.WriteData(doc, node))
                {
                    bRtn = false;
                }

                AddAttribute(doc, node, "LowToHighThreshold", LowToHighThreshold);
                AddAttribute(doc, node, "HighToLowThreshold", HighToLowThreshold);
                AddAttribute(doc, node, "ActiveHigh", ActiveHigh);
                AddAttribute(doc, node, "InputType", InputType.ToString());

                // The inductive thresholds use attribute names prefixed with Inductive, and
                // ReadData must match them exactly.
                AddAttribute(doc, node, "InductiveActiveStartThreshold", ActiveStartThreshold);
                AddAttribute(doc, node, "InductiveActiveDetectionThreshold", ActiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveDetectionThreshold", InactiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveThreshold", InactiveThreshold);
                AddAttribute(doc, node, "UnipolarThresholdInVolts", ThresholdInVolts);

                // No AssociatedCylinder attribute is written without a cylinder; ReadData then
                // falls back to cylinder 1.
                if (AssociatedCylinder != null)
                {
                    // Only the number is stored, so a cylinder named Cylinder3 is written as 3.
                    // Every occurrence of Cylinder in the name is removed, not just a leading one.
                    AddAttribute(doc, node, "AssociatedCylinder", AssociatedCylinder.Name.Replace("Cylinder", ""));
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                bRtn = false;
            }
            return bRtn;
        }

        /// <summary>
        /// read the object out of an xml node
        /// </summary>
        /// <param name="node">XmlNode : xml node to read the data from</param>
        /// <returns>bool : True if success</returns>
        protected override bool ReadData(XmlNode node)
        {
            bool bRtn = true;
            try
            {
                // As in WriteData, a base failure gives false, but the rest is still read.
                if (!base.ReadData(node))
                {
                    bRtn = false;
                }

                LowToHighThreshold = GetAttribute(node, "LowToHighThreshold", 2.0f);
                HighToLowThreshold = GetAttribute(node, "HighToLowThreshold", 3.0f);
                ActiveHigh = GetAttribute(node, "ActiveHigh", false);

                // Only the exact text Bipolar gives Bipolar. A missing attribute or any other text
                // gives Unipolar.
                if (GetAttribute(node, "InputType", "") == InputTypes.Bipolar.ToString())
                {
                    InputType = InputTypes.Bipolar;
                }
                else
                {
                    InputType = InputTypes.Unipolar;
                }

                ActiveStartThreshold = GetAttribute(node, "InductiveActiveStartThreshold", 0.0f);
                ActiveDetectionThreshold = GetAttribute(node, "InductiveActiveDetectionThreshold", 1.0f);
                InactiveDetectionThreshold = GetAttribute(node, "InductiveInactiveDetectionThreshold", -1.0f);
                // Looks for InductiveInactiveThreshold first. If it is missing, the plain
                // InactiveThreshold attribute is used, and if that is also missing, 0.0.
                InactiveThreshold = GetAttribute(node, "InductiveInactiveThreshold", GetAttribute(node, "InactiveThreshold", 0.0f));
                ThresholdInVolts = GetAttribute(node, "UnipolarThresholdInVolts", true);

                // Defaults to 1 when the attribute is absent, so after ReadData the object always
                // has a cylinder. For example, AssociatedCylinder="3" gives a new CCylinder named
                // Cylinder3.
                int iAssociatedCylinder = GetAttribute(node, "AssociatedCylinder", 1);
                // Only Name is set on this cylinder; everything else keeps whatever a new
                // CCylinder starts with.
                AssociatedCylinder = new CCylinder();
                AssociatedCylinder.Name = "Cylinder" + iAssociatedCylinder;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Settings read before the exception keep their new values.
                bRtn = false;
            }
            return bRtn;
        }
        #endregion
    }
}
