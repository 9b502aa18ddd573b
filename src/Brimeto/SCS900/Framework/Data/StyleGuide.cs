using System;
using System.Collections.Generic;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>
	/// The kinds of value a column of a point file holds; the supported ones are numbered 1 to 16.
	/// </summary>
	public enum StyleGuideDataTypes
	{
		InvalidDataType = 0,
		Point, Northing, Easting, Elevation, PointCode, PointDescription, HourlyAngle, VerticalAngle,
		HorizontalDistance, TargetHeight, Latitude, Longitude, Height, PDOP, ObservationTime, FunctionType,
		PointId = Point
	}

	/// <summary>The character between the values of a point file's line.</summary>
	public enum StyleGuideFileSeparators
	{
		Comma, Semicolon, Tab,
		SemiColon = Semicolon
	}

	public static class StyleGuideSchemaHelper
	{
		/// <summary>The name of the program's own style guide.</summary>
		public const string STYLE_GUIDE_NAME = CommonStrings.K_GL_SCS900_GENERIC;
	}

	/// <summary>A supported kind of column, shown by its name.</summary>
	public class StyleGuideDataType : INLFormattableSmartString
	{
		public StyleGuideDataType(StyleGuideDataTypes type, NLSmartString name)
		{
			Type = type;
			Name = name;
		}

		public StyleGuideDataTypes Type { get; private set; }

		public NLSmartString Name { get; private set; }

		private static readonly string[] s_Names =
		{
			"", "Point", "Northing", "Easting", "Elevation", "PointCode", "PointDescription", "HourlyAngle", "VerticalAngle",
			"HorizontalDistance", "TargetHeight", "Latitude", "Longitude", "Height", "PDOP", "ObservationTime", "FunctionType"
		};

		/// <summary>The kind's name; none for an unknown kind.</summary>
		public static NLSmartString GetStringFromType(StyleGuideDataTypes type)
		{
			return NLSmartString.FromFixedText((int)type > 0 && (int)type < s_Names.Length ? s_Names[(int)type] : string.Empty);
		}

		public NLSmartString ToSmartString()
		{
			return Name;
		}

		public override string ToString()
		{
			return Name.ToString();
		}
	}

	/// <summary>One column of a style guide: its kind, its number (from 1) and the texts around its value.</summary>
	public class StyleGuideItem
	{
		public StyleGuideItem(StyleGuideDataTypes type, int columnIndex, string prefix, string suffix)
		{
			Type = type;
			ColumnIndex = columnIndex;
			Prefix = prefix;
			Suffix = suffix;
		}

		public StyleGuideDataTypes Type { get; private set; }

		public int ColumnIndex { get; private set; }

		public string Prefix { get; private set; }

		public string Suffix { get; private set; }
	}

	/// <summary>The settings of a style guide, as kept in the style-guide file.</summary>
	public class StyleGuideSettings
	{
		public string Name { get; set; }

		public string FileExtension { get; set; }

		public StyleGuideFileSeparators Separator { get; set; }

		public bool IsPrefixEnabled { get; set; }

		public bool IsSuffixEnabled { get; set; }
	}

	/// <summary>A style guide as kept in the style-guide file.</summary>
	public class StyleGuideJsonObject
	{
		public StyleGuideSettings Settings { get; set; }

		public List<StyleGuideItem> Items { get; set; }
	}

	/// <summary>
	/// The format of a point file: its name, extension, separator and columns, with the prefix and
	/// suffix of each value when they are enabled.
	/// </summary>
	public class StyleGuide : INLFormattableSmartString
	{
		/// <summary>The workflow data key of the style-guide manager that a panel hands on with its style guides.</summary>
		public const string STYLE_GUID_MANAGER = Constants.csStyleGuideMangerTag;

		private readonly StyleGuideSettings m_Settings;
		private readonly List<StyleGuideItem> m_Items;

		public StyleGuide(StyleGuideSettings settings, List<StyleGuideItem> items)
		{
			m_Settings = settings;
			m_Items = items ?? new List<StyleGuideItem>();
		}

		public string Name { get { return m_Settings.Name; } }

		public string FileExtension { get { return m_Settings.FileExtension; } }

		public StyleGuideFileSeparators Separator { get { return m_Settings.Separator; } }

		public bool IsPrefixEnabled { get { return m_Settings.IsPrefixEnabled; } }

		public bool IsSuffixEnabled { get { return m_Settings.IsSuffixEnabled; } }

		public IEnumerable<StyleGuideItem> Items { get { return m_Items; } }

		/// <summary>The first column of the kind, or null.</summary>
		public StyleGuideItem GetItem(StyleGuideDataTypes type)
		{
			return m_Items.Find(item => item.Type == type);
		}

		public int GetMaxColumnIndex()
		{
			int max = 0;
			foreach (StyleGuideItem item in m_Items)
				max = Math.Max(max, item.ColumnIndex);
			return max;
		}

		public StyleGuideJsonObject GetJsonObject()
		{
			return new StyleGuideJsonObject { Settings = m_Settings, Items = m_Items };
		}

		public NLSmartString ToSmartString()
		{
			return NLSmartString.FromFixedText(Name);
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public interface IStyleGuideManager
	{
		StyleGuide SCS900DefaultStyleGuide { get; }
		IEnumerable<StyleGuide> StyleGuides { get; }
		IEnumerable<StyleGuideDataType> SupportedStyleGuideDataTypes { get; }
		bool LoadStyleGuidesFromFile(string fileName, out StyleGuideErrors error);
		StyleGuide CreateStyleGuide(StyleGuideSettings settings, List<StyleGuideItem> items, out StyleGuideCreationErrorInfo errorInfo);
		bool SaveStyleGuidesToFile(string basePath, string fileName, out StyleGuideErrors error);
	}

	/// <summary>
	/// Why the style-guide file could not be read or written. Callers name "no error" as NoError,
	/// None or NONE.
	/// </summary>
	public enum StyleGuideErrors
	{
		NoError, FileReadError, ParseFormatError, DirectoryNotFound,
		None = NoError, NONE = NoError
	}

	/// <summary>
	/// Why a style guide was refused. The manager and the definition panel name each reason
	/// differently; the names of one reason share its value.
	/// </summary>
	public enum StyleGuideCreationErrors
	{
		NoError, NameEmpty, FileExtensionEmpty, InvalidNameChararacters, InvalidFileExtensionChararacters,
		SameDecimalAndDelimiter, DuplicateItems,
		None = NoError, ExtensionEmpty = FileExtensionEmpty, InvalidNameFormat = InvalidNameChararacters,
		InvalidExtensionFormat = InvalidFileExtensionChararacters, SelectedSeparatorInvalid = SameDecimalAndDelimiter,
		DuplicateColumnIndex = DuplicateItems
	}

	public class StyleGuideCreationErrorInfo
	{
		public StyleGuideCreationErrorInfo(StyleGuideCreationErrors error) : this(error, string.Empty)
		{
		}

		/// <param name="errorParam">What was wrong, such as the characters a name may not hold.</param>
		public StyleGuideCreationErrorInfo(StyleGuideCreationErrors error, string errorParam)
		{
			Error = error;
			ErrorParam = errorParam;
		}

		public StyleGuideCreationErrors Error { get; private set; }

		public string ErrorParam { get; private set; }
	}
}
