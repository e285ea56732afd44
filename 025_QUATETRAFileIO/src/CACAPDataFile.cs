/*
 * Holds one single-channel binary data file in memory: a text header of KEY=VALUE lines in the
 * first 1024 bytes, then a character 26 marker, then signed 16-bit samples kept in Data. Each
 * header value has a paired Valid flag that its property setter sets to true, and Header writes
 * only the flagged keys, so those flags decide what a later Write emits. Read walks the header
 * bytes with ReadLine and hands each line to ParseLine, then rewinds, skips past the marker and
 * reads RecordLength samples. Write lays out the same header, then the padding, the marker and the
 * samples. Exceptions in the constructors, Clone, the Dispose methods and the file methods are
 * caught and shown in a message box rather than thrown to the caller.
 */
#region	Using Directives

using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using QUATETRA.FileIO;

#endregion

namespace QUATETRA.FileIO
{
	/// <summary>
	/// A CACAP data file. This can be generalized to any single channel binary
	/// data file with meta information as simple ASCII text in the first 1k bytes.
	/// </summary>
	public class CACAPDataFile : ICloneable, IDisposable
	{
		#region Class Data

        private string m_strSignal;				//Signal file label (SIGNAL=).
		private uint m_uiRecordLength;				//Data record length (RECLEN=).
		private string m_strDataType;				//Data type (DATATYPE=).
		private CCASDataFileUnitInfo m_vertUnits;	//Vertical scale (VERTSCALE=).	
		private CCASDataFileUnitInfo m_horzUnits;	//Horizontal scale (HORZSCALE=).	
		private string m_strTimeStamp;			//Time stamp (TIMESTAMP=).
		private string m_strProcessed;			//If true, data is processed (PROCESSED=).
		private string m_strBlockUnits;			//Block unit type (BLOCKUNITS=).
		private uint m_uiBlockOrigin;				//Origin of block (BLOCKORIGIN=).
		private uint m_uiBlockOrigin1;				//Origin of block (BLOCKORIGIN1=).
		private long m_lBlockOffset;				//Offset of block (BLOCKOFFSET=).
		private uint m_uiBlockSize;				    //Size of block or record (BLOCKSIZE=).
		private string m_strTimeFile;				//Indexing file (INDEXFILE1=).
		private string m_strIndexFile2;			//Interpolation index file (INDEXFILE2=).
		private string m_strAngleFile;				//Angle file (BLOCKFILE2=).
		private string m_strVolumeFile;				//Volume file (BLOCKFILE3=).
		/// <summary>
		/// Samples as boxed short values; Write and the copy constructor cast every element back to
		/// short, so any other element type makes them throw.
		/// </summary>
		private ArrayList m_alstData;				//Data from file.
        /// <summary>
        /// Each flag pairs with the value field of the same name above: the value's property setter
        /// sets it to true, and Header writes the matching key only while it is true.
        /// </summary>
        private bool m_bSignal;
        private bool m_bRecordLength;
        private bool m_bDataType;
        private bool m_bTimeStamp;
        private bool m_bProcessed;
        private bool m_bBlockUnits;
        private bool m_bBlockOrigin;
        private bool m_bBlockOrigin1;
        private bool m_bBlockOffset;
        private bool m_bBlockSize;
        private bool m_bTimeFile;
        private bool m_bIndexFile2;
        private bool m_bAngleFile;
        private bool m_bVolumeFile;
        /// <summary>
        /// Set by Dispose(bool) so that a second call, from Dispose or the finalizer, does nothing.
        /// </summary>
        private bool m_bDisposed;

		#endregion

		#region Class Constructors

