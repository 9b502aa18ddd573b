/*
 * Drives the projection library through its app and engine wrappers, with a temporary folder per
 * test instance set as the geodata override so that each test can make a geoid file present or
 * absent. The constructor initializes the library and sets that override before any query. Zones
 * are selected on fresh engines, written into DC files through WriteDc, then either loaded back
 * into another engine or converted to CFG. Projected results are checked against ProjNet's UTM
 * transform, and failures are checked through the wrappers' last-error calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ConstProjectionNS;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Xunit;

/// <summary>
/// The projection library as its wrappers give it: the coordinate-system database, zone selection,
/// DC files and their conversion to CFG.
/// </summary>
public class ProjectionLibraryTests
{
	/// <summary>
	/// A GUID makes the folder unique to each instance, so geoid files and DC files written by one
	/// test are never seen by another.
	/// </summary>
	private readonly string m_Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dm-projection-" + Guid.NewGuid().ToString("N"))).FullName;
	private readonly NorlavexProjectionDllApp m_App = NorlavexProjectionDllApp.GetApp();

	public ProjectionLibraryTests()
	{
		// Initialization must succeed before the override and every database query, and the
		// override follows it so geoid lookups use this folder.
		Assert.True(m_App.InitializeNorlavexProjectionDll(false, ""));
		m_App.SetGeodataDirectoryOverride(m_Folder);
	}

	private NorlavexProjectionDllEngine SelectZone(string group, string zone, string datum)
	{
		// Each call gets a fresh engine from an empty coordinate-system struct and no geoid.
		// Asserting the selection makes a bad zone fail here rather than at a later write.
		NorlavexProjectionDllEngine engine = m_App.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
		Assert.True(engine.SelectZoneRecord(group, zone, datum, ""));
		return engine;
	}

	/// <summary>Writes a DC file of the records that the writer puts in, and answers its path.</summary>
	private string WriteDc(string name, Action<CDcFile> write)
	{
		string path = Path.Combine(m_Folder, name);
		// Create must succeed before the writer adds records, and Close comes after so the file is
		// complete before it is read back or converted.
		CDcFile file = new CDcFile();
		Assert.True(file.Create(new CStringWrapper { Text = path }));
		write(file);
		file.Close();
		return path;
	}

	[Fact]
	public void DatabaseListsZoneGroupsZonesDatumsAndGeoids()
	{
		List<string> groups = new List<string>(), zones = new List<string>(), datums = new List<string>();
		List<string> geoids = new List<string>(), geoidFiles = new List<string>();
		StringBuilder geoid = new StringBuilder(50);
		// An empty file is enough for the scan below to list the geoid by its bare name and its
		// full path.
		File.WriteAllText(Path.Combine(m_Folder, "EGM96.ggf"), "");

		m_App.GetZoneGroupNames(groups);
		m_App.GetZoneNames("UTM South", zones);
		m_App.GetDatumNames(datums);
		m_App.GetAllGgfFiles(geoids, geoidFiles);
		m_App.GetSelectedZoneGeoidName("France", "Lambert 93", geoid, 50);

		Assert.Equal(new[] { "UTM North", "UTM South", "Germany", "France", "Local" }, groups);
		Assert.Equal(new[] { "Zone 33 South", "Zone 56 South" }, zones);
		Assert.Equal(new[] { "WGS 1984", "ETRS 1989", "DHDN", "ED 1950" }, datums);
		Assert.Equal(new[] { "EGM96" }, geoids);
		Assert.Equal(new[] { Path.Combine(m_Folder, "EGM96.ggf") }, geoidFiles);
		Assert.Equal("RAF09", geoid.ToString());

		int hr;
		// Re-initializing with a database path that does not exist returns false, and the reason
		// is read from GetLastDllError. This comes after the queries, which run against the
		// database from the constructor.
		Assert.False(m_App.InitializeNorlavexProjectionDll(true, Path.Combine(m_Folder, "none.dat")));
		Assert.Equal(NorlavexProjectionError.tpdError_CsdDatabaseFileDoesNotExist, m_App.GetLastDllError(out hr));
	}

	[Fact]
	public void ZoneSelectionNeedsADatumAndTheGeoidsFile()
	{
		NorlavexProjectionDllEngine engine = m_App.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
		StringBuilder missing = new StringBuilder(50);
		int hr;

		// Without a datum, Local/Mercator is refused, while the UTM zones below select with an
		// empty datum.
		Assert.False(engine.PreSelectZoneRecord("Local", "Mercator", "", ""));
		Assert.Equal(NorlavexProjectionError.tpdError_CsdNoDatum, engine.GetLastProjectionError(out hr));
		Assert.True(engine.PreSelectZoneRecord("Local", "Mercator", "ED 1950", ""));

		// EGM96 is named but its file is not yet in the override folder. The hr from the error
		// call is passed on so the library can name the missing file.
		Assert.False(engine.SelectZoneRecord("UTM North", "Zone 32 North", "", "EGM96"));
		Assert.Equal(NorlavexProjectionError.tpdError_TformGeoidFilesNotExist, engine.GetLastProjectionError(out hr));
		m_App.GetMissingFilesString(NorlavexProjectionError.tpdError_TformGeoidFilesNotExist, hr, missing, 50);
		Assert.Equal("EGM96.ggf", missing.ToString());

		File.WriteAllText(Path.Combine(m_Folder, "EGM96.ggf"), "");
		// After the file is written, the same selection passes; an unknown zone still fails at
		// preselection.
		Assert.True(engine.SelectZoneRecord("UTM North", "Zone 32 North", "", "EGM96"));
		Assert.False(engine.PreSelectZoneRecord("UTM North", "Zone 99 North", "", ""));
	}

	[Fact]
	public void SelectedZoneWrittenToADcLoadsBackAndProjectsAsProjNet()
	{
		NorlavexProjectionDllEngine engine = SelectZone("UTM North", "Zone 32 North", "");
		string dc = WriteDc("site.dc", file =>
		{
			// The iAzimuthDirection of 2 written here is what comes back as bSouthAzimuth 1 in the
			// assertion below.
			Assert.True(file.WriteCOGOSettingsRecord(new tDC_COGOSETTINGSRecord { iAzimuthDirection = 2, iGridOrientation = 1 }));
			Assert.True(engine.WriteProjectionRecordsToDCFile(file, 0, 0, 1, "", false));
		});

		NorlavexProjectionDllEngine loaded = m_App.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
		TDSPROJECTION_COORDSYSTEM_STRUCT cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
		Assert.True(loaded.GetCoordinateSystemFromDC(dc, ref cs));
		Assert.True(loaded.PreLoadCoordinateSystem(ref cs));
		Assert.True(loaded.LoadCoordinateSystem(cs));
		// The struct is cleared before reading the engine's own state, so the assertions check
		// what was loaded rather than what was parsed from the DC.
		cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
		loaded.GetCoordinateSystemDataStructure(ref cs);

		Assert.Equal("UTM North/Zone 32 North/WGS 1984", cs.wzZoneGroupName + "/" + cs.wzZoneName + "/" + cs.wzDatumName);
		Assert.Equal((ushort)csdRecordTypes.csdTransverseMercatorZone, cs.wZoneType);
		Assert.Equal(1, (int)cs.bSouthAzimuth);
		Assert.Equal("", cs.wzGeoidName);

		double lat, lng, height;
		// The input is northing 5400000 and easting 480000, and the output comes back in radians.
		// ProjNet takes (easting, northing) and returns (longitude, latitude), so expected[1] is
		// compared with lat.
		Assert.True(loaded.TransformCoordinate(NorlavexCoordinateTypes.tpdOrientatedNEE, 5400000, 480000, 100,
			NorlavexCoordinateTypes.tpdWGS84LLH, out lat, out lng, out height));
		double[] expected = new CoordinateTransformationFactory().CreateFromCoordinateSystems(ProjectedCoordinateSystem.WGS84_UTM(32, true),
			GeographicCoordinateSystem.WGS84).MathTransform.Transform(new double[] { 480000, 5400000 });
		Assert.Equal(expected[1], lat * 180 / Math.PI, 9);
		Assert.Equal(expected[0], lng * 180 / Math.PI, 9);
	}

	[Fact]
	public void RecordStringFieldsAreEditedInPlaceAndWrittenToTheDc()
	{
		tDC_D9OBSERVATIONRecord observation = new tDC_D9OBSERVATIONRecord();
		observation.sTargetPoint.SetText("P1");
		observation.sDerivationCode.SetText("MTA");
		observation.dSlopeDistance = 12.5;
		CStringWrapper target = observation.sTargetPoint;
		// The assertion below expects P2, so setting the wrapper taken from the field changes the
		// record itself.
		target.Text = "P2";

		string dc = WriteDc("observation.dc", file => Assert.True(file.WriteObservationRecord(observation)));

		Assert.Equal("P2", observation.sTargetPoint.GetText());
		// The observation is written as one tab-separated line: the record's name, then name=value
		// fields.
		string[] fields = File.ReadAllLines(dc).Single().Split('\t');
		Assert.Equal("D9OBSERVATION", fields[0]);
		Assert.Contains("sTargetPoint=P2", fields);
		Assert.Contains("sDerivationCode=MTA", fields);
		Assert.Contains("dSlopeDistance=12.5", fields);
	}

	[Fact]
	public void ConvertDcToCfgWritesTheCoordinateSystemOrSaysWhyNot()
	{
		NorlavexProjectionDllEngine engine = SelectZone("Germany", "Gauss-Krueger 3", "");
		string dc = WriteDc("site.dc", file => Assert.True(engine.WriteProjectionRecordsToDCFile(file, 0, 0, 1, "", false)));
		string cfg = Path.Combine(m_Folder, "site.cfg");

		Assert.Equal(NorlavexDCToCFGResult.tpdCfgSUCCESS, m_App.ConvertDCToCFG(dc, cfg));
		string[] lines = File.ReadAllLines(cfg);
		Assert.Contains("wzZoneName=Gauss-Krueger 3", lines);
		Assert.Contains("wDatumType=515", lines);
		Assert.Contains("dTranslateX=598.1", lines);
		Assert.Contains("dOriginEast=3500000", lines);

		string scaleOnly = WriteDc("scale.dc", file =>
		{
			// A scale-only projection is refused as unsupported. A DC holding only a grid position
			// gives CALIBRATION_NOT_BY_SCS900, and a DC that does not exist gives FILE_IO_ERROR;
			// all three use the same CFG path.
			file.WriteProjectionRecord(new tDC_PROJECTIONRecord { eProjType = eDcProjectionType.pjScaleOnly, dScaleFactor = 1 });
			file.WriteCoordSystemRecord(new tDC_COORDINATE_SYSTEMRecord { eCoordOption = eDcCoordSystemOption.csScaleOnly });
		});
		string noSystem = WriteDc("points.dc", file => file.WritePositionRecord(new tDC_GRID_POSITIONRecord { dNorthing = 1 }));
		Assert.Equal(NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_PROJECTION_TYPE, m_App.ConvertDCToCFG(scaleOnly, cfg));
		Assert.Equal(NorlavexDCToCFGResult.tpdCfgCALIBRATION_NOT_BY_SCS900, m_App.ConvertDCToCFG(noSystem, cfg));
		Assert.Equal(NorlavexDCToCFGResult.tpdCfgFILE_IO_ERROR, m_App.ConvertDCToCFG(Path.Combine(m_Folder, "none.dc"), cfg));
	}
}
