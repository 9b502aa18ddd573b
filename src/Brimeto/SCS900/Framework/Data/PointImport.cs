using System.Collections.Generic;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>
	/// Why a point file could not be read. The importer and its two callers name the reasons
	/// differently; the names of one reason share its value. A file read with warnings is no error:
	/// WarningsAvailable is None, and the warnings come with it.
	/// </summary>
	public enum PointImportErrors
	{
		None, FileNotFound, InvalidStyleGuide, MissingPoint, MissingNorthing, MissingEasting, InvalidSeparator,
		ErrorFileOpen, DuplicatePointNumberDefined,
		Noerror = None, WarningsAvailable = None,
		FileNotExist = FileNotFound, InvalidFileName = FileNotFound,
		StyleGuideEmpty = InvalidStyleGuide, EmptyStyleGuide = InvalidStyleGuide,
		NumberColumnsMissing = MissingPoint, NoNamingDefined = MissingPoint,
		YColumnMissing = MissingNorthing, XColumnMissing = MissingEasting, NoXYZDefined = MissingEasting,
		FormatError = InvalidSeparator, RegionalSeparatorError = InvalidSeparator,
		EncodingError = ErrorFileOpen, ImportFileInvalid = ErrorFileOpen
	}

	/// <summary>
	/// Why a line of a point file was left out (or, for the extension, why the file may be the wrong
	/// one). The importer and its two callers name them differently; the names of one warning share its value.
	/// </summary>
	public enum PointImportWarnings
	{
		WarningFileExtensionMissmatch, WarningInvalidLine, WarningPrefixDoesNotIgnored, WarningSuffixDoesNotIgnored,
		WarningInvalidNorthingFormat, WarningInvalidNEValues, NamingInvalid, ValueOutOfRange,
		ExtensionMismatch = WarningFileExtensionMissmatch, WrongFileExtension = WarningFileExtensionMissmatch,
		NotEnoughFieldsInRow = WarningInvalidLine, NumberOfColumnsNotMached = WarningInvalidLine,
		PrefixOrSuffixParseError = WarningPrefixDoesNotIgnored, IncorrectColumnNameUsage = WarningPrefixDoesNotIgnored,
		PrefixMissingFromDefinition = WarningSuffixDoesNotIgnored, IncorrectColumnNameTypeUsage = WarningSuffixDoesNotIgnored,
		ValueFormatParseError = WarningInvalidNorthingFormat, WarningInvalidEastingFormat = WarningInvalidNorthingFormat,
		WarningInvalidElevationFormat = WarningInvalidNorthingFormat,
		ValueMissing = WarningInvalidNEValues, DuplicatedPointName = NamingInvalid
	}

	/// <summary>A warning on a line (from 1; -1 for the file) and the column it is about.</summary>
	public class PointImportWarningInfo
	{
		public PointImportWarningInfo(PointImportWarnings warning, int rowNumber, StyleGuideDataTypes type)
		{
			Warning = warning;
			RowNumber = rowNumber;
			Type = type;
		}

		public PointImportWarnings Warning { get; private set; }

		public int RowNumber { get; private set; }

		public StyleGuideDataTypes Type { get; private set; }
	}

	public class PointImportErrorInfo
	{
		public PointImportErrorInfo(PointImportErrors error) : this(error, null, null)
		{
		}

		public PointImportErrorInfo(PointImportErrors error, string errorParam, List<PointImportWarningInfo> warnings)
		{
			Error = error;
			ErrorParam = errorParam;
			Warnings = warnings;
		}

		public PointImportErrors Error { get; private set; }

		public string ErrorParam { get; private set; }

		public List<PointImportWarningInfo> Warnings { get; private set; }
	}

	/// <summary>Why a point file could not be written; the export command names them differently.</summary>
	public enum PointExportErrors
	{
		OK, InvalidStyleGuide, InvalidSeparator, ErrorFileNotFound, ErrorDirectoryNotFound, ErrorPathTooLong, ErrorFileWrite,
		RegionalSeparatorError = InvalidSeparator, BadFilename = ErrorFileNotFound, NoDestinationDirectory = ErrorDirectoryNotFound,
		PathTooLong = ErrorPathTooLong, ReadOnly = ErrorFileWrite
	}

	/// <summary>A point read from a line of a point file; a missing value is NLConstants' missing value.</summary>
	public class CsvLineEntry
	{
		public CsvLineEntry(string pointName, string pointCode, double northing, double easting, double elevation)
		{
			PointName = pointName;
			PointCode = pointCode;
			Location = new NLLocation(easting, northing, elevation);
		}

		public string PointName { get; private set; }

		public string PointCode { get; private set; }

		public NLLocation Location { get; private set; }
	}

	public interface IPointImpoterExporter
	{
		bool ImportFile(string importFileName, StyleGuide styleGuide, bool bNERequired, out List<CsvLineEntry> entries,
			out PointImportErrorInfo error);

		bool ExportFile(string exportFileName, StyleGuide styleGuide, List<IGCPoint> points, out PointExportErrors error);
	}
}
