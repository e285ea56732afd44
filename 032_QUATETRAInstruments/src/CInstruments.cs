/*
 * Groups the eight per-type instrument collections into one serializable object. It creates them
 * empty or as deep copies, looks up instruments by name across them, and writes or reads all of
 * them under one XML node. Writing goes collection by collection in a fixed order. Reading walks
 * the node's children and uses each child's "Type" attribute to choose the instrument class to
 * create and the collection to add it to. The lookups scan the collections in a fixed order and
 * return the first match, so a name that appears in more than one collection resolves by that
 * order.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// The collection properties have public setters with no null check. The Find and XML methods
	/// call into each collection without testing for null, so every collection must stay non-null
	/// for those calls to work.
	/// </summary>
	public class CInstruments: CXmlSerialize
	{
		#region Class Variables

		private CAbsoluteGenericTransducerCollection    m_absoluteGenericTransducers;
		private CAbsolutePressureTransducerCollection   m_absolutePressureTransducers;
        private CNegativeSensitivityTransducerCollection m_negativeSensitivityTransducers;
		private CRelativeGenericTransducerCollection    m_relativeGenericTransducers;
		private CRelativePressureTransducerCollection   m_relativePressureTransducers;

		private CEncoderCollection              m_encoders;
        private CChargeAmplifierCollection      m_chargeAmplifiers;
        private CLinearAmplifierCollection      m_linearAmplifiers;
		#endregion

		#region Constructors & Destructors

		/// <summary>
		/// Every collection starts empty, so ReadData can add to them directly.
		/// </summary>
		public CInstruments()
		{
            try
            {
				AbsoluteGenericTransducers = new CAbsoluteGenericTransducerCollection();
				AbsolutePressureTransducers = new CAbsolutePressureTransducerCollection();
                NegativeSensitivityTransducers = new CNegativeSensitivityTransducerCollection();
				RelativeGenericTransducers = new CRelativeGenericTransducerCollection();
				RelativePressureTransducers = new CRelativePressureTransducerCollection();

				Encoders = new CEncoderCollection();
                ChargeAmplifiers = new CChargeAmplifierCollection();
                LinearAmplifiers = new CLinearAmplifierCollection();

				// This is the element name used by the serializer base for this object.
				XmlName = "Instruments";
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
		/// Deep copy: each collection is built by its own copy constructor, which clones each item
		/// as its concrete type. A null argument throws on the first assignment; the exception is
		/// reported and every collection stays null, although the constructor still returns an
		/// object.
		/// </summary>
		public CInstruments(CInstruments instruments)
		{
            try
            {
				AbsoluteGenericTransducers = new CAbsoluteGenericTransducerCollection(instruments.AbsoluteGenericTransducers);
				AbsolutePressureTransducers = new CAbsolutePressureTransducerCollection(instruments.AbsolutePressureTransducers);
                NegativeSensitivityTransducers = new CNegativeSensitivityTransducerCollection(instruments.NegativeSensitivityTransducers);
				RelativeGenericTransducers = new CRelativeGenericTransducerCollection(instruments.RelativeGenericTransducers);
				RelativePressureTransducers = new CRelativePressureTransducerCollection(instruments.RelativePressureTransducers);
				Encoders = new CEncoderCollection(instruments.Encoders);
                ChargeAmplifiers = new CChargeAmplifierCollection(instruments.ChargeAmplifiers);
                LinearAmplifiers = new CLinearAmplifierCollection(instruments.LinearAmplifiers);
				XmlName = "Instruments";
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

		public CAbsoluteGenericTransducerCollection AbsoluteGenericTransducers
		{
			get { return m_absoluteGenericTransducers; }
			set { m_absoluteGenericTransducers = value; }
		}
		public CAbsolutePressureTransducerCollection AbsolutePressureTransducers
		{
			get { return m_absolutePressureTransducers; }
			set { m_absolutePressureTransducers = value; }
		}
        public CNegativeSensitivityTransducerCollection NegativeSensitivityTransducers
        {
            get { return m_negativeSensitivityTransducers; }
            set { m_negativeSensitivityTransducers = value; }
        }
		public CRelativeGenericTransducerCollection RelativeGenericTransducers
		{
			get { return m_relativeGenericTransducers; }
			set { m_relativeGenericTransducers = value; }
		}
		public CRelativePressureTransducerCollection RelativePressureTransducers
		{
			get { return m_relativePressureTransducers; }
			set { m_relativePressureTransducers = value; }
		}

		public CEncoderCollection Encoders
		{
			get { return m_encoders; }
			set { m_encoders = value; }
		}
		public CChargeAmplifierCollection ChargeAmplifiers
		{
			get { return m_chargeAmplifiers; }
			set { m_chargeAmplifiers = value; }
		}
        public CLinearAmplifierCollection LinearAmplifiers
        {
            get { return m_linearAmplifiers; }
            set { m_linearAmplifiers = value; }
        }

		#endregion

        #region Public Methods

		/// <summary>
		/// Searches the transducer collections (absolute, relative, then negative-sensitivity), in
		/// this order, and returns the first match.
		/// </summary>
		public CInstrument FindTransducer( string strName )
		{
			// There is no try block here because the typed Find methods catch their own exceptions
			// and return null. In each step, null therefore means the name was not found or the
			// lookup failed.
			CAbsoluteGenericTransducer	absGeneric = AbsoluteGenericTransducers.Find(strName);
			if (absGeneric != null)
				return absGeneric;

			CAbsolutePressureTransducer absPressure = AbsolutePressureTransducers.Find(strName);
			if (absPressure != null)
				return absPressure;

			CRelativeGenericTransducer	relGeneric = RelativeGenericTransducers.Find(strName);
			if (relGeneric != null)
				return relGeneric;

			CRelativePressureTransducer relPressure = RelativePressureTransducers.Find(strName);
			if (relPressure != null)
				return relPressure;

			// Negative-sensitivity transducers are searched last here but before the relative ones
			// in FindInstrument. A name held in both NegativeSensitivityTransducers and
			// RelativeGenericTransducers therefore returns the relative generic transducer here
			// and the negative-sensitivity one from FindInstrument.
			CNegativeSensitivityTransducer negSens = NegativeSensitivityTransducers.Find(strName);
			if (negSens != null)
				return negSens;

			return null;
		}

		/// <summary>
		/// Searches the charge amplifiers, then the linear amplifiers, and returns null when
		/// neither holds the name. Encoders are not searched.
		/// </summary>
		public CInstrument FindConditioner( string strName )
		{
			CChargeAmplifier chargeAmp = ChargeAmplifiers.Find(strName);
			if (chargeAmp != null)
				return chargeAmp;

            CLinearAmplifier linearAmp = LinearAmplifiers.Find(strName);
            if (linearAmp != null)
                return linearAmp;

			return null;
		}

		/// <summary>
		/// Searches all eight collections, encoders included, in this order: absolute generic,
		/// absolute pressure, charge amplifier, encoder, linear amplifier, negative sensitivity,
		/// relative generic, relative pressure. The first match wins, and null means no collection
		/// holds the name or an exception was caught.
		/// </summary>
		public CInstrument FindInstrument( string strName )
		{
            try
            {
                CAbsoluteGenericTransducer absGeneric = AbsoluteGenericTransducers.Find(strName);
                if (absGeneric != null)
                    return absGeneric;

                CAbsolutePressureTransducer absPressure = AbsolutePressureTransducers.Find(strName);
                if (absPressure != null)
                    return absPressure;

                CChargeAmplifier chargeAmp = ChargeAmplifiers.Find(strName);
                if (chargeAmp != null)
                    return chargeAmp;

                CEncoder encoder = Encoders.Find(strName);
                if (encoder != null)
                    return encoder;

                CLinearAmplifier linearAmp = LinearAmplifiers.Find(strName);
                if (linearAmp != null)
                    return linearAmp;

                CNegativeSensitivityTransducer negSens = NegativeSensitivityTransducers.Find(strName);
                if (negSens != null)
                    return negSens;

                CRelativeGenericTransducer relGeneric = RelativeGenericTransducers.Find(strName);
                if (relGeneric != null)
                    return relGeneric;

                CRelativePressureTransducer relPressure = RelativePressureTransducers.Find(strName);
                if (relPressure != null)
                    return relPressure;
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

        #endregion

        /// <summary>
        /// Writes the collections under node in a fixed order: relative pressure and generic, then
        /// absolute pressure and generic, then negative sensitivity, encoders, charge amplifiers
        /// and linear amplifiers. At the first collection that fails it returns false and leaves
        /// the elements already written in the document. ReadData does not depend on this order,
        /// because it dispatches on each element's Type.
        /// </summary>
        protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
            try
            {
                if (false == RelativePressureTransducers.Write(doc, node))
                    return false;

                if (false == RelativeGenericTransducers.Write(doc, node))
                    return false;

                if (false == AbsolutePressureTransducers.Write(doc, node))
                    return false;

                if (false == AbsoluteGenericTransducers.Write(doc, node))
                    return false;

                if (false == NegativeSensitivityTransducers.Write(doc, node))
                    return false;

                if (false == Encoders.Write(doc, node))
                    return false;

                if (false == ChargeAmplifiers.Write(doc, node))
                    return false;

                if (false == LinearAmplifiers.Write(doc, node))
                    return false;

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
		/// Adds to the existing collections without clearing them, so reading into an object that
		/// already holds instruments keeps the old ones alongside the new. A failed Read sets the
		/// result to false, but the loop continues, so one bad element does not stop the others
		/// from loading.
		/// </summary>
		protected override bool ReadData(System.Xml.XmlNode node)
		{
            try
            {
                bool bSuccess = true;

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    // A child with no Type attribute reads as "", which matches no case. That
                    // child, and any child with an unrecognised Type such as "Foo", is skipped
                    // without changing bSuccess.
                    string strType = GetAttribute(node.ChildNodes[i], "Type", "");
                    switch (strType)
                    {
                        // Each case string must equal the text the matching class writes in its
                        // WriteData, for example "Encoder" from CEncoder and "Linear Amplifier"
                        // from CLinearAmplifier. A mismatch makes those elements silently
                        // disappear on load.
                        case "Rel. Press. Xducr":
                            CRelativePressureTransducer relPressure = new CRelativePressureTransducer();
                            if (relPressure.Read(node.ChildNodes[i]))
                                RelativePressureTransducers.Add(relPressure);
                            else
                                bSuccess = false;
                            break;
                        case "Rel. Generic Xducr":
                            CRelativeGenericTransducer relGeneric = new CRelativeGenericTransducer();
                            if (relGeneric.Read(node.ChildNodes[i]))
                                RelativeGenericTransducers.Add(relGeneric);
                            else
                                bSuccess = false;
                            break;
                        case "Abs. Press. Xducr":
                            CAbsolutePressureTransducer absPressure = new CAbsolutePressureTransducer();
                            if (absPressure.Read(node.ChildNodes[i]))
                                AbsolutePressureTransducers.Add(absPressure);
                            else
                                bSuccess = false;
                            break;
                        case "Generic Xducr":
                            CAbsoluteGenericTransducer absGeneric = new CAbsoluteGenericTransducer();
                            if (absGeneric.Read(node.ChildNodes[i]))
                                AbsoluteGenericTransducers.Add(absGeneric);
                            else
                                bSuccess = false;
                            break;
                        case "Neg. Sens. Xducr":
                            CNegativeSensitivityTransducer negSens = new CNegativeSensitivityTransducer();
                            if (negSens.Read(node.ChildNodes[i]))
                                NegativeSensitivityTransducers.Add(negSens);
                            else
                                bSuccess = false;
                            break;
                        case "Encoder":
                            CEncoder encoder = new CEncoder();
                            if (encoder.Read(node.ChildNodes[i]))
                                Encoders.Add(encoder);
                            else
                                bSuccess = false;
                            break;
                        case "Charge Amplifier":
                            CChargeAmplifier chargeAmp = new CChargeAmplifier();
                            if (chargeAmp.Read(node.ChildNodes[i]))
                                ChargeAmplifiers.Add(chargeAmp);
                            else
                                bSuccess = false;
                            break;
                        case "Linear Amplifier":
                            CLinearAmplifier linearAmp = new CLinearAmplifier();
                            if (linearAmp.Read(node.ChildNodes[i]))
                                LinearAmplifiers.Add(linearAmp);
                            else
                                bSuccess = false;
                            break;
                    }
                }

                // True only if every recognised child was read successfully. A node with no
                // children, or with only unrecognised ones, returns true with nothing added.
                return bSuccess;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return false;
		}
	}
}
