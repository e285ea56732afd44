using System;
using System.Linq;
using System.Xml;
using QUATETRA.Common;

namespace QUATETRA.Units
{
    /// <summary>
    /// Class used as a collection object for CDisplayUnits. The CDisplayUnit class holds
    /// all of the information for a display unit.
    /// </summary>
    public class CDisplayUnitCollection : CObjectCollection, ICloneable
    {
        /// <summary>
        /// This constructor is used to create an empty collection object.
        /// </summary>
        public CDisplayUnitCollection()
        {
            // XmlName is the element name the whole list is written under and must match what
            // saved files contain.
            XmlName = "DisplayUnits";
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// This constructor is used to create a collection object that contains 
        /// clone of the specified collection.
        /// </summary>
        /// <param name="displayUnitCollection">The display unit collection to clone.</param>
        public CDisplayUnitCollection(CDisplayUnitCollection displayUnitCollection)
        {
            // Each element is cloned, so later edits to the copy leave the source collection
            // untouched.
            for (int i = 0; i < displayUnitCollection.Count; i++)
            {
                // If an element's Clone fails it returns null and that null is still added to the
                // new collection.
                Add((CDisplayUnit)displayUnitCollection[i].Clone());
            }
            XmlName = "DisplayUnits";
        }
        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            try
            {
                return new CDisplayUnitCollection(this);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// This method will add the specified CDisplayUnit object to the collection
        /// </summary>
        /// <param name="displayUnit">CDisplayUnit object to add to the collection.</param>
        public void Add(CDisplayUnit displayUnit)
        {
            base.Add(displayUnit);
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// This method will add the specified display unit to the collection if the display 
        /// unit doesn't already exist in the collection.
        /// </summary>
        /// <param name="displayUnit">Display unit to add to the collection.</param>
        public void AddDefault(CDisplayUnit displayUnit)
        {
            try
            {
                // An entry whose Name already exists is left as it is, so a saved display choice
                // is kept over the default passed in.
                if (!Exists(displayUnit.Name))
                {
                    Add(displayUnit);
                }
            }
            catch(Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }


        //---------------------------------------------------------------------------
        public CDisplayUnit Find(string strName)
        {
            try
            {
                // The base result is cast, so an element of another type in the list raises an
                // exception that is shown and turned into null.
                return (CDisplayUnit)base.Find(strName);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Collection element retrieval method.
        /// </summary>
        /// <param name="index">Index of the element to retrieve from the collection.</param>
        /// <returns>CDisplayUnit object representing the requested element.</returns>
        public new CDisplayUnit this[int index]
        {
            get
            {
                // The cast assumes every element is a CDisplayUnit, which holds while entries only
                // come in through Add.
                return (CDisplayUnit)base[index];
            }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Overridden method for reading the data contained in a class object from
        /// the specified XML node.
        /// </summary>
        /// <param name="node">The node to read the data from.</param>
        /// <returns>True/False indicating the success of the read operation.</returns>
        protected override bool ReadData(XmlNode node)
        {
            // Every child node is tried in turn; one that fails to read is skipped, not treated as
            // an error.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // A fresh object per child keeps values from a failed read from leaking into the
                // next entry.
                CDisplayUnit displayUnit = new CDisplayUnit();

                if ((displayUnit.Read(node.ChildNodes[i]) == true))
                {
                    Add(displayUnit);
                }
            }
            // Always reports success, even when every child was skipped.
            return true;
        }



    }
}
