using System;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using Tests.Bench;
using Xunit;
using static Tests.Bench.EngineBench;

namespace Polytropic.Tests
{
	/// <summary>
	/// Made traces that follow p V^n = constant, with one exponent in compression and another in
	/// expansion: each exponent calculation gives back the n of its window.
	/// </summary>
	public class PolytropicTests
	{
		#region Helpers
		private static float[] Polytropic(double dCompression, double dExpansion)
		{
			return Trace(a => a < 0 ? 100 / Math.Pow(Volume(a), dCompression) : 400 / Math.Pow(Volume(a), dExpansion));
		}

		private static CCylinder Cylinder(EngineBench bench)
		{
			CCylinder cylinder = bench.Wire(new CCylinder(), "Cylinder1", Polytropic(1.3, 1.25), Polytropic(1.35, 1.2));
			cylinder.IntakeValveClose = -150;
			cylinder.ExhaustValveOpen = 150;
			return cylinder;
		}
		#endregion

		[Fact]
		public void ExponentsOfAPolytropicTraceAreItsN()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.Polytropic.dll");
			CCylinder cyl1 = Cylinder(bench);

			// Between the default angles: compression -90 to -60, expansion 60 to 90.
			AssertCycles(bench.Run(cyl1, "POLYC"), 1.3, 1.35);
			AssertCycles(bench.Run(cyl1, "POLYE"), 1.25, 1.2);
			// Sample by sample while the valves are closed (-150 to 150), 0 outside.
			float[] polexp = bench.Run(cyl1, "Polexp")[0];
			Assert.Equal(1.3, polexp[90], 2);
			Assert.Equal(1.25, polexp[270], 2);
			Assert.Equal(0, polexp[10]);
			Assert.DoesNotContain(bench.Messages.ToArray(), m => ((string)m).Contains("ERROR"));
		}

		[Fact]
		public void EqualVolumesAtStartAndEndGiveZero()
		{
			EngineBench bench = new EngineBench("QUATETRA.Calculations.Polytropic.dll");
			CCylinder cyl1 = Cylinder(bench);
			CCalculationCollection calcList = new CCalculationCollection();
			Probe probe = bench.Join(cyl1, "POLYC", calcList);
			calcList.FindAlias("POLYC", cyl1).SpecificProperties.Find("End").Value = "-90";

			AssertCycles(bench.Process(probe, calcList), 0, 0);
		}
	}
}
