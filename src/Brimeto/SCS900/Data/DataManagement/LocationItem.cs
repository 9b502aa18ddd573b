using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Holds a location in an issue.
    /// </summary>
    [JsonObject]
    public class LocationItem : ILocation
    {
        /// <summary>
        /// The coordinates.
        /// </summary>
        [JsonProperty("coordinates")]
        public double[] _coordinates;

        /// <summary>
        /// Geometry type.
        /// </summary>
        [JsonProperty("type")]
        public string _type = "Point";

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationItem" /> class.
        /// </summary>
        public LocationItem()
        {
            _coordinates = new[] { double.NaN, double.NaN, double.NaN };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationItem" /> class.
        /// </summary>
        /// <param name="l">the original location object to copy</param>
        public LocationItem(ILocation l)
        {
            _coordinates = new[] { l.Longitude, l.Latitude, l.Height };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationItem" /> class.
        /// </summary>
        /// <param name="Latitude">the latitude in world coordinates</param>
        /// <param name="Longitude">the longitude in world coordinates</param>
        /// <param name="Height">the height or elevation in world coordinates - not survey coordinates</param>
        public LocationItem(double Latitude, double Longitude, double Height)
        {
            _coordinates = new[] { Longitude, Latitude, Height };
        }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        [JsonIgnore]
        public double Latitude
        {
            get { return _coordinates[1]; }
        }

        /// <summary>
        /// Gets the longitutde.
        /// </summary>
        [JsonIgnore]
        public double Longitude
        {
            get { return _coordinates[0]; }
        }

        /// <summary>
        /// Gets the 3rd DOF - the elevation in world coordinate system
        /// </summary>
        [JsonIgnore]
        public double Height
        {
            get { return _coordinates[2]; }
        }
    }
}
