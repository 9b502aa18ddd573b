using Brimeto.SCS900.Framework.Utilities;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Defines common lists of units and other parameters.
    /// </summary>
    public static class UnitsList
    {
        /// <summary>
        /// List of distance units
        /// </summary>
        public static readonly EntryItemList<int> SurveyUnitsList;
        /// <summary>
        /// List of angle units
        /// </summary>
        public static readonly EntryItemList<int> AngleUnitsList;
        /// <summary>
        /// List of direction formats (bearing or azimuth)
        /// </summary>
        public static readonly EntryItemList<int> DirectionsUnitsList;
        /// <summary>
        /// List of azimuth directions (north or south zero)
        /// </summary>
        public static readonly EntryItemList<int> AzimuthFormatsList;
        /// <summary>
        /// List of stationing formats
        /// </summary>
        public static readonly EntryItemList<int> StationFormatsList;
        /// <summary>
        /// List of paper units
        /// </summary>
        public static readonly EntryItemList<int> PaperUnitsList;
        /// <summary>
        /// List of temperature units
        /// </summary>
        public static readonly EntryItemList<int> TemperatureUnitsList;
        /// <summary>
        /// List of pressure units
        /// </summary>
        public static readonly EntryItemList<int> PressureUnitsList;
        /// <summary>
        /// List of coordinate order settings
        /// </summary>
        public static readonly EntryItemList<int> CoordinateOrderList;
        /// <summary>
        /// List of coordinate grid settings
        /// </summary>
        public static readonly EntryItemList<int> GridCoordinateList;

        static UnitsList()
        {
            SurveyUnitsList = new EntryItemList<int>();
            AngleUnitsList = new EntryItemList<int>();
            DirectionsUnitsList = new EntryItemList<int>();
            AzimuthFormatsList = new EntryItemList<int>();
            StationFormatsList = new EntryItemList<int>();
            PaperUnitsList = new EntryItemList<int>();
            TemperatureUnitsList = new EntryItemList<int>();
            PressureUnitsList = new EntryItemList<int>();
            CoordinateOrderList = new EntryItemList<int>();
            GridCoordinateList = new EntryItemList<int>();

            SurveyUnitsList.Add(0, SCS900Strings.Unit_Meters);
            SurveyUnitsList.Add(1, SCS900Strings.Unit_InternationalFeet);
            SurveyUnitsList.Add(2, SCS900Strings.Unit_USSurveyFeet);

            AngleUnitsList.Add(0, SCS900Strings.Unit_Degrees);
            AngleUnitsList.Add(1, SCS900Strings.Unit_Gons);

            DirectionsUnitsList.Add(0, SCS900Strings.Unit_Bearing);
            DirectionsUnitsList.Add(1, SCS900Strings.Unit_Azimuth);

            AzimuthFormatsList.Add(0, SCS900Strings.Value_North);
            AzimuthFormatsList.Add(1, SCS900Strings.Value_South);

            StationFormatsList.Add(0, SCS900Strings.Unit_StationFormat1Plus00);
            StationFormatsList.Add(1, SCS900Strings.Unit_StationFormat1Plus000);
            StationFormatsList.Add(2, SCS900Strings.Unit_StationFormat100);

            PaperUnitsList.Add(0, SCS900Strings.Unit_Inches);
            PaperUnitsList.Add(1, SCS900Strings.Unit_Centimeters);

            TemperatureUnitsList.Add(1, SCS900Strings.Unit_Celsius);
            TemperatureUnitsList.Add(0, SCS900Strings.Unit_Fahrenheit);

            PressureUnitsList.Add(1, SCS900Strings.Unit_mmHg);
            PressureUnitsList.Add(2, SCS900Strings.Unit_mbar);
            PressureUnitsList.Add(3, SCS900Strings.Unit_InHg);
            PressureUnitsList.Add(0, SCS900Strings.Unit_HPa);

            CoordinateOrderList.Add(1, SCS900Strings.Unit_CoordOrder_NE);
            CoordinateOrderList.Add(0, SCS900Strings.Unit_CoordOrder_EN);

            GridCoordinateList.Add(1, SCS900Strings.Unit_Grid_NE);
            GridCoordinateList.Add(2, SCS900Strings.Unit_Grid_SW);
        }
    }
}
