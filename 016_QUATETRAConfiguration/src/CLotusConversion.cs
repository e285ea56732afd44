using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
    /// <summary>
    /// Storage class for lotus conversion properties.
    /// </summary>
	public class CLotusConversion : CXmlSerialize, ICloneable
	{
        /// <summary>
        /// Stores the output file name.
        /// </summary>
		private string m_strFileName;
        /// <summary>
        /// Stores the starting row.
        /// </summary>
		private int m_iRow;
        /// <summary>
        /// Stores the 1st column where the specified data will be placed.
        /// </summary>
		private int m_iColumn1;
        /// <summary>
        /// Stores the 2nd column where the specified data will be placed.
        /// </summary>
		private int m_iColumn2;
        /// <summary>
        /// Stores the 3rd column where the specified data will be placed.
        /// </summary>
		private int m_iColumn3;
        /// <summary>
        /// Stores the flag that indicates whether to put a header in the csv or not.
        /// </summary>
		private bool m_bHeader;

        /// <summary>
        /// Constructor that initializes the class to default values.
        /// </summary>
		public CLotusConversion()
		{
			// Errors are shown and swallowed, so the object may be left with only some defaults
			// set.
			try
			{
				FileName = "CASDATA";
                Row = 1;
                // Column1 is stored as the character code of the column letter, not as a zero- or
                // one-based index. For example, 'A' is 65 and 'C' would be 67.
                Column1 = (int) 'A';        // 65
                // A value of 0 is the default for the second and third columns, and ReadData uses
                // 0 as their fallback too.
                Column2 = 0;
                Column3 = 0;
                Header = true;

				XmlName = "LotusConversion";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="conversion">The conversion object to copy from.</param>
		public CLotusConversion(CLotusConversion conversion)
		{
			// A null argument is caught and shown. The result then has a null FileName and zero
			// row and columns.
			try
			{
				FileName = conversion.FileName;
                Row = conversion.Row;
                Column1 = conversion.Column1;
                Column2 = conversion.Column2;
                Column3 = conversion.Column3;
                Header = conversion.Header;

				XmlName = "LotusConversion";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>The cloned lotus conversion object.</returns>
		public object Clone()
		{
			try
			{
				return new CLotusConversion(this);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

        /// <summary>
        /// Property that sets/gets the file name.
        /// </summary>
		public string FileName
		{
			get
			{
				return m_strFileName;
			}
			set
			{
				m_strFileName = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the starting row.
        /// </summary>
		public int Row
		{
			get
			{
				return m_iRow;
			}
			set
			{
				m_iRow = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the 1st column where the specified data will be placed.
        /// </summary>
		public int Column1
		{
			get
			{
				return m_iColumn1;
			}
			set
			{
				m_iColumn1 = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the 2nd column where the specified data will be placed.
        /// </summary>
		public int Column2
		{
			get
			{
				return m_iColumn2;
			}
			set
			{
				m_iColumn2 = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the 3rd column where the specified data will be placed.
        /// </summary>
		public int Column3
		{
			get
			{
				return m_iColumn3;
			}
			set
			{
				m_iColumn3 = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the header flag..
        /// </summary>
		public bool Header
		{
			get
			{
				return m_bHeader;
			}
			set
			{
				m_bHeader = value;
			}
		}

        /// <summary>
        /// This function writes the data to an xml file.
        /// </summary>
        /// <param name="doc">The xml document.</param>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of writing the data to an xml file.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bRetVal = true;
			
            try
			{
				// Column values are written as integer character codes, so a file shows 65 rather
				// than A.
				AddAttribute(doc, node, "FileName", FileName);
				AddAttribute(doc, node, "Row", Row);
				AddAttribute(doc, node, "Column1", Column1);
                AddAttribute(doc, node, "Column2", Column2);
                AddAttribute(doc, node, "Column3", Column3);
                AddAttribute(doc, node, "Header", Header);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRetVal = false;
			}

			return bRetVal;
		}

        /// <summary>
        /// This function reads the data from an xml file.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of reading the data from an xml file.</returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bRetVal = true;

			try
			{
				// These fallbacks match the constructor defaults, including 65 for Column1 (the
				// code of 'A').
				FileName = GetAttribute(node, "FileName", "CASDATA");
				Row = GetAttribute(node, "Row", 1);
				Column1 = GetAttribute(node, "Column1", 65);
                Column2 = GetAttribute(node, "Column2", 0);
                Column3 = GetAttribute(node, "Column3", 0);
                Header = GetAttribute(node, "Header", true);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRetVal = false;
			}

			return bRetVal;
		}
	}
}
