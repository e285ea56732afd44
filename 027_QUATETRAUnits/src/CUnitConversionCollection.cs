using System;
using System.Linq;
using QUATETRA.Common;
using System.Xml;

namespace QUATETRA.Units
{
    /// <summary>
    /// Class used as a collection object for CUnitConversion. The CUnitConversion class holds
    /// all of the information for a unit conversion.
    /// </summary>
    public class CUnitConversionCollection : CObjectCollection, ICloneable
    {
        /// <summary>
        /// This constructor is used to create an empty collection object.
        /// </summary>
        public CUnitConversionCollection()
        {
            try
            {
                // XmlName is the element name of the saved list and must match existing files.
                XmlName = "UnitConversions";
            }

            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinet information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// This constructor is used to create a collection object that contains 
        /// clone of the specified collection.
        /// </summary>
        /// <param name="unitConversionCollection">The unit conversion collection to clone.</param>
        public CUnitConversionCollection(CUnitConversionCollection unitConversionCollection)
        {
            try
            {
                // Each conversion is cloned, so the copy shares no elements with the source; an
                // exception here stops the copy part way and leaves the new collection partly
                // filled.
                for (int i = 0; i < unitConversionCollection.Count; i++)
                {
                    Add((CUnitConversion)unitConversionCollection[i].Clone());
                }
                XmlName = "UnitConversions";
            }
            catch (Exception exception)
            {
                // Display pertinet information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(),
                "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A failure returns null after the message box has been shown.
        /// </summary>
        public object Clone()
        {
            try
            {
                return new CUnitConversionCollection(this);
            }
            catch (Exception exception)
            {
                // Display pertinet information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                "Northwind Labs\n\n" + exception.ToString(),
                "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// This method will add the specified CUnitConversion object to the collection
        /// </summary>
        /// <param name="unitConversion">CUnitConversion object to add to the collection.</param>
        public void Add(CUnitConversion unitConversion)
        {
            base.Add(unitConversion);
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// This method will add the specified unit conversion to the collection.  It will always overwrite a
        /// unit conversion with the same name in the system.  This is because the default conversions will
        /// always take priority over any code changes.  Thus if a user does define a conversion with the
        /// same name as a system conversion, then the system conversion will overwrite all changes on each
        /// execution of the program.  Specifically used when the program is initializing .
        /// </summary>
        /// <param name="unitConversion">Unit conversion to add to the collection.</param>
        public void AddDefault(CUnitConversion unitConversion)
        {
            // Deleting by Name first keeps only one entry per name, with the system version
            // replacing any user one on every start.
            try
            {
                //If it already exists delete it first
                Delete(unitConversion.Name);
                //default the User Defined flag to false
                unitConversion.UserDefined = false;
                //Now add the conversion
                Add(unitConversion);
            }

            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinent information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + exception.ToString(), 
                    "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public CUnitConversion Find(string strName)
        {
            try
            {
                // A wrong element type makes the cast throw; that is shown to the user and null is
                // returned.
                return (CUnitConversion)base.Find(strName);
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
        /// <returns>CUnitConversion object representing the requested element.</returns>
        public new CUnitConversion this[int index]
        {
            get
            {
                // The cast holds while every element came in through the typed Add.
                return (CUnitConversion)base[index];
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
            bool boSuccess = true;

            try
            {
                // Child nodes that fail to read are skipped, so a bad entry loses only itself and
                // not the whole list.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    CUnitConversion unitConversion = new CUnitConversion();

                    if ((unitConversion.Read(node.ChildNodes[i]) == true))
                    {
                        Add(unitConversion);
                    }
                }
            }

            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinent information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + exception.ToString(),
                    "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                // Only an exception outside a single element's own read makes the whole read fail;
                // entries added before it stay in the collection.
                boSuccess = false;
            }
            return boSuccess;
        }



    }
}
