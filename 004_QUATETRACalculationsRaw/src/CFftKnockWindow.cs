/*
 * Reads one trace file per test object, then for each cycle scans that cycle's samples from the
 * end to find where the trace stops changing, storing the index in End. PreCalculate must run
 * before Calculate, because it fills Data, sets the window size and keeps the file's units.
 * SetFile later copies those units onto the output file and renames it after the source.
 */
using System;

using QUATETRA.Engine;
using QUATETRA.Calculations;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.Raw
{
	public class CFftKnockWindow : CCalculation
	{
		//################################################
		// PRIVATE VARIABLES
		//################################################
		private CCASDataFileUnitInfo	m_FileUserUnits;
		private CCASDataFileUnitInfo	m_FileVertUnits;
		private int						m_iEnd;
		/// <summary>
		/// The default of 2048 is replaced in PreCalculate by the length of row 0, so any cycle
		/// shorter than row 0 throws in Calculate, which reports it as an error.
		/// </summary>
		private int						m_iKnockWindowSize;

		//################################################
		// PUBLIC PROPERITES
		//################################################
		public int	End
		{get{return(m_iEnd);}set{m_iEnd = value;}}

		//################################################
		// CONSTRUCTORS/DESTRUCTORS
		//################################################
		public CFftKnockWindow() : base()
		{
			Name = "FFTKnockWindow";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Raw";
			Settings.EnableCylinder = true;
			Settings.EnableFilter = false;
			
			//################################################
			// SET PRIVATE VARIABLES
			//################################################
			m_FileUserUnits = null;
			m_FileVertUnits = null;
			End = 0;
			m_iKnockWindowSize = 2048;
		}

		//################################################
		// METHODS
		//################################################
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			return(iErrors);
		}

		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				string strFile;
				CCASDataFile file;

				strFile = "Trace";
				// TESTPOINT OPTION BEGIN
				if (testObj.Type == TestObjectTypes.Cylinder)
				{
					strFile = "KnockWnd";
				}
				// TESTPOINT OPTION END
				strFile = string.Format("{0}{1}.K{2}.001", Source, strFile, testObj.Alias);
				display("Loading File: " + strFile, iIndentLevel + 1);
				file = new CCASDataFile();
				if (!file.ReadEx(strFile))
				{
					display("*** ERROR *** Unable To Load File!", iIndentLevel + 2);
					iErrors++;
					return(iErrors);
				}
				Data = file.DataBin;

				// Only cycle 0 sets the window size, and every cycle is scanned with that same
				// length.
				m_iKnockWindowSize = Data[0].Length;
				m_FileUserUnits = file.UserUnits;
				m_FileVertUnits = file.VertUnits;
				file = null;
			}
			catch(Exception Ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + Ex.ToString() + "\n", iIndentLevel);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}
			return(iErrors);
		}
	
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// End is reset here so that a cycle whose samples are all equal, or whose window
				// holds one sample or fewer, yields 0 rather than the previous cycle's value.
				End = 0;
                //start from the end of the data, i iterates backwards
				for (int i = m_iKnockWindowSize - 1; i > 0; i--)
				{
                    //if the [i-1]th index in the data array does not match the [i]th index
					if (Data[iCurrentCycle][i] != Data[iCurrentCycle][i-1])
					{
						End = i;
						break;
					}
				}
			}
			catch(Exception Ex)
			{
				// Unlike PreCalculate, this does not cancel processing, so the remaining cycles
				// still run.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + Ex.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return(iErrors);
		}
		
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			strFileName = "";
			int iErrors = 0;
			try
			{
				iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);
				
				//Reset FileName to something sensible!!!!
				if (strFileName.StartsWith("FFTKnockWindow"))
				{
					// The prefix and one separator character are removed, so for example
					// "FFTKnockWindow.1" becomes "1".
					strFileName = strFileName.Substring("FFTKnockWindow".Length + 1);
				}
				TestObjectTypes type = InputSignals[0].Type;
				// TESTPOINT OPTION BEGIN
				if (type == TestObjectTypes.Cylinder)
				{
					strFileName = "KnockWnd.K" + strFileName;
				    file.Signal = "K" + InputSignals[0].Alias + "KnockWnd";
				}
				// TESTPOINT OPTION END
				//Output User Units As Per Trace File Units
				if (m_FileUserUnits != null)
				{
					file.UserUnits = m_FileUserUnits;
				}

				//Output Vert Units As Per Trace File Units
				if (m_FileVertUnits != null)
				{
					file.VertUnits = m_FileVertUnits;
				}
			}
			catch(Exception Ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + Ex.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return(iErrors);
		}
	}
}
