/*
 * Stores calculation properties by name and can deep-copy another collection. It reads its
 * children from XML and joins their report lines into one text.
 */
using System;
using System.Xml;
using QUATETRA.Common;


namespace QUATETRA.Calculations
{
  public class CCalculationPropertyCollection : CObjectCollection
  {

    //Contructors
    public CCalculationPropertyCollection()
    {
      XmlName = "CalculationProperties";
    }

    /// <summary>
    /// Each property is copied through CCalculationProperty's copy constructor, so the two
    /// collections hold different objects.
    /// </summary>
    public CCalculationPropertyCollection(CCalculationPropertyCollection collection)
    {
      for (int iIndex = 0; iIndex < collection.Count; ++iIndex)
      {
        Add(new CCalculationProperty(collection[iIndex]));
      }

      XmlName = "CalculationProperties";
    }

    //Methods

    private void Add(CObject obj)
    {
    }

    public void Add(CCalculationProperty property)
    {
      base.Add(property);
    }

    public CCalculationProperty Find(string strName)
    {
      return (CCalculationProperty)base.Find(strName);
    }

    public new CCalculationProperty this[int index]
    {
      get { return (CCalculationProperty)base[index]; }
      set { base[index] = value; }
    }

    protected override bool ReadData(XmlNode node)
    {
      bool bReturn = true;
      try
      {
        // Clearing first makes a read replace the contents instead of appending to them.
        Clear();

        for (int iChild = 0; iChild < node.ChildNodes.Count; ++iChild)
        {
          CCalculationProperty property = new CCalculationProperty();

          // Children that fail to read are skipped. An exception stops the loop, keeps the
          // properties already added and returns false.
          if (property.Read(node.ChildNodes[iChild]))
          {
            Add(property);
          }
        }
      }
      catch (System.Exception e)
      {
        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Test Systems Corp.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        bReturn = false;
      }
      return bReturn;
    }

    /// <summary>
    /// Concatenates each property's report line in collection order; an empty collection gives an
    /// empty string.
    /// </summary>
    public string ToFilterReportString()
    {
      string strTemp;
      strTemp = "";

      for (int i = 0; i < this.Count; i++)
      {
        strTemp += this[i].ToFilterReportString();
      }
      return strTemp;
    }
  }
}
