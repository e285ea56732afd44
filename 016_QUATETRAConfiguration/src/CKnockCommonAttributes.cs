/*
 * Holds the shared knock-analysis settings. It fills them with defaults when constructed, makes
 * deep copies for cloning, and writes them to or reads them from one XML node through the
 * WriteData and ReadData overrides. Scalar settings travel as attributes of that node. The two
 * double arrays become child elements with Val1, Val2 and so on as attributes, and the three FFT
 * ranges become the children FFTRange1 to FFTRange3. Reading fills the arrays and range objects
 * that already exist, so a constructor must have allocated them first. The constructors, Clone,
 * the two Set methods and both overrides catch their own exceptions and show them in a message box
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
    public class CKnockCommonAttributes : CXmlSerialize, System.ICloneable
    {
        /// <summary>
        /// Fixes how many FFT range objects are allocated. WriteData and ReadData name exactly
        /// three children, FFTRange1 to FFTRange3, so changing this value also means changing those
        /// lists.
        /// </summary>
        public const int MAX_FFTKNOCK_RANGES = 3;

		private int m_iNumberOfCyclesToCompute;
		private double m_dPressureScale;
		private int m_iCycleCount;
		private double m_dKpMin1000;
		private double m_dKpMin6000;
		private double m_dWeightFactor;
		private int m_iCenterOfMeasureWindow;
		private int m_iWindowLengthInCA;
		private int m_iAveragingWindowLen;
        private KnockFilterTypes m_filterType;
		/// <summary>
		/// The default constructor allocates this with 32 entries. ReadData reads one Val attribute
		/// for each entry that already exists, so this length decides how many values load.
		/// </summary>
		private double[] m_ardWeightingFactors;
        private double[] m_ardPressureRanges;
        private int m_iPercentile;
        private bool m_bUseMostPositivePeak;
        private float m_fFFTKnockThreshold;
        /// <summary>
        /// Holds MAX_FFTKNOCK_RANGES range objects. ReadFFTRanges writes into these objects rather
        /// than replacing them, so each slot must be non-null before a read.
        /// </summary>
        private FFTKnockRange[] m_FFTknockRanges;

		/// <summary>
		/// Sets every scalar to its default, then allocates the arrays before filling them.
		/// SetWeightingFactors and SetPressureRanges write into whatever arrays the properties hold
		/// at that moment.
		/// </summary>
		public CKnockCommonAttributes()
		{
			try
			{
				NumberOfCyclesToCompute = 50;
				PressureScale = 100000.0;
				CycleCount = 10;
				KpMin1000 = 5;
				KpMin6000 = 50;
                WeightFactor = 2;       // This is the default since no one should ever change this value
				CenterOfMeasureWindow = -10;
				WindowLengthInCA = 70;
				AveragingWindowLength = 41;
                FilterType = KnockFilterTypes.AdaptiveWindow;
                Percentile = 100;
                UseMostPositivePeak = false;
                FFTKnockThreshold = 1.0F;

				WeightingFactors = new double[32];
                SetWeightingFactors();
				PressureRanges = new double[32];
                SetPressureRanges();
                FFTKnockRanges = new FFTKnockRange[MAX_FFTKNOCK_RANGES];
                for (int c = 0; c < MAX_FFTKNOCK_RANGES; c++)
                {
                    FFTKnockRanges[c] = new FFTKnockRange();
                }
                base.XmlName = "KnockCommonAttributes";
			}
			catch(Exception ex)
			{
				// A failure here is shown and swallowed, so the caller still receives an object
				// whose later fields may be unset.
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Copies every setting into new storage. The arrays are duplicated element by element and
		/// each FFT range is a fresh object, so edits to the copy never reach the source. A null
		/// range in the source stays null in the copy.
		/// </summary>
		public CKnockCommonAttributes(CKnockCommonAttributes attributes)
		{
			try
			{
				NumberOfCyclesToCompute = attributes.NumberOfCyclesToCompute;
				PressureScale = attributes.PressureScale;
				CycleCount = attributes.CycleCount;
				KpMin1000 = attributes.KpMin1000;
				KpMin6000 = attributes.KpMin6000;
				WeightFactor = attributes.WeightFactor;
				CenterOfMeasureWindow = attributes.CenterOfMeasureWindow;
				WindowLengthInCA = attributes.WindowLengthInCA;
				AveragingWindowLength = attributes.AveragingWindowLength;
                FilterType = attributes.FilterType;
                Percentile = attributes.Percentile;
                UseMostPositivePeak = attributes.UseMostPositivePeak;
                FFTKnockThreshold = attributes.FFTKnockThreshold;

				// Sized from the source, so a source array of any length is copied whole rather
				// than reset to 32 entries.
				WeightingFactors = new double[attributes.WeightingFactors.Length];
				attributes.WeightingFactors.CopyTo(WeightingFactors, 0);

				PressureRanges = new double[attributes.PressureRanges.Length];
				attributes.PressureRanges.CopyTo(PressureRanges, 0);

                FFTKnockRanges = new FFTKnockRange[MAX_FFTKNOCK_RANGES];
                for (int c = 0; c < MAX_FFTKNOCK_RANGES; c++)
                {
                    FFTKnockRanges[c] = new FFTKnockRange();
                    FFTKnockRange source = attributes.FFTKnockRanges[c];
                    if (source != null)
                    {
                        FFTKnockRanges[c].Enabled = source.Enabled;
                        FFTKnockRanges[c].Start = source.Start;
                        FFTKnockRanges[c].End = source.End;
                        FFTKnockRanges[c].Multiplier = source.Multiplier;
                        FFTKnockRanges[c].Threshold = source.Threshold;
                    }
                    else
                    {
                        FFTKnockRanges[c] = null;
                    }
                }
                base.XmlName = "KnockCommonAttributes";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

        /// <summary>
        /// Returns a deep copy made by the copy constructor. That constructor reports its own
        /// failures, so the returned object may be only partly filled.
        /// </summary>
        public object Clone()
        {
            try
            {
                return new CKnockCommonAttributes(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }
		/// <summary>
		/// Fills the default weighting table with 0, 0.7 and 2.1, then raises each entry 2.8 above
		/// the one before up to index 17, which reaches 2.1 + 15 × 2.8 = 44.1. Indexes 18 onward
		/// repeat 44.1. The array needs at least 18 entries, otherwise the index error goes to the
		/// message box.
		/// </summary>
		public void SetWeightingFactors()
		{
			try
			{
				WeightingFactors[0] = 0;
                WeightingFactors[1] = .7;
                WeightingFactors[2] = 2.1;
                for (int i = 3; i <= 17; i++)
                {
                    WeightingFactors[i] = WeightingFactors[i - 1] + 2.8;
                }
                for (int i = 18; i < WeightingFactors.Length; i++)
                {
                    WeightingFactors[i] = WeightingFactors[17];
                }
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

        /// <summary>
        /// Fills the default pressure table with 1, 2 and 4, then steps of 4 from 8 at index 3 up
        /// to 60 at index 16, and 100 from index 17 to the end. Both loops count one above the
        /// index they write, so i = 4 writes index 3 and the second loop's bound of Length writes
        /// the last index.
        /// </summary>
        public void SetPressureRanges()
		{
            try
            {
                PressureRanges[0] = 1.0;
                PressureRanges[1] = 2.0;
                PressureRanges[2] = 4.0;
                for (int i = 4; i <= 17; i++)
                {
                    PressureRanges[i - 1] = PressureRanges[i - 2] + 4.0;
                }
                for (int i = 18; i <= PressureRanges.Length; i++)
                {
                    PressureRanges[i - 1] = 100.0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
		}
		
		public int NumberOfCyclesToCompute
		{
			get{return m_iNumberOfCyclesToCompute;}
			set{m_iNumberOfCyclesToCompute = value;}
		}

		public double PressureScale
		{
			get{return m_dPressureScale;}
			set{m_dPressureScale = value;}
		}

		public int CycleCount
		{
			get{return m_iCycleCount;}
			set{m_iCycleCount = value;}
		}
	
		public double KpMin1000
		{
			get{return m_dKpMin1000;}
			set{m_dKpMin1000 = value;}
		}

		public double KpMin6000
		{
			get{return m_dKpMin6000;}
			set{m_dKpMin6000 = value;}
		}

		public double WeightFactor
		{
			get{return m_dWeightFactor;}
			set{m_dWeightFactor = value;}
		}

		public int CenterOfMeasureWindow
		{
			get{return m_iCenterOfMeasureWindow;}
			set{m_iCenterOfMeasureWindow = value;}
		}

		public int WindowLengthInCA
		{
			get{return m_iWindowLengthInCA;}
			set{m_iWindowLengthInCA = value;}
		}

		public int AveragingWindowLength
		{
			get{return m_iAveragingWindowLen;}
			set{m_iAveragingWindowLen = value;}
		}

		public KnockFilterTypes FilterType
		{
            get { return m_filterType; }
            set { m_filterType = value; }
		}

		/// <summary>
		/// The setter keeps the given array itself, so later changes to that array show up here and
		/// in the XML that gets written.
		/// </summary>
		public double[] WeightingFactors
		{
			get{return m_ardWeightingFactors;}
			set{m_ardWeightingFactors = value;}
		}

        public double[] PressureRanges
		{
            get { return m_ardPressureRanges; }
            set { m_ardPressureRanges = value; }
		}

        public FFTKnockRange[] FFTKnockRanges
        {
            get { return m_FFTknockRanges; }
            set { m_FFTknockRanges = value; }
        }

        public int Percentile
        {
            get { return m_iPercentile; }
            set { m_iPercentile = value; }
        }

        public bool UseMostPositivePeak
        {
            get { return m_bUseMostPositivePeak; }
            set { m_bUseMostPositivePeak = value; }
        }

        public float FFTKnockThreshold
        {
            get { return m_fFFTKnockThreshold; }
            set { m_fFFTKnockThreshold = value; }
        }

        /// <summary>
        /// Writes the scalars as attributes of node, then appends the arrays and the three ranges
        /// as child elements. Returns false only when an exception was caught, in which case node
        /// may already hold some of the data.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bRetVal = true;

			try
			{
				AddAttribute(doc, node, "NumberOfCyclesToCompute", NumberOfCyclesToCompute);
				AddAttribute(doc, node, "PressureScale", PressureScale);
				AddAttribute(doc, node, "CycleCount", CycleCount);
				AddAttribute(doc, node, "KpMin1000", KpMin1000);
				AddAttribute(doc, node, "KpMin6000", KpMin6000);
				AddAttribute(doc, node, "WeightFactor", WeightFactor);
				// This attribute name is shorter than the property name. ReadData looks up the
				// same string, so both must change together.
				AddAttribute(doc, node, "CenterOfMsrWindow", CenterOfMeasureWindow);
				AddAttribute(doc, node, "WindowLengthInCA", WindowLengthInCA);
				AddAttribute(doc, node, "AveragingWindowLength", AveragingWindowLength);
				AddAttribute(doc, node, "FilterType", FilterType.ToString());
                AddAttribute(doc, node, "Percentile", Percentile);
                AddAttribute(doc, node, "UseMostPositivePeak", UseMostPositivePeak);
                // Stored as FFTThreshold, not under the property name. ReadData uses the same key.
                AddAttribute(doc, node, "FFTThreshold", FFTKnockThreshold);

				XmlNode childNode = CreateNode(doc, "WeightingFactors", WeightingFactors);
                node.AppendChild(childNode);

				childNode = CreateNode(doc, "PressureRanges", PressureRanges);
				node.AppendChild(childNode);

                // Write the FFTKnockRanges
                childNode = CreateNode(doc, "FFTRange1", FFTKnockRanges[0]);
                node.AppendChild(childNode);
                childNode = CreateNode(doc, "FFTRange2", FFTKnockRanges[1]);
                node.AppendChild(childNode);
                childNode = CreateNode(doc, "FFTRange3", FFTKnockRanges[2]);
                node.AppendChild(childNode);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Reads each scalar back, using a default when the attribute is missing, then walks the
		/// child elements by name. Children with other names are ignored, and a repeated name
		/// overwrites the values read earlier. The arrays and ranges are filled in place.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bRetVal = true;

			try
			{
				NumberOfCyclesToCompute = GetAttribute(node, "NumberOfCyclesToCompute", 0);
				PressureScale = (double) GetAttribute(node, "PressureScale", (float) 0.0);
				CycleCount = GetAttribute(node, "CycleCount", 0);
				KpMin1000 = GetAttribute(node, "KpMin1000", 0.0);
				KpMin6000 = GetAttribute(node, "KpMin6000", 0.0);
				WeightFactor = GetAttribute(node, "WeightFactor", 0.0);
				// Read as a double and cast to int, which truncates toward zero, so a stored -10.7
				// becomes -10. The next two lines behave the same way.
				CenterOfMeasureWindow = (int) GetAttribute(node, "CenterOfMsrWindow", 0.0);
				WindowLengthInCA = (int) GetAttribute(node, "WindowLengthInCA", 0.0);
				AveragingWindowLength = (int) GetAttribute(node, "AveragingWindowLength", 0.0);
                // Only the exact text FixedWindow selects the fixed filter. A missing attribute or
                // any other text yields AdaptiveWindow.
                if (GetAttribute(node, "FilterType", "") == KnockFilterTypes.FixedWindow.ToString())
                {
                    FilterType = KnockFilterTypes.FixedWindow;
                }
                else
                {
                    FilterType = KnockFilterTypes.AdaptiveWindow;
                }
                // These three defaults match the constructor, so a node without them reads back
                // like a new object. The attributes read above default to zero instead.
                Percentile = GetAttribute(node, "Percentile", 100);
                UseMostPositivePeak = GetAttribute(node, "UseMostPositivePeak", false);
                FFTKnockThreshold = GetAttribute(node, "FFTThreshold", 1.0F);

				// Read the Weighting factors, Pressure ranges and FFT ranges
				for (int iDx=0 ; iDx < node.ChildNodes.Count ; iDx++)
				{
					switch(node.ChildNodes[iDx].Name)
					{
						case "WeightingFactors":
							ReadFactors(node.ChildNodes[iDx], WeightingFactors);
							break;

						case "PressureRanges":
							ReadPressureRanges(node.ChildNodes[iDx], PressureRanges);
							break;

                        case "FFTRange1":
                            ReadFFTRanges(node.ChildNodes[iDx], 0);
                            break;

                        case "FFTRange2":
                            ReadFFTRanges(node.ChildNodes[iDx], 1);
                            break;

                        case "FFTRange3":
                            ReadFFTRanges(node.ChildNodes[iDx], 2);
                            break;
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example " +
					"Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Writes each element as an attribute named Val1, Val2 and so on, so index 0 becomes Val1.
		/// The 1-based names match what ReadFactors and ReadPressureRanges look up.
		/// </summary>
		private XmlNode CreateNode(XmlDocument doc, string strName, double[] ardData)
		{
			XmlNode node = doc.CreateElement(strName);
			for (int iDx=1 ; iDx <= ardData.Length ; iDx++)
			{
				AddAttribute(doc, node, "Val" + iDx.ToString(), ardData[iDx - 1].ToString());
			}

			return node;
		}

        /// <summary>
        /// Stores Enabled as the literal text true or false. fftKnockRange must be non-null, since
        /// every property of it is read here.
        /// </summary>
        private XmlNode CreateNode(XmlDocument doc, string strName, FFTKnockRange fftKnockRange)
        {
            XmlNode node = doc.CreateElement(strName);
            AddAttribute(doc, node, "Enabled", fftKnockRange.Enabled ? "true" : "false");
            AddAttribute(doc, node, "Start", fftKnockRange.Start);
            AddAttribute(doc, node, "End", fftKnockRange.End);
            AddAttribute(doc, node, "Multiplier", fftKnockRange.Multiplier);
            AddAttribute(doc, node, "Threshold", fftKnockRange.Threshold);
            return node;
        }

		/// <summary>
		/// Overwrites every element of arData from Val1 up to ValN. A missing attribute sets its
		/// element to 0.0 rather than keeping the default, and Val attributes beyond the array
		/// length are ignored.
		/// </summary>
		private void ReadFactors(XmlNode node, double[] arData)
		{
			for (int iDx=0 ; iDx < arData.Length ; iDx++)
			{
				arData[iDx] = GetAttribute(node, string.Format("Val{0}", iDx + 1), 0.0);
			}
		}

        /// <summary>
        /// Works the same way as ReadFactors, applied to the pressure table.
        /// </summary>
        private void ReadPressureRanges(XmlNode node, double[] arData)
		{
			for (int iDx=0 ; iDx < arData.Length ; iDx++)
			{
                arData[iDx] = GetAttribute(node, string.Format("Val{0}", iDx + 1), 0.0);
			}
		}

        /// <summary>
        /// Writes into the existing range at iIdx. The defaults match a freshly constructed
        /// FFTKnockRange, so a missing attribute gives the same value a new range would have.
        /// </summary>
        private void ReadFFTRanges(XmlNode node, int iIdx)
        {
            FFTKnockRanges[iIdx].Enabled = GetAttribute(node, "Enabled", false);
            FFTKnockRanges[iIdx].Start = GetAttribute(node, "Start", 4000);
            FFTKnockRanges[iIdx].End = GetAttribute(node, "End", 5000);
            FFTKnockRanges[iIdx].Multiplier = (float) GetAttribute(node, "Multiplier", 1.0);
            FFTKnockRanges[iIdx].Threshold = (float) GetAttribute(node, "Threshold", 0.0);
        }
    }
}
