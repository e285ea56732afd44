/*
 * Models an encoder instrument as plain settings and maps them to and from XML attributes on one
 * node, with a typed collection that stores and returns CEncoder objects. Both constructors set
 * Type to Encoder after the base constructor has run. WriteData puts its own "Type" attribute
 * before the shared attributes, and CInstruments.ReadData uses that value to send an element back
 * to a new CEncoder. ReadData accepts the "RevsPerTrigger" attribute when "TriggerPulses" is
 * missing. The constructors, XML methods and collection members catch exceptions and show them in
 * a message box instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// Each setting is a plain field behind a pass-through property with no range check, so a value
	/// such as a negative CDM or NumTeethMissing is stored and written out exactly as given.
	/// </summary>
	public class CEncoder : CInstrument
	{
		#region Class Variables

		/// <summary>
		/// Written and read under the attribute name "PulsesPerRev", not under its own name; a
		/// missing attribute reads back as 0.
		/// </summary>
		private int				m_iCDM;
        private bool            m_bInvertCDM;
		/// <summary>
		/// ReadData produces only OnePer360, OnePer720 or Unknown, so any other value that
		/// WriteData writes by name comes back as Unknown.
		/// </summary>
		private EncoderPPRTypes m_ppr;
		private bool            m_bInvertPPR;
		/// <summary>
		/// Written as the "Offset" attribute; a missing attribute reads back as 0.0.
		/// </summary>
		private double          m_dOffset;
        private bool            m_bDifferentialTTL;

        private int             m_iMultiplicationFactor;
        private int             m_iNumTeethMissing;
        private bool            m_bSyncPositiveEdge;
        private bool            m_bCaProEnabled;	
	
        #endregion

		#region Constructors & Destructors

		/// <summary>
		/// The implicit base constructor runs first and sets Type to Unknown; this body then gives
		/// every setting a default, for example CDM 360 with PPR OnePer360.
		/// </summary>
		public CEncoder()
		{
            try
            {
				this.CDM				= 360;
                this.InvertCDM          = false;
				this.PPR				= EncoderPPRTypes.OnePer360;
                this.InvertPPR          = false;
				this.Offset				= 0.0;
                this.DifferentialTTL    = false;

                this.MultiplicationFactor   = 10;
                this.NumTeethMissing        = 0;
                this.SyncPositiveEdge       = true;
                this.CaProEnabled           = false;			

				// Must come after the implicit base constructor, which would otherwise leave Type
				// as Unknown.
				this.Type = InstrumentTypes.Encoder;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
								e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies the shared identity fields through the CInstrument copy constructor, then assigns
		/// each encoder setting from the source one by one. Type is set explicitly at the end
		/// rather than taken from the source.
		/// </summary>
		public CEncoder(CEncoder encoder) : base((CInstrument)encoder)
		{
            try
            {
				this.CDM				= encoder.CDM;
                this.InvertCDM          = encoder.InvertCDM;
				this.PPR				= encoder.PPR;
                this.InvertPPR          = encoder.InvertPPR;
				this.Offset				= encoder.Offset;
                this.DifferentialTTL    = encoder.DifferentialTTL;

                this.MultiplicationFactor   = encoder.MultiplicationFactor;
                this.NumTeethMissing        = encoder.NumTeethMissing;
                this.SyncPositiveEdge       = encoder.SyncPositiveEdge;
                this.CaProEnabled           = encoder.CaProEnabled;		

				this.Type = InstrumentTypes.Encoder;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
								e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Public Properties

		public int CDM
		{
			get { return m_iCDM; }
			set { m_iCDM = value; }
		}

        public bool InvertCDM
        {
            get { return m_bInvertCDM; }
            set { m_bInvertCDM = value; }
        }

		public EncoderPPRTypes PPR
		{
			get { return m_ppr; }
			set { m_ppr = value; }
		}

        public bool InvertPPR
        {
            get { return m_bInvertPPR; }
            set { m_bInvertPPR = value; }
        }

		public double Offset
		{
			get { return m_dOffset; }
			set { m_dOffset = value; }
		}

        public bool DifferentialTTL
        {
            get { return m_bDifferentialTTL; }
            set { m_bDifferentialTTL = value; }
        }

        public int MultiplicationFactor
        {
            get { return m_iMultiplicationFactor; }
            set { m_iMultiplicationFactor = value; }
        }

        public int NumTeethMissing
        {
            get { return m_iNumTeethMissing; }
            set { m_iNumTeethMissing = value; }
        }

        public bool SyncPositiveEdge
        {
            get { return m_bSyncPositiveEdge; }
            set { m_bSyncPositiveEdge = value; }
        }

        public bool CaProEnabled
        {
            get { return m_bCaProEnabled; }
            set { m_bCaProEnabled = value; }
        }

		#endregion

        #region Protected Methods

        /// <summary>
        /// Adds "Type"="Encoder" first, then the base Name, Manufacturer, Model and SerialNumber,
        /// then the encoder settings. If the base write fails it returns false with only "Type" on
        /// the node. The "Encoder" text must match the case in CInstruments.ReadData, or the
        /// element is skipped on load.
        /// </summary>
        protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
        {
            try
            {
                AddAttribute(doc, node, "Type", "Encoder");
                if (false == base.WriteData(doc, node))
                    return false;

                // CDM goes under "PulsesPerRev" and PPR under "TriggerPulses" as the enum member
                // name; ReadData must use the same attribute names for a round trip.
                AddAttribute(doc, node, "PulsesPerRev", CDM);
                AddAttribute(doc, node, "Offset", Offset);
                AddAttribute(doc, node, "TriggerPulses", PPR.ToString());
                AddAttribute(doc, node, "InvertedCDM", InvertCDM);
                AddAttribute(doc, node, "InvertedPPR", InvertPPR);

                AddAttribute(doc, node, "MultiplicationFactor", MultiplicationFactor);
                AddAttribute(doc, node, "NumTeethMissing", NumTeethMissing);
                AddAttribute(doc, node, "SyncPositiveEdge", SyncPositiveEdge);
                AddAttribute(doc, node, "CaProEnabled", CaProEnabled);
                AddAttribute(doc, node, "DifferentialTTL", DifferentialTTL);

                return true;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Fills this object from the node's attributes, and each missing attribute takes the
        /// default given in its GetAttribute call. The method returns false only when an exception
        /// was caught.
        /// </summary>
        protected override bool ReadData(System.Xml.XmlNode node)
        {
            try
            {
                base.ReadData(node);

                CDM = GetAttribute(node, "PulsesPerRev", 0);
                Offset = GetAttribute(node, "Offset", 0.0);
                
                // The "RevsPerTrigger" value becomes the fallback for "TriggerPulses". An element
                // with only RevsPerTrigger="OnePer720" yields OnePer720, one with neither
                // attribute yields "OnePer360", and when both are present "TriggerPulses" wins.
                string strLegacy = GetAttribute(node, "RevsPerTrigger", EncoderPPRTypes.OnePer360.ToString());
                string strResults = GetAttribute(node, "TriggerPulses", strLegacy);
                // The comparison is exact and case-sensitive against the enum member names, so
                // "oneper720" or an empty string falls through to Unknown.
                if (strResults == EncoderPPRTypes.OnePer720.ToString()) 
                {
                    PPR = EncoderPPRTypes.OnePer720;
                }
                else if (strResults == EncoderPPRTypes.OnePer360.ToString()) 
                {
                    PPR = EncoderPPRTypes.OnePer360;
                }
                else 
                {
                    PPR = EncoderPPRTypes.Unknown;
                }

                InvertCDM = GetAttribute(node, "InvertedCDM", false);
                InvertPPR = GetAttribute(node, "InvertedPPR", false);

                MultiplicationFactor = GetAttribute(node, "MultiplicationFactor", 0);
                NumTeethMissing = GetAttribute(node, "NumTeethMissing", 0);
                SyncPositiveEdge = GetAttribute(node, "SyncPositiveEdge", false);
                CaProEnabled = GetAttribute(node, "CaProEnabled", false);
                DifferentialTTL = GetAttribute(node, "DifferentialTTL", false);

                return true;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return false;
        }


        #endregion
	}

	/// <summary>
	/// A typed view over CInstrumentCollection: Add, Find and the indexer take or return CEncoder
	/// and hide the base members of the same name.
	/// </summary>
	public class CEncoderCollection : CInstrumentCollection
	{
		#region Constructors & Destructors

		public CEncoderCollection() : base()
		{
		}

		/// <summary>
		/// Makes a deep copy by cloning each encoder with the CEncoder copy constructor. If an
		/// exception occurs partway through, the items copied up to that point stay in the new
		/// collection.
		/// </summary>
		public CEncoderCollection(CEncoderCollection collection) : base()
		{
            try
            {
				for(int i = 0; i < collection.Count; i++)
					Add(new CEncoder(collection[i]));
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
								e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Public Methods

		private new void Add( CInstrument instrument )
		{
		}

		/// <summary>
		/// Hands the encoder to the base Add. Any exception is shown and swallowed, so the caller
		/// gets no sign that the add failed.
		/// </summary>
		public new void Add( CEncoder enc )
		{
            try
            {
                base.Add(enc);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
                                e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// A null result from the base passes through the cast as null. An item that is not a
		/// CEncoder throws InvalidCastException, which is shown and becomes a null return.
		/// </summary>
		public new CEncoder Find( string strName )
		{
            try
            {
                return (CEncoder)base.Find(strName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
                                e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
			return null;
		}

		/// <summary>
		/// Any exception from the base indexer or from the cast is reported and null is returned,
		/// so callers must check for null rather than catch an exception.
		/// </summary>
		new public CEncoder this [int index]  
		{
			get
			{
                try
                {
                    return (CEncoder)base[index];
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
                                    e.Message + "\n" + e.StackTrace,
                                    "Exception Caught.",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
                return null;
			}
		}
		#endregion
	}
}
