/*
 * Intake manifold test object whose only own data is a link to one associated cylinder. WriteData
 * stores that cylinder's number as an attribute when the link is set. ReadData recreates a
 * cylinder named from the stored number, so the link survives a save and load by name only, as a
 * new CCylinder object.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    public class CIntakeManifold : CTestObject
    {
        /// <summary>
        /// Null until assigned or read, and it stays null when the attribute is absent.
        /// </summary>
        CCylinder m_associatedCylinder;

        public CIntakeManifold()
        {
            try
            {
                // The associated cylinder is left null here.
                Type = TestObjectTypes.IntakeManifold; 
                XmlName = "IntakeManifold";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// The copy takes the source's associated cylinder.
        /// </summary>
        public CIntakeManifold(CIntakeManifold intakeManifold) : base(intakeManifold)
        {
            try
            {
                Type = TestObjectTypes.IntakeManifold;
                XmlName = "IntakeManifold";
                // The same CCylinder object is shared, not copied, so a change made through either
                // manifold's link is seen by both.
                m_associatedCylinder = intakeManifold.m_associatedCylinder;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public CCylinder AssociatedCylinder
        {
            get { return m_associatedCylinder; }
            set { m_associatedCylinder = value; }
        }

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bSuccess = true;

            try
            {
                if (base.WriteData(doc, node) == false)
                    bSuccess = false;

                // Without a linked cylinder no attribute is written, and ReadData then leaves the
                // link null. Cylinder4 is written as "4", since every "Cylinder" is removed.
                if (AssociatedCylinder != null)
                    AddAttribute(doc, node, "AssociatedCylinder", AssociatedCylinder.Name.Replace("Cylinder", ""));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bSuccess = false;
            }

            return bSuccess;
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bSuccess = true;
            try
            {
                if (base.ReadData(node) == false)
                    bSuccess = false;

                // Setup the Cylinder associated with this Manifold.
                // The name of the Cylinder will be CylinderX where X is the 
                // cylinder number stored in the AssociatedCylinder attribute.
                string strCylNumber = GetAttribute(node, "AssociatedCylinder", "-1");
                // "-1" is the fallback for a missing attribute, so a stored "-1" also means no
                // cylinder. Any other text is used as is, without parsing: "4" gives Cylinder4,
                // and " 4" gives "Cylinder 4".
                if (strCylNumber != "-1")
                {
                    AssociatedCylinder = new CCylinder();
                    AssociatedCylinder.Name = string.Format("{0}{1}", "Cylinder", strCylNumber);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // The base data read so far is kept, and failure is reported.
                bSuccess = false;
            }

            return bSuccess;
        }
    }
}
