// Stand-in for the native surface library ConstMapUnmanagedLib that the host program supplied
// (libConstMapUnmanagedLib.so here): the entry points of src/NativeMethods2.cs that the module
// reaches through src/SCS900SurfaceUnmanaged/*, and the earthwork volume report of its library. TIN
// surfaces are built with CGAL's constrained Delaunay triangulation and zip archives written with
// libzip. The TTM file is this stand-in's own plain text layout, shared by its writer (ExportToTTM)
// and reader (NativeTinFile). Where the comments in NativeMethods2.cs disagree with the wrappers
// and their callers, the callers are followed. Strings are UTF-16 (char16_t) and a bool is a 4-byte
// int, as the managed side marshals them. Mono binds each entry when it is first called, so only
// the reached entries are exported.

#include <CGAL/Exact_predicates_inexact_constructions_kernel.h>
#include <CGAL/Constrained_Delaunay_triangulation_2.h>
#include <CGAL/Triangulation_vertex_base_with_info_2.h>
#include <zip.h>

#include <algorithm>
#include <array>
#include <cmath>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <limits>
#include <map>
#include <mutex>
#include <string>
#include <unordered_map>
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

typedef int BOOL;
typedef void (*ExceptionCallback)(const char *message);

static const uint32_t NoNeighbor = 0xFFFFFFFF;

// NativeZipResult codes
static const int zr_OK = 0, zr_NOFILE = 0x200, zr_WRITE = 0x400, zr_ARGS = 0x10000, zr_NOTINITED = 0x1000000;

// ---- strings ---------------------------------------------------------------------------------

static std::string Utf8(const char16_t *text)
{
	std::string out;
	for (; text != nullptr && *text != 0; text++)
	{
		uint32_t c = *text;
		if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
		{
			c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
		}
		if (c < 0x80)
		{
			out += (char) c;
		}
		else if (c < 0x800)
		{
			out += (char) (0xC0 | c >> 6);
			out += (char) (0x80 | (c & 0x3F));
		}
		else if (c < 0x10000)
		{
			out += (char) (0xE0 | c >> 12);
			out += (char) (0x80 | (c >> 6 & 0x3F));
			out += (char) (0x80 | (c & 0x3F));
		}
		else
		{
			out += (char) (0xF0 | c >> 18);
			out += (char) (0x80 | (c >> 12 & 0x3F));
			out += (char) (0x80 | (c >> 6 & 0x3F));
			out += (char) (0x80 | (c & 0x3F));
		}
	}
	return out;
}

static std::u16string Utf16(const std::string &text)
{
	std::u16string out;
	for (size_t i = 0; i < text.size();)
	{
		unsigned char b = text[i];
		int extra = b < 0x80 ? 0 : b < 0xE0 ? 1 : b < 0xF0 ? 2 : 3;
		uint32_t c = extra == 0 ? b : b & (0x3F >> extra);
		for (int k = 1; k <= extra && i + k < text.size(); k++)
		{
			c = c << 6 | (text[i + k] & 0x3F);
		}
		i += extra + 1;
		if (c >= 0x10000)
		{
			out += (char16_t) (0xD800 + ((c - 0x10000) >> 10));
			c = 0xDC00 + ((c - 0x10000) & 0x3FF);
		}
		out += (char16_t) c;
	}
	return out;
}

struct CStringWrapper
{
	std::u16string text;
};

EXPORT void *CSharp_new_CStringWrapper__SWIG_0()
{
	return new CStringWrapper();
}

EXPORT void CSharp_delete_CStringWrapper(void *handle)
{
	delete (CStringWrapper *) handle;
}

EXPORT const char16_t *CSharp_CStringWrapper_GetText(void *handle)
{
	return ((CStringWrapper *) handle)->text.c_str();
}

EXPORT void CSharp_CStringWrapper_SetText(void *handle, const char16_t *text)
{
	((CStringWrapper *) handle)->text = text != nullptr ? text : u"";
}

// The wrapper takes the result as an owned CStringWrapper, reads it and deletes it.
EXPORT void *CSharp_GetWindowTempFolder()
{
	const char *folder = getenv("TMPDIR");
	CStringWrapper *result = new CStringWrapper();
	result->text = Utf16(folder != nullptr && *folder != 0 ? folder : "/tmp");
	return result;
}

// The wrappers' static initialiser registers the managed callbacks that turn native errors into
// exceptions. They are kept; no entry here needs to raise one (each reports failure by its result).
static ExceptionCallback callbacks[6];

EXPORT void SWIGRegisterExceptionCallbacks_SCS900SurfaceUnmanagedLib(ExceptionCallback application, ExceptionCallback outOfMemory, ExceptionCallback indexOutOfRange, ExceptionCallback divideByZero, ExceptionCallback argumentOutOfRange, ExceptionCallback nullReference)
{
	ExceptionCallback all[6] = { application, outOfMemory, indexOutOfRange, divideByZero, argumentOutOfRange, nullReference };
	memcpy(callbacks, all, sizeof(callbacks));
}

// ---- geometry --------------------------------------------------------------------------------

// x is the easting, y the northing, as the callers pass them to AddVertex and AddBreakLine.
struct P3
{
	double x, y, z;
};

typedef std::pair<P3, P3> Line;

// Triangles hold 0-based vertex indices, counter-clockwise.
struct Mesh
{
	std::vector<P3> v;
	std::vector<std::array<int, 3>> t;
};

static bool InTriangle(const P3 &a, const P3 &b, const P3 &c, double x, double y)
{
	double d1 = (b.x - a.x) * (y - a.y) - (b.y - a.y) * (x - a.x);
	double d2 = (c.x - b.x) * (y - b.y) - (c.y - b.y) * (x - b.x);
	double d3 = (a.x - c.x) * (y - c.y) - (a.y - c.y) * (x - c.x);
	const double eps = -1e-9;
	return (d1 >= eps && d2 >= eps && d3 >= eps) || (d1 <= -eps && d2 <= -eps && d3 <= -eps);
}

static bool InMesh(const Mesh &mesh, double x, double y)
{
	for (const std::array<int, 3> &t : mesh.t)
	{
		if (InTriangle(mesh.v[t[0]], mesh.v[t[1]], mesh.v[t[2]], x, y))
		{
			return true;
		}
	}
	return false;
}

// Even-odd rule; the ring may repeat its first point at the end.
static bool InPolygon(const std::vector<P3> &ring, double x, double y)
{
	bool inside = false;
	for (size_t i = 0, j = ring.size() - 1; i < ring.size(); j = i++)
	{
		if ((ring[i].y > y) != (ring[j].y > y) && x < (ring[j].x - ring[i].x) * (y - ring[i].y) / (ring[j].y - ring[i].y) + ring[i].x)
		{
			inside = !inside;
		}
	}
	return inside;
}

