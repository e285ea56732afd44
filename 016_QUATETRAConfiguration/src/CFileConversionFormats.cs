using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Wiring;
using QUATETRA.Instruments;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Stores information about file formats, file conversion, and data converters (Lotus, MATLAB, CSV, I-File)
	/// </summary>
	public class CFileConversionFormats : CXmlSerialize, ICloneable, IDisposable
	{
		//Private members
		bool m_bLotusWorksheet;
		/// <summary>
		/// Each flag selects one export format on its own, and several can be set at once.
		/// </summary>
		bool m_bLotusImport;
		bool m_bMatlab;
		bool m_bIFile;
		bool m_bCSV;
		FilesToConvertTypes m_filesToConvert;
		bool m_bOverwrite;

        CLotusConversion m_lotusConversion;
        CAvlConversion m_avlConversion;
        CCsvConversion m_csvConversion;

		bool m_bDisposed;

		/// <summary>
		/// Constructor
		/// </summary>
		public CFileConversionFormats()
		{
			// Any failure here is only shown in a message box and not rethrown, so the caller
			// still gets an object whose later fields may be unset.
			try
			{
                // private members
				LotusWorksheet = false;
				LotusImport = false;
				Matlab = false;
				IFile = false;
				CSV = false;
				FilesToConvert = FilesToConvertTypes.None;
				// Defaults: no format selected, nothing chosen to convert, and existing files
				// replaced.
				Overwrite = true;

				// lotus
				LotusConversion = new CLotusConversion();

				// avl
                AvlConversion = new CAvlConversion();

                // csv
                CsvConversion = new CCsvConversion();

				// set the xml name
				XmlName = "FileConversionFormats";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Overloaded copy constructor
		/// </summary>
		/// <param name="formats"></param>
		public CFileConversionFormats(CFileConversionFormats formats)
		{
			// Each conversion object is copied through its own copy constructor, so the copy does
			// not share those objects with the source.
			try
			{
                // private members
                LotusWorksheet = formats.LotusWorksheet;
                LotusImport = formats.LotusImport;
                Matlab = formats.Matlab;
                IFile = formats.IFile;
                CSV = formats.CSV;
                FilesToConvert = formats.FilesToConvert;
                Overwrite = formats.Overwrite;

                LotusConversion = new CLotusConversion(formats.LotusConversion);
                AvlConversion = new CAvlConversion(formats.AvlConversion);
                CsvConversion = new CCsvConversion(formats.CsvConversion);

				// set the xml name
				XmlName = "FileConversionFormats";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}	
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~CFileConversionFormats()
		{
			try
			{
				// cleanup
				Dispose(false);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}	
		}

		/// <summary>
		/// Return a new instantiation of this object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Returns null instead of throwing if the copy fails, so callers must check the
			// result.
			try
			{
				// make a copy
				return new CFileConversionFormats(this);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		/// <summary>
		/// Dispose of this object
		/// </summary>
		public void Dispose()
		{
			try
			{
				// complete the cleanup
				Dispose(true);
				// tell the GC not to finalize
				GC.SuppressFinalize(this);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}	
		}

		/// <summary>
		/// Inner dispose method
		/// </summary>
		/// <param name="bDisposing"></param>
		protected void Dispose(bool bDisposing)
		{
			// The disposed flag makes a second Dispose, or the finalizer after Dispose, do
			// nothing.
			try
			{
				// if not previously disposed
				if(!m_bDisposed)
				{
					// release the conversion objects
					LotusConversion = null;
                    // Only the references are dropped. Nothing else is released here.
                    AvlConversion = null;
                    CsvConversion = null;

					// indicate that we are disposed
					m_bDisposed = true;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}	
		}

		/// <summary>
		/// Returns or sets the data export lotus worksheet
		/// </summary>
		public bool LotusWorksheet
		{
			get
			{
				return m_bLotusWorksheet;
			}
			set
			{
				m_bLotusWorksheet = value;
			}
		}

		/// <summary>
		/// Returns or sets the data export repeat lotus worksheet
		/// </summary>
		public bool LotusImport
		{
			get
			{
				return m_bLotusImport;
			}
			set
			{
				m_bLotusImport = value;
			}
		}

		/// <summary>
		/// Returns or sets the data export to MATLAB
		/// </summary>
		public bool Matlab
		{
			get
			{
				return m_bMatlab;
			}
			set
			{
				m_bMatlab = value;
			}
		}

		/// <summary>
		/// Returns or sets the data export to an I-File
		/// </summary>
		public bool IFile
		{
			get
			{
				return m_bIFile;
			}
			set
			{
				m_bIFile = value;
			}
		}

		/// <summary>
		/// Returns or sets if a CSV import file should be created
		/// </summary>
		public bool CSV {
			get {
				return m_bCSV;
			}
			set {
				m_bCSV = value;
			}
		}

		/// <summary>
		/// Returns or sets the method of what files to convert 
		/// (lotus, matlab, ifile, csv, none, all)
		/// </summary>
		public FilesToConvertTypes FilesToConvert
		{
			get
			{
				return m_filesToConvert;
			}
			set
			{
				m_filesToConvert = value;
			}
		}

		/// <summary>
		/// Returns or sets if all files should be overwritten
		/// </summary>
		public bool Overwrite
		{
			get
			{
				return m_bOverwrite;
			}
			set
			{
				m_bOverwrite = value;
			}
		}

		/// <summary>
		/// Returns or sets the lotus conversion object
		/// </summary>
		public CLotusConversion LotusConversion
		{
			get
			{
				return m_lotusConversion;
			}
			set
			{
				// set the property
				m_lotusConversion = value;
			}
		}

		/// <summary>
		/// Returns or sets the avl conversion object
		/// </summary>
		public CAvlConversion AvlConversion
		{
			get
			{
				return m_avlConversion;
			}
			set
			{
				// set the property
				m_avlConversion = value;
			}
        }

        /// <summary>
        /// Returns or sets the csv conversion object
        /// </summary>
        public CCsvConversion CsvConversion {
            get {
                return m_csvConversion;
            }
            set {
                // set the property
                m_csvConversion = value;
            }
        }


        #region XML Serialization Implementation
		/// <summary>
		/// Write the derived class data to the XML configuration file
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// One failed section write sets the result to false, but the remaining sections are
			// still written.
			bool bRtn = true;

			try
			{
				// export lotus worksheet format checked
				AddAttribute(doc, node, "LotusWorksheetFormatChecked", LotusWorksheet);
				// export lotus import format checked
				AddAttribute(doc, node, "LotusImportFormatChecked", LotusImport);
				// matlab format checked
				AddAttribute(doc, node, "MatlabFormatChecked", Matlab);
				// ifile format checked
				AddAttribute(doc, node, "IFileFormatChecked", IFile);
				// csv format checked
				AddAttribute(doc, node, "CSVFormatChecked", CSV);
				// files to convert
				AddAttribute(doc, node, "FilesToConvert", FilesToConvert.ToString());
				// overwrite existing files
				AddAttribute(doc, node, "OverwriteExistingFiles", Overwrite);

				// write the lotus
				if(!LotusConversion.Write(doc, node))
					// write failed
					bRtn = false;
                
                // write the avl
                if (!AvlConversion.Write(doc, node))
                    // write failed
                    bRtn = false;

                // write the csv
                if (!CsvConversion.Write(doc, node))
                    // write failed
                    bRtn = false;
			}
			catch(Exception ex)
			{
				// An exception reports false after showing the message, so the configuration save
				// can continue.
				MessageBox.Show("Please copy this information and " +
				"report this incident to Contoso Test Systems.\n\n" +
				ex.ToString(), "Exception Caught!",
				MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}
			
			return bRtn;
		}

		/// <summary>
		/// Read the derived class data from the XML configuration file
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bRtn = true;

			try
			{
				// export lotus worksheet format checked
				LotusWorksheet = GetAttribute(node, "LotusWorksheetFormatChecked", false);
				// export lotus import format checked
				LotusImport = GetAttribute(node, "LotusImportFormatChecked", false);
				// matlab format checked
				Matlab = GetAttribute(node, "MatlabFormatChecked", false);
				// ifile format checked
				IFile = GetAttribute(node, "IFileFormatChecked", false);
				// csv format checked
				CSV = GetAttribute(node, "CSVFormatChecked", false);
				// files to convert
				if(GetAttribute(node, "FilesToConvert", "") == FilesToConvertTypes.All.ToString())
					FilesToConvert = FilesToConvertTypes.All;
				else
					FilesToConvert = FilesToConvertTypes.None;
				// overwrite existing files
				Overwrite = GetAttribute(node, "OverwriteExistingFiles", false);

				// get the ROOT node
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					// read the lotus
					LotusConversion.Read(node.ChildNodes[i]);

                    // read the avl
                    AvlConversion.Read(node.ChildNodes[i]);

                    // read the csv
                    CsvConversion.Read(node.ChildNodes[i]);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and " +
					"report this incident to Contoso Test Systems.\n\n" +
					ex.ToString(), "Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				bRtn = false;
			}

			return bRtn;
		}
        #endregion
    }
}
