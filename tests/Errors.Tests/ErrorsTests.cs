/*
 * Checks that EncErrors reads one value per cycle from a data file in the folder set as the
 * calculation's Source. The file is named after the calculation and the object EA.
 */
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using Tests.Bench;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Errors.Tests
{
	public class ErrorsTests
	{
		[Fact]
		public void EncoderErrorsOfEachCycleAreReadFromTheEngineFile()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.Errors.dll");
			string strDir = TempDir();
			CCASDataFile file = new CCASDataFile();
			// Three records of one float each give one value per cycle, 3, 0 and 5; the zero must
			// come through as a cycle of its own.
			file.RecordLength = 3;
			file.BlockSize = 1;
			file.DataType = "FLOAT";
			file.DataBin = new float[][] { new float[] { 3 }, new float[] { 0 }, new float[] { 5 } };
			file.Write(strDir + "\\EncErrors.EA.001");
			CTestObject engine = new CTestObject();
			engine.Name = "EA";
			CCalculationCollection calcList = new CCalculationCollection();
			Probe probe = bench.Join(engine, "EncErrors", calcList);
			// The program sets each calculation's Source to the data folder.
			calcList[0].Source = strDir + "\\";

			EngineBench.AssertCycles(bench.Process(probe, calcList), 3, 0, 5);
		}
	}
}