// The elevation at (x, y) on the nearest break line, for a vertex made where two break lines cross.
static double ElevationOnLines(const std::vector<Line> &lines, double x, double y)
{
	double best = std::numeric_limits<double>::max(), z = 0;
	for (const Line &l : lines)
	{
		double dx = l.second.x - l.first.x, dy = l.second.y - l.first.y, len = dx * dx + dy * dy;
		double t = len > 0 ? ((x - l.first.x) * dx + (y - l.first.y) * dy) / len : 0;
		t = t < 0 ? 0 : t > 1 ? 1 : t;
		double ex = l.first.x + t * dx - x, ey = l.first.y + t * dy - y;
		if (ex * ex + ey * ey < best)
		{
			best = ex * ex + ey * ey;
			z = l.first.z + t * (l.second.z - l.first.z);
		}
	}
	return z;
}

typedef CGAL::Exact_predicates_inexact_constructions_kernel K;
struct VertexElevation
{
	double z = std::numeric_limits<double>::quiet_NaN();
};
typedef CGAL::Triangulation_vertex_base_with_info_2<VertexElevation, K> Vb;
typedef CGAL::Constrained_triangulation_face_base_2<K> Fb;
typedef CGAL::Triangulation_data_structure_2<Vb, Fb> Tds;
typedef CGAL::Constrained_Delaunay_triangulation_2<K, Tds, CGAL::Exact_predicates_tag> CDT;

// Constrained Delaunay triangulation of the points with the lines as break lines. With a clip
// ring, only the triangles inside it are kept. Of points at the same place, the first one's
// elevation is kept.
static Mesh Triangulate(const std::vector<P3> &points, const std::vector<Line> &lines, const std::vector<P3> *clip)
{
	CDT cdt;
	auto put = [&cdt](const P3 &p)
	{
		CDT::Vertex_handle h = cdt.insert(CDT::Point(p.x, p.y));
		if (std::isnan(h->info().z))
		{
			h->info().z = p.z;
		}
		return h;
	};
	for (const P3 &p : points)
	{
		put(p);
	}
	for (const Line &l : lines)
	{
		CDT::Vertex_handle a = put(l.first), b = put(l.second);
		if (a != b)
		{
			cdt.insert_constraint(a, b);
		}
	}
	for (CDT::Vertex_handle h : cdt.finite_vertex_handles())
	{
		if (std::isnan(h->info().z))
		{
			h->info().z = ElevationOnLines(lines, h->point().x(), h->point().y());
		}
	}

	Mesh mesh;
	std::map<const void *, int> index;
	for (CDT::Face_handle f : cdt.finite_face_handles())
	{
		if (clip != nullptr)
		{
			double cx = (f->vertex(0)->point().x() + f->vertex(1)->point().x() + f->vertex(2)->point().x()) / 3;
			double cy = (f->vertex(0)->point().y() + f->vertex(1)->point().y() + f->vertex(2)->point().y()) / 3;
			if (!InPolygon(*clip, cx, cy))
			{
				continue;
			}
		}
		std::array<int, 3> t;
		for (int i = 0; i < 3; i++)
		{
			CDT::Vertex_handle h = f->vertex(i);
			auto added = index.emplace(&*h, (int) mesh.v.size());
			if (added.second)
			{
				mesh.v.push_back({ h->point().x(), h->point().y(), h->info().z });
			}
			t[i] = added.first->second;
		}
		mesh.t.push_back(t);
	}
	return mesh;
}

static void AddMeshEdges(const Mesh &mesh, std::vector<Line> &lines)
{
	for (const std::array<int, 3> &t : mesh.t)
	{
		for (int i = 0; i < 3; i++)
		{
			lines.push_back({ mesh.v[t[i]], mesh.v[t[(i + 1) % 3]] });
		}
	}
}

// ---- the TTM file ----------------------------------------------------------------------------
//
//   TTM 1
//   units <code>                         0: as built, no conversion
//   offset <x> <y>                       vertices and seeds are stored relative to it
//   extents <xmin> <xmax> <ymin> <ymax>  absolute
//   vertices <n>, then n lines <x> <y> <z>
//   triangles <n>, then n lines <v1> <v2> <v3> <n1> <n2> <n3>
//                                        1-based; n1 is across v1-v2, n2 across v2-v3, n3 across
//                                        v3-v1; 4294967295 for no neighbour
//   edges <n>, then n lines <triangle>   the triangles with a side that has no neighbour
//   seeds <n>, then n lines <x> <y> <triangle>
//                                        start points for a search, at most 50, spread over the area

static const int TTM_MaxSeeds = 50;

static bool WriteTTM(const Mesh &mesh, const std::string &path)
{
	if (mesh.t.empty())
	{
		return false;
	}
	double minX = mesh.v[0].x, maxX = minX, minY = mesh.v[0].y, maxY = minY;
	for (const P3 &p : mesh.v)
	{
		minX = std::min(minX, p.x);
		maxX = std::max(maxX, p.x);
		minY = std::min(minY, p.y);
		maxY = std::max(maxY, p.y);
	}

	std::vector<std::array<uint32_t, 3>> neighbours(mesh.t.size(), { NoNeighbor, NoNeighbor, NoNeighbor });
	std::map<std::pair<int, int>, std::pair<size_t, int>> sides;
	for (size_t i = 0; i < mesh.t.size(); i++)
	{
		for (int s = 0; s < 3; s++)
		{
			int a = mesh.t[i][s], b = mesh.t[i][(s + 1) % 3];
			auto other = sides.find({ b, a });
			if (other != sides.end())
			{
				neighbours[i][s] = (uint32_t) other->second.first + 1;
				neighbours[other->second.first][other->second.second] = (uint32_t) i + 1;
			}
			else
			{
				sides[{ a, b }] = { i, s };
			}
		}
	}

	// A seed for each cell of a 7 x 7 grid over the extents: the centre of the triangle nearest
	// the cell's centre, each triangle once.
	std::vector<size_t> seeds;
	for (int cell = 0; cell < 49; cell++)
	{
		double gx = minX + (cell % 7 + 0.5) * (maxX - minX) / 7, gy = minY + (cell / 7 + 0.5) * (maxY - minY) / 7;
		size_t nearest = 0;
		double best = std::numeric_limits<double>::max();
		for (size_t i = 0; i < mesh.t.size(); i++)
		{
			const P3 &a = mesh.v[mesh.t[i][0]], &b = mesh.v[mesh.t[i][1]], &c = mesh.v[mesh.t[i][2]];
			double dx = (a.x + b.x + c.x) / 3 - gx, dy = (a.y + b.y + c.y) / 3 - gy;
			if (dx * dx + dy * dy < best)
			{
				best = dx * dx + dy * dy;
				nearest = i;
			}
		}
		if (std::find(seeds.begin(), seeds.end(), nearest) == seeds.end())
		{
			seeds.push_back(nearest);
		}
	}

	FILE *file = fopen(path.c_str(), "w");
	if (file == nullptr)
	{
		return false;
	}
	fprintf(file, "TTM 1\nunits 0\noffset %.17g %.17g\nextents %.17g %.17g %.17g %.17g\n", minX, minY, minX, maxX, minY, maxY);
	fprintf(file, "vertices %zu\n", mesh.v.size());
	for (const P3 &p : mesh.v)
	{
		fprintf(file, "%.17g %.17g %.17g\n", p.x - minX, p.y - minY, p.z);
	}
	fprintf(file, "triangles %zu\n", mesh.t.size());
	size_t edgeCount = 0;
	for (size_t i = 0; i < mesh.t.size(); i++)
	{
		fprintf(file, "%d %d %d %u %u %u\n", mesh.t[i][0] + 1, mesh.t[i][1] + 1, mesh.t[i][2] + 1, neighbours[i][0], neighbours[i][1], neighbours[i][2]);
		edgeCount += (neighbours[i][0] == NoNeighbor || neighbours[i][1] == NoNeighbor || neighbours[i][2] == NoNeighbor);
	}
	fprintf(file, "edges %zu\n", edgeCount);
	for (size_t i = 0; i < mesh.t.size(); i++)
	{
		if (neighbours[i][0] == NoNeighbor || neighbours[i][1] == NoNeighbor || neighbours[i][2] == NoNeighbor)
		{
			fprintf(file, "%zu\n", i + 1);
		}
	}
	fprintf(file, "seeds %zu\n", seeds.size());
	for (size_t i : seeds)
	{
		const P3 &a = mesh.v[mesh.t[i][0]], &b = mesh.v[mesh.t[i][1]], &c = mesh.v[mesh.t[i][2]];
		fprintf(file, "%.17g %.17g %zu\n", (a.x + b.x + c.x) / 3 - minX, (a.y + b.y + c.y) / 3 - minY, i + 1);
	}
	return fclose(file) == 0;
}

