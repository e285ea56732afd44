using System;
using System.Xml;
using QUATETRA.Common;

namespace QUATETRA.Units
{
    /// <summary>
    /// Class used to hold unit information for user defined units
    /// </summary>
    public class CDisplayUnit : CObject, ICloneable
    {
        /// <summary>Member variables and Methods</summary>
        private string m_strDisplayUnit;

        /// <summary>
        /// Default Constructor - Performs resource allocation
        /// </summary>
        public CDisplayUnit()
        {
            // A failure here is shown to the user and swallowed, so the constructed object may be
            // left partly set rather than the caller seeing an exception.
            try
            {
                DisplayUnit = "";
                // XmlName is the element name this object is written under, so changing it breaks
                // reading of files saved earlier.
                XmlName = "DisplayUnit";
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

        /// <summary>
        /// Copy constructor - Performs a "deep" copy of the specified object
        /// </summary>
        /// <param name="displayUnit">Display Unit object to copy</param>
        public CDisplayUnit(CDisplayUnit displayUnit) : base(displayUnit)
        {
            // The base copy constructor runs before this block, so inherited state such as Name
            // comes from the base class and is not copied again here.
            try
            {
                // Default the values of the object being constructed to those
                // of the object being copied.
                DisplayUnit = displayUnit.DisplayUnit;
                // XmlName is set again rather than relied on from the copied object, so every copy
                // writes under the same element name.
                XmlName = "DisplayUnit";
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


        /// <summary>
        /// The actual constructor for when you need to create a new display
        /// unit object
        /// </summary>
        /// <param name="strUnitType">This will be the System Unit String</param>
        /// <param name="strDisplayUnit"></param>
        public CDisplayUnit(string strUnitType, string strDisplayUnit)
        {
            // This constructor does not chain to a copy, so Name is the only inherited value it
            // sets here.
            try
            {
                // Name holds the system unit string and is the key that the collection Find and
                // Exists look up.
                Name = strUnitType;
                DisplayUnit = strDisplayUnit;
                XmlName = "DisplayUnit";
            }
            catch (System.Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + ex1.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// Duplicates this CDisplayUnit object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            try
            {
                // A failure is shown and then null is returned, so callers that cast the result
                // must allow for null.
                return new CDisplayUnit(this);
            }
            catch (System.Exception ex1)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + ex1.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        public string DisplayUnit
        {
            get { return m_strDisplayUnit; }
            set { m_strDisplayUnit = value; }
        }

        /// <summary>
        /// Writes Name as UnitType and DisplayUnit as DisplayAs; ReadData reads the same two
        /// attribute names, so they must change together.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool boSuccess = true;
            try
            {
                AddAttribute(doc, node, "UnitType", Name);
                AddAttribute(doc, node, "DisplayAs", DisplayUnit);

            }

            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinent information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                // Returning false lets the caller see the failure after the message box has
                // already been shown.
                boSuccess = false;
            }
            return boSuccess;

        }

        protected override bool ReadData(XmlNode node)
        {
            bool boSuccess = true;
            try
            {
                // A missing UnitType attribute defaults to an empty string, which marks the entry
                // as unreadable.
                Name = GetAttribute(node, "UnitType", "");
                if (Name == "")
                {
                    // The read is marked failed but DisplayAs is still read, so the object is
                    // filled in even when the collection will skip it.
                    boSuccess = false;
                }
                // A missing DisplayAs is stored as an empty string rather than null.
                DisplayUnit = GetAttribute(node, "DisplayAs", "");

            }
            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinent information to the end user.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                boSuccess = false;
            }
            return boSuccess;

        }
    }
}
