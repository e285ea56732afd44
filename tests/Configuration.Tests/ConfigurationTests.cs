/*
 * Tests the configuration's XML persistence, report text and validation rules. MakeConfiguration
 * builds one fully wired configuration that several tests share, and TempFile gives each test its
 * own new folder, so saved files never clash between tests. The round-trip tests save, load into a
 * fresh object and compare what comes back. Other tests feed hand-written XML fragments straight
 * into Read to check which entries survive. One test writes cloned attribute objects under a
 * shared root and reads them back.
 */
using System;
using System.IO;
using System.Xml;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;
using Xunit;

namespace Configuration.Tests
{
	public class ConfigurationTests
	{
		#region Helpers
		/// <summary>
		/// A four-stroke spark engine with two cylinders and one coil, a relative pressure transducer
		/// on a 1108 channel wired to cylinder 1 (pegged to a signal), the coil wired digitally, an
		/// encoder, and common settings with a logged parameter, a DAC output and Matlab inputs.
		/// </summary>
		private static CCASConfiguration MakeConfiguration()
		{
			CCASConfiguration config = new CCASConfiguration();
			// The "CAS " prefix matters: the report prints only "5.2", and Is52OrGreater accepts
			// this form.
			config.Version = "CAS 5.2";
			config.TestDate = "01/02/2024";
			config.CalcSetName = "Combustion";

			CEngine engine = config.Engine;
			engine.Name = "Bench";
			engine.StrokeType = EngineStrokeTypes.FourStroke;
			engine.IgnitionType = EngineIgnitionTypes.Spark;
			for (int i = 1; i <= 2; i++)
			{
				CCylinder cylinder = new CCylinder();
				cylinder.Name = "Cylinder" + i;
				cylinder.Alias = "Cyl" + i;
				// Cylinder1 gets offset 0 and Cylinder2 gets 360 degrees.
				cylinder.BDCOffset = (i - 1) * 360;
				engine.Cylinders.Add(cylinder);
			}
			CIgnitionCoil coil = new CIgnitionCoil();
			coil.Name = "IgnitionCoil1";
			coil.Alias = "Ign1";
			// Only the first cylinder is tied to the coil.
			coil.AssociatedCylinders.Add(engine.Cylinders[0]);
			engine.IgnitionCoils.Add(coil);
			engine.Refresh();

			CRelativePressureTransducer transducer = new CRelativePressureTransducer();
			transducer.Name = "Kistler";
			transducer.Sensitivity = 16.5;
			config.Instruments.RelativePressureTransducers.Add(transducer);
			CEncoder encoder = new CEncoder();
			encoder.Name = "Enc";
			encoder.CDM = 360;
			encoder.PPR = EncoderPPRTypes.OnePer360;
			config.Instruments.Encoders.Add(encoder);
			CChargeAmplifier chargeAmp = new CChargeAmplifier();
			CChargeAmplifierChannel channel = new CChargeAmplifierChannel();
			channel.Name = "1";
			chargeAmp.Channels.Add(channel);
			config.Instruments.ChargeAmplifiers.Add(chargeAmp);

			CWire pressure = new CWire();
			pressure.TestObject = engine.Cylinders[0];
			pressure.Type = WireTypes.Analog;
			pressure.Input = 1;
			pressure.ConditionerInput = 1;
			// The range is in pascals; the report prints it in bar, 200000 / 100000 = 2.00.
			pressure.RangeMaximum = 200000;
			pressure.DisplayUnit = "bar";
			pressure.Transducer = transducer;
			pressure.Conditioner = chargeAmp;
			// These values appear in the report's pegging row as -180.00, 2.50, MAP and 0.25, next
			// to Cylinder1.
			pressure.Pegging.Type = PeggingTypes.Signal;
			pressure.Pegging.Angle = -180;
			pressure.Pegging.Window = 2.5;
			pressure.Pegging.PegSignal = "MAP";
			pressure.Pegging.PegAngle = 0.25;
			config.Wiring.Wires.Add(pressure);
			CWire ignition = new CWire();
			ignition.TestObject = coil;
			// A digital wire needs no transducer or conditioner; the report lists it as
			// "Inp.Channel 2", and the loaded coil reports IsWired.
			ignition.Type = WireTypes.Digital;
			ignition.Input = 2;
			config.Wiring.Wires.Add(ignition);

			CCommonSettings settings = config.CommonSettings;
			settings.LoggingSettings.TestType = CLoggingSettings.TestTypes.StandAlone;
			settings.LoggingSettings.SamplingMode = CLoggingSettings.SamplingModes.TimeBased;
			settings.LoggingSettings.LoggingLength = 2.5;
			CLogEntry imep = new CLogEntry();
			imep.Name = "Calc";
			imep.Type = LogTypes.Parameter;
			imep.Parameter = "IMEP";
			// The signal is the cylinder's alias, not its name, and the report prints it after the
			// parameter.
			imep.Signal = "Cyl1";
			settings.LogList.Add(imep);
			settings.DACOutputs.ReferenceType = CDACOutputCollection.ReferenceTypes.ReferenceBeforeEachWindow;
			CDACOutput dac = new CDACOutput();
			dac.Name = "1";
			dac.CalcName = "IMEP";
			dac.Signal = "Cyl1";
			settings.DACOutputs.Add(dac);
			CMatlabCommonAttributes matlab = settings.CommonAttributes.MatlabCommonAttributes;
			matlab.NumberOfInputs = 2;
			// The report prints these two entries as "Angle Data" and "CAIGN".
			matlab.Inputs[0] = CMatlabCommonAttributes.InputTypes.Angle;
			matlab.Inputs[1] = CMatlabCommonAttributes.InputTypes.Ignition;

			config.Refresh();
			return config;
		}