// ---- NativeTriVertices -----------------------------------------------------------------------

struct TriVertices
{
	std::vector<P3> points;
};

EXPORT void *CSharp_new_NativeTriVertices()
{
	return new TriVertices();
}

EXPORT void CSharp_delete_NativeTriVertices(void *handle)
{
	delete (TriVertices *) handle;
}

EXPORT void CSharp_NativeTriVertices_AddVertex(void *handle, double x, double y, double z)
{
	((TriVertices *) handle)->points.push_back({ x, y, z });
}

// ---- NativeToolPakCOM ------------------------------------------------------------------------

struct ToolPak
{
	int memorySize = 0, roadContextId = -1;
};

EXPORT void *CSharp_new_NativeToolPakCOM()
{
	return new ToolPak();
}

EXPORT void CSharp_delete_NativeToolPakCOM(void *handle)
{
	delete (ToolPak *) handle;
}

// The toolkit sizes its memory for the surface to come; this stand-in grows as it goes.
EXPORT BOOL CSharp_NativeToolPakCOM_Initialize(void *handle, int memorySize, int roadContextId)
{
	ToolPak *toolPak = (ToolPak *) handle;
	toolPak->memorySize = memorySize;
	toolPak->roadContextId = roadContextId;
	return 1;
}

// ---- NativeTMSurfaceTP -----------------------------------------------------------------------

// A surface layer: the vertices, break lines and boundary it is built from, and its triangles.
struct Surface
{
	int layer;
	std::u16string name;
	std::vector<P3> points;
	std::vector<Line> lines;
	std::vector<P3> boundary;
	Mesh mesh;
};

// The surfaces by layer id, and the merged layers by name with the layer that made them; guarded
// by layersLock, as the managed finalizers delete surfaces on their own thread.
static std::mutex layersLock;
static std::map<int, Surface *> surfaces;
static std::map<std::u16string, std::pair<int, Mesh>> mergedLayers;
static int lastLayer = 0;

static std::u16string LayerName(int layer)
{
	return Utf16("Layer" + std::to_string(layer));
}

EXPORT void *CSharp_new_NativeTMSurfaceTP(const char16_t *name, int colorLine, int colorPoint, unsigned short view)
{
	std::lock_guard<std::mutex> lock(layersLock);
	Surface *surface = new Surface();
	surface->layer = ++lastLayer;
	surface->name = name != nullptr && *name != 0 ? name : LayerName(surface->layer);
	surfaces[surface->layer] = surface;
	return surface;
}

EXPORT void CSharp_delete_NativeTMSurfaceTP(void *handle)
{
	std::lock_guard<std::mutex> lock(layersLock);
	Surface *surface = (Surface *) handle;
	surfaces.erase(surface->layer);
	for (auto i = mergedLayers.begin(); i != mergedLayers.end();)
	{
		i = i->second.first == surface->layer ? mergedLayers.erase(i) : std::next(i);
	}
	delete surface;
}

// The boundary closes the surface: TriangulateSurface(true) keeps only the triangles inside it,
// and a merge replaces the other surface inside it. The stand-in keeps it whatever bSavePline says.
EXPORT BOOL CSharp_NativeTMSurfaceTP_SetBoundary(void *handle, void *vertices, BOOL savePline)
{
	Surface *surface = (Surface *) handle;
	surface->boundary = vertices != nullptr ? ((TriVertices *) vertices)->points : std::vector<P3>();
	return surface->boundary.size() >= 3;
}

EXPORT BOOL CSharp_NativeTMSurfaceTP_AddVertex(void *handle, double x, double y, double z)
{
	((Surface *) handle)->points.push_back({ x, y, z });
	return 1;
}

EXPORT BOOL CSharp_NativeTMSurfaceTP_AddBreakLine(void *handle, double x1, double y1, double z1, double x2, double y2, double z2)
{
	((Surface *) handle)->lines.push_back({ { x1, y1, z1 }, { x2, y2, z2 } });
	return 1;
}

static Mesh TriangulateLayer(const Surface &surface, bool useBoundary)
{
	bool clip = useBoundary && surface.boundary.size() >= 3;
	std::vector<Line> lines = surface.lines;
	for (size_t i = 1; clip && i <= surface.boundary.size(); i++)
	{
		lines.push_back({ surface.boundary[i - 1], surface.boundary[i % surface.boundary.size()] });
	}
	return Triangulate(surface.points, lines, clip ? &surface.boundary : nullptr);
}

// False when the surface has no triangle (fewer than three points not on one line).
EXPORT BOOL CSharp_NativeTMSurfaceTP_TriangulateSurface(void *handle, BOOL useBoundary)
{
	Surface *surface = (Surface *) handle;
	surface->mesh = TriangulateLayer(*surface, useBoundary != 0);
	return !surface->mesh.t.empty();
}

