using System;
using QUATETRA.Common;
using System.Xml;

namespace QUATETRA.Units
{
    /// <summary>
    /// Unit Conversion class expresses the relationship between English or 
    /// Metric units and the fundamental or SI unit expression for that same
    /// unit.  NOTE! Temperature units use a linear reltionship of the form
    /// y = mx + b .  The Scale is the "m" and the Offset is the "b".
    /// </summary>
    public class CUnitConversion : CObject, ICloneable
    {
        /// <summary>Member variables and Methods</summary>
        private double m_dScale;
        /// <summary>
        /// The conversion to SI is SI = Scale * value + Offset, so a unit of 1 and 0 is already SI.
        /// For example, degrees Fahrenheit to kelvin uses Scale 5/9 and Offset 255.372, so 212
        /// gives 373.15.
        /// </summary>
        private double m_dOffset;
        private string m_strSIUnit;
        private string m_strMetricUnit;
        private string m_strUSUKUnit;
        private string m_strUnitType;
        private string m_strComment;
        /// <summary>
        /// True for a conversion the user made; AddDefault clears it for system conversions.
        /// </summary>
        private bool m_bUserDefined;

        /// <summary>
        /// Default Constructor - Performs resource allocation
        /// </summary>
        public CUnitConversion()
        {
            // The defaults Scale 1 and Offset 0 make a new conversion the identity mapping until
            // it is set.
            try
            {
                Comment = "";
                MetricUnit = "";
                Offset = 0.0;
                Scale = 1.0;
                SIUnit = "";
                UnitType = "";
                USUKUnit = "";
                // New conversions start as user defined; only AddDefault marks one as a system
                // conversion.
                UserDefined = true;
                XmlName = "UnitConversion";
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
        /// <param name="unitConversion">Unit Conversion object to copy</param>
        public CUnitConversion(CUnitConversion unitConversion)
            : base(unitConversion)
        {
            // Name and other inherited state come from the base copy constructor, so only the
            // fields of this class are copied here.
            try
            {
                // Default the values of the object being constructed to those
                // of the object being copied.
                Comment = unitConversion.Comment;
                MetricUnit = unitConversion.MetricUnit;
                Offset = unitConversion.Offset;
                Scale = unitConversion.Scale;
                SIUnit = unitConversion.SIUnit;
                MetricUnit = unitConversion.MetricUnit;
                UnitType = unitConversion.UnitType;
                USUKUnit = unitConversion.USUKUnit;
                UserDefined = unitConversion.UserDefined;
                XmlName = "UnitConversion";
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
        /// Constructor
        /// </summary>
        public CUnitConversion(string strName,
                                    double dScale,
                                    double fOffset,
                                    string strSIUnit,
                                    string strUnitType,
                                    string strMetricUnit,
                                    string strUSUKUnit,
                                    string strComment)
        {
            // UserDefined is not set in this constructor, so it keeps the default value of a bool,
            // false, until the caller or AddDefault sets it.
            try
            {
                Name = strName;
                Scale = dScale;
                Offset = fOffset;
                SIUnit = strSIUnit;
                UnitType = strUnitType;
                MetricUnit = strMetricUnit;
                USUKUnit = strUSUKUnit;
                Comment = strComment;
                XmlName = "UnitConversion";
            }

            // Catch any exceptions that may have been thrown.

            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Northwind Labs\n\n" + exception.ToString(), "Exception Caught!",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public object Clone()
        {
            try
            {
                // On failure the message is shown and null is returned, so callers that cast the
                // result must check it.
                return new CUnitConversion(this);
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

        public string Comment
        {
            get { return m_strComment; }
            set { m_strComment = value; }
        }
        public string MetricUnit
        {
            get { return m_strMetricUnit; }
            set { m_strMetricUnit = value; }
        }

        public double Offset
        {
            get { return m_dOffset; }
            set { m_dOffset = value; }
        }

        public double Scale
        {
            get { return m_dScale; }
            set { m_dScale = value; }
        }

        public string SIUnit
        {
            get { return m_strSIUnit; }
            set { m_strSIUnit = value; }
        }

        public string UnitType
        {
            get { return m_strUnitType; }
            set { m_strUnitType = value; }
        }

        public bool UserDefined
        {
            get { return m_bUserDefined; }
            set { m_bUserDefined = value; }
        }


        public string USUKUnit
        {
            get { return m_strUSUKUnit; }
            set { m_strUSUKUnit = value; }
        }

        /// <summary>
        /// UserDefined is written too, so a system conversion reads back as a system conversion.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            Boolean boSuccess = true;
            try
            {
                AddAttribute(doc, node, "SystemUnit", Name);
                // Numbers are written with the current culture, and ReadData parses with it too,
                // so a file saved under one decimal separator may not read under another.
                AddAttribute(doc, node, "Scale", Scale.ToString());
                AddAttribute(doc, node, "Offset", Offset.ToString());
                AddAttribute(doc, node, "SIUnit", SIUnit);
                AddAttribute(doc, node, "UnitType", UnitType);
                AddAttribute(doc, node, "MetricUnit", MetricUnit);
                AddAttribute(doc, node, "USUKUnit", USUKUnit);
                AddAttribute(doc, node, "Comment", Comment);
                AddAttribute(doc, node, "UserDefined", UserDefined);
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

        protected override bool ReadData(XmlNode node)
        {
            bool boSuccess = true;
            try
            {
                // An empty or missing SystemUnit marks the read failed, and the collection then
                // drops the entry.
                Name = GetAttribute(node, "SystemUnit", "");
                if (Name == "")
                {
                    boSuccess = false;
                }
                // A missing Scale reads as 1 and a missing Offset as 0, which gives the identity
                // conversion; a value that is not a number throws and fails the read.
                Scale = Double.Parse(GetAttribute(node, "Scale", "1"));
                Offset = Double.Parse(GetAttribute(node, "Offset", "0"));
                SIUnit = GetAttribute(node, "SIUnit", "");
                UnitType = GetAttribute(node, "UnitType", "");
                MetricUnit = GetAttribute(node, "MetricUnit", "");
                USUKUnit = GetAttribute(node, "USUKUnit", "");
                Comment = GetAttribute(node, "Comment", "");
                // A file saved without it reads as user defined, the constructor's default.
                UserDefined = GetAttribute(node, "UserDefined", true);
            }
            // Catch any exceptions that may have been thrown.
            catch (Exception exception)
            {
                // Display pertinent information to the end users.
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
