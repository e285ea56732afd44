using System;
using System.Xml;

using QUATETRA.FileIO;
using QUATETRA.Common;

namespace QUATETRA.Engine
{
    /// <summary>
    /// This object stores the EM objects.
    /// </summary>
    public class CExhaustManifold : CTestObject
    {
        #region Members
        /// <summary>
        /// stores the associated cylinder object
        /// </summary>
        private CCylinder m_associatedCylinder;
        #endregion

        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CExhaustManifold()
        {
            try
            {
                // Type and XmlName identify this object in the XML file, so they must match the
                // names the reading code expects.
                Type = TestObjectTypes.ExhaustManifold;
                XmlName = "ExhaustManifold";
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
        /// <param name="exhaustManifold">CExhaustManifold : The CExhaustManifold object to copy</param>
        public CExhaustManifold(CExhaustManifold exhaustManifold): base(exhaustManifold)
        {
            try
            {
                // These are set again after the base copy so that the copy always has the manifold
                // type and XML element name, whatever the base constructor assigned.
                Type = TestObjectTypes.ExhaustManifold;
                XmlName = "ExhaustManifold";
                m_associatedCylinder = exhaustManifold.m_associatedCylinder;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// get/sets for the associated cylinder
        /// </summary>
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
                // A failure in the base write is recorded, but this cylinder attribute is still
                // written.
                if (!base.WriteData(doc, node))
                {
                    bRtn = false;
                }

                if (AssociatedCylinder != null)
                {
                    // Only the cylinder number is written, e.g. a cylinder named "Cylinder3" is
                    // stored as "3"; ReadData rebuilds the name by putting "Cylinder" back in
                    // front. The Replace removes every "Cylinder" in the name, not just a leading
                    // one.
                    AddAttribute(doc, node, "AssociatedCylinder", AssociatedCylinder.Name.Replace("Cylinder",""));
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
                // A failure in the base read is recorded, but the cylinder is still read; the
                // method returns false if either step fails.
                if (!base.ReadData(node))
                {
                    bRtn = false;
                }

                // "-1" means the attribute is absent, and in that case AssociatedCylinder keeps
                // whatever value it already had.
                string sAssoc = GetAttribute(node, "AssociatedCylinder", "-1");
                if (sAssoc != "-1")
                {
                    // This creates a new CCylinder that carries only its Name. It is not a
                    // reference to any cylinder held elsewhere, so callers that need the real
                    // object have to look it up by this name.
                    AssociatedCylinder = new CCylinder();
                    AssociatedCylinder.Name = String.Format("{0}{1}","Cylinder", sAssoc);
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
        

        #endregion
    }
}
