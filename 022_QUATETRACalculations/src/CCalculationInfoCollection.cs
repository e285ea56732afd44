/*
 * Holds an ordered list of calculation catalogue entries and the per-class limits used to number
 * their input signals. Write and Read move the whole list through one XML element, whose Count
 * attribute tells Read how many entries to take. Groups, Types, GetCalculationGroup and
 * GetCalculations answer user selections. The filters return new collections holding the same
 * entry objects, not copies. ValidCalculation decides, from the leading letters of a signal name,
 * whether a named entry accepts that signal.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
	public class CCalculationInfoCollection
  {
    //Class Members
		ArrayList m_alstCalculations = new ArrayList();

		//Constant
		public const int CYLINDER_SUPPORTED = 16;
		/// <summary>
		/// These limits fix how many numbered names CreateInputSignals makes per class; for
		/// example, 8 here gives SlowInput1 to SlowInput8.
		/// </summary>
		public const int SLOW_ANALOG_SUPPORTED = 8;
    public const int GENERIC_TEST_OBJECTS_SUPPORTED = 128;
    public const int INTAKE_MANIFOLDS_SUPPORTED = 1;
    public const int EXHAUST_MANIFOLDS_SUPPORTED = 1;
    public const int CRANKSHAFTS_SUPPORTED = 1;
		public const int ENCODERS_SUPPORTED = 1;
    public const int ENGINE_SUPPORTED = 1;
		public const int INJECTORS_SUPPORTED = 16;
		public const int IGNITORS_SUPPORTED = 16;
    
    //Constructors
    public CCalculationInfoCollection()
    {
      Clear();
    }

		//Properties
		public void Clear()
		{
			m_alstCalculations.Clear();
		}

    // Get count
		public int Count
		{
			get {return m_alstCalculations.Count;}
		}

    // Get Calculation info
    public CCalculationInfo this[int index]
    {
      // Out-of-range indexes return null instead of throwing.
      get 
      {
        if(index < 0 || index >= this.Count)
          return null;
        else
          return ((CCalculationInfo) m_alstCalculations[index]);
      }
    }

    // Add new calculation info
    public void Add(CCalculationInfo newCalculationInfo)
    {
      m_alstCalculations.Add(newCalculationInfo);
    }

    // Write function for calculation info

    public void Write(XmlWriter writer)
    {
      writer.WriteStartElement("CCalculationInfoCollection");
      // Count is written before the entries so that Read can loop a known number of times.
      writer.WriteAttributeString("Count", this.Count.ToString());

      for (int i = 0; i < this.Count; i++)
      {
        this[i].Write(writer);
      }

      writer.WriteEndElement();

		
    }

    // Read function from xml reader
    public void Read(XmlReader reader)
    {
  
      this.Clear();

			//Create Calculation Info & read it
      int c = int.Parse(reader.GetAttribute("Count"));

      // An empty element is stepped past and the method returns, whatever Count says.
      if (reader.IsEmptyElement)
      {
        reader.Read();
        return;
      }

			// Exactly Count entries are read. Each Read moves onto an entry's start tag, and
			// CCalculationInfo.Read then consumes the entry through its closing tag.
			for(int i = 0; i < c; i++)
			{
        reader.Read();
				CCalculationInfo newCalcInfo = new CCalculationInfo();
				newCalcInfo.Read(reader);
        
				m_alstCalculations.Add(newCalcInfo);
			}

      // Consumes the collection's own closing tag; ReadEndElement throws if the reader is not on
      // it.
      reader.ReadEndElement();
    } 

    //Get Groups
    public ArrayList Groups
    {
      // Distinct non-empty group names in first-seen order, found by scanning the list built so
      // far for each entry.
      get
      {
				ArrayList tempList = new ArrayList();

        for (int i = 0; i < this.Count; i++)
        {
          bool newGroup = true;

          for (int j = 0; j < tempList.Count; j++)
          {
            if (this[i].Group == tempList[j].ToString())
            {
              newGroup = false;
            }
          }

          if (newGroup && this[i].Group != "")
          {
            tempList.Add(this[i].Group);
          }
        }

        return tempList;
      }
    }
		public ArrayList Types
		{
			// Distinct types in first-seen order; unlike Groups, an empty type is kept.
			get
			{
				ArrayList tempList = new ArrayList();

				for (int i=0;i<this.Count;i++)
				{
					bool newType = true;

					for (int j =0;j<tempList.Count;j++)
					{
						if (this[i].Type == tempList[j].ToString())
						{
							newType = false;
						}
					}

					if (newType)
					{
						tempList.Add(this[i].Type);
					}
				}
				return tempList;
			}	
		}

    public CCalculationInfoCollection GetCalculationGroup(string strGroupName)
    {
      CCalculationInfoCollection calcGroup = new CCalculationInfoCollection();
      // The "All" label collects every entry that has a group, leaving out ungrouped ones. Any
      // other label needs an exact match.
      if (strGroupName == "All")
      {
        for (int i = 0; i < Count; ++i)
        {
          if (this[i].Group != "")
          {
            calcGroup.Add(this[i]);
          }
        }
      }
      else
      {
        for (int i = 0; i < Count; ++i)
        {
          if (this[i].Group == strGroupName)
          {
            calcGroup.Add(this[i]);
          }
        }
      }
      return calcGroup;
    }

    // Get calculations by types
    public CCalculationInfoCollection GetCalculations(string strType, string strGroup, string strSignal)
    {
      // Filters run in turn: type, then group, then signal class. The group filter is skipped for
      // the "Trace" type or the "All Calculation Groups" label. So type "Trace" with group "Knock"
      // keeps every Trace entry, whatever its group.
      CCalculationInfoCollection calcCollection = new CCalculationInfoCollection();

      if (strType == "All Calculation Types")
      {
        for (int i = 0; i < Count; i++)
        {
          calcCollection.Add(this[i]);
        }
      }
      else
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Type == strType)
          {
            calcCollection.Add(this[i]);
          }
        }
      }

      if (strType != "Trace" && strGroup != "All Calculation Groups")
      {
        // Walking backwards keeps RemoveAt from shifting an unvisited entry into the current slot.
        for (int i = calcCollection.Count - 1; i >= 0; i--)
        {
          if (calcCollection[i].Group != strGroup)
          {
            calcCollection.RemoveAt(i);
          }
        }
      }

      if (strSignal != "All Signals")
      {

        for (int i = calcCollection.Count - 1; i >= 0; i--)
        {
          // A signal label not listed here removes nothing.
          switch (strSignal)
          {
            case "Cylinder":
              if (!calcCollection[i].CylinderEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Ignition":
              if (!calcCollection[i].IgnitionEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Injection":
              if (!calcCollection[i].InjectionEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "General":
              if (!calcCollection[i].GeneralEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Engine":
              if (!calcCollection[i].EngineEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Crankshaft":
              if (!calcCollection[i].CrankshaftEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Encoder":
              if (!calcCollection[i].EncoderEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
            case "Slow Analog":
              if (!calcCollection[i].SlowAnalogEnabled)
              {
                calcCollection.RemoveAt(i);
              }
              break;
          }
        }

      }

      return calcCollection;
    }
    /// <summary>
    /// Out-of-range indexes are ignored.
    /// </summary>
    public void RemoveAt(int index)
    {
      if (index < 0 || index >= this.Count)
        return;

      this.m_alstCalculations.RemoveAt(index);
    }


    // Find Calculation Info by UserName
    public CCalculationInfo FindByUserName(string strUserName)
    {
      // Returns the first entry with this user name, or null.
      for (int i = 0; i < this.Count;i++)
      {
        if(this[i].UserName == strUserName)
          return (this[i]);
      }
      
      return null;
    }


    /// <summary>
    /// Unknown user names give false. Prefixes are tested in this order and the first match picks
    /// the flag, so any name starting with "EA" counts as an engine signal. The Substring tests
    /// need the name to be at least as long as each prefix tried, and a null name throws.
    /// </summary>
    public bool ValidCalculation(string strUserName, string strSignal)
    {
      CCalculationInfo calc = FindByUserName(strUserName);

      if (calc == null)
        return false;

      if (strSignal.Substring(0,2) == "EA")
      {
        return calc.EngineEnabled;
      }

      if (strSignal.StartsWith("Generic", StringComparison.Ordinal))
      {
        return calc.GeneralEnabled;
      }

      if (strSignal.Substring(0,5) == "Coil_")
      {
        return calc.IgnitionEnabled;
      }

      if (strSignal.Substring(0,7) == "Encoder")
      {
        return calc.EncoderEnabled;
      }

      if (strSignal.Substring(0,8) == "Injector")
      {
        return calc.InjectionEnabled;
      }

      if (strSignal.Substring(0,8) == "Cylinder")
      {
        return calc.CylinderEnabled;
      }

      if (strSignal.Substring(0,10) == "Crankshaft")
      {
        return calc.CrankshaftEnabled;
      }

      // These prefixes match the "SlowInput", "IntakeManifold" and "ExhaustManifold" names that
      // CreateInputSignals produces, as well as the spaced forms.
      if (strSignal.StartsWith("SlowInput", StringComparison.Ordinal) || strSignal.StartsWith("Slow Input", StringComparison.Ordinal))
      {
        return calc.SlowAnalogEnabled;
      }

      if (strSignal.StartsWith("IntakeManifold", StringComparison.Ordinal) || strSignal.StartsWith("Intake Manifold", StringComparison.Ordinal))
      {
        return calc.GeneralEnabled;
      }

      if (strSignal.StartsWith("ExhaustManifold", StringComparison.Ordinal) || strSignal.StartsWith("Exhaust Manifold", StringComparison.Ordinal))
      {
        return calc.GeneralEnabled;
      }

      // A name matching no prefix is not valid for any entry.
      return false;

    }

	}
}
