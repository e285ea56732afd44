/*
 * Holds the settings of one ignition coil test object and moves them to and from XML attributes.
 * The constructor sets defaults, and the copy constructor and Clone duplicate the edge, transition
 * and threshold settings. The WriteData and ReadData overrides first delegate to the base
 * CTestObject and then add or read the coil's own attributes. Associated cylinders are stored as a
 * comma list of cylinder numbers and are rebuilt on read as new CCylinder objects that carry only
 * a name. Each method catches its exceptions, shows them in a message box and carries on.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// No setter checks its value, so thresholds and transitions can hold any float, including
    /// values in any order relative to one another.
    /// </summary>
    public class CIgnitionCoil : CTestObject, System.ICloneable
    {
        IgnitionCoilFiringEdges m_firingEdge;
        float m_fLowToHighTransition;
        float m_fHighToLowTransition;
        /// <summary>
        /// This is the only reference-type setting. Only the cylinder names reach the XML, so after
        /// a save and load the coil holds fresh CCylinder objects, not links to other objects.
        /// </summary>
        CCylinderCollection m_associatedCylinders;
        IgnitionCoilTypes m_eIgnitionCoilType;
        /// <summary>
        /// The four Active/Inactive thresholds default to 0, 1, -1 and 0, both here and in
        /// ReadData's fallbacks, and are saved under Inductive-prefixed attribute names.
        /// </summary>
        float m_fActiveStartThreshold;
        float m_fActiveDetectionThreshold;
        float m_fInactiveDetectionThreshold;
        float m_fInactiveThreshold;

        public CIgnitionCoil()
        {
            // An exception is shown and swallowed, so construction still returns an object, and
            // any fields after the failing step keep their type defaults.
            try
            {
                FiringEdge = IgnitionCoilFiringEdges.Negative;
                LowToHighTransition = 1.5f;
                HighToLowTransition = 1.5f;
                IgnitionCoilType = IgnitionCoilTypes.Unipolar;
                ActiveStartThreshold = 0;
                ActiveDetectionThreshold = 1;
                InactiveDetectionThreshold = -1;
                InactiveThreshold = 0;
                Type = TestObjectTypes.IgnitionCoil;
                // Each coil gets its own empty collection. ReadData appends to it, so it has to
                // exist before a read.
                AssociatedCylinders = new CCylinderCollection();
                XmlName = "IgnitionCoil";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// base(coil) copies the CTestObject part before this body runs. The copy takes the
        /// source's settings but starts with an empty AssociatedCylinders, not the source's
        /// cylinders.
        /// </summary>
        public CIgnitionCoil(CIgnitionCoil coil) : base(coil)
        {
            try
            {
                FiringEdge = coil.FiringEdge;
                LowToHighTransition = coil.LowToHighTransition;
                HighToLowTransition = coil.HighToLowTransition;
                IgnitionCoilType = coil.IgnitionCoilType;
                ActiveStartThreshold = coil.ActiveStartThreshold;
                ActiveDetectionThreshold = coil.ActiveDetectionThreshold;
                InactiveDetectionThreshold = coil.InactiveDetectionThreshold;
                InactiveThreshold = coil.InactiveThreshold;
                // Type and XmlName are set again rather than taken from the source, so the copy
                // serializes under the IgnitionCoil element name.
                Type = TestObjectTypes.IgnitionCoil;
                AssociatedCylinders = new CCylinderCollection();
                XmlName = "IgnitionCoil";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Runs Dispose(false) when the object is finalized. An exception here opens a message box
        /// from the finalizer thread.
        /// </summary>
        ~CIgnitionCoil()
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
				// Delegates to the copy constructor, so a clone also starts with no associated
				// cylinders.
				return new CIgnitionCoil(this);
			}
			catch (Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			// Reached only when an exception escapes the copy constructor, so callers can receive
			// null from Clone.
			return null;
		}

        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // The clean-up and the base Dispose run only while m_bDisposed is false.
                if (m_bDisposed == false)
                {
                    // Clean up managed objects
                    AssociatedCylinders = null;

                    // The coil's own reference is dropped before the base class disposes its part.
                    base.Dispose(bDisposing);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public IgnitionCoilFiringEdges FiringEdge
        {
            get { return m_firingEdge; }
            set { m_firingEdge = value; }
        }

        public float LowToHighTransition
        {
            get { return m_fLowToHighTransition; }
            set { m_fLowToHighTransition = value; }
        }

        public float HighToLowTransition
        {
            get { return m_fHighToLowTransition; }
            set { m_fHighToLowTransition = value; }
        }
        
        public IgnitionCoilTypes IgnitionCoilType
        {
            get { return m_eIgnitionCoilType; }
            set { m_eIgnitionCoilType = value; }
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

        public CCylinderCollection AssociatedCylinders
        {
            get { return m_associatedCylinders; }
            set { m_associatedCylinders = value; }
        }

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            // A base failure is remembered, but the coil's attributes are still added, and the
            // combined result is returned.
            bool bSuccess = true;

            try
            {
                if (base.WriteData(doc, node) == false)
                    bSuccess = false;

                // Enums are written by name, for example "Negative". ReadData compares against the
                // same ToString text.
                AddAttribute(doc, node, "FiringEdge", this.FiringEdge.ToString());
                AddAttribute(doc, node, "LowToHighTransition", this.LowToHighTransition);
                AddAttribute(doc, node, "HighToLowTransition", this.HighToLowTransition);
                AddAttribute(doc, node, "IgnitionType", this.IgnitionCoilType.ToString());
                // ReadData reads these same Inductive-prefixed names, so renaming one side stops
                // the saved values from loading.
                AddAttribute(doc, node, "InductiveActiveStartThreshold", this.ActiveStartThreshold);
                AddAttribute(doc, node, "InductiveActiveDetectionThreshold", this.ActiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveDetectionThreshold", this.InactiveDetectionThreshold);
                AddAttribute(doc, node, "InductiveInactiveThreshold", this.InactiveThreshold);
                
                // Setup the Cylinders associated with the Ignition Coil.
                string strCylinders = "";
                // Builds a list of cylinder numbers separated by ", ". For example, Cylinder1 and
                // Cylinder3 become "1, 3". Every "Cylinder" in a name is removed, and an empty
                // collection writes an empty attribute.
                for (int i = 0; i < AssociatedCylinders.Count; i++)
                {
                    strCylinders += AssociatedCylinders[i].Name.Replace("Cylinder", "");
                    // The separator is skipped after the last entry, so the string never ends in a
                    // comma.
                    if (i < AssociatedCylinders.Count - 1)
                        strCylinders += ", ";
                }
                AddAttribute(doc, node, "AssociatedCylinders", strCylinders);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Attributes already added to the node stay there, and the method reports failure.
                bSuccess = false;
            }

            return bSuccess;
        }

        protected override bool ReadData(XmlNode node)
        {
            // Reads the base data first, then each coil attribute with a fallback default, then
            // the cylinder list. A base failure is recorded, but reading continues.
            bool bSuccess = true;

            try
            {
                if (base.ReadData(node) == false)
                    bSuccess = false;

                // Only the exact text "Negative" gives a negative edge. Any other value, including
                // a missing attribute read as "", gives Positive.
                if (GetAttribute(node, "FiringEdge", "") == IgnitionCoilFiringEdges.Negative.ToString())
                    FiringEdge = IgnitionCoilFiringEdges.Negative;
                else
                    FiringEdge = IgnitionCoilFiringEdges.Positive;
                LowToHighTransition = GetAttribute(node, "LowToHighTransition", 1.5f);
                HighToLowTransition = GetAttribute(node, "HighToLowTransition", 1.5f);
                // Only the exact text "Bipolar" selects bipolar. Everything else, including a
                // missing attribute, gives unipolar.
                if (GetAttribute(node, "IgnitionType", "") == IgnitionCoilTypes.Bipolar.ToString())
                    IgnitionCoilType = IgnitionCoilTypes.Bipolar;
                else
                    IgnitionCoilType = IgnitionCoilTypes.Unipolar;
                ActiveStartThreshold = GetAttribute(node, "InductiveActiveStartThreshold", 0f);
                ActiveDetectionThreshold = GetAttribute(node, "InductiveActiveDetectionThreshold", 1f);
                InactiveDetectionThreshold = GetAttribute(node, "InductiveInactiveDetectionThreshold", -1f);
                InactiveThreshold = GetAttribute(node, "InductiveInactiveThreshold", 0f);

                // Setup the Cylinders associated with the Ignition Coil.
                string strCylinders = GetAttribute(node, "AssociatedCylinders", "");
                // Takes one comma-separated number per pass. For "1, 3", the first pass takes "1"
                // and leaves " 3". The second pass trims and parses "3" and leaves the loop by
                // break.
                while (strCylinders != "")
                {
                    if (strCylinders.IndexOf(',') >= 0)
                    {
                        string strParsedStr = strCylinders.Substring(0, strCylinders.IndexOf(','));
                        strCylinders = strCylinders.Substring(strCylinders.IndexOf(',') + 1);
                        // A piece that is not an integer, such as the empty piece in "1,,3", makes
                        // int.Parse throw. The catch then reports failure, and the cylinders
                        // already added are kept.
                        int iCylNumber = int.Parse(strParsedStr.Trim());
                        CCylinder cylinder = new CCylinder();
                        // The parsed integer rebuilds the name, so " 03" becomes Cylinder3. The
                        // cylinder is a new object with only its name set.
                        cylinder.Name = "Cylinder" + iCylNumber;
                        AssociatedCylinders.Add(cylinder);
                    }
                    else
                    {
                        // This is the last piece, with no comma. A trailing comma instead leaves
                        // an empty remainder, and the while test ends the loop.
                        int iCylNumber = int.Parse(strCylinders.Trim());
                        CCylinder cylinder = new CCylinder();
                        cylinder.Name = "Cylinder" + iCylNumber;
                        AssociatedCylinders.Add(cylinder);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bSuccess = false;
            }

            return bSuccess;
        }
    }
}
