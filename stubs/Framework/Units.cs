// Stand-in for the host's Brimeto.Notelib.Units: the site's length units and direction settings,
// and the conversion between metres and the user's units.
namespace Brimeto.Notelib.Units
{
	public enum SurveyUnits
	{
		Meters, InternationalFeet, USSurveyFeet
	}

	public enum AzimuthFormats
	{
		NORTH_AT_, SOUTH_AT_
	}

	public enum GridCoordinate
	{
		GRID, GROUND, CALIBRATED, LOCALGRID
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
