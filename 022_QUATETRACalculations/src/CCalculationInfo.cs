/*
 * Describes one entry of a calculation catalogue: its system and user names, type, group, and a
 * flag for each signal class it accepts. Write and Read move these fields to and from a
 * CCalculationInfo XML element. When Read reaches the entry's end tag, it derives input signal
 * names from the flags and the limits in CCalculationInfoCollection. It then builds display names
 * by prefixing each signal with SystemName. So Count and DisplayNames are filled only after a
 * completed Read, or after calling the two Create methods, signals first.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	public class CCalculationInfo
  {
    //Class Members

    private string m_strSysName;
    private string m_strUserName;
    /// <summary>
    /// Filled only by CreateDisplayNames. The getter hands out this list itself, so changes made by
    /// callers alter the entry.
    /// </summary>
    private ArrayList m_displayNames = new ArrayList();
    private string m_strType;
    private string m_strGroup;
    private bool m_bCylinder;
    private bool m_bIgnition;
    private bool m_bInjection;
    private bool m_bGeneral;
    private bool m_bEngine;
    private bool m_bCrankshaft;
    private bool m_bEncoder;
    private bool m_bSlowAnalog;
    /// <summary>
    /// Signal names derived from the flags. The list is never cleared, so a second
    /// CreateInputSignals call appends a duplicate run.
    /// </summary>
    private ArrayList m_inputSignals = new ArrayList();

    //Constructors & Destructor
    public CCalculationInfo() { }

    //Properties


    // Get Count
    public int Count
    {
       // Counts display names, not fields or flags; it stays zero until CreateDisplayNames has
       // run.
       get { return m_displayNames.Count; }
    }

    // SystemName
    public string SystemName
    {
      get { return m_strSysName; }
      set { m_strSysName = value; }
    }

    // UserName
    public string UserName
    {
      get { return m_strUserName; }
      set { m_strUserName = value;  }
    }

    // Display Names
    public ArrayList DisplayNames
    {
      get { return m_displayNames; }
    }

    // Type
    public string Type
    {
      get { return m_strType; }
      set { m_strType = value; }
    }

    // Group
    public string Group
    {
      get { return m_strGroup; }
      set { m_strGroup = value; }
    }

    // Cylinder
    public bool CylinderEnabled
    {
      get { return m_bCylinder; }
      set { m_bCylinder = value; }
    }

    // Ignition
    public bool IgnitionEnabled
    {
      get { return m_bIgnition; }
      set { m_bIgnition = value; }
    }

    // Injection
    public bool InjectionEnabled
    {
      get { return m_bInjection; }
      set { m_bInjection = value; }
    }

    // General
    public bool GeneralEnabled
    {
      get { return m_bGeneral; }
      set { m_bGeneral = value; }
    }

    // Engine
    public bool EngineEnabled
    {
      get { return m_bEngine; }
      set { m_bEngine = value; }
    }

    // Crankshaft
    public bool CrankshaftEnabled
    {
      get { return m_bCrankshaft; }
      set { m_bCrankshaft = value; }
    }

    // Encoder
    public bool EncoderEnabled
    {
      get { return m_bEncoder; }
      set { m_bEncoder = value; }
    }

    // Slow Analog
    public bool SlowAnalogEnabled
    {
      get { return m_bSlowAnalog; }
      set { m_bSlowAnalog = value; }
    }

    // Write calculation info to XML
    public void Write(XmlWriter writer)
    {
      // Each field becomes a child element with text content. Flags are written with bool.ToString
      // as "True" or "False", a form that Boolean.Parse in ReadElement accepts. Signal and display
      // names are not written, because Read rebuilds them.
      writer.WriteStartElement("CCalculationInfo");
      writer.WriteAttributeString("SystemName", this.SystemName);

      writer.WriteStartElement("UserName");
      writer.WriteString(this.UserName);
      writer.WriteEndElement();

      writer.WriteStartElement("Type");
      writer.WriteString(this.Type);
      writer.WriteEndElement();

      writer.WriteStartElement("Group");
      writer.WriteString(this.Group);
      writer.WriteEndElement();

      writer.WriteStartElement("Cylinder");
      writer.WriteString(this.CylinderEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("Ignition");
      writer.WriteString(this.IgnitionEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("Injection");
      writer.WriteString(this.InjectionEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("General");
      writer.WriteString(this.GeneralEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("Engine");
      writer.WriteString(this.EngineEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("Crankshaft");
      writer.WriteString(this.CrankshaftEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("Encoder");
      writer.WriteString(this.EncoderEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteStartElement("SlowAnalog");
      writer.WriteString(this.SlowAnalogEnabled.ToString());
      writer.WriteEndElement();

      writer.WriteEndElement();
    }

    // Read calculation info from XML
    public void Read(XmlReader reader)
    {
      // The reader must be on the entry's start tag, where the SystemName attribute is read before
      // the reader moves on.
      this.SystemName = reader.GetAttribute("SystemName");


      // Child elements go to ReadElement. The loop returns at the first end tag it meets, treating
      // it as the entry's own closing tag, and only then builds signals and display names.
      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:    // The node is an element.
            ReadElement(reader);
            break;
          case XmlNodeType.EndElement: // End of the element.
            CreateInputSignals();
            CreateDisplayNames();
            return;
        }
      }
    }

    // Create display names from the input signals
    public void CreateDisplayNames()
    {
      // Each display name is SystemName followed by a signal name; for example "Knock" and
      // "Cylinder3" give "KnockCylinder3". Calling this twice adds every name twice.
      for (int i = 0; i < this.m_inputSignals.Count; i++)
        m_displayNames.Add(this.SystemName + this.m_inputSignals[i]);
    }

    // Create input signals
    public void CreateInputSignals()
    {
      // Signals are appended class by class in a fixed order: cylinders, coils, injectors, generic
      // objects with the two manifolds, crankshaft, encoder, engine, slow inputs. With only
      // CylinderEnabled set, this yields Cylinder1 to Cylinder16. GeneralEnabled alone yields 128
      // Generic names plus IntakeManifold1 and ExhaustManifold1, 130 in all.
      string tempString = "";

	  	if(this.CylinderEnabled == true)
			{
				for(int c = 1; c<=CCalculationInfoCollection.CYLINDER_SUPPORTED; c++)
				{
					tempString = "Cylinder" + c.ToString();
					m_inputSignals.Add(tempString);
				}
			}
			if(this.IgnitionEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.IGNITORS_SUPPORTED; c++)
				{
					tempString = "Coil_" + c.ToString();
					m_inputSignals.Add(tempString);
				}

			}
			if(this.InjectionEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.INJECTORS_SUPPORTED; c++)
				{
					tempString = "Injector" + c.ToString();
					m_inputSignals.Add(tempString);
				}
				
			}
		
			if(this.GeneralEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.GENERIC_TEST_OBJECTS_SUPPORTED; c++)
				{
					tempString = "Generic" + c.ToString();
					m_inputSignals.Add(tempString);
				}
				for(int c = 1; c<=CCalculationInfoCollection.INTAKE_MANIFOLDS_SUPPORTED; c++)
				{
					tempString = "IntakeManifold" + c.ToString();
					m_inputSignals.Add(tempString);
				}
				for(int c = 1; c<=CCalculationInfoCollection.EXHAUST_MANIFOLDS_SUPPORTED; c++)
				{
					tempString = "ExhaustManifold" + c.ToString();
					m_inputSignals.Add(tempString);
				}
			}
		
			if(this.CrankshaftEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.CRANKSHAFTS_SUPPORTED; c++)
				{
					tempString = "Crankshaft" + c.ToString();
					m_inputSignals.Add(tempString);
				}
			}
		
			if(this.EncoderEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.ENCODERS_SUPPORTED; c++)
				{
					tempString = "Encoder" + c.ToString();
					m_inputSignals.Add(tempString);
				}

			}
      if (this.EngineEnabled == true)
      {
        // The engine signal is the bare name "EA" with no number, which ValidCalculation
        // recognises by its first two letters.
        for (int c = 1; c <= CCalculationInfoCollection.ENGINE_SUPPORTED; c++)
        {
          tempString = "EA" ;
          m_inputSignals.Add(tempString);
        }
      }
			
			if(this.SlowAnalogEnabled == true)
			{	
				for(int c = 1; c<=CCalculationInfoCollection.SLOW_ANALOG_SUPPORTED; c++)
				{
					tempString = "SlowInput" + c.ToString();
					m_inputSignals.Add(tempString);
				}

			}

    }

    // Read Element of XML
    private void ReadElement(XmlReader reader)
    {
      // Tag names must match the ones Write uses. An unknown tag only raises a message box. Flag
      // text other than true or false, in any letter case, makes Boolean.Parse throw
      // FormatException, which is not caught here.
      switch (reader.Name)
      {
        case "UserName":
          this.UserName = reader.ReadString();
          break;

        case "Type":
          this.Type = reader.ReadString();
          break;

        case "Group":
          this.Group = reader.ReadString();
          break;

        case "Cylinder":
          this.CylinderEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "Ignition":
          this.IgnitionEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "Injection":
          this.InjectionEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "General":
          this.GeneralEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "Engine":
          this.EngineEnabled = Boolean.Parse(reader.ReadString());
          break;


        case "Crankshaft":
          this.CrankshaftEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "Encoder":
          this.EncoderEnabled = Boolean.Parse(reader.ReadString());
          break;

        case "SlowAnalog":
          this.SlowAnalogEnabled = Boolean.Parse(reader.ReadString());
          break;
        
        default:
          MessageBox.Show("Unrecognized Element", "CCaclualtion Info");
          break;
      }
    }

	}
}
