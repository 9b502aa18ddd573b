/*
 * Checks the rules that design surfaces and contour generators follow. These cover cut/fill lookup
 * on an L-shaped TTM, vertical and normal offsets, which files a design opens, minimum contour
 * intervals and contour levels, plane designs, coverage-map grid limits, earthwork report error
 * codes and surface layer building. Surfaces are built through the Surfaces helper from a point
 * set and an elevation function, and the TTM path it returns is opened as a design. Most tests
 * close that design through the shape object database at the end. Tests that change shared
 * settings reset them before they end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.WorkflowArgs;
using SCS900SurfaceUnmanaged;
using Xunit;

// The rules the surface jobs rest on: the cut/fill search, offsets, which designs open, contour
// levels, planes, the coverage map's limits, the volume report's errors and the surface layers.
public class SurfaceRulesTests
{
	/// <summary>
	/// Corners of an L: a 40 by 15 m foot with a 20 by 15 m arm above its west half, leaving the
	/// notch east of 20 and north of 15 empty; its perimeter is 140 m.
	/// </summary>
	static readonly double[][] LShape = { new[] { 0.0, 0 }, new[] { 40.0, 0 }, new[] { 40.0, 15 }, new[] { 20.0, 15 }, new[] { 20.0, 30 }, new[] { 0.0, 30 } };

	/// <summary>
	/// Asserts the lookup succeeds, so callers only get elevations for positions on the surface;
	/// the defaults ask for a vertical lookup with no offset.
	/// </summary>
	static double Elevation(IDesignSurface design, double east, double north, SurfaceOffsetType type = SurfaceOffsetType.Vertical, double offset = 0)
	{
		double elevation = 0;
		Assert.True(design.GetGradeFromSurface(Surfaces.At(east, north), type, offset, ref elevation));
		return elevation;
	}

	/// <summary>
	/// Maps each contour vertex back to the plane's elevation there, relative to East and North,
	/// rounded to 6 places; the sorted set merges all vertices of a line into one level and orders
	/// the levels.
	/// </summary>
	static SortedSet<double> Levels(List<IMapPolyLine> contours)
	{
		SortedSet<double> levels = new SortedSet<double>();
		foreach (IMapPolyLine contour in contours)
			foreach (NLLocation l in contour.Locations)
				levels.Add(Math.Round(Surfaces.Plane(l.x - Surfaces.East, l.y - Surfaces.North), 6));
		return levels;
	}

	[Fact]
	public void CutFillFollowsAConcaveSurfaceAndRefusesPositionsOffIt()
	{
		// Between the L's arms the search crosses the gap; the notch lies inside the file's extents.
		BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("L", Surfaces.Grid(), Surfaces.Plane, LShape));
		// The 2.5 m steps start at -1.7 and -1.3, so no sample falls exactly on an edge at 0, 15,
		// 20, 30 or 40 and onL is never ambiguous.
		for (double east = -1.7; east < 42; east += 2.5)
			for (double north = -1.3; north < 32; north += 2.5)
			{
				double elevation = 0;
				bool onL = east >= 0 && east <= 40 && north >= 0 && north <= 30 && (east <= 20 || north <= 15);
				Assert.Equal(onL, design.GetGradeFromSurface(Surfaces.At(east, north), SurfaceOffsetType.Vertical, 0, ref elevation));
				// Off the L the elevation comes back as MissingDoubleValue rather than left
				// unchanged.
				Assert.Equal(onL ? Surfaces.Plane(east, north) : NLConstants.MissingDoubleValue, elevation, 9);
				// The thickness from 100 m above succeeds on exactly the same positions.
				Assert.Equal(onL, design.GetThicknessToSurface(Surfaces.At(east, north, 100), SurfaceOffsetType.Vertical, ref elevation));
			}

		// The outline runs round the L once, through each vertex on its sides.
		List<NLLocation> outline = new List<NLLocation>();
		design.GetDesignBoundary(outline);
		// The 140 m perimeter walked in 5 m steps gives 28 sides, so 29 points with the first
		// repeated at the end.
		Assert.Equal(29, outline.Count);
		Assert.Equal(outline.First(), outline.Last());
		Assert.Equal(28, outline.Skip(1).Select(l => l.x + "," + l.y).Distinct().Count());
		// The inner corner of the notch is on the outline, carrying the plane's elevation.
		Assert.Contains(Surfaces.At(20, 15, Surfaces.Plane(20, 15)), outline);
		for (int i = 1; i < outline.Count; i++)
			Assert.Equal(5, outline[i].Inverse(outline[i - 1]), 9);
		SCS900ShapeObjectDB.Instance.CloseDesignSurface();
	}

	[Fact]
	public void OffsetsRaiseTheSurfaceVerticallyOrAlongItsNormal()
	{
		new Session().Run(() =>
		{
			BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
			// normalZ is the vertical part of the unit normal for slopes 0.02 and 0.01: 1 /
			// sqrt(1.0005), about 0.99975.
			double plane = Surfaces.Plane(12, 8), normalZ = 1 / Math.Sqrt(1 + 0.02 * 0.02 + 0.01 * 0.01);
			Assert.Equal(plane + 0.3, Elevation(design, 12, 8, SurfaceOffsetType.Vertical, 0.3), 9);
			// Along the normal a 0.3 m offset adds 0.3 / normalZ, slightly more than 0.3; an
			// offset of MissingDoubleValue counts as none.
			Assert.Equal(plane + 0.3 / normalZ, Elevation(design, 12, 8, SurfaceOffsetType.Perpendicular, 0.3), 9);
			Assert.Equal(plane, Elevation(design, 12, 8, SurfaceOffsetType.Perpendicular, NLConstants.MissingDoubleValue), 9);

			double thickness = 0;
			// From 2 m above, the distance along the normal is 2 * normalZ, a little under 2.
			Assert.True(design.GetThicknessToSurface(Surfaces.At(12, 8, plane + 2), SurfaceOffsetType.Perpendicular, ref thickness));
			Assert.Equal(2 * normalZ, thickness, 9);

			// Without a type and offset given, the measurement settings' are taken.
			MeasurementSettingWorkflowArgs.SurfaceOffset.SetDoubleValue(-0.5);
			double elevation = 0;
			Assert.True(design.GetGradeFromSurface(Surfaces.At(12, 8), ref elevation));
			MeasurementSettingWorkflowArgs.SurfaceOffset.ResetValue();
			// The setting is reset before the value is checked.
			Assert.Equal(plane - 0.5, elevation, 9);
			SCS900ShapeObjectDB.Instance.CloseDesignSurface();
		});
	}

	[Fact]
	public void OnlyTtmDesignsOpenAndRoadAndVclDesignsAreRefusedUnlicensed()
	{
		new Session().Run(() =>
		{
			string pad = Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane);
			BaseDesignSurface design = (BaseDesignSurface)SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.SurfaceDesign, false);
			File.Copy(pad, Path.ChangeExtension(pad, ".dxf"));
			// The .dxf is a copy of a valid TTM, so the extension alone decides; a missing .ttm is
			// refused too, and neither failure loads anything or sets a name.
			Assert.False(design.OpenDesignSurfaceFile(Path.ChangeExtension(pad, ".dxf"), null));
			Assert.False(design.OpenDesignSurfaceFile(Path.ChangeExtension(pad, ".missing.ttm"), null));
			Assert.False(design.IsLoaded());
			Assert.Equal("", design.GetDesignName());

			// A design opened over another replaces it.
			Assert.True(design.OpenDesignSurfaceFile(pad, null));
			// Opening Fill over Pad leaves only Fill, with its name and its constant 102 m.
			Assert.True(design.OpenDesignSurfaceFile(Surfaces.Ttm("Fill", Surfaces.Pad, (e, n) => 102), null));
			Assert.Equal("Fill", design.GetDesignName());
			Assert.Equal(102, Elevation(design, 12, 8), 9);

			// Empty road and VCL files, each opened by a design of its own type with its document,
			// are both refused.
			string road = Path.ChangeExtension(pad, ProDocument.ProFileExtension), vcl = Path.ChangeExtension(pad, VclDocument.VclFileExtension);
			File.WriteAllText(road, "");
			File.WriteAllText(vcl, "");
			BaseDesignSurface roadDesign = (BaseDesignSurface)SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.RoadDesign, false);
			Assert.False(roadDesign.OpenDesignSurfaceFile(road, new ProDocument(GCDocumentManager.Instance.Application)));
			BaseDesignSurface vclDesign = (BaseDesignSurface)SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.VclDesign, false);
			Assert.False(vclDesign.OpenDesignSurfaceFile(vcl, new VclDocument(null)));

			// A NoDesign surface answers no lookup and reports no design.
			IDesignSurface none = SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.NoDesign, false);
			double elevation = 0;
			Assert.False(none.GetGradeFromSurface(Surfaces.At(12, 8), SurfaceOffsetType.Vertical, 0, ref elevation));
			Assert.False(none.HasDesignSurface());
			SCS900ShapeObjectDB.Instance.CloseDesignSurface();
		});
	}

	[Fact]
	public void MinimumContourIntervalIsATwentiethOfTheRangeInSteps()
	{
		new Session().Run(() =>
		{
			// Ranges of 3 m and 0.4 m: a twentieth is 0.15 m, and 0.02 m, under the 0.05 m step.
			BaseDesignSurface steep = Surfaces.Open(Surfaces.Ttm("Steep", Surfaces.Pad, (e, n) => 100 + 0.075 * e));
			// 0.075 m per metre gives the 3 m range; 3 / 20 = 0.15 is already a multiple of 0.05.
			Assert.Equal(0.15, steep.GetMinimumContourInterval(), 9);
			BaseDesignSurface gentle = Surfaces.Open(Surfaces.Ttm("Gentle", Surfaces.Pad, (e, n) => 100 + 0.01 * e));
			// The twentieth, 0.02, rounds up to the 0.05 step.
			Assert.Equal(0.05, gentle.GetMinimumContourInterval(), 9);
			// In feet the step is 0.1 ft: 0.15 m (0.49 ft) becomes 0.5 ft.
			OpenWOWorkflowArgs.SurveyUnit.SetIntValue((int)SurveyUnits.InternationalFeet);
			// The finally block restores the unit even when the assertion fails, so later tests
			// see the default.
			try
			{
				// The interval is returned in metres: 0.5 ft is 0.1524 m.
				Assert.Equal(0.5 * 0.3048, steep.GetMinimumContourInterval(), 9);
			}
			finally
			{
				OpenWOWorkflowArgs.SurveyUnit.ResetValue();
			}
			SCS900ShapeObjectDB.Instance.CloseDesignSurface();
		});
	}

	[Fact]
	public void ManagedContourLevelsStartAtTheLowestElevation()
	{
		SCS900TinFile tin = new SCS900TinFile();
		Assert.True(tin.OpenTTMFile(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane), false));
		SCS900TTMContourGen contours = new SCS900TTMContourGen();
		contours.OpenTTM(tin);
		Assert.True(contours.HasValidElev());
		// The surface spans 99.7 to 100.8 m, a 1.1 m range that sets every level below.
		Assert.Equal(new[] { 99.7, 100.8 }, new[] { contours.GetMinElev(), contours.GetMaxElev() });

		List<IMapPolyLine> lines = new List<IMapPolyLine>();
		Assert.True(contours.GenerateContoursByDistance(0.25, 3));
		contours.GetContours(lines);
		// Levels step 0.25 from the minimum, and 100.95 would pass the 100.8 maximum; the filter
		// leaves out a level at the minimum itself.
		Assert.Equal(new[] { 99.95, 100.2, 100.45, 100.7 }, Levels(lines).Where(l => l > 99.7));
		// Under two intervals: two levels a third of the range apart; over twenty: twenty.
		lines.Clear();
		Assert.True(contours.GenerateContoursByDistance(2, 3));
		contours.GetContours(lines);
		// 1.1 / 3 ≈ 0.3667 above the minimum gives 100.066667 after rounding.
		Assert.Equal(new[] { Math.Round(99.7 + 1.1 / 3, 6) }, Levels(lines).Where(l => l > 99.7));
		lines.Clear();
		Assert.True(contours.GenerateContoursByDistance(0.01, 3));
		contours.GetContours(lines);
		// 0.01 m would give over a hundred levels, so the range is split into twentieths of 0.055;
		// k stops at 19 because the twentieth lands on the 100.8 maximum.
		Assert.Equal(Enumerable.Range(1, 19).Select(k => Math.Round(99.7 + k * 0.055, 6)), Levels(lines).Where(l => l > 99.7));
		lines.Clear();
		// Counts of 1 and 21 are refused; 4 splits 1.1 m into steps of 0.275, and no level is made
		// at the maximum, leaving three.
		Assert.False(contours.GenerateContoursByCount(1, 3));
		Assert.False(contours.GenerateContoursByCount(21, 3));
		Assert.True(contours.GenerateContoursByCount(4, 3));
		contours.GetContours(lines);
		Assert.Equal(new[] { 99.975, 100.25, 100.525 }, Levels(lines).Where(l => l > 99.7));

		// The sides with no neighbour, in red.
		lines.Clear();
		contours.GetEdgeLines(lines);
		// The outline gives four edge lines of two points each, whose lengths add to 140 m.
		Assert.Equal(4, lines.Count);
		Assert.All(lines, l => Assert.Equal(Color.Red, ((ContourPolyline)l).Color));
		Assert.Equal(140, lines.Sum(l => l.Locations[0].Inverse(l.Locations[1])), 9);

		// The native generator by count makes the same levels.
		SCS900NativeTTMContourGen native = new SCS900NativeTTMContourGen();
		native.OpenTTM(tin);
		// The native generator has no valid elevations after OpenTTM, only once it has generated;
		// its levels need no filter at the minimum.
		Assert.False(native.HasValidElev());
		Assert.True(native.GenerateContoursByCount(4, 3));
		Assert.True(native.HasValidElev());
		Assert.Equal(new[] { 99.7, 100.8 }, new[] { native.GetMinElev(), native.GetMaxElev() });
		lines.Clear();
		native.GetContours(lines);
		Assert.Equal(new[] { 99.975, 100.25, 100.525 }, Levels(lines));

		// A flat surface has none.
		SCS900TinFile flat = new SCS900TinFile();
		Assert.True(flat.OpenTTMFile(Surfaces.Ttm("Flat", Surfaces.Pad, (e, n) => 100), false));
		contours.OpenTTM(flat);
		lines.Clear();
		// On a flat surface generation still succeeds but yields no lines.
		Assert.True(contours.GenerateContoursByDistance(0.25, 3));
		contours.GetContours(lines);
		Assert.Empty(lines);
	}

	[Fact]
	public void SlopingPlaneTakesEachSidesCrossSlopeAndPlanesTheirOffsets()
	{
		NLLocation origin = new NLLocation(10, 20, 50);
		// Heading 0 runs east on a 0.1 grade, with 0.02 to the left and 0.03 to the right. At (13,
		// 24), 3 m along and 4 m left: 50 + 0.3 + 0.02 * 4 = 50.38. At 4 m right: 50 + 0.3 + 0.03
		// * 4 = 50.42. On the centre line only the 0.3 applies.
		SlopingPlane east = new SlopingPlane(origin, 0, 0.1, 0.02, 0.03);
		Assert.Equal(50.3 + 0.08, east.GetDesignElevation(new NLLocation(13, 24, 0)), 9);
		Assert.Equal(50.3 + 0.12, east.GetDesignElevation(new NLLocation(13, 16, 0)), 9);
		Assert.Equal(50.3, east.GetDesignElevation(new NLLocation(13, 20, 0)), 9);
		// Heading north, the left is west.
		SlopingPlane north = new SlopingPlane(origin, Math.PI / 2, 0.1, 0.02, 0.03);
		// At y = 23 the point is 3 m along; 2 m west adds 0.02 * 2 = 0.04 and 2 m east adds 0.03 *
		// 2 = 0.06.
		Assert.Equal(50.3 + 0.04, north.GetDesignElevation(new NLLocation(8, 23, 0)), 9);
		Assert.Equal(50.3 + 0.06, north.GetDesignElevation(new NLLocation(12, 23, 0)), 9);

		// An offset along the normal raises each side by the offset over its normal's height.
		east.SetOffsetType(SurfaceOffsetType.SURFACE_OFFSET_VERTICAL);
		east.SetOffsetValue(0.2);
		east.Init();
		Assert.Equal(50.38 + 0.2 * Math.Sqrt(1 + 0.01 + 0.0004), east.GetDesignElevation(new NLLocation(13, 24, 0)), 9);
		Assert.Equal(50.42 + 0.2 * Math.Sqrt(1 + 0.01 + 0.0009), east.GetDesignElevation(new NLLocation(13, 16, 0)), 9);
		// Cut/fill is the location's elevation minus the design's: 50.5 - 50.581037 ≈ -0.081.
		Assert.Equal(50.5 - 50.38 - 0.2 * Math.Sqrt(1.0104), east.ComputeCutFill(new NLLocation(13, 24, 50.5)), 9);

		// The three points give +0.1 per metre east and -0.1 north: at (13, 24), 50 + 0.3 - 0.4 =
		// 49.9, and with offset type NONE the 0.2 is added as is.
		ThreePointPlane three = new ThreePointPlane(origin, new NLLocation(20, 20, 51), new NLLocation(10, 30, 49));
		three.SetOffsetType(SurfaceOffsetType.SURFACE_OFFSET_NONE);
		three.SetOffsetValue(0.2);
		Assert.Equal(49.9 + 0.2, three.GetDesignElevation(new NLLocation(13, 24, 0)), 9);
		// A location without an elevation has no design elevation.
		Assert.Equal(NLConstants.MissingDoubleValue, three.GetDesignElevation(new NLLocation(13, 24)));
		// Level 50 lowered by 0.3 is 49.7, so 50.7 lies 1.0 above it.
		LevelPlane level = new LevelPlane(50);
		level.SetOffsetValue(-0.3);
		Assert.Equal(1.0, level.ComputeCutFill(new NLLocation(0, 0, 50.7)), 9);
	}

	[Fact]
	public void CoverageMapNeedsBothSurfacesToOverlapAndLimitsItsGrid()
	{
		new Session().Run(() =>
		{
			BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
			double minimum;
			SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
			// With the secondary surface closed first, this manager gets none from the database:
			// extents are empty, no grid size passes and the minimum is MissingDoubleValue.
			CoverageMapManager withoutSecond = new CoverageMapManager(GCDocumentManager.Instance.Application, design, SCS900ShapeObjectDB.Instance.GetSecondDesignSurface(), SCS900ShapeObjectDB.Instance);
			Assert.True(withoutSecond.GetABSurfaceExtents().IsEmpty());
			Assert.False(withoutSecond.VerifyGridSize(1, out minimum));
			Assert.Equal(NLConstants.MissingDoubleValue, minimum);

			double[][] apart = { new[] { 50.0, 0 }, new[] { 60.0, 0 }, new[] { 60.0, 10 } };
			// A triangle at 50 to 60 m east misses the first surface, so the overlap is empty as
			// well.
			CoverageMapManager notOverlapping = new CoverageMapManager(GCDocumentManager.Instance.Application, design, Surfaces.Open(Surfaces.Ttm("Apart", apart, (e, n) => 102), true), SCS900ShapeObjectDB.Instance);
			Assert.True(notOverlapping.GetABSurfaceExtents().IsEmpty());

			double[][] second = { new[] { 20.0, 10 }, new[] { 60.0, 10 }, new[] { 60.0, 40 }, new[] { 20.0, 40 } };
			CoverageMapManager coverage = new CoverageMapManager(GCDocumentManager.Instance.Application, design, Surfaces.Open(Surfaces.Ttm("Fill", second, (e, n) => 102), true), SCS900ShapeObjectDB.Instance);
			// The 20 x 20 overlap, 0.25 wider each side, holds at most 600 000 points.
			Assert.False(coverage.VerifyGridSize(0.02, out minimum));
			Assert.Equal(Math.Sqrt(20.5 * 20.5 / 599999) + 0.001, minimum, 9);
			Assert.True(coverage.VerifyGridSize(0.03, out minimum));
			SCS900ShapeObjectDB.Instance.CloseDesignSurface();
			SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
		});
	}

	[Fact]
	public void EarthworkReportsNeedASurfaceABoundaryOnItAndADesign()
	{
		double fill, cut, area;
		uint error;
		NativeTriVertices square = Surfaces.Boundary(100, new[] { 5.0, 5 }, new[] { 15.0, 5 }, new[] { 15.0, 15 }, new[] { 5.0, 15 });
		NativeEarthReporter report = new NativeEarthReporter();
		// A fresh GUID path names no file, and the report fails with error 1.
		report.Init(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ttm"));
		Assert.False(report.GetEarthReportToElevation(100, square, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(1u, error);

		report.Init(Surfaces.Ttm("Measured", Surfaces.Pad, Surfaces.Plane));
		// A two-point boundary gives error 3, a design comparison with no design given gives 2,
		// and a boundary wholly off the surface gives 4.
		Assert.False(report.GetEarthReportToElevation(100, Surfaces.Boundary(100, new[] { 5.0, 5 }, new[] { 15.0, 5 }), out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(3u, error);
		Assert.False(report.GetEarthReportToDesign(square, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(2u, error);
		Assert.False(report.GetEarthReportToElevation(100, Surfaces.Boundary(100, new[] { 50.0, 5 }, new[] { 60.0, 5 }, new[] { 60.0, 15 }), out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(4u, error);

		// Across the level the plane is cut on one side and fill on the other; a boundary over the
		// surface's edge counts only the part on it.
		Assert.True(report.GetEarthReportToElevation(100.1, square, out fill, out cut, out area, out error, IntPtr.Zero));
		// Fill and cut balance at about 2.708 each over the full 100 m² square.
		Assert.Equal(new[] { 2.708333333, 2.708333333, 100 }, new[] { fill, cut, area }.Select(v => Math.Round(v, 9)));
		// This 20 m square reaches past the surface, and only 100 m² of its 400 m² counts.
		Assert.True(report.GetEarthReportToElevation(0, Surfaces.Boundary(100, new[] { 30.0, 20 }, new[] { 50.0, 20 }, new[] { 50.0, 40 }, new[] { 30.0, 40 }), out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(100, area, 9);

		// After Destroy the report has no surface again, giving error 1.
		report.Destroy();
		Assert.False(report.GetEarthReportToElevation(100, square, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(1u, error);
	}

	[Fact]
	public void SurfaceLayersTakeABoundaryOfThreePointsOnceEachAndSharedVerticesAndEdgesOnce()
	{
		// The using block disposes the layer before the exported file is read back.
		string path = Surfaces.NewTtm("Bounded");
		using (SCS900TMSurfaceLayer layer = new SCS900TMSurfaceLayer("", 28, 17))
		{
			// Two points are too few for a boundary.
			Assert.False(layer.SetBoundary(new List<NLLocation> { Surfaces.At(0, 0, 0), Surfaces.At(10, 0, 0) }, true));
			// A corner given twice, 0.05 mm apart, is one corner.
			List<NLLocation> boundary = new List<NLLocation> { Surfaces.At(0, 0, 100), Surfaces.At(10, 0, 100), Surfaces.At(10, 0.00005, 100), Surfaces.At(10, 10, 100), Surfaces.At(0, 10, 100) };
			Assert.True(layer.SetBoundary(boundary, true));
			layer.AddVertex(Surfaces.East + 5, Surfaces.North + 5, 101);
			Assert.True(layer.TriangulateSurface(true));
			// Four corners and the one inner vertex give the 5 vertices read back below.
			Assert.True(layer.ExportToTTM(path));
		}
		SCS900TinFile tin = new SCS900TinFile();
		Assert.True(tin.OpenTTMFile(path, false));
		Assert.Equal(5u, tin.GetVertexCount());

		// The VCL layers get the design's 5 vertices and its 8 sides, each once.
		Assert.True(tin.OpenTTMFile(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane), false));
		SCS900VclSurfaceLayers layers = new SCS900VclSurfaceLayers();
		// CreateLayers comes before CreateSurfaceFromTTM, which reads the open tin.
		layers.CreateLayers();
		Assert.True(layers.CreateSurfaceFromTTM(null, tin));
		Assert.Equal(5, layers.GetInitialSurface().Vertices.Count);
		// Each side is keyed by its two endpoints sorted as text, so a side listed in both
		// directions counts once; equal distinct and total counts show no side repeats.
		Assert.Equal(8, layers.GetInitialSurface().BreakLines.Select(l => string.Join(";", l.Select(p => p.x + "," + p.y).OrderBy(p => p))).Distinct().Count());
		Assert.Equal(8, layers.GetInitialSurface().BreakLines.Count);
	}
}
