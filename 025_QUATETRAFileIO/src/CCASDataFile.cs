/*
 * Reads, writes and exports a data file that starts with a text header of KEY=value lines, padded
 * with spaces and a 0x1A byte to 1024 bytes, followed by 4-byte floats stored as
 * RecordLength/BlockSize blocks of BlockSize samples. Each header value has a Valid flag that its
 * setter raises; Header writes only flagged values, and ParseLine sets them again when a file is
 * loaded. ReadEx parses the header and fills DataBin, Read then flattens DataBin into Data, and
 * Write saves Header followed by DataBin. A conversion constructor turns another file object's raw
 * samples into scaled floats. Most failures are caught and shown in a message box, leaving the
 * result false, null or partly filled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace QUATETRA.FileIO
{
	/// <summary>
	/// Keeps the samples in two forms: DataBin, which ReadEx fills and Write and ExportToCSV use,
	/// and Data, a flat list that only Read and the copy constructor fill.
	/// </summary>
	public class CCASDataFile : ICloneable, IDisposable
	{
		private string					m_strSignal;
		private uint					m_uiRecordLength;
		private string					m_strDataType;
		private CCASDataFileUnitInfo	m_vertUnits;
		private CCASDataFileUnitInfo	m_horzUnits;
		private string					m_strTestComment;
		private string					m_strTimeStamp;
		private string					m_strProcessed;
		private string					m_strBlockUnits;
		private uint					m_uiBlockOrigin;
		private long					m_lBlockOffset;
		private uint					m_uiBlockSize;

		private CCASDataFileUnitInfo	m_userUnits;
		private string					m_strTimeFile;
		private string					m_strIndexFile2;
		private string					m_strAngleFile;
		private float					m_fCyl1Offset2;
		private string					m_strVolumeFile;
		private uint					m_uiIndexOffset;

		/// <summary>
		/// One row per block; ReadEx makes each row BlockSize long, but Write and ExportToCSV take
		/// each row's length from the array itself.
		/// </summary>
		public float[][] DataBin;

		/// <summary>
		/// Holds DataBin's samples flattened row by row as boxed floats, but only after Read; later
		/// edits to one are not seen in the other.
		/// </summary>
		private ArrayList	m_alstData;

		/// <summary>
		/// Each bool below, apart from m_bDisposed, records whether its matching value was
		/// assigned; Header writes a key only while its flag is true.
		/// </summary>
		private string					m_strCycleFile;
		private bool					m_bSignal;
		private bool					m_bRecordLength;
		private bool					m_bDataType;
		private bool					m_bTestComment;
		private bool					m_bTimeStamp;
		private bool					m_bProcessed;
		private bool					m_bBlockUnits;
		private bool					m_bBlockOrigin;
		private bool					m_bBlockOffset;
		private bool					m_bBlockSize;
		private bool					m_bTimeFile;
		private bool					m_bIndexFile2;
		private bool					m_bAngleFile;
		private bool					m_bCyl1Offset2;
		private bool					m_bVolumeFile;
		private bool					m_bValidIndexOffset;
		private bool					m_bCycleFile;
		/// <summary>
		/// Set once Dispose(bool) has run, so a second Dispose or the finalizer does nothing
		/// further.
		/// </summary>
		private bool					m_bDisposed;

		/// <summary>
		/// Every value is assigned before its flag is cleared, because each setter turns its flag
		/// on; swapping a pair would leave that field marked valid and written by Header.
		/// </summary>
		public CCASDataFile()
		{
			try
			{
				Signal				= "";
				ValidSignal			= false;
				RecordLength		= 0;
				ValidRecordLength	= false;
				DataType			= "";
				ValidDataType		= false;
				VertUnits			= new CCASDataFileUnitInfo();
				HorzUnits			= new CCASDataFileUnitInfo();
				TestComment			= "";
				ValidTestComment	= false;
				TimeStamp			= "";
				ValidTimeStamp		= false;
				Processed			= "";
				ValidProcessed		= false;
				BlockUnits			= "";
				ValidBlockUnits		= false;
				BlockOrigin			= 0;
				ValidBlockOrigin	= false;
				BlockOffset			= 0;
				ValidBlockOffset	= false;
				BlockSize			= 0;
				ValidBlockSize		= false;
		
				UserUnits			= new CCASDataFileUnitInfo();
				TimeFile			= "";
				ValidTimeFile		= false;
				IndexFile2			= "";
				ValidIndexFile2		= false;
				AngleFile			= "";
				ValidAngleFile		= false;
				Cyl1Offset2			= 0.0f;
				ValidCyl1Offset2	= false;
				VolumeFile			= "";
				ValidVolumeFile		= false;
				IndexOffset			= 0;
				ValidIndexOffset	= false;

				// Zero blocks and an empty list let Write and ExportToCSV run on a fresh object
				// without meeting null.
				DataBin				= new float[0][];
				Data				= new ArrayList();

				CycleFile			= "";
				ValidCycleFile		= false;

				m_bDisposed			= false;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies values and flags field by field; unit infos and DataBin rows are new objects, so
		/// editing the copy leaves the source alone, while the Data list holds the source's same
		/// element objects.
		/// </summary>
		public CCASDataFile(CCASDataFile file)
		{
			try
			{
				Signal				= file.Signal;
				ValidSignal			= file.ValidSignal;
				RecordLength		= file.RecordLength;
				ValidRecordLength	= file.ValidRecordLength;
				DataType			= file.DataType;
				ValidDataType		= file.ValidDataType;
				VertUnits			= new CCASDataFileUnitInfo(file.VertUnits);
				HorzUnits			= new CCASDataFileUnitInfo(file.HorzUnits);
				TestComment			= file.TestComment;
				ValidTestComment	= file.ValidTestComment;
				TimeStamp			= file.TimeStamp;
				ValidTimeStamp		= file.ValidTimeStamp;
				Processed			= file.Processed;
				ValidProcessed		= file.ValidProcessed;
				BlockUnits			= file.BlockUnits;
				ValidBlockUnits		= file.ValidBlockUnits;
				BlockOrigin			= file.BlockOrigin;
				ValidBlockOrigin	= file.ValidBlockOrigin;
				BlockOffset			= file.BlockOffset;
				ValidBlockOffset	= file.ValidBlockOffset;
				BlockSize			= file.BlockSize;
				ValidBlockSize		= file.ValidBlockSize;
		
				UserUnits			= new CCASDataFileUnitInfo(file.UserUnits);
				TimeFile			= file.TimeFile;
				ValidTimeFile		= file.ValidTimeFile;
				IndexFile2			= file.IndexFile2;
				ValidIndexFile2		= file.ValidIndexFile2;
				AngleFile			= file.AngleFile;
				ValidAngleFile		= file.ValidAngleFile;
				Cyl1Offset2			= file.Cyl1Offset2;
				ValidCyl1Offset2	= file.ValidCyl1Offset2;
				VolumeFile			= file.VolumeFile;
				ValidVolumeFile		= file.ValidVolumeFile;
				IndexOffset			= file.IndexOffset;
				ValidIndexOffset	= file.ValidIndexOffset;

				CycleFile			= file.CycleFile;
				ValidCycleFile		= file.ValidCycleFile;

				// A source whose Data is null leaves this copy's Data null as well.
				if (file.Data != null)
				{
					Data = new ArrayList();
					for (int i=0; i < file.Data.Count; i++)
					{
						Data.Add(file.Data[i]);
					}
				}

				// If the source's DataBin is null, as after Dispose, this throws into the message
				// box and the fields copied so far remain.
				DataBin = new float[file.DataBin.Length][];
				for (int i=0; i < DataBin.Length; i++)
				{
					DataBin[i] = new float[file.DataBin[i].Length];
					file.DataBin[i].CopyTo(DataBin[i], 0);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds a float file from a CACAPDataFile by applying that file's vertical scale and
		/// offset to each raw sample, so VertUnits here starts with no flags set. Fields not
		/// assigned here, such as TestComment, Cyl1Offset2, IndexOffset, CycleFile and Data, keep
		/// language defaults with false flags, and Data stays null.
		/// </summary>
		public CCASDataFile(CACAPDataFile acapFile)
		{
			try
			{
				Signal				= acapFile.Signal;
				ValidSignal			= acapFile.ValidSignal;
				RecordLength		= acapFile.RecordLength;
				ValidRecordLength	= acapFile.ValidRecordLength;
				// DataType here and Processed below go through their setters, so Header always
				// writes DATATYPE=FLOAT and PROCESSED=CONVERTED for a converted file.
				DataType			= "FLOAT";
				VertUnits			= new CCASDataFileUnitInfo();
				HorzUnits			= new CCASDataFileUnitInfo(acapFile.HorzUnits);
				TimeStamp			= acapFile.TimeStamp;
				ValidTimeStamp		= acapFile.ValidTimeStamp;
				Processed			= "CONVERTED";
				BlockUnits			= acapFile.BlockUnits;
				ValidBlockUnits		= acapFile.ValidBlockUnits;
				BlockOrigin			= acapFile.BlockOrigin;
				ValidBlockOrigin	= acapFile.ValidBlockOrigin;
				BlockOffset			= acapFile.BlockOffset;
				ValidBlockOffset	= acapFile.ValidBlockOffset;
				BlockSize			= acapFile.BlockSize;
				ValidBlockSize		= acapFile.ValidBlockSize;
		
				UserUnits			= new CCASDataFileUnitInfo();
				TimeFile			= acapFile.TimeFile;
				ValidTimeFile		= acapFile.ValidTimeFile;
				IndexFile2			= acapFile.IndexFile2;
				ValidIndexFile2		= acapFile.ValidIndexFile2;
				AngleFile			= acapFile.AngleFile;
				ValidAngleFile		= acapFile.ValidAngleFile;
				VolumeFile			= acapFile.VolumeFile;
				ValidVolumeFile		= acapFile.ValidVolumeFile;

				// Integer division drops a partial last block: RecordLength 1000 and BlockSize 300
				// give 3 blocks, and the last 100 samples are not copied; a BlockSize of 0 throws
				// into the message box.
				DataBin = new float[(int)(acapFile.RecordLength/acapFile.BlockSize)][];

				for (int i=0; i < DataBin.Length; i++)
				{
					DataBin[i] = new float[acapFile.BlockSize];
					for (int j=0; j < DataBin[i].Length; j++)
					{
						// Sample j of block i comes from flat index i*BlockSize + j, is cast to
						// short, then scaled: a raw 100 with Scale 0.5 and Offset 2 becomes 52.0f.
						DataBin[i][j] = (float)((short)acapFile.Data[i*(int)acapFile.BlockSize + j]
							* acapFile.VertUnits.Scale + acapFile.VertUnits.Offset);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// Runs only when Dispose was not called, since Dispose suppresses finalization.
		/// </summary>
		~CCASDataFile()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Because the copy constructor catches its own exceptions, a failed copy comes back as a
		/// partly filled object; the null return is reached only if something outside that
		/// constructor throws.
		/// </summary>
		public object Clone()
		{
			try
			{
				CCASDataFile file = new CCASDataFile(this);
				return file;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return (object)null;
		}

		/// <summary>
		/// Drops references through Dispose(true), then stops the finalizer from repeating that
		/// work.
		/// </summary>
		public void Dispose()
		{
			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only drops references; both Dispose and the finalizer take the same branch, and
		/// afterwards the unit infos, Data and DataBin are null, so code that uses them, such as
		/// Header or Write, meets null references.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			try
			{
				if (!m_bDisposed)
				{

					VertUnits = null;
					HorzUnits = null;
		
					UserUnits = null;

					// Data is null if Dispose already cleared it, or if a copy constructor's
					// source had none, so it is cleared only when present.
					if (Data != null)
					{
						Data.Clear();
						Data.Capacity = 0;
					}
					Data = null;
					DataBin = null;

					m_bDisposed = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Written to the header as INDEXFILE4 and read back from that key.
		/// </summary>
		public string CycleFile
		{
			get
			{
				return m_strCycleFile;
			}
			set
			{
				m_strCycleFile = value;
				ValidCycleFile = true;
			}
		}
		public bool ValidCycleFile
		{
			get
			{
				return m_bCycleFile;
			}
			set
			{
				m_bCycleFile = value;
			}
		}
		/// <summary>
		/// As with every setter here that has a Valid pair, assigning any value, even an empty
		/// string or null, marks the field valid; only setting the flag itself clears it.
		/// </summary>
		public string Signal
		{
			get
			{
				return m_strSignal;
			}
			set
			{
				m_strSignal			= value;
				ValidSignal			= true;
			}
		}
		public bool ValidSignal
		{
			get
			{
				return m_bSignal;
			}
			set
			{
				m_bSignal = value;
			}
		}
		public uint RecordLength
		{
			get
			{
				return m_uiRecordLength;
			}
			set
			{
				m_uiRecordLength	= value;
				ValidRecordLength	= true;
			}
		}
		public bool ValidRecordLength
		{
			get
			{
				return m_bRecordLength;
			}
			set
			{
				m_bRecordLength = value;
			}
		}
		public string DataType
		{
			get
			{
				return m_strDataType;
			}
			set
			{
				m_strDataType	= value;
				ValidDataType	= true;
			}
		}
		public bool ValidDataType
		{
			get
			{
				return m_bDataType;
			}
			set
			{
				m_bDataType = value;
			}
		}
		/// <summary>
		/// Replacing the unit info sets no flag; validity lives in the unit info's own Name, Scale
		/// and Offset flags.
		/// </summary>
		public CCASDataFileUnitInfo VertUnits
		{
			get
			{
				return m_vertUnits;
			}
			set
			{
				m_vertUnits = value;
			}
		}
		public CCASDataFileUnitInfo HorzUnits
		{
			get
			{
				return m_horzUnits;
			}
			set
			{
				m_horzUnits = value;
			}
		}
		public string TestComment
		{
			get
			{
				return m_strTestComment;
			}
			set
			{
				m_strTestComment	= value;
				ValidTestComment	= true;
			}
		}
		public bool ValidTestComment
		{
			get
			{
				return m_bTestComment;
			}
			set
			{
				m_bTestComment = value;
			}
		}
		public string TimeStamp
		{
			get
			{
				return m_strTimeStamp;
			}
			set
			{
				m_strTimeStamp	= value;
				ValidTimeStamp	= true;
			}
		}
		public bool ValidTimeStamp
		{
			get
			{
				return m_bTimeStamp;
			}
			set
			{
				m_bTimeStamp = value;
			}
		}
		public string Processed
		{
			get
			{
				return m_strProcessed;
			}
			set
			{
				m_strProcessed	= value;
				ValidProcessed	= true;
			}
		}
		public bool ValidProcessed
		{
			get
			{
				return m_bProcessed;
			}
			set
			{
				m_bProcessed = value;
			}
		}
		public string BlockUnits
		{
			get
			{
				return m_strBlockUnits;
			}
			set
			{
				m_strBlockUnits		= value;
				ValidBlockUnits		= true;
			}
		}
		public bool ValidBlockUnits
		{
			get
			{
				return m_bBlockUnits;
			}
			set
			{
				m_bBlockUnits = value;
			}
		}
		public uint BlockOrigin
		{
			get
			{
				return m_uiBlockOrigin;
			}
			set
			{
				m_uiBlockOrigin		= value;
				ValidBlockOrigin	= true;
			}
		}
		public bool ValidBlockOrigin
		{
			get
			{
				return m_bBlockOrigin;
			}
			set
			{
				m_bBlockOrigin = value;
			}
		}
		public long BlockOffset
		{
			get
			{
				return m_lBlockOffset;
			}
			set
			{
				m_lBlockOffset		= value;
				ValidBlockOffset	= true;
			}
		}
		public bool ValidBlockOffset
		{
			get
			{
				return m_bBlockOffset;
			}
			set
			{
				m_bBlockOffset = value;
			}
		}
		public uint BlockSize
		{
			get
			{
				return m_uiBlockSize;
			}
			set
			{
				m_uiBlockSize		= value;
				ValidBlockSize		= true;
			}
		}
		public bool ValidBlockSize
		{
			get
			{
				return m_bBlockSize;
			}
			set
			{
				m_bBlockSize = value;
			}
		}
		public CCASDataFileUnitInfo UserUnits
		{
			get
			{
				return m_userUnits;
			}
			set
			{
				m_userUnits = value;
			}
		}
		/// <summary>
		/// Stored under the INDEXFILE1 key.
		/// </summary>
		public string TimeFile
		{
			get
			{
				return m_strTimeFile;
			}
			set
			{
				m_strTimeFile	= value;
				ValidTimeFile	= true;
			}
		}
		public bool ValidTimeFile
		{
			get
			{
				return m_bTimeFile;
			}
			set
			{
				m_bTimeFile = value;
			}
		}
		public string IndexFile2
		{
			get
			{
				return m_strIndexFile2;
			}
			set
			{
				m_strIndexFile2		= value;
				ValidIndexFile2		= true;
			}
		}
		public bool ValidIndexFile2
		{
			get
			{
				return m_bIndexFile2;
			}
			set
			{
				m_bIndexFile2 = value;
			}
		}
		/// <summary>
		/// Stored under BLOCKFILE2; ExportToCSV adds its angle column only while ValidAngleFile is
		/// true.
		/// </summary>
		public string AngleFile
		{
			get
			{
				return m_strAngleFile;
			}
			set
			{
				m_strAngleFile	= value;
				ValidAngleFile	= true;
			}
		}
		public bool ValidAngleFile
		{
			get
			{
				return m_bAngleFile;
			}
			set
			{
				m_bAngleFile = value;
			}
		}
		public float Cyl1Offset2
		{
			get
			{
				return m_fCyl1Offset2;
			}
			set
			{
				m_fCyl1Offset2		= value;
				ValidCyl1Offset2	= true;
			}
		}
		public bool ValidCyl1Offset2
		{
			get
			{
				return m_bCyl1Offset2;
			}
			set
			{
				m_bCyl1Offset2 = value;
			}
		}
		/// <summary>
		/// Stored under BLOCKFILE3.
		/// </summary>
		public string VolumeFile
		{
			get
			{
				return m_strVolumeFile;
			}
			set
			{
				m_strVolumeFile		= value;
				ValidVolumeFile		= true;
			}
		}
		public bool ValidVolumeFile
		{
			get
			{
				return m_bVolumeFile;
			}
			set
			{
				m_bVolumeFile = value;
			}
		}
		/// <summary>
		/// Header writes this as INDEXOFFSET, but ParseLine has no case for that key, so loading a
		/// file leaves this value and its flag as they were.
		/// </summary>
		public uint IndexOffset
		{
			get
			{
				return m_uiIndexOffset;
			}
			set
			{
				m_uiIndexOffset		= value;
				ValidIndexOffset	= true;
			}
		}
		public bool ValidIndexOffset
		{
			get
			{
				return m_bValidIndexOffset;
			}
			set
			{
				m_bValidIndexOffset = value;
			}
		}
		/// <summary>
		/// Builds the text that Write stores and ParseLine reads, one \n-ended line per flagged
		/// field in a fixed order. The three vertical unit lines are always present, falling back
		/// to an empty name, scale 1 and offset 0, while horizontal and user unit lines appear only
		/// for flagged parts. If an access throws, as with a null unit info after Dispose, the
		/// lines built so far are returned after the message box.
		/// </summary>
		public string Header
		{
			get
			{
				System.Text.StringBuilder strHeader = new System.Text.StringBuilder();

				try
				{
					if (ValidSignal)
					{
						strHeader.Append("SIGNAL=" + Signal + "\n");
					}
					if (ValidRecordLength)
					{
						strHeader.Append("RECLEN=" + RecordLength.ToString() + "\n");
					}
					if (ValidDataType)
					{
						strHeader.Append("DATATYPE=" + DataType + "\n");
					}
					if (VertUnits.ValidName)
					{
						strHeader.Append("VERTUNITS=" + VertUnits.Name + "\n");
					}
					else
					{
						strHeader.Append("VERTUNITS=" + "\n");
					}
					if (VertUnits.ValidScale)
					{
						// Numbers are formatted with the current culture, which matches
						// ParseLine's parsing on the same machine.
						strHeader.Append(string.Format("VERTSCALE={0}\n", VertUnits.Scale));
					}
					else
					{
						strHeader.Append(string.Format("VERTSCALE={0}\n", 1));
					}
					if (VertUnits.ValidOffset)
					{
						strHeader.Append(string.Format("VERTOFFSET={0}\n", VertUnits.Offset));
					}
					else
					{
						strHeader.Append(string.Format("VERTOFFSET={0}\n", 0));
					}

					if (HorzUnits.ValidName)
					{
						strHeader.Append("HORZUNITS=" + HorzUnits.Name + "\n");
					}
					if (HorzUnits.ValidScale)
					{
						strHeader.Append(string.Format("HORZSCALE={0}\n", HorzUnits.Scale));
					}
					if (HorzUnits.ValidOffset)
					{
						strHeader.Append(string.Format("HORZOFFSET={0}\n", HorzUnits.Offset));
					}
					if (ValidTestComment)
					{
						strHeader.Append("TESTCOMMENT=" + TestComment + "\n");
					}
					if (ValidTimeStamp)
					{
						strHeader.Append("TIMESTAMP=" + TimeStamp + "\n");
					}
					if (ValidProcessed)
					{
						strHeader.Append("PROCESSED=" + Processed + "\n");
					}
					if (ValidBlockUnits)
					{
						strHeader.Append("BLOCKUNITS=" + BlockUnits + "\n");
					}
					if (ValidBlockOrigin)
					{
						strHeader.Append("BLOCKORIGIN=" + BlockOrigin.ToString() + "\n");
					}
					if (ValidBlockOffset)
					{
						strHeader.Append("BLOCKOFFSET=" + BlockOffset.ToString() + "\n");
					}
					if (ValidBlockSize)
					{
						strHeader.Append("BLOCKSIZE=" + BlockSize.ToString() + "\n");
					}
					if (UserUnits.ValidName)
					{
						strHeader.Append("USERUNITS=" + UserUnits.Name + "\n");
					}
					if (UserUnits.ValidScale)
					{
						strHeader.Append(string.Format("USERSCALE={0}\n", UserUnits.Scale));
					}
					if (UserUnits.ValidOffset)
					{
						strHeader.Append(string.Format("USEROFFSET={0}\n", UserUnits.Offset));
					}
					if (ValidTimeFile)
					{
						// A leading backslash is added when missing, so TimeFile run1.tim is
						// written as INDEXFILE1=\run1.tim; a value that already starts with one is
						// kept, so loading and saving does not double it. BLOCKFILE2 and
						// BLOCKFILE3 follow the same rule.
						strHeader.Append("INDEXFILE1=" + (TimeFile.StartsWith("\\") ? "" : "\\") + TimeFile + "\n");
					}
					if (ValidIndexFile2)
					{
						strHeader.Append("INDEXFILE2=" + IndexFile2 + "\n");
					}
					if (ValidCycleFile)
					{
						strHeader.Append("INDEXFILE4=" + CycleFile + "\n");
					}
					if (ValidAngleFile)
					{
						strHeader.Append("BLOCKFILE2=" + (AngleFile.StartsWith("\\") ? "" : "\\") + AngleFile + "\n");
					}
					if (ValidCyl1Offset2)
					{
						strHeader.Append("CYL1OFFSET2=" + Cyl1Offset2.ToString() + "\n");
					}
					if (ValidVolumeFile)
					{
						strHeader.Append("BLOCKFILE3=" + (VolumeFile.StartsWith("\\") ? "" : "\\") + VolumeFile + "\n");
					}
					if (ValidIndexOffset)
					{
						strHeader.Append("INDEXOFFSET=" + IndexOffset.ToString() + "\n");
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				
				return strHeader.ToString();
			}
		}

		public ArrayList Data
		{
			get
			{
				return m_alstData;
			}
			set
			{
				m_alstData = value;
			}
		}

		/// <summary>
		/// Lays out the file as header text, padding up to byte 1024, then the floats; nothing here
		/// catches exceptions, so I/O and padding errors reach the caller.
		/// </summary>
		public void Write(string strFileName)
		{
			// FileMode.Create replaces an existing file of that name.
			FileStream fstrOut = new FileStream(strFileName, FileMode.Create);
			StreamWriter swOut = new StreamWriter(fstrOut);

			string strTemp = Header;
			// Each \n becomes WriteLine, so the file's lines end with the platform newline while
			// Header itself uses \n.
			for (int i=0; i < strTemp.Length; i++)
			{
				if (strTemp[i] == '\n')
				{
					swOut.WriteLine();
				}
				else
				{
					swOut.Write(strTemp[i]);
				}
			}
			// Flushing first makes BaseStream.Length equal the header bytes written so far, which
			// the padding width depends on.
			swOut.Flush();

			// Spaces go before char 26 so the header region ends at byte 1024: a 300-byte header
			// gets 723 spaces and the 0x1A byte. This counts chars as bytes, which holds for ASCII
			// text; past 1024 header bytes the width turns negative and PadLeft throws.
			string strPadding = ((char)26).ToString().PadLeft(1024 - (int)swOut.BaseStream.Length, ' ');
			swOut.Write(strPadding);
			swOut.Flush();

			// Shares the stream and continues at offset 1024, writing each float as 4
			// little-endian bytes; null rows add nothing to the file.
			BinaryWriter bwOut = new BinaryWriter(fstrOut);

			for (int i=0; i < DataBin.Length; i++)
			{
				if (DataBin[i] != null)
				{
					for (int j=0; j < DataBin[i].Length; j++)
					{
						bwOut.Write(DataBin[i][j]);
					}
				}
			}
			swOut.Close();
			bwOut.Close();
			fstrOut.Close();
		}


		/// <summary>
		/// Reads only the header into this object, leaving DataBin and Data alone; keys absent from
		/// the file keep their current values. Returns false if the file does not exist or opening
		/// or reading it throws, true otherwise, even when no key was found.
		/// </summary>
		public bool LoadHeader(string strFileName)
		{
			bool		bResult = true;

			try
			{
				FileInfo fi = new FileInfo(strFileName);
				if (!fi.Exists)
				{
					return false;
				}

				FileStream fstrIn = fi.OpenRead();
				StreamReader srIn = new StreamReader(fstrIn);

				while (srIn.Peek() > -1)
				{
					string strLine = srIn.ReadLine();
					ParseLine(strLine);

					// Spaces after a line are the padding Write puts before the 0x1A marker;
					// skipping up to 1024 of them lets the check below see the marker.
					if (srIn.Peek() == (char)32)
					{
						for (int i= 0; ((srIn.Peek() == (char)32) && (i < 1024)); i++)
						{
							srIn.Read();
						}
					}

					// 0x1A ends the header, so the loop stops before the binary samples are read
					// as text.
					if (srIn.Peek() == 0x1a)
					{
						break;
					}
				}
				srIn.Close();
				fstrIn.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// Runs ReadEx, then rebuilds Data from DataBin row by row even when ReadEx failed, so Data
		/// mirrors whatever DataBin then holds: 2 blocks of 3 give Data[0..2] from block 0 and
		/// Data[3..5] from block 1.
		/// </summary>
		public bool Read(string strFileName)
		{
			bool	bSuccess = true;

			try
			{
				if (!ReadEx(strFileName))
				{
					bSuccess = false;
				}

				Data = new ArrayList();
				for (int i=0; i < DataBin.Length; i++)
				{
					for (int j=0; j < DataBin[i].Length; j++)
					{
						Data.Add(DataBin[i][j]);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bSuccess = false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Parses the header with the same loop as LoadHeader, sizes DataBin from RecordLength and
		/// BlockSize, then reads the floats. Returns false if the file is missing, an exception
		/// occurs, or the data ends early.
		/// </summary>
		public bool ReadEx(string strFileName)
		{
			try
			{
				FileInfo fi = new FileInfo(strFileName);
				if (!fi.Exists)
				{
					return false;
				}

				FileStream fstrIn = fi.OpenRead();
				StreamReader srIn = new StreamReader(fstrIn);

				while (srIn.Peek() > -1)
				{
					string strLine = srIn.ReadLine();
					ParseLine(strLine);

					if (srIn.Peek() == (char)32)
					{
						for (int i= 0; ((srIn.Peek() == (char)32) && (i < 1024)); i++)
						{
							srIn.Read();
						}
					}

					if (srIn.Peek() == 0x1a)
					{
						break;
					}
				}

				// RECLEN=3600 and BLOCKSIZE=720 give 5 blocks, read as 3600 floats or 14400 bytes
				// after offset 1024. A key missing from the file keeps its earlier value, and a
				// BlockSize of 0 throws into the outer catch.
				int nBins = (int)RecordLength/(int)BlockSize;

				DataBin = new float[nBins][];
				for (int i=0; i < DataBin.Length; i++)
				{
					DataBin[i] = new float[BlockSize];
				}

				BinaryReader brIn = new BinaryReader(fstrIn);
				// The StreamReader reads ahead in buffered chunks, so the stream position after
				// the header loop is unknown; seeking to 1024, where Write starts the floats,
				// lines the reader up with the first sample.
				brIn.BaseStream.Seek(1024, SeekOrigin.Begin);

				// A file shorter than its header claims makes ReadSingle throw at end of stream;
				// the method then returns false with DataBin holding the samples read so far and
				// zeros after them.
				try
				{
					for (int i=0; i < nBins; i++)
					{
						for (int j=0; j < BlockSize; j++)
						{
							DataBin[i][j] = brIn.ReadSingle();
						}
					}
				}
				catch
				{
					brIn.Close();
					fstrIn.Close();
					return false;
				}

				brIn.Close();
				fstrIn.Close();

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}


		/// <summary>
		/// Splits at the first '=', so a value may itself contain '='; the label is matched
		/// case-insensitively and the value is kept as is. Lines without '=' and labels not listed
		/// are ignored.
		/// </summary>
		private void ParseLine(string strLine)
		{
			try
			{
				if (strLine.IndexOf("=") < 0)
				{
					return;
				}
				string strLabel	= strLine.Substring(0, strLine.IndexOf("="));
				string strValue	= strLine.Substring(strLine.IndexOf("=") + 1);

				switch (strLabel.ToUpper())
				{
					case "BLOCKFILE2":
						AngleFile			= strValue;
						break;
					case "BLOCKFILE3":
						VolumeFile			= strValue;
						break;
					case "BLOCKOFFSET":
						// Numbers are parsed with the current culture; a value that fails to parse
						// throws, shows the message box, and leaves that field and flag unchanged,
						// while later lines still load because each call has its own catch.
						BlockOffset			= Int64.Parse(strValue);
						break;
					case "BLOCKORIGIN":
						BlockOrigin			= UInt32.Parse(strValue);
						break;
					case "BLOCKSIZE":
						BlockSize			= UInt32.Parse(strValue);
						break;
					case "BLOCKUNITS":
						BlockUnits			= strValue;
						break;
					case "CYL1OFFSET2":
						Cyl1Offset2			= float.Parse(strValue);
						break;
					case "DATATYPE":
						DataType			= strValue;
						break;
					case "HORZOFFSET":
						HorzUnits.Offset	= Double.Parse(strValue);
						break;
					case "HORZSCALE":
						HorzUnits.Scale		= Double.Parse(strValue);
						break;
					case "HORZUNITS":
						HorzUnits.Name		= strValue;
						break;
					case "INDEXFILE1":
						TimeFile			= strValue;
						break;
					case "INDEXFILE2":
						IndexFile2			= strValue;
						break;
					case "INDEXFILE4":
						CycleFile			= strValue;
						break;
					case "PROCESSED":
						Processed			= strValue;
						break;
					case "RECLEN":
						RecordLength		= UInt32.Parse(strValue);
						break;
					case "SIGNAL":
						Signal				= strValue;
						break;
					case "TESTCOMMENT":
						TestComment			= strValue;
						break;
					case "TIMESTAMP":
						TimeStamp			= strValue;
						break;
					case "USEROFFSET":
						UserUnits.Offset	= Double.Parse(strValue);
						break;
					case "USERSCALE":
						UserUnits.Scale		= Double.Parse(strValue);
						break;
					case "USERUNITS":
						UserUnits.Name		= strValue;
						break;
					case "VERTOFFSET":
						VertUnits.Offset	= Double.Parse(strValue);
						break;
					case "VERTSCALE":
						VertUnits.Scale		= Double.Parse(strValue);
						break;
					case "VERTUNITS":
						VertUnits.Name		= strValue;
						break;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes strFileName plus .csv: five labelled lines, a blank line, a column header, then
		/// one line per sample in block order, with values in the invariant culture so the decimal
		/// point is always '.'.
		/// </summary>
		public void ExportToCSV(string strFileName, float[] index)
		{
			try
			{
				FileStream fstrOut = new FileStream(strFileName + ".csv", FileMode.Create);
				StreamWriter swOut = new StreamWriter(fstrOut);

				swOut.Write("File Name:," + strFileName + "\n");
				swOut.Write("Signal:," + Signal + "\n");
				swOut.Write("Test Label:\n");
				swOut.Write("Test Comment:," + TestComment + "\n");
				swOut.Write("Time Stamp:," + TimeStamp + "\n");
				swOut.Write("\n");
				// The angle column needs both an index array and ValidAngleFile; the same test
				// guards each data line so header and rows have matching columns.
				if ((index != null) && ValidAngleFile)
				{
					swOut.Write("deg,");
				}
				// User units name the value column when set; otherwise the vertical units name is
				// used, even if it is empty.
				if (UserUnits.ValidName)
				{
					swOut.Write(UserUnits.Name + "\n");
				}
				else
				{
					swOut.Write(VertUnits.Name + "\n");
				}
				for (int i=0; i < DataBin.Length; i++)
				{
					for (int j=0; j < DataBin[i].Length; j++)
					{
						if ((index != null) && ValidAngleFile)
						{
							// j restarts at 0 in each block, so the index repeats per block and
							// wraps when shorter: with 360 entries, sample 400 of a block gets
							// index[40]. An empty array makes the modulo divide by zero and ends
							// in the catch.
							swOut.Write(index[j%index.Length].ToString(System.Globalization.CultureInfo.InvariantCulture));
							swOut.Write(",");
						}
						swOut.Write(DataBin[i][j].ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n");
					}
				}

				swOut.Close();
				fstrOut.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	}

	/// <summary>
	/// Holds a name, scale and offset for one axis, each with a flag its setter raises;
	/// CCASDataFile reads these flags to decide which unit keys to write.
	/// </summary>
	public class CCASDataFileUnitInfo : ICloneable
	{
		private string	m_strName;
		private double	m_dOffset;
		private double	m_dScale;
		private bool	m_bName;
		private bool	m_bOffset;
		private bool	m_bScale;

		/// <summary>
		/// Defaults are stored first and flags cleared after, since each setter raises its flag; an
		/// unset unit reports scale 1 and offset 0.
		/// </summary>
		public CCASDataFileUnitInfo()
		{
			try
			{
				Name		= "";
				ValidName	= false;
				Scale		= 1;
				ValidScale	= false;
				Offset		= 0;
				ValidOffset	= false;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Flags are copied after the values so they match the source rather than the true that the
		/// setters leave.
		/// </summary>
		public CCASDataFileUnitInfo(CCASDataFileUnitInfo unitInfo)
		{
			try
			{
				Name		= unitInfo.Name;
				ValidName	= unitInfo.ValidName;
				Scale		= unitInfo.Scale;
				ValidScale	= unitInfo.ValidScale;
				Offset		= unitInfo.Offset;
				ValidOffset	= unitInfo.ValidOffset;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns an independent copy made by the copy constructor.
		/// </summary>
		public object Clone()
		{
			try
			{
				CCASDataFileUnitInfo info = new CCASDataFileUnitInfo(this);
				return info;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return (object)null;
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName	= value;
				ValidName	= true;
			}
		}

		public double Offset
		{
			get
			{
				return m_dOffset;
			}
			set
			{
				m_dOffset	= value;
				ValidOffset	= true;
			}
		}

		public double Scale
		{
			get
			{
				return m_dScale;
			}
			set
			{
				m_dScale	= value;
				ValidScale	= true;
			}
		}

		public bool ValidName
		{
			get
			{
				 return m_bName;
			
			}
			set
			{
				m_bName = value;
			}
		}

		public bool ValidScale
		{
			get
			{
				return m_bScale;
			}
			set
			{
				m_bScale = value;
			}
		}

		public bool ValidOffset
		{
			get
			{
				return m_bOffset;
			}
			set
			{
				m_bOffset = value;
			}
		}
	}
}
