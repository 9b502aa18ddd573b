/*
 * Checks the point manager on a site rebuilt for each test: three control points from a file, a
 * job line and one measured point. All of them go straight into the shared shape database once a
 * session has started and stopped. Each test makes a new manager over that data and drives its
 * sorting, search, kind filters, moves, saves and deletes. It then reads the database and the
 * control file to see the effects.
 */
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

public class PointManagerTests
{
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	private string m_ControlFile;

	/// <summary>
	/// Starts the program on a site whose control file holds P1, A2 and Z3, with a job holding a line
	/// (L1, L2) and a point M1 measured with a 2 m target, 0.3 m of fill; the point manager lists them by name.
	/// </summary>
	private SCS900PointManager OpenSite()
	{
		// The session only starts and stops the program; everything below goes into the database
		// directly.
		Session session = new Session().Run("quit");
		SiteSettings.Instance.SetSiteName("Site");
		Directory.CreateDirectory(Path.Combine(session.DataFolder, "Site"));
		// Rows read name, north, east, code, an empty field, elevation: P1 at north 1000.5, A2
		// (code BM) at 1010, Z3 at 990.
		m_ControlFile = session.WriteFile(Path.Combine("Site", "Control.cl2"), "P1,1000.5,2000.25,CP,,10", "A2,1010,2010,BM,,11", "Z3,990,1990,CP,,9");
		JobDatabaseTests.LoadControlPoints(m_ControlFile);
		JobDatabaseTests.SaveJobLine(session.DataFolder, "Fence");
		IGCPoint measured = Db.CreateJobPoint(new NLLocation(1995, 1005, 12), "M1");
		Assert.True(Db.SetAttributeValue(measured, PointAttributes.DataGroup, jobDataGroup.GPS));
		Assert.True(Db.SetAttributeValue(measured, PointAttributes.Description, "TOP"));
		Assert.True(Db.SetAttributeValue(measured, PointAttributes.TsRawData, new JOB_TS_RAW_DATA { dTargetHeight = 2 }));
		Assert.True(Db.SetAttributeValue(measured, PointAttributes.CutFill, new JOB_CUTFILL { dCutFill = 0.3 }));

		SCS900PointManager manager = new SCS900PointManager();
		// Rows sort by name, A2, M1, P1, Z3, with A2 current; the line's points are not rows.
		manager.SortByDefaultPostInit();
		return manager;
	}

	private static string[] Names(SCS900PointManager manager)
	{
		return manager.SortedPointList.Select(item => item.pointRecord.Name).ToArray();
	}

	private static IPointItem Row(SCS900PointManager manager, string name)
	{
		// Matches the name exactly, so "p1" and "P1" are different rows; First throws if no row
		// has the name.
		return manager.SortedPointList.First(item => item.pointRecord.Name == name);
	}

	private static EditedPoint Edit(IPointItem item, ColumnType column, object value)
	{
		EditedPoint edited = new EditedPoint { originalPoint = item };
		edited.changedFields[column] = value;
		return edited;
	}

	private string[] FileNames()
	{
		return File.ReadAllLines(m_ControlFile).Select(line => line.Split(',')[0]).ToArray();
	}

	[Fact]
	public void PointManagerListsSearchesAddsSavesAndDeletesTheJobsPoints()
	{
		SCS900PointManager manager = OpenSite();

		Assert.Equal(new[] { "A2", "M1", "P1", "Z3" }, Names(manager));
		Assert.Equal("A2", manager.GetCurrentPoint().pointRecord.Name);
		manager.SetColumnSorting(PointManagerColumnMappings.Elevation.ToString(), GCSortOrders.Descending);
		// With elevations high to low, "cp" matches the CP code of P1 (10) and Z3 (9) regardless
		// of case; the first match becomes current, so one step lands on Z3.
		manager.FindPoints("cp", true);
		Assert.Equal(new[] { "P1", "Z3" }, Names(manager));
		Assert.True(manager.MoveNextPoint());
		Assert.Equal("Z3", manager.GetCurrentPoint().pointRecord.Name);

		Assert.NotNull(manager.AddPoint(PointTypeFilter.ControlPoints, "N4", "CP", new NLLocation(2020, 1020, 12)));
		// The new point joins the searched list in elevation order, N4 at 12 before P1 at 10.
		Assert.Equal(new[] { "N4", "P1", "Z3" }, Names(manager));
		Assert.Equal(1020, Db.GetPointByName("N4").Location.y);

		EditedPoint edited = Edit(Row(manager, "Z3"), ColumnType.PointName, "Z4");
		edited.changedFields[ColumnType.Northing] = 995.0;
		Assert.True(manager.SavePoint(edited));
		Assert.Null(Db.GetPointByName("Z3"));
		Assert.Equal(995, Db.GetPointByName("Z4").Location.y);
		Assert.Equal(1990, Db.GetPointByName("Z4").Location.x);

		Assert.True(manager.DeletePointItem(Row(manager, "P1")));
		Assert.Null(Db.GetPointByName("P1"));
		Assert.Equal(new[] { "N4", "Z4" }, Names(manager));
		// N4 was appended and Z3's row rewritten as Z4 after it, so with P1 gone the file reads
		// A2, N4, Z4.
		Assert.Equal(new[] { "A2", "N4", "Z4" }, FileNames());
	}

