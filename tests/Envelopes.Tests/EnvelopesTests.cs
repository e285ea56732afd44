/*
 * Runs the envelope calculations on an EngineBench. The mean, highest and lowest envelopes are
 * checked per sample across cycles of unequal length. An intake manifold is shown to pull in a vol
 * dependency. A signal that was never wired gives an error and no result.
 */
using QUATETRA.Calculations;
using QUATETRA.Engine;
using Tests.Bench;
using Xunit;

namespace Envelopes.Tests
{
	/// <summary> Envelopes of three cycles of 3, 3 and 2 samples: one row as long as the longest cycle. </summary>
	public class EnvelopesTests
	{
		private static readonly float[][] Cycles = { new float[] { 1, 5, 3 }, new float[] { 4, 2, 6 }, new float[] { 7, 8 } };

		[Fact]
		public void EnvelopesAreTheMeanHighestAndLowestOfEachSample()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.Envelopes.dll");
			CCylinder cyl1 = bench.Wire(new CCylinder(), "Cylinder1", Cycles);
			CIntakeManifold map = bench.Wire(new CIntakeManifold(), "IntakeManifold1", Cycles);

			// The third sample is in two cycles only.
			Assert.Equal(new float[][] { new float[] { 4, 5, 4.5f } }, bench.Run(cyl1, "ASE-OL"));
			// Highest per sample: max(1,4,7)=7, max(5,2,8)=8, max(3,6)=6. Likewise the mean is
			// 12/3=4, 15/3=5 and 9/2=4.5.
			Assert.Equal(new float[][] { new float[] { 7, 8, 6 } }, bench.Run(cyl1, "USE-OL"));
			Assert.Equal(new float[][] { new float[] { 1, 2, 3 } }, bench.Run(cyl1, "LSE-OL"));
			// An intake manifold also takes its volume.
			CCalculationCollection calcList = new CCalculationCollection();
			// Join only builds the dependency list, so the vol calculation can be found before
			// Process runs it.
			Probe probe = bench.Join(map, "LSE-OL", calcList);
			Assert.NotNull(calcList.FindAlias("vol", map));
			Assert.Equal(new float[][] { new float[] { 1, 2, 3 } }, bench.Process(probe, calcList));
			Assert.DoesNotContain(bench.Messages.ToArray(), m => ((string)m).Contains("ERROR"));
		}

		[Fact]
		public void UnwiredSignalIsAnErrorAndGivesNoEnvelope()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.Envelopes.dll");
			CCylinder cyl1 = new CCylinder();
			cyl1.Name = "Cylinder1";
			EngineBench.Traces["Cylinder1"] = Cycles;

			// Only the trace is registered under the name; the cylinder never goes through Wire,
			// so Run returns null.
			Assert.Null(bench.Run(cyl1, "ASE-OL"));
			Assert.Contains(bench.Messages.ToArray(), m => ((string)m).StartsWith("*** ERROR ***"));
		}
	}
}
