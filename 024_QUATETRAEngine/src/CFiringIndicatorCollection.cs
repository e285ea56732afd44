using System;

using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// This object collects the FI objects
    /// </summary>
    public class CFiringIndicatorCollection : CTestObjectCollection
    {
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CFiringIndicatorCollection()
        {
            try
            {
                // The firing-indicator list is stored in XML under this element name.
                XmlName = "FiringIndicators";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="collection">CFiringIndicatorCollection : The CFiringIndicatorCollection object to copy</param>
        public CFiringIndicatorCollection(CFiringIndicatorCollection collection)
        {
            try
            {
                for (int ii = 0; ii < collection.Count; ii++)
                {
                    // Clone returns an object, so the cast is needed. Clones have no cylinder,
                    // because the copy constructor sets it to null.
                    Add((CFiringIndicator)collection[ii].Clone());
                }

                XmlName = "FiringIndicators";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion

        #region FI Methods

        /// <summary>
        /// Add a FI to the map
        /// </summary>
        /// <param name="fi">CFiringIndicator : The FI to add</param>
        public void Add(CFiringIndicator fi)
        {
            try
            {
                base.Add(fi);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Find the FI with the passed in name
        /// </summary>
        /// <param name="strName">string : The name to search for</param>
        /// <returns></returns>
        public new CFiringIndicator Find(string strName)
        {
            try
            {
                // The cast throws if the matched item is not a CFiringIndicator; in that case the
                // dialog is shown and null is returned.
                return (CFiringIndicator)base.Find(strName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Null means either no match or an error that has already been shown.
            return null;
        }

        /// <summary>
        /// Find the FI with the passed in alias
        /// </summary>
        /// <param name="strAlias">string : The alias to search for</param>
        /// <returns></returns>
        public new CFiringIndicator FindAlias(string strAlias)
        {
            try
            {
                return (CFiringIndicator)base.FindAlias(strAlias);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// [] : Retrieve FI at a particular index
        /// </summary>
        public new CFiringIndicator this[int index]
        {
            get
            {
                try
                {
                    // An index out of range shows the dialog and returns null instead of throwing.
                    return (CFiringIndicator)base[index];
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                       , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return null;
            }
        }
        #endregion

        #region Xml Overiddes

        /// <summary>
        /// read the object out of an xml node
        /// </summary>
        /// <param name="node">XmlNode : xml node to read the data from</param>
        /// <returns>bool : True if success</returns>
        protected override bool ReadData(System.Xml.XmlNode node)
        {
            try
            {
                // Children that fail to read, such as ones without a Name, are skipped.
                for (int ii = 0; ii < node.ChildNodes.Count; ii++)
                {
                    CFiringIndicator fi = new CFiringIndicator();
                    if (fi.Read(node.ChildNodes[ii]))
                    {
                        this.Add(fi);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }

        #endregion
    }
}
