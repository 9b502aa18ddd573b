/*
 * Exposes a read-only latitude, longitude and height for one location.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface ILocation
    {
        double Latitude { get; }
        double Longitude { get; }
        double Height { get; }
    }
}
