// Stand-in for the host's surface offset type (Brimeto.SCS900.Framework.Data): how an offset from
// a design surface is measured.
namespace Brimeto.SCS900.Framework.Data
{
	public enum SurfaceOffsetType
	{
		Vertical,
		Perpendicular,
		Unknown,
		Distance = Vertical,
		Slope = Perpendicular,
		// As the plane designs name them: an offset added to the elevation, and one along the plane's
		// normal ("vertical" to the plane).
		SURFACE_OFFSET_NONE = Vertical,
		SURFACE_OFFSET_VERTICAL = Perpendicular
	}
}
