/*
 * Holds the file name used for CSV conversion and stores it as a single FileName attribute through
 * CXmlSerialize. The copy constructor backs Clone.
 */
using System;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CCsvConversion.
	/// </summary>
	public class CCsvConversion : CXmlSerialize, ICloneable
	{
		private string m_strFileName;

		public CCsvConversion()
		{
			try
			{
				// New objects start with Data.csv as the file name.
				FileName = @"Data.csv";

				XmlName = "CsvConversion";
			}
			catch( Exception ex )
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// A null argument throws when FileName is read. The catch reports it and leaves FileName
		/// null and XmlName unassigned.
		/// </summary>
		public CCsvConversion( CCsvConversion conversion )
		{
			try
			{
				FileName = conversion.FileName;

				XmlName = "CsvConversion";
			}
			catch( Exception ex )
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Returns the copy from the copy constructor. Null comes back only if the catch here runs.
		/// </summary>
		public Object Clone()
		{
			try
			{
				return new CCsvConversion( this );
			}
			catch( Exception ex )
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
			}

			return null;
		}

		public string FileName
		{ 
			get { return m_strFileName; }
			set { m_strFileName = value; }
		}

		protected override bool WriteData( XmlDocument doc, XmlNode node )
		{
			bool bSuccess = true;

			try
			{
				// The attribute name here must match the one ReadData asks for.
				AddAttribute( doc, node, "FileName", FileName );
			}
			catch( Exception ex )
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
				
				bSuccess = false;
			}

			return bSuccess;
		}

		protected override bool ReadData( XmlNode node )
		{
			bool bSuccess = true;

			try
			{
				// A node without a FileName attribute gives an empty string, so reading it
				// replaces the Data.csv set by the default constructor.
				FileName = GetAttribute( node, "FileName", "" );
			}
			catch( Exception ex )
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );

				bSuccess = false;
			}

			return bSuccess;
		}
	}
}
