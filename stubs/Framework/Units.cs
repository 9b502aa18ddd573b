// Stand-in for the host's Brimeto.Notelib.Units: the site's length, angle, temperature and pressure units and
// direction settings, and the conversion between metres and the user's units.
namespace Brimeto.Notelib.Units
{
	public enum SurveyUnits
	{
		Meters, InternationalFeet, USSurveyFeet,
		USUAL_METER = Meters, US_FEET = InternationalFeet, US_SURVEY_FEET = USSurveyFeet
	}

	public enum AngleUnits
	{
		DEGREE = 0, GON = 1,
		DMS = DEGREE, Gons = GON
	}

	public enum TemperatureUnits
	{
		FAHRENHEIT = 0, CELCIUS = 1
	}

	public enum PressureUnits
	{
		MBAR = 2, INCH_HG = 3,
		ATMOS = 0, MMHG = 1, HG = INCH_HG
	}

	/// <summary>Where azimuths are measured from.</summary>
	public enum AzimuthFormats
	{
		NORTH_AT_0_CLOCKWISE, SOUTH_AT_0_CLOCKWISE
	}

	/// <summary>The grid's orientation: where its first axis points and which way its second turns.</summary>
	public enum GridCoordinate
	{
		GRID, GROUND, CALIBRATED, LOCALGRID,
		NORTH_AT_0_EAST_AT_90_CLOCKWISE = 1, SOUTH_AT_0_WEST_AT_90_CLOCKWISE = 2,
		NORTH_AT_0_WEST_AT_90_COUNTER = 3, SOUTH_AT_0_EAST_AT_90_COUNTER = 4,

		/// <summary>The map's orientations of the grids: south and west (both axes turned), and west (the first axis turned).</summary>
		ccRightToLeft = SOUTH_AT_0_WEST_AT_90_CLOCKWISE, ccTopBottom = NORTH_AT_0_WEST_AT_90_COUNTER
	}

	/// <summary>How stations are shown.</summary>
	public enum StationFormats
	{
		Metres, Feet, FeetAndInchesFraction
	}
}

namespace Brimeto.Notelib
{
	using Brimeto.Notelib.Units;

	public static class NLConvert
	{
		private static double MetersPerUnit(SurveyUnits units)
		{
			switch (units)
			{
				case SurveyUnits.InternationalFeet:
					return 0.3048;
				case SurveyUnits.USSurveyFeet:
					return 1200.0 / 3937.0;
				default:
					return 1.0;
			}
		}

		public static double UserUnitsToMeters(double value, SurveyUnits units)
		{
			return value * MetersPerUnit(units);
		}

		public static double MetersToUserUnits(double meters, SurveyUnits units)
		{
			return meters / MetersPerUnit(units);
		}
	}
}

namespace Brimeto.Notelib.Units
{
	/// <summary>The order of the two horizontal coordinates in point files and lists (the site's setting, numbered as the module's units list numbers it).</summary>
	public enum CoordinateOrders
	{
		EastingNorthing = 0, NorthingEasting = 1,
		NEZ = NorthingEasting, NE = NorthingEasting, NORTH_EAST = NorthingEasting,
		EN = EastingNorthing, EAST_NORTH = EastingNorthing
	}
}
