using System;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// Encapsulation of a collection of CGenericTestObject objects.
    /// </summary>
    public class CGenericTestObjectCollection : CTestObjectCollection
    {
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CGenericTestObjectCollection()
            : base()
        {
            try
            {
                // The generic-object list is stored in XML under this element name.
                XmlName = "Generics";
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
        /// <param name="collection">CGenericTestObjectCollection : The CGenericTestObjectCollection object to copy</param>
        public CGenericTestObjectCollection(CGenericTestObjectCollection collection)
        {
            try
            {
                for (int ii = 0; ii < collection.Count; ii++)
                {
                    // This is a deep copy, but each copy loses its cylinder (see the copy
                    // constructor).
                    Add(new CGenericTestObject(collection[ii]));
                }
                XmlName = "Generics";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// This private overload is chosen inside this class whenever the argument is a plain
        /// CTestObject, and it drops the item. It keeps non-generic objects out of this collection.
        /// </summary>
        private void Add(CTestObject testObject)
        {
            // We don't want to put CTestObjects into this collection. Ever.
            return;
        }

        /// <summary>
        /// Add a particular object
        /// </summary>
        /// <param name="obj">CGenericTestObject : The object to add</param>
        public void Add(CGenericTestObject obj)
        {
            try
            {
                base.Add(obj);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Find the object with the passed in name
        /// </summary>
        /// <param name="strName">string : The name to search for</param>
        /// <returns></returns>
        public new CGenericTestObject Find(string strName)
        {
            try
            {
                return (CGenericTestObject)base.Find(strName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// Find the object with the passed in alias
        /// </summary>
        /// <param name="strAlias">string : The alias to search for</param>
        /// <returns></returns>
        public new CGenericTestObject FindAlias(string strAlias)
        {
            try
            {
                return (CGenericTestObject)base.FindAlias(strAlias);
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
        /// [] : Retrieve a object at a particular index
        /// </summary>
        public new CGenericTestObject this[int index]
        {
            get
            {
                // Unlike the other collections, an index out of range or a failed cast throws here
                // instead of returning null.
                return (CGenericTestObject)base[index];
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
            // This loop has no try block, so an exception here goes to the caller. Children that
            // fail to read are skipped, and the method still returns true.
            for (int ii = 0; ii < node.ChildNodes.Count; ii++)
            {
                CGenericTestObject oTemp = new CGenericTestObject();
                if (oTemp.Read(node.ChildNodes[ii]))
                {
                    // Generic objects keep their name as their alias, unlike manifolds, whose
                    // alias is renamed.
                    oTemp.Alias = oTemp.Name;
                    this.Add(oTemp);
                }
            }
            return true;
        }
        #endregion
    }
}
