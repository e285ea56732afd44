/*
 * Keeps an ordered set of calculations and links the global properties they share. Calculations
 * enter either by copying another collection or by reading XML. In both cases the stored object is
 * the one returned by a References.CreateCalculation call, not the source or freshly read object.
 * RefreshGlobalProperties, run by the copy constructor, makes calculations that name the same
 * global property hold one shared property object. Lookups go by name or by alias, alone or
 * together with a test object; the test object matches only when the calculation's InputSignals
 * contain its name.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Engine;
using QUATETRA.Reports;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.Units;

using QUATETRA.Configuration;

using FarPoint.Win.Spread;

namespace QUATETRA.Calculations
{
	public class CCalculationCollection : CObjectCollection
  {
    //Class Members
    private CCalculations m_calculations;

    /// <summary>
    /// Merged set of global properties, one object per name, rebuilt by RefreshGlobalProperties.
    /// </summary>
    private CCalculationPropertyCollection m_globalProperties;

    //Constructors
    public CCalculationCollection()
    {
      this.CalculationReferences = new CCalculations();
      this.GlobalProperties = new CCalculationPropertyCollection();
      XmlName = "Calculations";
    }

    public CCalculationCollection(CCalculationCollection collection, CCalculations calculations)
    {
      for (int iIndex=0; iIndex<collection.Count; ++iIndex)
      {
        CCalculation calculation = calculations.References.CreateCalculation(collection[iIndex]);
        this.Add(calculation);
      }

      this.GlobalProperties = new CCalculationPropertyCollection();
      // Runs while GlobalProperties is still empty, so the first calculation that names each
      // property supplies the shared object.
      this.RefreshGlobalProperties();
      
      XmlName = "Calculations";
    }

    public CCalculationPropertyCollection GlobalProperties
    {
      get
      {
        return m_globalProperties;
      }
      set
      {
        m_globalProperties = value;
      }
    }

    /// <summary>
    /// Rebuilds the shared set in three steps. For each calculation, every global property is
    /// replaced by the object already chosen for its name in this pass. Failing that, it takes the
    /// previous GlobalProperties entry of that name, and failing that, the calculation's own
    /// object. For example, if calculations A and B both have "Gain" and no earlier entry exists,
    /// A's object is taken and B's list then points at it, so a change reaches both.
    /// </summary>
    public void RefreshGlobalProperties()
    {
      try
      {
        CCalculationPropertyCollection properties = new CCalculationPropertyCollection();

        for (int iCalc = 0; iCalc < Count; ++iCalc)
        {
          CCalculation calculation = this[iCalc];
          CCalculationPropertyCollection calculationProperties = new CCalculationPropertyCollection();

          for (int iProp = 0; iProp < calculation.GlobalProperties.Count; ++iProp)
          {
            CCalculationProperty calculationProperty = calculation.GlobalProperties[iProp];
            // Searching the set being built first keeps one object per name within this pass.
            CCalculationProperty globalProperty = properties.Find(calculationProperty.Name);
            if (globalProperty == null)
            {
              // Reusing the previous shared object keeps values set on it before the refresh.
              globalProperty = GlobalProperties.Find(calculationProperty.Name);
              if (globalProperty == null)
              {
                globalProperty = calculationProperty;
              }
              properties.Add(globalProperty);
            }
            calculationProperties.Add(globalProperty);
          }

          // The calculation's list is swapped for one holding only shared objects, in the
          // calculation's original order.
          calculation.GlobalProperties = calculationProperties;
        }

        // Reached only if no exception occurred. After a failure the old set remains, while
        // calculations already visited keep their new lists.
        GlobalProperties = properties;
      }
      catch (System.Exception e)
      {
        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Test Systems Corp.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error); 
      }
    }

    public CCalculations CalculationReferences
    {
      get { return m_calculations; }
      set { m_calculations = value; }
    }

    private void Add(CObject obj)
    {
    }

    public void Add(CCalculation calculation)
    {
      base.Add(calculation);
    }

    public void Delete(string strName)
    {
      base.Delete(strName);
    }

    /// <summary>
    /// Removes every calculation with this alias. Stepping the index back after RemoveAt makes the
    /// element that slid into the slot get tested too.
    /// </summary>
    public void DeleteAlias(string strAlias)
    {
      for (int iIndex=0; iIndex<Count; ++iIndex)
      {
        if (this[iIndex].Alias == strAlias)
        {
          base.Objects.RemoveAt(iIndex);
          --iIndex;
        }
      }
    }

    /// <summary>
    /// Removes at most one calculation: the first whose alias matches and whose input signals
    /// include the named test object.
    /// </summary>
    public void DeleteAlias(string strAlias, string strTestObjectName)
    {
      for (int iIndex = 0; iIndex < Count; ++iIndex)
      {
        if ((this[iIndex].Alias == strAlias) && (this[iIndex].InputSignals.Exists(strTestObjectName)))
        {
          base.Delete(iIndex);
          return;
        }
      }
    }

    public bool Exists(string strName)
    {
      return base.Exists(strName);
    }

    public bool AliasExists(string strAlias)
    {
      for (int iIndex=0; iIndex<Count; ++iIndex)
      {
        if (this[iIndex].Alias == strAlias)
        {
          return true;
        }
      }

      return false;
    }

    public bool AliasExists(string strAlias, CTestObject testObj)
    {
      for (int iIndex=0; iIndex<Count; ++iIndex)
      {
        if ((this[iIndex].Alias == strAlias) &&
            this[iIndex].InputSignals.Exists(testObj.Name))
        {
          return true;
        }
      }

      return false;
    }


    public CCalculation Find(string strName)
    {
      return (CCalculation)base.Find(strName);
    }


    /// <summary>
    /// On an exception, such as a null testObj with a non-empty collection, a message box is shown.
    /// Null is then returned, as when nothing matches.
    /// </summary>
    public CCalculation Find(string strName, CTestObject testObj)
    {
      try
      {
        for (int iIndex = 0; iIndex < Count; ++iIndex)
        {
          if ((this[iIndex].Name == strName) &&
              (this[iIndex].InputSignals.Exists(testObj.Name)))
          {
            return this[iIndex];
          }
        }
      }
      catch (System.Exception e)
      {
        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Test Systems Corp.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return null;
    }

    public CCalculation FindAlias(string strAlias)
    {
      for (int iIndex=0; iIndex<Count; ++iIndex)
      {
        if (this[iIndex].Alias == strAlias)
        {
          return this[iIndex];
        }
      }

      return null;
    }

    public CCalculation FindAlias(string strAlias, CTestObject testObj)
    {
      for (int iIndex = 0; iIndex < Count; ++iIndex)
      {
        if ((this[iIndex].Alias == strAlias) &&
            this[iIndex].InputSignals.Exists(testObj.Name))
        {
          return this[iIndex];
        }
      }

      return null;
    }

    /// <summary>
    /// Hides the base indexer so callers get CCalculation without casting.
    /// </summary>
    public new CCalculation this[int index]
		{
			get { return (CCalculation)base[index]; }
			set { base[index] = value; }
		}

    /// <summary>
    /// Each child is read into a temporary calculation that serves only as a key; the collection
    /// stores what CreateCalculation returns for it. Children that fail to read or yield null are
    /// skipped. An exception stops the loop, shows a message box and returns false, keeping the
    /// calculations added so far.
    /// </summary>
    protected override bool ReadData(XmlNode node) 
    {
      bool bReturn = true;
      try
      {
        for (int iChild = 0; iChild < node.ChildNodes.Count; ++iChild)
        {
          CCalculation calculation = new CCalculation();
          if (calculation.Read(node.ChildNodes[iChild]))
          {
            CCalculation calc = CalculationReferences.References.CreateCalculation(calculation);
            if (calc != null)
            {
              Add(calc);
            }
          }
        }
      }
      catch (System.Exception e)
      {
        MessageBox.Show("Please copy this information and report this incident to Example Test Systems Corp.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        bReturn = false;
      }

      return bReturn;
    }
  }
}
