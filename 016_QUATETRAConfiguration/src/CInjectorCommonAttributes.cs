using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.Units;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Stores information about the injector common attributes
	/// </summary>
	public class CInjectorCommonAttributes : CXmlSerialize, ICloneable
	{
        //Private members
        int m_iPilot1Start;
        int m_iPilot1Length;
        int m_iPilot2Start;
        int m_iPilot2Length;
        int m_iMainStart;
        int m_iMainLength;
        int m_iPost1Start;
        int m_iPost1Length;
        int m_iPost2Start;
        int m_iPost2Length;
		/// <summary>
		/// The pilot, main and post fields mirror the ignition windows and use the same attribute
		/// names.
		/// </summary>
		int m_iWindowBegin;
        int m_iWindowLengthInCA;
        bool m_bUseNeedleLift;
        bool m_bUseTangent;
        double m_dThreshold1;
        double m_dThreshold2;
        ThresholdMethods m_eThresholdMethod;
        double m_dFuelDensity;
        double m_dFuelSoundVelocity;
        double m_dNonMainLowToHighThreshold;
        double m_dMainLowToHighThreshold;
		double m_dHighToLowThreshold;

        bool m_bUsingThresholds;
        bool m_bUsingMMThresholds;
        bool m_bUnitInjection;
        bool m_bDualSpring;
        string m_strIgnitionDelaySelection;

		/// <summary>
		/// Constructor
		/// </summary>
		public CInjectorCommonAttributes()
		{
			// Same default window layout as the ignition settings: five windows of 20, from -180
			// up to -80.
			try
			{
                // pilot 1 start
                Pilot1Start = -180;

                // pilot 1 length
                Pilot1Length = 20;

                // pilot 2 start
                Pilot2Start = -160;

                // pilot 2 length
                Pilot2Length = 20;

                // main start
                MainStart = -140;

                // main length
                MainLength = 20;

                // post 1 start
                Post1Start = -120;

                // post 1 length
                Post1Length = 20;

                // post 2 start
                Post2Start = -100;

                // post 2 length
                Post2Length = 20;

                // window begin
                WindowBegin = -60;

                // window length
                WindowLengthInCA = 120;

                // use needle lift
                UseNeedleLift = false;

                // use tangent
                UseTangent = false;

                // threshold 1
                Threshold1 = 50.0;

                // threshold 2
                Threshold2 = 60.0;

                // threshold method
                ThresholdMethod = ThresholdMethods.Unknown;

                // fuel density
                FuelDensity = 830.0;

                // fuel sound velocity
                FuelSoundVelocity = 0.0;

                // nonmain low to high threshold
                NonMainLowToHighThreshold = 1.0;

                // main low to high threshold
                MainLowToHighThreshold = 2.0;

				// high to low threshold
				HighToLowThreshold = 0.5;

                // using thresholds
                UsingThresholds = false;

                // using mm thresholds
                UsingMMThresholds = false;

                // unit injection
                UnitInjection = true;

                // dual spring injector
                DualSpring = false;

                // ignition delay selection
                IgnitionDelaySelection = "SSCMain";

				// set the xml name
				XmlName = "InjectorCommonAttributes";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Overloaded copy constructor
		/// </summary>
		/// <param name="attributes"></param>
		public CInjectorCommonAttributes(CInjectorCommonAttributes attributes)
		{
			// All members are value types or a string, so assigning them gives an independent
			// copy.
			try
			{
                // set the pilot 1 start
                Pilot1Start = attributes.Pilot1Start;

                // set the pilot 1 length
                Pilot1Length = attributes.Pilot1Length;

                // set the pilot 2 start
                Pilot2Start = attributes.Pilot2Start;

                // set the pilot 2 length
                Pilot2Length = attributes.Pilot2Length;

                // set the main start
                MainStart = attributes.MainStart;

                // set the main length
                MainLength = attributes.MainLength;

                // set the post 1 start
                Post1Start = attributes.Post1Start;

                // set the post 1 length
                Post1Length = attributes.Post1Length;

                // set the post 2 start
                Post2Start = attributes.Post2Start;

                // set the post 2 length
                Post2Length = attributes.Post2Length;

                // set the window begin
                WindowBegin = attributes.WindowBegin;

                // set the window length
                WindowLengthInCA = attributes.WindowLengthInCA;

                // use needle lift
                UseNeedleLift = attributes.UseNeedleLift;

                // use tangent
                UseTangent = attributes.UseTangent;

                // threshold 1
                Threshold1 = attributes.Threshold1;

                // threshold 2
                Threshold2 = attributes.Threshold2;

                // threshold method
                ThresholdMethod = attributes.ThresholdMethod;

                // fuel density
                FuelDensity = attributes.FuelDensity;

                // fuel sound velocity
                FuelSoundVelocity = attributes.FuelSoundVelocity;

                // nonmain low to high threshold
                NonMainLowToHighThreshold = attributes.NonMainLowToHighThreshold;

                // main low to high threshold
                MainLowToHighThreshold = attributes.MainLowToHighThreshold;

				// high to low threshold
				HighToLowThreshold = attributes.HighToLowThreshold;

                // using thresholds
                UsingThresholds = attributes.UsingThresholds;

                // using mm thresholds
                UsingMMThresholds = attributes.UsingMMThresholds;

                // unit injection
                UnitInjection = attributes.UnitInjection;

                // dual spring injector
                DualSpring = attributes.DualSpring;

                // ignition delay selection
                IgnitionDelaySelection = attributes.IgnitionDelaySelection;

				// set the xml name
				XmlName = "InjectorCommonAttributes";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Return a new instantiation of this object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Returns null instead of throwing if the copy fails.
			try
			{
				// make a copy
				return new CInjectorCommonAttributes(this);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
        }

        /// <summary>
        /// Returns or sets the pilot 1 start
        /// </summary>
        public int Pilot1Start {
            get {
                return m_iPilot1Start;
            }
            set {
                m_iPilot1Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 1 length
        /// </summary>
        public int Pilot1Length {
            get {
                return m_iPilot1Length;
            }
            set {
                m_iPilot1Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 2 start
        /// </summary>
        public int Pilot2Start {
            get {
                return m_iPilot2Start;
            }
            set {
                m_iPilot2Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the pilot 2 length
        /// </summary>
        public int Pilot2Length {
            get {
                return m_iPilot2Length;
            }
            set {
                m_iPilot2Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the main start
        /// </summary>
        public int MainStart {
            get {
                return m_iMainStart;
            }
            set {
                m_iMainStart = value;
            }
        }

        /// <summary>
        /// Returns or sets the main length
        /// </summary>
        public int MainLength {
            get {
                return m_iMainLength;
            }
            set {
                m_iMainLength = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 1 start
        /// </summary>
        public int Post1Start {
            get {
                return m_iPost1Start;
            }
            set {
                m_iPost1Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 1 length
        /// </summary>
        public int Post1Length {
            get {
                return m_iPost1Length;
            }
            set {
                m_iPost1Length = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 2 start
        /// </summary>
        public int Post2Start {
            get {
                return m_iPost2Start;
            }
            set {
                m_iPost2Start = value;
            }
        }

        /// <summary>
        /// Returns or sets the post 2 length
        /// </summary>
        public int Post2Length {
            get {
                return m_iPost2Length;
            }
            set {
                m_iPost2Length = value;
            }
		}
		
        /// <summary>
        /// Returns or sets the window begin
        /// </summary>
        public int WindowBegin {
            get {
                return m_iWindowBegin;
            }
            set {
                m_iWindowBegin = value;
            }
        }

        /// <summary>
        /// Returns or sets the window length in crank angle
        /// </summary>
        public int WindowLengthInCA {
            get {
                return m_iWindowLengthInCA;
            }
            set {
                m_iWindowLengthInCA = value;
            }
        }

        /// <summary>
        /// Returns or sets if using needle lift
        /// </summary>
        public bool UseNeedleLift {
            get {
                return m_bUseNeedleLift;
            }
            set {
                m_bUseNeedleLift = value;
            }
        }

        /// <summary>
        /// Returns or sets if using tangent
        /// </summary>
        public bool UseTangent {
            get {
                return m_bUseTangent;
            }
            set {
                m_bUseTangent = value;
            }
        }

        /// <summary>
        /// Returns or sets the threshold 1
        /// </summary>
        public double Threshold1 {
            get {
                return m_dThreshold1;
            }
            set {
                m_dThreshold1 = value;
            }
        }

        /// <summary>
        /// Returns or sets the threshold 2
        /// </summary>
        public double Threshold2 {
            get {
                return m_dThreshold2;
            }
            set {
                m_dThreshold2 = value;
            }
        }

        /// <summary>
        /// Returns or sets the threshold method
        /// </summary>
        public ThresholdMethods ThresholdMethod {
            get {
                return m_eThresholdMethod;
            }
            set {
                m_eThresholdMethod = value;
            }
        }

        /// <summary>
        /// Returns or sets the fuel density
        /// </summary>
        public double FuelDensity {
            get {
                return m_dFuelDensity;
            }
            set {
                m_dFuelDensity = value;
            }
        }

        /// <summary>
        /// Returns or sets the fuel sound velocity
        /// </summary>
        public double FuelSoundVelocity {
            get {
                return m_dFuelSoundVelocity;
            }
            set {
                m_dFuelSoundVelocity = value;
            }
        }

        /// <summary>
        /// Returns or sets the nonmain low to high threshold
        /// </summary>
        public double NonMainLowToHighThreshold {
            get {
                return m_dNonMainLowToHighThreshold;
            }
            set {
                m_dNonMainLowToHighThreshold = value;
            }
        }

        /// <summary>
        /// Returns or sets the main low to high threshold
        /// </summary>
        public double MainLowToHighThreshold {
            get {
                return m_dMainLowToHighThreshold;
            }
            set {
                m_dMainLowToHighThreshold = value;
            }
        }

		/// <summary>
		/// Returns or sets the high to low threshold
		/// </summary>
		public double HighToLowThreshold
		{
			get
			{
				return m_dHighToLowThreshold;
			}
			set
			{
				m_dHighToLowThreshold = value;
			}
		}

        /// <summary>
        /// Returns or sets if using thresholds
        /// </summary>
        public bool UsingThresholds {
            get {
                return m_bUsingThresholds;
            }
            set {
                m_bUsingThresholds = value;
            }
        }

        /// <summary>
        /// Returns or sets if using thresholds (mm)
        /// </summary>
        public bool UsingMMThresholds {
            get {
                return m_bUsingMMThresholds;
            }
            set {
                m_bUsingMMThresholds = value;
            }
        }

        /// <summary>
        /// Returns or sets if this is unit injection or not
        /// </summary>
        public bool UnitInjection {
            get {
                return m_bUnitInjection;
            }
            set {
                m_bUnitInjection = value;
            }
        }

        /// <summary>
        /// Returns or sets if this is a dual spring injector or not
        /// </summary>
        public bool DualSpring {
            get {
                return m_bDualSpring;
            }
            set {
                m_bDualSpring = value;
            }
        }

        /// <summary>
        /// Returns or sets the ignition delay selection flags
        /// </summary>
        public string IgnitionDelaySelection {
            get {
                return m_strIgnitionDelaySelection;
            }
            set {
                m_strIgnitionDelaySelection = value;
            }
        }

        #region XML Serialization Implementation
		/// <summary>
		/// Write the derived class data to the XML configuration file
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// Errors are caught and reported as false, so attributes written before the failure
			// stay on the node.
			bool bRtn = true;

			try
			{
				// pilot 1 start
				AddAttribute(doc, node, "Pilot1Start", Pilot1Start);
				// pilot 1 length
				AddAttribute(doc, node, "Pilot1Length", Pilot1Length);

				// pilot 2 start
				AddAttribute(doc, node, "Pilot2Start", Pilot2Start);
				// pilot 2 length
				AddAttribute(doc, node, "Pilot2Length", Pilot2Length);

				// main start
				AddAttribute(doc, node, "MainStart", MainStart);
				// main length
				AddAttribute(doc, node, "MainLength", MainLength);

				// post 1 start
				AddAttribute(doc, node, "Post1Start", Post1Start);
				// post 1 length
				AddAttribute(doc, node, "Post1Length", Post1Length);

				// post 2 start
				AddAttribute(doc, node, "Post2Start", Post2Start);
				// post 2 length
				AddAttribute(doc, node, "Post2Length", Post2Length);

				// window begin
				AddAttribute(doc, node, "WindowBegin", WindowBegin);
				// window length
				AddAttribute(doc, node, "WindowLengthInCA", WindowLengthInCA);

				// use needle lift
				AddAttribute(doc, node, "UseNeedleLift", UseNeedleLift);

                // use tangent
                AddAttribute(doc, node, "UseTangent", UseTangent);

				// threshold 1
				AddAttribute(doc, node, "Threshold1", Threshold1);

				// threshold 2
				AddAttribute(doc, node, "Threshold2", Threshold2);

				// threshold method
				AddAttribute(doc, node, "ThresholdMethod", ThresholdMethod.ToString());

                // fuel density
                AddAttribute(doc, node, "FuelDensity", FuelDensity);

                // fuel sound velocity
                AddAttribute(doc, node, "FuelSoundVelocity", FuelSoundVelocity);

                // non main low to high threshold
                AddAttribute(doc, node, "NonMainLowToHighThreshold", NonMainLowToHighThreshold);

                // main low to high threshold
                AddAttribute(doc, node, "MainLowToHighThreshold", MainLowToHighThreshold);

				// high to low threshold
				AddAttribute(doc, node, "HighToLowThreshold", HighToLowThreshold);

                // using thresholds
                AddAttribute(doc, node, "Thresholds", UsingThresholds);

                // using mm thresholds
                AddAttribute(doc, node, "UsingMMThresholds", UsingMMThresholds);

                // unit injection
                AddAttribute(doc, node, "UnitInjection", UnitInjection);

                // dual spring injector
                AddAttribute(doc, node, "DualSpring", DualSpring);

                // ignition delay selection
                AddAttribute(doc, node, "IgnitionDelaySelection", IgnitionDelaySelection);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
				"report this incident to Contoso Test Systems.\n\n" +
				ex.ToString(), "Exception Caught.",
				MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}
			
			return bRtn;
		}

		/// <summary>
		/// Read the derived class data from the XML configuration file
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bRtn = true;

			// Unlike the ignition reader, missing numeric attributes load as 0 or 0.0, not the
			// constructor defaults. For example, a missing Pilot1Start gives 0 instead of -180.
			try
			{
				// pilot 1 start
				Pilot1Start = GetAttribute(node, "Pilot1Start", 0);
				// pilot 1 length
				Pilot1Length = GetAttribute(node, "Pilot1Length", 0);

				// pilot 2 start
				Pilot2Start = GetAttribute(node, "Pilot2Start", 0);
				// pilot 2 length
				Pilot2Length = GetAttribute(node, "Pilot2Length", 0);

				// main start
				MainStart = GetAttribute(node, "MainStart", 0);
				// main length
				MainLength = GetAttribute(node, "MainLength", 0);

				// post 1 start
				Post1Start = GetAttribute(node, "Post1Start", 0);
				// post 1 length
				Post1Length = GetAttribute(node, "Post1Length", 0);

				// post 2 start
				Post2Start = GetAttribute(node, "Post2Start", 0);
				// post 2 length
				Post2Length = GetAttribute(node, "Post2Length", 0);

				// window begin
				WindowBegin = GetAttribute(node, "WindowBegin", 0);
				// window length
				WindowLengthInCA = (int)GetAttribute(node, "WindowLengthInCA", 0.0);

				// use needle lift
				UseNeedleLift = GetAttribute(node, "UseNeedleLift", false);

                // use tangent
                UseTangent = GetAttribute(node, "UseTangent", false);

				// threshold 1
				Threshold1 = GetAttribute(node, "Threshold1", 0.0);

				// threshold 2
				Threshold2 = GetAttribute(node, "Threshold2", 0.0);

				// threshold method
				ThresholdMethod = ThresholdMethods.Unknown;

				// get the threshold
                string strThresholdMethod = GetAttribute(node, "ThresholdMethod", ThresholdMethods.Unknown.ToString());
				// percentage?
                if (strThresholdMethod == ThresholdMethods.Percentage.ToString())
					ThresholdMethod = ThresholdMethods.Percentage;
				// user units?
				else if (strThresholdMethod == ThresholdMethods.UserUnits.ToString())
					ThresholdMethod = ThresholdMethods.UserUnits;
				// volts?
				else if (strThresholdMethod == ThresholdMethods.Volts.ToString())
					ThresholdMethod = ThresholdMethods.Volts;

                // fuel density
                FuelDensity = GetAttribute(node, "FuelDensity", 0.0);

                // fuel sound velocity
                FuelSoundVelocity = GetAttribute(node, "FuelSoundVelocity", 0.0);

                // non main low to high threshold
                NonMainLowToHighThreshold = GetAttribute(node, "NonMainLowToHighThreshold", 0.0);

                // main low to high threshold
                MainLowToHighThreshold = GetAttribute(node, "MainLowToHighThreshold", 0.0);

				// high to low threshold
				HighToLowThreshold = GetAttribute(node, "HighToLowThreshold", 0.0);

                // using thresholds
                UsingThresholds = GetAttribute(node, "Thresholds", false);

                // using mm thresholds
                UsingMMThresholds = GetAttribute(node, "UsingMMThresholds", false);

                // unit injection
                UnitInjection = GetAttribute(node, "UnitInjection", false);

                // dual spring injector
                DualSpring = GetAttribute(node, "DualSpring", false);

                // ignition delay selection
                IgnitionDelaySelection = GetAttribute(node, "IgnitionDelaySelection", "SSCMain");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught.",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}

			return bRtn;
		}
        #endregion
    }
}
