namespace QUATETRA.Configuration
{
	using System;
	using QUATETRA.FileIO;
	using System.Xml;
	
	/// <summary>
	/// Summary description for CMSRCommonAttributes.
	/// </summary>
	public class CMSRCommonAttributes : CXmlSerialize, ICloneable
	{
		#region Members

		private int m_iWindowStart;
		private int m_iWindowLength;
		private int[] m_ariAngles;

		#endregion

		#region Constructor
		/// <summary>
		/// Default window starts at 20 and spans 720. There are ten angles: 0, 60 and so on up to
		/// 480 in slots 0 to 8, then -60 in slot 9.
		/// </summary>
		public CMSRCommonAttributes()
		{
			try
			{
				WindowStart = 20;
				WindowLength = 720;
				Angles = new int[10];
				// The loop stops one short of the end so that the last slot can be set separately
				// to -60.
				for(int i = 0; i < Angles.Length-1; i++)
				{
					Angles[i] = (i*60);
				}
				Angles[9] = -60;

				XmlName = "MsrCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}
		/// <summary>
		/// Angles is copied into a new array, so the copy and its source do not share one array.
		/// </summary>
		public CMSRCommonAttributes(CMSRCommonAttributes attributes)
		{
			try
			{
				WindowStart = attributes.WindowStart;
				WindowLength = attributes.WindowLength;
				Angles = attributes.Angles == null ? null : (int[])attributes.Angles.Clone();

				XmlName = "MsrCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}

		#endregion

		#region Clone
		/// <summary>
		/// Always returns null; this class makes no copy through Clone.
		/// </summary>
		public object Clone()
		{
			return null;
		}
		#endregion


		public int WindowStart
		{
			get
			{
				return m_iWindowStart;
			}
			set
			{
				m_iWindowStart = value;
			}
		}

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

		public int[] Angles
		{
			get
			{
				return m_ariAngles;
			}
			set
			{
				m_ariAngles = value;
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
				AddAttribute(doc, node, "WindowStart", WindowStart);
				AddAttribute(doc, node, "WindowLength", WindowLength);

				// Attribute names are 1-based: Angle1 to Angle10 for the ten default angles.
				for(int i = 0; i < Angles.Length; i++)
				{
					
					AddAttribute(doc, node, "Angle"+(i+1).ToString(), Angles[i].ToString());
				}
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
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
				// Missing window attributes read as 0, not as the constructor defaults of 20 and
				// 720.
				WindowStart = GetAttribute(node, "WindowStart", 0);
				WindowLength = GetAttribute(node, "WindowLength", 0);
				// The number of angles read equals the current array length, ten unless replaced.
				// Any missing AngleN reads as 0, and the values are written into the existing,
				// possibly shared, array.
				for(int i = 0; i < Angles.Length; i++)
				{
					Angles[i] = GetAttribute(node, "Angle"+(i+1).ToString(), 0);
				}
				
			}
			#region Exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}
		#endregion
	}
}
