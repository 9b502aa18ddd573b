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
		Slope = Perpendicular
	}
}