		/// <summary>
		/// A fresh folder per test; the code joins folder and file name with a backslash, as it does.
		/// </summary>
		private static string TempFile(string strName)
		{
			// The "N" format gives 32 hex digits with no hyphens. Nothing here deletes the folder
			// afterwards.
			string strDir = Path.Combine(Path.GetTempPath(), "Configuration.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir + "\\" + strName;
		}
		#endregion

		[Fact]
		public void CASConfigurationSavedAndLoadedBackEqual()
		{
			// Saving, loading and saving again, then comparing the two texts, shows that every
			// written field survives a read and rewrite unchanged.
			string strFile = TempFile("cas.CASConfiguration.xml");
			Assert.True(MakeConfiguration().Save(strFile));
			CCASConfiguration loaded = new CCASConfiguration();
			Assert.True(loaded.Load(strFile));
			// Replace changes every "cas." in the whole path, so this relies on the file name
			// being the only place it occurs.
			string strAgain = strFile.Replace("cas.", "again.");
			Assert.True(loaded.Save(strAgain));

			Assert.Equal(File.ReadAllText(strFile), File.ReadAllText(strAgain));
			Assert.Equal("Combustion", loaded.CalcSetName);
			// Refresh links the loaded wires to the loaded engine and instruments.
			CWire wire = loaded.Wiring.Wires.Find("Cylinder1");
			// Assert.Same checks identity, so the wire must point at the loaded cylinder object
			// itself, not an equal copy.
			Assert.Same(loaded.Engine.Cylinders[0], wire.TestObject);
			Assert.Same(loaded.Instruments.RelativePressureTransducers[0], wire.Transducer);
			// The wire's transducer is a CRelativePressureTransducer, so IsRelative is expected to
			// be true after the load.
			Assert.True(wire.IsRelative);
			Assert.Equal(0.25, wire.Pegging.PegAngle);
			Assert.True(loaded.Engine.IgnitionCoils[0].IsWired);
			Assert.Equal(CLoggingSettings.TestTypes.StandAlone, loaded.CommonSettings.LoggingSettings.TestType);
			Assert.Equal(2.5, loaded.CommonSettings.LoggingSettings.LoggingLength);
			Assert.Equal(CDACOutputCollection.ReferenceTypes.ReferenceBeforeEachWindow, loaded.CommonSettings.DACOutputs.ReferenceType);
			Assert.Equal(CMatlabCommonAttributes.InputTypes.Ignition, loaded.CommonSettings.CommonAttributes.MatlabCommonAttributes.Inputs[1]);
		}

		[Fact]
		public void GenerateReportGivesTheReportText()
		{
			CUnits units = new CUnits();
			units.LoadDefaults();
			// The directory is passed without a trailing backslash; the report line below shows
			// that one is appended.
			string strReport = CCASConfiguration.GenerateReport(MakeConfiguration(), "C:\\Data\\Run1", units);

			Assert.Contains("   Directory       : C:\\Data\\Run1\\\n", strReport);
			Assert.Contains("   CAS Version     : 5.2\n", strReport);
			Assert.Contains("   Strokes Per Cycle       : 4\n", strReport);
			// MakeConfiguration sets neither injection nor this ignition text, so these two lines
			// show what the default settings report.
			Assert.Contains("   Injection               : Multi Point Injection\n", strReport);
			Assert.Contains("   Ignition                : Distributor\n", strReport);
			Assert.Contains("   PPR               : 1 per 360 degrees\n", strReport);
			// 200000 Pa shown in bar; the 1108 input and the CAS converter input of the wire.
			Assert.Contains("Cylinder1         Kistler  1108Inp.#1   CAS1Inp.#1  Cyl1   2.00    0.00    bar\n", strReport);
			Assert.Contains("   Cyl1               -180.00  2.50        MAP         0.25          Cylinder1\n", strReport);
			Assert.Contains("   IgnitionCoil1         Inp.Channel 2\n", strReport);
			Assert.Contains("   IMEP        : Cyl1 \n", strReport);
			Assert.Contains("   Number of points to average : 720\n", strReport);
			Assert.Contains("-10V Reference Before First Window:  Yes\n", strReport);
			Assert.Contains("   Input 1              : Angle Data\n", strReport);
			Assert.Contains("   Input 2              : CAIGN\n", strReport);
		}

		[Fact]
		public void ReadRefusesAnEmptyConfigurationAndVersionRuleNeeds52()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<CAS_Config/>");
			CCASConfiguration config = new CCASConfiguration();
			// A root with no children is refused. Loading a path that was never written to also
			// returns false rather than throwing.
			Assert.False(config.Read(doc.DocumentElement));
			Assert.False(config.Load(TempFile("missing.CASConfiguration.xml")));

			// "CAS 5.2" passes. A lower-case "cas 5.1" fails, and so does a bare "3.4" with no
			// prefix.
			config.Version = "CAS 5.2";
			Assert.True(config.Is52OrGreater());
			config.Version = "cas 5.1";
			Assert.False(config.Is52OrGreater());
			config.Version = "3.4";
			Assert.False(config.Is52OrGreater());
		}

