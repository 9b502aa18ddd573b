// Stand-in for the host's number formatters (Brimeto.SCS900.Framework.Converter): distances and
// heights in metres, shown with three decimals and the unit "m"; a missing value (-9.99e+27) is
// shown empty, and an empty text reads as missing. A text that is no number, or a value that the
// formatter's validator refuses, raises FormatInvalidValueException.
using System;
using System.Globalization;
using Brimeto.Notelib;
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
		Normal, CommaPointSingle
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
	}

	public class DoubleFormatter : IDoubleFormatter
	{
		private readonly IValidator<double> m_Validator;

		public DoubleFormatter(IValidator<double> validator)
		{
			m_Validator = validator;
		}

		public double FromString(string text)
		{
			string number = (text ?? string.Empty).Trim();
			if (number.EndsWith("m"))
				number = number.Substring(0, number.Length - 1).Trim();
			double value;
			if (number.Length == 0)
				value = NLConstants.MissingDoubleValue;
			else if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				throw new FormatInvalidValueException(SCS900Strings.Err_InvalidNumber);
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
			return ToString(value, showUnit, rounded, 3);
		}

		public NLSmartString ToString(double value, bool showUnit, bool rounded, int precision)
		{
			if (NLConstants.IsMissingValue(value))
				return NLSmartString.Empty;
			string text = value.ToString(rounded ? "F" + precision : "R", CultureInfo.InvariantCulture);
			return NLSmartString.FromFixedText(showUnit ? text + " m" : text);
		}
	}

	public interface IIntFormatter
	{
		NLSmartString ToString(int value);
	}

	public interface IDateTimeFormatter
	{
		NLSmartString ToString(DateTime value);
	}

	public class Formatters
	{
		private class IntFormatter : IIntFormatter
		{
			public NLSmartString ToString(int value)
			{
				return NLSmartString.FromFixedText(value.ToString(CultureInfo.InvariantCulture));
			}
		}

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

		public IDoubleFormatter GetDoubleFormatter(DoubleFormatTypes type)
		{
			return GetDoubleFormatter(type, null);
		}

		public IDoubleFormatter GetDoubleFormatter(DoubleFormatTypes type, IValidator<double> validator)
		{
			return new DoubleFormatter(validator);
		}
	
		public IIntFormatter GetIntFormatter(IntFormatTypes type)
		{
			return new IntFormatter();
		}

		public IDateTimeFormatter GetDateFormatter(DateFormatTypes type)
		{
			return new DateTimeFormatter("dd-MMM-yy");
		}

		public IDateTimeFormatter GetTimeFormatter(TimeFormatTypes type)
		{
			return new DateTimeFormatter("HH:mm:ss");
		}
	}
}
