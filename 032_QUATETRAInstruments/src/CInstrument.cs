/*
 * Holds the identity fields shared by the instrument types (name, manufacturer, model, serial
 * number and type) and maps them to XML attributes, along with a collection that writes all its
 * items under one parent. Derived instruments let the base constructor run, then set their own
 * Type, and their WriteData and ReadData call into the versions here for the shared attributes.
 * The collection wraps CObjectCollection so that adding, lookup and indexing use CInstrument. The
 * constructors that do work and the XML methods catch exceptions, show them in a message box, and
 * report failure through a false or null return.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
	/// <summary>
	/// WriteData here does not write Type. Each derived class adds its own "Type" attribute, so a
	/// bare CInstrument that is written out carries no Type and CInstruments.ReadData skips it on
	/// load.
	/// </summary>
	public class CInstrument : CObject
	{
		#region Class Variables

        private string              m_strManufacturer;
		private string              m_strModel;
		private string              m_strSerialNumber;
        private InstrumentTypes     m_eType;

		#endregion

		#region Constructors & Destructors

		/// <summary>
		/// Uses empty strings rather than null, so a freshly built instrument writes empty
		/// attributes.
		/// </summary>
		public CInstrument()
		{
            try
            {
				this.Manufacturer = "";
                this.Model = "";
                this.SerialNumber = "";

                this.Type = InstrumentTypes.Unknown;

                // This is the element name used by the serializer base. Both constructors assign
                // the same value, so a copy never takes a different XmlName from its source.
                this.XmlName = "Instrument";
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
		/// Copies the CObject state through its copy constructor, then the four fields here. Type
		/// is copied as well, although the derived copy constructors overwrite it afterwards.
		/// </summary>
		public CInstrument(CInstrument instrument) : base((CObject)instrument)
		{
            try
            {
				this.Manufacturer = instrument.Manufacturer;
                this.Model = instrument.Model;
                this.SerialNumber = instrument.SerialNumber;

                this.Type = instrument.Type;

                this.XmlName = "Instrument";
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

		public string Manufacturer
		{
			get { return m_strManufacturer; }
			set { m_strManufacturer = value; }
		}

        public string Model
        {
            get { return m_strModel; }
            set { m_strModel = value; }
        }

        public string SerialNumber
        {
            get { return m_strSerialNumber; }
            set { m_strSerialNumber = value; }
        }

        public InstrumentTypes Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

		#endregion

		#region Protected Methods

		/// <summary>
		/// Writes Name, which comes from CObject, plus the three strings as attributes on node.
		/// Derived classes call this after adding their own "Type".
		/// </summary>
		protected override bool WriteData(System.Xml.XmlDocument doc, System.Xml.XmlNode node)
		{
            try
            {
				AddAttribute(doc, node, "Name", this.Name);
				AddAttribute(doc, node, "Manufacturer", Manufacturer);
				AddAttribute(doc, node, "Model", Model);
				AddAttribute(doc, node, "SerialNumber", SerialNumber);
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
		/// Name is the one required attribute. It is assigned before the check, so when it is
		/// missing or empty the method returns false, the object is left with an empty Name, and
		/// the remaining attributes are not read.
		/// </summary>
		protected override bool ReadData(System.Xml.XmlNode node)
		{
            try
            {
                this.Name = GetAttribute(node, "Name", "");
                if (Name == "")
                    return false;

                Manufacturer = GetAttribute(node, "Manufacturer", "");
                Model = GetAttribute(node, "Model", "");
                SerialNumber = GetAttribute(node, "SerialNumber", "");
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
	/// The typed collections for each instrument kind follow the same pattern as this class: they
	/// hide Add, Find and the indexer with versions of their own type.
	/// </summary>
	public class CInstrumentCollection : CObjectCollection
	{
		#region Constructors & Destructors

		public CInstrumentCollection() : base()
		{
		}

		/// <summary>
		/// Each item is copied as a plain CInstrument, so the derived types in the source are not
		/// kept. The typed collections have their own copy constructors that keep the concrete
		/// type.
		/// </summary>
		public CInstrumentCollection(CInstrumentCollection collection) : base()
		{
            try
            {
				for(int i = 0; i < collection.Count; i++)
					Add(new CInstrument(collection[i]));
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

		private new void Add( CObject obj )
		{
		}

		/// <summary>
		/// Exceptions from the base Add are shown and swallowed.
		/// </summary>
		public new void Add( CInstrument instrument )
		{
            try
            {
                base.Add(instrument);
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
		/// A null from the base stays null through the cast. An item of another type throws
		/// InvalidCastException, which is reported and turned into a null return.
		/// </summary>
		public new CInstrument Find( string strName )
		{
            try
            {
                return (CInstrument)base.Find(strName);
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
		/// Any exception from the base indexer or the cast is reported and null is returned.
		/// </summary>
		new public CInstrument this [int index]  
		{
			get
			{
                try
                {
                    return (CInstrument)base[index];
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

        #region Overloaded Public Methods

		/// <summary>
		/// Calls Write on each item in index order with the same parent and stops at the first item
		/// that returns false, leaving the earlier items in the document. An empty collection
		/// writes nothing and returns true. If the indexer returns null after an error, calling
		/// Write on it throws, and the catch below returns false.
		/// </summary>
		public override bool Write(System.Xml.XmlDocument doc, System.Xml.XmlNode parent)
		{
            try
            {
                for (int i = 0; i < Count; i++)
                    if (false == this[i].Write(doc, parent))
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

        #endregion

	}
}
