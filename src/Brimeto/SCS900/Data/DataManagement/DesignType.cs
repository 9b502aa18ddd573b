/*
 * Numbers the kinds of design, with NoDesign at zero, so a default DesignType value is NoDesign.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public enum DesignType
    {
        NoDesign = 0,
        SurfaceDesign = 1,
        StakeoutDesign = 2,
        RoadDesign = 3,
        TunnelDesign = 4,
        VclDesign = 5
    }
}