// Merges the surface of layer mergeLayer (the measured one, inside its boundary) into this one
// (the design): this surface's vertices and break lines that fall on the measured surface give
// way to it. The result is a new layer whose name comes back in layerName (its text, if one is
// set, names it).
EXPORT BOOL CSharp_NativeTMSurfaceTP_MergeSurface(void *handle, int mergeLayer, void *layerName)
{
	std::lock_guard<std::mutex> lock(layersLock);
	Surface *surface = (Surface *) handle;
	auto other = surfaces.find(mergeLayer);
	if (other == surfaces.end() || other->second == surface)
	{
		return 0;
	}
	Mesh measured = TriangulateLayer(*other->second, true);
	if (measured.t.empty())
	{
		return 0;
	}

	std::vector<P3> points = measured.v;
	std::vector<Line> lines;
	AddMeshEdges(measured, lines);
	for (const P3 &p : surface->points)
	{
		if (!InMesh(measured, p.x, p.y))
		{
			points.push_back(p);
		}
	}
	for (const Line &l : surface->lines)
	{
		if (!InMesh(measured, l.first.x, l.first.y) && !InMesh(measured, l.second.x, l.second.y) && !InMesh(measured, (l.first.x + l.second.x) / 2, (l.first.y + l.second.y) / 2))
		{
			lines.push_back(l);
		}
	}
	Mesh merged = Triangulate(points, lines, nullptr);

	CStringWrapper *nameWrapper = (CStringWrapper *) layerName;
	std::u16string name = nameWrapper != nullptr && !nameWrapper->text.empty() ? nameWrapper->text : LayerName(++lastLayer);
	mergedLayers[name] = { surface->layer, merged };
	if (nameWrapper != nullptr)
	{
		nameWrapper->text = name;
	}
	return 1;
}

// Loads the merged layer's vertices and triangle sides (as break lines) into this surface, to be
// triangulated again; newName gets this surface's layer name.
EXPORT BOOL CSharp_NativeTMSurfaceTP_CreateFromLayer(void *handle, const char16_t *layerName, void *newName)
{
	std::lock_guard<std::mutex> lock(layersLock);
	Surface *surface = (Surface *) handle;
	auto layer = mergedLayers.find(layerName != nullptr ? layerName : u"");
	if (layer == mergedLayers.end())
	{
		return 0;
	}
	const Mesh &mesh = layer->second.second;
	surface->points.insert(surface->points.end(), mesh.v.begin(), mesh.v.end());
	AddMeshEdges(mesh, surface->lines);
	surface->mesh = Mesh();
	if (newName != nullptr)
	{
		((CStringWrapper *) newName)->text = surface->name;
	}
	return 1;
}

EXPORT BOOL CSharp_NativeTMSurfaceTP_ExportToTTM(void *handle, const char16_t *fileName)
{
	return WriteTTM(((Surface *) handle)->mesh, Utf8(fileName));
}

EXPORT int CSharp_NativeTMSurfaceTP_GetLayer(void *handle)
{
	return ((Surface *) handle)->layer;
}

EXPORT void CSharp_NativeTMSurfaceTP_Reset(void *handle)
{
	Surface *surface = (Surface *) handle;
	surface->points.clear();
	surface->lines.clear();
	surface->boundary.clear();
	surface->mesh = Mesh();
}

// ---- NativeTinFile ---------------------------------------------------------------------------

struct TinFile
{
	bool open = false, xIsNorthing = false;
	unsigned char units = 0;
	double offsetX = 0, offsetY = 0, minX = 0, maxX = 0, minY = 0, maxY = 0, minZ = 0, maxZ = 0;
	Mesh mesh;
	std::vector<std::array<uint32_t, 6>> triangles;
	std::vector<uint32_t> edges;
	std::vector<P3> seeds;

	// The file's x/y as north/east: x is the northing when the file was opened with bXIsNorthing.
	void NorthEast(double x, double y, double *north, double *east) const
	{
		*north = xIsNorthing ? x : y;
		*east = xIsNorthing ? y : x;
	}
};

EXPORT void *CSharp_new_NativeTinFile()
{
	return new TinFile();
}

EXPORT void CSharp_delete_NativeTinFile(void *handle)
{
	delete (TinFile *) handle;
}

EXPORT void CSharp_NativeTinFile_CloseFile(void *handle)
{
	TinFile *tin = (TinFile *) handle;
	*tin = TinFile();
}

// Reads the whole file; bOpenReadOnly makes no difference, as the file is not written back.
EXPORT BOOL CSharp_NativeTinFile_Open(void *handle, const char16_t *fileName, BOOL xIsNorthing, BOOL openReadOnly)
{
	TinFile *tin = (TinFile *) handle;
	CSharp_NativeTinFile_CloseFile(tin);
	FILE *file = fopen(Utf8(fileName).c_str(), "r");
	if (file == nullptr)
	{
		return 0;
	}
	int version = 0, units = 0;
	size_t count = 0;
	bool ok = fscanf(file, " TTM %d units %d offset %lf %lf extents %lf %lf %lf %lf vertices %zu", &version, &units, &tin->offsetX, &tin->offsetY, &tin->minX, &tin->maxX, &tin->minY, &tin->maxY, &count) == 9 && version == 1;
	for (size_t i = 0; ok && i < count; i++)
	{
		P3 p;
		ok = fscanf(file, "%lf %lf %lf", &p.x, &p.y, &p.z) == 3;
		tin->mesh.v.push_back(p);
	}
	ok = ok && fscanf(file, " triangles %zu", &count) == 1;
	for (size_t i = 0; ok && i < count; i++)
	{
		std::array<uint32_t, 6> t;
		ok = fscanf(file, "%u %u %u %u %u %u", &t[0], &t[1], &t[2], &t[3], &t[4], &t[5]) == 6;
		for (int k = 0; ok && k < 3; k++)
		{
			ok = t[k] >= 1 && t[k] <= tin->mesh.v.size();
		}
		tin->triangles.push_back(t);
		tin->mesh.t.push_back({ (int) t[0] - 1, (int) t[1] - 1, (int) t[2] - 1 });
	}
	ok = ok && fscanf(file, " edges %zu", &count) == 1;
	for (size_t i = 0; ok && i < count; i++)
	{
		uint32_t t;
		ok = fscanf(file, "%u", &t) == 1;
		tin->edges.push_back(t);
	}
	ok = ok && fscanf(file, " seeds %zu", &count) == 1;
	for (size_t i = 0; ok && i < count; i++)
	{
		P3 seed;
		uint32_t t;
		ok = fscanf(file, "%lf %lf %u", &seed.x, &seed.y, &t) == 3;
		seed.z = t;
		tin->seeds.push_back(seed);
	}
	fclose(file);
	if (!ok)
	{
		CSharp_NativeTinFile_CloseFile(tin);
		return 0;
	}
	tin->units = (unsigned char) units;
	tin->xIsNorthing = xIsNorthing != 0;
	tin->minZ = tin->mesh.v.empty() ? 0 : tin->mesh.v[0].z;
	tin->maxZ = tin->minZ;
	for (const P3 &p : tin->mesh.v)
	{
		tin->minZ = std::min(tin->minZ, p.z);
		tin->maxZ = std::max(tin->maxZ, p.z);
	}
	tin->open = true;
	return 1;
}

