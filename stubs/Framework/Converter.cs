// Stand-in for the host's value formatters (Brimeto.SCS900.Framework.Converter): numbers shown and
// read back in the invariant culture, three decimals, with the site's length unit where asked.
using System;
using System.Globalization;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Converter
{
	public enum DoubleFormatTypes
	{
		NEZ, EST, ELEV,
		CommaPointDecimalSeperator, CommaPointDecimalSeperatorCoord, CommaPointDecimalSeperatorCoord3,
		CommaPointDecimalSeperatorDistance, CommaPointDecimalSeperatorGroupedBy3,
		CommaPointDecimalSeperatorGroupedBy3LatLon, CommaPointDecimalSeperatorGroupedBy3SplitCoord,
		CommaPointDecimalSeperatorResCoord, CommaPointDecimalSeperatorSplitCoord, CommaPointDecimalSeperatorUSACoord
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

	/// <summary>Thrown when a typed value is not a number.</summary>
	public class FormatParseException : FormatException
	{
		public FormatParseException(string text) : base(text)
		{
		}
	}

	public interface IDoubleFormatter
	{
		NLSmartString ToString(double value, bool editing, bool withUnits);
		double FromString(string text);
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
		private class DoubleFormatter : IDoubleFormatter
		{
			public NLSmartString ToString(double value, bool editing, bool withUnits)
			{
				string text = value.ToString("F3", CultureInfo.InvariantCulture);
				return NLSmartString.FromFixedText(withUnits && !editing ? text + " " + Instance.UnitSuffix : text);
			}

			public double FromString(string text)
			{
				double value;
				string number = text.Trim();
				if (number.EndsWith(Instance.UnitSuffix))
					number = number.Substring(0, number.Length - Instance.UnitSuffix.Length).Trim();
				if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					throw new FormatParseException(text);
				return value;
			}
		}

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

		private Formatters()
		{
			UnitSuffix = "m";
		}

		/// <summary>The site's length unit as shown after a value.</summary>
		public string UnitSuffix { get; set; }

		public IDoubleFormatter GetDoubleFormatter(DoubleFormatTypes type)
		{
			return new DoubleFormatter();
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
