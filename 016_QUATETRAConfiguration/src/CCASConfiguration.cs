namespace QUATETRA.Configuration
{
	using System;
	using System.Collections;
	using System.Xml;
	using System.Text;
	using System.Windows.Forms;
	using QUATETRA.FileIO;
	using QUATETRA.Engine;
	using QUATETRA.Instruments;
	using QUATETRA.Wiring;
	using QUATETRA.Units;

	/// <summary>
	/// This object represents the configuration on the CAS (V4.3.x, 5.1, 5.2, ...)
	/// side for QUATETRA.
	/// </summary>
	public class CCASConfiguration : CXmlSerialize
	{
		#region Private Member Variables
		private CEngine		m_engine;
		private CInstruments	m_instruments;
		private CWiring		m_wiring;
		private CCommonSettings m_commonSettings;
		private string		m_strCalcSetName;
		private string		m_strVersion;
		private string		m_strTestDate;
		#endregion
		#region Constructors
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public CCASConfiguration()
		{
			// Any failure is reported in a message box and construction still completes, so
			// members created after the failing step stay null.
			try
			{
				// Create the member objects.
				m_engine = new CEngine();
				m_instruments = new CInstruments();
				m_wiring = new CWiring();
				CommonSettings = new CCommonSettings();
				CalcSetName = "";
				Version = "";
				TestDate = "";

				// Set Xml element.
				XmlName = "CAS_Config";
			}
			catch(Exception ex)
			{
				// Failures are shown to the user and not rethrown.
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Constructor.  Copies the passed in object.
		/// </summary>
		/// <param name="configuration">Object to copy from.</param>
		public CCASConfiguration(CCASConfiguration configuration)
		{
			try
			{
				// Copy member objects.
				m_engine = new CEngine(configuration.Engine);
				// The copied engine is refreshed so that tests reference the copy's own cylinders.
				m_engine.Refresh();  //Refresh any tests witn associated cylinders
				m_instruments = new CInstruments(configuration.Instruments);
				m_wiring = new CWiring(configuration.Wiring);
				// The common settings are shared with the source object rather than duplicated.
				CommonSettings = configuration.CommonSettings;
				CalcSetName = configuration.CalcSetName;
				Version = configuration.Version;
				TestDate = configuration.TestDate;

				// Set Xml element.
				XmlName = "CAS_Config";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
		#region Accessors
		/// <summary>
		/// Property to get/set the calculated set name.
		/// </summary>
		public string CalcSetName
		{
			get
			{
				return(m_strCalcSetName);
			}
			set
			{
				m_strCalcSetName = value;
			}
		}
		/// <summary>
		/// Property to get/set the engine.
		/// </summary>
		public CEngine Engine
		{
			get
			{
				return(m_engine);
			}
			set
			{
				m_engine = value;
			}
		}
		/// <summary>
		/// Property to get/set the instruments.
		/// </summary>
		public CInstruments Instruments
		{
			get
			{
				return(m_instruments);
			}
			set
			{
				m_instruments = value;
			}
		}
		/// <summary>
		/// Property to get/set the wiring.
		/// </summary>
		public CWiring Wiring
		{
			get
			{
				return(m_wiring);
			}
			set
			{
				m_wiring = value;
			}
		}
		/// <summary>
		/// Property to get/set the common settings.
		/// </summary>
		public CCommonSettings CommonSettings
		{
			get
			{
				return(m_commonSettings);
			}
			set
			{
				m_commonSettings = value;
			}
		}
		/// <summary>
		/// Property to get/set the version.
		/// </summary>
		public string Version
		{
			get
			{
				return(m_strVersion);
			}
			set
			{
				m_strVersion = value;
			}
		}
		/// <summary>
		/// Property to get/set the test date.
		/// </summary>
		public string TestDate
		{
			get
			{
				return(m_strTestDate);
			}
			set
			{
				m_strTestDate = value;
			}
		}
		#endregion

		#region Overiden CXmlSerialize Methods
		/// <summary>
		/// Method to process calculations.
		/// Empty since this should NOT be called.
		/// </summary>
		public void Process()
		{
			// Empty (no one should call this)!
		}
		/// <summary>
		/// Always false. Callers use it to pick the volume method text in the report.
		/// </summary>
		public bool CalculatingMEPCalcs()
		{
			return false;
		}
		public bool Is52OrGreater()
		{
			// The version string may start with "cas" followed by one separator character, which
			// is skipped. The character at index 1 of what remains is then treated as the
			// major/minor separator. A version with a single character, or with non-numeric parts,
			// makes this method throw.
			bool IS52OrGreater = false;
			string version = Version;
			// Lowercasing lets the "cas" prefix match in any case.
			version = version.ToLower();
			if(version.IndexOf("cas") == 0)
			{ 
				// Substring(4) skips "cas" plus one separator character.
				version = version.Substring(4);
			}
			if(version[0] != '3')
			{
				char ch = version[1];
				string[] strValues = version.Split(ch);
				for(int i = 0; i < strValues.Length; i++)
				{
					strValues[i] = strValues[i].Trim();
				}
				int majorVersion = Convert.ToInt32(strValues[0]);
				int minorVersion = Convert.ToInt32(strValues[1]);
				
				IS52OrGreater = (majorVersion < 5 || minorVersion < 2) ? false : true;
			}
			else
			{
				IS52OrGreater = false;
			}

			return IS52OrGreater;
		}
		#endregion
		#region Protected Methods
		/// <summary>
		/// Method to write data to xml node.
		/// </summary>
		/// <param name="doc">Xml document associated with node.</param>
		/// <param name="node">Node to add data to.</param>
		/// <returns>True if successful.  Otherwise, False.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bSuccessful = true;
			try
			{
				//Create node.
				XmlNode thisNode = doc.CreateElement("dt:CAS_Config","urn:schemas-microsoft-com:datatypes");
				// The locale is fixed, so numbers written by the child objects are expected to use
				// the en-US format whatever the machine culture.
				AddAttribute(doc, thisNode, "Locale", "en-US");
				// The version attribute is written as stored, prefix included.
				AddAttribute(doc, thisNode, "Version", Version);
				// The date attribute is written as stored.
				AddAttribute(doc, thisNode, "Date", TestDate);

				// A failing child write does not stop the remaining writes. It only makes the
				// method return false.
				if(!Engine.Write(doc, thisNode))
				{
					bSuccessful = false;
				}
				if(!Instruments.Write(doc, thisNode))
				{
					bSuccessful = false;
				}
				if(!Wiring.Write(doc, thisNode))
				{
					bSuccessful = false;
				}

				// Calculation settings are nested under their own element so that ReadData can
				// pick them out by the name "Calculations".
				XmlNode calcNode = doc.CreateElement("Calculations");
				AddAttribute(doc, calcNode, "CalcSetName", CalcSetName);
				if(!CommonSettings.Write(doc, calcNode))
				{
					bSuccessful = false;
				}
				thisNode.AppendChild(calcNode);
				
				//Append new node to passed in node.
				node.AppendChild(thisNode);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bSuccessful = false;
			}
			return(bSuccessful);
		}
		/// <summary>
		/// Method to read data from xml node.
		/// </summary>
		/// <param name="node">Xml node with data to read.</param>
		/// <returns>True if successful.  Otherwise, False.</returns>
		protected override bool ReadData(XmlNode node)
		{
			//if there are no childnodes then return false, else continue
			if(node.ChildNodes.Count <= 0)
				return false;

			// Only the first child of the node is read. The attributes and children of any later
			// siblings are ignored.
			Version = GetAttribute(node.ChildNodes[0], "Version", "");
			// A missing attribute reads as an empty string.
			TestDate = GetAttribute(node.ChildNodes[0], "Date", "");

			// Locate the childnodes
			for(int i=0;i<node.ChildNodes[0].ChildNodes.Count;i++)
			{
				// Read the objects from xml. 
				Engine.Read(node.ChildNodes[0].ChildNodes[i]);
				// Every child is offered to the engine, instruments and wiring. Each reader is
				// relied on to ignore elements that are not its own.
				Instruments.Read(node.ChildNodes[0].ChildNodes[i]);
				Wiring.Read(node.ChildNodes[0].ChildNodes[i]);
	
				// Read in Calculations
				if(node.ChildNodes[0].ChildNodes[i].Name == "Calculations")
				{
					CalcSetName = GetAttribute(node.ChildNodes[0].ChildNodes[i], "CalcSetName", "");
					for(int j=0;j<node.ChildNodes[0].ChildNodes[i].ChildNodes.Count;j++)
					{
						// Every child of Calculations is passed to CommonSettings.Read.
						string nodeName = node.ChildNodes[0].ChildNodes[i].ChildNodes[j].Name;
						this.CommonSettings.Read(node.ChildNodes[0].ChildNodes[i].ChildNodes[j]);
					}
				}
			}
			// Refresh configuration.
			Refresh();
			// Returns true even when parts of the content were not recognised. False comes only
			// from a node with no children.
			return(true);
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// This method will refresh all objects that are cross-referenced 
		/// with other objects.  For example, this method will refresh 
		/// test objects that reference cylinders, intake manifolds, ect.
		/// so that all objects in the configuration will be completely
		/// loaded and ready for use.  This method is intened to be used 
		/// any time an object is added/removed.
		/// </summary>
		public void Refresh()
		{
			try
			{
				// Wiring cannot be linked without all three parts, so a partly built configuration
				// is left unlinked.
				if(Engine == null || Instruments == null || Wiring == null)
				{
					// Returning early skips both the engine refresh and the wiring links.
					return;
				}
				// Do engine first.
				Engine.Refresh();

				// Do wires next.
				for(int i = 0; i < Wiring.Wires.Count; ++i)
				{
					// Null entries in the wire list are skipped.
					CWire wire = Wiring.Wires[i];
					if(wire != null)
					{
						// Test object.
						CTestObject testObject = Engine.FindTestObject(wire.TestObject.Name);
						if(testObject != null)
						{
							// The test object takes the wire's alias and is marked as wired.
							// Report sections later filter on IsWired.
							testObject.Alias = wire.Alias;
							testObject.IsWired = true;
							wire.TestObject = testObject;
						}

						// Instruments.
						if(wire.Type == WireTypes.Analog || wire.Type == WireTypes.SlowAnalog)
						{
							// From transducers.
							CInstrument instrument = Instruments.FindTransducer(wire.Transducer.Name);
							if(instrument != null)
							{
								if(instrument.Type == InstrumentTypes.RelativeGenericTransducer ||  
									instrument.Type == InstrumentTypes.RelativePressureTransducer) 
								{
									// IsRelative is only ever set to true here. It is never
									// cleared when the transducer is not relative.
									wire.IsRelative = true;
								}
								// The cast assumes FindTransducer only returns transducers.
								wire.Transducer = (CTransducer)instrument;
							}

							// From conditioners.
							CInstrument conditioner = Instruments.FindConditioner(wire.Conditioner.Name);
							if(conditioner != null)
							{
								// The conditioner is replaced only when a match is found.
								wire.Conditioner = conditioner;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// This method will convert the CAS name   
		/// to a HTML style name.
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public string ConvertName(string strName)
		{
			try
			{
				// These five names are compared case-sensitively, before lowercasing, so only
				// these exact spellings are mapped. Other casings fall through to the lowercase
				// rules.
				if("Dwell" == strName)
					return("DWELL");
				if("ESCMAIN" == strName)
					return("ESCMain");
				if("EECMAIN" == strName)
					return("EECMain");
				if("EDCMAIN" == strName)
					return("EDCMain");
				if("EDTMAIN" == strName)
					return("EDTMain");

				// From here on, matching ignores case. Any name with no rule is returned
				// unchanged.
				string strData = strName.ToLower();
				if("ase" == strData)
					return("ASE-OL");

				if("avg" == strData)
					return("Average");

				if(("burn1" == strData) || 
					("burn2" == strData) ||
					("burn3" == strData) ||
					("burn4" == strData) ||
					("burn5" == strData) ||
					("burn6" == strData))
					return("Burn");

				if(("ca1" == strData) || 
					("ca2" == strData) ||
					("ca3" == strData) ||
					("ca4" == strData) ||
					("ca5" == strData) ||
					("ca6" == strData) ||
					("ca7" == strData))
					return("CA");

				if("crim1" == strData)
					return("IMPilot");
				if("crim2" == strData)
					return("IMPre");
				if("crim3" == strData)
					return("IMMain");
				if("crim4" == strData)
					return("IMPost1");
				if("crim5" == strData)
					return("IMPost2");

				if("crsac1" == strData)
					return("SACPilot1");
				if("crsac2" == strData)
					return("SACPilot2");
				if("crsac3" == strData)
					return("SACMain");
				if("crsac4" == strData)
					return("SACPost1");
				if("crsac5" == strData)
					return("SACPost2");

				if("crsat1" == strData)
					return("SATPilot1");
				if("crsat2" == strData)
					return("SATPilot2");
				if("crsat3" == strData)
					return("SATMain");
				if("crsat4" == strData)
					return("SATPost1");
				if("crsat5" == strData)
					return("SATPost2");

				if("crsec1" == strData)
					return("SECPilot1");
				if("crsec2" == strData)
					return("SECPilot2");
				if("crsec3" == strData)
					return("SECMain");
				if("crsec4" == strData)
					return("SECPost1");
				if("crsec5" == strData)
					return("SECPost2");

				if("crssc1" == strData)
					return("SSCPilot1");
				if("crssc2" == strData)
					return("SSCPilot2");
				if("crssc3" == strData)
					return("SSCMain");
				if("crssc4" == strData)
					return("SSCPost1");
				if("crssc5" == strData)
					return("SSCPost2");

				if("cycle" == strData)
					return("CycleNumber");

				if("encodererrors" == strData)
					return("EncErrors");

				if(("esmode" == strData) || ("engesmode" == strData))
					return("ESMode");

				if(("hrburn1" == strData) || 
					("hrburn2" == strData) ||
					("hrburn3" == strData) ||
					("hrburn4" == strData) ||
					("hrburn5" == strData))
					return("HRBURN");
				if(("dzburn1" == strData) || 
					("dzburn2" == strData) ||
					("dzburn3" == strData) ||
					("dzburn4" == strData) ||
					("dzburn5" == strData))
					return("DZBURN");
				if(("hrca1" == strData) || 
					("hrca2" == strData) ||
					("hrca3" == strData) ||
					("hrca4" == strData) ||
					("hrca5" == strData))
					return("HRCA");
				if(("dzca1" == strData) || 
					("dzca2" == strData) ||
					("dzca3" == strData) ||
					("dzca4" == strData) ||
					("dzca5" == strData))
					return("DZCA");
 
				if("hrtot" == strData) 
					return("HRTOT");
				if("igpp" == strData) 
					return("IGPP Delay");
				if("imbal" == strData) 
					return("IMEPIMBAL");

				if("lmrohr" == strData)
					return("LMRoHR");
				if(("locmaxriseirpm" == strData) ||
					("lmrocirpm" == strData))
					return("LMRocIRpm");
				if("knockamplitude" == strData) 
					return("Knock Amplitude");
				if("knockfreq" == strData) 
					return("Knock Frequency");
				if("knockint" == strData) 
					return("Knock Intensity");
				if("knockintsquared" == strData) 
					return("Knock Int-Squared");
				if("knockmeter" == strData) 
					return("Knock Meter");
				if("knockpeak" == strData) 
					return("Knock Pk-Pk");
				if(("knockwdw" == strData) || ("knockwindow" == strData))
					return("Knock Window");

				if("lse" == strData) 
					return("LSE-OL");
				if(("map" == strData) || ("prestrace" == strData))
					return("RAW");
				if("maxirpm" == strData) 
					return("MaxIRpm");
				if("maxrise" == strData) 
					return("Max Rise");
				if(("maxriseirpm" == strData) || ("mrocirpm" == strData))
					return("MRocIRpm");
				if("maxriseloc" == strData) 
					return("Max Rise Loc");
				if("minirpm" == strData) 
					return("MinIRpm");
				if("minpeak" == strData) 
					return("MINPEAK");
				if("mrohr" == strData) 
					return("MRoHR");
				if(("msr1" == strData) || 
					("msr2" == strData) ||
					("msr3" == strData) ||
					("msr4" == strData) ||
					("msr5" == strData) ||
					("msr6" == strData) ||
					("msr7" == strData) ||
					("msr8" == strData) ||
					("msr9" == strData) ||
					("msr10" == strData))
						return("MSR");
				if("peakloc" == strData) 
					return("Peak Loc");
				if("pctlow" == strData) 
					return("IMEPPctLow");
				if("pctmisfires" == strData) 
					return("IMEPPctMis");
				if("siknock" == strData) 
					return("SIKNOCK");
				// Any name starting with this prefix maps to "Msr", whatever follows it.
				if(strData.StartsWith("slowspeedval"))
					return("Msr");
				if("trace" == strData) 
					return("RAW");
				if("totlow" == strData) 
					return("IMEPTotLow");
				if("totmisfires" == strData) 
					return("IMEPTotMis");
				if("use" == strData) 
					return("USE-OL");

				if(("matlab1" == strData) ||
				   ("matlab2" == strData) ||
				   ("matlab3" == strData) ||
				   ("matlab4" == strData) ||
				   ("matlab5" == strData) ||
				   ("matlab6" == strData) ||
				   ("matlab7" == strData) ||
				   ("matlab8" == strData) ||
				   ("matlab9" == strData) ||
				   ("matlab10" == strData) ||
				   ("matlab11" == strData) ||
				   ("matlab12" == strData) ||
				   ("matlab13" == strData) ||
				   ("matlab14" == strData) ||
				   ("matlab15" == strData) ||
				   ("matlab16" == strData) ||
				   ("matlab17" == strData) ||
				   ("matlab18" == strData) ||
				   ("matlab19" == strData) ||
				   ("matlab20" == strData) ||
				   ("matlab21" == strData) ||
				   ("matlab22" == strData) ||
				   ("matlab23" == strData) ||
				   ("matlab24" == strData) ||
				   ("matlab25" == strData) ||
				   ("matlab26" == strData) ||
				   ("matlab27" == strData) ||
				   ("matlab28" == strData) ||
				   ("matlab29" == strData) ||
				   ("matlab30" == strData) ||
				   ("matlab31" == strData) ||
				   ("matlab32" == strData))
					return("Matlab");


				if(("edc1" == strData) ||
				   ("edc2" == strData) ||
				   ("edc3" == strData) ||
				   ("edc4" == strData) ||
				   ("edc5" == strData) ||
				   ("edc6" == strData) ||
				   ("edc7" == strData) ||
				   ("edc8" == strData) ||
				   ("edc9" == strData) ||
				   ("edc10" == strData))
					return("EDC");

				if(("edt1" == strData) ||
				   ("edt2" == strData) ||
				   ("edt3" == strData) ||
				   ("edt4" == strData) ||
				   ("edt5" == strData) ||
				   ("edt6" == strData) ||
				   ("edt7" == strData) ||
				   ("edt8" == strData) ||
				   ("edt9" == strData) ||
				   ("edt10" == strData))
					return("EDT");

				if(("eec1" == strData) ||
				   ("eec2" == strData) ||
				   ("eec3" == strData) ||
				   ("eec4" == strData) ||
				   ("eec5" == strData) ||
				   ("eec6" == strData) ||
				   ("eec7" == strData) ||
				   ("eec8" == strData) ||
				   ("eec9" == strData) ||
				   ("eec10" == strData))
					return("EEC");

				if(("esc1" == strData) ||
				   ("esc2" == strData) ||
				   ("esc3" == strData) ||
				   ("esc4" == strData) ||
				   ("esc5" == strData) ||
				   ("esc6" == strData) ||
				   ("esc7" == strData) ||
				   ("esc8" == strData) ||
				   ("esc9" == strData) ||
				   ("esc10" == strData))
					return("ESC");
			
				// Unknown names pass through in their original casing.
				return(strName);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return(strName);
		}
		/// <summary>
		/// This method will get the full calculation 
		/// name in the representation used by CAS.
		/// </summary>
		/// <param name="strName"></param>
		/// <returns></returns>
		public string GetFullAlias(string strName)
		{
			try
			{
				// These 4 enclosure types are returned unchanged.
				if(strName.StartsWith("ESC"))
					return(strName);
				if(strName.StartsWith("EEC"))
					return(strName);
				if(strName.StartsWith("EDC"))
					return(strName);
				if(strName.StartsWith("EDT"))
					return(strName);

				// Every comparison after this point uses the lowercased name, so the lookups are
				// case-insensitive.
				string strOriginalName = strName;
				strName = strName.ToLower();

				if("burn1" == strName)
				{
					// The percentages are stored as fractions, so multiplying by 100 gives whole
					// numbers. PadLeft keeps at least two digits. For example, start 0.05 and end
					// 0.9 give "Burn0590".
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[0] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[0] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("burn2" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[1] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[1] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("burn3" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[2] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[2] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("burn4" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[3] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[3] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("burn5" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[4] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[4] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("burn6" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[5] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[5] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("Burn" + strStartValue + strEndValue);
				}

				if("ca1" == strName)
				{
					// Each CA name maps to a fixed index in CAOfPercentageValues. The value is
					// printed as a percentage padded to two digits, for example 0.5 gives "CA50".
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[1] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca2" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[2] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca3" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[3] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca4" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[4] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca5" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[5] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca6" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[0] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("ca7" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.CAOfPercentageValues[6] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("CA" + strValue);
				}

				if("hrburn1" == strName)
				{
					// HR burn names use the HR percentage arrays, formatted the same way as the
					// plain burn names.
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[0] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[0] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("HRBURN" + strStartValue + strEndValue);
				}

				if("hrburn2" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[1] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[1] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("HRBURN" + strStartValue + strEndValue);
				}

				if("hrburn3" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[2] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[2] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("HRBURN" + strStartValue + strEndValue);
				}

				if("hrburn4" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[3] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[3] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("HRBURN" + strStartValue + strEndValue);
				}

				if("hrburn5" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[4] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[4] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("HRBURN" + strStartValue + strEndValue);
				}

				if("hrca1" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[0] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("HRCA" + strValue);
				}

				if("hrca2" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[1] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("HRCA" + strValue);
				}

				if("hrca3" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[2] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("HRCA" + strValue);
				}

				if("hrca4" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[3] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("HRCA" + strValue);
				}

				if("hrca5" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[4] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("HRCA" + strValue);
				}

				if("dzburn1" == strName)
				{
					// DZ burn names read the same HR percentage arrays as HRBURN. Only the prefix
					// differs.
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[0] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[0] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("DZBURN" + strStartValue + strEndValue);
				}

				if("dzburn2" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[1] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[1] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("DZBURN" + strStartValue + strEndValue);
				}

				if("dzburn3" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[2] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[2] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("DZBURN" + strStartValue + strEndValue);
				}

				if("dzburn4" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[3] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[3] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("DZBURN" + strStartValue + strEndValue);
				}

				if("dzburn5" == strName)
				{
					string strStartValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentStartValues[4] * 100);
					strStartValue = strStartValue.PadLeft(2, '0');

					string strEndValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRPercentEndValues[4] * 100);
					strEndValue = strEndValue.PadLeft(2, '0');

					return("DZBURN" + strStartValue + strEndValue);
				}

				if("dzca1" == strName)
				{
					// DZCA names read the same HR CA percentages as HRCA. Only the prefix differs.
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[0] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("DZCA" + strValue);
				}

				if("dzca2" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[1] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("DZCA" + strValue);
				}

				if("dzca3" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[2] * 100);
					// Index pairs for the DZ and HR names must stay aligned with the HR array
					// lengths, otherwise an out-of-range index is raised and reported.
					strValue = strValue.PadLeft(2, '0');

					return("DZCA" + strValue);
				}

				if("dzca4" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[3] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("DZCA" + strValue);
				}

				if("dzca5" == strName)
				{
					string strValue = System.Convert.ToString(CommonSettings.CommonAttributes.BurnCommonAttributes.HRCAOfPercentageValues[4] * 100);
					strValue = strValue.PadLeft(2, '0');

					return("DZCA" + strValue);
				}

				if("msr1" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[0]);

				// Each msr slot needs a matching entry in Angles, otherwise the lookup throws and
				// is reported.
				if("msr2" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[1]);

				if("msr3" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[2]);

				if("msr4" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[3]);

				if("msr5" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[4]);

				if("msr6" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[5]);

				if("msr7" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[6]);

				if("msr8" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[7]);

				if("msr9" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[8]);

				if("msr10" == strName)
					return("MSR@" + CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[9]);
 
			
				// Names without a parameter-dependent form fall back to the fixed display name
				// mapping.
				return(ConvertName(strOriginalName));
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// This is reached only after an exception, and it returns the name as it was when the
			// exception occurred, which may already be lowercased.
			return(strName);
		}

		#endregion

		#region Private Mehtods for Generating the CAS Config Report

		/// <summary>
		/// Creates the string for the 'Engine : Type' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Engine : Type' section of the report.</returns>
		private static string CreateEngineTypeSection(CCASConfiguration config)
		{
			// Every section builds its own text and returns it, even on failure.
			StringBuilder builder = new StringBuilder();

			try
			{
				if (config==null)
				{
					// A null configuration produces a one-line notice instead of the section.
					return "CAS Configuration is unavailable.\n";
				}

				// Create the header for the Engine : Type section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Engine : Type"));

				// The engine identity fields are printed as stored.
				builder.Append("   Engine Name             : " + config.Engine.Name + "\n");
				builder.Append("   Manufacturer            : " + config.Engine.Manufacturer + "\n");
				builder.Append("   Type                    : " + config.Engine.TypeComments + "\n");
				builder.Append("   Serial Number           : " + config.Engine.SerialNumber + "\n");
				builder.Append("   Engine Type             : " + config.Engine.IgnitionType.ToString() + " Ignited\n");
				// The count includes every cylinder in the collection.
				builder.Append("   Number of Cylinders     : " + config.Engine.Cylinders.Count.ToString() + "\n");
				// Any stroke type other than TwoStroke is reported as four strokes.
				builder.Append("   Strokes Per Cycle       : " + ((config.Engine.StrokeType == EngineStrokeTypes.TwoStroke) ? "2" : "4") + "\n");
				// The cycle always spans 720 degrees from CycleBegin, whatever the stroke type.
				// For example, -360 prints as "-360 -> +360 degrees".
				builder.Append("   Engine Cycle Definition : " + string.Format("{0} -> +{1} degrees\n", config.CommonSettings.LoggingSettings.CycleBegin, config.CommonSettings.LoggingSettings.CycleBegin + 720));
				// Only Compression (direct injection) is reported as direct. Every other ignition type prints
				// multi-point.
				builder.Append("   Injection               : " + ((config.Engine.IgnitionType == EngineIgnitionTypes.Compression) ? "Direct Injection" : "Multi Point Injection") + "\n");
				// Firing indicators are reported as Yes or No from UseFiringIndicators.
				builder.Append("   Firing Indicators       : " + ((config.Engine.UseFiringIndicators) ? "Yes" : "No") + "\n");

				// The coil listing appears only for distributor spark ignition with Multifire set.
				if (config.Engine.IgnitionType == EngineIgnitionTypes.Spark)
				{
					// The distributor line precedes the coil block.
					builder.Append("   Ignition                : Distributor\n");
					// This repeats the Ignition label before the coil details.
					builder.Append("   Ignition\n");
					builder.Append("      Multifire                    : " + ((config.Engine.IgnitionCoils.Multifire) ? "Yes" : "No") + "\n");
					// The per-coil lines appear only for multifire coils.
					if (config.Engine.IgnitionCoils.Multifire)
					{
						// The number of cylinders per coil is printed as stored.
						builder.Append("      Number of cylinders per coil : " +  config.Engine.IgnitionCoils.CylindersPerCoil.ToString() +"\n");
						builder.Append("      Coils\n");

						// Coils are listed in collection order.
						for (int i=0; i<config.Engine.IgnitionCoils.Count; i++)
						{
							CIgnitionCoil coil = config.Engine.IgnitionCoils[i];
							builder.Append("         " + coil.Name + " fires cylinder ");

							for (int j=0; j<coil.AssociatedCylinders.Count; j++)
							{
								// The "Cylinder" text is removed from each name so that only the
								// cylinder identifier is listed.
								builder.Append(coil.AssociatedCylinders[j].Name.Replace("Cylinder",""));
								if (j<coil.AssociatedCylinders.Count-1)
								{
									builder.Append(", ");
								}
							}
							builder.Append("\n");
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return builder.ToString();
		}


		/// <summary>
		/// This method generates the CAS Config Report, based on the information
		/// contined in the CCASConfiguration object.
		/// </summary>
		/// <param name="configuration">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <param name="strDestination">The full path where the CAS Config Report
		/// will be saved.</param>
		/// <param name="units">The CUnits object that will be
		/// used when generating the report.</param>
		/// <returns>The CAS Config Report in ASCII string format.</returns>
		public static string GenerateReport(CCASConfiguration configuration, string strDestination, CUnits units)
		{
			// Create a string builder to build the report as we go.
			StringBuilder builder = new StringBuilder();

			// Sections are appended in a fixed order. A section that fails reports its own error
			// and returns what it built so far, and the report continues.
			try	
			{
				// Generate the heading at the top of the report.
				builder.Append(CCASConfiguration.CreateReportHeader("CAS Configuration Report"));

				// Generate the Configuration section.
				builder.Append(CCASConfiguration.CreateConfigurationSection(configuration, strDestination));

				// Generate the Engine : Type section.
				builder.Append(CreateEngineTypeSection(configuration));

				// Generate the Engine : Firing section.				
				builder.Append(CCASConfiguration.CreateEngineFiringSection(configuration));

				// Generate the Engine : Decimation section.
				builder.Append(CCASConfiguration.CreateEngineDecimationSection(configuration));

				// Generate the Engine : Cylinders section.
				builder.Append(CreateEngineCylindersSection(configuration, units));
	
				// Generate the Instruments : CAS section.
				builder.Append(CCASConfiguration.CreateInstrumentsCASSection(configuration));

				// Generate the Instruments : Transducers section.
				builder.Append(CCASConfiguration.CreateInstrumentsTransducersSection(configuration, units));
			
				// Generate the Instruments : Encoder section.
				builder.Append(CreateInstrumentsEncoderSection(configuration));
		
				// Generate the Instruments : 1108 section.
				builder.Append(CreateInstruments1108Section(configuration));

				// Generate the Wiring : Analog section.
				builder.Append(CreateWiringAnalogSection(configuration, units));

				// Generate the Wiring : Analog Pegging : Reference Value section.
				builder.Append(CCASConfiguration.CreateWiringAnalogPeggingReferenceValueSection(configuration));

				// Generate the Wiring : Analog Pegging : Reference Signal section.
				builder.Append(CreateWiringAnglogPeggingReferenceSignalSection(configuration));

				// Generate the Wiring : Digital section.
				builder.Append(CreateWiringDigitalSection(configuration));

				// Generate the Calculations : Cylinder section.
				builder.Append(CCASConfiguration.CreateCalculationsCylinderSection(configuration));

				// Generate the Calculations : Non Cylinder section.
				builder.Append(CCASConfiguration.CreateCalculationsNonCylinderSection(configuration));

				// Generate the Measurement Options : Peak Cyl. Press. (PP) Calculations section.
				builder.Append(CreateMeasurementOptionsPeakCylinderPressureCalculationsSection(configuration));

				// Generate the Measurement Options : Polytropic (POLYC & POLYE) Calculations section.
				builder.Append(CreateMeasurementOptionsPolytropicCalculationsSection(configuration));

				// Generate the Measurement Options : Statistical (..STAT) Calculations section.
				builder.Append(CCASConfiguration.CreateMeasurementOptionsStatisticalCalculationsSection(configuration));
				
				// Generate the Measurement Options : AVG Options section.
				builder.Append(CCASConfiguration.CreateMeasurementOptionsAVGOptionsSection(configuration));

				// Generate the Measurement Options : MSR Options section.
				builder.Append(CreateMeasurementOptionsMSROptionsSection(configuration));

				// Generate the Measurement Options : Signal Start Threshold (SSC) Calculations section.
				builder.Append(CCASConfiguration.CreateMeasurementOptionsSignalStartThresholdCalculationsSection(configuration));

				// Generate the Measurement Options : IMEP Threshold (PCTMIS,... TOTLOW) Calcs section.
				builder.Append(CreateMeasurementOptionsIMEPThresholdCalculationsSection(configuration));

				// Generate the Measurement Options : Burn Rate (BURN 1...5) Calcs section.
				builder.Append(CreateMeasurementOptionsBurnRateCalculationsSection(configuration));

				// Generate the Measurement Options : Spark Search Limits (BURN 1...5) Calcs sect..
				builder.Append(CreateMeasurementOptionsSparkSearchLimitsCalculationsSection(configuration));

				// Generate the Log : Control Options section.
				builder.Append(CreateLogControlOptionsSection(configuration));

				// Generate the Log : Storage Options section.
				builder.Append(CCASConfiguration.CreateLogStorageOptionsSection(configuration));

				// Generate the DAC Output Options section.
				builder.Append(CreateDACOutputOptionsSection(configuration));

				// Generate the Matlab Options section.
				builder.Append(CreateMatlabOptionsSection(configuration));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : Peak Cylinder Pressure (PP) 
		/// Calculations' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Peak Cylinder Pressure 
		/// (PP) Calculations' section of the report.</returns>
		private static string CreateMeasurementOptionsPeakCylinderPressureCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Peak Cylinder Pressure (PP) 
				//    Calculations section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Peak Cylinder Pressure (PP) Calculations"));

				// Peak Pressure Search Limits
				CCylinder cylinder = config.Engine.Cylinders[0];	// Ok, to this, since all cylinders have same type.
				string strSearchLimits;
				// All cylinders are assumed to share the same peak settings, so only the first
				// cylinder is read. An empty collection may throw before this check is reached.
				if (cylinder == null)
				{
					strSearchLimits = "N/A";
				}
				else if (!cylinder.PeakAndRiseAttributes.EntireCycle)
				{
					// The limited range is printed as fixed text and is not read from the
					// configuration.
					strSearchLimits = "Limited ( -90 to 90 degrees )";
				}
				else
				{
					strSearchLimits = "Entire Engine Cycle";
				}

				builder.Append("   Peak Pressure Search Limits : " + strSearchLimits + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}


		/// <summary>
		/// Creates the string for the 'Measurement Options : Polytropic (POLYC & POLYE) 
		/// Calculations' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Polytropic (POLYC & POLYE) 
		/// Calculations' section of the report.</returns>
		private static string CreateMeasurementOptionsPolytropicCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Polytropic (POLYC & POLYE) Calcul.
				//    section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Polytropic (POLYC & POLYE) Calculations"));

				// Generate the Measurement Options : Polytropic (POLYC & POLYE) Calculations section.
				builder.Append("   Compression Setpoints : 1st Crankangle : " + config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeStart.ToString() + "\n");
				builder.Append("   Compression Setpoints : 2nd Crankangle : " + config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyCRangeEnd.ToString() + "\n");
				builder.Append("   Expansion   Setpoints : 1st Crankangle : " + config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyERangeStart.ToString() + "\n");
				builder.Append("   Expansion   Setpoints : 2nd Crankangle : " + config.CommonSettings.CommonAttributes.BurnCommonAttributes.PolyERangeEnd.ToString() + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : Statistical (..STAT) Calc'  
		/// section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Statistical (..STAT) 
		/// Calculations' section of the report.</returns>
		private static string CreateMeasurementOptionsStatisticalCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Statistical (..STAT) Calculations
				//    section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Statistical (..STAT) Calculations"));

				// Generate the Measurement Options : Statistical (..STAT) Calculations section.
				builder.Append("   Statistical Window Size (cycles) : " + config.CommonSettings.CommonAttributes.StatCommonAttributes.WindowLength.ToString() + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Wiring : Analog' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Wiring : Analog' section of the report.</returns>
		private static string CreateWiringAnalogSection(CCASConfiguration config, CUnits units)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Wiring : Analog section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Wiring : Analog"));

				// Generate the Wiring : Analog section.
				builder.Append("Test              Sensor   Conditioner  Converter   Signal Range   Range   Unit\n");
				builder.Append("Object                                                      Max     Min\n");
				builder.Append("------            ------   -----------  ---------   ------ -----   -----   ----\n");

				for(int i = 0; i < config.Wiring.Wires.Count; ++i)
				{
					CWire wire = config.Wiring.Wires[i];
					// Every wire that is not digital is listed here, including filtered wires.
					if(wire.Type != WireTypes.Digital)
					{
						// A positive conditioner input means a numbered 1108 input. Zero or a
						// negative value prints "CAS10".
						string cond = (wire.ConditionerInput > 0) ? "1108Inp.#" + wire.ConditionerInput.ToString() : "CAS10";
						// Input zero or below prints an empty converter column.
						string conv = (wire.Input > 0) ? "CAS1Inp.#" + wire.Input.ToString() : "";

						double rangeMaximum = wire.RangeMaximum;
						// Both range limits are converted the same way.
						double rangeMinimum = wire.RangeMinimum;

						string strDisplayUnit = wire.DisplayUnit;
						// An empty DisplayUnit means the wire has no unit of its own. The unit is
						// then taken from the unit type of its generic transducer, or from
						// PRESSURE for any other transducer.
						if (strDisplayUnit == "")
						{
							// An empty unit type is replaced in one of the branches below.
							string strUnitType= "";

							// Absolute generic transducers are checked before relative ones, so a
							// name found in both lists uses the absolute unit type.
							if (config.Instruments.AbsoluteGenericTransducers.Exists(wire.Transducer.Name))
							{
								strUnitType= config.Instruments.AbsoluteGenericTransducers.Find(wire.Transducer.Name).UnitType;
							}
							else if (config.Instruments.RelativeGenericTransducers.Exists(wire.Transducer.Name))
							{
								strUnitType= config.Instruments.RelativeGenericTransducers.Find(wire.Transducer.Name).UnitType;
							}
							else // Fall back to pressure when the transducer is not a generic one.
							{
								// PRESSURE is the default unit type.
								strUnitType= "PRESSURE";
							}

							// A display unit must be registered for the unit type.
							CDisplayUnit du = units.DisplayUnits.Find(strUnitType);
							if (du == null)
							{
								// The first analog wire whose unit type has no display unit ends
								// the whole listing, not just that row.
								break; // Stop listing wires when no display unit is defined.
							}
							strDisplayUnit = du.DisplayUnit;
						}
												 
						// The conversion is found by display unit name.
						CUnitConversion r = units.Conversions.Find(strDisplayUnit);
						if (r == null)
						{
							// A display unit with no registered conversion falls back to a default
							// conversion object, so the range below is still printed rather than
							// the row being dropped.
							r = new CUnitConversion();
						}
						// The stored range is in system units, and the conversion runs from
						// display units back to system units, so the inverse is applied here. For
						// example, with Offset 0 and Scale 1000, a stored maximum of 200000 prints
						// as 200.00.
						rangeMaximum = (rangeMaximum - r.Offset)/r.Scale;
						rangeMinimum = (rangeMinimum - r.Offset)/r.Scale;

						// The column widths match the header. Range values use two decimals.
						string strData = string.Format("{0,-18}{1,-9}{2,-13}{3,-12}{4,-7}{5,-8:F2}{6,-8:F2}{7}\n", 
							wire.TestObject.Name, wire.Transducer.Name, cond, conv, wire.Alias, rangeMaximum, rangeMinimum, strDisplayUnit);
						builder.Append(strData);
					}
				}				
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Wiring : Analog Pegging : Reference Value' 
		/// section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Wiring : Analog Pegging : Reference Value' 
		/// section of the report.</returns>
		private static string CreateWiringAnalogPeggingReferenceValueSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Wiring : Analog Pegging : Reference Value section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Wiring : Analog Pegging : Reference Value"));

				// Generate the Wiring : Analog Pegging : Reference Value section.
				builder.Append("   Signal             Pegging Angle   Average Over (deg)   Reference Value (Pa)\n");
				builder.Append("   ------             -------------   ------------------   --------------------\n");

				for(int i = 0; i < config.Wiring.Wires.Count; ++i)
				{
					CWire wire = config.Wiring.Wires[i];
					// Only wires pegged to a fixed value are listed in this table.
					if (wire.Pegging.Type == PeggingTypes.Value)
					{
						// The reference value column is labelled Pa and is printed without unit
						// conversion.
						string strData = string.Format("   {0,-19}{1,-16:F2}{2,-21:F2}{3,0:F2}\n", 
							wire.Alias, wire.Pegging.Angle, wire.Pegging.Window, wire.Pegging.Value);
						builder.Append(strData);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Wiring : Analog Pegging : Signal' 
		/// section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Wiring : Analog Pegging : Signal' 
		/// section of the report.</returns>
		private static string CreateWiringAnglogPeggingReferenceSignalSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Wiring : Analog Pegging : Reference Signal section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Wiring : Analog Pegging : Reference Signal"));

				// Generate the Wiring : Analog Pegging : Reference Signal section.
				builder.Append("   Signal             Pegging  Average     Reference  Reference      Angle with\n");
				builder.Append("                      Angle    Over (deg)  Signal     Pegging Angle  respect to\n");
				builder.Append("   ------             -------  ----------  ---------  -------------  ----------\n");

				for(int i = 0; i < config.Wiring.Wires.Count; ++i)
				{
					CWire wire = config.Wiring.Wires[i];
					// Only wires pegged to a signal are listed in this table.
					if (wire.Pegging.Type == PeggingTypes.Signal)
					{
						string strData = string.Format("   {0,-19}{1,-9:F2}{2,-12:F2}{3,-12}{4,-14:F2}{5}\n", 
							wire.Alias, wire.Pegging.Angle, wire.Pegging.Window, wire.Pegging.PegSignal, 
							wire.Pegging.PegAngle, (wire.Pegging.Type == PeggingTypes.Cylinder1) ? "Cylinder 1" : wire.TestObject.Name);
						builder.Append(strData);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Wiring : Digital' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Wiring : Digital' section of the report.</returns>
		private static string CreateWiringDigitalSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Wiring : Digital section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Wiring : Digital"));

				// Generate the Wiring : Digital section.
				builder.Append("   Test Object           TTL Input\n");
				builder.Append("   -----------           ---------\n");

				for(int i = 0; i < config.Wiring.Wires.Count; ++i)
				{
					CWire wire = config.Wiring.Wires[i];
					// Only digital wires appear in this table.
					if(wire.Type == WireTypes.Digital)
					{
						// The input number is printed as it is stored, prefixed with
						// "Inp.Channel".
						string strData = string.Format("   {0,-22}{1}\n", wire.TestObject.Name, "Inp.Channel " + wire.Input.ToString());
						builder.Append(strData);
					}
				}				
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : MSR Options' section 
		/// of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : MSR Options' section 
		/// of the report.</returns>
		private static string CreateMeasurementOptionsMSROptionsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : MSR Options section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Measurement Options : MSR Options"));

				// MSR Options for 'Cylinder'.
				builder.Append("   Cylinder\n");
				// Each MSR table has its own header.
				builder.Append("      MSR   Angle       Window\n");
				builder.Append("      ----  ----------  ----------\n");
				// The cylinder and non-cylinder tables are built from the same MSR attributes, one
				// row per configured angle.
				for (int i = 0; i < config.CommonSettings.CommonAttributes.MSRCommonAttributes.Angles.Length; ++i)
				{
					builder.Append(string.Format("      {0,-4}  {1,10:F2}  {2,10:F2}", i+1, 
						config.CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[i],
						config.CommonSettings.CommonAttributes.MSRCommonAttributes.WindowStart) + "\n");
				}
				// A blank line separates the two tables.
				builder.Append("\n");

				// MSR Options for 'Non-Cylinder'.
				builder.Append("   Non-Cylinder\n");
				// The non-cylinder table repeats the cylinder values.
				builder.Append("      MSR   Angle       Window\n");
				builder.Append("      ----  ----------  ----------\n");
				for (int i = 0; i < config.CommonSettings.CommonAttributes.MSRCommonAttributes.Angles.Length; ++i)
				{
					builder.Append(string.Format("      {0,-4}  {1,10:F2}  {2,10:F2}", i+1, 
						config.CommonSettings.CommonAttributes.MSRCommonAttributes.Angles[i],
						config.CommonSettings.CommonAttributes.MSRCommonAttributes.WindowStart) + "\n");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : Signal Start Threshold (SSC) 
		/// Calculations' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Signal Start Threshold 
		/// (SSC) Calculations' section of the report.</returns>
		private static string CreateMeasurementOptionsSignalStartThresholdCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Signal Start Threshold (SSC) 
				//   Calculations section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Signal Start Threshold (SSC) Calculations"));

				// General Signal Start Thresholds.
				builder.Append("General Signal Start Thresholds\n");
				builder.Append("Signal    Threshold (% of full scale)\n");
				// Manifolds come first, then exhaust manifolds, then generic objects, each in
				// collection order.
				for (int i = 0; i < config.Engine.IntakeManifolds.Count; ++i)
				{
					// Only wired manifolds and generic objects are listed. IsWired is set by
					// Refresh.
					if (config.Engine.IntakeManifolds[i].IsWired)
					{
						builder.Append(string.Format("{0,-9}{1,6}\n", config.Engine.IntakeManifolds[i].Alias,
							config.Engine.IntakeManifolds[i].StartAndDurationAttributes.SSCThreshold));
					}
				}
				for (int i = 0; i < config.Engine.ExhaustManifolds.Count; ++i)
				{
					if (config.Engine.ExhaustManifolds[i].IsWired)
					{
						builder.Append(string.Format("{0,-9}{1,6}\n", config.Engine.ExhaustManifolds[i].Alias,
							config.Engine.ExhaustManifolds[i].StartAndDurationAttributes.SSCThreshold));
					}
				}
				for (int i = 0; i < config.Engine.GenericTestObjects.Count; ++i)
				{
					if (config.Engine.GenericTestObjects[i].IsWired)
					{
						builder.Append(string.Format("{0,-9}{1,6}\n", config.Engine.GenericTestObjects[i].Alias,
							config.Engine.GenericTestObjects[i].StartAndDurationAttributes.SSCThreshold));
					}
				}
				builder.Append("\n");

				// Ignition Signal Start Thresholds.
				builder.Append("Ignition Signal Start Thresholds\n");
				// The ignition table has a Start and End header.
				builder.Append("            Start        End\n");
				// End angles are shown as start plus length. For example, start 10 and length 20
				// give an end of 30.
				builder.Append(string.Format("Pilot 1     {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot1Start,
					config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot1Start + config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot1Length));
				builder.Append(string.Format("Pilot 2     {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot2Start,
					config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot2Start + config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Pilot2Length));
				builder.Append(string.Format("Main        {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.MainStart,
					config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.MainStart + config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.MainLength));
				builder.Append(string.Format("Post 1      {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post1Start,
					config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post1Start + config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post1Length));
				builder.Append(string.Format("Post 2      {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post2Start,
					config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post2Start + config.CommonSettings.CommonAttributes.IgnitionCommonAttributes.Post2Length));
				builder.Append("\n");

				// Injector Start & Duration Thresholds.
				builder.Append("Injector Start & Duration Settings\n");
				builder.Append(string.Format("Pilot 1     {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot1Start,
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot1Start + 
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot1Length));
				builder.Append(string.Format("Pilot 2     {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot2Start,
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot2Start + 
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Pilot2Length));
				builder.Append(string.Format("Main        {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.InjectorCommonAttributes.MainStart,
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.MainStart + 
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.MainLength));
				builder.Append(string.Format("Post 1      {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post1Start,
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post1Start + 
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post1Length));
				builder.Append(string.Format("Post 2      {0,4}        {1,4}\n", config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post2Start,
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post2Start + 
					config.CommonSettings.CommonAttributes.InjectorCommonAttributes.Post2Length));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : Burn Rate (BURN 1...5) 
		/// Calculations' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Burn Rate (BURN 1...5) 
		/// Calculations' section of the report.</returns>
		private static string CreateMeasurementOptionsBurnRateCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Burn Rate (BURN 1...5) 
				//   Calculations section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Burn Rate (BURN 1...5) Calculations"));

				// Start of Burn & Angle
				builder.Append("   Start of Burn          : " + 
					((config.CommonSettings.CommonAttributes.BurnCommonAttributes.BurnType == BurnTypes.Value) ? 
					"Use Fixed Angle (from Cylinders TDC)" : "Use Spark Signal(s)") + "\n");
				// The reference angle is printed with one decimal in a six-character field.
				builder.Append("   Angle                  : " + string.Format("{0,6:F1}", 
					config.CommonSettings.CommonAttributes.BurnCommonAttributes.CAIGNRefValue) + "\n");
				builder.Append("\n");

				// Compression and Expansion Polytropic.
				CCylinder cylinder = config.Engine.Cylinders[0];		// Ok, to this, since all cylinders have same type.
				// Without a first cylinder, the polytropic lines are omitted.
				if (cylinder != null)
				{
					builder.Append("   Compression Polytropic : " + string.Format("{0,0:F2}", cylinder.PolyC) + "\n");
					builder.Append("   Expansion Polytropic   : " + string.Format("{0,0:F2}", cylinder.PolyE) + "\n");
					builder.Append("\n");
				}

				// Burn Duration Limits.
				builder.Append("   Burn Duration Limits\n");
				// Values are shown in percent with one decimal place.
				builder.Append("           Start    End\n");
				builder.Append("   BURN    (%)      (%)\n");
				builder.Append("   ------  -------  -------\n");
				// At most five burn rows are printed, and never more than the shorter of the start
				// and end arrays.
				for (int i = 0; (i < 5) && 
					(i < config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues.Length) && 
					(i < config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues.Length); ++i)
				{
					// Fractions are printed as percentages with one decimal, for example 0.1
					// prints as 10.0.
					builder.Append(string.Format("   {0,-6}  {1,7:F1}  {2,7:F1}", "BURN" + (i+1).ToString(), 
						config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentStartValues[i]*100,
						config.CommonSettings.CommonAttributes.BurnCommonAttributes.PercentEndValues[i]*100) + "\n");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : IMEP Threshold (PCTMIS,... 
		/// TOTLOW) Calcs' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : IMEP Threshold 
		/// (PCTMIS,... TOTLOW) Calcs' section of the report.</returns>
		private static string CreateMeasurementOptionsIMEPThresholdCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : IMEP Threshold (PCTMIS,... 
				//   TOTLOW) Calculations section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : IMEP Threshold (PCTMIS,... TOTLOW) Calculations"));

				// Thresholds are printed in pascals without unit conversion.
				builder.Append("   Low IMEP : Upper Threshold : " + 
					string.Format("{0,10:F1}", config.CommonSettings.CommonAttributes.LowCommonAttributes.HighLimit) + "  Pa\n");
				builder.Append("   Low IMEP : Lower Threshold : " + 
					string.Format("{0,10:F1}", config.CommonSettings.CommonAttributes.LowCommonAttributes.LowLimit) + "  Pa\n");
				builder.Append("   Misfire  : Threshold       : " + 
					string.Format("{0,10:F1}", config.CommonSettings.CommonAttributes.MisfireCommonAttributes.Threshold) + "  Pa\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Measurement Options : Spark Search Limits 
		/// (BURN 1...5) Calcs' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : Spark Search Limits 
		/// (BURN 1...5) Calcs' section of the report.</returns>
		private static string CreateMeasurementOptionsSparkSearchLimitsCalculationsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Measurement Options : Spark Search Limits 
				//   (BURN 1...5) Calculations section.
				builder.Append(CCASConfiguration.CreateSectionHeader
					("Measurement Options : Spark Search Limits (BURN 1...5) Calculations"));

				// Spark Search Limits.
				builder.Append("   Check for Spark Transition between (degrees) : (" +
					config.CommonSettings.CommonAttributes.CAIGNCommonAttributes.WindowBegin.ToString() + ") - (" + 
					(config.CommonSettings.CommonAttributes.CAIGNCommonAttributes.WindowBegin + 
					config.CommonSettings.CommonAttributes.CAIGNCommonAttributes.WindowLengthInCA).ToString() + ")\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}	

		/// <summary>
		/// Creates the string for the 'Measurement Options : AVG Options' section 
		/// of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Measurement Options : AVG Options' section 
		/// of the report.</returns>
		private static string CreateMeasurementOptionsAVGOptionsSection(CCASConfiguration config)
		{
			// The CDM value is read before the report header is built.
			StringBuilder builder = new StringBuilder();
			// This reads Encoders[0] before the try block, so a missing encoder raises out of this
			// method instead of being reported by the message box below.
			CEncoder encoder = config.Instruments.Encoders[0];
			// The point count is twice the encoder's CDM count. It is multiplied again by
			// MultiplicationFactor when CaProEnabled is set. For example, CDM 360 gives 720
			// points, and with a factor of 2 it gives 1440.
			int numberOfPointsToAverage = encoder.CDM * 2; //This has to do with a refactoring when EA and and EA calcs at encoder resolution
			if(encoder.CaProEnabled)
			{
				numberOfPointsToAverage = numberOfPointsToAverage * encoder.MultiplicationFactor;
			}
			try
			{
				// Create the header for the Measurement Options : AVG Options section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Measurement Options : Average Options"));

				// The count is printed as a plain integer.
				builder.Append("   Number of points to average : " + numberOfPointsToAverage.ToString() + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}	

		/// <summary>
		/// Creates the string for the 'Log : Storage Options' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Log : Storage Options' section of the report.</returns>
		private static string CreateLogStorageOptionsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Log : Storage Options section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Log : Storage Options"));

				// Raw Channels Stored
				string strTitle1 = "   Raw Channels Stored            : ";
				ArrayList al1 = new ArrayList();
				ArrayList al2 = new ArrayList();
				// Trace signals from all three groups are listed together. Each one gets a file
				// name of the form group.signal.001.
				string[] prestrace = config.CommonSettings.LogList.GetTraceSignals("PresTrace");
				for (int i=0; i<prestrace.Length; i++)
				{
					al1.Add(prestrace[i]);
					al2.Add("PresTrace." + prestrace[i] + ".001");
				}
				// The Map group is appended after PresTrace.
				string[] map = config.CommonSettings.LogList.GetTraceSignals("Map");
				for (int i=0; i<map.Length; i++)
				{
					al1.Add(map[i]);
					al2.Add("Map." + map[i] + ".001");
				}
				// The Trace group is appended last.
				string[] trace = config.CommonSettings.LogList.GetTraceSignals("Trace");
				for (int i=0; i<trace.Length; i++)
				{
					al1.Add(trace[i]);
					al2.Add("Trace." + trace[i] + ".001");
				}
				// Only the signal list is sorted. The file names keep the group order.
				al1.Sort();
				for (int i=0; i<al1.Count; i++)
				{
					// Text wraps before a line would exceed 77 characters. Continuation lines are
					// indented 36 spaces, which lines them up under the first value.
					if ((strTitle1 + al1[i].ToString()).Length > 77)
					{
						// A first entry that is already too long emits the bare title line before
						// it.
						builder.Append(strTitle1 + "\n");
						strTitle1 = "".PadLeft(36, ' ');
					}
					strTitle1 += al1[i].ToString();
					if (i<al1.Count-1)
					{
						strTitle1 += ", ";
					}
				}
				builder.Append(strTitle1 + "\n");

				// Raw Channels File Name(s)
				strTitle1 = "   Raw Channels Filename(s)       : ";
				for (int i=0; i<al2.Count; i++)
				{
					if ((strTitle1 + al2[i].ToString()).Length > 77)
					{
						builder.Append(strTitle1 + "\n");
						strTitle1 = "".PadLeft(36, ' ');
					}
					strTitle1 += al2[i].ToString();
					if (i<al2.Count-1)
					{
						strTitle1 += ", ";
					}
				}
				builder.Append(strTitle1 + "\n");

				// Data Storage Path
				builder.Append("   Data Storage Path              : " + config.CommonSettings.LoggingOptions.DataLocation + "\n");
				// Auto Path Name Increment
				builder.Append("   Auto Path Name Increment       : " + ((config.CommonSettings.LoggingOptions.AutoIncrementPath) ? "On" : "Off") + "\n");
				// Auto Data Summary Report
				builder.Append("   Auto Data Summary Report       : " + ((config.CommonSettings.LoggingOptions.AutoReportDataSummaryReport) ? "On" : "Off") + "\n");
				// Auto CAS Configuration Report
				builder.Append("   Auto CAS Configuration Report  : " + ((config.CommonSettings.LoggingOptions.AutoReportConfigReport) ? "On" : "Off") + "\n");
				// Auto Data File Conversion
				builder.Append("   Auto Data File Conversion      : " + ((config.CommonSettings.LoggingOptions.AutoFileConvert) ? "On" : "Off") + "\n");

				builder.Append("\n");

				// Test Comment
				builder.Append("   Test Comment : " + config.CommonSettings.LoggingOptions.TestComment + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Log : Control Options' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Log : Control Options' section of the report.</returns>
		private static string CreateLogControlOptionsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Log : Control Options section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Log : Control Options"));

				// Cycles to Log
				builder.Append("   Cycles to Log   : " + config.CommonSettings.TraceCyclesToLog + "\n");
				// This is always YES in any of the releases that QUATETRA was designed for
				builder.Append("   Record Raw Data : Yes\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Instruments : Transducers' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <param name="units">The CUnits object that will be
		/// used when generating the report.</param>
		/// <returns>A string containing the 'Instruments : Transducers' section of the report.</returns>
		private static string CreateInstrumentsTransducersSection(CCASConfiguration config, CUnits units)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Instruments : Transducers section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Instruments : Transducers"));
				
				// Generate the Instruments : Transducers section.
				builder.Append("Name           Manufact. Model  Serial  Quantity Sens.    Units Offset Absolute\n");
				builder.Append("                                Number\n");
				builder.Append("----           --------- -----  ------  -------- -----    ----- ------ --------\n");
			
				// Relative Pressure Transducers.
				for(int i = 0; i < config.Instruments.RelativePressureTransducers.Count; ++i)
				{	
					CRelativePressureTransducer transducer = config.Instruments.RelativePressureTransducers[i];
					// This starts with a default conversion in case the lookup is skipped.
					CUnitConversion r = new CUnitConversion();
					double strSens;
					// The unit is looked up only when the transducer has none.
					if (transducer.DisplayUnit == "")
					{
						// The PRESSURE display unit is used when the transducer has no unit of its
						// own.
						CDisplayUnit du = units.DisplayUnits.Find("PRESSURE");
						if (du != null)
						{
							r = units.Conversions.Find(du.DisplayUnit);
						}
					}
					else
					{
						// The transducer's own display unit takes precedence.
						r = units.Conversions.Find(transducer.DisplayUnit);
					}
					if (r == null)
					{
						// Unknown units fall back to a default conversion.
						r = new CUnitConversion();
					}
					// The sensitivity is converted to user units, scaled by 1E-12 and then
					// inverted, so the column shows the reciprocal. The offset column is fixed at
					// 0 and the Absolute column at "No" for relative transducers.
					strSens = 1/(units.ConvertSystemToUser(transducer.Sensitivity, r.Name)*1E-12);

					// Column widths must match the header above.
					string strData = string.Format("{0,-15}{1,-10}{2,-8}{3,-7}{4,-9}{5,-9:F2}{6,-6}{7,-7:F2}{8}", 
						transducer.Name, transducer.Manufacturer, 
						transducer.Model, transducer.SerialNumber, "PRESSURE",
						strSens, transducer.DisplayUnit, 0, "No");
					builder.Append(strData + "\n");
				}
				// Absolute Pressure Transducers.
				for(int i = 0; i < config.Instruments.AbsolutePressureTransducers.Count; ++i)
				{	
					CAbsolutePressureTransducer transducer = config.Instruments.AbsolutePressureTransducers[i];
					CUnitConversion r = new CUnitConversion();
					// Absolute transducers follow the same unit resolution.
					if (transducer.DisplayUnit == "")
					{
						// PRESSURE is the default unit type.
						CDisplayUnit du = units.DisplayUnits.Find("PRESSURE");
						if (du != null)
						{
							r = units.Conversions.Find(du.DisplayUnit);
						}
					}
					else
					{
						r = units.Conversions.Find(transducer.DisplayUnit);
					}
					if (r == null)
					{
						r = new CUnitConversion();
					}
					double strSens = transducer.Sensitivity;
					// The sensitivity is converted to user units.
					strSens = units.ConvertSystemToUser(strSens, r.Name);
					// The offset goes through the same inverse conversion as the wiring ranges:
					// (system value - conversion offset) / conversion scale.
					double strOffset = (transducer.Offset-r.Offset)/r.Scale;

					string strData = string.Format("{0,-15}{1,-10}{2,-8}{3,-7}{4,-9}{5,-9:F2}{6,-6}{7,-7:F2}{8}", 
						transducer.Name, transducer.Manufacturer, 
						transducer.Model, transducer.SerialNumber, "PRESSURE",
						strSens, transducer.DisplayUnit, strOffset, "Yes"); 
					builder.Append(strData + "\n");
				}
				// Absolute Generic Transducers.
				for(int i = 0; i < config.Instruments.AbsoluteGenericTransducers.Count; ++i)
				{	
					CAbsoluteGenericTransducer transducer = config.Instruments.AbsoluteGenericTransducers[i];
					CUnitConversion r = new CUnitConversion();
					if (transducer.DisplayUnit == "")
					{
						// Generic transducers with no unit of their own fall back to the display
						// unit for their unit type.
						CDisplayUnit du = units.DisplayUnits.Find(transducer.UnitType);
						if (du != null)
						{
							r = units.Conversions.Find(du.DisplayUnit);
						}
					}
					else
					{
						r = units.Conversions.Find(transducer.DisplayUnit);
					}
					if (r == null)
					{
						r = new CUnitConversion();
					}
					// This takes the transducer's stored sensitivity before conversion.
					double strSens = transducer.Sensitivity;
					// The sensitivity is converted to user units.
					strSens = units.ConvertSystemToUser(strSens, r.Name);
					// The offset uses the same inverse conversion as the absolute pressure
					// transducers.
					double strOffset = (transducer.Offset-r.Offset)/r.Scale;

					string strData = string.Format("{0,-15}{1,-10}{2,-8}{3,-7}{4,-9}{5,-9:F2}{6,-6}{7,-7:F2}{8}", 
						transducer.Name, transducer.Manufacturer, 
						transducer.Model, transducer.SerialNumber, transducer.UnitType,
						strSens, transducer.DisplayUnit, strOffset, "Yes");
					builder.Append(strData + "\n");
				}
				// Relative Generic Transducers.
				for(int i = 0; i < config.Instruments.RelativeGenericTransducers.Count; ++i)
				{	
					CRelativeGenericTransducer transducer = config.Instruments.RelativeGenericTransducers[i];
					CUnitConversion r = new CUnitConversion();
					if (transducer.DisplayUnit == "")
					{
						// This uses the same lookup as the absolute generic transducers.
						CDisplayUnit du = units.DisplayUnits.Find(transducer.UnitType);
						if (du != null)
						{
							r = units.Conversions.Find(du.DisplayUnit);
						}
					}
					else
					{
						r = units.Conversions.Find(transducer.DisplayUnit);
					}
					if (r == null)
					{
						r = new CUnitConversion();
					}
					// Relative generic transducers print offset 0 and Absolute "No".
					double strSens = transducer.Sensitivity;
					// The sensitivity is converted to user units.
					strSens = units.ConvertSystemToUser(strSens, r.Name);

					string strData = string.Format("{0,-15}{1,-10}{2,-8}{3,-7}{4,-9}{5,-9:F2}{6,-6}{7,-7:F2}{8}", 
						transducer.Name, transducer.Manufacturer, 
						transducer.Model, transducer.SerialNumber, transducer.UnitType,
						strSens, transducer.DisplayUnit, 0, "No");
					builder.Append(strData + "\n");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Instruments : Encoder' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Instruments : Encoder' section of the report.</returns>
		private static string CreateInstrumentsEncoderSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Instruments : Encoder section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Instruments : Encoder"));

				// Generate the Instruments : Encoder section.
				CEncoder encoder = config.Instruments.Encoders[0];
				// Encoders[0] is indexed before this null check, so an empty list throws rather
				// than returning the header only.
				if (encoder == null)
				{
					return builder.ToString();
				}
				// The identity fields are printed as stored.
				builder.Append("   Name              : " + encoder.Name + "\n");
				builder.Append("   Manufacturer      : " + encoder.Manufacturer + "\n");
				builder.Append("   Model             : " + encoder.Model + "\n");
				builder.Append("   Serial Number     : " + encoder.SerialNumber + "\n");
				// The CDM pulse count is printed as an integer.
				builder.Append("   CDM Pulses        : " + encoder.CDM.ToString() + "\n");
				// Any PPR type other than OnePer360 is reported as one pulse per 720 degrees.
				if (encoder.PPR == EncoderPPRTypes.OnePer360)
				{
					builder.Append("   PPR               : 1 per 360 degrees\n");
				}
				else
				{
					builder.Append("   PPR               : 1 per 720 degrees\n");
				}
				// The offset is printed with two decimals and no unit conversion.
				builder.Append(string.Format("   Offset            : {0,0:F2}\n", encoder.Offset));
				// The invert flags are printed as Yes or No.
				builder.Append("   Invert CDM Pulses : " + ((encoder.InvertCDM) ? "Yes" : "No") + "\n");
				builder.Append("   Invert PPR        : " + ((encoder.InvertPPR) ? "Yes" : "No") + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}		
	
		/// <summary>
		/// Creates the string for the 'Instruments : CAS' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Instruments : CAS' section of the report.</returns>
		private static string CreateInstrumentsCASSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Instruments : CAS section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Instruments : CAS"));

				// Generate the Instruments : CAS section.
				builder.Append("\nNot Available.\n\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}
	
		/// <summary>
		/// Creates the report header for the CAS Config report.
		/// </summary>
		/// <param name="strReportName">The name of the report.</param>
		/// <returns>A string containing the report header for the CAS Config report.</returns>
		private static string CreateReportHeader(string strReportName)
		{
			StringBuilder builder = new StringBuilder();
			// Generate the heading for the report.
			try
			{
				// The date is right-aligned to column 77 and uses the machine's short date format.
				builder.Append(System.DateTime.Now.ToShortDateString().PadLeft(77, ' ') + "\n\n");
				// The rule is 79 dashes wide, matching the section headers.
				builder.Append("".PadLeft(79, '-') + "\n");
				// The title is centred on a 79-column line. For example, a 24-character name gets
				// 28 leading spaces.
				builder.Append(' ', 40 - (strReportName.Length / 2));
				builder.Append(strReportName + "\n");
				builder.Append("".PadLeft(79, '-') + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Engine : Firing' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Engine : Firing' section of the report.</returns>
		private static string CreateEngineFiringSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Engine : Firing section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Engine : Firing"));

				// Engine Firing Order.
				ArrayList arrayList = config.Engine.Cylinders.GetFiringOrder();
				// The firing order comes from the cylinder collection.
				builder.Append("   Firing Order        : ");
				for (int i = 0; i < arrayList.Count; ++i)
				{
					// Each entry is padded to 4 characters and cut to 4, so longer values are
					// truncated.
					builder.Append(arrayList[i].ToString().PadLeft(4, ' ').Substring(0, 4));
					if (i < arrayList.Count - 1)
					{
						builder.Append(",");
					}
				}
				builder.Append("\n");

				// Engine Firing Intervals.
				ArrayList arrayList2 = config.Engine.Cylinders.GetFiringIntervals(
					config.Engine.StrokeType);
				// The intervals depend on the engine stroke type.
				builder.Append("   Firing Intervals    : ");
				for (int i = 0; i < arrayList2.Count; ++i)
				{
					// Each interval is also padded to 4 characters and cut to 4.
					builder.Append(arrayList2[i].ToString().PadLeft(4, ' ').Substring(0, 4));
					if (i < arrayList.Count - 1)
					{
						builder.Append(",");
					}
				}
				builder.Append("\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Engine : Decimation' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Engine : Decimation' section of the report.</returns>
		private static string CreateEngineDecimationSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Engine : Decimation section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Engine : Decimation"));

				// Generate the Engine : Decimation section.
				builder.Append("Signal Name     Base           Window 1            Window 2\n");
				builder.Append("             Resolution    Res.  Start  End    Res.  Start  End\n");
				// Passing true lists only test objects that have a wire. The unwired ones are
				// skipped.
				builder.Append(GetDecimationWindows(config, config.Engine.Cylinders, true));
				// Each test object group is listed in this fixed order.
				builder.Append(GetDecimationWindows(config, config.Engine.Injectors, true));
				builder.Append(GetDecimationWindows(config, config.Engine.IntakeManifolds, true));
				builder.Append(GetDecimationWindows(config, config.Engine.ExhaustManifolds, true));
				builder.Append(GetDecimationWindows(config, config.Engine.GenericTestObjects, true));
				builder.Append(GetDecimationWindows(config, config.Engine.SlowInputs, true));
				builder.Append(GetDecimationWindows(config, config.Engine.IgnitionCoils, true));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Generates the decimation windows from the list of test objects.
		/// </summary>
		/// <param name="collection">The collection of test objects.</param>
		/// <param name="bCheckWiring">Value indicating whether to check wiring or not.</param>
		/// <returns>A string containing the decimation windows from the list of test objects.</returns>
		private static string GetDecimationWindows(CCASConfiguration config, CTestObjectCollection collection, 
			bool bCheckWiring)
		{
			StringBuilder builder = new StringBuilder();
			
			try
			{
				// Dump decimation windows for each test object.
				for(int i = 0; i < collection.Count; ++i)
				{
					// If applicable, skip test objects not in the wiring list.
					if(bCheckWiring == true && config.Wiring.Wires.Exists(collection[i].Name) == false)
					{
						continue;
					}

					// Generate the string with the test object's information.
					string strData = string.Format("  {0,-8}      {1,4:F2}       ",
						collection[i].Alias, collection[i].Sampling.BaseResolution);
					// Append the test object's information to output.
					builder.Append(strData);

					// Generate the string with the test object's window info.
					string strWindow1;
					// A disabled window prints a fixed placeholder padded to the same width as the
					// enabled columns.
					if (collection[i].Sampling.Window1.Enabled == true)
					{
						strWindow1 = string.Format("{0,-4:F2}    {1,-4:F2}    {2,-4:F2}", 
							collection[i].Sampling.Window1.Resolution, 
							collection[i].Sampling.Window1.Start,
							collection[i].Sampling.Window1.Length);
					}
					else
					{
						strWindow1 = "** Not Enabled **   ";
					}
					// Append the test object's window info to output.
					builder.Append(strWindow1);

					// Generate the string with the test object's window info.
					string strWindow2;
					if (collection[i].Sampling.Window2.Enabled == true)
					{
						// Window 2 uses the same layout as window 1.
						strWindow2 = string.Format("{0,-4:F2}    {1,-4:F2}    {2,-4:F2}", 
							collection[i].Sampling.Window2.Resolution, 
							collection[i].Sampling.Window2.Start,
							collection[i].Sampling.Window2.Length);
					}
					else
					{
						strWindow2 = "** Not Enabled **   ";
					}
					// Append the test object's window info to output.
					builder.Append(strWindow2);

					//Eol
					builder.Append("\n");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Configuration' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <param name="strDestination">The location of the saved file.</param>
		/// <returns>A string containing the 'Configuration' section of the report.</returns>
		private static string CreateConfigurationSection(CCASConfiguration config, string strDestination)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the Configuration section of the report.
				builder.Append(CCASConfiguration.CreateSectionHeader("Configuration"));

				// Generate the 'Configuration File Name'.This is always set to cas for the CAS94 we know
				builder.Append("   File Name       : cas\n");

				// Generate the 'Configuration Test Label'.
				builder.Append("   Test Label      : " + config.CommonSettings.LoggingOptions.TestComment + "\n");

				//Generate the 'Cas Configuration Version'.
				string strTemp = config.Version;
				// The lowercase copy is used only to test and strip the prefix.
				string strTemp2 = strTemp.ToLower();
				// A leading "cas" prefix and its following separator character are removed for
				// display.
				if(strTemp2.IndexOf("cas") == 0)
				{ 
					// The stripped text comes from the lowercase copy, so the rest is printed
					// lowercase.
					strTemp = strTemp2.Substring(4);
					strTemp.Trim();
				}
				// When there is no "cas" prefix, the version text is printed unchanged.
				builder.Append("   CAS Version     : " + strTemp + "\n");

				//Generate the 'Configuration V4344 Code Revision'. We don't support this for the CAS94 we don't know
				builder.Append("   V4344 Code Rev. : N/A\n");

				// Generate the 'Configuration Directory'.
				builder.Append("   Directory       : " + CCASConfiguration.FormatDirectory(strDestination) + "\n");

				// Generate the 'Configuration Test Date'.
				builder.Append("   Test Date       : " + config.TestDate + "\n");
				
				// Generate the 'Configuration MEP/Env Calcs At'.
				builder.Append("   MEP/Env Calcs At: " + ((config.CommonSettings.OneDegreeMEPAndEnvelopes) ? 
					"One Degree" : "Encoder Resolution") + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}
	
		/// <summary>
		/// Formats the string passed in to the proper format for the report.
		/// </summary>
		/// <param name="directory">The directory string to format.</param>
		/// <returns>A string containing the correct format of the directory string.</returns>
		private static string FormatDirectory(string directory)
		{
			// Add the last \\ if it doesn't end in one.
			if(directory.EndsWith("\\") == false)
			{
				// For example, "C:\data" becomes "C:\data\".
				directory += "\\";
			}
			// Replace \\\\ with \\.
			directory = directory.Replace("\\\\", "\\");

			return directory;
		}


		/// <summary>
		/// Creates the string for the 'Calculations : Cylinder' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Calculations : Cylinder' section of the report.</returns>
		private static string CreateCalculationsCylinderSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Calculations : Cylinder section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Calculations : Cylinder"));

				// Generate the Calculations : Cylinder calcs.
				string[] calcParams = config.CommonSettings.LogList.GetParameters();
				// Rows are collected here first so they can be sorted.
				ArrayList al = new ArrayList();
				for (int i=0; i<calcParams.Length; i++)
				{
					// Ignition-type parameters are left out here. The non-cylinder section lists
					// them against their ignition coils instead.
					if (calcParams[i] != "CAIGN"
						&& calcParams[i] != "DWELL"
						&& !calcParams[i].StartsWith("CRSAC")
						&& !calcParams[i].StartsWith("CRSAT")
						&& !calcParams[i].StartsWith("CRSEC")
						&& !calcParams[i].StartsWith("CRSSC"))
					{
						string[] paramSignals = config.CommonSettings.LogList.GetParameterSignals(calcParams[i]);
						// Signals keep the log list order within each row.
						ArrayList signals = new ArrayList();
						for (int s=0; s<paramSignals.Length; s++)
						{
							CTestObject testObj = config.Engine.FindTestObjectAlias(paramSignals[s]);
							// Only signals whose alias resolves to a cylinder are listed. Unknown
							// aliases are dropped.
							if (testObj != null && testObj.Type == TestObjectTypes.Cylinder)
							{
								signals.Add(paramSignals[s]);
							}
						}
						if (signals.Count > 0)
						{
							// Names are padded to 12 characters so the colons line up. Longer
							// names push the colon to the right.
							string data = "   " + config.GetFullAlias(calcParams[i]).PadRight(12, ' ') + ": ";
							for (int j=0; j<signals.Count; j++)
							{
								data += signals[j].ToString() + " ";
							}
							data += "\n";
							al.Add(data);
						}
					}
				}

				// Sort the array alphabetically.
				al.Sort();
				// The sorted rows are appended in order.
				for (int i=0; i<al.Count; i++)
				{
					builder.Append(al[i].ToString());
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'Calculations : Non Cylinder' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Calculations : Non Cylinder' section of the report.</returns>
		private static string CreateCalculationsNonCylinderSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Calculations : Non Cylinder section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Calculations : Non Cylinder"));

				// Generate the Calculations : Non Cylinder calcs.
				string[] calcParams = config.CommonSettings.LogList.GetParameters();
				// Rows are collected here first so they can be sorted.
				ArrayList al = new ArrayList();
				for (int i=0; i<calcParams.Length; i++)
				{
					// These are the signals configured for this parameter in the log list.
					string[] testObjects = config.CommonSettings.LogList.GetParameterSignals(calcParams[i]);
					ArrayList signals = new ArrayList();
					for (int j=0; j<testObjects.Length; j++)
					{
						// Aliases that do not resolve are skipped.
						CTestObject testObj = config.Engine.FindTestObjectAlias(testObjects[j]);
						if (testObj != null && testObj.Type != TestObjectTypes.Cylinder)
						{
							signals.Add(testObjects[j]);
						}
						else if (testObj != null && testObj.Type == TestObjectTypes.Cylinder) 
						{
							if(calcParams[i] == "CAIGN" ||
								calcParams[i] == "DWELL" ||
								calcParams[i].StartsWith("CRSAC") ||
								calcParams[i].StartsWith("CRSAT") ||
								calcParams[i].StartsWith("CRSEC") ||
								calcParams[i].StartsWith("CRSSC"))
							{
								string sIgnName = GetIgnitionName(config, calcParams[i], testObjects[j]);
								// An empty name means no matching cylinder was found, so nothing
								// is added.
								if(sIgnName != "")
									signals.Add(sIgnName);
							}
						}
					}
					// Signals are sorted within each row before the row is built.
					signals.Sort();
					if (signals.Count > 0)
					{
						// The same name padding is used as in the cylinder section.
						string data = "   " + config.GetFullAlias(calcParams[i]).PadRight(12, ' ') + ": ";
						for (int j=0; j<signals.Count; j++)
						{
							data += signals[j].ToString() + " ";
						}
						data += "\n";
						al.Add(data);
					}
				}

				// Sort the array alphabetically.
				al.Sort();
				// The sorted rows are appended in order.
				for (int i=0; i<al.Count; i++)
				{
					builder.Append(al[i].ToString());
				}

				// Create the EA calculations.
				builder.Append(CreateEngineAverageParameters(config));
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		private static string GetIgnitionName(CCASConfiguration config, string strParameter, string strAlias)
		{
			try
			{
				if(strParameter.StartsWith("CRSAC") ||
					strParameter.StartsWith("CRSAT") ||
					strParameter.StartsWith("CRSEC") ||
					strParameter.StartsWith("CRSSC") ||
					strParameter == "CAIGN" ||
					strParameter == "DWELL")
				{
					// The alias is looked up among the cylinders only. A parameter that is not
					// ignition-related always yields an empty string.
					CCylinder cyl = config.Engine.Cylinders.FindAlias(strAlias);
					if(cyl == null)
						return "";
					return cyl.IgnitionCoil.Alias;
				}
			}
			catch(Exception ex)
			{
				// Exceptions during lookup show a message box and return an empty string, so that
				// signal is skipped.
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Non-ignition parameters return an empty string.
			return "";
		}

		/// <summary>
		/// Creates the string for the 'Instruments : 1108' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'Instruments : 1108' section of the report.</returns>
		private static string CreateInstruments1108Section(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();
			try
			{
				// Create the header for the Instruments : 1108 section.
				builder.Append(CCASConfiguration.CreateSectionHeader("Instruments : 1108"));

				// Generate the Instruments : 1108 section.
				builder.Append("   Channel    Filter Cutoff    Time       Autotrack    Autotrack\n");
				builder.Append("              Frequency        Constant   Enable        Angle\n");
				builder.Append("   -------    -------------    --------   ---------    ---------\n");

				// CAS always counts channels as a continuous sequence so we need to keep
				//	a cumulative counter as we move from chargeamp to chargeamp
				int CAScumulativeChannel = 0;
				// An amplifier with no channels would throw at the index below.
				for(int i = 0; i < config.Instruments.ChargeAmplifiers.Count; ++i)
				{
					CChargeAmplifier ChargeAmp = config.Instruments.ChargeAmplifiers[i];
					for(int j = 0; j < ChargeAmp.Channels.Count; ++j)
					{
						CChargeAmplifierChannel ChargeAmpChannel = ChargeAmp.Channels[j];

						// Generate the table data.
						string strData = string.Format("     {0,-9}{1,10:F2}       {2,-11}{3,-14}{4,6}",
							(int.Parse(ChargeAmpChannel.Name)+CAScumulativeChannel), ChargeAmpChannel.CutoffFrequency, 
							ChargeAmpChannel.FilterTimeConstant.ToString(), 
							((ChargeAmpChannel.Autotracking == true) ? "Yes" : "No"),
							ChargeAmpChannel.AutotrackAngle);
						builder.Append(strData + "\n");
					}
					// The next amplifier's channel numbers continue from the last channel name of
					// this amplifier. For example, if the first amplifier's channels are named 1
					// to 4, a second amplifier's channel "1" is reported as 5. This assumes each
					// channel name parses as an integer, otherwise int.Parse throws.
					CAScumulativeChannel = Int32.Parse(ChargeAmp.Channels[ChargeAmp.Channels.Count-1].Name);
				}
				// A blank line separates the table from the fixed line.
				builder.Append("\n");
				// The 'Reset Duration: 1' line is always there to keep the Diff tools
				//	happy.  I don't believe this reports anything that really makes sense for the '94 releases.
				builder.Append("   Reset Duration : 1\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'EA' calculations in the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'EA' calcs in the report.</returns>
		private static string CreateEngineAverageParameters(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Generate the Calculations : EA calcs.
				string[] calcParams = config.CommonSettings.LogList.GetParameters("EA");
				// Only EA parameters are included here.
				ArrayList al = new ArrayList();
				for (int i=0; i<calcParams.Length; i++)
				{
					// Each EA parameter is listed with the fixed signal label "EA".
					string data = "   " + config.GetFullAlias(calcParams[i]).PadRight(12, ' ') + ": EA\n";
					
					al.Add(data);
				}

				// Sort the array alphabetically.
				al.Sort();
				// The sorted rows are appended in order.
				for (int i=0; i<al.Count; i++)
				{
					builder.Append(al[i].ToString());
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Creates the string for the 'DAC Output Options' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <returns>A string containing the 'DAC Output Options' section of the report.</returns>
		private static string CreateDACOutputOptionsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the DAC Output Options section.
				builder.Append(CCASConfiguration.CreateSectionHeader("DAC Output Options :"));

				// Generate the DAC Channel table header.
				builder.Append("Channel   Calculation   Signal   Statistic   Unit   Lower Range   Upper Range\n");
				builder.Append("-------   -----------   ------   ---------   ----   -----------   -----------\n");

				// Generate the DAC Channel data.
				for (int i = 0; i < config.CommonSettings.DACOutputs.Count; i++)
				{
					// One row is printed per configured DAC output, in collection order.
					CDACOutput channel = config.CommonSettings.DACOutputs[i];
					// This uses the full alias joined with the statistic.
					string calcName = config.GetFullAlias(channel.CalcName) + channel.Statistic;
					// Ranges are printed with three decimals, right-aligned in 14 columns.
					string strData = string.Format("{0,4}{1,17}{2,9}{3,12}{4,7}{5,14:F3}{6,14:F3}", 
						channel.Name, config.GetFullAlias(channel.CalcName), 
						channel.Signal, ((channel.Statistic == string.Empty) ? "---" : channel.Statistic), 
						channel.Units, channel.LowerRange, channel.UpperRange);
					builder.Append(strData + "\n");		
				}
				builder.Append("\n");

				// Generate the -10V Reference values.
				builder.Append("-10V Reference Before First Window:  " + 
					((config.CommonSettings.DACOutputs.ReferenceType == CDACOutputCollection.ReferenceTypes.NoReference) ? 
					"No" : "Yes") + "\n");
				// This value is fixed text.
				builder.Append("-10V Reference Before Each Window:  No\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		private static string CreateMatlabOptionsSection(CCASConfiguration config)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				CMatlabCommonAttributes matlabCommonAttributes = 
					config.CommonSettings.CommonAttributes.MatlabCommonAttributes;

				builder.Append(CCASConfiguration.CreateSectionHeader("Matlab : Calculation Options"));

				builder.Append(string.Format("   Matlab Class Name    : {0}\n", 
					matlabCommonAttributes.ClassName));
				builder.Append(string.Format("   Matlab Function Name : {0}\n", 
					config.CommonSettings.CommonAttributes.MatlabCommonAttributes.FunctionName));     
				builder.Append(string.Format("   Units                : {0}\n", 
					config.CommonSettings.CommonAttributes.MatlabCommonAttributes.UnitType));
				builder.Append(string.Format("   Number of Outputs    : {0}\n", 
					config.CommonSettings.CommonAttributes.MatlabCommonAttributes.NumberOfOutputs));
				builder.Append(string.Format("   Number of Inputs     : {0}\n", 
					config.CommonSettings.CommonAttributes.MatlabCommonAttributes.NumberOfInputs));

				// The type converter turns each input into its display string.
				MatlabPropertiesInputTypeConverter t = new MatlabPropertiesInputTypeConverter();
				// One line is printed per input, up to NumberOfInputs. The Inputs array must hold
				// at least that many entries.
				for (int i = 0; i < matlabCommonAttributes.NumberOfInputs; ++i)
				{
					builder.Append(string.Format("   Input {0}              : {1}\n",
						(i + 1), t.ConvertToString(matlabCommonAttributes.Inputs[i])));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}
		
		/// <summary>
		/// Creates the section heading for a report section.
		/// </summary>
		/// <param name="strSectionName">The name of the section to create the header for.</param>
		/// <returns>A string containing the section heading.</returns>
		private static string CreateSectionHeader(string strSectionName)
		{
			StringBuilder builder = new StringBuilder();
			try
			{
				// Every section header is the name between two 79-dash rules.
				builder.Append("".PadLeft(79, '-') + "\n");
				builder.Append(strSectionName + "\n");
				builder.Append("".PadLeft(79, '-') + "\n");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return builder.ToString();
		}

		private static string GetCylCfgRptName(string CylName)
		{
			// This inserts a space after every "Cyl", for example "Cyl1" becomes "Cyl 1".
			return CylName.Replace("Cyl","Cyl ");
		}

		/// <summary>
		/// Creates the string for the 'Engine : Cylinders' section of the report.
		/// </summary>
		/// <param name="config">The CCASConfiguration object that will be
		/// used in generating the report.</param>
		/// <param name="units">The CUnits object that will be
		/// used when generating the report.</param>
		/// <returns>A string containing the 'Engine : Cylinders' section of the report.</returns>
		private static string CreateEngineCylindersSection(CCASConfiguration config, CUnits units)
		{
			StringBuilder builder = new StringBuilder();

			try
			{
				// Create the header for the Engine : Cylinders section.
				CCylinderCollection cylinders = config.Engine.Cylinders;
				// "m" is used whenever no cylinder supplies units, so that the headers still show
				// a label.
				string strBoreUnits = "m";
				string strCrankRadiusUnits = "m";
				string strConRodUnits = "m";
				string strStrokeUnits = "m";
				string strWristPinOffsetUnits = "m";
				string strCrankOffsetUnits = "m";
				string strTotalOffsetUnits = "m";
				// Unit labels come from the first cylinder and default to metres when there are no
				// cylinders. All rows are converted with these labels.
				if(cylinders.Count > 0)
				{
					strBoreUnits = cylinders[0].BoreUnits;
					strConRodUnits = cylinders[0].ConnectingRodLengthUnits;
					strCrankRadiusUnits = cylinders[0].CrankRadiusUnits;
					strStrokeUnits = cylinders[0].StrokeUnits;
					strWristPinOffsetUnits = cylinders[0].WristPinOffsetUnits;
					strCrankOffsetUnits = cylinders[0].CrankOffsetUnits;
					strTotalOffsetUnits = cylinders[0].TotalOffsetUnits;
				}
				builder.Append(CCASConfiguration.CreateSectionHeader("Engine : Cylinders"));

				// This always prints "Standard", because CalculatingMEPCalcs always returns false.
				if (config.CalculatingMEPCalcs())
					builder.Append("  Volume Calculation Method:  Slider Crank\n");
				else
					builder.Append("  Volume Calculation Method:  Standard\n");

				// The cylinder table header is followed by unit labels.
				builder.Append("  Cyl Name           Bore           Con Rod      Crank Radius            Stroke\n");
				// Unit labels are right-aligned in 4 columns.
				builder.Append(string.Format("                     {0,4}              {1,4}              {2,4}              {3,4}\n", 
				strBoreUnits, strConRodUnits, strCrankRadiusUnits, strStrokeUnits));
				builder.Append("  --------  -------------     -------------     -------------     -------------\n");

				// Generate the Engine : Cylinders data.
				for(int i = 1; i <= config.Engine.Cylinders.Count; ++i)
				{
					CCylinder cylinder = config.Engine.Cylinders[i - 1];
					string strData = string.Format("  {0,-8}        {1,7:F2}     {2,13:F2}     {3,13:F2}     {4,13:F2}", 
						GetCylCfgRptName(cylinder.Alias), units.ConvertSystemToUser(cylinder.Bore, strBoreUnits), 
						units.ConvertSystemToUser(cylinder.ConnectingRodLength, strConRodUnits), 
						units.ConvertSystemToUser(cylinder.CrankRadius, strCrankRadiusUnits), 
						units.ConvertSystemToUser(cylinder.GetStroke(config.CommonSettings.UsingSliderCrank), strStrokeUnits));
					builder.Append(strData + "\n");
				}
				// A divider closes each table.
				builder.Append("  --------  -------------     -------------     -------------     -------------\n");
             
				// The second table's header is followed by unit labels.
				builder.Append("  Cyl Name   Wrist Offset      Crank Offset      Total Offset      Compr. Ratio\n");
				// The offset unit labels use the same layout.
				builder.Append(string.Format("                     {0,4}              {1,4}              {2,4}\n", 
					strWristPinOffsetUnits, 
					strCrankOffsetUnits,
					strTotalOffsetUnits)); 
				builder.Append("  --------  -------------     -------------     -------------     -------------\n");

				// Generate the Engine : Cylinders data.
				for(int i = 1; i <= config.Engine.Cylinders.Count; ++i)
				{
					CCylinder cylinder = config.Engine.Cylinders[i - 1];
					string strData = string.Format("  {0,-8}        {1,7:F2}     {2,13:F2}     {3,13:F2}     {4,13:F2}", 
						GetCylCfgRptName(cylinder.Alias), units.ConvertSystemToUser(cylinder.WristPinOffset, strWristPinOffsetUnits), 
						units.ConvertSystemToUser(cylinder.CrankOffset, strCrankOffsetUnits), 
						units.ConvertSystemToUser(cylinder.TotalOffset, strTotalOffsetUnits), 
						cylinder.CompressionRatio);
					builder.Append(strData + "\n");
				}
				builder.Append("  --------  -------------     -------------     -------------     -------------\n");

				// The valve timing table follows the offsets table.
				builder.Append("  Cyl Name    Intake Open      Intake Close      Exhaust Open     Exhaust Close\n");
				builder.Append("  --------  -------------     -------------     -------------     -------------\n");
          
				// Generate the Engine : Cylinders data.
				for(int i = 1; i <= config.Engine.Cylinders.Count; ++i)
				{
					CCylinder cylinder = config.Engine.Cylinders[i - 1];
					string strData = string.Format("  {0,-8}        {1,7:F2}     {2,13:F2}     {3,13:F2}     {4,13:F2}", 
						GetCylCfgRptName(cylinder.Alias), cylinder.IntakeValveOpen, cylinder.IntakeValveClose, cylinder.ExhaustValveOpen, cylinder.ExhaustValveClose);
					builder.Append(strData + "\n");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return builder.ToString();
		}

		#endregion
	}
}
