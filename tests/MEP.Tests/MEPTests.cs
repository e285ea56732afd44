using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using Tests.Bench;
using Xunit;
using static Tests.Bench.EngineBench;

namespace MEP.Tests
{
	/// <summary>
	/// MEP = integral of p dV over the swept volume. On a rectangle cycle (compression and exhaust at
	/// 3, expansion at High, intake at 1) each MEP is a sum of pressures: IMEP (-180 to 180) =
	/// High - 3, NMEP (whole cycle) = High - 5, PMEP (180 to 540) = 1 - 3.
	/// </summary>
	public class MEPTests
	{
		#region Helpers
		private static float[] Rectangle(double dHigh)
		{
			return Trace(a => a >= 0 && a < 180 ? dHigh : a >= 360 ? 1 : 3);
		}

		private static CCylinder Cylinder(EngineBench bench, string strName, params double[] highs)
		{
			float[][] cycles = System.Array.ConvertAll(highs, Rectangle);
			CCylinder cylinder = bench.Wire(new CCylinder(), strName, cycles);
			cylinder.CrankRadius = 50;
			cylinder.ConnectingRodLength = 150;
			cylinder.IntakeValveClose = -180;
			cylinder.ExhaustValveOpen = 180;
			bench.Config.Engine.Cylinders.Add(cylinder);
			return cylinder;
		}
		#endregion

		[Fact]
		public void MEPsOfARectangleCycleAreItsPressureSums()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.MEP.dll");
			CCylinder cyl1 = Cylinder(bench, "Cylinder1", 13, 7);
			Cylinder(bench, "Cylinder2", 9, 9);
			CCalculationProperty misfire = new CIMEPMisfireThresholdProperty();
			misfire.Value = "5";
			bench.GlobalProperties.Add(misfire);
			CTestObject engine = new CTestObject();
			engine.Name = "EA";

			// dV/dCA over the swept volume: 1/2 at 90 degrees for any rod length.
			Assert.Equal(0.5, bench.Run(cyl1, "dVol")[0][270], 3);
			AssertCycles(bench.Run(cyl1, "IMEP"), 10, 4);
			AssertCycles(bench.Run(cyl1, "IMEP_PL"), 10, 4);
			AssertCycles(bench.Run(cyl1, "ULMEP"), 10, 4);
			AssertCycles(bench.Run(cyl1, "NMEP"), 8, 2);
			AssertCycles(bench.Run(cyl1, "PMEP"), -2, -2);
			AssertCycles(bench.Run(cyl1, "LLMEP"), -2, -2);
			AssertCycles(bench.Run(cyl1, "IMEPTotMis"), 0, 1);
			AssertCycles(bench.Run(cyl1, "IMEPPctMis"), 0, 50);
			AssertCycles(bench.Run(cyl1, "IMEPTotLow"), 1, 2);
			AssertCycles(bench.Run(cyl1, "IMEPPctLow"), 100, 100);
			// (highest - lowest) / mean of the two cylinders' IMEPs: (10 - 6) / 8 and (6 - 4) / 5.
			AssertCycles(bench.Run(engine, "IMEPIMBAL"), 50, 40);
			Assert.DoesNotContain(bench.Messages.ToArray(), m => ((string)m).Contains("ERROR"));
		}

		[Fact]
		public void FiringIndicatorPicksTheUnfiredCycles()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.MEP.dll");
			bench.Config.Engine.UseFiringIndicators = true;
			CCylinder cyl1 = Cylinder(bench, "Cylinder1", 13, 7, 9);
			// Fired, then not fired twice (the indicator is above 2.5 V when fired).
			cyl1.FiringIndicator = bench.Wire(new CFiringIndicator(), "FiringIndicator1", new float[] { 5 }, new float[] { 0 }, new float[] { 0 });

			AssertCycles(bench.Run(cyl1, "ESMode"), 0, 1, 1);
			AssertCycles(bench.Run(cyl1, "SMEP"), 0, 4, 6);
			// The first unfired cycle after a fired one, and the second.
			AssertCycles(bench.Run(cyl1, "SMEP1"), 0, 4, 0);
			AssertCycles(bench.Run(cyl1, "SMEP2"), 0, 0, 6);
			AssertCycles(bench.Run(cyl1, "SMEPTotMis"), 0, 1, 2);
			AssertCycles(bench.Run(cyl1, "SMEPPctMis"), 0, 50, 67);
		}

		[Fact]
		public void FlatStartOfTheFirstTwoCyclesOfANormalTestCountsAsPartial()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.MEP.dll");
			bench.Config.CommonSettings.LoggingSettings.TestType = CLoggingSettings.TestTypes.Normal;
			CCylinder cyl1 = Cylinder(bench, "Cylinder1", 13, 13, 13);

			AssertCycles(bench.Run(cyl1, "IMEP"), 0, 0, 10);
		}
	}
}
