/*
 * Tests CEngine persistence and cylinder geometry. A two-cylinder engine is saved, loaded and
 * saved again, the two files are compared as text, and the loaded associations are checked to be
 * the loaded instances themselves. Hand-written XML shows how Load treats unknown stroke and
 * ignition values, unnamed cylinders, unknown cylinder numbers and a timer without clock
 * attributes. Other tests derive firing order and intervals from BDC offsets, and stroke and
 * volumes from the default geometry.
 */
using System;
using System.Collections;
using System.IO;
using QUATETRA.Engine;
using Xunit;

namespace Engine.Tests
{
	public class EngineTests
	{
		#region Helpers
		/// <summary>
		/// A four-stroke engine with two cylinders, one coil firing both, an injector with its
		/// needle lift, an intake manifold and a generic object on cylinder 2, and firing indicators.
		/// </summary>
		private static CEngine MakeEngine()
		{
			CEngine engine = new CEngine();
			engine.StrokeType = EngineStrokeTypes.FourStroke;
			engine.IgnitionType = EngineIgnitionTypes.Spark;
			engine.UseFiringIndicators = true;
			for (int i = 1; i <= 2; i++)
			{
				CCylinder cylinder = new CCylinder();
				cylinder.Name = "Cylinder" + i;
				// The offsets are 0 and 360, so cylinder 2 sits one revolution after cylinder 1.
				cylinder.BDCOffset = (i - 1) * 360;
				cylinder.PeakAndRiseAttributes.EntireCycle = true;
				engine.Cylinders.Add(cylinder);
			}
			CIgnitionCoil coil = new CIgnitionCoil();
			coil.Name = "IgnitionCoil1";
			coil.FiringEdge = IgnitionCoilFiringEdges.Positive;
			// A single coil serves both cylinders, so after loading, Cylinder2's IgnitionCoil must
			// be this same coil.
			coil.AssociatedCylinders.Add(engine.Cylinders[0]);
			coil.AssociatedCylinders.Add(engine.Cylinders[1]);
			engine.IgnitionCoils.Add(coil);
			CInjector injector = new CInjector();
			injector.Name = "Injector2";
			injector.InjectorType = InjectorTypes.Bipolar;
			engine.Injectors.Add(injector);
			CNeedleLift needle = new CNeedleLift();
			needle.Name = "Needle2";
			needle.Lifts[3] = 0.25;
			engine.NeedleLifts.Add(needle);
			CIntakeManifold intake = new CIntakeManifold();
			intake.Name = "IntakeManifold1";
			intake.AssociatedCylinder = engine.Cylinders[1];
			engine.IntakeManifolds.Add(intake);
			CGenericTestObject generic = new CGenericTestObject();
			generic.Name = "Generic1";
			generic.InputType = InputTypes.Bipolar;
			generic.AssociatedCylinder = engine.Cylinders[1];
			engine.GenericTestObjects.Add(generic);
			// Refresh has to run before FiringIndicators[0] is read; the round-trip test later
			// finds FiringIndicator2 bound to Cylinder2.
			engine.Refresh();
			// The half-degree resolution and the needle lift are set away from their defaults, so
			// the text comparison covers them.
			engine.FiringIndicators[0].Sampling.BaseResolution = 0.5;
			return engine;
		}

		private static string TempFile(string strName)
		{
			return Path.GetTempPath() + "\\" + strName;
		}
		#endregion

		[Fact]
		public void EngineSavedAndLoadedBackEqual()
		{
			CEngine engine = MakeEngine();
			// Saving the loaded engine and comparing the text catches any saved value that Load
			// drops or alters.
			Assert.True(engine.Save(TempFile("Engine024.a.xml")));
			CEngine loaded = new CEngine();
			Assert.True(loaded.Load(TempFile("Engine024.a.xml")));
			Assert.True(loaded.Save(TempFile("Engine024.b.xml")));
			Assert.Equal(File.ReadAllText(TempFile("Engine024.a.xml")), File.ReadAllText(TempFile("Engine024.b.xml")));

			// Refresh links the loaded objects to the loaded cylinders, not to name-only copies.
			CCylinder cylinder2 = loaded.Cylinders.Find("Cylinder2");
			Assert.Same(cylinder2, loaded.IgnitionCoils[0].AssociatedCylinders[1]);
			Assert.Same(loaded.IgnitionCoils[0], cylinder2.IgnitionCoil);
			Assert.Same(loaded.Injectors[0], cylinder2.Injector);
			Assert.Same(loaded.NeedleLifts[0], loaded.Injectors[0].Needle);
			Assert.Same(cylinder2, loaded.IntakeManifolds[0].AssociatedCylinder);
			Assert.Same(loaded.GenericTestObjects[0], cylinder2.GenericTestObjects[0]);
			Assert.Same(cylinder2, loaded.FiringIndicators.Find("FiringIndicator2").Cylinder);
		}

