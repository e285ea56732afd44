namespace QUATETRA.Configuration
{
	using System;
	using QUATETRA.FileIO;
	using System.Xml;

	/// <summary>
	/// Summary description for CMisfireCommonAttributes.
	/// </summary>
	public class CMisfireCommonAttributes : CXmlSerialize, ICloneable
	{
		#region Members

		private double m_dThreshold;

		#endregion

		#region Constructor

		/// <summary>
		/// The default threshold is zero; it goes through the property like every other assignment
		/// in this class.
		/// </summary>
		public CMisfireCommonAttributes()
		{
			try
			{
				Threshold = 0.0;
		
				XmlName = "MisfireCommonAttributes";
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
		/// Copies only the threshold; XmlName is set again rather than taken from the source.
		/// </summary>
		public CMisfireCommonAttributes(CMisfireCommonAttributes attributes)
		{
			try
			{
				Threshold = attributes.Threshold;
			
				XmlName = "MisfireCommonAttributes";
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
		/// Returns null only when construction throws, after the operator has been shown the
		/// exception.
		/// </summary>
		public object Clone()
		{
			try
			{
				return new CMisfireCommonAttributes(this);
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

		public double Threshold
		{
			get
			{
				return m_dThreshold;
			}
			set
			{
				m_dThreshold = value;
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
			// Unlike the other settings classes, write and read here have no try/catch. An
			// exception therefore passes to the caller instead of turning into a false return.
			AddAttribute(doc, node, "Threshold", Threshold);
			return true;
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
			// A missing Threshold attribute reads as 0.0, which matches the constructor default.
			Threshold = GetAttribute(node, "Threshold", 0.0);
			return true;
		}
		#endregion
	}
}
