/*
 * Tests the job database and the point, object and line pick workflows with sessions that type
 * their answers. Helpers load a control point CSV file into the database, or open a job and save a
 * two-point line in it. The tests then check listings, pick results, the saved workflow arguments
 * and the control file rewritten after deletes and renames. Control file rows hold the name,
 * northing, easting, code, an empty field and the elevation.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Xunit;

public class JobDatabaseTests
{
	private static SCS900ShapeObjectDB Db { get { return SCS900ShapeObjectDB.Instance; } }

	/// <summary>Loads a control point file into the job database, as opening a work order does.</summary>
	internal static CsvDocument LoadControlPoints(string path)
	{
		CsvDocument document = (CsvDocument)GCDocumentManager.Instance.CreateDocument(GCDocumentType.CSV);
		// The document is marked as a control file before it opens, so its points load as control
		// points, which the file is written back from.
		document.m_IsControlFile = true;
		Assert.True(document.OpenDocument(path, true));
		Assert.True(Db.AddDocument(document, WorkflowManager.Instance.UIFactory));
		return document;
	}

	/// <summary>Opens a job and saves a line in it, as the line-saving code does.</summary>
	internal static IGCPolyline SaveJobLine(string folder, string description)
	{
		IGCJobDocument job = GCDocumentManager.Instance.CreateJobDocument();
		Assert.True(job.OpenDocument(Path.Combine(folder, "job.rw5"), false));
		Assert.True(Db.AddDocument(job, WorkflowManager.Instance.UIFactory));
		IGCPolyline line = Db.CreateJobPolyline();
		// A five-unit line between points L1 and L2, both at elevation 1, saved as a non-surface
		// line under the given description.
		line.AddSegment(Db.CreateLineSegment(line, Db.CreateJobPoint(new NLLocation(0, 0, 1), "L1"), Db.CreateJobPoint(new NLLocation(5, 0, 1), "L2"), true));
		Assert.True(Db.SetPolylineAttributeValue(line, PolylineAttributes.DataGroup, jobDataGroup.NonSurface));
		Assert.True(Db.SetPolylineAttributeValue(line, PolylineAttributes.Description, description));
		Assert.True(Db.AddJobPolyline(line));
		return line;
	}

	private static string ControlFile(Session session)
	{
		// Northing comes before easting: P1 ends up with x 2000.25, y 1000.5 and z 10.
		return session.WriteFile("Control.cl2", "P1,1000.5,2000.25,CP,,10", "A2,1010,2010,BM,,11", "Z3,990,1990,CP,,9");
	}

	[Fact]
	public void PointPickListShowsTheControlPointsSortsByColumnAndReturnsThePick()
	{
		Session session = new Session();
		// The typed lines click the name column, pick A2 and accept.
		session.Start(new[] { "1 column 1", "1 A2", "" }, setUp: () => LoadControlPoints(ControlFile(session)));
		IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow("SelectPointFromDBWorkflow");

		Assert.True(workflow.Execute());
		string output = session.Output;
		Assert.Contains("Column_PointName | Column_PointCode | Lbl_Northing | Lbl_Easting | Lbl_Elevation", output);
		Assert.Contains("1. A2 | BM | 1010.000 | 2010.000 | 11.000", output);
		// The list is printed again after the click, and Z3 appears in it after A2's first
		// listing, in descending name order.
		Assert.True(output.IndexOf("1. Z3 |", output.IndexOf("1. A2 |")) > 0, "descending after the name column is clicked");
		IGCPoint picked = (IGCPoint)workflow.Args.GetData(DataItemKeys.InternalPoint);
		Assert.Equal("A2", picked.Name);
		// The pick's x is the easting 2010 and its y the northing 1010.
		Assert.Equal(2010, picked.Location.x);
		Assert.Equal(1010, picked.Location.y);
	}

	[Fact]
	public void ObjectPickOffersTabsAndRemembersTheLineTab()
	{
		Session session = new Session();
		session.Run(() => SaveJobLine(session.DataFolder, "Fence"),
			"SelectObjectFromDBWorkflow", "tab 2", "1 Fence", "", "SelectObjectFromDBWorkflow", "cancel", "quit");

		Assert.Contains("tabs: 1. Item_Point, 2. Value_LineType_Line, 3. Item_Road", session.Output);
		Assert.Contains("1. Fence", session.Output);
		Assert.Contains("accepted", session.Output);
		// The remembered tab is stored as an index from zero: the second tab, lines, is kept as 1,
		// and the next pick opens on it.
		Assert.Equal(1, SelectObjectsWorkflowArgs.LastObjectType.IntValue);
		Assert.Contains("== Workflow_SelectObjectFromDB / Value_LineType_Line", session.Output.Substring(session.Output.IndexOf("accepted")));
	}

	[Fact]
	public void LinePickByDescriptionKeepsTheNameAndWaitsForAPick()
	{
		Session session = new Session();
		// Accepting with nothing picked gives an error, then "1 1" picks the line and the empty
		// line accepts it.
		session.Run(() => SaveJobLine(session.DataFolder, "Ditch"), "GetLineFromDBWorkflow", "", "1 1", "", "quit");

		Assert.Contains("1. Ditch", session.Output);
		Assert.Contains("Error: ", session.Output);
		Assert.Contains("accepted", session.Output);
		Assert.Equal("Ditch", SaveObjectWorkflowArgs.LastLineName.StringValue);
	}

	[Fact]
	public void SavedLineKeepsItsNameSurfaceFlagAndTypeAndAnEmptyNameIsRefused()
	{
		Session session = new Session().Run("AddLineToDBWorkflow", "1", "", "1 Curb", "", "1", "", "2 2", "1", "", "quit");

		Assert.Contains("edit: Line-000001", session.Output);
		// The default name is Line-000001; an empty name is refused with an error that names the
		// 15-character limit.
		Assert.Contains("Error: Err_InvalidNameFormat(Substring_line, 15, ", session.Output);
		Assert.Contains("accepted", session.Output);
		session.Run("quit");
		Assert.Equal("Curb", SaveObjectWorkflowArgs.LastLineName.StringValue);
		Assert.True(SaveObjectWorkflowArgs.IsSurfaceLine.BoolValue);
		Assert.True(SaveObjectWorkflowArgs.CloseOnCompletion.BoolValue);
		Assert.Equal((int)jobDataGroup.VolumeBoundary, SaveObjectWorkflowArgs.LineDataGroup.IntValue);
		Assert.Equal((int)jobPointSubType.Inner, SaveObjectWorkflowArgs.LinePointSubType.IntValue);
	}

	[Fact]
	public void ControlFileLoadsItsPointsAndIsWrittenBackWithoutADeletedOne()
	{
		Session session = new Session().Run("quit");
		string path = ControlFile(session);
		LoadControlPoints(path);

		Assert.Equal(3, Db.GetControlPoints(new NLExtents()).Count());
		// "a2" finds A2, so name lookup ignores case. Deleting the point rewrites the control file
		// without its row.
		Assert.True(Db.DeletePoints(new List<IGCPoint> { Db.GetPointByName("a2") }));
		Assert.Null(Db.GetPointByName("A2"));
		string[] lines = File.ReadAllLines(path);
		Assert.Equal(new[] { "P1", "Z3" }, lines.Select(l => l.Split(',')[0]).ToArray());
		// The remaining row is written back with the same text as it was read.
		Assert.Equal("P1,1000.5,2000.25,CP,,10", lines[0]);

		// Reloading the rewritten file shows only P1 and Z3.
		Db.RemoveAllDocuments();
		LoadControlPoints(path);
		Assert.Equal(new[] { "P1", "Z3" }, Db.GetControlPoints(new NLExtents()).Select(p => p.Name).ToArray());
		Assert.Equal(2000.25, Db.GetPointByName("P1").Location.x);
		Assert.Equal(10, Db.GetPointByName("P1").Location.z);
		Assert.Equal("CP", Db.GetPointByName("P1")[PointAttributes.Description]);
	}

	[Fact]
	public void PointNamesFollowTheLengthAndCharacterRules()
	{
		// A space makes a name invalid and an empty name is refused. The second argument raises
		// the length limit from 15 to 16 characters.
		Assert.True(Db.IsValidPointName("CP-12#3", false));
		Assert.False(Db.IsValidPointName("CP 12", false));
		Assert.False(Db.IsValidPointName("", true));
		Assert.True(Db.IsValidPointName(new string('A', 15), false));
		Assert.False(Db.IsValidPointName(new string('A', 16), false));
		Assert.True(Db.IsValidPointName(new string('A', 16), true));
		Assert.False(Db.IsValidPointName(new string('A', 17), true));
	}

	[Fact]
	public void DuplicateControlPointsAreSetAsideAndRenamedIntoTheirFile()
	{
		Session session = new Session().Run("quit");
		LoadControlPoints(ControlFile(session));
		string second = session.WriteFile("More.cl2", "p1,5,6,CP,,7", "B7,1,2,BM,,3");
		LoadControlPoints(second);

		// "p1" matches "P1" regardless of case, so it is set aside as a duplicate and the loaded
		// P1 keeps its northing of 1000.5.
		Assert.Equal(1, Db.GetDuplicatePointCount());
		Assert.Equal(1000.5, Db.GetPointByName("P1").Location.y);
		Db.RenameDuplicatePoints();
		// Renaming writes the new name R1p1 into the duplicate's own file, after B7, and adds it
		// to the control points.
		Assert.Equal(new[] { "B7", "R1p1" }, File.ReadAllLines(second).Select(l => l.Split(',')[0]).ToArray());
		Assert.Contains("R1p1", Db.GetControlPoints(new NLExtents()).Select(p => p.Name));

		// Each of several duplicates of one name gets its own new name.
		string third = session.WriteFile("Twice.cl2", "z3,7,8,CP,,9", "z3,9,10,CP,,11");
		LoadControlPoints(third);
		Db.RenameDuplicatePoints();
		Assert.Equal(new[] { "R1z3", "R2z3" }, File.ReadAllLines(third).Select(l => l.Split(',')[0]).ToArray());
	}
}
