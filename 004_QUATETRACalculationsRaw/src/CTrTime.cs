/*
 * Loads the raw time-index trace for one test object and passes it on unchanged with a seconds
 * header. PreCalculate builds the trace file name from Source, the object type and its Alias, and
 * reads that file's header. Unless the object is a firing indicator, it then requires a valid time
 * index and loads the file the header names. SetFile labels the result in seconds and clears the
 * index flags.
 */
namespace QUATETRA.Calculations.Raw {
	using System;
	using System.IO;
	using QUATETRA.Engine;
	using QUATETRA.FileIO;
	/// <summary>
	/// Summary description for trtime.
	/// </summary>
	public class CTrTime : CCalculation {
		/// <summary>
		/// Registers as a cylinder-enabled, unfiltered raw trace named "trtime" with no
		/// dependencies.
		/// </summary>
		public CTrTime() {
			base.Name = "trtime";
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Raw";
			this.Settings.EnableCylinder = true;
			this.Settings.EnableFilter = false;
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		public override Int32 AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, Int32 iIndentLevel)
		{
			Int32 iErrorCount = 0;
			return iErrorCount;
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		protected override Int32 PreCalculate(CTestObject testObj, MessageDisplayer2 display, Int32 iIndentLevel) {
			Int32 iErrorCount = 0;
			try {
				String strFile = Source;
				CCASDataFile testFile;
				CCASDataFile tempFile;

				// This uses the same stem choice as the angle trace: "PresTrace" for cylinders,
				// "MAP" for intake manifolds, "Trace" otherwise.
				switch (testObj.Type) {
					case TestObjectTypes.Cylinder:
						strFile += "PresTrace";
						break;
					case TestObjectTypes.IntakeManifold:
						strFile += "MAP";
						break;
					default:
						strFile += "Trace";
						break;
				}

				strFile = strFile + "." + testObj.Alias + ".001";
				if (new FileInfo(strFile).Exists == false) {
					display("*** ERROR *** Unable to load file: " + strFile, iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrorCount;
				}
				testFile = new CCASDataFile();
				testFile.LoadHeader(strFile);
				// A firing indicator skips the time index check, so its own trace file is what
				// gets loaded below.
				if (testObj.Type != TestObjectTypes.FiringIndicator) {
					//Load time index file
					if (testFile.ValidTimeFile == false) {
						display("*** ERROR *** Invalid time index.", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrorCount;
					}
					// The header's TimeFile is relative to Source.
					strFile = Source + testFile.TimeFile;

					if (new FileInfo(strFile).Exists == false) {
						display("*** ERROR *** Unable to load file: " + strFile, iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrorCount;
					}
				}
				// The header object is released; strFile alone decides which file ReadEx loads.
				testFile.Dispose();

				tempFile = new CCASDataFile();
				display("Loading File: " + strFile, iIndentLevel + 1);
				tempFile.ReadEx(strFile);

				// Data takes the loaded channels as they are, with no offset or zeroing applied.
				Data = tempFile.DataBin;

				// The calculation is marked done and is logged if any logged child is not a
				// Parameter.
				Status = CalculationStatus.Done;
				for (Int32 i = 0; i < Children.Count; i++) {
					if ((Children[i].Log == true) && (Children[i].Settings.Type != CalculationTypes.Parameter))
						Log = true;
				}
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
				CancelProcessing(display, iIndentLevel + 1);
			}
			return iErrorCount;
		}

		protected override Int32 SetFile(out String strFileName, CCASDataFile file, MessageDisplayer2 display, Int32 iIndentLevel) {
			Int32 iErrorCount = 0;
			strFileName = "";
			try {
				// The base class writes the data first, and the header fields below then set units
				// of seconds with scale 1 and offset 0.
				iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);
				file.Signal = "sec";
				file.VertUnits.Name = "sec";
				file.VertUnits.Scale = 1;
				file.VertUnits.Offset = 0;
				file.ValidAngleFile = false;
				file.ValidTimeFile = false;
				file.ValidVolumeFile = false;
				file.ValidCyl1Offset2 = false;
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
