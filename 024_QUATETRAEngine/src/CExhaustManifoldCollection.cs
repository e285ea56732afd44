/*
 * Holds exhaust manifold test objects and gives typed access to them. Add, Find, FindAlias and the
 * indexer pass through to the base collection and cast the result to CExhaustManifold. The copy
 * constructor fills the new list with copies of each item. ReadData rebuilds items from the child
 * nodes of an XML element and gives each one an alias derived from its name. Each method catches
 * its own exceptions and shows them in an error dialog, returning null or false where it has a
 * result.
 */
using System;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// This object collects the EM objects
    /// </summary>
    public class CExhaustManifoldCollection : CTestObjectCollection
    {
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CExhaustManifoldCollection()
        {

            try
            {
                // Sets the element name used when this collection is serialized; the copy
                // constructor sets the same value.
                XmlName = "ExhaustManifolds";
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
        /// <param name="collection">CExhaustManifoldCollection : The CExhaustManifoldCollection object to copy</param>
        public CExhaustManifoldCollection(CExhaustManifoldCollection collection)
        {
            try
            {
                // Each item is copied with the CExhaustManifold copy constructor, which also
                // carries over the source's associated cylinder. If an exception occurs part way
                // through, the items already added stay and the rest are dropped.
                for (int ii = 0; ii < collection.Count; ii++)
                {
                    Add(new CExhaustManifold(collection[ii]));
                }

                XmlName = "ExhaustManifolds";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Manifold Methods

        /// <summary>
        /// Add a manifold to the collection
        /// </summary>
        /// <param name="manifold">CExhaustManifold : The manifold to add</param>
        public void Add(CExhaustManifold manifold)
        {
            try
            {
                base.Add(manifold);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Find the manifold with the passed in name
        /// </summary>
        /// <param name="strName">string : The name to search for</param>
        /// <returns></returns>
        public new CExhaustManifold Find(string strName)
        {
            try
            {
                // A null from the base search passes through the cast as null. An item of another
                // type makes the cast throw, which ends in the dialog and a null return.
                return (CExhaustManifold)base.Find(strName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// Find the manifold with the passed in alias
        /// </summary>
        /// <param name="strAlias">string : The alias to search for</param>
        /// <returns></returns>
        public new CExhaustManifold FindAlias(string strAlias)
        {
            try
            {
                // Aliases are set by ReadData, so a manifold named ExhaustManifold2 is found here
                // as exhMAP2.
                return (CExhaustManifold)base.FindAlias(strAlias);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        #endregion

        #region Properties
        /// <summary>
        /// [] : Retrieve manifold at a particular index
        /// </summary>
        public new CExhaustManifold this[int index]
        {
            get
            {
                try
                {
                    // An out-of-range index or an item of another type throws here. The getter
                    // then shows the dialog and returns null instead of rethrowing, so callers
                    // must check for null.
                    return (CExhaustManifold)base[index];
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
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
		protected override bool ReadData(XmlNode node)
		{
            try
            {
                // Items are appended to whatever the collection already holds, since nothing is
                // cleared first. Child nodes are taken in document order.
                for (int ii = 0; ii < node.ChildNodes.Count; ii++)
                {
                    CExhaustManifold oTemp = new CExhaustManifold();
                    // A child that fails to read is skipped silently and does not change the true
                    // result returned below.
                    if (oTemp.Read(node.ChildNodes[ii]))
                    {
                        // The alias is the name with ExhaustManifold replaced by exhMAP, so
                        // ExhaustManifold3 becomes exhMAP3. A name without that text becomes the
                        // alias unchanged.
                        oTemp.Alias = oTemp.Name.Replace("ExhaustManifold", "exhMAP");
                        this.Add(oTemp);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Reached only after an exception. Manifolds added before it remain in the collection.
            return false;
        }

        #endregion
    }
}
