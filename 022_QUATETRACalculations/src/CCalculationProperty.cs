/*
 * Holds one setting as a string, with flags for the sources it may take, display hints and a
 * reference to its owning calculation. Validate and Calculate both dispatch on Source to virtual
 * hooks. In this class the formula and table hooks accept any text and calculate an empty string,
 * so subclasses supply the real behaviour. ReadData and WriteData go through the CObject attribute
 * helpers.
 */
using System;
using System.Collections;
using System.Xml;
using QUATETRA.FileIO;
using QUATETRA.Common;
using System.Windows.Forms;
using System.Drawing;
using QUATETRA.Units;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace QUATETRA.Calculations
{
  /// <summary>
  /// One setting of a calculation. It can be a plain value, a formula or a table, and only Name,
  /// Value, Source and DisplayUnit are written to XML.
  /// </summary>
  public partial class CCalculationProperty : CObject
  {
    //Class Members
		private CUnits m_units;
    private string m_strValue;
    private bool m_bValue;
    private bool m_bFormula;
    private bool m_bTable;
    private bool m_bDisplay;
    /// <summary>
    /// Owning calculation. It is shared by reference with copies and is not written to XML.
    /// </summary>
    CCalculation m_calc;
    private string m_strUnitType;
    private string m_strDisplayUnit;
    private Color m_rgbColor;
    CalculationPropertyTypes m_type;
    CalculationPropertySources m_source;
    CalculationPropertyScopes m_scope;
    ArrayList m_alstValueList;

    //Constructors
    public CCalculationProperty()
		{
      // The defaults make a local, displayed float property that takes only a direct value, with a
      // white display colour and an empty value list.
      Value = "";
			AllowValue = true;
      AllowTable = false;
      AllowFormula = false; 
      UnitType = "";
      DisplayUnit = "";
      DisplayColor = Color.FromArgb(255,255,255);
      Type = CalculationPropertyTypes.Float;
      Source = CalculationPropertySources.Value;
      ValueList = new ArrayList();
      Display = true;
			Calculation = null;
      Scope = CalculationPropertyScopes.Local;
      
      XmlName = "CalculationProperty";
		}

    /// <summary>
    /// Copies every field except Units. The value list is rebuilt from each element's ToString, so
    /// the copy holds its own list of strings, while Calculation still points at the same owner.
    /// </summary>
    public CCalculationProperty(CCalculationProperty property) : base(property)
    {
      Value = property.Value;
      AllowValue = property.AllowValue;
      AllowTable = property.AllowTable;
      AllowFormula = property.AllowFormula;
      UnitType = property.UnitType;
      DisplayUnit = property.DisplayUnit;
      DisplayColor = property.DisplayColor;
      Type = property.Type;
      Source = property.Source;
      ValueList = new ArrayList();
      for (int i = 0; i < property.ValueList.Count; i++)
      {
        ValueList.Add(property.ValueList[i].ToString());
      }
      Display = property.Display;
      Calculation = property.Calculation;
      Scope = property.Scope;
      
      XmlName = "CalculationProperty";
    }

    //Properties
    public string Value 
		{
			get {return m_strValue;}
			set {m_strValue = value;}
		}
		public bool AllowValue
		{
			get {return m_bValue;}
			set {m_bValue = value;}
		}
		public bool AllowFormula
		{
			get {return m_bFormula;}
			set {m_bFormula = value;}
		}
		public bool AllowTable
		{
			get {return m_bTable;}
			set {m_bTable = value;}
		}
    public string UnitType
    {
      get {return m_strUnitType;}
      set {m_strUnitType = value;}
    }
    public Color DisplayColor
    {
      get { return m_rgbColor; }
      set { m_rgbColor = value; }
    }
    public CalculationPropertyTypes Type
    {
      get { return m_type; }
      set { m_type = value; }
    }
    public CalculationPropertySources Source
    {
      get { return m_source; }
      set { m_source = value; }
    }
    public string DisplayUnit
    {
      get {return m_strDisplayUnit;}
      set {m_strDisplayUnit = value;}
    }
    public ArrayList ValueList
    {
      get { return m_alstValueList; }
      set { m_alstValueList = value; }
    }
    public bool Display
    {
      get { return m_bDisplay; }
      set { m_bDisplay = value; }
    }
    public CUnits Units
		{
      get { return m_units; }
      set { m_units = value; }
		}
		public CalculationPropertyScopes Scope
		{
			get {return m_scope;}
			set {m_scope = value;}
		}

    /// <summary>
    /// Lists allowed sources in the fixed order Formula, Table, Value. The list is empty if none is
    /// allowed.
    /// </summary>
    public ArrayList GetSources()
    {
      ArrayList alstSource = new ArrayList();
      if (AllowFormula)
        alstSource.Add("Formula");

      if (AllowTable)
        alstSource.Add("Table");

      if (AllowValue)
        alstSource.Add("Value");


      return alstSource;
    }

    //Validate entered data
    public bool Validate(string strValue)
    {
      // An empty entry is refused with a warning box before any source check.
      if (strValue == "")
      {
        MessageBox.Show("This property is required", "Invalid property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      switch (this.Source)
      {
        case CalculationPropertySources.Formula: 
          {
            return ValidateFormula(strValue);
          }
        case CalculationPropertySources.Table:
          {
            return ValidateTable(strValue);
          }
        case CalculationPropertySources.Value: 
          {
            return ValidateValue(strValue);
          }
      }

      // Reached only if Source holds a value other than the three handled.
      return true;
    }

    /// <summary>
    /// The hooks here accept any text; subclasses override them to check formulas and tables.
    /// </summary>
    protected virtual bool ValidateFormula(string strFormula)
    {
      return true;
    }
    protected virtual bool ValidateTable(string strTable) 
    {
      return true;
    }


    //Write Data
    protected override bool WriteData(XmlDocument doc, XmlNode node)
    {

      AddAttribute(doc, node, "Name", Name);
      AddAttribute(doc, node, "Value", Value);
      AddAttribute(doc, node, "Source", Source.ToString());
      AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
      return true;
    }

    //Read Data
    protected override bool ReadData(XmlNode node)
    {
      bool bReturn = true;
      try
			{
        // A failed base read marks the result false, but the attributes below are still read.
        if (base.ReadData(node) == false)
					bReturn = false;

        // Source must spell an enum name exactly, such as "Formula". A missing or unknown value
        // falls back to Value.
        string str = GetAttribute(node, "Source", "");
        if (str == CalculationPropertySources.Formula.ToString())
          Source = CalculationPropertySources.Formula;
        else if (str == CalculationPropertySources.Table.ToString())
          Source = CalculationPropertySources.Table;
        else
          Source = CalculationPropertySources.Value;

				Value = GetAttribute(node, "Value", "");
				
				DisplayUnit = GetAttribute(node, "DisplayUnit", "");
				
			}
			catch (System.Exception e)
			{
        MessageBox.Show("Please copy this information and report this incident to Example Test Systems Corp.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bReturn = false;
			}

      return bReturn;
    }

		/// <summary>
		/// Builds one report line: twelve spaces, the name padded to 25 characters, then the value.
		/// So "Gain" with "2.5" gives "Gain" plus 21 spaces before "2.5". Longer names are not cut
		/// and push the value right.
		/// </summary>
		public string ToFilterReportString ()
		{
			string strTemp;
			strTemp = "";
			strTemp += "            ";
			strTemp += this.Name.PadRight(25, ' '); 
			
			strTemp += this.Value;
			strTemp += "\n";
			return strTemp; 
		}

    /// <summary>
    /// A Value source returns the stored text unchanged. Formula and Table go to hooks that return
    /// an empty string unless overridden.
    /// </summary>
    public string Calculate()
    {
			switch(Source)
			{
        case CalculationPropertySources.Formula:
          return CalculateFormula();
        case CalculationPropertySources.Table:
          return CalculateTable();
        case CalculationPropertySources.Value:
          return Value;
      }
      return "";
    }

    protected virtual string CalculateFormula()
    {
      return "";
    }

    protected virtual string CalculateTable()
    {
      return "";
    }

    /// <summary>
    /// Does nothing here; subclasses can show an editing form.
    /// </summary>
    public virtual void ShowForm(IWin32Window owner, Icon icon)
    {
    }

    public CCalculation Calculation
		{
			get {return m_calc;}
			set {m_calc = value;}  
		}
  }
}
