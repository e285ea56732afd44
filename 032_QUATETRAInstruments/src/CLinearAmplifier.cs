/*
 * Models a linear amplifier as gain, sensitivity and display unit on top of the shared instrument
 * fields, and maps them to XML attributes tagged with Type "Linear Amplifier".
 * CInstruments.ReadData matches that tag to create a CLinearAmplifier and adds it through the
 * typed collection. That collection wraps CInstrumentCollection so that adding, lookup and
 * indexing work with CLinearAmplifier. The XML methods return false when an exception is caught or
 * a base step fails.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace QUATETRA.Instruments
{
	public class CLinearAmplifier : CInstrument
	{
		#region Class Variables

		/// <summary>
		/// No unit or range is enforced. Gain and Sensitivity are written and read as doubles, and
		/// a missing attribute reads back as 0.0.
		/// </summary>
		private double      m_dGain;
		private double      m_dSensitivity;
        private string		m_strDisplayUnit;
	
        #endregion

		#region Constructors & Destructors

		/// <summary>
		/// Starts with zero gain and sensitivity and an empty unit, then replaces the Unknown Type
		/// that the base constructor set.
		/// </summary>
		public CLinearAmplifier() : base()
		{
            try
            {
				this.Gain = 0;
				this.Sensitivity = 0.0;
                this.DisplayUnit = "";

				this.Type = InstrumentTypes.LinearAmplifier;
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
		/// Copies the shared fields through the CInstrument copy constructor, then the three
		/// amplifier values, and sets Type explicitly instead of taking it from the source.
		/// </summary>
		public CLinearAmplifier(CLinearAmplifier amp) : base((CInstrument)amp)
		{
            try
            {
				this.Gain = amp.Gain;
				this.Sensitivity = amp.Sensitivity;
                this.DisplayUnit = amp.DisplayUnit;

				this.Type = InstrumentTypes.LinearAmplifier;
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

		public double Gain
		{
			get { return m_dGain; }
			set { m_dGain = value; }
		}
		public double Sensitivity
		{
			get { return m_dSensitivity; }
			set { m_dSensitivity = value; }
		}
        public string DisplayUnit
        {
            get { return m_strDisplayUnit; }
            set { m_strDisplayUnit = value; }
        }

		#endregion

        #region Protected Methods

		/// <summary>
		/// Adds "Type" before calling the base, so the tag is on the node even if the base write
		/// fails. A base failure returns false before Gain, Sensitivity and DisplayUnit are added.
		/// </summary>
		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "Type", "Linear Amplifier");
				if (false == base.WriteData(doc, node))
					return false;

				AddAttribute(doc, node, "Gain", Gain);
				AddAttribute(doc, node, "Sensitivity", Sensitivity);
                AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
			}
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

			return true;
		}

		/// <summary>
		/// Returns false when the base rejects the node because Name is missing or empty; Gain,
		/// Sensitivity and DisplayUnit then keep their previous values. Otherwise missing
		/// attributes fall back to 0.0 and an empty unit.
		/// </summary>
		protected override bool ReadData(System.Xml.XmlNode node)
		{
			try
			{
				if (false == base.ReadData(node))
					return false;

				Gain = GetAttribute(node, "Gain", 0.0);
				Sensitivity = GetAttribute(node, "Sensitivity", 0.0);
                DisplayUnit = GetAttribute(node, "DisplayUnit", "");
			}
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
			return true;
		}

		#endregion
	}

	/// <summary>
	/// A typed view over CInstrumentCollection whose Add, Find and indexer take or return
	/// CLinearAmplifier.
	/// </summary>
	public class CLinearAmplifierCollection : CInstrumentCollection
	{
		#region Constructors & Destructors

		public CLinearAmplifierCollection() : base()
		{
		}

        /// <summary>
        /// Makes a deep copy by cloning each item with the CLinearAmplifier copy constructor. If an
        /// exception occurs partway, the items copied up to that point remain.
        /// </summary>
        public CLinearAmplifierCollection(CLinearAmplifierCollection collection) : base()
		{
            try
            {
                for (int i = 0; i < collection.Count; i++)
                    Add(new CLinearAmplifier(collection[i]));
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

		#region Public Methods

		private new void Add( CInstrument instrument )
		{
		}

		/// <summary>
		/// Hands the amplifier to the base Add. Any exception is shown and swallowed.
		/// </summary>
		public new void Add( CLinearAmplifier amp )
		{
            try
            {
                base.Add(amp);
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
		/// A null from the base passes through the cast as null. An item of another type throws
		/// InvalidCastException, which is reported and returned as null.
		/// </summary>
		public new CLinearAmplifier Find( string strName )
		{
            try
            {
                return (CLinearAmplifier)base.Find(strName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
                                e.Message + "\n" + e.StackTrace,
                                "Exception Caught.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return null;
            }
		}

		/// <summary>
		/// Any exception from the base indexer or the cast is reported and turned into a null
		/// return, so callers must test for null.
		/// </summary>
		new public CLinearAmplifier this [int index]  
		{
			get
			{
                try
                {
                    return (CLinearAmplifier)base[index];
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n" +
                                    e.Message + "\n" + e.StackTrace,
                                    "Exception Caught.",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return null;
                }
			}
		}
		#endregion
	}
}
