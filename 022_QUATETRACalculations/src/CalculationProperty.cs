/*
 * Adds XML naming, unit naming, serialization and value checking to the partial calculation
 * property class that every property type above derives from. XMLString writes the scope, name,
 * type, value, units and any choice list as one Property element. SetValue is the checked way to
 * change Value: it passes the text to the virtual ValidateValue, which dispatches on Type to the
 * integer, float or choice check and which derived classes override to add their own rules.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public partial class CCalculationProperty
    {
        private string m_strXML;                                    // XML name of the property.
        private string m_strUnitName;
        

        #region Properties

        public string XML
        {
            get
            {
                return this.m_strXML;
            }
            set
            {
                this.m_strXML = value;
            }
        }

        public string UnitName
        {
            get
            {
                return this.m_strUnitName;
            }
            set
            {
                this.m_strUnitName = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the element by plain string concatenation, one child per call to the common XML
        /// helper. Children come in the order Scope, Name, Type, Value, Units, then ValueList. The
        /// choice list is written only when it has at least one entry, so the float properties
        /// shown here emit no ValueList.
        /// </summary>
        public virtual string XMLString()
        {
            string strXML = "";

           
                strXML += "<Property>";
                strXML += QUATETRA.Common.XML.XMLString("Scope", this.Scope.ToString());
                strXML += QUATETRA.Common.XML.XMLString("Name", this.Name);
                strXML += QUATETRA.Common.XML.XMLString("Type", this.Type.ToString());
                
                strXML += QUATETRA.Common.XML.XMLString("Value", this.Value);

                // Units holds the unit type, for example PERCENTAGE for the combustion efficiency
                // value.
                strXML += QUATETRA.Common.XML.XMLString("Units", m_strUnitType);

                if (this.ValueList != null && this.ValueList.Count > 0)
                {
                    strXML += QUATETRA.Common.XML.XMLOpen("ValueList");
                    for (int i = 0; i < this.ValueList.Count; i++)
                    {
                        // Each choice is written as a Value child inside ValueList, so the Value
                        // tag appears both at the top level for the current value and nested for
                        // the choices.
                        strXML += QUATETRA.Common.XML.XMLString("Value", this.ValueList[i].ToString());
                    }
                    strXML += QUATETRA.Common.XML.XMLClose("ValueList");
                }

                strXML += "</Property>";
            
            return strXML;
        }

        /// <summary>
        /// Value changes only when validation passes. On failure Value keeps its old text and false
        /// is returned, after any message the check showed. For the efficiency source property,
        /// "Signal" is accepted and "signal" is rejected.
        /// </summary>
        public bool SetValue(string strValue)
        {
            if (this.ValidateValue( strValue))
            {
                this.Value = strValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if the value received is of the correct type and matches
        /// a value in the value list if one exists. Should be overrided in derived
        /// classes to check the validity of strings of custom types.
        /// </summary>
        protected virtual bool ValidateValue(string strValue)
        {

            // Boolean, Form and String types accept any string.
            switch (this.Type)
            {
                case CalculationPropertyTypes.Choice:
                    {

                        return ValidateChoice(strValue);
                    }
                case CalculationPropertyTypes.Integer:
                    {
                        return ValidateInteger(strValue);
                    }
                case CalculationPropertyTypes.Float:
                    {
                        return ValidateFloat(strValue);
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Accepts the text only if int.Parse succeeds under the current culture. Inputs such as
        /// "1.5" or a number beyond the int range throw, show the exception text, and return false.
        /// </summary>
        protected bool ValidateInteger(string strValue)
        {
            try
            {

                int iValue = int.Parse(strValue);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern with float.Parse: "0.350" passes, while "abc" or an empty string fail after
        /// the message box.
        /// </summary>
        protected bool ValidateFloat(string strValue)
        {
            try
            {
                float fValue = float.Parse(strValue);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match against each entry's ToString. An empty list rejects every
        /// value, including empty text.
        /// </summary>
        protected bool ValidateChoice(string strValue)
        {
            // This could allow the actual value list to be customized in case we need things to look different.
            for (int i = 0; i < this.ValueList.Count; i++)
            {
                if (strValue == this.ValueList[i].ToString())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
