// Stand-in for the host's number formatters (Brimeto.SCS900.Framework.Converter): distances and
// heights in metres, shown with three decimals and the unit "m"; a missing value (-9.99e+27) is
// shown empty, and an empty text reads as missing. A text that is no number, or a value that the
// formatter's validator refuses, raises FormatInvalidValueException. The converters turn metres and
// radians into the site's units. The formatters of lengths (coordinates, elevations, distances) show
// and read them in the site's length unit.
using System;
using System.Globalization;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Framework.Converter
{
	public enum DoubleFormatTypes
	{
		ANGLE, AbsoluteHorizontalDistance, AngleAdvanced, COORDINATE, CommaPointDecimalSeperator,
		CommaPointDecimalSeperatorCoord, CommaPointDecimalSeperatorCoord3,
		CommaPointDecimalSeperatorDistance, CommaPointDecimalSeperatorGroupedBy3,
		CommaPointDecimalSeperatorGroupedBy3LatLon, CommaPointDecimalSeperatorGroupedBy3SplitCoord,
		CommaPointDecimalSeperatorResCoord, CommaPointDecimalSeperatorSplitCoord,
		CommaPointDecimalSeperatorUSACoord, DATUM_TRANSLATION, Default, Default3NoUnitNumber, DefaultInch,
		Distance, DistanceHorizontal, DistanceVertical, ELEV, ELEVATION, EST, East, Easting,
		EastingCoordinate, Elevation, ElevationCoordinate, EnglishElevationFormat, EnglishLocationFormat,
		FMT_DOUBLE_HEIGHT_ALL, FMT_DOUBLE_HEIGHT_POLE_MOUNT, FixedPointAbsoluteUnits, FormattedNumberOnly,
		GENERAL, Generic, HorizontalDistance, HourlyAngleTS, LATITUDE, LONGITUDE, LatLonAngleFormat,
		Latitude, Longitude, NEZ, Normal, North, Northing, NorthingCoordinate, Position, SixDecimal, Station,
		StationWithPlus, TS_HA, TS_VA, UnitConvertible, VerticalAngleTS, VerticalDistance, XMLFormat,
		eRoundFormat
	}

	public enum IntFormatTypes
	{
		Normal, CommaPointSingle, ColumnIndex
	}

	public enum DateFormatTypes
	{
		ddmmmyy
	}

	public enum TimeFormatTypes
	{
		Normal
	}

	/// <summary>A text that a formatter cannot read.</summary>
	public class FormatParseException : FormatException
	{
		public FormatParseException(string message) : base(message)
		{
		}
	}

	/// <summary>A value that a formatter cannot take.</summary>
	public class FormatInvalidValueException : FormatParseException
	{
		public FormatInvalidValueException() : this(SCS900Strings.Err_NotAValidValue)
		{
		}

		public FormatInvalidValueException(NLSmartString message) : base(message.ToString())
		{
		}
	}

	public interface IValidator<T>
	{
		bool IsValid(T value);
	}

	/// <summary>Takes values from the minimum up.</summary>
	public class MinValidator<T> : IValidator<T> where T : IComparable<T>
	{
		private readonly T m_Min;

		public MinValidator(T min)
		{
			m_Min = min;
		}

		public bool IsValid(T value)
		{
			return value.CompareTo(m_Min) >= 0;
		}
	}

	/// <summary>Takes distances above zero.</summary>
	public class PositiveNonZeroDistanceValidator : IValidator<double>
	{
		public bool IsValid(double value)
		{
			return value > 0.0 && !NLMath.IsZeroDistance(value);
		}
	}

	public interface IDoubleFormatter
	{
		double FromString(string text);
		NLSmartString ToString(double value);
		NLSmartString ToString(double value, bool showUnit, bool rounded);
		NLSmartString ToString(double value, bool showUnit, bool rounded, int precision);
		NLSmartString ToString(double value, bool showUnit);
		string ToString(double value, bool showUnit, bool rounded, int precision, bool invariant);

		/// <summary>The value rounded to the decimals, as plain text without its unit.</summary>
		string ToString(double value, int precision);
	}

	/// <summary>
	/// Shows and reads a value; a length in the site's unit. The unit is shown when both flags are set
	/// (an edit box's value with its unit); a value without it is written in full.
	/// </summary>
	public class DoubleFormatter : IDoubleFormatter
	{
		private readonly IValidator<double> m_Validator;
		private readonly bool m_IsLength;

		public DoubleFormatter(IValidator<double> validator) : this(validator, false)
		{
		}

		public DoubleFormatter(IValidator<double> validator, bool isLength)
		{
			m_Validator = validator;
			m_IsLength = isLength;
		}

		private static SurveyUnits SiteUnit
		{
			get { return (SurveyUnits)Converters.SiteSetting("SurveyUnit"); }
		}

		private string UnitText
		{
			get { return !m_IsLength || SiteUnit == SurveyUnits.Meters ? "m" : SiteUnit == SurveyUnits.InternationalFeet ? "ft" : "sft"; }
		}

		public double FromString(string text)
		{
			string number = (text ?? string.Empty).Trim();
			if (number.EndsWith(UnitText))
				number = number.Substring(0, number.Length - UnitText.Length).Trim();
			double value;
			if (number.Length == 0)
				value = NLConstants.MissingDoubleValue;
			else if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new FormatInvalidValueException(SCS900Strings.Err_InvalidNumber);
			if (m_IsLength && !NLConstants.IsMissingValue(value))
				value = NLConvert.UserUnitsToMeters(value, SiteUnit);
			if (m_Validator != null && !m_Validator.IsValid(value))
				throw new FormatInvalidValueException();
			return value;
		}

		public NLSmartString ToString(double value)
		{
			return ToString(value, false, true);
		}

		public NLSmartString ToString(double value, bool showUnit, bool rounded)
		{
			return ToString(value, showUnit, rounded, Formatters.Instance.DistancePrecision);
		}

		public NLSmartString ToString(double value, bool showUnit, bool rounded, int precision)
		{
			if (NLConstants.IsMissingValue(value))
				return NLSmartString.Empty;
			if (m_IsLength)
				value = NLConvert.MetersToUserUnits(value, SiteUnit);
			string text = value.ToString(rounded ? "F" + precision : "R", CultureInfo.InvariantCulture);
			return NLSmartString.FromFixedText(showUnit && rounded ? text + " " + UnitText : text);
		}

		public NLSmartString ToString(double value, bool showUnit)
		{
			return ToString(value, false, true);
		}

		/// <summary>The value as plain text (every value here is written with the invariant culture).</summary>
		public string ToString(double value, bool showUnit, bool rounded, int precision, bool invariant)
		{
			return ToString(value, showUnit, rounded, precision).ToString();
		}

		public string ToString(double value, int precision)
		{
			return ToString(value, false, true, precision).ToString();
		}
	}

	public interface IIntFormatter
	{
		NLSmartString ToString(int value);
		int FromString(string text);
	}

	public interface IDateTimeFormatter
	{
		NLSmartString ToString(DateTime value);
	}

	public class Formatters
	{
		private class IntFormatter : IIntFormatter
		{
			private readonly int m_Min;

			public IntFormatter(int min)
			{
				m_Min = min;
			}

			public NLSmartString ToString(int value)
			{
				return NLSmartString.FromFixedText(value.ToString(CultureInfo.InvariantCulture));
			}

			/// <summary>A whole number from the minimum up; else NLSmartStringException with the reason.</summary>
			public int FromString(string text)
			{
				int value;
				if (!int.TryParse((text ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
					throw new NLSmartStringException(SCS900Strings.Err_InvalidNumber);
				if (value < m_Min)
					throw new NLSmartStringException(SCS900Strings.Err_NotAValidValue);
				return value;
			}
		}

		/// <summary>The site's length unit and metres.</summary>
		public static class FormatX
		{
			public static double UserUnitsToMeters(double value)
			{
				return NLConvert.UserUnitsToMeters(value, (SurveyUnits)Converters.SiteSetting("SurveyUnit"));
			}

			public static double MetersToUserUnits(double meters)
			{
				return NLConvert.MetersToUserUnits(meters, (SurveyUnits)Converters.SiteSetting("SurveyUnit"));
			}

			/// <summary>A station as a plain number in the site's length unit (no "+"), to three decimals; empty when missing.</summary>
			public static NLSmartString FormatPlainStation(double station, bool forEdit, StationFormats format)
			{
				return NLConstants.IsMissingValue(station) ? NLSmartString.Empty : NLSmartString.FromFixedText(MetersToUserUnits(station).ToString("F3", CultureInfo.InvariantCulture));
			}
		}

		/// <summary>The formats of lengths, shown in the site's unit.</summary>
		private static readonly DoubleFormatTypes[] s_Lengths =
		{
			DoubleFormatTypes.AbsoluteHorizontalDistance, DoubleFormatTypes.COORDINATE, DoubleFormatTypes.Distance,
			DoubleFormatTypes.DistanceHorizontal, DoubleFormatTypes.DistanceVertical, DoubleFormatTypes.ELEV,
			DoubleFormatTypes.ELEVATION, DoubleFormatTypes.EST, DoubleFormatTypes.East, DoubleFormatTypes.Easting,
			DoubleFormatTypes.EastingCoordinate, DoubleFormatTypes.Elevation, DoubleFormatTypes.ElevationCoordinate,
			DoubleFormatTypes.EnglishElevationFormat, DoubleFormatTypes.EnglishLocationFormat, DoubleFormatTypes.HorizontalDistance,
			DoubleFormatTypes.NEZ, DoubleFormatTypes.North, DoubleFormatTypes.Northing, DoubleFormatTypes.NorthingCoordinate,
			DoubleFormatTypes.Position, DoubleFormatTypes.Station, DoubleFormatTypes.StationWithPlus, DoubleFormatTypes.VerticalDistance
		};

		private class DateTimeFormatter : IDateTimeFormatter
		{
			private readonly string m_Format;

			public DateTimeFormatter(string format)
			{
				m_Format = format;
			}

			public NLSmartString ToString(DateTime value)
			{
				return NLSmartString.FromFixedText(value.ToString(m_Format, CultureInfo.InvariantCulture));
			}
		}

		public static readonly Formatters Instance = new Formatters();

		/// <summary>The decimals that distances are shown with.</summary>
		public int DistancePrecision
		{
			get { return 3; }
		}

		/// <summary>The formatters read the units from the site's settings as they are kept: there is nothing to change.</summary>
		public void ChangeUnits(AngleUnits angleUnits, SurveyUnits surveyUnits, AzimuthFormats azimuthFormat, GridCoordinate gridCoordinate)
		{
		}

		public DoubleFormatter GetDoubleFormatter(DoubleFormatTypes type)
		{
			return GetDoubleFormatter(type, null);
		}

		public DoubleFormatter GetDoubleFormatter(DoubleFormatTypes type, IValidator<double> validator)
		{
			return new DoubleFormatter(validator, Array.IndexOf(s_Lengths, type) >= 0);
		}
	
		/// <summary>A column index counts from 1.</summary>
		public IIntFormatter GetIntFormatter(IntFormatTypes type)
		{
			return new IntFormatter(type == IntFormatTypes.ColumnIndex ? 1 : int.MinValue);
		}

		public IDateTimeFormatter GetDateFormatter(DateFormatTypes type)
		{
			return new DateTimeFormatter("dd-MMM-yy");
		}

		public IDateTimeFormatter GetTimeFormatter(TimeFormatTypes type)
		{
			return new DateTimeFormatter("HH:mm:ss");
		}

		/// <summary>
		/// A grid azimuth (radians, clockwise from the grid's first axis to its second, as computed
		/// from the site's coordinates) as an azimuth clockwise from north, by the site's grid orientation.
		/// </summary>
		public double AdjustForGridDirection(double azimuth)
		{
			switch ((GridCoordinate)Converters.SiteSetting("GridCoord"))
			{
				case GridCoordinate.SOUTH_AT_0_WEST_AT_90_CLOCKWISE:
					return NLMath.Mod2PI(azimuth + Math.PI);
				case GridCoordinate.NORTH_AT_0_WEST_AT_90_COUNTER:
					return NLMath.Mod2PI(-azimuth);
				case GridCoordinate.SOUTH_AT_0_EAST_AT_90_COUNTER:
					return NLMath.Mod2PI(Math.PI - azimuth);
				default:
					return azimuth;
			}
		}
	}

	public enum ConverterTypes
	{
		DOUBLE_CONVERTER, ANGLE_CONVERTER, AZIMUTH_CONVERTER
	}

	/// <summary>Converts an internal value (metres, radians) into the site's units; a missing value stays missing.</summary>
	public interface IConverter
	{
		object Convert(double value);
	}

	/// <summary>
	/// The converters into the site's units: distances into its length unit, angles into degrees or
	/// gons, azimuths from north or from south as the site measures them. The site's settings are
	/// the ones its open-work-order workflow keeps in host.settings.
	/// </summary>
	public class Converters
	{
		private class Converter : IConverter
		{
			private readonly Func<double, double> m_Convert;

			public Converter(Func<double, double> convert)
			{
				m_Convert = convert;
			}

			public object Convert(double value)
			{
				return NLConstants.IsMissingValue(value) ? value : m_Convert(value);
			}
		}

		public static readonly Converters Instance = new Converters();

		internal static int SiteSetting(string name)
		{
			int value;
			return int.TryParse(HostSettings.Get("OpenWOWorkflowArgs." + name, "0"), out value) ? value : 0;
		}

		private static double ToSiteAngle(double radians)
		{
			return radians * ((AngleUnits)SiteSetting("AngleUnit") == AngleUnits.GON ? 200.0 : 180.0) / Math.PI;
		}

		public IConverter GetConverter(ConverterTypes type)
		{
			switch (type)
			{
				case ConverterTypes.ANGLE_CONVERTER:
					return new Converter(ToSiteAngle);
				case ConverterTypes.AZIMUTH_CONVERTER:
					return new Converter(azimuth => ToSiteAngle((AzimuthFormats)SiteSetting("AzimuthFormat") == AzimuthFormats.SOUTH_AT_0_CLOCKWISE ? NLMath.Mod2PI(azimuth + Math.PI) : azimuth));
				default:
					return new Converter(meters => NLConvert.MetersToUserUnits(meters, (SurveyUnits)SiteSetting("SurveyUnit")));
			}
		}
	}
}
