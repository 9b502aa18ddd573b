/*
 * Drives the surface library directly. It builds surfaces from vertices, break lines and
 * boundaries, triangulates them, exports each one to a temporary TTM and reads it back through
 * NativeTinFile to check the header, vertices, triangles and boundary tests. It then covers
 * contour generation, merging a measured layer into a design, and zip packaging. Export writes a
 * surface and reopens it. Triangle, HasEdge and VertexAt read the opened tin with indices that
 * start at 1. Positions sit around East and North, and the tin reports them relative to its header
 * offsets, so lookups add or subtract those offsets.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SCS900SurfaceUnmanaged;
using Xunit;

// The surface library as the module's wrappers call it (its native stand-in in stubs/native).
public class SurfaceLibraryTests
{
	/// <summary>
	/// Base position that every test adds its metre offsets to; read-back coordinates are compared
	/// against it after the header offsets are added back.
	/// </summary>
	const double East = 5000, North = 2000;

	/// <summary>
	/// Returns a new path in the library's temp folder, named by a fresh GUID so no two calls share
	/// a file; the file itself is not created here.
	/// </summary>
	static string TempFile(string extension)
	{
		return Path.Combine(SCS900SurfaceUnmanagedLib.GetWindowTempFolder().GetText(), Guid.NewGuid() + extension);
	}

	/// <summary>
	/// Both the export and the reopen are asserted, so a failed export stops the test here rather
	/// than at a later read; the file is removed once Open has succeeded and the returned tin is
	/// used after that.
	/// </summary>
	static NativeTinFile Export(NativeTMSurfaceTP surface)
	{
		string path = TempFile(".ttm");
		Assert.True(surface.ExportToTTM(path));
		NativeTinFile tin = new NativeTinFile();
		Assert.True(tin.Open(path, false, false));
		File.Delete(path);
		return tin;
	}

	// A plane rising 0.5 m a metre eastwards, 10 m square, at (East, North).
	static NativeTinFile Plane()
	{
		// The nine vertices on a 5 m grid have heights 0.25, 2.75 and 5.25 at east offsets 0, 5
		// and 10, which the contour test turns into levels 1 to 5.
		NativeTMSurfaceTP surface = new NativeTMSurfaceTP("", 28, 17, 0);
		for (int e = 0; e <= 10; e += 5)
			for (int n = 0; n <= 10; n += 5)
				surface.AddVertex(East + e, North + n, 0.25 + 0.5 * e);
		Assert.True(surface.TriangulateSurface(false));
		return Export(surface);
	}

	// The three vertices, then the neighbours across v1-v2, v2-v3 and v3-v1.
	static uint[] Triangle(NativeTinFile tin, uint index)
	{
		// Triangle indices run from 1 to GetTriangleCount; a neighbour of uint.MaxValue marks a
		// side with no triangle across it, as the neighbour check relies on.
		uint v1, v2, v3, n1, n2, n3;
		Assert.True(tin.GetTriangle(index, out v1, out v2, out v3, out n1, out n2, out n3));
		return new[] { v1, v2, v3, n1, n2, n3 };
	}

	static bool HasEdge(NativeTinFile tin, uint a, uint b)
	{
		// IndexOf is limited to the first three entries, so a neighbour index that happens to
		// equal a or b never counts as a vertex.
		for (uint t = 1; t <= tin.GetTriangleCount(); t++)
		{
			uint[] triangle = Triangle(tin, t);
			if (Array.IndexOf(triangle, a, 0, 3) >= 0 && Array.IndexOf(triangle, b, 0, 3) >= 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// GetVertex returns north before east, both relative to the header offsets, so each is shifted
	/// back before the 1e-6 comparison; 0 is returned when nothing matches because no vertex has
	/// that index.
	/// </summary>
	static uint VertexAt(NativeTinFile tin, double east, double north)
	{
		double eastOffset, northOffset, eastMin, eastMax, northMin, northMax;
		uint vertexCount, seedCount, edgeCount;
		tin.GetHeaderInfo(out eastOffset, out northOffset, out eastMin, out eastMax, out northMin, out northMax, out vertexCount, out seedCount, out edgeCount);
		for (uint i = 1; i <= vertexCount; i++)
		{
			double n, e, z;
			Assert.True(tin.GetVertex(i, out n, out e, out z));
			if (Math.Abs(e + eastOffset - east) < 1e-6 && Math.Abs(n + northOffset - north) < 1e-6)
				return i;
		}
		return 0;
	}

	[Fact]
	public void SurfaceFromVerticesBreakLineAndBoundaryIsExportedAndReadBack()
	{
		// A flat diamond whose short diagonal a plain triangulation takes; the break line forces the
		// long one along a ridge. The point at 30 m lies outside the boundary.
		NativeTMSurfaceTP surface = new NativeTMSurfaceTP("", 28, 17, 0);
		surface.AddVertex(East + 10, North - 3, 10);
		surface.AddVertex(East + 10, North + 3, 10);
		surface.AddVertex(East + 30, North, 50);
		surface.AddBreakLine(East, North, 12, East + 20, North, 12);
		NativeTriVertices boundary = new NativeTriVertices();
		// The corner list closes on its first point; the vertex count below shows the repeat is
		// not kept as a fifth corner.
		foreach (double[] corner in new[] { new[] { -1.0, -4.0 }, new[] { 21.0, -4.0 }, new[] { 21.0, 4.0 }, new[] { -1.0, 4.0 }, new[] { -1.0, -4.0 } })
			boundary.AddVertex(East + corner[0], North + corner[1], 10);
		Assert.True(surface.SetBoundary(boundary, true));
		Assert.True(surface.TriangulateSurface(true));

		NativeTinFile tin = Export(surface);
		double eastOffset, northOffset, eastMin, eastMax, northMin, northMax, min, max;
		uint vertexCount, seedCount, edgeCount;
		tin.GetHeaderInfo(out eastOffset, out northOffset, out eastMin, out eastMax, out northMin, out northMax, out vertexCount, out seedCount, out edgeCount);
		// The extents are those of the boundary rectangle, not of the point given outside it.
		Assert.Equal(new[] { East - 1, East + 21, North - 4, North + 4 }, new[] { eastMin, eastMax, northMin, northMax });
		// Two diamond tips, two break line ends and four boundary corners make 8; the 50 m point
		// at East+30 is dropped by the boundary, which is also why the maximum is 12 and not 50.
		Assert.Equal(8u, vertexCount);
		Assert.Equal(vertexCount, tin.GetVertexCount());
		Assert.InRange(seedCount, 1u, 50u);
		Assert.Equal(edgeCount, tin.GetEdgeListCount());
		tin.GetMinElevation(out min);
		tin.GetMaxElevation(out max);
		Assert.Equal(10, min);
		Assert.Equal(12, max);
		// The break line's ends are joined and the short diagonal between the tips is absent, so
		// the break line overrode the plain triangulation.
		Assert.True(HasEdge(tin, VertexAt(tin, East, North), VertexAt(tin, East + 20, North)));
		Assert.False(HasEdge(tin, VertexAt(tin, East + 10, North - 3), VertexAt(tin, East + 10, North + 3)));
		// A neighbour shares the side it lies across: the cut/fill search walks over them.
		for (uint t = 1; t <= tin.GetTriangleCount(); t++)
		{
			uint[] triangle = Triangle(tin, t);
			// Side k runs from vertex k to vertex (k+1) mod 3, so both of its ends must appear
			// among the neighbour's three vertices.
			for (int side = 0; side < 3; side++)
				if (triangle[3 + side] != uint.MaxValue)
				{
					uint[] neighbour = Triangle(tin, triangle[3 + side]);
					Assert.Contains(triangle[side], neighbour.Take(3));
					Assert.Contains(triangle[(side + 1) % 3], neighbour.Take(3));
				}
		}

		// Positions are relative to the offsets, as the vertices are.
		Assert.True(tin.IsWithinBoundary(North + 1 - northOffset, East + 10 - eastOffset));
		// East+25 lies past the boundary's east side at East+21, so it is outside even though a
		// point was given further east.
		Assert.False(tin.IsWithinBoundary(North - northOffset, East + 25 - eastOffset));
		tin.CloseFile();
		// After CloseFile the tin reports itself closed.
		Assert.False(tin.IsOpen());
	}

	[Fact]
	public void TooFewPointsMakeNoSurfaceAndABrokenTtmDoesNotOpen()
	{
		NativeTMSurfaceTP surface = new NativeTMSurfaceTP("", 28, 17, 0);
		// Two points cannot form a triangle, so triangulation fails and there is nothing to
		// export.
		surface.AddVertex(East, North, 1);
		surface.AddVertex(East + 1, North + 1, 1);
		Assert.False(surface.TriangulateSurface(false));
		Assert.False(surface.ExportToTTM(TempFile(".ttm")));

		string path = TempFile(".ttm");
		// The header announces three vertices but only one line follows, so the truncated file is
		// rejected and the tin stays closed.
		File.WriteAllText(path, "TTM 1\nunits 0\noffset 0 0\nextents 0 1 0 1\nvertices 3\n0 0 0\n");
		NativeTinFile tin = new NativeTinFile();
		Assert.False(tin.Open(path, false, false));
		Assert.False(tin.IsOpen());
		// A path with no file fails the same way.
		Assert.False(tin.Open(path + ".missing", false, false));
		File.Delete(path);
	}

	[Fact]
	public void MeasuredSurfaceReplacesTheDesignInsideItsBoundary()
	{
		// A flat 3x3 grid at elevation 0 with 10 m spacing; its centre vertex at (10, 10) lies
		// inside the measured boundary.
		NativeTMSurfaceTP design = new NativeTMSurfaceTP("", 32, 38, 0);
		for (int e = 0; e <= 20; e += 10)
			for (int n = 0; n <= 20; n += 10)
				design.AddVertex(East + e, North + n, 0);
		NativeTMSurfaceTP measured = new NativeTMSurfaceTP("", 28, 17, 0);
		// The measured layer is a 5 to 15 m square at elevation 5 with one point at 6 m; this
		// boundary is not closed on its first corner.
		NativeTriVertices boundary = new NativeTriVertices();
		foreach (double[] corner in new[] { new[] { 5.0, 5.0 }, new[] { 15.0, 5.0 }, new[] { 15.0, 15.0 }, new[] { 5.0, 15.0 } })
			boundary.AddVertex(East + corner[0], North + corner[1], 5);
		measured.SetBoundary(boundary, false);
		measured.AddVertex(East + 9, North + 11, 6);

		// MergeSurface is given an empty name and fills it with the name of the layer it creates;
		// Reset then clears the design, so CreateFromLayer rebuilds it from that layer alone, and
		// an unknown name fails.
		CStringWrapper layerName = new CStringWrapper();
		layerName.SetText("");
		Assert.True(design.MergeSurface(measured.GetLayer(), layerName));
		Assert.NotEqual("", layerName.GetText());
		design.Reset();
		Assert.True(design.CreateFromLayer(layerName.GetText(), new CStringWrapper()));
		Assert.False(design.CreateFromLayer("no such layer", new CStringWrapper()));
		Assert.True(design.TriangulateSurface(false));

		NativeTinFile tin = Export(design);
		double max;
		// The maximum of 6 is the measured point; the design's centre vertex inside the boundary
		// is gone while its corner at (20, 20) outside remains.
		tin.GetMaxElevation(out max);
		Assert.Equal(6, max);
		Assert.Equal(0u, VertexAt(tin, East + 10, North + 10));
		Assert.NotEqual(0u, VertexAt(tin, East + 9, North + 11));
		Assert.NotEqual(0u, VertexAt(tin, East + 20, North + 20));
	}

	[Fact]
	public void ContoursLieAtMultiplesOfTheIntervalAndEdgeLinesCloseTheOutline()
	{
		NativeTinFile tin = Plane();
		NativeTTMContourGen contours = new NativeTTMContourGen();
		// A zero interval is refused before any contour is made.
		Assert.True(contours.OpenTTM(tin));
		Assert.False(contours.GenerateContoursByDistance(0, 3));
		Assert.True(contours.GenerateContoursByDistance(1, 3));

		// Levels 1 to 5 on a plane from 0.25 to 5.25: one line each, across the whole square.
		Assert.Equal(5, contours.GetContourLineCount());
		// Each level L crosses the plane where 0.25 + 0.5e = L, so e = 2L - 0.5: 1.5, 3.5, 5.5,
		// 7.5 and 9.5. Every vertex's east must therefore be 1.5 m plus an even number of metres;
		// for level 3, e = 5.5 and (5.5 - 1.5) / 2 = 2 rounds to itself.
		for (int line = 0; line < 5; line++)
		{
			int count = contours.GetContourLineVertexCount(line);
			Assert.InRange(count, 2, 10);
			double east = 0, north, first = 0, last = 0;
			for (int vertex = 0; vertex < count; vertex++)
			{
				Assert.True(contours.GetContourLineVertex(line, vertex, out east, out north));
				Assert.Equal(East + 1.5 + 2 * Math.Round((east - East - 1.5) / 2), east, 6);
				if (vertex == 0)
					first = north;
				last = north;
			}
			// The first and last vertices lie on the south and north sides, 10 m apart.
			Assert.Equal(10, Math.Abs(last - first), 6);
		}
		double x, y;
		// Line index 5 is one past the last line and returns false.
		Assert.False(contours.GetContourLineVertex(5, 0, out x, out y));

		Assert.Equal(1, contours.GetEdgeLineCount());
		int corners = contours.GetEdgeLineVertexCount(0);
		// The outline of the 3x3 grid passes its 8 border vertices and repeats the first to close,
		// giving 9.
		Assert.Equal(9, corners);
		double startEast, startNorth, endEast, endNorth;
		contours.GetEdgeLineVertex(0, 0, out startEast, out startNorth);
		contours.GetEdgeLineVertex(0, corners - 1, out endEast, out endNorth);
		Assert.Equal(new[] { startEast, startNorth }, new[] { endEast, endNorth });

		// Reset discards the generated lines.
		contours.Reset();
		Assert.Equal(0, contours.GetContourLineCount());
	}

	[Fact]
	public void ZipHoldsTheAddedFilesUnderTheirEntryNames()
	{
		string source = TempFile(".pnt"), zipPath = TempFile(".zip");
		File.WriteAllText(source, "1,2000.0,5000.0,10.0,CP\n");
		NativeZipFile zip = new NativeZipFile();
		Assert.True(zip.CreateZip(zipPath, "12345", "1.0", "Tablet"));
		Assert.Equal(NativeZipResult.zr_OK, zip.AddFile("Control.pnt", source));
		// A missing source returns zr_NOFILE and, as the single entry below shows, adds nothing.
		Assert.Equal(NativeZipResult.zr_NOFILE, zip.AddFile("Missing.pnt", source + ".missing"));
		// The source is deleted before CloseZip, yet the entry still holds its text, so its
		// contents are taken by the time AddFile returns.
		File.Delete(source);
		Assert.Equal(NativeZipResult.zr_OK, zip.CloseZip());
		// Once closed, the zip accepts no more files.
		Assert.NotEqual(NativeZipResult.zr_OK, zip.AddFile("Late.pnt", zipPath));

		// Reading the result with System.IO.Compression checks that it is a standard zip archive.
		using (ZipArchive archive = new ZipArchive(File.OpenRead(zipPath)))
		{
			Assert.Single(archive.Entries);
			using (StreamReader reader = new StreamReader(archive.GetEntry("Control.pnt").Open()))
				Assert.Equal("1,2000.0,5000.0,10.0,CP\n", reader.ReadToEnd());
		}
		File.Delete(zipPath);
	}
}
