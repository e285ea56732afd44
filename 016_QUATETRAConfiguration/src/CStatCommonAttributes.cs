namespace QUATETRA.Configuration
{
	using System;
	using QUATETRA.FileIO;
	using System.Xml;

	/// <summary>
	/// Summary description for CStatCommonAttributes.
	/// </summary>
	public class CStatCommonAttributes : CXmlSerialize, ICloneable
	{
		#region Members

		private int m_iWindowLength;
		#endregion
		#region Constructor

		/// <summary>
		/// The default statistics window length is 50.
		/// </summary>
		public CStatCommonAttributes()
		{
			try
			{
				WindowLength = 50;
				XmlName = "StatCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}
		/// <summary>
		/// Only WindowLength is carried over; XmlName is reset to the fixed element name.
		/// </summary>
		public CStatCommonAttributes(CStatCommonAttributes attributes)
		{
			try
			{
				WindowLength = attributes.WindowLength;
				XmlName = "StatCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}

		#endregion

		#region Overloaded Operators
		#endregion

		#region ICloneable
		/// <summary>
		/// Returns null only if the copy constructor throws, after the error is shown.
		/// </summary>
		public object Clone()
		{
			try
			{
				return new CStatCommonAttributes(this);
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
			return null;
		}
		#endregion


		public int WindowLength
		{
			get
			{
				return m_iWindowLength;
			}
			set
			{
				m_iWindowLength = value;
			}
		}

		#region XML serialization

		///	<summary>
		///	This function is used to complete function specific output to stream
		///	</summary>
		///	<param name="document">
		///	The reference to the XML document.
		///	</param>
		///	<param name="parentNode">
		///	The parent node in the document tree.
		///	</param>
		///	<returns>
		///	A boolean variable stating whether the write succeeded.
		///	</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				AddAttribute(doc, node, "WindowLength", WindowLength);
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}


		///	<summary>
		///	This function is used to complete function specific input from stream
		///	</summary>
		///	<param name="document">
		///	The reference to the XML document.
		///	</param>
		///	<param name="parentNode">
		///	The parent node in the document tree.
		///	</param>
		///	<returns>
		///	A boolean variable stating whether the read succeeded.
		///	</returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				// A missing WindowLength reads as 0, not the constructor default of 50, so a file
				// without it yields a zero-length window.
				WindowLength = GetAttribute(node, "WindowLength", 0);
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}
		#endregion
	}
}
