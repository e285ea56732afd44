using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public enum CalculationPropertyTypes
    {
        Input,
        Choice,
        Integer,
        Float,
        Boolean,
        Reference,
    }

    public enum CalculationPropertyScopes
    {
        Local,      // Property is local to each ACAP.
        Global,     // Property is shared among all the ACAPs
    }

    /// <summary>
    /// A named setting of a calculation. Value is held as a string and checked by ValidateValue
    /// according to Type before SetValue stores it.
    /// </summary>
    public class CCalculationProperty
    {
        private string m_strName;                                   // Name of the property.
        private CalculationPropertyTypes m_eType;                   // Type of the property.
        private string m_strValue;                                  // The current value of the property.
        private List<string> m_lValueList;                          // List of possible value for that property.
        private string m_strXML;                                    // XML name of the property.
        private CalculationPropertyScopes m_eScope;                 // Tells whether the property is local or global.
        private string m_strUnitType;
        private string m_strUnitName;
        

        /// <summary>
        /// Default: local scope, free-text Input type, empty value and an empty choice list.
        /// </summary>
        public CCalculationProperty()
        {
            this.Name = "";
            this.Type = CalculationPropertyTypes.Input;
            this.Value = "";
            this.ValueList = new List<string>();
            this.Scope = CalculationPropertyScopes.Local;
            this.m_strUnitType = "";
            this.m_strUnitName = "";

        }


        /// <summary>
        /// Copies the choice list into a new list, so adding choices to the copy leaves the source
        /// unchanged. The XML field is not copied.
        /// </summary>
        public CCalculationProperty(CCalculationProperty copy)
        {
           
            this.m_strName = copy.m_strName;
            this.m_eScope = copy.m_eScope;
            this.m_eType = copy.m_eType;
            this.m_strValue = copy.m_strValue;

            // A null source list leaves this list null, and ValidateChoice would then throw on a
            // Choice property.
            if (copy.m_lValueList != null)
            {
                this.m_lValueList = new List<string>();
                for (int i = 0; i < copy.m_lValueList.Count; i++)
                {
                    this.m_lValueList.Add(copy.m_lValueList[i]);
                }
            }
            this.m_strUnitType = copy.m_strUnitType;
            this.m_strUnitName = copy.m_strUnitName;
        }
       

        #region Properties

        public CalculationPropertyScopes Scope
        {
            get
            {
                return this.m_eScope;
            }
            set
            {
                m_eScope = value;
            }
        }

        public string Name
        {
            get
            {
                return this.m_strName;
            }
            set
            {
                this.m_strName = value;
            }
        }

        public CalculationPropertyTypes Type
        {
            get
            {
                return this.m_eType;
            }
            set
            {
                this.m_eType = value;
            }
        }

        public string Value
        {
            get
            {
                return this.m_strValue;
            }
            set
            {
                this.m_strValue = value;
            }
        }

        public List<string> ValueList
        {
            get
            {
                return this.m_lValueList;
            }
            set
            {
                this.m_lValueList = value;
            }
        }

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

        public string UnitType
        {
            get
            {
                return this.m_strUnitType;
            }
            set
            {
                this.m_strUnitType = value;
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
        /// Writes Scope, Name, Type, Value and Units (taken from UnitType), then the choices only
        /// when there are any.
        /// </summary>
        public virtual string XMLString()
        {
            string strXML = "";

           
                strXML += "<Property>";
                strXML += QUATETRA.Common.XML.XMLString("Scope", this.Scope.ToString());
                strXML += QUATETRA.Common.XML.XMLString("Name", this.Name);
                strXML += QUATETRA.Common.XML.XMLString("Type", this.Type.ToString());
                
                strXML += QUATETRA.Common.XML.XMLString("Value", this.Value);

                strXML += QUATETRA.Common.XML.XMLString("Units", m_strUnitType);

                if (this.ValueList != null && this.ValueList.Count > 0)
                {
                    strXML += QUATETRA.Common.XML.XMLOpen("ValueList");
                    for (int i = 0; i < this.ValueList.Count; i++)
                    {
                        strXML += QUATETRA.Common.XML.XMLString("Value", this.ValueList[i]);
                    }
                    strXML += QUATETRA.Common.XML.XMLClose("ValueList");
                }

                strXML += "</Property>";
            
            return strXML;
        }

        /// <summary>
        /// The value is stored only when validation passes, so a rejected input leaves the previous
        /// Value in place.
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

            // Input, Boolean and Reference types accept any string.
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
        /// Parses with the current culture. A failure shows the error dialog and returns false.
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
        /// Exact, case-sensitive match against the list. With an empty list every value is
        /// rejected.
        /// </summary>
        protected bool ValidateChoice(string strValue)
        {
            // This could allow the actual value list to be customized in case we need things to look different.
            for (int i = 0; i < this.ValueList.Count; i++)
            {
                if (strValue == this.ValueList[i])
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
