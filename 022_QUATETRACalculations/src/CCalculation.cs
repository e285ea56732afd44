#region Using directives

using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Instruments;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.FileIO;
using QUATETRA.Reports;
using QUATETRA.Units;
using QUATETRA.Wiring;

#endregion

namespace QUATETRA.Calculations
{
    /// <summary>
    /// Summary definition for the CCalculation class.
    /// 
    /// A calculation is the the single unit of calculation that is both the base class and the class definition
    /// for the basic, unspecific, attributes of a calculation. The processing of a calculation is handled
    /// by the Process member function. This function identifies the required inputs of the calculation,
    /// uses the settings defined for the calcuulation to determine the method of calculation, then applies
    /// those methods for the available data.
    /// </summary>
    public class CCalculation : CObject
    {
        /// <summary>
        /// Matlab1 is special, need to get logged information from other calculations after
        /// processing, this flag makes sure we only log Matlab1 information once.
        /// </summary>
        private bool m_bMatlab1Logged = false;

        #region Constants/Definitions

        private const int MAX_REPORT_WIDTH = 80;

        #endregion

        #region Construction, Initialization, and Cleanup

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CCalculation()
        {
            try
            {
                InputSignals = new CTestObjectCollection();
                Settings = new CCalculationSettings();
                SpecificProperties = new CCalculationPropertyCollection();
                GlobalProperties = new CCalculationPropertyCollection();
                // The alias starts equal to the name, so FindAlias matches on the name until it is
                // changed.
                Alias = Name;
                Status = CalculationStatus.Ready;

                Parents = new CCalculationCollection();
                Children = new CCalculationCollection();

                Log = false;
                Units = null;

                Source = "";
                Destination = "";
                TimeStamp = "";
                TestComment = "";

                XmlName = "Calculation";
                m_bMatlab1Logged = false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="calculation">One calculation being copied to another.</param>
        public CCalculation(CCalculation calculation)
            : base(calculation)  // Helps with the clone, clone will call here passing itself
        {
            try
            {
                Status = calculation.Status;  // Why not?!
                // Reads the field, not the property, so an empty alias stays empty and keeps
                // falling back to the copy's own Name.
                Alias = calculation.m_strAlias;

                // Deep copy
                InputSignals = new CTestObjectCollection(calculation.InputSignals);
                Settings = new CCalculationSettings(calculation.Settings);

                // For some reason assigning, maybe miss matching pointer, so created based on copy
                // source, but values overwritten with destination values.
                SpecificProperties = new CCalculationPropertyCollection(calculation.SpecificProperties);
                for (int i = 0; i < calculation.SpecificProperties.Count; i++)
                {
                    CCalculationProperty p;

                    p = SpecificProperties.Find(calculation.SpecificProperties[i].Name);

                    if (p != null)
                    {
                        p.Source = calculation.SpecificProperties[i].Source;
                        p.DisplayUnit = calculation.SpecificProperties[i].DisplayUnit;
                        p.Value = calculation.SpecificProperties[i].Value;
                    }
                }

                GlobalProperties = new CCalculationPropertyCollection(calculation.GlobalProperties);
                for (int i = 0; i < calculation.GlobalProperties.Count; i++)
                {
                    CCalculationProperty p;

                    p = GlobalProperties.Find(calculation.GlobalProperties[i].Name);

                    if (p != null)
                    {
                        p.Source = calculation.GlobalProperties[i].Source;
                        p.DisplayUnit = calculation.GlobalProperties[i].DisplayUnit;
                        p.Value = calculation.GlobalProperties[i].Value;
                    }
                }

                // These, sharing pointers shouldn't matter
                Parents = new CCalculationCollection();
                Children = new CCalculationCollection();

                Log = calculation.Log;
                Units = calculation.Units;

                Source = calculation.Source;
                Destination = calculation.Destination;
                TimeStamp = calculation.TimeStamp;
                TestComment = calculation.TestComment;

                XmlName = "Calculation";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// This flag, typically at false, can be set to true to indicate to the parent
        /// (Calculations) that the data should be passed to the Calculation as Startup 
        /// (Nearest Injector On) data instead of a regular cylinder card chunk.  The 
        /// calculation will eventually get the startup data.  The child calculation 
        /// should set this flag back to false after it has been processed.  If this 
        /// flag is true and the data is not the startup data, this should be ignored 
        /// as it does not apply to that data chunk.  The calculation should overwrite 
        /// the start up data with regular cylinder card data once the data is processed.
        /// </summary>
        public bool ProcessAsStartupData
        {
            get { return m_bProcessAsStartUpData; }
            set { m_bProcessAsStartUpData = value; }
        }

        #region Member Data

        private bool m_bProcessAsStartUpData;

        private CTestObjectCollection m_inputSignals;
        private CCalculationSettings m_calculationSettings;
        private string m_strAlias;
        private CCalculationPropertyCollection m_specificProperties;
        private CCalculationPropertyCollection m_globalProperties;

        private CCalculations m_calcualtions;

        /// <summary>
        /// For references.
        /// </summary>
        public CalculationStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        private CalculationStatus m_status;

        /// <summary>
        /// For references.
        /// </summary>
        public CCASConfiguration Configuration
        {
            get { return m_configuration; }
            set { m_configuration = value; }
        }
        private CCASConfiguration m_configuration;

        /// <summary>
        /// For references.
        /// The old configuration that is used previously. 
        /// </summary>
        public CCASConfiguration OldConfiguration
        {
            get { return m_oldConfiguration; }
            set { m_oldConfiguration = value; }
        }
        private CCASConfiguration m_oldConfiguration;

        /// <summary>
        /// Allows parents to be found throughout the calculations.
        /// </summary>
        public virtual string Alias
        {
            get
            {
                // An empty alias falls back to Name. A null alias is returned as null, because it
                // is not equal to "".
                if (m_strAlias == "")
                    return Name;
                else
                    return m_strAlias;
            }
            set { m_strAlias = value; }
        }

        public string Source
        {
            get { return m_strSource; }
            set { m_strSource = value; }
        }
        private string m_strSource;

        /// <summary>
        /// Make a default logging path based on the testname and the current datetime
        /// 
        /// Program Files/CAS/Measurements/TestName.20100504172407/    for combustion pressure at cylinder 3
        /// </summary>
        public string Destination
        {
            get { return m_strDestination; }
            set { m_strDestination = value; }
        }
        private string m_strDestination;

        /// <summary>
        /// String representation of the current DateTime.
        /// </summary>
        public string TimeStamp
        {
            get { return m_strTimeStamp; }
            set { m_strTimeStamp = value; }
        }
        private string m_strTimeStamp;

        /// <summary>
        /// Test comment entered or default test comment that used the cylinder name and time signature.
        /// 
        /// Program Files/CAS/Measurements/TestName.20100504172407/
        ///  [06:24:07 PM/26/5/2005, CA: 00.00 <-> 00.00]    for combustion pressure at cylinder 3
        /// </summary>
        public string TestComment
        {
            get { return m_strTestComment; }
            set { m_strTestComment = value; }
        }
        private string m_strTestComment;

        /// <summary>
        /// The data (treat as the 'Y' axis of data).
        /// </summary>
        public float[][] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
        private float[][] m_data;

        /// <summary>
        /// The calculations object containing this calculation.
        /// </summary>
        public CCalculations CalculationsComponent
        {
            get { return m_calcualtions; }
            set { m_calcualtions = value; }
        }

        #endregion     // Member Data

        #region Access and Implementation

        /// <summary>
        /// Includes all of the dependencies upon which this calculation depends.
        /// </summary>
        public CCalculationCollection Parents
        {
            get { return m_parents; }
            set { m_parents = value; }
        }
        private CCalculationCollection m_parents;

        /// <summary>
        /// Includes everything the depends upon this calculation
        /// </summary>
        public CCalculationCollection Children
        {
            get { return m_children; }
            set { m_children = value; }
        }
        private CCalculationCollection m_children;

        /// <summary>
        /// Includes this calculation and all descendants.
        /// </summary>
        public CCalculationCollection CalcList
        {
            get { return m_calcList; }
            set { m_calcList = value; }
        }
        private CCalculationCollection m_calcList;

        /// <summary>
        /// Flag for whether this calculations results should be saved or not.
        /// </summary>
        public bool Log
        {
            get { return m_bLog; }
            set { m_bLog = value; }
        }
        private bool m_bLog;

        /// <summary>
        /// Determines default display units for this calculation.
        /// </summary>
        public CUnits Units
        {
            get { return m_units; }
            set { m_units = value; }
        }
        private CUnits m_units;

        /// <summary>
        /// In general, calcualtions are added to the calcList to add output files that
        /// should be logged. That needs to be changed to when the calculation is set
        /// to log.
        /// </summary>
        /// <param name="testObj"></param>
        /// <param name="calcList"></param>
        /// <param name="calculations"></param>
        /// <param name="globalProperties"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <returns></returns>
        public virtual int AddDependencies(CTestObject testObj, CCalculationCollection calcList, 
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // most calcs rely on raw data, so assume they depend on raw data unless
                // it's the Engine Average (EA).
                if (testObj.Name != "EA")
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties,
                        display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    " Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// NOTE: This function relies en globalProperties when creating a calc.  DO NOT call in global
        /// signal loop
        /// </summary>
        /// <param name="testObject"></param>
        /// <param name="strCalcAlias"></param>
        /// <param name="calcList"></param>
        /// <param name="calculations"></param>
        protected int AddDependency(CTestObject testObject, string strCalcAlias, 
            CCalculationCollection calcList, 
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                CCalculation calc = calcList.FindAlias(strCalcAlias, testObject);
                
                // need to add a copy of the dependency even if the signal
                // doesn't exist for the cylinder, it could exist for the 
                // exhaust manifold, we will worry about the other signals
                // when we get there.
                if (calc == null || !calc.InputSignals.Exists(testObject.Name))
                {
                    calc = calculations.Create(strCalcAlias);

                    if (calc == null)
                    {
                        // The error names the test object alias followed by the calculation alias,
                        // the same way status lines are built elsewhere.
                        display("*** ERROR ***: Unable to create dependency - " + testObject.Alias + strCalcAlias, iIndentLevel);
                        iErrors++;
                        return iErrors;
                    }

                    calc.InputSignals.Add(testObject);
                    calc.Configuration = Configuration;
                    calc.OldConfiguration = OldConfiguration;
                    
                    // Replaces each global property of the new dependency with the same-named
                    // entry from globalProperties, so all calculations share one instance and one
                    // value. A name not yet there is added to this calculation's GlobalProperties,
                    // and that entry is used.
                    for (int i = 0; i < calc.GlobalProperties.Count; i++)
                    {
                        CCalculationProperty p = globalProperties.Find(calc.GlobalProperties[i].Name);

                        if (p == null)
                        {
                            p = calc.GlobalProperties[i];
                            GlobalProperties.Add(p);
                            p = GlobalProperties.Find(calc.GlobalProperties[i].Name);
                        }

                        calc.GlobalProperties[i] = p;
                    }


                    calcList.Add(calc);
                }

                // The link is kept in both directions. Parents lets this calculation read
                // dependency data, and Children lets the dependency delay its cleanup until this
                // one is Done.
                Parents.Add(calc);
                calc.Children.Add(this);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    " Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Engine Averages
        /// </summary>
        /// <param name="calcList"></param>
        /// <param name="calculations"></param>
        /// <param name="globalProperties"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <returns></returns>
        public virtual int AddEngineAverageDependencies(CCalculationCollection calcList, CCalculations calculations,
            CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
				 // use the EA property to see what really should be included
                // cylinders/signals in the EA calculation
                for (int i = 0; i < Configuration.Wiring.Wires.Count; i++)
                {
                    CWire wire = Configuration.Wiring.Wires[i];
                    // A test object is averaged only when its Include property exists and holds
                    // exactly "1". Any other value, or a missing property, leaves it out.
                    CCalculationProperty p = GlobalProperties.Find("Include " + wire.TestObject.Name);

                    if (p != null && p.Value == "1")
                        iErrors += AddDependency(wire.TestObject, base.Name, calcList, calculations, 
                            globalProperties, display, iIndentLevel);
                }

            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        public CTestObjectCollection InputSignals
        {
            get { return m_inputSignals; }
            set { m_inputSignals = value; }
        }

        public CCalculationSettings Settings
        {
            get { return m_calculationSettings; }
            set { m_calculationSettings = value; }
        }

        /// <summary>
        /// Contains the Y axis source and (if in use) fixed values, any X source and cursors. Includes
        /// Combustion Efficiency, Ignition Type, and Polytropic Type properties.
        /// </summary>
        public CCalculationPropertyCollection SpecificProperties
        {
            get { return m_specificProperties; }
            set { m_specificProperties = value; }
        }

        /// <summary>
        /// Contains General Calculation properties, Absolute Thermal Efficiency, Mass Of Fuel, Air-Fuel Ratio,
        /// Heat In Fuel, Heat To Cooling, Heat To Cooling To Engine Oil, Heat To Cooling To CAC, Heat to Cooling
        /// to Exhaust Manifold, Specific Tluid Temperature Rise, and Mech, Ind, and Piston Friction Powers.
        /// </summary>
        public CCalculationPropertyCollection GlobalProperties
        {
            get { return m_globalProperties; }
            set { m_globalProperties = value; }
        }

        #endregion     // Access and Implementation

        #region Persistence

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bSuccess = true;

            try
            {
                AddAttribute(doc, node, "Name", Name);

                XmlNode enableSignalsNode = doc.CreateElement("EnableSignals");
                for (int i = 0; i < InputSignals.Count; i++)
                {
                    XmlNode signalNode = doc.CreateElement("Signal");
                    AddAttribute(doc, signalNode, "Name", InputSignals[i].Name);

                    enableSignalsNode.AppendChild(signalNode);
                }
                node.AppendChild(enableSignalsNode);

                XmlNode propertiesNode = doc.CreateElement("Properties");
                // Only specific properties are written, so global properties are not restored from
                // this node.
                for (int i = 0; i < SpecificProperties.Count; i++)
                    SpecificProperties[i].Write(doc, propertiesNode);
                node.AppendChild(propertiesNode);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                bSuccess = false;
            }

            return bSuccess;
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bSuccess = true;

            try
            {
                int timingNodeIndex = 0;
                // If there is no EnableSignals element, the index ends at the child count and the
                // indexer yields null. The next line then throws, and the read is reported as
                // failed.
                for (; timingNodeIndex < node.ChildNodes.Count; timingNodeIndex++)
                    if (node.ChildNodes[timingNodeIndex].Name == "EnableSignals")
                        break;

                for (int cylinderIndex = 0; cylinderIndex < node.ChildNodes[timingNodeIndex].ChildNodes.Count;
                    cylinderIndex++)
                    if (node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex].Name == "Signal")
                    {
                        CTestObject testObj = new CTestObject();

                        testObj.Name = GetAttribute(node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex], "Name", "");

                        // Signals with no name are skipped.
                        if (testObj.Name != "")
                            InputSignals.Add(testObj);
                    }

                timingNodeIndex = 0;
                // A missing Properties element fails the read the same way as a missing
                // EnableSignals element.
                for (; timingNodeIndex < node.ChildNodes.Count; timingNodeIndex++)
                    if (node.ChildNodes[timingNodeIndex].Name == "Properties")
                        break;

                for (int cylinderIndex = 0; cylinderIndex < node.ChildNodes[timingNodeIndex].ChildNodes.Count;
                    cylinderIndex++)
                    if (node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex].Name == "CalculationProperty")
                    {
                        string strName = GetAttribute(
                            node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex],
                            "Name", "");
                        if (strName == "")
                            continue;

                        string strTemp = GetAttribute(
                            node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex],
                            "Scope", "");

                        // Only properties already defined for this calculation are restored.
                        // Unknown names in the file are ignored, and only the value and display
                        // unit are read back.
                        CCalculationProperty p = SpecificProperties.Find(strName);

                        if (p != null)
                        {
                            p.Value =
                                    GetAttribute(node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex],
                                    "Value", "");
                            p.DisplayUnit =
                                GetAttribute(node.ChildNodes[timingNodeIndex].ChildNodes[cylinderIndex],
                                "DisplayUnit", "");
                        }
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + 
                    e.ToString(), 
                    "Exception Caught!", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                bSuccess = false;
            }

            return bSuccess;
        }

        #endregion     // Persistence

        #region Reporting

        public string ToFilterReportString()
        {
            string strReport = "";

            // Name
            strReport+= "    " + Name + "\n";
            // The underline is as long as the name. Example: "RAW" is underlined with "===".
            strReport+= "    " + "".PadRight(Name.Length, '=') + "\n";
            strReport+= "\n";

            // Input signals
            strReport+= "        Input Signals:\n";
            for (int i = 0; i < InputSignals.Count; i++)
                strReport+= "            " + InputSignals[i].ToString() + "\n";
            strReport+= "\n";

            // Specific Properties
            strReport+= "        Specific Properties:\n";
            for (int i = 0; i < SpecificProperties.Count; i++)
                strReport+= SpecificProperties[i].ToFilterReportString();
            // An empty collection prints "None." so the section is never blank.
            if (SpecificProperties.Count <= 0)
                strReport+= "            None.\n";
            strReport+= "\n"; 

            // Global properties
            strReport+= "        Global Properties:\n";
            for (int i = 0; i < GlobalProperties.Count; i++)
                strReport+= GlobalProperties[i].ToFilterReportString();
            if (GlobalProperties.Count <= 0)
                strReport += "            None.\n";
            strReport+= "\n";

            return strReport;
        }

        #endregion     // Reporting

        #region Combustion Efficiency

        protected void AddCombustionEfficiencyProperties()
        {
            try
            {
                GlobalProperties.Add(new CCombustionEfficiencySourceProperty());
                GlobalProperties.Add(new CCombustionEfficiencyValueProperty());
                GlobalProperties.Add(new CCombustionEfficiencySignalProperty());
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected int AddCombustionEfficiencyDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                CCalculationProperty p = GlobalProperties.Find(new CCombustionEfficiencySourceProperty().Name);

                if (p == null)
                {
                    display("*** ERROR *** Unable to find combustion efficiency source property.", iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // Only the Signal source needs a dependency. It adds the RAW calculation of the
                // efficiency wire, which GetCombustionEfficiency later looks up in Parents.
                if (p.Calculate() == "Signal")
                {
                    p = GlobalProperties.Find(new CCombustionEfficiencySignalProperty().Name);

                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find combustion efficiency signal property.", iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    CWire eff = Configuration.Wiring.Wires.Find(p.Calculate());

                    if (eff == null)
                    {
                        display("*** ERROR *** Unable to find wire for " + p.Calculate(), iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Check required units
                    if (eff.DisplayUnit != "%")
                    {
                        display("*** ERROR *** Combustion efficiency signal must be measured in percent.",
                            iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    iErrors += AddDependency(eff.TestObject, "RAW", calcList, calculations,
                        globalProperties, display, iIndentLevel);
                }
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return iErrors;
        }

        /// <summary>
        /// NOTE: This function calculates the efficiency based on the settings.  See source, value and
        /// signal properties for details.
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <param name="fCombustionEfficiency"></param>
        /// <returns></returns>
        protected int GetCombustionEfficiency(int iCurrentCycle, MessageDisplayer2 display, int iIndentLevel, 
            ref float fCombustionEfficiency)
        {
            int iErrors = 0;

            fCombustionEfficiency = 0.0f;

            CCalculationProperty p = GlobalProperties.Find(new CCombustionEfficiencySourceProperty().Name);
            if (p == null)
            {
                // This is the default used for testing calculations without the GUI, when the property is
                // recreated from the xml file, everything is overwritten with default settings.
                display("*** ERROR *** Unable to find Combustion Efficieny Source Property", iIndentLevel + 1);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
                return iErrors;
            }

            // Fixed parses the value with the current culture's number format, and a bad number
            // throws out of this method. Signal reads the first sample of the current cycle from
            // the RAW parent. Any other value cancels processing.
            if (p.Value == "Fixed")
            {
                p = GlobalProperties.Find(new CCombustionEfficiencyValueProperty().Name);
                if (p == null)
                {
                    display("*** ERROR *** Unable to find Combustion Efficiency Value property.", iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                fCombustionEfficiency = float.Parse(p.Calculate());
            }
            else if (p.Value == "Signal")
            {
                p = GlobalProperties.Find(new CCombustionEfficiencySignalProperty().Name);
                if (p == null)
                {
                    display("*** ERROR *** Unable to fond Combustion Efficieny Signal property", iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                string strEff = p.Calculate();

                CTestObject obj = Configuration.Engine.FindTestObject(strEff);
                if (obj == null)
                {
                    display("*** ERROR *** Unable to find test objeect: " + strEff + ".", iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                CCalculation eff = Parents.Find("RAW", obj);
                if (eff == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + strEff + "RAW.", iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // Requires the efficiency RAW parent to have at least iCurrentCycle + 1 cycles.
                fCombustionEfficiency = eff.Data[iCurrentCycle][0];
            }
            else
            {
                display("*** ERROR *** Unknown combustion efficiency source.", iIndentLevel + 1);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
                return iErrors;
            }

            return iErrors;
        }

        #endregion     // Combustion Efficiency

        #region Ignition Dependencies, Source, Value

        protected void AddIgnitionProperties()
        {
            try
            {
                GlobalProperties.Add(new CIgnitionTypeProperty());
                GlobalProperties.Add(new CIgnitionValueProperty());
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + 
                    e.Message + "\n" + e.StackTrace,
                    "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected int AddIgnitionDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                CCalculationProperty ignitionProperty = GlobalProperties.Find("Ignition Type");
                if (ignitionProperty == null)
                {
                    display("*** ERROR *** \"Ignition Type\" property is unavailable for " + Alias, iIndentLevel);
                    iErrors++;
                    return iErrors;
                }

                string strIgnitionSource = ignitionProperty.Calculate();

                // Each source adds the dependency GetCAIgnition later reads: CASOC for Calculated,
                // and CAIGN of this object or of Cylinder1 for the signal sources. Value adds
                // none.
                if (strIgnitionSource == "Calculated")
                    iErrors += AddDependency(testObj, "CASOC", calcList, calculations, globalProperties,
                        display, iIndentLevel);
                else if (strIgnitionSource == "Signal" ||
                    strIgnitionSource == "Reference")
                {
                    // Manifolds take their ignition from the associated cylinder's signal.
                    if (testObj.Type == TestObjectTypes.IntakeManifold)
                        testObj = ((CIntakeManifold)testObj).AssociatedCylinder;
                    else if (testObj.Type == TestObjectTypes.ExhaustManifold)
                        testObj = ((CExhaustManifold)testObj).AssociatedCylinder;

                    iErrors += AddDependency(testObj, "CAIGN", calcList, calculations, globalProperties,
                        display, iIndentLevel);
                }
                else if (strIgnitionSource == "Cylinder 1 Signal" ||
                    strIgnitionSource == "Cyl1Reference")
                {
                    CCylinder cyl1 = Configuration.Engine.Cylinders.Find("Cylinder1");
                    if (cyl1 == null)
                    {
                        display("*** ERROR *** Cylinder 1 is not availble. Unable to use Cylinder 1 Signal" + 
                            " for ignition source.", iIndentLevel);
                        iErrors++;
                        return iErrors;
                    }

                    iErrors += AddDependency((CTestObject)cyl1, "CAIGN", calcList, calculations,
                        globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        #endregion     // Ignition Dependencies, Source, Value

        #region Polytropic Dependencies, Source, Compression, Expansion

        protected void AddPolytropicProperties()
        {
            try
            {
                GlobalProperties.Add(new CPolytropicProperty());

                // Supports up to 16 cylinders. Names take the form "Cylinder<n> <property name>",
                // which the lookups below rebuild as "<test object name> <property name>".
                for (int i = 0; i < 16; i++)
                {
                    CPolytropicTypeProperty polytropicTypeProp = new CPolytropicTypeProperty();
                    polytropicTypeProp.Name = String.Format("{0}{1} {2}", "Cylinder", i + 1,
                        polytropicTypeProp.Name);
                    GlobalProperties.Add(polytropicTypeProp);

                    CPolytropicCompressionProperty comprProp = new CPolytropicCompressionProperty();
                    comprProp.Name = String.Format("{0}{1} {2}", "Cylinder", i + 1, comprProp.Name);
                    GlobalProperties.Add(comprProp);

                    CPolytropicExpansionProperty expProp = new CPolytropicExpansionProperty();
                    expProp.Name = String.Format("{0}{1} {2}", "Cylinder", i + 1, expProp.Name);
                    GlobalProperties.Add(expProp);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected int AddPolytropicDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                CCalculationProperty polytropicTypeProp = GlobalProperties.Find(
                    String.Format("{0} {1}", testObj.Name, new CPolytropicTypeProperty().Name));
                if (polytropicTypeProp == null)
                {
                    display(String.Format("*** ERROR *** {0} {1} property is unavailable for {2}", Alias,
                        new CPolytropicTypeProperty().Name, Alias), iIndentLevel);
                    iErrors++;
                    return iErrors;
                }

                // Enum.Parse throws on a stored value that is not a PolytropicSources name. The
                // exception is caught and counted as an error.
                PolytropicSources polytropicSource = (PolytropicSources)Enum.Parse(
                    typeof(PolytropicSources), polytropicTypeProp.Calculate());
                
                // Only the calculated source needs the POLYC and POLYE dependencies; fixed values
                // come from properties.
                if (polytropicSource == PolytropicSources.Calculated)
                {
                    iErrors += AddDependency(testObj, "POLYC", calcList, calculations, globalProperties,
                        display, iIndentLevel);

                    iErrors += AddDependency(testObj, "POLYE", calcList, calculations, globalProperties,
                        display, iIndentLevel);
                }
            }
            catch(Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }
        #endregion     // Polytropic Dependencies, Source, Compression, Expansion

        #region Cal Specific

        /// <summary>
        /// Engine Averages
        /// </summary>
        /// <returns></returns>
        public virtual bool GetProperties()
        {
            return true;
        }

        protected void AddEngineAverageProperties()
        {
            try
            {
                CCalculationProperty engineProp = new CEngineAverageProperty();
                // The engine average property is given this calculation as its owner.
                engineProp.Calculation = this;
                GlobalProperties.Add(engineProp);

                for (int i = 0; i < 16; i++)
                {
					CEngineAverageCylinderProperty cylProp = new CEngineAverageCylinderProperty();
                    // Appends the cylinder name to the default property name, giving one property
                    // per cylinder for up to 16 cylinders.
                    cylProp.Name += String.Format("Cylinder{0}", i + 1);
					GlobalProperties.Add(cylProp);
				}
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        public delegate void MessageDisplayer2(string strMessage, int iIndentLevel);

        #region Processing

        /// <summary>
        /// Be sure to call the member function isCalculationRequired to determine if this calculation
        /// needs to occur.
        /// </summary>
        /// <param name="calcList">Current list of calculations being processed.</param>
        /// <param name="display">Delegate function pointer for where to display formatted status messages.</param>
        /// <param name="iIndentLevel">Amount to indent the status messages.</param>
        /// <returns>Number of errors reported.</returns>
        public int Process(CCalculationCollection calcList, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Only a Ready calculation computes. A Done one still falls through to
                // PostCalculate below, so a child finishing later can trigger this calculation's
                // cleanup and logging.
                if (Status == CalculationStatus.Ready)
                {
                    // InputSignals must hold at least one object; index 0 is the signal this
                    // calculation runs on throughout.
                    string strStatus = "Calculating: " + InputSignals[0].Alias + Alias;
                    display(strStatus, iIndentLevel);

                    // Execute precalculation task which includes setting the data size and preparing any
                    // require startup data
                    iErrors += PreCalculate(calcList, display, iIndentLevel);

                    // Actually perform the calculation
                    if (Data != null)
                        for (int i = 0; i < Data.Length; i++)
                        {
                            // status could change to cancelled...
                            if (Status != CalculationStatus.Done)
                            {
                                // The engine average pseudo signal averages its parents instead of
                                // calculating from a signal.
                                if (InputSignals[0].Name == "EA")
                                    iErrors += CalculateEngineAverage(i, display, iIndentLevel);
                                else
                                    iErrors += Calculate(i, InputSignals[0], display, iIndentLevel);
                            }
                        }
                    Status = CalculationStatus.Done;

                    // run post calcs in the reverse order of the parents, just in case one of them
                    // should contain data required for another
                    for (int i = Parents.Count - 1; i >= 0; i--)
                        iErrors += Parents[i].PostCalculate(calcList, display, iIndentLevel);
                }

                iErrors += PostCalculate(calcList, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This function is an overload for the public interface.
        /// </summary>
        /// <param name="calcList">List of calculations being processed.</param>
        /// <param name="display">Delegate function to call to display status messages.</param>
        /// <param name="iIndentLevel">Current amount to indent status messages.</param>
        /// <returns>Number of errors encounted while processing.</returns>
        private int PreCalculate(CCalculationCollection calcList, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                iErrors += PreCalculate(InputSignals[0], display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            // Collects right after sizing, since per-cycle arrays for every signal can be large.
            System.GC.Collect();
            return iErrors;
        }

        /// <summary>
        /// This function is an overload that serves the public interface. Its basic duty is to first check
        /// to see if all of the children calculations are done processing. If so, it will call its own version
        /// of PostCalculate. Next, it will check to see if it has to log the calculation. If so, it will
        /// perform the logging function.
        /// </summary>
        /// <param name="calcList">List of calculations being processed.</param>
        /// <param name="display">Delegate function to call to display status messages.</param>
        /// <param name="iIndentLevel">Current amount to indent status messages.</param>
        /// <returns>Number of errors encounted while processing.</returns>
        private int PostCalculate(CCalculationCollection calcList, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                bool bComplete = true;

                // all children need to be done before we can continue
                for (int i = 0; i < Children.Count; i++)
                    if (Children[i].Status != CalculationStatus.Done)
                        bComplete = false;

                if (bComplete)
                {
                    // Cleanup happens only after every dependant is Done, because dependants read
                    // this Data by cycle during their own processing.
                    iErrors += PostCalculate(InputSignals[0], display, iIndentLevel);

                    // Unlinks this calculation from the list and from both sides of the graph, so
                    // it is neither processed again nor referenced by its neighbours.
                    calcList.DeleteAlias(Alias, InputSignals[0].Name);

                    for (int i = 0; i < Parents.Count; i++)
                        Parents[i].Children.DeleteAlias(Alias, InputSignals[0].Name);

                    for (int i = 0; i < Children.Count; i++)
                        Children[i].Parents.DeleteAlias(Alias, InputSignals[0].Name);

                    Parents.Clear();
                    Children.Clear();

                    // Logging needs Data, so it has to come before Data is released on the next
                    // line.
                    if (Log)
                        iErrors += LogFile(display, iIndentLevel);

                    Data = null;
                } 

                // The flag makes this pass happen at most once per instance, even though
                // PostCalculate can be reached several times.
                if ((Alias == "Matlab1") && (m_bMatlab1Logged == false))
                {
                    for (int i = 0; i < Parents.Count; i++)
                        if (Parents[i].Log)
                        {
                            iErrors += Parents[i].LogFile(display, iIndentLevel);
                        }

                    m_bMatlab1Logged = true;
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            System.GC.Collect();
            return iErrors;
        }

        /// <summary>
        /// This function is designed to allow a passed calculation to perform any necessary tasks before it is actually
        /// called. This typically includes preparation of the data array.
        /// </summary>
        /// <param name="testObj">The signal currently set for calculation.</param>
        /// <param name="display">Delegate function to call to display status messages.</param>
        /// <param name="iIndentLevel">Current amount to indent status messages.</param>
        /// <returns>Number of errors encounted while processing.</returns>
        protected virtual int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            return 0;
        }

        /// <summary>
        /// This function is designed for the passed calculation to do the actual calulation work, as designed by
        /// the calculation class.
        /// </summary>
        /// <param name="iCurrentCycle">Current cycle being calculated.</param>
        /// <param name="testObject">The current signal that should be used for calculation.</param>
        /// <param name="display">Delegate function to call to display status messages.</param>
        /// <param name="iIndentLevel">Current amount to indent status messages.</param>
        /// <returns>Number of errors encounted while processing.</returns>
        protected virtual int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            return 0;
        }

        /// <summary>
        /// Average signals with the same calculation
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <returns></returns>
        protected virtual int CalculateEngineAverage(int iCurrentCycle, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                double dSum = 0.0;
                int iAverageCount = 0;

                for (int i = 0; i < Parents.Count; i++)
                {
                    // Parents with fewer cycles are skipped for this cycle instead of counting as
                    // zero. Example: values 10 and 20, with a third parent too short, average to
                    // 15.
                    if (iCurrentCycle < Parents[i].Data.Length)
                    {
                        dSum += Parents[i].Data[iCurrentCycle][0];
                        iAverageCount++;
                    }
                }

                double dAverage = 0.0;
                // No contributing parent leaves the average at 0.
                if (iAverageCount != 0)
                    dAverage = dSum / iAverageCount;

                // Only the first sample of the cycle is written, so Data must hold at least one
                // sample per cycle.
                Data[iCurrentCycle][0] = (float)dAverage;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This function is designed to allow the passed calculation to perform any tasks after it is calling
        /// the calculation, such as releasing memory.
        /// </summary>
        /// <param name="testObj">The calculation currently set for calculation.</param>
        /// <param name="display">Delegate function to call to display status messages.</param>
        /// <param name="iIndentLevel">Current amount to indent status messages.</param>
        /// <returns>Number of errors encounted while processing.</returns>
        protected virtual int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            return 0;
        }

        private int LogFile(MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Add data to a file
                CCASDataFile file = new CCASDataFile();

                string strFileName = "";

                iErrors += SetFile(out strFileName, file, display, iIndentLevel);
                display("Logging File: " + strFileName, iIndentLevel);

                // SetFile has already run, so the file name is shown even when nothing is written.
                if (Data == null)
                {
                    display("*** ERROR *** No data to log!", iIndentLevel + 1);
                    iErrors++;
                    return iErrors;
                }

                // A backslash is appended unless Destination already ends with one and the file
                // name already starts with one. The append changes Destination itself, so it
                // carries over to later calls.
                if (!Destination.EndsWith("\\") || !strFileName.StartsWith("\\"))
                    Destination += "\\";

                file.Write(Destination + strFileName);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            System.GC.Collect();
            return iErrors;
        }

        protected virtual int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display,
            int iIndentLevel)
        {
            int iErrors = 0;
            
            // default the file path to the raw data path (a copy of the raw chunk)
            strFileName = Alias + "." + InputSignals[0].Alias + ".001";

            try
            {
                file.Signal = InputSignals[0].Alias + Alias;
                file.RecordLength = 0;

                // initialize the record length by looking at the available data
                if (Data != null)
                    for (int i = 0; i < Data.Length; i++)
                        if (Data[i] != null)
                            file.RecordLength += (uint)Data[i].Length;


                file.DataType = "FLOAT";


                // determine our original units (both vertical, x, and user units are the same).

                CDisplayUnit sourceUnits = Units.DisplayUnits.Find(Settings.UnitType);
                if (sourceUnits != null)
                {
                    CUnitConversion conversion = Units.Conversions.Find(sourceUnits.DisplayUnit);
                    if (conversion != null)
                    {
                        file.VertUnits.Name = conversion.SIUnit;
                        file.VertUnits.Scale = 1;
                        file.VertUnits.Offset = 0;

                        file.UserUnits.Name = conversion.Name;
                        // The user scale is the reciprocal of the conversion scale. Example: a
                        // scale of 1000 is stored as 0.001, while the offset is copied as is.
                        file.UserUnits.Scale = 1 / conversion.Scale;
                        file.UserUnits.Offset = conversion.Offset;
                    }
                }

                // determine our proper X units.  These are the same for now.
                file.HorzUnits.Name = "Samples";
                file.HorzUnits.Scale = 1;
                file.HorzUnits.Offset = 0;

                file.TestComment = TestComment;
                file.TimeStamp = TimeStamp;
                // Parameter results are tagged RTP; every other type is tagged RAW.
                file.Processed = Settings.Type == CalculationTypes.Parameter ? "RTP" : "RAW";
                file.BlockUnits = "Engine Cycle";
                file.BlockOrigin = 0;
                file.BlockOffset = 1;
                // Block size comes from the first cycle only, so mixed-length cycles are described
                // by the length of cycle 0.
                if (Data != null && Data.Length > 0 && Data[0] != null)
                    file.BlockSize = (uint)Data[0].Length;
                else
                    file.BlockSize = 0;

                // Per-cycle results point to cycle and time files. Angle-based results point to
                // the angle and time files of their own signal, and cylinders also get the volume
                // file and their BDC offset.
                if (Settings.Type == CalculationTypes.Parameter ||
                    Settings.Type == CalculationTypes.Envelope)
                {
                    file.CycleFile = "\\cycle0.001";
                    file.TimeFile = "\\time0.001";
                }

                else
                {
                    file.AngleFile = "tqca." + InputSignals[0].Alias + ".001";
                    file.TimeFile = "trtime." + InputSignals[0].Alias + ".001";

                    if (InputSignals[0].Type == TestObjectTypes.Cylinder)
                    {
                        file.VolumeFile = "vol." + InputSignals[0].Alias + ".001";
                        // The cast is valid only because the type check above confirmed a
                        // cylinder.
                        file.Cyl1Offset2 = ((CCylinder)InputSignals[0]).BDCOffset;
                    }
                }

                file.DataBin = Data;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// NOTE: This function calculates the compression polytropic based on the settings.  See source,
        /// value and signal properties for details.
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="testObj"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <param name="fPolyC"></param>
        /// <returns></returns>
        protected int GetCompressionPolytropic(int iCurrentCycle, CTestObject testObj, MessageDisplayer2 display,
            int iIndentLevel, ref float fPolyC)
        {
            int iErrors = 0;

            fPolyC = 0;

            try
            {
                string strPolyType = String.Format("{0} {1}", testObj.Name, new CPolytropicTypeProperty().Name);
                CCalculationProperty polyType = GlobalProperties.Find(strPolyType);
                if (polyType == null)
                {
                    display(String.Format("***ERROR *** Unable to find property: {0}", strPolyType),
                        iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                PolytropicSources polytropicSource = (PolytropicSources)Enum.Parse(typeof(PolytropicSources),
                    polyType.Calculate());
                
                // Calculated reads the first sample of the current cycle from the POLYC parent.
                // Fixed parses the cylinder's compression property. Any other source leaves fPolyC
                // at 0 without an error.
                if (polytropicSource == PolytropicSources.Calculated)
                {
                    // get the calculated data

                    CCalculation polyC = Parents.Find("POLYC", testObj);
                    if (polyC == null)
                    {
                        display(String.Format("*** ERROR *** Unable to find calculation: {0}{1}",
                            testObj.Alias, "POLYC"), iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    fPolyC = polyC.Data[iCurrentCycle][0];

                }
                else if (polytropicSource == PolytropicSources.Fixed)
                {
                    // get the fixed data specified settings

                    string strCompression = String.Format("{0} {1}", testObj.Name, 
                        new CPolytropicCompressionProperty().Name);
                    CCalculationProperty polyCompression = GlobalProperties.Find(strCompression);
                    if (polyCompression == null)
                    {
                        display(String.Format("***ERROR *** Unable to find property: {0}", strCompression),
                            iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    fPolyC = float.Parse(polyCompression.Calculate());
                }
            }
            catch (Exception e)
            {
                display("", iIndentLevel + 1);
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display("Please copy this information and report this incident to Contoso Systems Ltd.",
                    iIndentLevel + 1);
                display("", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 1);
                display("", iIndentLevel + 1);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// NOTE: This function calculates the expansion polytropic based on the settings.  See source,
        /// value and signal properties for details.
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="testObj"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <param name="fPolyE"></param>
        /// <returns></returns>
        protected int GetExpansionPolytropic(int iCurrentCycle, CTestObject testObj, MessageDisplayer2 display,
            int iIndentLevel, ref float fPolyE)
        {
            int iErrors = 0;

            fPolyE = 0;

            try
            {
                string strPolyType = String.Format("{0} {1}", testObj.Name, new CPolytropicTypeProperty().Name);
                CCalculationProperty polyType = GlobalProperties.Find(strPolyType);
                if (polyType == null)
                {
                    display(String.Format("*** ERROR *** Unable to find property: {0}", strPolyType),
                        iIndentLevel + 1);
                    iErrors++;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                PolytropicSources polytropicSource = (PolytropicSources)Enum.Parse(typeof(PolytropicSources),
                    polyType.Calculate());
                
                // Same rules as the compression lookup, using POLYE and the expansion property,
                // with 0 left for other sources.
                if (polytropicSource == PolytropicSources.Calculated)
                {

                    // get the calculated data

                    CCalculation polyE = Parents.Find("POLYE", testObj);
                    if (polyE == null)
                    {
                        display(String.Format("*** ERROR *** Unable to find calculation: {0}{1}",
                            testObj.Alias, "POLYE"), iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    fPolyE = polyE.Data[iCurrentCycle][0];

                }
                else if (polytropicSource == PolytropicSources.Fixed)
                {
                    // get the fixed data specified settings

                    string strExpansion = String.Format("{0} {1}", testObj.Name,
                        new CPolytropicExpansionProperty().Name);
                    CCalculationProperty polyExpansion = GlobalProperties.Find(strExpansion);
                    if (polyExpansion == null)
                    {
                        display(String.Format("*** ERROR *** Unable to find property: {0}", strExpansion),
                            iIndentLevel + 1);
                        iErrors++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    fPolyE = float.Parse(polyExpansion.Calculate());
                }
            }
            catch (Exception e)
            {
                display("", iIndentLevel + 1);
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display("Please copy this information and report this incident to Contoso Systems Ltd.",
                    iIndentLevel + 1);
                display("", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 1);
                display("", iIndentLevel + 1);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// NOTE: This function calculates the ignition based on the settings.  See source,
        /// value and signal properties for details.
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="testObj"></param>
        /// <param name="tqca"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <returns></returns>
        protected float GetCAIgnition(int iCurrentCycle, CTestObject testObj, CCalculation tqca,
            MessageDisplayer2 display, int iIndentLevel)
        {
            // Same as the overload below, with the window adjustment always applied to a fixed
            // ignition value.
            return GetCAIgnition(iCurrentCycle, testObj, tqca, true, display, iIndentLevel);
        }

        /// <summary>
        /// NOTE: This function calculates the ignition based on the settings.  See source,
        /// value and signal properties for details.
        /// </summary>
        /// <param name="iCurrentCycle"></param>
        /// <param name="testObj"></param>
        /// <param name="tqca"></param>
        /// <param name="bAdjust"></param>
        /// <param name="display"></param>
        /// <param name="iIndentLevel"></param>
        /// <returns></returns>
        protected float GetCAIgnition(int iCurrentCycle, CTestObject testObj, CCalculation tqca,
            bool bAdjust, MessageDisplayer2 display, int iIndentLevel)
        {
            // -360 is the starting value. It is returned unchanged only when the Ignition Type
            // property is missing, because every other path goes on to the conversion below.
            float fAngle = -360.0f;

            try
            {
                bool bInRadians = false;

                CCalculationProperty ignitionProperty = GlobalProperties.Find("Ignition Type");
                if (ignitionProperty == null)
                    return fAngle;

                // Dispatches on the stored Value of the property. Each branch reads the first
                // sample of the current cycle from the parent that AddIgnitionDependencies linked
                // for the same source.
                string strIgnitionSource = ignitionProperty.Value;
                if (strIgnitionSource == "Calculated")
                {
                    CCalculation ignition = Parents.Find("CASOC", testObj);
                    if (ignition != null)
                        fAngle = ignition.Data[iCurrentCycle][0];
                }
                else if (strIgnitionSource == "Cylinder 1 Signal" ||
                    strIgnitionSource == "Cyl1Reference")
                {
                    CCylinder cyl1 = Configuration.Engine.Cylinders.Find("Cylinder1");
                    if (cyl1 != null)
                    {
                        CCalculation ignition = Parents.Find("CAIGN", cyl1);
                        if (ignition != null)
                            fAngle = ignition.Data[iCurrentCycle][0];
                    }
                }
                else if (strIgnitionSource == "Reference" ||
                    strIgnitionSource == "Signal")
                {
                    // Manifolds carry no ignition calculation of their own. The lookup uses the
                    // associated cylinder, matching the redirect made when the dependency was
                    // added.
                    if (testObj.Type == TestObjectTypes.ExhaustManifold)
                        // Find the associated cylinder from which to extract the CA ignition data
                        testObj = ((CExhaustManifold)testObj).AssociatedCylinder;
                    else if (testObj.Type == TestObjectTypes.IntakeManifold)
                        testObj = ((CIntakeManifold)testObj).AssociatedCylinder;

                    CCalculation ignition = Parents.Find("CAIGN", testObj);
                    if (ignition != null)
                        fAngle = ignition.Data[iCurrentCycle][0];
                }
                // Get the value of the ignition from the properties
                else if (strIgnitionSource == "Value")
                {
                    // Look up the value of the ignition
                    CCalculationProperty ignitionValue = GlobalProperties.Find("Ignition Value");
                    if (ignitionValue != null)
                    {
                        // For now only the tandem uses it and the ignition input voltage is
                        // in radians.  for reference, it's always in radians here, never in degrees.
                        fAngle = float.Parse(ignitionValue.Calculate());

                        // At this point the value may already be in Instantaneous Cycle Angle (no adjustment,
                        // from start data), or in an unadjusted absolute ca (begin cyc - end cyc),
                        // or in CAS ticks/radians, which means it also includes a 180 degree
                        // phase shift.  180 may not be accurate in all cases but it's what we have
                        // to deal with for now.

                        if (bAdjust)
                            fAngle = GetAdjustedCA(fAngle, tqca);
                    }

                    // The fixed value is taken to be in degrees already, so it skips the radian
                    // conversion. With bAdjust set, it is mapped from the window angle to the
                    // instantaneous angle through tqca first.
                    bInRadians = true;
                }

                // Convert the value from radians to degrees
                if (!bInRadians)
                    fAngle = (float)((fAngle * 180) / Math.PI);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!!!\n\n" +
                    "Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(), iIndentLevel);
            }

            return fAngle;
        }
        #endregion     // Processing
        
        #region Utilities

        #region GetAtCA

        public static float GetAtCA(float fCA, float[] afValues, float[] afAngles)
        {
            // Searches the whole array. afAngles must be at least as long as afValues, and an
            // empty afValues makes iEnd -1 and throws.
            return GetAtCA(fCA, afValues, afAngles, 0, afValues.Length - 1);
        }

        public static float GetAtCA(float fCA, float[] afValues, float[] afAngles, int iStart, int iEnd)
        {
            // is value at this point
            if (afAngles[iStart] == fCA)
                return afValues[iStart];

            // is value at this point
            if (afAngles[iEnd] == fCA)
                return afValues[iEnd];

            // if we have narrowed it down to the left-most value OR
            // they are identical, as in adjoining, just return the first
            // one, there is no way to know where it should fall in
            // there anyway...
            if (iStart == iEnd || iStart + 1 == iEnd)
                return afValues[iStart];

            // otherwise we can bisect and search again...
            int iCenter = (iStart + iEnd) / 2;
            // Bisects toward fCA and assumes afAngles is in ascending order. Each recursion keeps
            // both bracketing indices, so the range roughly halves. A match is returned only when
            // it lands on a range end. Otherwise the left value of the final one- or two-element
            // range is returned.
            if (fCA < afAngles[iCenter])
                return GetAtCA(fCA, afValues, afAngles, iStart, iCenter);
            else
                return GetAtCA(fCA, afValues, afAngles, iCenter, iEnd);
        }
        #endregion     // GetAtCA

        /// <summary>
        /// If this calculation is a member of a serial class, the serial class calls this function to set the
        /// size of the output calculation.  This function uses the input calculation to see what sort of data
        /// the data array should be.
        /// </summary>
        /// <param name="calc">Calculation (serial class's calculation) to base the data size on.</param>
        public void SetDataSize(CCalculation calc)
        {
            try
            {
                CalculationTypes type = Settings.Type;

                // Envelope holds one row as long as the longest input cycle. Parameter holds one
                // value per input cycle. Trace mirrors the input cycle lengths, and null input
                // cycles stay null. Any other type leaves Data as it was.
                if (type == CalculationTypes.Envelope)
                {
                    Data = new float[1][];

                    // find the largest array of all the cycles
                    int iLength = 0;
                    // calc.Data must be set; a null array is caught and reported, and Data stays a
                    // single empty row.
                    for (int i = 0; i < calc.Data.Length; i++)
                        if (calc.Data[i] != null && calc.Data[i].Length > iLength)
                            iLength = calc.Data[i].Length;

                    // redim the array to the max array size of all the cycles
                    Data[0] = new float[iLength];
                }
                else if (type == CalculationTypes.Parameter)
                {
                    Data = new float[calc.Data.Length][];

                    for (int i = 0; i < Data.Length; i++)
                        Data[i] = new float[1];
                }
                else if (type == CalculationTypes.Trace)
                {
                    Data = new float[calc.Data.Length][];

                    for (int i = 0; i < Data.Length; i++)
                        if (calc.Data[i] != null)
                            Data[i] = new float[calc.Data[i].Length];
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This methods cancels the processing of the current calculation and all dependant
        /// parent calcualtions.
        /// </summary>
        public void CancelProcessing(MessageDisplayer2 display, int iIndentLevel)
        {
            try
            {
                // Marking Done stops the cycle loop in Process and keeps the remaining cycles from
                // running. Clearing Log keeps partial results from being written.
                Status = CalculationStatus.Done;
                Log = false;

                display(InputSignals[0].Alias + Alias + ": Processing cancelled", iIndentLevel);

                // The cancel spreads to every dependant not yet Done. Because the status is set
                // before recursing, each calculation is cancelled only once.
                for (int i = 0; i < Children.Count; i++)
                    if (Children[i].Status != CalculationStatus.Done)
                        Children[i].CancelProcessing(display, iIndentLevel + 1);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected int GetCAPerCycle()
        {
            int iCA = 0;

            try
            {
                // A two-stroke cycle is 360 degrees and all other stroke types are 720. If the
                // configuration cannot be read, 0 is returned.
                if (Configuration.Engine.StrokeType == EngineStrokeTypes.TwoStroke)
                    iCA = 360;
                else
                    iCA = 720;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return iCA;
        }
        #endregion     // Utilities

        #region Reporting

        /// <summary>
        /// Provides detailed information about this calculation for general reporting.
        /// </summary>
        /// <returns>A string containing the formatted report.</returns>
        public string GenerateReport()
        {
            StringBuilder strReport = new StringBuilder();

            try
            {
                strReport.Append("    " + Alias + "\n\n");

                strReport.Append("        Enabled for signals:\n");
                string strValue = "            ";
                for (int i = 0; i < InputSignals.Count; i++)
                {
                    strValue += InputSignals[i].Name;
                    if (i < InputSignals.Count - 1)
                        strValue += ", ";
                }
                strReport.Append(strValue);

                strReport.Append("\n\n");

                strReport.Append("        Properties:\n\n");
                strReport.Append(GeneratePropertiesReport());
                strReport.Append("\n");
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + 
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return strReport.ToString();
        }

        /// <summary>
        /// Called by GenerateReport, this function is the micro-portion that provides just the 
        /// detailed information about the specific properties.
        /// </summary>
        /// <returns>String containing detailed information about specific calculation properties.</returns>
        protected virtual string GeneratePropertiesReport()
        {
            StringBuilder strResults = new StringBuilder();

            try
            {
                // Get the list of combined properties to print out
                ArrayList arrProperties = new ArrayList();
                // Global names come first, and each name is looked up among globals before
                // specifics. A specific property that shares a global's name is therefore listed
                // twice, both times with the global's value.
                for (int i = 0; i < GlobalProperties.Count; i++)
                    arrProperties.Add(GlobalProperties[i].Name);
                for (int i = 0; i < SpecificProperties.Count; i++)
                    arrProperties.Add(SpecificProperties[i].Name);


                // Print out each property and its value
                for (int i = 0; i < arrProperties.Count; i++)
                {
                    CCalculationProperty prop;

                    prop = GlobalProperties.Find(arrProperties[i].ToString());
                    if (prop == null)
                        prop = SpecificProperties.Find(arrProperties[i].ToString());

                    if (prop != null)
                    {
                        string strValue = "            " + prop.Name;
                        // Values start at column 60. A name longer than that pushes its value
                        // further right.
                        strValue = strValue.PadRight(60, ' ');

                        strValue += prop.Value;
                        strValue += "\n";

                        strResults.Append(strValue);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + 
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return strResults.ToString();
        }
        #endregion     // Reporting

        #region Adjust CA to engine calibration settings

        /// <summary>
        /// NOTE: This function added to handle when the actual recording window includes extra degrees.
        /// For example, the calibration recording would grab an extra 6 degrees, and then
        /// we would case them out in the TQCA, leaving the window the requested length.  With this new
        /// adjustment routine, the window the user saw (from 298 to -58) would now really be 294 - -60.
        /// 
        /// Divides the CDM (360/CDM = degrees per encoder count) by the config length, will result in a a
        /// fractional value.  Just take this value and round it up to the next whole number to get the
        /// actual encoder length.  Since we need to operate in degrees, multiple it back out by the
        /// divisor to get the actual window length.
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        protected float GetAdjustedWindowLength(float length)
        {
            float fAdjustedLength = length;

            try
            {
                // Only the first encoder is used. If the list is empty, the exception is reported
                // and the length is returned unadjusted.
                CEncoder encoder = Configuration.Instruments.Encoders[0];
                if (encoder != null)
                {
                    // Converts degrees to encoder counts, rounds up to a whole count, then
                    // converts back to degrees. Example: with CDM 720, a length of 355.7 becomes
                    // 711.4 counts, then 712, then 356 degrees. A length that is already a whole
                    // number of counts comes back unchanged.
                    fAdjustedLength *= encoder.CDM / 360.0f;
                    fAdjustedLength = (float)Math.Ceiling(fAdjustedLength);
                    fAdjustedLength *= 360.0f / encoder.CDM;
                }
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return fAdjustedLength;
        }

        protected float GetValueAt(float ca, float[] angles, float[] values)
        {
            float fValue = float.MinValue;

            try
            {
                int iIndex = GetIndexOfCA(ca, angles);
                // A failed lookup is reported and float.MinValue is returned as the value.
                fValue = values[iIndex];
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return fValue;
        }

        protected int GetIndexOfCA(float ca, float[] angles)
        {
            int iIndex = angles.Length - 1;

            try
            {
                float fValue = 0.0f;
                float fLast = angles[0];
                for (int i = 1; i < angles.Length; i++)
                {
                    fValue = fLast;
                    fLast = angles[i];

                    // Picks whichever of the two bracketing angles is nearer to ca, and a tie goes
                    // to the lower index. angles must be ascending. If no angle reaches ca, the
                    // last index is kept. An empty array leaves -1.
                    if (fLast >= ca)
                    {
                        double fDistLast = Math.Abs(fLast - ca);
                        double fDistFirst = Math.Abs(fValue - ca);

                        iIndex = i - 1;
                        
                        if (fDistLast < fDistFirst)
                        {
                            iIndex = i;
                            break;
                        }
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" +
                    e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            return iIndex;
        }

        protected float FitToCycle(float fCA)
        {
            // Must match GetCAPerCycle: 360 degrees for a two-stroke and 720 for anything else.
            int iCAPerCycle = Configuration.Engine.StrokeType == EngineStrokeTypes.TwoStroke ? 360 : 720;
            float fStartCA = Configuration.CommonSettings.LoggingSettings.CycleBegin;

            // The C# remainder keeps the sign of the dividend, so only angles at or after the
            // cycle start fold into one cycle. Example with a start of -360 on a four-stroke: 400
            // gives (760 % 720) - 360 = -320, but -400 gives -40 - 360 = -400, which stays before
            // the start.
            float fNewCA = ((fCA - fStartCA) % iCAPerCycle) + fStartCA;

            return fNewCA;
        }

        protected float GetAdjustedCA( float angle, CCalculation tqca )
        {
            // check the array of calculated angles
            // first element in the multi-dimensional array is the instantaneous angle,
            // second is the window angle (the one we need).

            if (angle < tqca.Data[1][0])
                return tqca.Data[0][0];        // there is NO adjustment to make...

            if (angle > tqca.Data[1][tqca.Data[1].Length - 1])
                return tqca.Data[0][tqca.Data[0].Length - 1];        // there is NO adjustment to make...

            int iIndex = 0;

            // otherwise loop through until you find the high point, remembering
            // the last value -- then pick the one it's closer to, last or current
            float fLast = 0;
            float fValue = tqca.Data[1][0];
            for (int i = 1; i < tqca.Data[1].Length; i++)
            {
                fLast = fValue;
                fValue = tqca.Data[1][i];

                if (fValue >= angle)
                {
                    // figure out if the current angle or the previous angle is closer
                    // to the actual, but don't return it (yet), because we need to know
                    // what the window value is for the correct instantaneous angle.
                    double fDistLast = Math.Round(Math.Abs(fValue - angle), 3);
                    double fDistFirst = Math.Round(Math.Abs(fLast - angle), 3);

                    iIndex = i - 1;

                    if (fDistLast < fDistFirst)
                    {
                        iIndex = i;
                        break;
                    }
                    break;
                }
            }

            // The nearest window index is used to read the instantaneous angle, not the window
            // angle itself.
            return tqca.Data[0][iIndex];
        }

        #endregion     // Adjust CA to engine calibration settings

        public void SetUnitType(CTestObject testObj)
        {
            // Find the sensor for the selected signal name
            CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);

            // The wire must exist for this test object; a missing wire throws here, since nothing
            // catches it.
            Settings.UnitType = wire.Transducer.UnitType;
        }
    }
}
