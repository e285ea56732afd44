/*
 * Builds the raw crank-angle trace for one test object from the measurement files under Source,
 * then hands only the angle channel on as its output. PreCalculate picks the trace file by test
 * object type and checks that it exists and has data. Unless the object is a firing indicator, it
 * then follows the trace header to the angle index file and loads that file. The loaded channel is
 * copied into three working arrays, and each is shifted by the Cyl1Offset2 offset from the header.
 * SetFile then reduces Data to the third, angle channel and writes a degree-unit header.
 */
namespace QUATETRA.Calculations.Raw {
	using System;
	using System.IO;
	using QUATETRA.Engine;
	using QUATETRA.FileIO;
	/// <summary>
	/// Summary description for tqca.
	/// </summary>
	public class CTqca: CCalculation {
		/// <summary>
		/// Registers as a cylinder-enabled, unfiltered raw trace named "tqca" with no dependencies
		/// of its own.
		/// </summary>
		public CTqca() {
			Name = "tqca";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Raw";
			Settings.EnableCylinder = true;
			Settings.EnableFilter = false;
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
			CGenericTestObject genTestObj;
			Boolean bAdjustCyl1Offset2 = false;
			try {
				float dBDCOffset;
				float dOffset2;
				String strFile = Source;
				CCASDataFile testFile;
				CCASDataFile tempFile;
				Decimal dValue;
				Int32 i;

				// The file stem depends on the object type, e.g. Source + "PresTrace" for a
				// cylinder, + "MAP" for an intake manifold, + "Trace" for anything else.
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
				// Alias and the ".001" suffix complete the name, e.g. stem "PresTrace" with alias
				// "C1" gives "PresTrace.C1.001".
				strFile = strFile + "." + testObj.Alias + ".001";

				if (new FileInfo(strFile).Exists == false) {
					display("*** ERROR *** Unable to load file: " + strFile, iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrorCount;
				}
				testFile = new CCASDataFile();
				// Only the header is read here; its length, angle index and offset fields decide
				// what gets loaded next.
				testFile.LoadHeader(strFile);
				if (testFile.RecordLength <= 0) {
					display("*** ERROR *** No data available in " + strFile, iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel);
					return iErrorCount;
				}
				// Firing indicators skip the angle index, so strFile keeps pointing at the trace
				// file itself and that file is loaded instead.
				if (testObj.Type != TestObjectTypes.FiringIndicator) {
					//Load absolute crank angle file
					if (testFile.ValidAngleFile == false) {
						display("*** ERROR *** Invalid angle index.", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrorCount;
					}
					strFile = Source + testFile.AngleFile;

					if (new FileInfo(strFile).Exists == false) {
						display("*** ERROR *** Unable to load file: " + strFile, iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrorCount;
					}
				}
				// The trace header's Cyl1Offset2 is the shift removed from every sample below.
				dOffset2 = testFile.Cyl1Offset2;
				dBDCOffset = 0.0f;
				bAdjustCyl1Offset2 = false;
				// For a generic object, an offset that differs from the associated cylinder's
				// BDCOffset switches on the extra angle adjustment below.
				if (testObj.Type == TestObjectTypes.Generic) {
					genTestObj = ((CGenericTestObject)testObj);
					dBDCOffset = genTestObj.AssociatedCylinder.BDCOffset;
					if (dOffset2 != dBDCOffset) {
						//needed for older cylinder roll tests
						display("Reassigning " + genTestObj.Name + " to " + genTestObj.AssociatedCylinder.Name, iIndentLevel + 1);
						bAdjustCyl1Offset2 = true;
					}
				}
				// The header object is released before the data file is read; only strFile carries
				// over.
				testFile.Dispose();

				tempFile = new CCASDataFile();
				display("Loading File: " + strFile, iIndentLevel + 1);
				tempFile.ReadEx(strFile);

				//Zero out signal / Adjust Cyl1 offset2
				Data = new float[3][];//0 = CAD, 1 = CTime, 2 = Angle
				for (i = 0; i < Data.Length; i++) {
					Data[i] = new float[tempFile.DataBin[0].Length];
					tempFile.DataBin[0].CopyTo(Data[i], 0);
				}
				// Channels 0 and 1 both lose dOffset2, while channel 2 is shifted only when the
				// offsets disagree.
				for (i = 0; i < Data[0].Length; i++) {
					dValue = (Decimal)(Data[0][i] - dOffset2);
					Data[0][i] = (float)dValue;
					dValue = (Decimal)(Data[1][i] - dOffset2);
					Data[1][i] = (float)dValue;
					// For example, with dOffset2 = 10 and dBDCOffset = 190, an angle of 100
					// becomes 100 - 10 + 190 = 280.
					if (bAdjustCyl1Offset2) { //Bandaid for old cylinder rolls, adjusts from cyl1offset2 to cyl2offset1
						dValue = (Decimal)(Data[2][i] - dOffset2 + dBDCOffset);
						Data[2][i] = (float)dValue;
					}
				}

				//Zero out time of CTD
				dValue = ((Decimal)Data[0][0] - (Decimal)Configuration.CommonSettings.LoggingSettings.CycleBegin);
				for (i = 0; i < Data[1].Length; i++) {
					Decimal temp = (Decimal)Data[1][i] - dValue;
					Data[1][i] = (float)temp;
				}
				Status = CalculationStatus.Done;
				// This calculation is logged whenever any child that is not a Parameter is logged.
				for (i = 0; i < Children.Count; i++) {
					if ((Children[i].Log == true) && (Children[i].Settings.Type != CalculationTypes.Parameter)) {
						Log = true;
					}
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
				// Only the angle channel is written; Data is replaced by a one-channel array
				// before the base class builds the file.
				float[] temp = Data[2];

				Data = new float[1][];
				Data[0] = temp;
				iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);
				// The header is set after base.SetFile so that these degree units, scale 1, offset
				// 0 and cleared index flags are what the file finally carries.
				file.Signal = "deg";
				file.VertUnits.Name = "deg";
				file.VertUnits.Scale = 1;
				file.VertUnits.Offset = 0;
				file.ValidCyl1Offset2 = false;
				file.ValidAngleFile = false;
				file.ValidTimeFile = false;
				file.ValidVolumeFile = false;
				// IndexOffset is fixed at 720, two full turns of 360, and RecordLength matches the
				// single channel's sample count.
				file.IndexOffset = 360 * 2;
				file.RecordLength = (UInt32)Data[0].Length;
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
