/*
 * Serves as a base for objects saved and loaded as XML; derived classes override WriteData and
 * ReadData to supply the content. Save builds a document with a declaration and a root element
 * named XmlName, and Load hands each top-level node to Read, which calls ReadData only for the
 * node of that name. Write and Read also work on a node inside a larger document, nesting one
 * object as a child element of another. Most methods catch any exception, report it in a message
 * box and carry on with false, null or the given default.
 */
using System;

using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.FileIO
{
	public class CXmlSerialize : ICloneable
	{
		#region Variable Members
		/// <summary>
		/// Element name written by Save and Write and matched by Read; the default constructor sets
		/// it to "temp", and it stays that unless a derived class assigns its own.
		/// </summary>
		private string	m_strXmlName;
		#endregion

		public CXmlSerialize()
		{
			
			try
			{
				XmlName			= "temp";
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Copies only XmlName; a null argument throws NullReferenceException, which is shown in a
		/// message box and leaves the name null.
		/// </summary>
		public CXmlSerialize(CXmlSerialize serialize)
		{
			try
			{
				XmlName		= serialize.XmlName;
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

		}

		/// <summary>
		/// The base version returns a plain CXmlSerialize holding only XmlName, so a derived class
		/// with state of its own has to override this to clone that state.
		/// </summary>
		public virtual object Clone()
		{
			try
			{
				return new CXmlSerialize( this );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return null;
		}

		#region Attributes

		protected string XmlName
		{
			get{return m_strXmlName;}
			set{m_strXmlName = value;}
		}

		#endregion

		#region Save Functions
		public virtual bool Save( string strFileName )
		{
			bool	bReturn = true;

			// The folder is the text before the last backslash or platform separator, so
			// "C:\Data\a.xml" gives "C:\Data", which is created if missing even when WriteData
			// later fails. A name with no separator gives index -1, Substring throws, and Save
			// reports the error and returns false.
			try
			{
				// Create folders if they don't exist
				System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo( strFileName.Substring( 0, strFileName.LastIndexOfAny( new char[] { '\\', System.IO.Path.DirectorySeparatorChar } ) ) );
				if( !dirInfo.Exists )
					dirInfo.Create();

				XmlDocument doc				= new XmlDocument();

				// Need to add this at top before document
				XmlNode		child = doc.CreateXmlDeclaration( "1.0", "", "" );
				doc.AppendChild( child );

				// WriteData receives this root while it is still detached from doc; attributes and
				// children added to it stay with it once it is attached.
				XmlNode	parent = doc.CreateElement( XmlName );

				if( !WriteData( doc, parent ) )
					return false;

				// The root is attached after WriteData. A false result from WriteData leaves the
				// existing file untouched and returns false.
				doc.AppendChild( parent );

				// XmlDocument.Save overwrites any existing file of that name.
				doc.Save( strFileName ); 
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}

			return bReturn;

		}

		/// <summary>
		/// Summary description for Write.
		/// </summary>
		public virtual bool Write( XmlDocument doc, XmlNode parent )
		{
			bool bReturn = true;

			try
			{
				// Unlike Save, the child is appended to parent even when WriteData returns false,
				// so a partly written element can stay in the tree while false is returned. parent
				// must belong to doc, or AppendChild throws and the error is reported.
				XmlNode node = doc.CreateElement( XmlName );
				if( !WriteData( doc, node ) )
					bReturn = false;

				parent.AppendChild( node );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}
			return bReturn;
		}

		/// <summary>
		/// Same as the Write above, but the element name comes from the caller instead of XmlName;
		/// Read(name, node) is the matching reader.
		/// </summary>
		public virtual bool Write( string name, XmlDocument doc, XmlNode parent )
		{
			bool bReturn = true;
			try
			{
				XmlNode node = doc.CreateElement( name );
				if( !WriteData( doc, node ) )
					bReturn = false;

				parent.AppendChild( node );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exeption Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}

			return bReturn;
		}
		#endregion

		#region Save Helper Functions
		// -------------------------------------------------------------------------------------
		// Function:	WriteData
		// Arguments:	doc - XmlDocument to append buffer to
		//				parent - parent node
		//				
		// Returns:		bool
		// 
		// Description:	1) writes data to XmlNode
		// -------------------------------------------------------------------------------------
		protected virtual bool WriteData( XmlDocument doc, XmlNode node )
		{
			/*
			* Write all data in a derived class
			*/

			return true;
		}
		// -------------------------------------------------------------------------------------
		// Function:	AddAttribute
		// Arguments:	doc - XmlDocument to append buffer to
		//				node - parent node
		//				strName - Attribute name
		//				strValue - Attribute value
		//				
		// Returns:		void
		// 
		// Description:	1) Adds a text attribute to an Xml Node
		// -------------------------------------------------------------------------------------
		protected void AddAttribute( XmlDocument doc, XmlNode node, string strName, string strValue )
		{
			try
			{
				// An invalid attribute name throws from CreateAttribute and the node is left
				// without it; if the node already has an attribute of this name, Append replaces
				// it, so the last value written wins.
				XmlAttribute attb = doc.CreateAttribute( strName );
				attb.Value = strValue;
				node.Attributes.Append( attb );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		protected void AddAttribute( XmlDocument doc, XmlNode node, string strName, bool bValue )
		{
			try
			{
				XmlAttribute attb = doc.CreateAttribute( strName );
				// Booleans are stored as "Yes" or "No"; the bool GetAttribute accepts these and
				// "true" or "false" in any letter case.
				attb.Value = bValue ? "Yes" : "No";
				node.Attributes.Append( attb );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		protected void AddAttribute( XmlDocument doc, XmlNode node, string strName, int iValue )
		{
			try
			{
				XmlAttribute attb = doc.CreateAttribute( strName );
				attb.Value = iValue.ToString();
				node.Attributes.Append( attb );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		protected void AddAttribute( XmlDocument doc, XmlNode node, string strName, double dValue )
		{
			try
			{
				XmlAttribute attb = doc.CreateAttribute( strName );
				// Written in the current culture's format, so 1.5 becomes "1,5" where the comma is
				// the decimal mark; GetAttribute parses with the current culture too, so values
				// read back correctly only under a culture with the same separators.
				attb.Value = dValue.ToString();
				node.Attributes.Append( attb );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		protected void AddAttribute( XmlDocument doc, XmlNode node, string strName, float fValue )
		{
			try
			{
				XmlAttribute attb = doc.CreateAttribute( strName );
				// Follows the same culture rule as the double overload.
				attb.Value = fValue.ToString();
				node.Attributes.Append( attb );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		#endregion

		#region Load Functions
		public virtual bool Load( string strFileName )
		{
			bool			bReturn = true;
			System.IO.FileInfo	info;
			
			try
			{
				info = new System.IO.FileInfo( strFileName );
				// A missing file returns false without a message box, unlike a parse error, which
				// is shown.
				if( !info.Exists )
				{
					/* File does not exists */
					return false;
				}

				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities the file refers to are not fetched
				// while parsing.
				doc.XmlResolver = null;
				doc.Load( strFileName );

				// Every top-level node is passed to Read, including the declaration; only the one
				// whose name equals XmlName reaches ReadData. Load returns true only when that
				// root is found and read successfully.
				bReturn = false;
				for( int i = 0; i<doc.ChildNodes.Count; i++ )
				{
					if( Read( doc.ChildNodes[i] ) )
						bReturn = true;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Summary description for Read.
		/// </summary>
		public virtual bool Read( XmlNode node )
		{
			bool bReturn = true;

			try
			{
				// Names are compared exactly and case-sensitively; the declaration node is named
				// "xml", so with XmlName "temp" it returns false without calling ReadData.
				bReturn = node.Name == XmlName;

				if( bReturn )
					bReturn = ReadData( node );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Matches against the given name instead of XmlName, pairing with Write(name, doc,
		/// parent).
		/// </summary>
		public virtual bool Read( string name, XmlNode node )
		{
			bool bReturn = true;
			try
			{
				bReturn = node.Name == name;

				if( bReturn )
					bReturn = ReadData( node );
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bReturn = false;
			}

			return bReturn;
		}

		#endregion

		#region Load Helper Functions
		/// <summary>
		/// The base version reads nothing and returns true, so Load on a plain CXmlSerialize
		/// succeeds for any file whose root is named XmlName.
		/// </summary>
		protected virtual bool ReadData( XmlNode node )
		{
			/*
			* Read all data in the derived class
			*/

			return true;
		}

		// -------------------------------------------------------------------------------------
		// Function:	GetAttribute
		// Arguments:	node - node to get attribute data from
		//				strName - Name of the attribute
		//				strDefault - Default value if attribute is not present
		//				
		// Returns:		Attribute string from given xml node
		// 
		// Description:	1) Gets the string attribute of a given xml node.
		// -------------------------------------------------------------------------------------
		protected string GetAttribute( XmlNode node, string strName, string strDefault )
		{
			string		strReturn = strDefault;

			try
			{
				// Attributes is null for nodes that are not elements, such as text nodes; the
				// resulting NullReferenceException is shown and the default is returned.
				XmlAttribute attb =  node.Attributes[strName]; 
				if( attb != null )
					strReturn = attb.Value;
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return strReturn;
		}
		protected int GetAttribute( XmlNode node, string strName, int iDefault )
		{
			int		iReturn = iDefault;

			try
			{
				XmlAttribute attb =  node.Attributes[strName]; 
				// An empty value keeps the default silently; text such as "abc" or a number beyond
				// int range throws, is shown in a message box, and the default is returned.
				if( attb != null && attb.Value != string.Empty )
					iReturn = int.Parse( attb.Value);
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return iReturn;
		}

		protected double GetAttribute( XmlNode node, string strName, double dDefault )
		{
			double	dReturn = dDefault;

			try
			{
				XmlAttribute attb =  node.Attributes[strName]; 
				// Unlike the int overload, an empty value is not skipped: "" fails to parse, is
				// reported, and dDefault is returned.
				if( attb != null )
					dReturn = double.Parse( attb.Value);
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return dReturn;
		}

		protected float GetAttribute( XmlNode node, string strName, float fDefault )
		{
			float	fReturn = fDefault;

			try
			{
				XmlAttribute attb =  node.Attributes[strName]; 
				if( attb != null )
					fReturn = float.Parse( attb.Value);
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return fReturn;
		}

		protected bool GetAttribute( XmlNode node, string strName, bool bDefault )
		{
			bool bReturn = bDefault;

			try
			{
				XmlAttribute attb = node.Attributes[strName];
				if( attb != null )
				{
					// Any other value, such as "1", keeps bDefault without a message.
					if( attb.Value.ToLower() == "yes" || 
						attb.Value.ToLower() == "true" )
						bReturn = true;
					else if( attb.Value.ToLower() == "no" || 
						attb.Value.ToLower() == "false" )
						bReturn = false;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return bReturn;
		}

		#endregion
	}
}