EXPORT BOOL CSharp_NativeTinFile_IsOpen(void *handle)
{
	return ((TinFile *) handle)->open;
}

EXPORT void CSharp_NativeTinFile_GetHeaderInfo(void *handle, double *eastOffset, double *northOffset, double *eastMin, double *eastMax, double *northMin, double *northMax, uint32_t *vertexCount, uint32_t *seedCount, uint32_t *edgeListCount)
{
	TinFile *tin = (TinFile *) handle;
	tin->NorthEast(tin->offsetX, tin->offsetY, northOffset, eastOffset);
	tin->NorthEast(tin->minX, tin->minY, northMin, eastMin);
	tin->NorthEast(tin->maxX, tin->maxY, northMax, eastMax);
	*vertexCount = (uint32_t) tin->mesh.v.size();
	*seedCount = (uint32_t) tin->seeds.size();
	*edgeListCount = (uint32_t) tin->edges.size();
}

EXPORT uint32_t CSharp_NativeTinFile_GetVertexCount(void *handle)
{
	return (uint32_t) ((TinFile *) handle)->mesh.v.size();
}

EXPORT uint32_t CSharp_NativeTinFile_GetTriangleCount(void *handle)
{
	return (uint32_t) ((TinFile *) handle)->triangles.size();
}

EXPORT uint32_t CSharp_NativeTinFile_GetEdgeListCount(void *handle)
{
	return (uint32_t) ((TinFile *) handle)->edges.size();
}

// Vertices, triangles, edge-list entries and seeds are numbered from 1; vertices and seeds are
// relative to the header offsets.
EXPORT BOOL CSharp_NativeTinFile_GetVertex(void *handle, uint32_t index, double *north, double *east, double *elevation)
{
	TinFile *tin = (TinFile *) handle;
	if (index < 1 || index > tin->mesh.v.size())
	{
		return 0;
	}
	const P3 &p = tin->mesh.v[index - 1];
	tin->NorthEast(p.x, p.y, north, east);
	*elevation = p.z;
	return 1;
}

EXPORT BOOL CSharp_NativeTinFile_GetTriangle(void *handle, uint32_t index, uint32_t *vertex1, uint32_t *vertex2, uint32_t *vertex3, uint32_t *neighbour1, uint32_t *neighbour2, uint32_t *neighbour3)
{
	TinFile *tin = (TinFile *) handle;
	if (index < 1 || index > tin->triangles.size())
	{
		return 0;
	}
	const std::array<uint32_t, 6> &t = tin->triangles[index - 1];
	*vertex1 = t[0];
	*vertex2 = t[1];
	*vertex3 = t[2];
	*neighbour1 = t[3];
	*neighbour2 = t[4];
	*neighbour3 = t[5];
	return 1;
}

EXPORT BOOL CSharp_NativeTinFile_GetEdgeTriangle(void *handle, uint32_t index, uint32_t *triangle)
{
	TinFile *tin = (TinFile *) handle;
	if (index < 1 || index > tin->edges.size())
	{
		return 0;
	}
	*triangle = tin->edges[index - 1];
	return 1;
}

EXPORT BOOL CSharp_NativeTinFile_GetSeedPoint(void *handle, uint32_t index, double *north, double *east, uint32_t *triangle)
{
	TinFile *tin = (TinFile *) handle;
	if (index < 1 || index > tin->seeds.size())
	{
		return 0;
	}
	const P3 &seed = tin->seeds[index - 1];
	tin->NorthEast(seed.x, seed.y, north, east);
	*triangle = (uint32_t) seed.z;
	return 1;
}

// Whether a triangle covers the position, given like the vertices: relative to the offsets.
EXPORT BOOL CSharp_NativeTinFile_IsWithinBoundary(void *handle, double north, double east)
{
	TinFile *tin = (TinFile *) handle;
	return tin->xIsNorthing ? InMesh(tin->mesh, north, east) : InMesh(tin->mesh, east, north);
}

EXPORT unsigned char CSharp_NativeTinFile_GetVertexUnits(void *handle)
{
	return ((TinFile *) handle)->units;
}

EXPORT void CSharp_NativeTinFile_GetMinElevation(void *handle, double *elevation)
{
	*elevation = ((TinFile *) handle)->minZ;
}

EXPORT void CSharp_NativeTinFile_GetMaxElevation(void *handle, double *elevation)
{
	*elevation = ((TinFile *) handle)->maxZ;
}

// ---- NativeTTMContourGen ---------------------------------------------------------------------

typedef std::vector<std::array<double, 2>> Polyline;

struct ContourGen
{
	TinFile *tin = nullptr;
	std::vector<Polyline> contours, edgeLines;
	bool hasElevations = false;
	double minZ = 0, maxZ = 0;
};

EXPORT void *CSharp_new_NativeTTMContourGen()
{
	return new ContourGen();
}

EXPORT void CSharp_delete_NativeTTMContourGen(void *handle)
{
	delete (ContourGen *) handle;
}

// The TIN file stays the caller's and must stay open while contours are made from it.
EXPORT BOOL CSharp_NativeTTMContourGen_OpenTTM(void *handle, void *tinFile)
{
	ContourGen *gen = (ContourGen *) handle;
	gen->tin = (TinFile *) tinFile;
	return gen->tin != nullptr && gen->tin->open;
}

EXPORT void CSharp_NativeTTMContourGen_Reset(void *handle)
{
	ContourGen *gen = (ContourGen *) handle;
	gen->contours.clear();
	gen->edgeLines.clear();
	gen->hasElevations = false;
}

