using System;
using System.Collections;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;
using static Tests.Shared.CalculationTestSupport;

namespace Tests.Cas
{
	/// <summary>
	/// A made test of one cylinder, as CAS logs it: the configuration, the data files of the cylinder
	/// and the calculations run on them as CProcess runs them.
	/// </summary>
	public static class CasTestData
	{
		/// <summary> Samples a cycle: one a degree from -180 deg (the cycle begin) on. </summary>
		public const int Samples = 720;
		/// <summary> Seconds a sample at 2000 rpm with 360 samples a revolution. </summary>
		public const double SampleTime = 60.0 / (2000 * 360);

		/// <summary>
		/// A four-stroke engine with Cylinder1 (alias Cyl1, the default geometry, valves closed from
		/// -180 to 180 deg) wired through a charge amplifier to a relative pressure transducer, pegged
		/// to a value, and an encoder.
		/// </summary>
		public static CCASConfiguration MakeConfiguration()
		{
			CCASConfiguration config = new CCASConfiguration();
			config.Engine.StrokeType = EngineStrokeTypes.FourStroke;
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			cylinder.IntakeValveClose = -180;
			cylinder.ExhaustValveOpen = 180;
			config.Engine.Cylinders.Add(cylinder);
			config.Engine.Refresh();

			CRelativePressureTransducer transducer = new CRelativePressureTransducer();
			transducer.Name = "Kistler";
			transducer.Sensitivity = 16.5;
			config.Instruments.RelativePressureTransducers.Add(transducer);
			CEncoder encoder = new CEncoder();
			encoder.Name = "Enc";
			encoder.CDM = 360;
			config.Instruments.Encoders.Add(encoder);

			CChargeAmplifier amplifier = new CChargeAmplifier();
			amplifier.Name = "Amp";
			config.Instruments.ChargeAmplifiers.Add(amplifier);

			CWire wire = new CWire();
			wire.Alias = "Cyl1";
			wire.TestObject = cylinder;
			wire.Conditioner = amplifier;
			wire.Type = WireTypes.Analog;
			wire.RangeMaximum = 1e7;
			wire.Transducer = transducer;
			wire.Pegging.Type = PeggingTypes.Value;
			wire.Pegging.Angle = -180;
			wire.Pegging.Window = 10;
			config.Wiring.Wires.Add(wire);
			config.Refresh();
			return config;
		}

		/// <summary>
		/// Writes the data files of Cylinder1 into strDir: PresTrace.Cyl1.001 with the given
		/// cycles, its angle index tqca.Cyl1.001 and its time index trtime.Cyl1.001 (2000 rpm).
		/// </summary>
		public static void WriteCylinder(string strDir, float[][] afPressure)
		{
			float[][] afAngles = new float[1][];
			afAngles[0] = new float[Samples];
			float[][] afTimes = new float[afPressure.Length][];
			for (int iCycle = 0; iCycle < afPressure.Length; iCycle++)
			{
				afTimes[iCycle] = new float[Samples];
				for (int i = 0; i < Samples; i++)
				{
					afAngles[0][i] = i - 180;
					afTimes[iCycle][i] = (float)((iCycle * Samples + i) * SampleTime);
				}
			}
			Write(strDir + "\\tqca.Cyl1.001", afAngles, null);
			Write(strDir + "\\trtime.Cyl1.001", afTimes, null);
			Write(strDir + "\\PresTrace.Cyl1.001", afPressure, delegate(CCASDataFile file)
			{
				file.AngleFile = "tqca.Cyl1.001";
				file.TimeFile = "trtime.Cyl1.001";
				file.Cyl1Offset2 = 0;
			});
		}

		private delegate void Indexing(CCASDataFile file);

		private static void Write(string strFile, float[][] afData, Indexing indexing)
		{
			CCASDataFile file = new CCASDataFile();
			file.RecordLength = (uint)(afData.Length * afData[0].Length);
			file.BlockSize = (uint)afData[0].Length;
			file.DataType = "FLOAT";
			if (indexing != null)
				indexing(file);
			file.DataBin = afData;
			file.Write(strFile);
		}

		/// <summary>
		/// Runs the calculations on Cylinder1 as CProcess does: each is added with its dependencies
		/// (the list growing as they are found), then each whose parents are done is processed from
		/// strSource, logging its result into strDestination. Returns the errors counted; all holds
		/// every calculation run.
		/// </summary>
		public static int Run(CCalculations calculations, CCASConfiguration config, CCASConfiguration oldConfig,
			string strSource, string strDestination, ArrayList messages, out CCalculation[] all, params CCalculation[] calcs)
		{
			CTestObject cylinder = config.Engine.Cylinders[0];
			CCalculationCollection calcList = new CCalculationCollection();
			foreach (CCalculation calc in calcs)
			{
				calc.InputSignals.Add(cylinder);
				calc.Configuration = config;
				calc.OldConfiguration = oldConfig;
				calcList.Add(calc);
			}
			int iErrors = 0;
			for (int i = 0; i < calcList.Count; i++)
				iErrors += calcList[i].AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);

			all = new CCalculation[calcList.Count];
			for (int i = 0; i < all.Length; i++)
			{
				all[i] = calcList[i];
				all[i].Log = true;
				all[i].Units = new CUnits();
				all[i].Source = strSource + "\\";
				all[i].Destination = strDestination;
			}
			ArrayList processed = new ArrayList();
			for (int iProcessed = -1; iProcessed < processed.Count; )
			{
				iProcessed = processed.Count;
				foreach (CCalculation calc in all)
				{
					bool bReady = calc.Status == CalculationStatus.Ready && !processed.Contains(calc);
					for (int i = 0; i < calc.Parents.Count; i++)
						bReady &= calc.Parents[i].Status == CalculationStatus.Done;
					if (bReady)
					{
						processed.Add(calc);
						iErrors += calc.Process(calcList, Display(messages), 0);
					}
				}
			}
			return iErrors;
		}

		/// <summary> The cycles of a logged result file, or null where none was logged. </summary>
		public static float[][] Logged(string strDestination, string strFile)
		{
			CCASDataFile file = new CCASDataFile();
			return file.ReadEx(strDestination + "\\" + strFile) ? file.DataBin : null;
		}
	}
}
