/*
 * Reads point rows from delimited text files into CsvLineEntry objects and writes IGCPoint
 * collections back out, with a StyleGuide giving the column layout, separator, file extension and
 * optional prefixes and suffixes. ImportFile validates the style guide and builds a type-to-column
 * map. It then reads each row through CsvFileReader and hands it to CreateEntry, which strips
 * prefixes and suffixes, parses values with the injected formatters and returns either an entry or
 * a warning. ExportFile orders the style guide items by column index, writes a header, and asks
 * GetColumnValueFromPoint for each cell. That method formats values through the shared
 * Formatters.Instance rather than the injected formatters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.DataModel.PointImportExport
{
	public class PointImporterExporter : IPointImpoterExporter
	{
		#region "Static Members"

		/// <summary>
		/// Sentinel for "no value" in parsed coordinates. ParseValue maps empty, missing and
		/// invalid input to it, and CreateEntry compares against it to tell whether a northing or
		/// easting was supplied.
		/// </summary>
		private const double c_InvalidValue = -9.99e+27;
		/// <summary>
		/// A parsed value exactly equal to this constant is treated as missing and replaced by
		/// c_InvalidValue in ParseValue.
		/// </summary>
		private const double c_MissingValueInGdm = -999d;

		/// <summary>
		/// The only column types that import reads. Other style guide types are ignored on import,
		/// and only these count toward the minimum row width.
		/// </summary>
		private static readonly StyleGuideDataTypes[] s_Types =
			{
				StyleGuideDataTypes.Point,
				StyleGuideDataTypes.Northing,
				StyleGuideDataTypes.Easting,
				StyleGuideDataTypes.Elevation,
				StyleGuideDataTypes.PointDescription
			};

		#endregion

		#region "Members"

		/// <summary>
		/// Used only to decode the import file; ExportFile always writes UTF-8 and does not use
		/// this encoding.
		/// </summary>
		private readonly Encoding m_Encoder;
		/// <summary>
		/// These three formatters are used only by ParseValue during import; export formats through
		/// Formatters.Instance instead.
		/// </summary>
		private readonly IDoubleFormatter m_NorthingFormatter;
		private readonly IDoubleFormatter m_EastingFormatter;
		private readonly IDoubleFormatter m_ElevationFormatter;

		#endregion

		#region "Constructors"

		/// <summary>
		/// Stores the collaborators as given with no null checks, so a null formatter only fails
		/// when a row containing that column is parsed.
		/// </summary>
		public PointImporterExporter(Encoding encoder, IDoubleFormatter northingFormatter, IDoubleFormatter eastingFormatter,
			IDoubleFormatter elevationFormatter)
		{
			m_Encoder = encoder;

			m_NorthingFormatter = northingFormatter;
			m_EastingFormatter = eastingFormatter;
			m_ElevationFormatter = elevationFormatter;
		}

		#endregion

		#region "Methods"

		/// <summary>
		/// Returns false with a specific error for fatal problems. It returns true when the file
		/// was read, even if some rows were skipped; in that case error is non-null with
		/// WarningsAvailable and carries the per-line warnings, so callers must inspect error on
		/// success too.
		/// </summary>
		public bool ImportFile(string importFileName, StyleGuide styleGuide, bool bNERequired, out List<CsvLineEntry> entries,
			out PointImportErrorInfo error)
		{
			const char cDEFAULT_SEPARATOR = ',';

			entries = new List<CsvLineEntry>();
			List<PointImportWarningInfo> warnings = new List<PointImportWarningInfo>();

			error = null;

			if (false == File.Exists(importFileName))
			{
				error = new PointImportErrorInfo(PointImportErrors.FileNotFound);
				return false;
			}

			if (null == styleGuide)
			{
				error = new PointImportErrorInfo(PointImportErrors.InvalidStyleGuide);
				return false;
			}

			// A mismatched extension is only a warning, not a failure. The comparison ignores
			// case, so ".CSV" matches a style guide extension of "csv".
			bool bCorrectFileExtension = Path.GetExtension(importFileName).Equals("." + styleGuide.FileExtension,
				StringComparison.InvariantCultureIgnoreCase);

			if (false == bCorrectFileExtension)
			{
				warnings.Add(new PointImportWarningInfo(PointImportWarnings.WarningFileExtensionMissmatch, -1,
					StyleGuideDataTypes.InvalidDataType));
			}

			// Every imported type starts at -1, meaning "not in the style guide". CreateEntry
			// skips keys still at -1.
			Dictionary<StyleGuideDataTypes, int> dicColumIndex = new Dictionary<StyleGuideDataTypes, int>();

			foreach (StyleGuideDataTypes styleGuideDataType in s_Types)
			{
				dicColumIndex[styleGuideDataType] = -1;
			}

			int iMaxColumnIndexInStyleGuide = -1;
			// If the style guide lists the same type twice, the first item's column wins. The
			// largest mapped column becomes the minimum field count a row must have.
			foreach (StyleGuideItem item in styleGuide.Items)
			{
				if (dicColumIndex.ContainsKey(item.Type))
				{
					if (dicColumIndex[item.Type] == -1)
					{
						dicColumIndex[item.Type] = item.ColumnIndex;
						iMaxColumnIndexInStyleGuide = Math.Max(iMaxColumnIndexInStyleGuide, item.ColumnIndex);
					}
				}
			}

			// Of the five imported types, only a missing Point column is fatal here; the
			// coordinate columns are checked next.
			foreach (StyleGuideDataTypes type in s_Types)
			{
				if (dicColumIndex[type] == -1)
				{
					if (type == StyleGuideDataTypes.Point)
					{
						error = new PointImportErrorInfo(PointImportErrors.MissingPoint);
						return false;
					}
				}
			}

			// When coordinates are required, both columns must exist in the style guide.
			if (bNERequired)
			{
				if (dicColumIndex[StyleGuideDataTypes.Northing] == -1)
				{
					error = new PointImportErrorInfo(PointImportErrors.MissingNorthing);
					return false;
				}

				if (dicColumIndex[StyleGuideDataTypes.Easting] == -1)
				{
					error = new PointImportErrorInfo(PointImportErrors.MissingEasting);
					return false;
				}
			}

			// Even when not required, northing and easting must come as a pair: one without the
			// other is rejected.
			if (dicColumIndex[StyleGuideDataTypes.Northing] != -1 && dicColumIndex[StyleGuideDataTypes.Easting] == -1)
			{
				error = new PointImportErrorInfo(PointImportErrors.MissingEasting);
				return false;
			}
			
			if (dicColumIndex[StyleGuideDataTypes.Northing] == -1 && dicColumIndex[StyleGuideDataTypes.Easting] != -1)
			{
				error = new PointImportErrorInfo(PointImportErrors.MissingNorthing);
				return false;
			}

			char chSep = SchemaHelper(styleGuide.Separator);

			string sCurrentNumberSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			// Conflict between field separator and decimal separator: with a culture whose decimal
			// separator is a comma and a comma-separated style guide, "1,5" would split into two
			// fields. The built-in style guide switches to semicolons; any other style guide is
			// rejected.
			if (sCurrentNumberSeparator == cDEFAULT_SEPARATOR.ToString() && sCurrentNumberSeparator == chSep.ToString())
			{
				if (styleGuide.Name == StyleGuideSchemaHelper.STYLE_GUIDE_NAME)
				{
					chSep = ';';
				}
				else
				{
					error = new PointImportErrorInfo(PointImportErrors.InvalidSeparator);
					return false;
				}
			}

			// Any exception while opening or reading ends the import with ErrorFileOpen. Entries
			// added before the failure stay in the out list.
			try
			{
				// Line numbers reported in warnings start at 1 for the first row the reader
				// returns.
				int iCount = 1;
				using (CsvFileReader reader = new CsvFileReader(importFileName, chSep, m_Encoder))
				{
					// One row object is refilled on each ReadRow; CreateEntry copies its values
					// into a new CsvLineEntry, so reuse does not leak between entries.
					CsvRow row = new CsvRow();
					while (reader.ReadRow(row))
					{
						PointImportWarningInfo warning;

						CsvLineEntry entry = CreateEntry(row, iCount++, iMaxColumnIndexInStyleGuide, styleGuide, dicColumIndex, 
							bNERequired, out warning);
						// Rejected rows add a warning, while rows matching an earlier kept entry
						// are dropped silently with no warning.
						if (null == entry)
						{
							warnings.Add(warning);
						}
						else
						{
							if (false == DuplicateEntry(entries, entry))
							{
								entries.Add(entry);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				error = new PointImportErrorInfo(PointImportErrors.ErrorFileOpen);
				return false;
			}

			// Warnings turn into an error object, but the method still reports success.
			if (warnings.Count > 0)
			{
				error = new PointImportErrorInfo(PointImportErrors.WarningsAvailable, null, warnings);
			}

			return true;
		}

		/// <summary>
		/// Linear scan against every kept entry, so import time grows quadratically with row count.
		/// A duplicate needs the same location (via Location.IsEqual), the same name and the same
		/// code; differing in any one keeps the entry.
		/// </summary>
		private bool DuplicateEntry(List<CsvLineEntry> previousEntryList, CsvLineEntry currentEntry)
		{
			if (null == currentEntry)
			{
				return false;
			}

			for (int index = 0; index < previousEntryList.Count; ++index)
			{
				if (null == previousEntryList[index])
				{
					continue;
				}
				if (false == previousEntryList[index].Location.IsEqual(currentEntry.Location))
				{
					continue;
				}
				if (previousEntryList[index].PointName != currentEntry.PointName)
				{
					continue;
				}
				if (previousEntryList[index].PointCode != currentEntry.PointCode)
				{
					continue;
				}

				// duplicate found, no need to look any further
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes a header line plus one line per point to exportFileName with the style guide
		/// extension appended; the name passed in should not already carry the extension.
		/// </summary>
		public bool ExportFile(string exportFileName, StyleGuide styleGuide, List<IGCPoint> points,
			out PointExportErrors error)
		{
			const char cDEFAULT_SEPARATOR = ',';

			error = PointExportErrors.OK;
			// Check for Null Style Guide
			if (null == styleGuide)
			{
				error = PointExportErrors.InvalidStyleGuide;
				return false;
			}

			string sCurrentNumberSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			// Same separator conflict as import: non-built-in style guides are rejected, while the
			// built-in one is written with semicolons further down.
			if (sCurrentNumberSeparator == cDEFAULT_SEPARATOR.ToString() && sCurrentNumberSeparator == SchemaHelper(styleGuide.Separator).ToString()
				&& styleGuide.Name != StyleGuideSchemaHelper.STYLE_GUIDE_NAME)
			{
				error = PointExportErrors.InvalidSeparator;
				return false;
			}

			// Items are keyed by column; if two items share a column, the later one replaces the
			// earlier.
			Dictionary<int, StyleGuideItem> dicColumnTypes = new Dictionary<int, StyleGuideItem>();
			foreach (StyleGuideItem item in styleGuide.Items)
			{
				dicColumnTypes[item.ColumnIndex] = item;
			}

			List<StyleGuideItem> sortedItems = new List<StyleGuideItem>();
			// Columns run from 1 to the maximum index, and gaps get placeholder items. For
			// example, items at columns 1 and 3 give three fields per line, with column 2 always
			// empty.
			for (int index = 1; index <= styleGuide.GetMaxColumnIndex(); ++index)
			{
				if (dicColumnTypes.ContainsKey(index))
				{
					sortedItems.Add(dicColumnTypes[index]);
				}
				else
				{
					sortedItems.Add(new StyleGuideItem(StyleGuideDataTypes.InvalidDataType, index, string.Empty, string.Empty));
				}
			}
			
			try
			{
				// append is false, so an existing file of that name is overwritten.
				using (StreamWriter sw = new StreamWriter(exportFileName + "." + styleGuide.FileExtension, false, Encoding.UTF8))
				{
					string sHeaderLine = null;
					foreach (StyleGuideItem item in sortedItems)
					{
						NLSmartString styleGuideDataTypes = StyleGuideDataType.GetStringFromType(item.Type);
						// A null line marks "no field yet", so the first field gets no leading
						// separator.
						if (null == sHeaderLine)
						{
							sHeaderLine += styleGuideDataTypes.ToString();
						}
						else
						{
							// This branch gives the built-in style guide semicolons under a
							// comma-decimal culture, matching the separator ImportFile switches
							// to.
							if(sCurrentNumberSeparator == cDEFAULT_SEPARATOR.ToString() && styleGuide.Name == StyleGuideSchemaHelper.STYLE_GUIDE_NAME)
							{
								sHeaderLine += ";" + styleGuideDataTypes.ToString();
							}
							else
							{
								sHeaderLine += SchemaHelper(styleGuide.Separator) + styleGuideDataTypes.ToString();
							}
						}
					}
					sw.WriteLine(sHeaderLine);

					foreach (IGCPoint point in points)
					{
						string sLineToWrite = null;

						foreach (StyleGuideItem item in sortedItems)
						{
							string column;
							if(item.Type != StyleGuideDataTypes.InvalidDataType)
							{
								column = GetColumnValueFromPoint(point, item.Type);

								// Prefix and suffix are added only when the style guide enables
								// them and the item defines them, mirroring the stripping in
								// CreateEntry.
								if(styleGuide.IsPrefixEnabled)
								{
									if (false == string.IsNullOrEmpty(item.Prefix))
									{
										column = item.Prefix + column;
									}
								}

								if(styleGuide.IsSuffixEnabled)
								{
									if (false == string.IsNullOrEmpty(item.Suffix))
									{
										column += item.Suffix;
									}
								}
							}
							else
							{
								// Placeholder columns from gap filling always write an empty
								// field.
								column = string.Empty;
							}

							// Concatenating onto null yields the column text, so an empty first
							// field turns the line into "" rather than null. Later fields still
							// get a separator, which keeps the field count right.
							if (null == sLineToWrite)
							{
								sLineToWrite += column;
							}
							else
							{
								if (sCurrentNumberSeparator == cDEFAULT_SEPARATOR.ToString() && styleGuide.Name == StyleGuideSchemaHelper.STYLE_GUIDE_NAME)
								{
									sLineToWrite += ";" + column;
								}
								else
								{
									sLineToWrite += SchemaHelper(styleGuide.Separator) + column;
								}
							}
						}

						sw.WriteLine(sLineToWrite);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				if (e is FileNotFoundException) {error = PointExportErrors.ErrorFileNotFound;}
				else if (e is DirectoryNotFoundException) {error = PointExportErrors.ErrorDirectoryNotFound;}
				else if (e is PathTooLongException) {error= PointExportErrors.ErrorPathTooLong;}
				else {error = PointExportErrors.ErrorFileWrite;}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns an empty string when the needed attribute is absent and null for types not
		/// handled here; null concatenates as an empty field in ExportFile.
		/// </summary>
		private string GetColumnValueFromPoint(IGCPoint point, StyleGuideDataTypes type)
		{
			string value = string.Empty;
			switch (type)
			{
				case StyleGuideDataTypes.Point:
					value = point.Name;
					break;
				case StyleGuideDataTypes.PointDescription:
					object attrDescription = point[PointAttributes.Description];
					value = attrDescription != null ? (string) attrDescription : string.Empty;
					break;
				case StyleGuideDataTypes.PointCode:
					object attrRecordType = point[PointAttributes.RecordType];
					if (attrRecordType != null)
					{
						JOB_POINT_RECORD_TYPE attrPointRecord = (JOB_POINT_RECORD_TYPE)attrRecordType;
						value = Brimeto.SCS900.Data.DataManagement.ExportMeasureDataCommand.GetRecordTypeName(attrPointRecord.ePointRecType).ToString();
					}
					break;
				case StyleGuideDataTypes.Northing:
					// Northing comes from the location's y and easting from its x.
					value = FormatNorth(point.Location.y).ToString();
					break;
				case StyleGuideDataTypes.Easting:
					value = FormatEast(point.Location.x).ToString();
					break;
				case StyleGuideDataTypes.Elevation:
					value = FormatElevation(point.Location.z).ToString();
					break;
				case StyleGuideDataTypes.HourlyAngle:
					if (point[PointAttributes.TsRawData] != null)
					{
						JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA)point[PointAttributes.TsRawData];
						value = FormatHA(rawData.dHA).ToString();
					}
					break;
				case StyleGuideDataTypes.VerticalAngle:
					if (point[PointAttributes.TsRawData] != null)
					{
						JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA) point[PointAttributes.TsRawData];
						value = FormatVA(rawData.dVA).ToString();
					}
					break;
				case StyleGuideDataTypes.HorizontalDistance:
					if (point[PointAttributes.TsRawData] != null)
					{
						JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA)point[PointAttributes.TsRawData];
						// Horizontal distance is the slope distance times the sine of the vertical
						// angle. For example, dSD 100 and dVA π/2 give 100. A missing slope
						// distance is passed through unchanged, so the formatter sees the missing
						// value rather than a product.
						value = FormatHorizontalDistance(NLConstants.IsMissingValue(rawData.dSD) ? rawData.dSD : rawData.dSD * Math.Sin(rawData.dVA)).ToString();
					}
					break;
				case StyleGuideDataTypes.TargetHeight:
					if (point[PointAttributes.TsRawData] != null)
					{
						JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA) point[PointAttributes.TsRawData];
						value = FormatVerticalDistance(rawData.dTargetHeight).ToString();
					}
					// If a point has both total station and GPS raw data, the GPS antenna height
					// overwrites the target height.
					if (point[PointAttributes.GpsRawData] != null)
					{
						JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)point[PointAttributes.GpsRawData];
						value = FormatVerticalDistance(rawData.dAntennaHeight).ToString();
					}
					break;
				case StyleGuideDataTypes.Latitude:
					if (point[PointAttributes.GpsRawData] != null)
					{
						JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)point[PointAttributes.GpsRawData];
						value = FormatLatitude(rawData.dLatitude).ToString();
					}
					break;
				case StyleGuideDataTypes.Longitude:
					if (point[PointAttributes.GpsRawData] != null)
					{
						JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)point[PointAttributes.GpsRawData];
						value = FormatLongitude(rawData.dLongitude).ToString();
					}
					break;
				case StyleGuideDataTypes.Height:
					if (point[PointAttributes.GpsRawData] != null)
					{
						JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)point[PointAttributes.GpsRawData];
						value = FormatElevation(rawData.dHeight).ToString();
					}
					break;
				case StyleGuideDataTypes.PDOP:
					if (point[PointAttributes.GpsRawDopData] != null)
					{
						JOB_GPS_RAW_DOP_DATA rawData = (JOB_GPS_RAW_DOP_DATA)point[PointAttributes.GpsRawDopData];
						value = FormatDouble(rawData.dPdop, true, false, 3).ToString();
					}
					break;
				case StyleGuideDataTypes.ObservationTime:
					if (point[PointAttributes.CreatedTime] != null)
					{
						DateTime dtObservationTime = (DateTime) point[PointAttributes.CreatedTime];
						// Interpolation uses DateTime's default format for the current culture.
						value = $"{dtObservationTime}";
					}
					break;
				case StyleGuideDataTypes.FunctionType:
					object attrCreatedTime = point[PointAttributes.CreatedTime];
					if (null != attrCreatedTime)
					{
						DateTime dtFunctionType = (DateTime) attrCreatedTime;
						value = $"{dtFunctionType}";
					}
					break;
				default:
					value = null;
					break;
			}
			return value;
		}

		//==========================================
		//			ANGLES & DISTANCES
		//==========================================

		/// <summary>
		/// Provides a formatted station string.
		/// </summary>
		/// <param name="dStation"> The double to format </param>
		/// <returns> The formatted string </returns>
		protected NLSmartString FormatStation(double dStation)
		{
			// station
            const bool bSTATION_EDITING = true;
			const bool bSTATION_USING_DEFAULT_UNIT = false;

            // Each format helper fetches a formatter by type from the shared Formatters.Instance.
            // It passes editing true and default unit false, the same pair every coordinate and
            // distance helper uses.
            DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Station);

			return formatter.ToString(dStation, bSTATION_EDITING, bSTATION_USING_DEFAULT_UNIT);
		}

		/// <summary>
		/// Used for the horizontal distance column after GetColumnValueFromPoint derives the value
		/// from slope distance and vertical angle.
		/// </summary>
		protected NLSmartString FormatHorizontalDistance(double distance)
		{
			//horizontal distance
            const bool bHorizontalDistanceEditing = true;
			const bool bHorizontalDistanceUsingDefaultUnit = false;

            DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DistanceHorizontal);

			return formatter.ToString(distance, bHorizontalDistanceEditing, bHorizontalDistanceUsingDefaultUnit);
		}

		/// <summary>
		/// Used for both total station target height and GPS antenna height.
		/// </summary>
		protected NLSmartString FormatVerticalDistance(double distance)
		{
			//vertical distance
            const bool bHorizontalDistanceEditing = true;
			const bool bHorizontalDistanceUsingDefaultUnit = false;

			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DistanceVertical);

			return formatter.ToString(distance, bHorizontalDistanceEditing, bHorizontalDistanceUsingDefaultUnit);
		}

		//==========================================
		//  NORTHINGS & EASTINGS & ELEVATION
		//==========================================

		protected NLSmartString FormatNorth(double dNorth)
		{
            const bool bNorthEditing = true;
			const bool bNorthUsingDefaultUnit = false;

            DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.North);

			return formatter.ToString(dNorth, bNorthEditing, bNorthUsingDefaultUnit);
		}

		protected NLSmartString FormatEast(double dEast)
		{
			const bool bEastEditing = true;
			const bool bEastUsingDefaultUnit = false;

			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.East);

			return formatter.ToString(dEast, bEastEditing, bEastUsingDefaultUnit);
		}

		/// <summary>
		/// Provides a double formatted string.
		/// </summary>
		/// <param name="dValue"> The double to format </param>
		/// <param name="bEdit"> True to format on the edit box' format, false on the display format </param>
		/// <param name="bUnits"> True if we can display a button, false in the other case </param>
		/// <param name="nPrecision"> The precision passed to the formatter </param>		
		/// <returns> The formatted string </returns>
		protected NLSmartString FormatDouble(double dValue, bool bEdit, bool bUnits, int nPrecision)
		{
			// The generic formatter takes an explicit precision; the PDOP column passes edit true,
			// units false and precision 3.
			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Generic);

			return formatter.ToString(dValue, bEdit, bUnits, nPrecision);
		}

		/// <summary>
		/// Provides a elevation formatted string.
		/// </summary>
		/// <param name="dElevation"> The double to format </param>
		/// <returns> The formatted string </returns>
		protected NLSmartString FormatElevation(double dElevation)
		{
			const bool bElevationEditing = true;
			const bool bElevationUsingDefaultUnit = false;

			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation);

			return formatter.ToString(dElevation, bElevationEditing, bElevationUsingDefaultUnit);
		}

		//==========================================
		//  GPS
		//==========================================

		protected NLSmartString FormatLatitude(double dLati)
		{
			const bool bLatitudeEditing = true;
			const bool bLatitudeUsingDefaultUnit = false;

			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(
                DoubleFormatTypes.Latitude);
            
            return formatter.ToString(dLati, bLatitudeEditing, bLatitudeUsingDefaultUnit);
		}

		protected NLSmartString FormatLongitude(double dLong)
		{
            const bool bLongitudeEditing = true;
            const bool bLongitudeUsingDefaultUnit = false;

			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(
			    DoubleFormatTypes.Longitude);

			return formatter.ToString(dLong, bLongitudeEditing, bLongitudeUsingDefaultUnit);
		}

		/// <summary>
		/// Provides a HA formatted string.
		/// </summary>
		/// <param name="dHA"> The double to format </param>
		/// <returns> The formatted string </returns>
		protected NLSmartString FormatHA(double dHA)
		{
			// Angle formatters take a single flag instead of the edit and unit pair the distance
			// helpers pass.
			const bool bHasDefaultUnit = true;

			// HA
            DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.HourlyAngleTS);

			return formatter.ToString(dHA, bHasDefaultUnit);
		}

		/// <summary>
		/// Provides a formatted VA string.
		/// </summary>
		/// <param name="dVA"> The double to format </param>
		/// <returns> The formatted string </returns>
		protected NLSmartString FormatVA(double dVA)
		{
			const bool bHasDefaultUnit = true;

			// VA
			DoubleFormatter formatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.VerticalAngleTS);

			return formatter.ToString(dVA, bHasDefaultUnit);
		}
        #endregion

        #region "Helper Methods"

        /// <summary>
        /// Returns null and sets warning at the first failing check; otherwise it returns a new
        /// entry and leaves warning null. Coordinates not present in the style guide stay at
        /// c_InvalidValue in the entry.
        /// </summary>
        private CsvLineEntry CreateEntry(CsvRow row, int iLineCount, int iColumnCount, StyleGuide styleGuideToImportWith,
			Dictionary<StyleGuideDataTypes, int> dicDataTypes, bool bNERequired, out PointImportWarningInfo warning)
		{
            string strPoint = null;
            double dNorthing = c_InvalidValue;
            double dEasting = c_InvalidValue;
            string strCode = string.Empty;
            double dElevation = c_InvalidValue;

            warning = null;
            // An empty row, such as a blank line, is rejected as invalid.
            if (null == row || 0 == row.Count)
			{
				warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidLine, iLineCount,
					StyleGuideDataTypes.InvalidDataType);
				return null;
			}

			// iColumnCount is the largest 1-based column mapped. For example, with Point at 1,
			// Northing at 2 and Easting at 3, a row with two fields is rejected. The code then
			// reads indices up to iColumnCount - 1.
			if (row.Count < iColumnCount)
			{
				warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNEValues, iLineCount,
					StyleGuideDataTypes.InvalidDataType);
				return null;
			}

			foreach (StyleGuideDataTypes type in dicDataTypes.Keys)
			{
				if (dicDataTypes[type] == -1)
				{
					continue;
				}
				// Style guide columns are 1-based while row indices are 0-based, so column 3 reads
				// row[2].
				int iIndex = dicDataTypes[type] - 1;

				string sValue = row[iIndex];
				StyleGuideItem item = styleGuideToImportWith.GetItem(type);
				
				if(styleGuideToImportWith.IsPrefixEnabled)
				{
					if (false == string.IsNullOrEmpty(item.Prefix))
					{
						// The prefix must match exactly or the whole row is rejected. For example,
						// prefix "N=" turns "N=1234.5" into "1234.5".
						if (false == sValue.StartsWith(item.Prefix))
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningPrefixDoesNotIgnored, iLineCount,
								type);
							return null;
						}

						// go ahead and do parsing but remove the unnecessary prefixes
						sValue = sValue.Substring(item.Prefix.Length);
					}
				}

				if(styleGuideToImportWith.IsSuffixEnabled)
				{
					if (false == string.IsNullOrEmpty(item.Suffix))
					{
						// The suffix is checked after the prefix is removed. For example, suffix
						// "m" turns "12.3m" into "12.3".
						if (false == sValue.EndsWith(item.Suffix))
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningSuffixDoesNotIgnored, iLineCount,
								type);
							return null;
						}

						// go ahead and do parsing but remove the unnecessary suffixes
						sValue = sValue.Substring(0, sValue.Length - item.Suffix.Length);
					}
				}

				switch (type)
				{
					case StyleGuideDataTypes.Point:
						strPoint = Sanitize(sValue);
						break;
                    case StyleGuideDataTypes.PointDescription:
                        strCode = Sanitize(sValue);
                        break;
                    case StyleGuideDataTypes.Northing:
						// An unparsable value rejects the row, while an empty value parses to
						// c_InvalidValue and is handled just below.
						if (false == ParseValue(sValue, m_NorthingFormatter, out dNorthing))
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNorthingFormat, iLineCount,
								type);
							return null;
						}
						else if (bNERequired && dNorthing == c_InvalidValue)
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNEValues, iLineCount, type);
							return null;
						}
						break;
					case StyleGuideDataTypes.Easting:
						if (false == ParseValue(sValue, m_EastingFormatter, out dEasting))
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidEastingFormat, iLineCount,
								type);
							return null;
						}
						else if (bNERequired && dEasting == c_InvalidValue)
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNEValues, iLineCount, type);
							return null;
						}
						break;
					case StyleGuideDataTypes.Elevation:
						if (false == ParseValue(sValue, m_ElevationFormatter, out dElevation))
						{
							warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidElevationFormat, iLineCount,
								type);
							return null;
						}
						break;
                }
			}

			// For Northing & Easting
			if (dEasting == c_InvalidValue && dNorthing != c_InvalidValue)
			{
				warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNEValues, iLineCount,
					StyleGuideDataTypes.Easting);
				return null;
			}
			if (dNorthing == c_InvalidValue && dEasting != c_InvalidValue)
			{
				warning = new PointImportWarningInfo(PointImportWarnings.WarningInvalidNEValues, iLineCount,
					StyleGuideDataTypes.Northing);
				return null;
			}

			// Name and description are passed trimmed; a missing description column leaves the
			// code empty rather than null.
			return new CsvLineEntry(strPoint, strCode, dNorthing, dEasting, dElevation);
		}

		/// <summary>
		/// Trims surrounding whitespace; null and empty input are returned unchanged.
		/// </summary>
		private string Sanitize(string strText)
		{
			if (string.IsNullOrEmpty(strText))
			{
				return strText;
			}
			return strText.Trim();
		}

		/// <summary>
		/// Returns false only when the formatter throws FormatParseException. Empty input returns
		/// true with c_InvalidValue, so emptiness alone never fails parsing.
		/// </summary>
		private bool ParseValue(string strValue, IDoubleFormatter doubleFormatter, out double dValue)
		{
			if (string.IsNullOrEmpty(strValue))
			{
				dValue = c_InvalidValue;
				return true;
			}

			bool bReturnStatus = true;
			try
			{
				dValue = doubleFormatter.FromString(strValue);
				// Values the formatter decodes as missing are normalized to the single sentinel
				// CreateEntry compares against.
				if (dValue == c_MissingValueInGdm || NLConstants.IsMissingValue(dValue))
				{
					dValue = c_InvalidValue;
				}
			}
			catch (FormatParseException)
			{
				dValue = c_InvalidValue;
				bReturnStatus = false;
			}

			return bReturnStatus;
		}

		/// <summary>
		/// Maps the style guide separator setting to the character used for reading and writing
		/// fields.
		/// </summary>
		static private char SchemaHelper(StyleGuideFileSeparators enumSeparators)
		{
            char cReturnValue = '\0';
            switch (enumSeparators)
			{
                case StyleGuideFileSeparators.Comma:
                    cReturnValue = ',';
                    break;
                case StyleGuideFileSeparators.SemiColon:
					cReturnValue = ';';
					break;
                case StyleGuideFileSeparators.Tab:
					cReturnValue = '\t';
					break;
				// Unrecognized separator values fall back to a comma.
				default:
					cReturnValue = ',';
					break;
			}
            return cReturnValue;
		}

		#endregion
	}
}