// Joins pieces that meet at a shared key into polylines: open chains from their free ends first,
// then the closed rings. Each key joins at most two pieces.
static void Chain(const std::vector<std::pair<uint64_t, uint64_t>> &pieces, const std::map<uint64_t, std::array<double, 2>> &at, std::vector<Polyline> &out)
{
	std::unordered_map<uint64_t, std::vector<size_t>> touching;
	for (size_t i = 0; i < pieces.size(); i++)
	{
		touching[pieces[i].first].push_back(i);
		touching[pieces[i].second].push_back(i);
	}
	std::vector<bool> used(pieces.size());
	auto walk = [&](size_t piece, uint64_t from)
	{
		Polyline line = { at.at(from) };
		for (;;)
		{
			used[piece] = true;
			from = pieces[piece].first == from ? pieces[piece].second : pieces[piece].first;
			line.push_back(at.at(from));
			size_t next = pieces.size();
			for (size_t candidate : touching[from])
			{
				next = used[candidate] ? next : candidate;
			}
			if (next == pieces.size())
			{
				break;
			}
			piece = next;
		}
		out.push_back(line);
	};
	for (size_t i = 0; i < pieces.size(); i++)
	{
		for (uint64_t end : { pieces[i].first, pieces[i].second })
		{
			if (!used[i] && touching[end].size() == 1)
			{
				walk(i, end);
			}
		}
	}
	for (size_t i = 0; i < pieces.size(); i++)
	{
		if (!used[i])
		{
			walk(i, pieces[i].first);
		}
	}
}

// Contours at the levels base + k * interval (k from first to last) between the lowest and highest
// elevation, and the outline of the surface, all in absolute east/north.
static void Contour(ContourGen *gen, double base, double interval, long first, long last)
{
	const TinFile &tin = *gen->tin;
	gen->hasElevations = !tin.mesh.v.empty();
	gen->minZ = tin.minZ;
	gen->maxZ = tin.maxZ;
	auto absolute = [&tin](double x, double y)
	{
		std::array<double, 2> eastNorth;
		tin.NorthEast(x + tin.offsetX, y + tin.offsetY, &eastNorth[1], &eastNorth[0]);
		return eastNorth;
	};

	// A contour crosses a triangle side where one end is below its level and the other not; the
	// crossing is keyed by the side (its two vertex numbers) so the neighbour's piece joins it.
	std::map<long, std::vector<std::pair<uint64_t, uint64_t>>> pieces;
	std::map<long, std::map<uint64_t, std::array<double, 2>>> crossings;
	for (const std::array<int, 3> &t : tin.mesh.t)
	{
		const P3 *v[3] = { &tin.mesh.v[t[0]], &tin.mesh.v[t[1]], &tin.mesh.v[t[2]] };
		double low = std::min({ v[0]->z, v[1]->z, v[2]->z }), high = std::max({ v[0]->z, v[1]->z, v[2]->z });
		for (long k = std::max(first, (long) std::ceil((low - base) / interval)); k <= last && base + k * interval <= high; k++)
		{
			double level = base + k * interval;
			std::vector<uint64_t> ends;
			for (int s = 0; s < 3; s++)
			{
				int a = std::min(t[s], t[(s + 1) % 3]), b = std::max(t[s], t[(s + 1) % 3]);
				const P3 &pa = tin.mesh.v[a], &pb = tin.mesh.v[b];
				if ((pa.z >= level) != (pb.z >= level))
				{
					uint64_t key = (uint64_t) a << 32 | (uint32_t) b;
					double f = (level - pa.z) / (pb.z - pa.z);
					crossings[k][key] = absolute(pa.x + f * (pb.x - pa.x), pa.y + f * (pb.y - pa.y));
					ends.push_back(key);
				}
			}
			if (ends.size() == 2)
			{
				pieces[k].push_back({ ends[0], ends[1] });
			}
		}
	}
	for (auto &level : pieces)
	{
		Chain(level.second, crossings[level.first], gen->contours);
	}

	// The outline: the triangle sides with no neighbour, joined at their vertices.
	std::vector<std::pair<uint64_t, uint64_t>> sides;
	std::map<uint64_t, std::array<double, 2>> corners;
	for (size_t i = 0; i < tin.triangles.size(); i++)
	{
		for (int s = 0; s < 3; s++)
		{
			if (tin.triangles[i][3 + s] == NoNeighbor)
			{
				uint32_t a = tin.triangles[i][s], b = tin.triangles[i][(s + 1) % 3];
				sides.push_back({ a, b });
				corners[a] = absolute(tin.mesh.v[a - 1].x, tin.mesh.v[a - 1].y);
				corners[b] = absolute(tin.mesh.v[b - 1].x, tin.mesh.v[b - 1].y);
			}
		}
	}
	Chain(sides, corners, gen->edgeLines);
}

// Contours at every multiple of the interval. cBoldInc only marks bold lines for drawing, which the
// results do not carry.
EXPORT BOOL CSharp_NativeTTMContourGen_GenerateContoursByDistance(void *handle, double interval, unsigned char boldIncrement)
{
	ContourGen *gen = (ContourGen *) handle;
	CSharp_NativeTTMContourGen_Reset(gen);
	if (gen->tin == nullptr || !gen->tin->open || !(interval > 0))
	{
		return 0;
	}
	Contour(gen, 0, interval, std::numeric_limits<long>::min(), std::numeric_limits<long>::max());
	return 1;
}

// The range from the lowest to the highest elevation cut into the count of intervals: contours at
// the lowest elevation and at each interval above it, as the module's own generator makes them.
EXPORT BOOL CSharp_NativeTTMContourGen_GenerateContoursByCount(void *handle, unsigned char count, unsigned char boldIncrement)
{
	ContourGen *gen = (ContourGen *) handle;
	CSharp_NativeTTMContourGen_Reset(gen);
	if (gen->tin == nullptr || !gen->tin->open || count < 1)
	{
		return 0;
	}
	double interval = (gen->tin->maxZ - gen->tin->minZ) / count;
	Contour(gen, gen->tin->minZ, interval > 0 ? interval : 1, 0, interval > 0 ? count - 1 : -1);
	return 1;
}

// The lowest and highest elevations of the surface the contours were made of.
EXPORT BOOL CSharp_NativeTTMContourGen_HasValidElev(void *handle)
{
	return ((ContourGen *) handle)->hasElevations;
}

EXPORT void CSharp_NativeTTMContourGen_GetMinElev(void *handle, double *elevation)
{
	*elevation = ((ContourGen *) handle)->minZ;
}

EXPORT void CSharp_NativeTTMContourGen_GetMaxElev(void *handle, double *elevation)
{
	*elevation = ((ContourGen *) handle)->maxZ;
}

static const Polyline *LineAt(const std::vector<Polyline> &lines, int line)
{
	return line >= 0 && (size_t) line < lines.size() ? &lines[line] : nullptr;
}

static BOOL VertexAt(const Polyline *line, int vertex, double *east, double *north)
{
	if (line == nullptr || vertex < 0 || (size_t) vertex >= line->size())
	{
		return 0;
	}
	*east = (*line)[vertex][0];
	*north = (*line)[vertex][1];
	return 1;
}

EXPORT int CSharp_NativeTTMContourGen_GetContourLineCount(void *handle)
{
	return (int) ((ContourGen *) handle)->contours.size();
}