		[Fact]
		public void LoadSkipsUnnamedObjectsAndDropsUnknownCylinders()
		{
			// Here Strokes 3 and Ignition Diesel are expected to read as Unknown, the second
			// cylinder has no Name and is skipped, and the coil lists cylinder 9, which does not
			// exist.
			File.WriteAllText(TempFile("Engine024.hand.xml"),
				"<?xml version=\"1.0\"?><EngineConfiguration EngineName=\"E\" Strokes=\"3\" Ignition=\"Diesel\">" +
				"<Cylinders><Cylinder Name=\"Cylinder1\" /><Cylinder Bore=\"0.1\" /></Cylinders>" +
				"<IgnitionCoils><IgnitionCoil Name=\"IgnitionCoil1\" AssociatedCylinders=\"1, 9\" /></IgnitionCoils>" +
				"</EngineConfiguration>");
			CEngine engine = new CEngine();
			Assert.True(engine.Load(TempFile("Engine024.hand.xml")));

			Assert.Equal(EngineStrokeTypes.Unknown, engine.StrokeType);
			Assert.Equal(EngineIgnitionTypes.Unknown, engine.IgnitionType);
			Assert.Equal(1, engine.Cylinders.Count);
			Assert.Equal("Cyl1", engine.Cylinders[0].Alias);
			Assert.Equal(1, engine.IgnitionCoils[0].AssociatedCylinders.Count);
			Assert.Same(engine.IgnitionCoils[0], engine.Cylinders[0].IgnitionCoil);
			// A firing indicator is made for every cylinder that has none.
			Assert.Equal("Ind1", engine.FiringIndicators.Find("FiringIndicator1").Alias);
		}

		[Fact]
		public void FiringOrderAndIntervalsFollowBDCOffsets()
		{
			CCylinderCollection cylinders = new CCylinderCollection();
			Assert.Null(cylinders.GetFiringIntervals(EngineStrokeTypes.FourStroke));
			// Sorting by offset gives 1 at 0, 2 at 180, 4 at 360 and 3 at 540. In a four-stroke
			// cycle the last gap wraps from 540 to 720, so all four intervals are 180.
			float[] afOffsets = { 0, 180, 540, 360 };
			for (int i = 0; i < afOffsets.Length; i++)
			{
				CCylinder cylinder = new CCylinder();
				cylinder.Name = "Cylinder" + (i + 1);
				cylinder.BDCOffset = afOffsets[i];
				cylinders.Add(cylinder);
			}
			Assert.Equal(new ArrayList { "1", "2", "4", "3" }, cylinders.GetFiringOrder());
			Assert.Equal(new ArrayList { 180.0, 180.0, 180.0, 180.0 }, cylinders.GetFiringIntervals(EngineStrokeTypes.FourStroke));
		}

		[Fact]
		public void StrokeAndVolumesFromGeometry()
		{
			CCylinder cylinder = new CCylinder();
			// The expected defaults are a stroke of 0.08 m and a bore of 0.09 m, giving about
			// 5.09e-4 m3 swept and one eighth of that as clearance.
			double dSwept = 0.08 * 0.09 * 0.09 * Math.PI / 4.0;
			Assert.Equal(dSwept, cylinder.GetSweptVolume(true), 6);
			Assert.Equal(dSwept / 8.0, cylinder.GetClearanceVolume(true), 6);
			// With a wrist pin offset, GetStroke(true) still gives 0.08, while GetStroke(false)
			// gives the longer 0.08031.
			cylinder.WristPinOffset = 0.01f;
			Assert.Equal(0.08, cylinder.GetStroke(true), 6);
			Assert.Equal(0.08031, cylinder.GetStroke(false), 5);
		}

		[Fact]
		public void TimerWithoutClockAttributesKeepsTheDefaults()
		{
			// The Timer element has no clock attributes, so the checks below expect the 1 µs
			// period and the 1.0 interval to stay at their defaults.
			File.WriteAllText(TempFile("Engine024.timer.xml"),
				"<?xml version=\"1.0\"?><EngineConfiguration EngineName=\"E\" Strokes=\"4\" Ignition=\"Spark\">" +
				"<EngineSettings><Timer Name=\"Timer\" /></EngineSettings></EngineConfiguration>");
			CEngine engine = new CEngine();
			Assert.True(engine.Load(TempFile("Engine024.timer.xml")));

			Assert.Equal(0.000001, engine.Settings.Timer.ClockPeriod);
			Assert.Equal(1.0, engine.Settings.Timer.IRPMSamplingInterval);
		}
	}
}
