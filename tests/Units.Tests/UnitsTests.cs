/*
 * Runs xUnit facts against CUnits. They cover loading and saving its XML file in a fresh temporary
 * folder, adding, editing and deleting user conversions, reading saved XML back, converting
 * values, and refreshing display units. Each fact builds its own CUnits from a file path or from
 * LoadDefaults, so no state passes between tests. The expected numbers fix the conversion rule: a
 * value is scaled and offset through the unit type's system unit.
 */
using System;
using System.IO;
using System.Xml;
using QUATETRA.Units;
using Xunit;

namespace Units.Tests
{
	public class UnitsTests
	{
		/// <summary>
		/// A fresh folder per test; the code joins folder and file name with a backslash, as it does.
		/// </summary>
		private static string TempFile(string strName)
		{
			// The "N" format gives 32 hex digits without hyphens, so each call gets its own folder
			// and parallel tests never share a file.
			string strDir = Path.Combine(Path.GetTempPath(), "Units.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir + "\\" + strName;
		}

		/// <summary>
		/// A conversion as the unit conversion dialog makes it: user defined.
		/// </summary>
		private static CUnitConversion UserConversion(string strName, double dScale, string strUnitType, string strSIUnit)
		{
			// Offset and Comment keep whatever the constructor gives them, and the tests set them
			// afterwards where needed.
			CUnitConversion conversion = new CUnitConversion();
			conversion.Name = strName;
			conversion.Scale = dScale;
			conversion.UnitType = strUnitType;
			conversion.SIUnit = strSIUnit;
			return conversion;
		}

		[Fact]
		public void UserConversionsAreAddedEditedDeletedSavedAndReadBack()
		{
			string strFile = TempFile("QUATETRA.Units.xml");
			CUnits units = new CUnits();
			// Load is expected to succeed even though the file does not exist yet, and the count
			// it yields is the defaults baseline for the later count check.
			Assert.True(units.Load(strFile));
			int nDefaults = units.Conversions.Count;

			units.Conversions.Add(UserConversion("furlong", 201.168, "LENGTH", "m"));
			units.Conversions.Add(UserConversion("knot", 0.5144, "SPEED", "m/s"));
			// Edit as CUnitsForm does: the dialog's edited copy replaces the conversion of its name.
			CUnitConversion edited = (CUnitConversion)units.Conversions.Find("furlong").Clone();
			edited.Scale = 201.17;
			edited.Comment = "Furlongs";
			// Deleting before adding the edited copy leaves one entry named furlong: the defaults
			// plus furlong and knot, minus knot, gives nDefaults + 1 after the reload.
			units.Conversions.Delete("furlong");
			units.Conversions.Add(edited);
			units.Conversions.Delete("knot");
			Assert.True(units.Save(strFile));

			CUnits loaded = new CUnits();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(nDefaults + 1, loaded.Conversions.Count);
			CUnitConversion furlong = loaded.Conversions.Find("furlong");
			Assert.True(furlong.UserDefined);
			Assert.Equal(201.17, furlong.Scale);
			Assert.Equal("Furlongs", furlong.Comment);
			Assert.Contains("furlong", loaded.GetUserUnits("LENGTH").ToArray());
			Assert.Null(loaded.Conversions.Find("knot"));
		}

		[Fact]
		public void LoadPutsSystemConversionsBackButKeepsTheSavedDisplayUnit()
		{
			string strFile = TempFile("QUATETRA.Units.xml");
			// The file gives bar a scale of 1 and makes psi the PRESSURE display unit. Load is
			// expected to restore bar's real scale and system flag while keeping psi.
			File.WriteAllText(strFile, "<?xml version=\"1.0\"?><Units><UnitConversions><UnitConversion SystemUnit=\"bar\" Scale=\"1\" UnitType=\"PRESSURE\" SIUnit=\"Pa\" /></UnitConversions>"
				+ "<DisplayUnits><DisplayUnit UnitType=\"PRESSURE\" DisplayAs=\"psi\" /></DisplayUnits></Units>");

			CUnits units = new CUnits();
			Assert.True(units.Load(strFile));

			Assert.Equal(100000, units.Conversions.Find("bar").Scale);
			Assert.False(units.Conversions.Find("bar").UserDefined);
			Assert.Equal("psi", units.DisplayUnits.Find("PRESSURE").DisplayUnit);
		}

		/// <summary>
		/// The saved units read back from their XML: system conversions stay system ones and a
		/// user's conversion stays user defined.
		/// </summary>
		[Fact]
		public void SavedConversionsReadBackAsSystemOrUserDefined()
		{
			string strFile = TempFile("QUATETRA.Units.xml");
			CUnits units = new CUnits();
			units.LoadDefaults();
			units.Conversions.Add(UserConversion("furlong", 201.168, "LENGTH", "m"));
			Assert.True(units.Save(strFile));

			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			CUnits read = new CUnits();
			// Read takes the document element directly rather than a path, so this checks the XML
			// that Save writes.
			Assert.True(read.Read(doc.DocumentElement));
			Assert.False(read.Conversions.Find("bar").UserDefined);
			Assert.False(read.Conversions.Find("deg F").UserDefined);
			Assert.True(read.Conversions.Find("furlong").UserDefined);
		}

		[Fact]
		public void ConversionsScaleThenOffsetThroughTheSystemUnit()
		{
			CUnits units = new CUnits();
			units.LoadDefaults();
			units.Conversions.Add(UserConversion("flat", 0, "FLAT", "f"));
			units.Conversions.Find("flat").Offset = 5;

			// 20 deg C plus an offset of 273.15 gives 293.15. 200 kPa is 200000 Pa, which divided
			// by bar's 100000 gives 2. Both are compared to 9 decimal places.
			Assert.Equal(293.15, units.ConvertUserToSystem(20, "deg C"), 9);
			Assert.Equal(20, units.ConvertSystemToUser(293.15, "deg C"), 9);
			Assert.Equal(2, units.ConvertUserToUser(200, "kPa", "bar"), 9);
			// An unknown unit passes the value through; a zero scale only removes the offset.
			Assert.Equal(42, units.ConvertUserToSystem(42, "parsec"));
			// 12 minus the offset of 5 gives 7.
			Assert.Equal(7, units.ConvertSystemToUser(12, "flat"));
		}

		[Fact]
		public void RefreshGivesANewUnitTypeADisplayUnitAndDropsAnEmptyOne()
		{
			CUnits units = new CUnits();
			units.LoadDefaults();
			units.Conversions.Add(UserConversion("knot", 0.5144, "SPEED", "m/s"));
			// SPEED has no display unit until Refresh, which is expected to pick its only
			// conversion, knot, while PRESSURE keeps bar.
			units.Refresh();
			Assert.Equal("knot", units.DisplayUnits.Find("SPEED").DisplayUnit);
			Assert.Equal("bar", units.DisplayUnits.Find("PRESSURE").DisplayUnit);

			units.Conversions.Delete("knot");
			units.Refresh();
			Assert.Null(units.DisplayUnits.Find("SPEED"));
		}

		[Fact]
		public void DeltaFahrenheitPoundForcePerRadianAndJoulesPerRadianPerLitreConvertToSystemUnits()
		{
			CUnits units = new CUnits();
			units.LoadDefaults();

			// 9 del F times 5/9 gives 5 with no offset, unlike deg F. One lbf/rad is expected as
			// 4.448222, and one J/rad/lit as 1000, matching a litre being a thousandth of a cubic
			// metre.
			Assert.Equal(5, units.ConvertUserToSystem(9, "del F"), 9);
			Assert.Equal(4.448222, units.ConvertUserToSystem(1, "lbf/rad"), 9);
			Assert.Equal(1000, units.ConvertUserToSystem(1, "J/rad/lit"), 6);
		}
	}
}
