/*
 * Round-trip and lookup tests for CInstruments. The first two tests build instruments in memory,
 * save them to XML in the temp folder and load them into a fresh CInstruments. A copy is also
 * saved and reloaded. The third test feeds Read a hand-written XML element with a nameless entry,
 * an unknown instrument type and one valid amplifier. The last test checks which lookups reach
 * which kinds of instrument.
 */
using System.IO;
using System.Xml;
using QUATETRA.Instruments;
using Xunit;

namespace Instruments.Tests
{
	public class InstrumentsTests
	{
		[Fact]
		public void InstrumentsSaveAndLoadBackEqual()
		{
			CInstruments instruments = new CInstruments();
			CRelativePressureTransducer relPressure = new CRelativePressureTransducer();
			relPressure.Name = "Cyl1";
			relPressure.Sensitivity = 16.5;
			instruments.RelativePressureTransducers.Add(relPressure);
			CAbsoluteGenericTransducer absGeneric = new CAbsoluteGenericTransducer();
			absGeneric.Name = "Temp";
			absGeneric.UnitType = "TEMPERATURE";
			absGeneric.Offset = 2.5;
			instruments.AbsoluteGenericTransducers.Add(absGeneric);
			CEncoder encoder = new CEncoder();
			encoder.Name = "Enc";
			encoder.PPR = EncoderPPRTypes.OnePer720;
			instruments.Encoders.Add(encoder);
			CChargeAmplifier chargeAmp = new CChargeAmplifier();
			CChargeAmplifierChannel channel = new CChargeAmplifierChannel();
			channel.Name = "1";
			channel.FilterTimeConstant = FilterTimeConstants.Long;
			chargeAmp.Channels.Add(channel);
			instruments.ChargeAmplifiers.Add(chargeAmp);

			// The loaded set is saved to a second file and both files are compared as text, so any
			// property that is written but not read back makes them differ.
			string strFile = Path.GetTempPath() + "\\instruments.xml";
			Assert.True(instruments.Save(strFile));
			CInstruments loaded = new CInstruments();
			Assert.True(loaded.Load(strFile));
			string strAgain = Path.GetTempPath() + "\\instruments2.xml";
			Assert.True(loaded.Save(strAgain));

			Assert.Equal(File.ReadAllText(strFile), File.ReadAllText(strAgain));
			// UnitType was never set on this transducer, so "PRESSURE" is what a relative pressure
			// transducer carries after the round trip.
			Assert.Equal("PRESSURE", loaded.RelativePressureTransducers.Find("Cyl1").UnitType);
			Assert.Equal(EncoderPPRTypes.OnePer720, loaded.Encoders[0].PPR);
			// No name was given to the charge amplifier, so the test relies on "1108" being its
			// name once loaded; the channel is then found by the name "1".
			Assert.Equal(FilterTimeConstants.Long, loaded.ChargeAmplifiers.Find("1108").Channels.Find("1").FilterTimeConstant);
		}

		[Fact]
		public void CopiedInstrumentsSaveAndLoadBackTheirTransducers()
		{
			CInstruments instruments = new CInstruments();
			CRelativePressureTransducer relPressure = new CRelativePressureTransducer();
			relPressure.Name = "Cyl1";
			instruments.RelativePressureTransducers.Add(relPressure);
			CAbsoluteGenericTransducer absGeneric = new CAbsoluteGenericTransducer();
			absGeneric.Name = "Temp";
			instruments.AbsoluteGenericTransducers.Add(absGeneric);

			string strFile = Path.GetTempPath() + "\\instruments-copy.xml";
			// Only the copy is saved, so the reloaded file shows which transducers the copy
			// constructor carried over.
			Assert.True(new CInstruments(instruments).Save(strFile));
			CInstruments loaded = new CInstruments();
			Assert.True(loaded.Load(strFile));

			Assert.NotNull(loaded.RelativePressureTransducers.Find("Cyl1"));
			Assert.NotNull(loaded.AbsoluteGenericTransducers.Find("Temp"));
		}

		[Fact]
		public void ReadSkipsNamelessAndUnknownInstruments()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Instruments><Instrument Type=\"Linear Amplifier\" Name=\"\" Gain=\"2\"/>" +
				"<Instrument Type=\"Thermometer\" Name=\"T\"/><Instrument Type=\"Linear Amplifier\" Name=\"Amp\" Gain=\"2\"/></Instruments>");
			CInstruments instruments = new CInstruments();

			// Read returns false here, yet it still keeps the one valid amplifier and drops both
			// the nameless entry and the Thermometer entry.
			Assert.False(instruments.Read(doc.DocumentElement));
			Assert.Equal(1, instruments.LinearAmplifiers.Count);
			Assert.Equal(2.0, instruments.LinearAmplifiers.Find("Amp").Gain);
			Assert.Null(instruments.FindInstrument("T"));
		}

		[Fact]
		public void FindTransducerReachesNegativeSensitivityButNotConditioners()
		{
			CInstruments instruments = new CInstruments();
			CNegativeSensitivityTransducer negSens = new CNegativeSensitivityTransducer();
			negSens.Name = "Needle";
			instruments.NegativeSensitivityTransducers.Add(negSens);
			CLinearAmplifier linearAmp = new CLinearAmplifier();
			linearAmp.Name = "Amp";
			instruments.LinearAmplifiers.Add(linearAmp);

			Assert.Same(negSens, instruments.FindTransducer("Needle"));
			// A linear amplifier is reached through FindConditioner, not FindTransducer.
			Assert.Null(instruments.FindTransducer("Amp"));
			Assert.Same(linearAmp, instruments.FindConditioner("Amp"));
		}
	}
}
