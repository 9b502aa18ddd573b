/*
 * Gives the column positions 0 to 6 for point type, name, code, easting, northing, elevation and
 * antenna target height.
 */
using Brimeto.SCS900.Framework;


namespace Brimeto.SCS900.Data.DataManagement
{
    public enum PointManagerColumnMappings
    {
        PointType = 0,
        PointName =1,
        PointCode = 2,
        Easting =3,
        Northing =4,
        Elevation =5,
        AntTargetHeight =6
    }    
}
