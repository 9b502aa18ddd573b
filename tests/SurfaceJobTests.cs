/*
 * Builds TTM surfaces for the tests: points relative to (East, North) are offset, triangulated in
 * a surface layer and exported into a fresh temp design folder. Open then loads a file as the
 * database's design or second surface. Tests check elevations, cut/fill, contours, coverage,
 * volumes and a merge against values computed from Plane. Some run inside Session.Run, and others
 * call the surface classes directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.WorkflowArgs;
using SCS900SurfaceUnmanaged;
using Xunit;

/// <summary>Surfaces saved as TTM files by the module's surface layer, at (East, North), and opened as designs.</summary>
internal static class Surfaces
{
	/// <summary>
	/// Every relative coordinate is added to this offset. Subtracting it again turns results back
	/// into pad coordinates.
	/// </summary>
	public const double East = 5000, North = 2000;

	/// <summary>The plane the measured points lie on, 99.7 to 100.8 over the 40 x 30 pad.</summary>
	public static double Plane(double east, double north)
	{
		// At (40, 0) the plane is 100.8, at (0, 30) it is 99.7, and at (12.5, 21.25) it is 100 +
		// 0.25 - 0.2125 = 100.0375.
		return 100 + 0.02 * east - 0.01 * north;
	}

	/// <summary>The pad's corners and a point inside: five points not on one line.</summary>
	public static readonly double[][] Pad = { new[] { 0.0, 0 }, new[] { 40.0, 0 }, new[] { 40.0, 30 }, new[] { 0.0, 30 }, new[] { 18.0, 12 } };

	/// <summary>A point every 5 over the pad.</summary>
	public static IEnumerable<double[]> Grid()
	{
		// The bounds are exact multiples of 5, so both edges are hit: 9 easts by 7 norths gives 63
		// points.
		for (double east = 0; east <= 40; east += 5)
			for (double north = 0; north <= 30; north += 5)
				yield return new[] { east, north };
	}

	public static NLLocation At(double east, double north, double elevation = NLConstants.MissingDoubleValue)
	{
		// The default missing elevation serves plan-only query positions.
		return new NLLocation(East + east, North + north, elevation);
	}

	/// <summary>The path of a new design's TTM, in its design folder.</summary>
	public static string NewTtm(string design)
	{
		// Each call uses a new GUID folder, so designs of the same name never share a file. The
		// inner folder and the file both carry the design name.
		string folder = Path.Combine(Path.GetTempPath(), "dm-surface-" + Guid.NewGuid().ToString("N"), design);
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, design + ".ttm");
	}

	/// <summary>The TTM of the points (relative to East, North) with the elevations given, in a design folder of the name.</summary>
	public static string Ttm(string design, IEnumerable<double[]> points, Func<double, double, double> elevation, IEnumerable<double[]> boundary = null)
	{
		string path = NewTtm(design);
		// The layer is disposed after export, and only the TTM file is kept.
		using (SCS900TMSurfaceLayer layer = new SCS900TMSurfaceLayer("", 28, 17))
		{
			foreach (double[] p in points)
				layer.AddVertex(East + p[0], North + p[1], elevation(p[0], p[1]));
			if (boundary != null)
				Assert.True(layer.SetBoundary(boundary.Select(p => At(p[0], p[1], 0)).ToList(), true));
			Assert.True(layer.TriangulateSurface(boundary != null));
			Assert.True(layer.ExportToTTM(path));
		}
		return path;
	}

	public static BaseDesignSurface Open(string path, bool secondSurface = false)
	{
		// Passing true fills the second-surface slot instead of the design.
		BaseDesignSurface design = (BaseDesignSurface)SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.SurfaceDesign, secondSurface);
		Assert.True(design.OpenDesignSurfaceFile(path, null));
		return design;
	}

	public static NativeTriVertices Boundary(double elevation, params double[][] corners)
	{
		// Every boundary corner is offset and given the same elevation.
		NativeTriVertices boundary = new NativeTriVertices();
		foreach (double[] corner in corners)
			boundary.AddVertex(East + corner[0], North + corner[1], elevation);
		return boundary;
	}
}

// Surfaces and designs: the design surface and its cut/fill, contours, planes, the coverage
// map, the earthwork volumes and the surface layers, through the module's own classes.
public class SurfaceJobTests
{
	[Fact]
	public void TtmDesignGivesThePlanesElevationAndCutFillAtAPosition()
	{
		BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
		Assert.Same(design, SCS900ShapeObjectDB.Instance.GetDesignSurface());
		Assert.Equal("Pad", design.GetDesignName());

		double elevation = 0, cutFill = 0;
		// The queried elevation is 100.0375, and a point at 101 gives a cut/fill of 101 - 100.0375
		// = 0.9625.
		Assert.True(design.GetGradeFromSurface(Surfaces.At(12.5, 21.25), SurfaceOffsetType.Vertical, 0, ref elevation));
		Assert.Equal(Surfaces.Plane(12.5, 21.25), elevation, 9);
		Assert.True(design.GetThicknessToSurface(Surfaces.At(12.5, 21.25, 101), SurfaceOffsetType.Vertical, ref cutFill));
		Assert.Equal(101 - Surfaces.Plane(12.5, 21.25), cutFill, 9);

		List<NLLocation> outline = new List<NLLocation>();
		Assert.True(design.GetDesignBoundary(outline));
		// The outline is closed: it starts and ends at (40, 30), five vertices in all.
		Assert.Equal(new[] { "40,30", "0,30", "0,0", "40,0", "40,30" }, outline.Select(l => (l.x - Surfaces.East) + "," + (l.y - Surfaces.North)));
		// After closing, the database still returns a design object, but one with no surface.
		SCS900ShapeObjectDB.Instance.CloseDesignSurface();
		Assert.False(SCS900ShapeObjectDB.Instance.GetDesignSurface().HasDesignSurface());
	}

	[Fact]
	public void DesignContoursLieAtTheMapsIntervalInsideTheOutline()
	{
		new Session().Run(() =>
		{
			// The interval is reset right after generating, so the static map setting does not
			// reach other tests.
			MapOptionArgs.IntervalDesignContours.SetDoubleValue(0.25);
			BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
			List<IMapPolyLine> lines = new List<IMapPolyLine>();
			design.GenerateSurfaceInPlanView(lines);
			MapOptionArgs.IntervalDesignContours.ResetValue();

			// The outline (red, closed), then a contour at each multiple of 0.25 from 99.7 to 100.8.
			ContourPolyline outline = (ContourPolyline)lines[0];
			Assert.Equal(Color.Red, outline.Color);
			Assert.Equal(outline.Locations.First(), outline.Locations.Last());
			Assert.Equal(5, outline.Locations.Count);
			List<double> levels = new List<double>();
			foreach (IMapPolyLine contour in lines.Skip(1))
			{
				// Each contour's level comes from its first vertex, and all its vertices must
				// share it within 1e-9.
				double level = Surfaces.Plane(contour.Locations[0].x - Surfaces.East, contour.Locations[0].y - Surfaces.North);
				Assert.All(contour.Locations, l => Assert.Equal(level, Surfaces.Plane(l.x - Surfaces.East, l.y - Surfaces.North), 9));
				levels.Add(Math.Round(level, 9));
			}
			// The multiples of 0.25 inside 99.7 to 100.8 are five levels.
			Assert.Equal(new[] { 99.75, 100, 100.25, 100.5, 100.75 }, levels.OrderBy(l => l));
		});
	}

	[Fact]
	public void PlanesGiveTheirElevationAndCutFill()
	{
		NLLocation origin = new NLLocation(10, 20, 50);
		IPlane[] planes =
		{
			new LevelPlane(50),
			new ThreePointPlane(origin, new NLLocation(20, 20, 51), new NLLocation(10, 30, 49)),
			// Rising 10 % eastwards, 2 % to its left (north) and 3 % to its right.
			new SlopingPlane(origin, 0, 0.1, 0.02, 0.03)
		};
		NLLocation measured = new NLLocation(13, 24, 50.5);
		// Measured is 3 east and 4 north of the origin. The three-point plane climbs 0.1 per east
		// and falls 0.1 per north: 50 + 0.3 - 0.4 = 49.9. The sloping plane adds 0.3 east and 4 ×
		// 0.02 north: 50.38. Cut/fill is therefore 0.5, 0.6 and 0.12.
		double[] expected = { 50, 50 + 0.3 - 0.4, 50 + 0.3 + 0.08 };
		for (int i = 0; i < planes.Length; i++)
		{
			// Init is called before either query.
			planes[i].Init();
			Assert.Equal(expected[i], planes[i].GetDesignElevation(measured), 9);
			Assert.Equal(50.5 - expected[i], planes[i].ComputeCutFill(measured), 9);
		}
	}

	[Fact]
	public void CoverageMapHoldsTheSecondSurfaceAboveTheDesignWhereBothLie()
	{
		new Session().Run(() =>
		{
			// The design's pad, and a level second surface at 102 over [20, 60] x [10, 40].
			BaseDesignSurface design = Surfaces.Open(Surfaces.Ttm("Pad", Surfaces.Pad, Surfaces.Plane));
			double[][] second = { new[] { 20.0, 10 }, new[] { 60.0, 10 }, new[] { 60.0, 40 }, new[] { 20.0, 40 } };
			BaseDesignSurface secondSurface = Surfaces.Open(Surfaces.Ttm("Fill", second, (e, n) => 102), true);
			CoverageMapManager coverage = new CoverageMapManager(GCDocumentManager.Instance.Application, design, secondSurface, SCS900ShapeObjectDB.Instance);

			NLExtents extents = coverage.GetABSurfaceExtents();
			// The overlap of the pad [0,40]×[0,30] and the second surface is [20,40]×[10,30].
			Assert.Equal(new[] { 20.0, 40, 10, 30 }, new[] { extents.Left - Surfaces.East, extents.Right - Surfaces.East, extents.Bottom - Surfaces.North, extents.Top - Surfaces.North });
			// Cells of 5 from the overlap's corner: 4 x 4 of their centres lie on both surfaces.
			List<IGCPoint> points = coverage.GetPoints(extents, 4, 4, 5);
			Assert.Equal(16, points.Count);
			// Each point's z is 102 minus the plane. At (37.5, 27.5) that is 102 - 100.475 =
			// 1.525.
			Assert.All(points, p => Assert.Equal(102 - Surfaces.Plane(p.Location.x - Surfaces.East, p.Location.y - Surfaces.North), p.Location.z, 9));
			Assert.Contains(points, p => p.Location.x == Surfaces.East + 37.5 && p.Location.y == Surfaces.North + 27.5);

			double minimum;
			// A 0.5 grid is accepted, and the minimum size it reports is not checked.
			Assert.True(coverage.VerifyGridSize(0.5, out minimum));
			// Both surfaces are closed so the database singleton carries neither into later tests.
			SCS900ShapeObjectDB.Instance.CloseDesignSurface();
			SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
		});
	}

	[Fact]
	public void EarthworkVolumesAgainstALevelTheDesignAndTheStockpilesBase()
	{
		// The pad's plane is 100.1 on average over the 10 x 10 square from (5, 5).
		string surface = Surfaces.Ttm("Measured", Surfaces.Pad, Surfaces.Plane);
		NativeEarthReporter report = new NativeEarthReporter();
		report.Init(surface);
		Assert.True(report.SetDesignTinFile(Surfaces.Ttm("Design", Surfaces.Pad, (e, n) => 100.5)));
		NativeTriVertices square = Surfaces.Boundary(100, new[] { 5.0, 5 }, new[] { 15.0, 5 }, new[] { 15.0, 15 }, new[] { 5.0, 15 });
		double fill, cut, area;
		uint error;

		// The square's area is 100 and the plane's mean over it is 100.1. To 99, cut is 1.1 × 100
		// = 110. To a design at 100.5, fill is 0.4 × 100 = 40. With offset -1 (design at 99.5),
		// cut is 0.6 × 100 = 60.
		Assert.True(report.GetEarthReportToElevation(99, square, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(new[] { 0, 110, 100.0 }, new[] { fill, cut, area }.Select(v => Math.Round(v, 9)));
		Assert.True(report.GetEarthReportToDesign(square, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(new[] { 40, 0, 100.0 }, new[] { fill, cut, area }.Select(v => Math.Round(v, 9)));
		Assert.True(report.GetEarthReportToDesignWithOffset(square, -1, out fill, out cut, out area, out error, IntPtr.Zero));
		Assert.Equal(new[] { 0, 60, 100.0 }, new[] { fill, cut, area }.Select(v => Math.Round(v, 9)));
		// The base through the boundary at 100: the plane dips under it where north is over twice east.
		Assert.True(report.GetEarthReportStockpile(square, out fill, out cut, out area, out error, IntPtr.Zero));
		// Above the base at 100, the plane sits 0.02e - 0.01n higher. Cut minus fill is
		// 10.104166667 - 0.104166667 = 10, the mean 0.1 times 100.
		Assert.Equal(new[] { 0.104166667, 10.104166667, 100 }, new[] { fill, cut, area }.Select(v => Math.Round(v, 9)));
		Assert.Equal(0u, error);
	}

	[Fact]
	public void MeasuredSurfaceMergedIntoTheDesignReplacesItInsideItsBoundary()
	{
		SCS900TinFile designTin = new SCS900TinFile();
		// The design is level at 100 over the 63 grid points.
		Assert.True(designTin.OpenTTMFile(Surfaces.Ttm("Design", Surfaces.Grid(), (e, n) => 100), false));
		string path = Surfaces.NewTtm("Merged");
		using (SCS900TMSurfaceLayer design = new SCS900TMSurfaceLayer("", 32, 38))
		using (SCS900TMSurfaceLayer measured = new SCS900TMSurfaceLayer("", 28, 17))
		{
			Assert.True(design.CreateSurfaceFromTTM(null, designTin));
			List<NLLocation> boundary = new[] { new[] { 10.0, 10 }, new[] { 20.0, 10 }, new[] { 20.0, 20 }, new[] { 10.0, 20 }, new[] { 10.0, 10 } }.Select(p => Surfaces.At(p[0], p[1], 102)).ToList();
			// The closed square [10,20]² is the measured layer's boundary, and its single vertex
			// at (15, 15) is at 103.
			Assert.True(measured.SetBoundary(boundary, false));
			measured.AddVertex(Surfaces.East + 15, Surfaces.North + 15, 103);
			string layer = "";
			// Merge names the resulting layer through the ref argument. Reset clears the design
			// layer, which is then rebuilt from that named layer and triangulated before export.
			Assert.True(design.Merge(measured, ref layer));
			design.Reset();
			string name = "";
			Assert.True(design.CreateFromLayer(layer, ref name));
			Assert.True(design.TriangulateSurface(false));
			Assert.True(design.ExportToTTM(path));
		}

		BaseDesignSurface merged = Surfaces.Open(path);
		double elevation = 0;
		Assert.True(merged.GetGradeFromSurface(Surfaces.At(15, 15), SurfaceOffsetType.Vertical, 0, ref elevation));
		// Inside the boundary the merged surface takes the measured 103, and at (32, 27) outside
		// it keeps the design's 100.
		Assert.Equal(103, elevation, 9);
		Assert.True(merged.GetGradeFromSurface(Surfaces.At(32, 27), SurfaceOffsetType.Vertical, 0, ref elevation));
		Assert.Equal(100, elevation, 9);
		SCS900ShapeObjectDB.Instance.CloseDesignSurface();
	}
}
