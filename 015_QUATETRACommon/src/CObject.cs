using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Common
{
	/// <summary>
	/// The base class of most QUATETRA objects: a named object that can be written to and read
	/// from XML through CXmlSerialize.
	/// </summary>
	public class CObject : CXmlSerialize
	{
		#region Private Members *******************************************************
		/// <summary>
		/// The name that is saved to and loaded from the "Name" XML attribute.
		/// </summary>
		private string m_strName;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// This is the default constructor used when the data will be read in from an XML file.
		/// </summary>
		public CObject()
		{
			try
			{
				this.Name		= "";
				this.XmlName	= "Object";
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This is the copy constructor.
		/// </summary>
		/// <param name="obj">The object to be copied.</param>
		public CObject(CObject obj) : base(obj)
		{
			try
			{
				this.Name		= obj.Name;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Public Properties *****************************************************
		/// <summary>
		/// Gets and sets the name of the object.
		/// </summary>
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}
		#endregion

		#region Public Methods ********************************************************
		/// <summary>
		/// Makes a copy of this object through the copy constructor.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override object Clone()
		{
			return new CObject(this);
		}
		#endregion

		#region Protected Methods *****************************************************
		/// <summary>
		/// Writes the attributes every CObject has.
		/// </summary>
		/// <param name="doc">The XmlDocument that holds the node.</param>
		/// <param name="node">The node to write the data on.</param>
		/// <returns>True if the data was written. Otherwise, false.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				if (!base.WriteData(doc, node))
					return false;

				AddAttribute(doc, node, "Name", this.Name);
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		/// <summary>
		/// Reads the attributes every CObject has. A node without a Name attribute loads an empty name.
		/// </summary>
		/// <param name="node">The node to read the data from.</param>
		/// <returns>True if the data was read. Otherwise, false.</returns>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				if (!base.ReadData(node))
					return false;

				this.Name		= GetAttribute(node, "Name", "");
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}
		#endregion
	}
}