		#region Lifetime Operations

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CACAPDataFile()
		{
			try
			{
				// The setter-then-flag order matters here: each value setter marks its Valid flag
				// true, so the flag is cleared right after it; reversing a pair would leave an
				// empty field flagged, and Header would write it as KEY= with no value.
				Signal			= "";		Processed       = "";
				ValidSignal		= false;	ValidProcessed  = false;
				
				RecordLength	= 0;		BlockUnits		= "";
				ValidRecordLength	= false;	ValidBlockUnits		= false;
				
				DataType		= "";		BlockOrigin		= 0;
				ValidDataType	= false;	ValidBlockOrigin	= false;
				
				// The unit objects have no Valid flag on this class; Header checks their own
				// ValidName, ValidScale and ValidOffset members instead.
				VertUnits       = new CCASDataFileUnitInfo();   BlockOrigin1    = 0;
				HorzUnits       = new CCASDataFileUnitInfo();   ValidBlockOrigin1  = false;

				TimeStamp		= "";		BlockOffset		= 0;
				ValidTimeStamp	= false;	ValidBlockOffset	= false;			

				BlockSize	= 0;
				ValidBlockSize  = false;

				TimeFile    = "";
				ValidTimeFile   = false;

				IndexFile2      = "";
				ValidIndexFile2 = false;

				AngleFile       = "";
				ValidAngleFile  = false;

				VolumeFile      = "";
				ValidVolumeFile = false;

				// Starts empty; Read appends samples to this list without clearing it first.
				Data            = new ArrayList();
			}
			catch(System.Exception except)
			{
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
			}
		}

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public CACAPDataFile(CACAPDataFile file)
        {
            try
            {
                // Same setter-then-flag order as the default constructor: copying a value sets its
                // flag true, and the flag copied next restores the source's state, so a field
                // unset in the source stays unset in the copy.
                Signal          = file.Signal;              Processed       = file.Processed;
                ValidSignal     = file.ValidSignal;         ValidProcessed  = file.ValidProcessed;

                RecordLength    = file.RecordLength;        BlockUnits      = file.BlockUnits;
                ValidRecordLength   = file.ValidRecordLength;   ValidBlockUnits= file.ValidBlockUnits;

                DataType        = file.DataType;            BlockOrigin     = file.BlockOrigin;
                ValidDataType   = file.ValidDataType;       ValidBlockOrigin= file.ValidBlockOrigin;

                // New unit instances are built from the source's through the CCASDataFileUnitInfo
                // copy constructor, so the two files do not share unit objects.
                VertUnits       = new CCASDataFileUnitInfo(file.VertUnits);
                HorzUnits       = new CCASDataFileUnitInfo(file.HorzUnits);

                TimeStamp       = file.TimeStamp;           BlockOrigin1        = file.BlockOrigin1;
                ValidTimeStamp  = file.ValidTimeStamp;      ValidBlockOrigin1   = file.ValidBlockOrigin1;
                BlockOffset     = file.BlockOffset;
                ValidBlockOffset    = file.ValidBlockOffset;

                BlockSize       = file.BlockSize;
                ValidBlockSize  = file.ValidBlockSize;

                TimeFile        = file.TimeFile;
                ValidTimeFile   = file.ValidTimeFile;

                IndexFile2      = file.IndexFile2;
                ValidIndexFile2 = file.ValidIndexFile2;

                AngleFile       = file.AngleFile;
                ValidAngleFile  = file.ValidAngleFile;

                VolumeFile      = file.VolumeFile;
                ValidVolumeFile = file.ValidVolumeFile;

                Data            = new ArrayList();

                // Samples are copied one by one into a fresh list, so adding to or removing from
                // either file's Data leaves the other's list unchanged; an element that is not a
                // boxed short throws here and stops the copy part way.
                for(int i = 0; i < file.Data.Count; ++i)
                {
                    Data.Add((short)file.Data[i]);
                }
            }
            catch(System.Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

		/// <summary>
		/// Default destructor.
		/// </summary>
		~CACAPDataFile()
		{
			try
			{
				// Runs only when Dispose was not called, since Dispose suppresses finalization;
				// Dispose(bool) does the same work on both paths.
				Dispose(false);
			}
			catch(System.Exception except)
			{
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
			}
		}

        /// <summary>
        /// Overloaded Clone function to iterate all datapoints.
        /// </summary>
        public object Clone()
        {
            try
            {
                // Goes through the copy constructor, so the clone gets its own Data list and its
                // own unit objects.
                return (new CACAPDataFile(this));
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            // Reached only when an exception was caught above.
            return null;
        }


		public void Dispose()
		{
			try
			{
				Dispose(true);
				// Resources are already released, so the finalizer need not run for this object.
				GC.SuppressFinalize(this);
			}
			catch(System.Exception except)
			{
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
			}
		}

		protected virtual void Dispose(bool bDisposing)
		{
			try
			{
				// The bDisposing argument is not consulted; both paths clear the list and drop the
				// unit objects exactly once, guarded by this flag.
				if(!m_bDisposed)
				{
					Data.Clear();
					Data.Capacity	= 0;
					// After this, Data, VertUnits and HorzUnits are null, so reading Header, or
					// calling Write, Read, ExportToCSV, or ParseLine with a unit key, on this
					// object ends in a NullReferenceException.
					Data			= null;
					VertUnits		= null;
					HorzUnits		= null;
					m_bDisposed		= true;
				}
			}
			catch(System.Exception except)
			{
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
			}
		}

		#endregion

		#endregion

		#region Properties

		#region Signal label

        /// <summary>
        /// Signal label.
        /// </summary>
        public string Signal
        {
            get { return m_strSignal; }
            // Any assignment, even an empty string, marks the field valid and puts SIGNAL= into
            // Header; set ValidSignal to false afterwards to keep it out. Every other header value
            // except the units follows the same rule.
            set { m_strSignal = value; ValidSignal = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidSignal
        {
            get { return m_bSignal; }
            set { m_bSignal = value; }
        }

		#endregion

		#region Record length

        /// <summary>
        /// Length of record for each trace.
        /// </summary>
        public uint RecordLength
        {
            get { return m_uiRecordLength; }
            set { m_uiRecordLength = value; ValidRecordLength = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidRecordLength
        {
            get { return m_bRecordLength; }
            set { m_bRecordLength = value; }
        }

		#endregion

		#region Data type

        /// <summary>
        /// Data type. Typically BYTE (unsigned 8 bit char), SHORT (signed 16
        /// bit integer) and LONG (unsigned 32 bit integer).
        /// </summary>
        public string DataType
        {
            get { return m_strDataType; }
            set { m_strDataType = value; ValidDataType = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidDataType
        {
            get { return m_bDataType; }
            set { m_bDataType = value; }
        }

		#endregion

		#region Units

        /// <summary>
        /// Vertical scale.
        /// </summary>
        public CCASDataFileUnitInfo VertUnits
        {
            get { return m_vertUnits; }
            // No Valid flag is set here; Header dereferences this object, so assigning null makes
            // Header throw.
            set { m_vertUnits = value; }
        }

        /// <summary>
        /// Horizontal scale.
        /// </summary>
        public CCASDataFileUnitInfo HorzUnits
        {
            get { return m_horzUnits; }
            set { m_horzUnits = value; }
        }

		#endregion

		#region Time stamp

        /// <summary>
        /// Time stamp for data file.
        /// </summary>
        public string TimeStamp
        {
            get { return m_strTimeStamp; }
            set { m_strTimeStamp = value; ValidTimeStamp = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidTimeStamp
        {
            get { return m_bTimeStamp; }
            set { m_bTimeStamp = value; }
        }

		#endregion

		#region Processed

        /// <summary>
        /// Processed. Forked traces are processed (PROCESSED=).
        /// Analog traces may or may not be processed. Values
        /// FALSE and TRUE are accepted.
        /// </summary>
        public string Processed
        {
            get { return m_strProcessed; }
            set { m_strProcessed = value; ValidProcessed = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidProcessed
        {
            get { return m_bProcessed; }
            set { m_bProcessed = value; }
        }

		#endregion

		#region Block units

        /// <summary>
        /// Units for time index.
        /// </summary>
        public string BlockUnits
        {
            get { return m_strBlockUnits; }
            set { m_strBlockUnits = value; ValidBlockUnits = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidBlockUnits
        {
            get { return m_bBlockUnits; }
            set { m_bBlockUnits = value; }
        }

		#endregion

		#region Block origin
        /// <summary>
        /// Origin of time index (BLOCKORIGIN) or angle index (BLOCKORIGINd).
        /// </summary>
        public uint BlockOrigin
        {
            get { return m_uiBlockOrigin; }
            set { m_uiBlockOrigin = value; ValidBlockOrigin = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidBlockOrigin
        {
            get { return m_bBlockOrigin; }
            set { m_bBlockOrigin = value; }
        }


        /// <summary>
        /// Origin of time index (BLOCKORIGIN) or angle index (BLOCKORIGINd).
        /// </summary>
        public uint BlockOrigin1
        {
            get { return m_uiBlockOrigin1; }
            set { m_uiBlockOrigin1 = value; ValidBlockOrigin1 = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidBlockOrigin1
        {
            get { return m_bBlockOrigin1; }
            set { m_bBlockOrigin1 = value; }
        }

		#endregion

		#region Block Offset

        /// <summary>
        /// Offset of time index (BLOCKOFFSET) or angle index (BLOCKOFFSETd).
        /// </summary>
        public long BlockOffset
        {
            get { return m_lBlockOffset; }
            set { m_lBlockOffset = value; ValidBlockOffset = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidBlockOffset
        {
            get { return m_bBlockOffset; }
            set { m_bBlockOffset = value; }
        }

		#endregion

		#region Block size

        /// <summary>
        /// Block size. Size of a trace in units of BLOCKUNITS.
        /// </summary>
        public uint BlockSize
        {
            get { return m_uiBlockSize; }
            set { m_uiBlockSize = value; ValidBlockSize = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidBlockSize
        {
            get { return m_bBlockSize; }
            set { m_bBlockSize = value; }
        }

		#endregion

		#region Time file

        /// <summary>
        /// Indexing file which gives time coordinates of data (INDEXFILE1). May
        /// not be set if a third block file exists.
        /// </summary>
        public string TimeFile
        {
            get { return m_strTimeFile; }
            set { m_strTimeFile = value; ValidTimeFile = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidTimeFile
        {
            get { return m_bTimeFile; }
            set { m_bTimeFile = value; }
        }

		#endregion

		#region Indexing file 2

        /// <summary>
        /// Used only when "tabs" are stored for interpolated data (INDEXFILE2).
        /// </summary>
        public string IndexFile2
        {
            get { return m_strIndexFile2; }
            set { m_strIndexFile2 = value; ValidIndexFile2 = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidIndexFile2
        {
            get { return m_bIndexFile2; }
            set { m_bIndexFile2 = value; }
        }

		#endregion

        #region Angle file
        /// <summary>
        /// If present, the angle file overrides the time file (BLOCKFILEd).
        /// Must also specify BLOCKORIGINd and BLOCKOFFSETd.
        /// </summary>
        public string AngleFile
        {
            get { return m_strAngleFile; }
            set { m_strAngleFile = value; ValidAngleFile = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidAngleFile
        {
            get { return m_bAngleFile; }
            set { m_bAngleFile = value; }
        }
		#endregion

		#region Volume file

        /// <summary>
        /// If present, the vol file overrides the time file (BLOCKFILEd).
        /// Must also specify BLOCKORIGINd and BLOCKOFFSETd.
        /// </summary>
        public string VolumeFile
        {
            get { return m_strVolumeFile; }
            set { m_strVolumeFile = value; ValidVolumeFile = true; }
        }

        /// <summary>
        /// Valid indicator.
        /// </summary>
        public bool ValidVolumeFile
        {
            get { return m_bVolumeFile; }
            set { m_bVolumeFile = value; }
        }

		#endregion

        /// <summary>
        /// Returns the full header of the file with a new line at the end of each parameter.
        /// </summary>
        public string Header
        {
            get
            {
                // Keys are appended in a fixed order, and every key written here has a matching
                // case in ParseLine, so Read restores the same fields from a header this property
                // produced. Lines end in a bare newline, which Write expands.
                string strHeader = "";

                if (ValidSignal)
                { strHeader += "SIGNAL=" + Signal + "\n"; }
                if (ValidTimeStamp)
                { strHeader += "TIMESTAMP=" + TimeStamp + "\n"; }

                // The unit name is written under VERTUNITS and HORZUNITS, while scale and offset
                // each get their own key, each governed by its own validity member on the unit
                // object.
                if (VertUnits.ValidName)
                { strHeader += "VERTUNITS=" + VertUnits.Name + "\n"; }
                if (HorzUnits.ValidName)
                { strHeader += "HORZUNITS=" + HorzUnits.Name + "\n"; }

                // Numbers are formatted with the current culture here and parsed with the current
                // culture in ParseLine, so a header written under a different decimal separator
                // can read back as a different value or fail to parse.
                if (VertUnits.ValidScale)
                { strHeader += "VERTSCALE=" + VertUnits.Scale.ToString() + "\n"; }
                if (VertUnits.ValidOffset)
                { strHeader += "VERTOFFSET=" + VertUnits.Offset.ToString() + "\n"; }

                if (HorzUnits.ValidScale)
                { strHeader += "HORZSCALE=" + HorzUnits.Scale.ToString() + "\n"; }
                if (HorzUnits.ValidOffset)
                { strHeader += "HORZOFFSET=" + HorzUnits.Offset.ToString() + "\n"; }

                // RECLEN is the sample count Read will load, and it is not derived from
                // Data.Count; keep RecordLength equal to Data.Count before Write, or a later Read
                // loads too few samples or hits end of file.
                if (ValidRecordLength)
                { strHeader += "RECLEN=" + RecordLength.ToString() + "\n"; }
                if (ValidDataType)
                { strHeader += "DATATYPE=" + DataType + "\n"; }

                if (ValidBlockSize)
                { strHeader += "BLOCKSIZE=" + BlockSize.ToString() + "\n"; }
                if (ValidBlockOrigin)
                { strHeader += "BLOCKORIGIN=" + BlockOrigin.ToString() + "\n"; }
                if (ValidBlockOrigin1)
                { strHeader += "BLOCKORIGIN1=" + BlockOrigin1.ToString() + "\n"; }
                if (ValidBlockOffset)
                { strHeader += "BLOCKOFFSET=" + BlockOffset.ToString() + "\n"; }
                if (ValidBlockUnits)
                { strHeader += "BLOCKUNITS=" + BlockUnits + "\n"; }

                // INDEXFILE1 and BLOCKFILE3 get a leading backslash only when the value has none,
                // so a value read back with its backslash is written unchanged.
                if (ValidTimeFile)
                { strHeader += "INDEXFILE1=" + (TimeFile.StartsWith("\\") ? "" : "\\") + TimeFile + "\n"; }
                if (ValidIndexFile2)
                { strHeader += "INDEXFILE2=" + IndexFile2 + "\n"; }
                if (ValidProcessed)
                { strHeader += "PROCESSED=" + Processed + "\n"; }
                if (ValidAngleFile)
                { strHeader += "BLOCKFILE2=" + AngleFile + "\n"; }
                if (ValidVolumeFile)
                { strHeader += "BLOCKFILE3=" + (VolumeFile.StartsWith("\\") ? "" : "\\") + VolumeFile + "\n"; }
          
                return (strHeader);
            }
        }

		/// <summary>
		/// Datapoints associated with the file.
		/// </summary>
		public ArrayList Data
		{
			get { return m_alstData; }
			set { m_alstData = value; }
		}

		#endregion

		#region Methods

        /// <summary>
        /// Writes data to a .NCA file
        /// </summary>
        /// <param name="strFileName">File name</param>
        public void Write(string strFileName)
        {
            try
            {
                // FileMode.Create replaces any existing file of that name. The StreamWriter and
                // the later BinaryWriter share this one stream, so the text and binary parts land
                // in order only because the text writer is flushed before any sample is written.
                FileStream stream = new FileStream(strFileName, FileMode.Create);
                StreamWriter writer = new StreamWriter(stream);

                string header = this.Header;

                // Each '\n' becomes WriteLine, the platform line break (\r\n on Windows), which
                // ReadLine later splits into a line plus an empty one that ParseLine ignores.
                // Flushing after every character keeps BaseStream.Position equal to the bytes
                // written, which the padding loop relies on.
                for (int i = 0; i < header.Length; ++i)
                {
                    if (header[i] == '\n')
                    { writer.WriteLine(); }
                    else
                    { writer.Write(header[i]); }
                    writer.Flush();
                }

                // Pads with spaces up to byte 1023 so the marker lands at offset 1023 and samples
                // start at 1024; for example, a 300-byte header gets 723 spaces. A header already
                // at or past 1023 bytes gets no padding, and the marker follows it directly.
                while (writer.BaseStream.Position < 1023)
                {
                    writer.Write(" ");
                    writer.Flush();
                }

                // Character 26 ends the text part; Read scans for it to find where the samples
                // begin.
                writer.Write((char)26);
                writer.Flush();

                // Each sample is written as 2 little-endian bytes directly after the marker.
                BinaryWriter bwriter = new BinaryWriter(stream);
                for (int i = 0; i < this.Data.Count; ++i)
                {
                    bwriter.Write((short)this.Data[i]);
                }

                // Closing the StreamWriter closes the shared FileStream, which flushes the sample
                // bytes the BinaryWriter wrote into it.
                writer.Close();
                bwriter.Close();
                stream.Close();
            }
            catch (Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads data from a .NCA file 
        /// </summary>
        /// <param name="strFileName">File name</param>
        /// <returns>True if the read occurs, False otherwise</returns>
        public bool Read(string strFileName)
        {
            // A missing file returns false without a message; an exception during reading shows a
            // message and also returns false.
            bool isValid = true;
            try
            {
                FileInfo info = new FileInfo(strFileName);
                if (!info.Exists)
                {
                    return false;
                }
                FileStream stream = info.OpenRead();

                // Header parsing stops at byte 1024 or end of file, whichever comes first. The
                // padding spaces and the marker come back as a line without '=', which ParseLine
                // skips.
                while (stream.Position < 1024 && stream.Position < stream.Length)
                {
                    string strLine = this.ReadLine(stream);
                    this.ParseLine(strLine);
                }
                // The header pass read raw bytes; rewinding lets the BinaryReader find the marker
                // from the start instead of assuming it sits at offset 1023.
                stream.Position = 0;

                BinaryReader reader = new BinaryReader(stream);
                // The loop body is empty: ReadChar consumes characters until it returns the
                // marker, leaving the stream at the first sample byte. A file without the marker
                // reaches end of stream, which throws, so Read returns false.
                do
                {
                } while (reader.ReadChar() != (char)26);

                // Exactly RecordLength samples are read, whatever the file length, and appended to
                // any already in Data; for example, RECLEN=512 reads bytes 1024 through 2047 of a
                // padded file. A shorter file throws at end of stream, leaving the samples read so
                // far in Data, and a header without RECLEN leaves RecordLength at 0 on a new
                // object, so no samples are read.
                for (int i = 0; i < this.RecordLength; ++i)
                {
                    this.Data.Add(reader.ReadInt16());
                }

                reader.Close();
                stream.Close();
            }
            catch (Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Reads a line of text from a stream reader.
        /// </summary>
        /// <param name="reader">File stream</param>
        /// <returns>New Line if no end of line characters present</returns>
        public string ReadLine(FileStream reader)
        {
            // Reads one byte at a time and maps each byte straight to a char, so it suits only
            // single-byte text. It stops at '\r', '\n', byte 1024 or end of file; the break
            // character is consumed but not returned, so \r\n yields the line and then an empty
            // one.
            string strLine = "";
            try
            {
                while (reader.Position < 1024 && reader.Position < reader.Length)
                {
                    char c = (char)reader.ReadByte();
                    if (c == '\n' || c == '\r')
                    { break; }
                    strLine += c;
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            return strLine;
        }

        /// <summary>
        /// Parses a line of text and add that to the file properties.
        /// </summary>
        /// <param name="strLine">Line read from file.</param>
        public void ParseLine(string strLine)
        {
            try
            {
                // Splits at the first '=': the name before it is matched case-insensitively, and
                // everything after it, including later '=' signs and spaces, becomes the value
                // unchanged. A name with surrounding spaces matches no case.
                int eIndex = strLine.IndexOf("=");

                // Lines with no '=', such as blank lines and the padding line, are ignored.
                if (eIndex < 0)
                {
                    return;
                }

                string strVarName = strLine.Substring(0, strLine.IndexOf("="));
                string strVarValue = strLine.Substring(strLine.IndexOf("=") + 1);

                // Each case goes through a property setter, so a recognised key also sets its
                // Valid flag; a key seen twice keeps the last value.
                switch (strVarName.ToUpper())
                {
                    case "BLOCKFILE2":
                        this.AngleFile = strVarValue;
                        break;

                    case "BLOCKFILE3":
                        this.VolumeFile = strVarValue;
                        break;

                    case "BLOCKOFFSET":
                        // A malformed, out-of-range, or (for uint) negative value throws before
                        // the setter runs, so the field and its flag stay as they were, a message
                        // is shown, and Read goes on with the next line.
                        this.BlockOffset = long.Parse(strVarValue);
                        break;

                    case "BLOCKORIGIN":
                        this.BlockOrigin = uint.Parse(strVarValue);
                        break;

                    case "BLOCKORIGIN1":
                        this.BlockOrigin1 = uint.Parse(strVarValue);
                        break;

                    case "BLOCKSIZE":
                        this.BlockSize = uint.Parse(strVarValue);
                        break;

                    case "BLOCKUNITS":
                        this.BlockUnits = strVarValue;
                        break;

                    case "DATATYPE":
                        this.DataType = strVarValue;
                        break;

                    case "HORZOFFSET":
                        // Unit values are written into the existing HorzUnits and VertUnits
                        // objects, which must not be null.
                        this.HorzUnits.Offset = double.Parse(strVarValue);
                        break;

                    case "HORZSCALE":
                        this.HorzUnits.Scale = double.Parse(strVarValue);
                        break;

                    case "HORZUNITS":
                        this.HorzUnits.Name = strVarValue;
                        break;

                    case "INDEXFILE1":
                        this.TimeFile = strVarValue;
                        break;

                    case "INDEXFILE2":
                        this.IndexFile2 = strVarValue;
                        break;

                    case "PROCESSED":
                        this.Processed = strVarValue;
                        break;

                    case "RECLEN":
                        this.RecordLength = uint.Parse(strVarValue);
                        break;

                    case "SIGNAL":
                        this.Signal = strVarValue;
                        break;

                    case "TIMESTAMP":
                        this.TimeStamp = strVarValue;
                        break;

                    case "VERTOFFSET":
                        this.VertUnits.Offset = double.Parse(strVarValue);
                        break;

                    case "VERTSCALE":
                        this.VertUnits.Scale = double.Parse(strVarValue);
                        break;

                    case "VERTUNITS":
                        this.VertUnits.Name = strVarValue;
                        break;

                    default:
                        //Invalid entry
                        break;
                }
            }
            catch (System.Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Export data to a csv file
        /// </summary>
        /// <param name="strFileName">File name</param>
        /// <param name="index">index [deg]/[s] axis values</param>
        public void ExportToCSV(string strFileName, ArrayList index)
        {
            try
            {
                // ".csv" is always appended, so passing "trace.csv" creates "trace.csv.csv"; an
                // existing file of that name is overwritten. The first row shows the argument
                // without the added extension.
                FileStream stream = new FileStream(strFileName + ".csv", FileMode.Create);
                StreamWriter writer = new StreamWriter(stream);

                writer.Write("File Name:," + strFileName + "\n" );
                writer.Write("Signal:," + this.Signal + "\n");
                writer.Write("Test Label:\n");
                writer.Write("Time Stamp:," + this.TimeStamp + "\n");
                writer.Write("\n");
                // The index column appears only when an angle file is recorded; otherwise index is
                // never read and may be null.
                if (this.ValidAngleFile)
                {
                    writer.Write("deg,");
                }
                writer.Write(this.VertUnits.Name + "\n");

                for(int i = 0; i < this.Data.Count; ++i)
                {
                    if (this.ValidAngleFile)
                    {
                        // The index wraps with i % index.Count, so it repeats across traces: with
                        // 360 index values and 720 samples, sample 400 gets index[40]. An empty
                        // index makes the modulo divide by zero, which is caught and ends the
                        // export.
                        writer.Write(index[i % index.Count].ToString());
                        writer.Write(",");
                    }

                    // Samples are written as stored, without the VertUnits scale or offset
                    // applied, one per line ending in a bare '\n'.
                    writer.Write(Data[i].ToString() + "\n");
                }

                writer.Close();
                stream.Close();
            }
            catch (Exception except)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + except.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

		#endregion
	}
}