EXPORT int CSharp_NativeTTMContourGen_GetContourLineVertexCount(void *handle, int line)
{
	const Polyline *polyline = LineAt(((ContourGen *) handle)->contours, line);
	return polyline != nullptr ? (int) polyline->size() : 0;
}

EXPORT BOOL CSharp_NativeTTMContourGen_GetContourLineVertex(void *handle, int line, int vertex, double *east, double *north)
{
	return VertexAt(LineAt(((ContourGen *) handle)->contours, line), vertex, east, north);
}

EXPORT int CSharp_NativeTTMContourGen_GetEdgeLineCount(void *handle)
{
	return (int) ((ContourGen *) handle)->edgeLines.size();
}

EXPORT int CSharp_NativeTTMContourGen_GetEdgeLineVertexCount(void *handle, int line)
{
	const Polyline *polyline = LineAt(((ContourGen *) handle)->edgeLines, line);
	return polyline != nullptr ? (int) polyline->size() : 0;
}

EXPORT BOOL CSharp_NativeTTMContourGen_GetEdgeLineVertex(void *handle, int line, int vertex, double *east, double *north)
{
	return VertexAt(LineAt(((ContourGen *) handle)->edgeLines, line), vertex, east, north);
}

// ---- NativeEarthReporter ---------------------------------------------------------------------

// The volumes between a surface and a reference (its boundary's base, a level or the design surface)
// inside a boundary. Init names the surface and SetDesignTinFile the design, each a TTM file of this
// stand-in's layout. A report is made at once, so its cancel event is not watched.
struct EarthReporter
{
	bool hasSurface = false, hasDesign = false;
	Mesh surface, design;
	int roadContext = -1;
};

// The report's error codes.
static const uint32_t ew_OK = 0, ew_NOSURFACE = 1, ew_NODESIGN = 2, ew_BOUNDARY = 3, ew_OUTSIDE = 4;

// A TTM file's triangles in absolute coordinates.
static bool LoadMesh(const char16_t *fileName, Mesh &mesh)
{
	TinFile tin;
	if (!CSharp_NativeTinFile_Open(&tin, fileName, 0, 1))
	{
		return false;
	}
	mesh = tin.mesh;
	for (P3 &p : mesh.v)
	{
		p.x += tin.offsetX;
		p.y += tin.offsetY;
	}
	return true;
}

// The elevation of the triangle that covers (x, y).
static bool ElevationAt(const Mesh &mesh, double x, double y, double *z)
{
	for (const std::array<int, 3> &t : mesh.t)
	{
		const P3 &a = mesh.v[t[0]], &b = mesh.v[t[1]], &c = mesh.v[t[2]];
		double d = (b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y);
		if (d != 0 && InTriangle(a, b, c, x, y))
		{
			double u = ((b.x - x) * (c.y - y) - (c.x - x) * (b.y - y)) / d, v = ((c.x - x) * (a.y - y) - (a.x - x) * (c.y - y)) / d;
			*z = u * a.z + v * b.z + (1 - u - v) * c.z;
			return true;
		}
	}
	return false;
}

// Adds the volumes where the difference, linear over the triangle (its values d at the corners),
// is above zero (cut) and below it (fill).
static void AddVolumes(double area, const double d[3], double *cut, double *fill)
{
	double total = area * (d[0] + d[1] + d[2]) / 3;
	int above = (d[0] > 0) + (d[1] > 0) + (d[2] > 0), below = (d[0] < 0) + (d[1] < 0) + (d[2] < 0);
	if (below == 0 || above == 0)
	{
		*(below == 0 ? cut : fill) += std::fabs(total);
		return;
	}
	// The corner alone on its side of zero, and the volume on that side (of its sign).
	int lone = 0;
	while (above == 1 ? !(d[lone] > 0) : !(d[lone] < 0))
	{
		lone++;
	}
	double a = d[lone], b = d[(lone + 1) % 3], c = d[(lone + 2) % 3];
	double part = area * a * a * a / (3 * (a - b) * (a - c));
	*cut += a > 0 ? part : total - part;
	*fill += a > 0 ? part - total : -part;
}

// The surface against the reference inside the boundary: the triangles of the surface, of the
// other meshes the reference is made of, and of the boundary are overlaid, so that the difference
// is linear over each piece.
template <typename Reference>
static uint32_t Volumes(const EarthReporter &reporter, const std::vector<P3> &boundary, const std::vector<const Mesh *> &others, Reference reference, double *fill, double *cut, double *area)
{
	*fill = *cut = *area = 0;
	std::vector<P3> points = reporter.surface.v;
	std::vector<Line> lines;
	AddMeshEdges(reporter.surface, lines);
	for (const Mesh *other : others)
	{
		points.insert(points.end(), other->v.begin(), other->v.end());
		AddMeshEdges(*other, lines);
	}
	for (size_t i = 0; i < boundary.size(); i++)
	{
		lines.push_back({ boundary[i], boundary[(i + 1) % boundary.size()] });
	}
	Mesh pieces = Triangulate(points, lines, &boundary);
	for (const std::array<int, 3> &t : pieces.t)
	{
		const P3 &a = pieces.v[t[0]], &b = pieces.v[t[1]], &c = pieces.v[t[2]];
		if (!InMesh(reporter.surface, (a.x + b.x + c.x) / 3, (a.y + b.y + c.y) / 3))
		{
			continue;
		}
		double d[3];
		bool covered = true;
		for (int i = 0; i < 3 && covered; i++)
		{
			const P3 &p = pieces.v[t[i]];
			double z, zReference;
			covered = ElevationAt(reporter.surface, p.x, p.y, &z) && reference(p.x, p.y, &zReference);
			d[i] = covered ? z - zReference : 0;
		}
		if (covered)
		{
			double pieceArea = std::fabs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2;
			*area += pieceArea;
			AddVolumes(pieceArea, d, cut, fill);
		}
	}
	return *area > 0 ? ew_OK : ew_OUTSIDE;
}

static uint32_t CheckReport(const EarthReporter &reporter, const std::vector<P3> *boundary)
{
	return !reporter.hasSurface ? ew_NOSURFACE : boundary == nullptr || boundary->size() < 3 ? ew_BOUNDARY : ew_OK;
}

EXPORT void *CSharp_new_NativeEarthReporter()
{
	return new EarthReporter();
}

EXPORT void CSharp_delete_NativeEarthReporter(void *handle)
{
	delete (EarthReporter *) handle;
}

EXPORT void CSharp_NativeEarthReporter_Init(void *handle, const char16_t *fileName)
{
	EarthReporter *reporter = (EarthReporter *) handle;
	reporter->hasSurface = LoadMesh(fileName, reporter->surface);
}

EXPORT void CSharp_NativeEarthReporter_Destroy(void *handle)
{
	*(EarthReporter *) handle = EarthReporter();
}