	[Fact]
	public void SettingsChooseTheKindsShownAndTheSearchMatchesNameOrCodeOfThoseOnly()
	{
		SCS900PointManager manager = OpenSite();
		string stakeout = Path.Combine(Path.GetDirectoryName(m_ControlFile), "Stakeout.csv");
		File.WriteAllLines(stakeout, new[] { "S1,1001,2001,CP,,10" });
		// The CSV's S1 counts as a design point: below, it shows only while design points are
		// shown.
		CsvDocument document = (CsvDocument)GCDocumentManager.Instance.CreateDocument(GCDocumentType.CSV);
		Assert.True(document.OpenDocument(stakeout, true));
		Assert.True(Db.AddDocument(document, null));
		manager.UpdateSortedPointList();
		Assert.Equal(new[] { "A2", "M1", "P1", "S1", "Z3" }, Names(manager).OrderBy(name => name));

		PointManagerSettingsArgs.ShowMeasurePoints.SetBoolValue(false);
		PointManagerSettingsArgs.ShowDesignPoints.SetBoolValue(false);
		PointManagerSettingsArgs.ShowStakeoutPoints.SetBoolValue(false);
		manager.UpdateCurrentFilter();
		Assert.Equal(new[] { "A2", "P1", "Z3" }, Names(manager).OrderBy(name => name));

		PointManagerSettingsArgs.ShowMeasurePoints.SetBoolValue(true);
		PointManagerSettingsArgs.ShowControlPoints.SetBoolValue(false);
		manager.UpdateCurrentFilter();
		Assert.Equal(new[] { "M1" }, Names(manager));

		PointManagerSettingsArgs.ShowDesignPoints.SetBoolValue(true);
		manager.UpdateCurrentFilter();
		Assert.Equal(new[] { "M1", "S1" }, Names(manager).OrderBy(name => name));
		// Search reaches only the kinds shown: "cP" finds S1 by code but not the hidden P1 and Z3,
		// "m" finds M1 by name, and an empty search gives both shown points.
		Assert.Equal(new[] { "S1" }, Names(manager.FindPoints("cP", true)));
		Assert.Equal(new[] { "M1" }, Names(manager.FindPoints("m", true)));
		Assert.Equal(2, manager.FindPoints(string.Empty, true).Count);

		// The workflow's control-points-only switch shows the control points alone, though
		// ShowControlPoints is off.
		PointManagerWorkflowArgs.ControlPointsOnly.SetBoolValue(true);
		manager.UpdateCurrentFilter();
		Assert.Equal(new[] { "A2", "P1", "Z3" }, Names(manager).OrderBy(name => name));

		// A staked-out point is read in with the staked-out points.
		PointManagerWorkflowArgs.ControlPointsOnly.SetBoolValue(false);
		PointManagerSettingsArgs.ShowStakeoutPoints.SetBoolValue(true);
		manager.UpdateCurrentFilter();
		Assert.True(Db.SetAttributeValue(Db.CreateJobPoint(new NLLocation(1990, 1000, 10), "K1"), PointAttributes.DataGroup, jobDataGroup.Stakeout));
		// K1 was saved after the filter update and appears once the list is rebuilt.
		manager.UpdateSortedPointList();
		Assert.Equal(new[] { "K1", "M1", "S1" }, Names(manager).OrderBy(name => name));
	}

	private static string[] Names(PointItemCollection items)
	{
		return items.Select(item => item.pointRecord.Name).ToArray();
	}

	[Fact]
	public void ColumnsSortNumbersAsNumbersAndTheSortHoldsThroughASearch()
	{
		SCS900PointManager manager = OpenSite();

		manager.SetColumnSorting(PointManagerColumnMappings.Northing.ToString(), GCSortOrders.Ascending);
		// Northings sort as numbers: 990, 1000.5, 1005, 1010.
		Assert.Equal(new[] { "Z3", "P1", "M1", "A2" }, Names(manager));
		manager.SetColumnSorting(PointManagerColumnMappings.PointCode.ToString(), GCSortOrders.Descending);
		Assert.Equal("M1", Names(manager)[0]);
		manager.SetColumnSorting(PointManagerColumnMappings.Northing.ToString(), GCSortOrders.Ascending);
		manager.FindPoints("p", true);
		// The northing order holds through the search: "p" matches P1 by name and M1 (TOP) and Z3
		// (CP) by code, but not A2 (BM).
		Assert.Equal(new[] { "Z3", "P1", "M1" }, Names(manager));
		manager.FindPoints(string.Empty, true);
		Assert.Equal(new[] { "Z3", "P1", "M1", "A2" }, Names(manager));
	}