		[Fact]
		public void ReadDropsNamelessEntriesAndTakesCycleAsCalculated()
		{
			XmlDocument doc = new XmlDocument();
			// The first DacOutput has no Channel attribute. Of the two Log entries, only the trace
			// one survives, as the count of one and the trace lookup show.
			doc.LoadXml("<CommonSettings CalcCyclesToLog=\"20\">" +
				"<DACOutputs DACReference=\"NoReference\"><DacOutput CalcName=\"PMAX\" /><DacOutput Channel=\"2\" CalcName=\"IMEP\" /></DACOutputs>" +
				"<LogList><Log Type=\"Parameter\" Name=\"PMAX\" Signal=\"Cyl1\" /><Log Type=\"Trace\" Trace=\"PresTrace\" Signal=\"Cyl2\" /></LogList>" +
				"<CommonAttributes><BurnCommonAttributes SourceOfPolyValue=\"Cycle\" /></CommonAttributes></CommonSettings>");
			CCommonSettings settings = new CCommonSettings();
			Assert.True(settings.Read(doc.DocumentElement));

			Assert.Equal(1, settings.DACOutputs.Count);
			// The kept output is found by its Channel value, "2".
			Assert.Equal("IMEP", settings.DACOutputs.Find("2").CalcName);
			Assert.Equal(1, settings.LogList.Count);
			Assert.Equal(new[] { "Cyl2" }, settings.LogList.GetTraceSignals("PresTrace"));
			// The stored text "Cycle" is read back as the Calculated source.
			Assert.Equal(PolytropicSources.Calculated, settings.CommonAttributes.BurnCommonAttributes.SourceOfPolyValue);
		}

		/// <summary>
		/// Copies of the Matlab and IRPM attributes written and read back into default common
		/// attributes: the Matlab input types and the IRPM averaging window are kept, and an input
		/// type changed on the original afterwards leaves the copy as it was.
		/// </summary>
		[Fact]
		public void CopiedMatlabAndIrpmAttributesAreSavedAndLoadedBack()
		{
			CMatlabCommonAttributes matlab = new CMatlabCommonAttributes();
			matlab.NumberOfInputs = 3;
			matlab.Inputs[0] = CMatlabCommonAttributes.InputTypes.Injector;
			matlab.Inputs[1] = CMatlabCommonAttributes.InputTypes.HeatRelease;
			matlab.Inputs[2] = CMatlabCommonAttributes.InputTypes.Raw;
			CIRPMCommonAttributes irpm = new CIRPMCommonAttributes();
			irpm.AveragingWindow = 50;
			XmlDocument doc = new XmlDocument();
			// Both Write calls add their elements under this one root, and CCommonAttributes.Read
			// picks up each of them from it.
			XmlNode root = doc.AppendChild(doc.CreateElement("CommonAttributes"));
			CMatlabCommonAttributes copy = (CMatlabCommonAttributes)matlab.Clone();
			// Changing the original after cloning checks that the copy keeps its own Inputs: the
			// assertion below still expects Raw in the third slot.
			matlab.Inputs[2] = CMatlabCommonAttributes.InputTypes.Volume;
			Assert.True(copy.Write(doc, root));
			Assert.True(((CIRPMCommonAttributes)irpm.Clone()).Write(doc, root));

			// A default object, so every asserted value must come from the XML just written.
			CCommonAttributes loaded = new CCommonAttributes();
			Assert.True(loaded.Read(root));
			Assert.Equal(new[] { CMatlabCommonAttributes.InputTypes.Injector, CMatlabCommonAttributes.InputTypes.HeatRelease, CMatlabCommonAttributes.InputTypes.Raw },
				new[] { loaded.MatlabCommonAttributes.Inputs[0], loaded.MatlabCommonAttributes.Inputs[1], loaded.MatlabCommonAttributes.Inputs[2] });
			Assert.Equal(50, loaded.IRPMCommonAttributes.AveragingWindow);
		}

		[Fact]
		public void SliderCrankSettingIsSavedAndLoadedBack()
		{
			string strFile = TempFile("slider.CASConfiguration.xml");
			CCASConfiguration config = MakeConfiguration();
			// The setting is switched on after the shared configuration is built, so only this
			// test's saved file carries it.
			config.CommonSettings.UsingSliderCrank = true;
			Assert.True(config.Save(strFile));
			CCASConfiguration loaded = new CCASConfiguration();
			Assert.True(loaded.Load(strFile));

			Assert.True(loaded.CommonSettings.UsingSliderCrank);
		}
	}
}