EXPORT BOOL CSharp_NativeEarthReporter_SetDesignTinFile(void *handle, const char16_t *fileName)
{
	EarthReporter *reporter = (EarthReporter *) handle;
	reporter->hasDesign = LoadMesh(fileName, reporter->design);
	return reporter->hasDesign;
}

// A road design's surface is the road engine's, which is not rebuilt: the context is kept only.
EXPORT void CSharp_NativeEarthReporter_SetRoadTMContext(void *handle, int context)
{
	((EarthReporter *) handle)->roadContext = context;
}

static const std::vector<P3> *BoundaryOf(void *vertices)
{
	return vertices != nullptr ? &((TriVertices *) vertices)->points : nullptr;
}

// The outputs are fill, cut and area, as the wrapper passes them. The stockpile's base is the surface
// through the boundary's vertices.
EXPORT BOOL CSharp_NativeEarthReporter_GetEarthReportStockpile(void *handle, void *vertices, double *fill, double *cut, double *area, uint32_t *error, void *cancelEvent)
{
	EarthReporter *reporter = (EarthReporter *) handle;
	const std::vector<P3> *boundary = BoundaryOf(vertices);
	*fill = *cut = *area = 0;
	if ((*error = CheckReport(*reporter, boundary)) != ew_OK)
	{
		return 0;
	}
	std::vector<Line> ring;
	for (size_t i = 0; i < boundary->size(); i++)
	{
		ring.push_back({ (*boundary)[i], (*boundary)[(i + 1) % boundary->size()] });
	}
	Mesh base = Triangulate(*boundary, ring, boundary);
	*error = Volumes(*reporter, *boundary, { &base }, [&base](double x, double y, double *z) { return ElevationAt(base, x, y, z); }, fill, cut, area);
	return *error == ew_OK;
}

EXPORT BOOL CSharp_NativeEarthReporter_GetEarthReportToElevation(void *handle, double elevation, void *vertices, double *fill, double *cut, double *area, uint32_t *error, void *cancelEvent)
{
	EarthReporter *reporter = (EarthReporter *) handle;
	const std::vector<P3> *boundary = BoundaryOf(vertices);
	*fill = *cut = *area = 0;
	if ((*error = CheckReport(*reporter, boundary)) != ew_OK)
	{
		return 0;
	}
	*error = Volumes(*reporter, *boundary, {}, [elevation](double, double, double *z) { *z = elevation; return true; }, fill, cut, area);
	return *error == ew_OK;
}

// The design raised by the offset.
EXPORT BOOL CSharp_NativeEarthReporter_GetEarthReportToDesignWithOffset(void *handle, void *vertices, double offset, double *fill, double *cut, double *area, uint32_t *error, void *cancelEvent)
{
	EarthReporter *reporter = (EarthReporter *) handle;
	const std::vector<P3> *boundary = BoundaryOf(vertices);
	*fill = *cut = *area = 0;
	if ((*error = CheckReport(*reporter, boundary)) != ew_OK || (*error = reporter->hasDesign ? ew_OK : ew_NODESIGN) != ew_OK)
	{
		return 0;
	}
	const Mesh &design = reporter->design;
	*error = Volumes(*reporter, *boundary, { &design }, [&design, offset](double x, double y, double *z) { return ElevationAt(design, x, y, z) && (*z += offset, true); }, fill, cut, area);
	return *error == ew_OK;
}

EXPORT BOOL CSharp_NativeEarthReporter_GetEarthReportToDesign(void *handle, void *vertices, double *fill, double *cut, double *area, uint32_t *error, void *cancelEvent)
{
	return CSharp_NativeEarthReporter_GetEarthReportToDesignWithOffset(handle, vertices, 0, fill, cut, area, error, cancelEvent);
}

// ---- NativeZipFile ---------------------------------------------------------------------------

struct ZipFile
{
	zip_t *archive = nullptr;
};

EXPORT void *CSharp_new_NativeZipFile()
{
	return new ZipFile();
}

EXPORT int CSharp_NativeZipFile_CloseZip(void *handle)
{
	ZipFile *zip = (ZipFile *) handle;
	if (zip->archive == nullptr)
	{
		return zr_NOTINITED;
	}
	int result = zip_close(zip->archive) == 0 ? zr_OK : zr_WRITE;
	if (result != zr_OK)
	{
		zip_discard(zip->archive);
	}
	zip->archive = nullptr;
	return result;
}

EXPORT void CSharp_delete_NativeZipFile(void *handle)
{
	CSharp_NativeZipFile_CloseZip(handle);
	delete (ZipFile *) handle;
}

// The caller passes the archive's path and the controller's serial number, program version and
// device type, which go into the archive comment.
EXPORT BOOL CSharp_NativeZipFile_CreateZip(void *handle, const char16_t *fileName, const char16_t *serialNumber, const char16_t *version, const char16_t *deviceType)
{
	ZipFile *zip = (ZipFile *) handle;
	CSharp_NativeZipFile_CloseZip(zip);
	int error = 0;
	zip->archive = zip_open(Utf8(fileName).c_str(), ZIP_CREATE | ZIP_TRUNCATE, &error);
	if (zip->archive == nullptr)
	{
		return 0;
	}
	std::string comment = "Serial: " + Utf8(serialNumber) + "\nVersion: " + Utf8(version) + "\nDevice: " + Utf8(deviceType);
	zip_set_archive_comment(zip->archive, comment.c_str(), (zip_uint16_t) comment.size());
	return 1;
}

// The caller passes the entry's name first, then the file to store under it. The file is read
// now, so it may be deleted before the archive is closed.
EXPORT int CSharp_NativeZipFile_AddFile(void *handle, const char16_t *entryName, const char16_t *fileName)
{
	ZipFile *zip = (ZipFile *) handle;
	if (zip->archive == nullptr)
	{
		return zr_NOTINITED;
	}
	FILE *file = fopen(Utf8(fileName).c_str(), "rb");
	if (file == nullptr)
	{
		return zr_NOFILE;
	}
	std::string data;
	char buffer[65536];
	for (size_t n; (n = fread(buffer, 1, sizeof(buffer), file)) > 0;)
	{
		data.append(buffer, n);
	}
	fclose(file);
	void *copy = malloc(data.size() + 1);
	memcpy(copy, data.data(), data.size());
	zip_source_t *source = zip_source_buffer(zip->archive, copy, data.size(), 1);
	if (source == nullptr)
	{
		free(copy);
		return zr_ARGS;
	}
	if (zip_file_add(zip->archive, Utf8(entryName).c_str(), source, ZIP_FL_OVERWRITE | ZIP_FL_ENC_UTF_8) < 0)
	{
		zip_source_free(source);
		return zr_ARGS;
	}
	return zr_OK;
}
