/*
 * Holds sixteen per-cylinder on/off flags and saves them to XML through CXmlSerialize. The
 * parameterless constructor turns every flag on. The copy constructor, which Clone uses, copies
 * each flag. WriteData stores each flag as a "Yes" or "No" attribute named UseCyl1 to UseCyl16,
 * and ReadData reads each one back with a fallback of true. Failures are shown in a message box
 * and, for the XML methods, reported through the bool result.
 */
using System;
using System.Xml;
using QUATETRA.FileIO;
using System.Windows.Forms;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CEngGlobalCommonAttributes.
	/// </summary>
	public class CEngGlobalCommonAttributes : CXmlSerialize, ICloneable
	{
		#region	Data

		/// <summary>
		/// There is one flag per cylinder index from 1 to 16; each trailing comment gives the
		/// attribute name WriteData and ReadData use for it.
		/// </summary>
		private bool					m_bUseCylinder1;			// UseCyl1
		private bool					m_bUseCylinder2;			// UseCyl2
		private bool					m_bUseCylinder3;			// UseCyl3
		private bool					m_bUseCylinder4;			// UseCyl4
		private bool					m_bUseCylinder5;			// UseCyl5
		private bool					m_bUseCylinder6;			// UseCyl6
		private bool					m_bUseCylinder7;			// UseCyl7
		private bool					m_bUseCylinder8;			// UseCyl8
		private bool					m_bUseCylinder9;			// UseCyl9
		private bool					m_bUseCylinder10;			// UseCyl10
		private bool					m_bUseCylinder11;			// UseCyl11
		private bool					m_bUseCylinder12;			// UseCyl12
		private bool					m_bUseCylinder13;			// UseCyl13
		private bool					m_bUseCylinder14;			// UseCyl14
		private bool					m_bUseCylinder15;			// UseCyl15
		private bool					m_bUseCylinder16;			// UseCyl16

		#endregion	// Data

		#region		Construction

		/// <summary>
		/// Every cylinder starts enabled, which is the same value ReadData passes as its fallback.
		/// </summary>
		public CEngGlobalCommonAttributes()
		{
			try
			{
				// Default CengGlobalCommonAttributes
				UseCylinder1			= true;			// UseCyl1
				UseCylinder2			= true;			// UseCyl2
				UseCylinder3			= true;			// UseCyl3
				UseCylinder4			= true;			// UseCyl4
				UseCylinder5			= true;			// UseCyl5
				UseCylinder6			= true;			// UseCyl6
				UseCylinder7			= true;			// UseCyl7
				UseCylinder8			= true;			// UseCyl8
				UseCylinder9			= true;			// UseCyl9
				UseCylinder10			= true;			// UseCyl10
				UseCylinder11			= true;			// UseCyl11
				UseCylinder12			= true;			// UseCyl12
				UseCylinder13			= true;			// UseCyl13
				UseCylinder14			= true;			// UseCyl14
				UseCylinder15			= true;			// UseCyl15
				UseCylinder16			= true;			// UseCyl16

				// Both constructors set this same XmlName.
				XmlName					= "EngGlobalCommonAttributes";
			}
			catch (Exception e)
			{
				// Unlike the other handlers in this class, this one builds the text from Message
				// and StackTrace rather than ToString. The error is shown and not rethrown.
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.Message+"\n"+e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Copies the sixteen flags in order. If attributes is null, the first read throws and the
		/// catch shows the message. The object then keeps all flags false, the bool default, and
		/// has no XmlName.
		/// </summary>
		public CEngGlobalCommonAttributes(CEngGlobalCommonAttributes attributes)
		{
			try
			{
				UseCylinder1			= attributes.UseCylinder1;
				UseCylinder2			= attributes.UseCylinder2;
				UseCylinder3			= attributes.UseCylinder3;
				UseCylinder4			= attributes.UseCylinder4;
				UseCylinder5			= attributes.UseCylinder5;
				UseCylinder6			= attributes.UseCylinder6;
				UseCylinder7			= attributes.UseCylinder7;
				UseCylinder8			= attributes.UseCylinder8;
				UseCylinder9			= attributes.UseCylinder9;
				UseCylinder10			= attributes.UseCylinder10;
				UseCylinder11			= attributes.UseCylinder11;
				UseCylinder12			= attributes.UseCylinder12;
				UseCylinder13			= attributes.UseCylinder13;
				UseCylinder14			= attributes.UseCylinder14;
				UseCylinder15			= attributes.UseCylinder15;
				UseCylinder16			= attributes.UseCylinder16;

				XmlName					= "EngGlobalCommonAttributes";
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.Message+"\n"+e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion	// Construction

		#region ICloneable Members

		/// <summary>
		/// There is no catch here; failures inside the copy constructor are handled there, so this
		/// returns a new object and not null.
		/// </summary>
		public object Clone()
		{
			return new CEngGlobalCommonAttributes(this);
		}

		#endregion

		#region Data Access
		
		/// <summary>
		/// The accessors only store and return the flag; nothing else changes when a cylinder is
		/// switched.
		/// </summary>
		public bool		UseCylinder1
		{
			get		{	return m_bUseCylinder1;			}
			set		{	m_bUseCylinder1 = value;		}
		}

		public bool		UseCylinder2
		{
			get		{	return m_bUseCylinder2;			}
			set		{	m_bUseCylinder2 = value;		}
		}

		public bool		UseCylinder3
		{
			get		{	return m_bUseCylinder3;			}
			set		{	m_bUseCylinder3 = value;		}
		}

		public bool		UseCylinder4
		{
			get		{	return m_bUseCylinder4;			}
			set		{	m_bUseCylinder4 = value;		}
		}

		public bool		UseCylinder5
		{
			get		{	return m_bUseCylinder5;			}
			set		{	m_bUseCylinder5 = value;		}
		}

		public bool		UseCylinder6
		{
			get		{	return m_bUseCylinder6;			}
			set		{	m_bUseCylinder6 = value;		}
		}

		public bool		UseCylinder7
		{
			get		{	return m_bUseCylinder7;			}
			set		{	m_bUseCylinder7 = value;		}
		}

		public bool		UseCylinder8
		{
			get		{	return m_bUseCylinder8;			}
			set		{	m_bUseCylinder8 = value;		}
		}

		public bool		UseCylinder9
		{
			get		{	return m_bUseCylinder9;			}
			set		{	m_bUseCylinder9 = value;		}
		}

		public bool		UseCylinder10
		{
			get		{	return m_bUseCylinder10;		}
			set		{	m_bUseCylinder10 = value;		}
		}

		public bool		UseCylinder11
		{
			get		{	return m_bUseCylinder11;		}
			set		{	m_bUseCylinder11 = value;		}
		}

		public bool		UseCylinder12
		{
			get		{	return m_bUseCylinder12;		}
			set		{	m_bUseCylinder12 = value;		}
		}

		public bool		UseCylinder13
		{
			get		{	return m_bUseCylinder13;		}
			set		{	m_bUseCylinder13 = value;		}
		}

		public bool		UseCylinder14
		{
			get		{	return m_bUseCylinder14;		}
			set		{	m_bUseCylinder14 = value;		}
		}

		public bool		UseCylinder15
		{
			get		{	return m_bUseCylinder15;		}
			set		{	m_bUseCylinder15 = value;		}
		}

		public bool		UseCylinder16
		{
			get		{	return m_bUseCylinder16;		}
			set		{	m_bUseCylinder16 = value;		}
		}

		#endregion


		#region Overridable functions
		/// <summary>
		/// Override this method - write the node for this object, and write all attributes
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bReturn = true;

			try
			{
				// Flags are written as the words "Yes" and "No" rather than bool text.
				AddAttribute(doc, node, "UseCyl1", (UseCylinder1 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl2", (UseCylinder2 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl3", (UseCylinder3 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl4", (UseCylinder4 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl5", (UseCylinder5 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl6", (UseCylinder6 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl7", (UseCylinder7 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl8", (UseCylinder8 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl9", (UseCylinder9 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl10", (UseCylinder10 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl11", (UseCylinder11 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl12", (UseCylinder12 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl13", (UseCylinder13 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl14", (UseCylinder14 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl15", (UseCylinder15 ? "Yes" : "No"));
				AddAttribute(doc, node, "UseCyl16", (UseCylinder16 ? "Yes" : "No"));
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// Override this method - read the node for this object, and read all attributes
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bReturn = true;

			try
			{
                // Each flag is read with the bool overload of GetAttribute and a fallback of true.
                UseCylinder1 = GetAttribute(node, "UseCyl1", true);
                UseCylinder2 = GetAttribute(node, "UseCyl2", true);
                UseCylinder3 = GetAttribute(node, "UseCyl3", true);
                UseCylinder4 = GetAttribute(node, "UseCyl4", true);
                UseCylinder5 = GetAttribute(node, "UseCyl5", true);
                UseCylinder6 = GetAttribute(node, "UseCyl6", true);
                UseCylinder7 = GetAttribute(node, "UseCyl7", true);
                UseCylinder8 = GetAttribute(node, "UseCyl8", true);
                UseCylinder9 = GetAttribute(node, "UseCyl9", true);
                UseCylinder10 = GetAttribute(node, "UseCyl10", true);
                UseCylinder11 = GetAttribute(node, "UseCyl11", true);
                UseCylinder12 = GetAttribute(node, "UseCyl12", true);
                UseCylinder13 = GetAttribute(node, "UseCyl13", true);
                UseCylinder14 = GetAttribute(node, "UseCyl14", true);
                UseCylinder15 = GetAttribute(node, "UseCyl15", true);
                UseCylinder16 = GetAttribute(node, "UseCyl16", true);
            }
			catch (Exception e)
			{
				// Flags read before the exception keep their new values; the rest keep what they
				// held before the call.
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bReturn = false;
			}

			return bReturn;
		}



		#endregion // Overridable functions
	}
}
