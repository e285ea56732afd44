using System;
using System.Windows.Forms;
using System.Xml;

namespace QUATETRA.Common
{
	/// <summary>
	/// The CAliasedObject class provides methods through which the encapsulated data can be easily converted to an XML file, saved, and retrieved.
	/// </summary>
	public class CAliasedObject : CObject
	{
		/// <summary>
		/// Holds the alias that is saved to and loaded from the "Alias" XML attribute.
		/// </summary>
		private string m_strAlias;

		//----------------------------
		//	CONSTRUCTORS AND DESTRUCTORS
		//----------------------------

		/// <summary>
		/// This is the default constructor used when the encapsulated data will be read in from an XML file.
		/// </summary>
		public CAliasedObject()
		{
			try
			{
				// The alias starts as an empty string rather than null, so comparisons and the
				// written attribute are defined before any read.
				this.Alias = "";
				// This is the element name used when the object is saved. A derived class can set
				// its own name after this constructor runs.
				this.XmlName = "AliasedObject";
			}
			catch(Exception e)
			{
				// The exception is not rethrown. The user sees the message and stack trace, and
				// construction finishes with whatever fields were already set.
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of CAliasedObject()

		/// <summary>
		/// This is the copy constructor used to make copies of aliased objects.
		/// </summary>
		/// <param name="aliasedObject">The AliasedObject to be copied.</param>
		public CAliasedObject(CAliasedObject aliasedObject) : base(aliasedObject)
		{
			try
			{
				// The alias string is shared with the source, but strings are immutable, so later
				// changes to either object do not affect the other.
				this.Alias = aliasedObject.Alias;
				this.XmlName = "AliasedObject";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}//end of CAliasedObject(CAliasedObject aliasedObject)


		//----------------------------
		//	PROPERTIES
		//----------------------------

		/// <summary>
		/// Gets and sets the Alias member of the CAliasedObject object.
		/// </summary>
		public string Alias
		{
			get
			{
				return this.m_strAlias;
			}

			set
			{
				this.m_strAlias = value;
			}
		}//end of Alias

		//----------------------------
		//	METHODS
		//----------------------------

		/// <summary>
		/// This method is used to encapsulate the aliased object data into an XmlNode within the file represented by the XmlDocument.
		/// </summary>
		/// <param name="doc">The XmlDocument that will be used to encapsulate the object data in.</param>
		/// <param name="node">The XmlNode that will be used to encapsulate the object data on.</param>
		/// <returns>True if the data could be encapsulated. Otherwise, false.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// Base attributes are written first. If that fails, the alias is never added and false
			// is returned.
			try
			{
				//--begin by writing all the attributes that belong to any CObject--
				if(!base.WriteData(doc, node))
					return false;

				//--write the Alias--
				base.AddAttribute(doc, node, "Alias", this.Alias);
        
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Reached only after an exception has been reported to the user.
			return false;
		}//end of WriteData()

		/// <summary>
		/// This method is used to parse up the object data out of the Xml file.
		/// </summary>
		/// <param name="node">The XmlNode from which to read the object data.</param>
		/// <returns>True if the data could be read properly from the Xml file. Returns false if the file was not in the proper format.</returns>
		protected override bool ReadData(XmlNode node)
		{
			// Base attributes are read first. If that fails, the alias keeps its current value and
			// false is returned. A node without an Alias attribute loads an empty alias, the same
			// as a new object.
			try
			{
				//--parse out the attributes the go with any CObject--
				if(!base.ReadData(node))
					return false;

				//--parse out the Alias--
				this.Alias = base.GetAttribute(node, "Alias", "");

				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}//end of ReadData()
	}
}
