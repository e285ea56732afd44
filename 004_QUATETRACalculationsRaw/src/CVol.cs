/*
 * Computes instantaneous cylinder volume from the crank-angle trace produced by "tqca". For each
 * angle sample, a slider-crank formula with piston pin offset gives the swept volume, and the
 * cylinder's clearance volume is added to it. The output has the same size as the tqca data. The
 * file header is written in cubic metres and points its index at the index offset.
 */
namespace QUATETRA.Calculations.Raw {
	using System;
	using QUATETRA.Engine;
	using QUATETRA.FileIO;

	/// <summary>
	/// Summary description for vol.
	/// </summary>
	public class CVol : CCalculation {
		public CVol() {
			Name = "vol";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Raw";
			Settings.EnableCylinder = true;
			Settings.EnableFilter = false;
			Settings.UnitType = "VOLUME";
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		public override Int32 AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, Int32 iIndentLevel)
		{
			Int32 iErrorCount = 0;
			try {
				// Declaring "tqca" as a parent makes its angle data available through Parents at
				// PreCalculate.
				iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
				CancelProcessing(display, iIndentLevel + 1);
			}
			return iErrorCount;
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		protected override Int32 PreCalculate(CTestObject testObj, MessageDisplayer2 display, Int32 iIndentLevel)
		{
			Int32 iErrorCount = 0;
			try {
				CCalculation tqcaCalc;
				Boolean bUsingSliderCrank;

				// The lookup is per test object; without the angle trace there is nothing to
				// convert, so processing is cancelled.
				tqcaCalc = Parents.Find("tqca", testObj);
				if (tqcaCalc == null) {
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrorCount;
				}

				// The slider-crank setting changes both the angle correction below and the
				// clearance volume that is requested.
				bUsingSliderCrank = this.Configuration.CommonSettings.UsingSliderCrank;
				// The output arrays are sized from the tqca data, so Data[0] has one slot per
				// angle sample.
				SetDataSize(tqcaCalc);

				// The object is cast to CCylinder, which relies on the calculation being enabled
				// for cylinders.
				CCylinder tempCyl = ((CCylinder)testObj);
				for (int i = 0; i < tqcaCalc.Data[0].Length; i++) {

					// perform spring-eyre equation like PCSD calculates volume
					double angleRad = (tqcaCalc.Data[0][i] * Math.PI / 180);
					double rodLth = tempCyl.ConnectingRodLength;
					double crankRad = tempCyl.CrankRadius;
					double offset = tempCyl.TotalOffset;

					// When not using the plain slider crank, the angle is shifted back by
					// asin(offset / (rod + crank)), the angle at which an offset crank reaches top
					// dead centre.
					if (!bUsingSliderCrank)
						angleRad -= Math.Asin(offset / (rodLth + crankRad));
					// Displacement from top dead centre is sqrt((L+r)^2 - e^2) - r·cos θ -
					// sqrt(L^2 - (r·sin θ + e)^2), multiplied by the bore area π·B²/4. With e = 0,
					// θ = 0 gives (L+r) - r - L = 0, and θ = 180° gives 2r, which is one full
					// stroke.
					double volInc = ((Math.Sqrt((rodLth + crankRad) * (rodLth + crankRad) - offset * offset)
						- crankRad * Math.Cos(angleRad)
						- Math.Sqrt(rodLth * rodLth - (crankRad * Math.Sin(angleRad) + offset) * (crankRad * Math.Sin(angleRad) + offset)))
						* tempCyl.Bore * tempCyl.Bore * Math.PI / 4);

					// Total volume is the clearance volume plus the swept volume, so at top dead
					// centre it equals the clearance volume alone.
					Data[0][i] = (float)(tempCyl.GetClearanceVolume(bUsingSliderCrank) + volInc);
				}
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

		protected override Int32 SetFile(out String strFileName, CCASDataFile file, MessageDisplayer2 display, Int32 iIndentLevel)
		{
			strFileName = "";
			Int32 iErrorCount = 0;
			try {
				iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);
				file.Signal = "m3";
				file.ValidTimeFile = false;
				file.ValidVolumeFile = false;
				// The file takes its index from IndexOffset instead of a separate index file.
				file.IndexFile2 = "USE_INDEXOFFSET";
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
