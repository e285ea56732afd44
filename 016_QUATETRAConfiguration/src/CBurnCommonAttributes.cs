/*
 * Holds the settings for combustion (burn) analysis. These include compression and expansion angle
 * ranges, burn and start-of-combustion modes, averaging windows, efficiency options, a signal
 * name, and six seven-slot double arrays of percentage starts, ends and crank-angle fractions for
 * energy and heat release. Scalars are written as attributes of the object's node, and each array
 * becomes a child element whose attributes Val1 to ValN hold its entries. ReadData first calls the
 * base ReadData and maps legacy enum text to current members, then fills the existing arrays in
 * place, so their lengths come from the constructor rather than from the file. The copy
 * constructor allocates fresh arrays, so a clone shares no array with its source.
 */
namespace QUATETRA.Configuration
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Provides a container for settings which affect all entries of the Burn Processor
    /// where indicated.
    /// </summary>
    public class CBurnCommonAttributes : QUATETRA.FileIO.CXmlSerialize, System.ICloneable
    {
        private double m_dPolyCRangeStart;
        private double m_dPolyCRangeEnd;
        private double m_dPolyERangeStart;
        private double m_dPolyERangeEnd;
        /// <summary>
        /// Written as the enum member name. ReadData maps missing or unrecognized text to
        /// BurnTypes.Value.
        /// </summary>
        private BurnTypes m_burnType;
        private double m_dCAIGNRefValue;
        /// <summary>
        /// ReadData only ever produces Fixed or Calculated here, whatever text the file holds.
        /// </summary>
        private PolytropicSources m_sourceOfPolyValue;
        /// <summary>
        /// Read back through the float-default overload and truncated to int, unlike
        /// PolyAveragingWindow, which uses the int overload.
        /// </summary>
        private int m_iPIGNAveragingWindow;
        private double m_dCenterOfGravityStart;
        private double m_dCenterOfGravityEnd;
        private double m_dCombustionEfficiency;
        private bool m_bCombustionEfficiencyFixed;
        private string m_strCombustionSignal;
        private int m_iPolyAveragingWindow;
        /// <summary>
        /// ReadData leaves this unchanged when the stored text names no known member.
        /// </summary>
        private SOCStartTypes m_socStartType;
        private int m_iSOCAngle;
        private int m_iSOCEndAngle;
        private int m_iSOCSmoothing;
        private float m_fSOCThreshold;
        /// <summary>
        /// The six arrays are created with seven slots in the constructor and filled in place on
        /// load. Their lengths are therefore fixed by whatever assigned them, not by the XML.
        /// </summary>
        private double[] m_ardPercentStartValues;
        private double[] m_ardPercentEndValues;
        private double[] m_ardCAOfPercentageValues;
        private double[] m_ardHRPercentStartValues;
        private double[] m_ardHRPercentEndValues;
        private double[] m_ardHRCAOfPercentageValues;

        #region Constructor and excessory methods

        public CBurnCommonAttributes()
        {
            try
            {
                // Every scalar default here is also the fallback ReadData uses for a missing
                // attribute, so a node without attributes loads to these values; change both
                // places together.
                PolyCRangeStart = -90;
                PolyCRangeEnd = -60;
                PolyERangeStart = 60;
                PolyERangeEnd = 90;
                // Value is also what ReadData chooses for missing or unrecognized BurnType text.
                BurnType = BurnTypes.Value;
                CAIGNRefValue = -20;
                SourceOfPolyValue = PolytropicSources.Fixed;
                CombustionEfficiency = 100;
                PIGNAveragingWindow = 0;
                CenterOfGravityStart = 0.1;
                CenterOfGravityEnd = 0.9;
                CombustionSignal = "";
                CombustionEfficiencyFixed = true;
                PolyAveragingWindow = 0;
                SOCStartType = SOCStartTypes.Value;
                SOCAngle = -20;
                SOCEndAngle = 20;
                SOCSmoothing = 3;
                SOCThreshold = 0;
                // Seven slots per array. ReadElement reads only Val1 to Val7 into them, so
                // changing this length changes how many values a file can supply.
                PercentStartValues = new double[7];
                PercentStartValues[0] = 0;
                PercentStartValues[1] = 0.1;
                PercentStartValues[2] = 0.25;
                PercentStartValues[3] = 0.5;
                PercentStartValues[4] = 0.75;
                PercentStartValues[5] = 0.1;
                PercentStartValues[6] = 0;
                // These array defaults survive any Val attribute missing from a file, because
                // ReadElement uses the current entry as its fallback.
                PercentEndValues = new double[7];
                PercentEndValues[0] = 0.1;
                PercentEndValues[1] = 0.25;
                PercentEndValues[2] = 0.5;
                PercentEndValues[3] = 0.75;
                PercentEndValues[4] = 0.9;
                PercentEndValues[5] = 0.9;
                PercentEndValues[6] = 0;
                CAOfPercentageValues = new double[7];
                CAOfPercentageValues[0] = 0.05;
                CAOfPercentageValues[1] = 0.1;
                CAOfPercentageValues[2] = 0.25;
                CAOfPercentageValues[3] = 0.5;
                CAOfPercentageValues[4] = 0.75;
                CAOfPercentageValues[5] = 0.9;
                CAOfPercentageValues[6] = 0.95;
                HRPercentStartValues = new double[7];
                HRPercentStartValues[0] = 0.1;
                HRPercentStartValues[1] = 0.0;
                HRPercentStartValues[2] = 0.1;
                HRPercentStartValues[3] = 0.25;
                HRPercentStartValues[4] = 0.5;
                HRPercentStartValues[5] = 0.0;
                HRPercentStartValues[6] = 0.0;
                HRPercentEndValues = new double[7];
                HRPercentEndValues[0] = 0.75;
                HRPercentEndValues[1] = 0.1;
                HRPercentEndValues[2] = 0.25;
                HRPercentEndValues[3] = 0.5;
                HRPercentEndValues[4] = 0.75;
                HRPercentEndValues[5] = 0.0;
                HRPercentEndValues[6] = 0.0;
                HRCAOfPercentageValues = new double[7];
                HRCAOfPercentageValues[0] = 0.5;
                HRCAOfPercentageValues[1] = 0.1;
                HRCAOfPercentageValues[2] = 0.25;
                HRCAOfPercentageValues[3] = 0.75;
                HRCAOfPercentageValues[4] = 0.9;
                HRCAOfPercentageValues[5] = 0.0;
                HRCAOfPercentageValues[6] = 0.0;

                // Both constructors set the same XmlName, so a clone keeps its source's name.
                XmlName = "BurnCommonAttributes";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Scalars are assigned directly. Each array is allocated at the source's length and filled
        /// with CopyTo, so editing a copy's array never changes the source's. If a source array is
        /// null, the Length access throws and the message box appears, leaving that array, the
        /// arrays after it and XmlName unassigned.
        /// </summary>
        public CBurnCommonAttributes(CBurnCommonAttributes attributes)
        {
            try
            {
                PolyCRangeStart = attributes.PolyCRangeStart;
                PolyCRangeEnd = attributes.PolyCRangeEnd;
                PolyERangeStart = attributes.PolyERangeStart;
                PolyERangeEnd = attributes.PolyERangeEnd;
                BurnType = attributes.BurnType;
                CAIGNRefValue = attributes.CAIGNRefValue;
                SourceOfPolyValue = attributes.SourceOfPolyValue;
                CombustionEfficiency = attributes.CombustionEfficiency;
                PIGNAveragingWindow = attributes.PIGNAveragingWindow;
                CenterOfGravityStart = attributes.CenterOfGravityStart;
                CenterOfGravityEnd = attributes.CenterOfGravityEnd;
                CombustionSignal = attributes.CombustionSignal;
                CombustionEfficiencyFixed = attributes.CombustionEfficiencyFixed;
                PolyAveragingWindow = attributes.PolyAveragingWindow;
                SOCStartType = attributes.SOCStartType;
                SOCAngle = attributes.SOCAngle;
                SOCEndAngle = attributes.SOCEndAngle;
                SOCSmoothing = attributes.SOCSmoothing;
                SOCThreshold = attributes.SOCThreshold;
                PercentStartValues = new double[attributes.PercentStartValues.Length];
                attributes.PercentStartValues.CopyTo(PercentStartValues, 0);
                PercentEndValues = new double[attributes.PercentEndValues.Length];
                attributes.PercentEndValues.CopyTo(PercentEndValues, 0);
                CAOfPercentageValues = new double[attributes.CAOfPercentageValues.Length];
                attributes.CAOfPercentageValues.CopyTo(CAOfPercentageValues, 0);
                HRPercentStartValues = new double[attributes.HRPercentStartValues.Length];
                attributes.HRPercentStartValues.CopyTo(HRPercentStartValues, 0);
                HRPercentEndValues = new double[attributes.HRPercentEndValues.Length];
                attributes.HRPercentEndValues.CopyTo(HRPercentEndValues, 0);
                HRCAOfPercentageValues = new double[attributes.HRCAOfPercentageValues.Length];
                attributes.HRCAOfPercentageValues.CopyTo(HRCAOfPercentageValues, 0);

                XmlName = "BurnCommonAttributes";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        public object Clone()
        {
            try
            {
                // Clone goes through the copy constructor, so the returned object owns its own
                // arrays.
                return new CBurnCommonAttributes(this);

            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Starting angle for Compression range in degrees.
        /// </summary>
        public double PolyCRangeStart
        {
            get { return m_dPolyCRangeStart; }
            set { m_dPolyCRangeStart = value; }
        }
        /// <summary>
        /// Ending angle for Compression range in degrees.
        /// </summary>
        public double PolyCRangeEnd
        {
            get { return m_dPolyCRangeEnd; }
            set { m_dPolyCRangeEnd = value; }
        }
        /// <summary>
        /// Starting angle for expansion range in degrees.
        /// </summary>
        public double PolyERangeStart
        {
            get { return m_dPolyERangeStart; }
            set { m_dPolyERangeStart = value; }
        }
        /// <summary>
        /// Ending angle for expansion range in degrees.
        /// </summary>
        public double PolyERangeEnd
        {
            get { return m_dPolyERangeEnd; }
            set { m_dPolyERangeEnd = value; }
        }

        /// <summary>
        /// Defines combustion (burn) analysis.
        /// </summary>
        public BurnTypes BurnType
        {
            get { return m_burnType; }
            set { m_burnType = value; }
        }
        /// <summary>
        /// If <code>BurnType=StartOfCombustion</code> then this is the value in degrees 
        /// of the starting angle used for calculating <code>PIGN</code>.
        /// </summary>
        public double CAIGNRefValue
        {
            get { return m_dCAIGNRefValue; }
            set { m_dCAIGNRefValue = value; }
        }
        /// <summary>
        /// Source of polytropic values used for heat release calculation.
        /// </summary>
        public PolytropicSources SourceOfPolyValue
        {
            get { return m_sourceOfPolyValue; }
            set { m_sourceOfPolyValue = value; }
        }
        /// <summary>
        /// Combustion efficiency
        /// </summary>
        public double CombustionEfficiency
        {
            get { return m_dCombustionEfficiency; }
            set { m_dCombustionEfficiency = value; }
        }
        /// <summary>
        /// Number of deg in window <code>-XX</code> to <code>XX</code> to average start of pumping for <code>PIGN</code> calculation.
        /// If value is <code>0</code>, the direct value at <code>CAIGN</code> is used.
        /// </summary>
        public int PIGNAveragingWindow
        {
            get { return m_iPIGNAveragingWindow; }
            set { m_iPIGNAveragingWindow = value; }
        }
        /// <summary>
        /// For computation of CA50.  Fraction of energy release starting point.
        /// Session dependent (e.g. 40% Diesel-60%)
        /// </summary>
        public double CenterOfGravityStart
        {
            get { return m_dCenterOfGravityStart; }
            set { m_dCenterOfGravityStart = value; }
        }
        /// <summary>
        /// For computation of CA50. Fraction of energy release ending point.
        /// Session dependent (e.g. 40% Diesel-60%)
        /// </summary>
        public double CenterOfGravityEnd
        {
            get { return m_dCenterOfGravityEnd; }
            set { m_dCenterOfGravityEnd = value; }
        }
        /// <summary>
        /// Signal to use for combustion.
        /// </summary>
        public string CombustionSignal
        {
            get { return m_strCombustionSignal; }
            set { m_strCombustionSignal = value; }
        }

        /// <summary>
        /// If <code>True</code> then perform computation of combustion efficiency as
        /// a fixed value.
        /// </summary>
        public bool CombustionEfficiencyFixed
        {
            get { return m_bCombustionEfficiencyFixed; }
            set { m_bCombustionEfficiencyFixed = value; }
        }

        /// <summary>
        /// Number of deg in window <code>-XX</code> to <code>XX</code> to average polytropic
        /// exponent.   If value is <code>0</code>, the direct value will be used for
        /// heat release calculation.
        /// </summary>
        public int PolyAveragingWindow
        {
            get { return m_iPolyAveragingWindow; }
            set { m_iPolyAveragingWindow = value; }
        }
        /// <summary>
        /// Start of combustion determination column
        /// </summary>
        public SOCStartTypes SOCStartType
        {
            get { return m_socStartType; }
            set { m_socStartType = value; }
        }
        /// <summary>
        /// Angle in degree value for start of combustion search
        /// </summary>
        public int SOCAngle
        {
            get { return m_iSOCAngle; }
            set { m_iSOCAngle = value; }
        }
        /// <summary>
        /// Angle in degree value for end of  combustion search
        /// </summary>
        public int SOCEndAngle
        {
            get { return m_iSOCEndAngle; }
            set { m_iSOCEndAngle = value; }
        }
        /// <summary>
        /// Smoothing value number of points for SOC search
        /// </summary>
        public int SOCSmoothing
        {
            get { return m_iSOCSmoothing; }
            set { m_iSOCSmoothing = value; }
        }
        /// <summary>
        /// Threshold value for SOC search
        /// </summary>
        public float SOCThreshold
        {
            get { return m_fSOCThreshold; }
            set { m_fSOCThreshold = value; }
        }


        /// <summary>
        /// Array of starting ranges for calculating CA percentage of cumulative energy.
        /// </summary>
        public double[] PercentStartValues
        {
            get { return m_ardPercentStartValues; }
            set { m_ardPercentStartValues = value; }
        }
        /// <summary>
        /// Array of ending ranges for calculating CA percentage of cumulative energy.
        /// </summary>
        public double[] PercentEndValues
        {
            get { return m_ardPercentEndValues; }
            set { m_ardPercentEndValues = value; }
        }
        /// <summary>
        /// Array where each element corresponds to the respective elements of otehr arrays
        /// providing data for calculating CA percentages based on cumulative energy.
        /// </summary>
        public double[] CAOfPercentageValues
        {
            get { return m_ardCAOfPercentageValues; }
            set { m_ardCAOfPercentageValues = value; }
        }

        /// <summary>
        /// Array of starting ranges for calculating CA percentage of cumulative
        /// heat release.
        /// </summary>
        public double[] HRPercentStartValues
        {
            get { return m_ardHRPercentStartValues; }
            set { m_ardHRPercentStartValues = value; }
        }
        /// <summary>
        /// Array of ending ranges for calculating CA percentage of cumulative
        /// heat release.
        /// </summary>
        public double[] HRPercentEndValues
        {
            get { return m_ardHRPercentEndValues; }
            set { m_ardHRPercentEndValues = value; }
        }
        /// <summary>
        /// Array where each element corresponds to the respective elements of other arrays
        /// providing data for calculating CA percentages based on cumulative heat release.
        /// </summary>
        public double[] HRCAOfPercentageValues
        {
            get { return m_ardHRCAOfPercentageValues; }
            set { m_ardHRCAOfPercentageValues = value; }
        }
        #endregion

        #region Xml serialization

        /// <summary>
        /// Scalars are written first as attributes, then the six arrays are appended as child
        /// elements. ReadData matches the children by name, so their order does not matter when
        /// reading.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bResult = true;
            try
            {
                AddAttribute(doc, node, "PolyCRangeStart", PolyCRangeStart);
                AddAttribute(doc, node, "PolyCRangeEnd", PolyCRangeEnd);
                AddAttribute(doc, node, "PolyERangeStart", PolyERangeStart);
                AddAttribute(doc, node, "PolyERangeEnd", PolyERangeEnd);
                // Enums are written as member names, the same text ReadData compares against.
                AddAttribute(doc, node, "BurnType", BurnType.ToString());
                AddAttribute(doc, node, "CAIGNRefValue", CAIGNRefValue);
                AddAttribute(doc, node, "SourceOfPolyValue", SourceOfPolyValue.ToString());
                AddAttribute(doc, node, "CombustionEfficiency", CombustionEfficiency);
                // The attribute is spelled PignAveragingWindow, not PIGNAveragingWindow. XML
                // attribute names are case-sensitive, so ReadData must use this exact spelling.
                AddAttribute(doc, node, "PignAveragingWindow", PIGNAveragingWindow);
                AddAttribute(doc, node, "CenterOfGravityStart", CenterOfGravityStart);
                AddAttribute(doc, node, "CenterOfGravityEnd", CenterOfGravityEnd);
                AddAttribute(doc, node, "CombustionSignal", CombustionSignal);
                AddAttribute(doc, node, "CombustionEfficiencyFixed", CombustionEfficiencyFixed);
                AddAttribute(doc, node, "PolyAveragingWindow", PolyAveragingWindow);
                AddAttribute(doc, node, "SOCStartType", SOCStartType.ToString());
                AddAttribute(doc, node, "SOCAngle", SOCAngle);
                AddAttribute(doc, node, "SOCEndAngle", SOCEndAngle);
                AddAttribute(doc, node, "SOCSmoothing", SOCSmoothing);
                AddAttribute(doc, node, "SOCThreshold", SOCThreshold);
                // Each array becomes its own child element named after the array, holding one Val
                // attribute per slot.
                node.AppendChild(CreateNode(doc, "PercentStartValues", PercentStartValues));
                node.AppendChild(CreateNode(doc, "PercentEndValues", PercentEndValues));
                // The element names use Ca rather than CA, and the switch in ReadData uses the
                // same spelling.
                node.AppendChild(CreateNode(doc, "CaOfPercentageValues", CAOfPercentageValues));
                node.AppendChild(CreateNode(doc, "HRPercentStartValues", HRPercentStartValues));
                node.AppendChild(CreateNode(doc, "HRPercentEndValues", HRPercentEndValues));
                node.AppendChild(CreateNode(doc, "HRCaOfPercentageValues", HRCAOfPercentageValues));
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // A write failure returns false; any attributes or children added before the
                // exception stay on node.
                bResult = false;
            }
            return bResult;
        }
        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;
            try
            {
                // A base failure is recorded in the result, but reading continues, so the
                // attributes below still load.
                if (!base.ReadData(node))
                {
                    bResult = false;
                }

                // The numeric fallbacks equal the constructor defaults, so missing attributes
                // reproduce a new object's values.
                PolyCRangeStart = GetAttribute(node, "PolyCRangeStart", -90f);
                PolyCRangeEnd = GetAttribute(node, "PolyCRangeEnd", -60f);
                PolyERangeStart = GetAttribute(node, "PolyERangeStart", 60f);
                PolyERangeEnd = GetAttribute(node, "PolyERangeEnd", 90f);
                string burnType = GetAttribute(node, "BurnType", "");
                // String equality here is ordinal and case-sensitive. Calculated or the legacy
                // StartOfCombustion map to Calculated, and Cyl1Reference and Reference map by
                // name. Anything else, including a missing attribute (empty text) or "calculated"
                // in lower case, becomes Value.
                if (burnType == BurnTypes.Calculated.ToString() || burnType == "StartOfCombustion")
                {
                    BurnType = BurnTypes.Calculated;
                }
                else if (burnType == BurnTypes.Cyl1Reference.ToString())
                {
                    BurnType = BurnTypes.Cyl1Reference;
                }
                else if (burnType == BurnTypes.Reference.ToString())
                {
                    BurnType = BurnTypes.Reference;
                }
                else
                {
                    BurnType = BurnTypes.Value;
                }
                CAIGNRefValue = GetAttribute(node, "CAIGNRefValue", -20.0);
                CombustionEfficiency = GetAttribute(node, "CombustionEfficiency", 100f);
                CombustionEfficiencyFixed = GetAttribute(node, "CombustionEfficiencyFixed", true);
                CombustionSignal = GetAttribute(node, "CombustionSignal", "");
                string sourceOfPolyValue = GetAttribute(node, "SourceOfPolyValue", PolytropicSources.Fixed.ToString());
                // The legacy text Cycle is treated as Calculated, and any other text, including an
                // unknown name, becomes Fixed. The Enum.Parse below therefore always receives one
                // of two valid member names and cannot fail on file content.
                if (sourceOfPolyValue == "Cycle" || sourceOfPolyValue == PolytropicSources.Calculated.ToString())
                {
                    sourceOfPolyValue = PolytropicSources.Calculated.ToString();
                }
                else
                {
                    sourceOfPolyValue = PolytropicSources.Fixed.ToString();
                }
                SourceOfPolyValue = (PolytropicSources)Enum.Parse(typeof(PolytropicSources), sourceOfPolyValue);
                // Read through the float-default overload and cast, so a fraction is truncated
                // toward zero: 2.7 loads as 2 and -2.7 as -2.
                PIGNAveragingWindow = (int)(GetAttribute(node, "PignAveragingWindow", 0f));
                CenterOfGravityStart = GetAttribute(node, "CenterOfGravityStart", 0.1);
                CenterOfGravityEnd = GetAttribute(node, "CenterOfGravityEnd", 0.9);
                // Uses the int overload directly, unlike PIGNAveragingWindow.
                PolyAveragingWindow = GetAttribute(node, "PolyAveragingWindow", 0);
                string socStartType = GetAttribute(node, "SOCStartType", SOCStartTypes.Value.ToString());
                // There is no else branch, so text naming no known member leaves SOCStartType as
                // it was before this call. A missing attribute falls back to Value.
                if (socStartType == SOCStartTypes.Cyl1Reference.ToString())
                {
                    SOCStartType = SOCStartTypes.Cyl1Reference;
                }
                else if (socStartType == SOCStartTypes.Reference.ToString())
                {
                    SOCStartType = SOCStartTypes.Reference;
                }
                else if (socStartType == SOCStartTypes.Value.ToString())
                {
                    SOCStartType = SOCStartTypes.Value;
                }
                SOCAngle = GetAttribute(node, "SOCAngle", -20);
                SOCEndAngle = GetAttribute(node, "SOCEndAngle", 20);
                SOCSmoothing = GetAttribute(node, "SOCSmoothing", 3);
                SOCThreshold = GetAttribute(node, "SOCThreshold", 0.0f);
                
                // Children are matched by name, and unknown ones are ignored. If a name appears
                // twice, the later element's Val attributes overwrite the earlier ones, and any it
                // lacks keep the earlier values.
                for (int iIndex = 0; iIndex < node.ChildNodes.Count; iIndex++)
                {
                    switch (node.ChildNodes[iIndex].Name)
                    {
                        case "PercentStartValues":
                            // ReadElement writes into the existing array object, so a reference to
                            // the array taken before loading sees the new values.
                            ReadElement(node.ChildNodes[iIndex], PercentStartValues);
                            break;
                        case "PercentEndValues":
                            ReadElement(node.ChildNodes[iIndex], PercentEndValues);
                            break;
                        case "CaOfPercentageValues":
                            ReadElement(node.ChildNodes[iIndex], CAOfPercentageValues);
                            break;
                        case "HRPercentStartValues":
                            ReadElement(node.ChildNodes[iIndex], HRPercentStartValues);
                            break;
                        case "HRPercentEndValues":
                            ReadElement(node.ChildNodes[iIndex], HRPercentEndValues);
                            break;
                        case "HRCaOfPercentageValues":
                            ReadElement(node.ChildNodes[iIndex], HRCAOfPercentageValues);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Values read before the exception stay assigned, and the method returns false.
                bResult = false;
            }

            return bResult;
        }
        /// <summary>
        /// Numbers the attributes from 1, so an array {0.05, 0.1} yields Val1="0.05" and
        /// Val2="0.1". Each value goes through double.ToString(), which uses the current culture,
        /// so under a culture with a comma decimal separator 0.1 is written as "0,1".
        /// </summary>
        private XmlNode CreateNode(XmlDocument doc, string strName, double[] adData)
        {
            XmlNode mainNode = doc.CreateElement(strName);
            try
            {
                // If adData is null, Length throws and the message box appears, but an element
                // with no attributes is still returned and appended by WriteData.
                for (int iIndex = 1; iIndex <= adData.Length; iIndex++)
                {
                    AddAttribute(doc, mainNode, "Val" + iIndex.ToString(), adData[iIndex - 1].ToString());
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return mainNode;
        }

        /// <summary>
        /// Reads Val1 to ValN, where N is the array's length, using each current entry as the
        /// fallback. For a seven-slot array and an element carrying only Val1 to Val3, slots 0 to 2
        /// are replaced and slots 3 to 6 keep their values. Attributes past ValN are ignored.
        /// </summary>
        private void ReadElement(XmlNode node, double[] arData)
        {
            try
            {
                for (int iIndex = 0; iIndex < arData.Length; iIndex++)
                {
                    arData[iIndex] = GetAttribute(node, string.Format("Val{0}", iIndex + 1), arData[iIndex]);
                }
            }
            catch (Exception exc)
            {
                // An exception stops the loop, so slots before the failing index keep the values
                // already read and later slots keep their old ones.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion

    }
}