	[Fact]
	public void NextAndPreviousStopAtTheEndsOfTheList()
	{
		SCS900PointManager manager = OpenSite();

		Assert.False(manager.MovePreviousPoint());
		Assert.Null(manager.GetPreviousPoint());
		// Three steps from A2 reach Z3, the last of four rows; a fourth step fails.
		Assert.True(manager.MoveNextPoint() && manager.MoveNextPoint() && manager.MoveNextPoint());
		Assert.Equal("Z3", manager.GetCurrentPoint().pointRecord.Name);
		Assert.False(manager.MoveNextPoint());
		Assert.True(manager.MovePreviousPoint());
		Assert.Equal("P1", manager.GetCurrentPoint().pointRecord.Name);

		// Deleting the last point makes the one before it current.
		Assert.True(manager.MoveNextPoint());
		Assert.True(manager.DeletePointItem(manager.GetCurrentPoint()));
		Assert.True(manager.MovePreviousPoint());
		Assert.Equal("M1", manager.GetCurrentPoint().pointRecord.Name);
	}

	[Fact]
	public void RenameToAnExistingNameLeavesThatNameToItsPointAndAnEmptyNameIsIgnored()
	{
		SCS900PointManager manager = OpenSite();
		IGCPoint measured = Db.GetPointByName("M1");

		Assert.True(manager.SavePoint(Edit(Row(manager, "Z3"), ColumnType.PointName, "p1")));
		Assert.Equal(1, Db.GetDuplicatePointCount());
		// Z3 renamed "p1" counts as a duplicate of P1, so names compare without case; looking up
		// "P1" still gives the original at north 1000.5, and the renamed row goes to the end of
		// the file.
		Assert.Equal(1000.5, Db.GetPointByName("P1").Location.y);
		Assert.Equal(new[] { "P1", "A2", "p1" }, FileNames());
		// Deleting the set-aside duplicate leaves the name to its point.
		Assert.True(manager.DeletePointItem(Row(manager, "p1")));
		Assert.Equal(1000.5, Db.GetPointByName("P1").Location.y);

		// M1 takes the control point A2's name, but a lookup of A2 still gives the control point.
		Assert.True(manager.SavePoint(Edit(Row(manager, "M1"), ColumnType.PointName, "A2")));
		Assert.Equal("A2", measured.Name);
		Assert.True(Db.GetPointByName("A2").IsControlPoint());

		Assert.True(manager.SavePoint(Edit(manager.SortedPointList.First(item => item.pointRecord == measured), ColumnType.PointName, string.Empty)));
		Assert.Equal("A2", measured.Name);
	}

	[Fact]
	public void HeightEditsMoveAMeasuredPointAndItsCutFill()
	{
		SCS900PointManager manager = OpenSite();
		IGCPoint measured = Db.GetPointByName("M1");

		// M1 sat at 12 with a 2 target: the 2.5 target lowers it by 0.5 to 11.5 and its fill of
		// 0.3 by the same to -0.2, checked to 9 places for rounding.
		Assert.True(manager.SavePoint(Edit(Row(manager, "M1"), ColumnType.AntTargetHeight, 2.5)));
		Assert.Equal(11.5, measured.Location.z);
		Assert.Equal(2.5, ((JOB_TS_RAW_DATA)measured[PointAttributes.TsRawData]).dTargetHeight);
		Assert.Equal(-0.2, ((JOB_CUTFILL)measured[PointAttributes.CutFill]).dCutFill, 9);
		Assert.Equal(2.5, Row(manager, "M1").AntTargetHeight);

		// Raising the elevation by 1 to 12.5 moves the cut-fill from -0.2 to 0.8 and leaves the
		// target height.
		Assert.True(manager.SavePoint(Edit(Row(manager, "M1"), ColumnType.Elevation, 12.5)));
		Assert.Equal(12.5, measured.Location.z);
		Assert.Equal(0.8, ((JOB_CUTFILL)measured[PointAttributes.CutFill]).dCutFill, 9);
		Assert.Equal(2.5, ((JOB_TS_RAW_DATA)measured[PointAttributes.TsRawData]).dTargetHeight);
	}

	[Fact]
	public void DeletingALinePointDeletesItsLine()
	{
		SCS900PointManager manager = OpenSite();

		// Line points are not rows, so L1 is wrapped in a new PointItem; deleting it removes its
		// line as well.
		Assert.True(manager.DeletePointItem(new PointItem(Db.GetPointByName("L1"))));
		Assert.Null(Db.GetPointByName("L1"));
		Assert.Empty(Db.GetPolylines());
	}
}
