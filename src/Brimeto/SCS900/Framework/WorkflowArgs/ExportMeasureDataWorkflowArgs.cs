using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The measured-data export settings: the format, the file and its location, what a CSV, Elteza or
	/// DXF file holds, the report's style sheet, and whether a DC export holds every station setup of
	/// the job or only the last one.
	/// </summary>
	public class ExportMeasureDataWorkflowArgs : BaseWorkflowArgs
	{
		private const string Name = nameof(ExportMeasureDataWorkflowArgs) + ".";

		/// <summary>
		/// The export formats. The export panel and the export command name some of them differently: the
		/// command's names stand for the panel's formats they write.
		/// </summary>
		public enum ExportFormat
		{
			CSV,
			CsvWithCtrlPts,
			Report,
			DC,
			DXF,
			CSVRaw,
			EltezaDesign,

			/// <summary>The automator's point file: the panel names it but does not offer it.</summary>
			Automator,

			/// <summary>The point file in the style guide's format.</summary>
			BRIMETO_FW = CsvWithCtrlPts,

			/// <summary>The report made by the style sheet.</summary>
			XSLT = Report,

			NORLAVEX = DXF,

			/// <summary>The job's records as text.</summary>
			RECORDS = CSVRaw,

			ELTEZA = EltezaDesign
		}

		/// <summary>The data key of the file the export writes (with its folder, or for a report or DC its name in the work order's output folder).</summary>
		public const string EXPORT_FILE_NAME = Name + nameof(EXPORT_FILE_NAME);

		/// <summary>The folder on the device that the file was last chosen in.</summary>
		public string ExportFilePathInDevice { get; set; }

		public static readonly Param ExportDataType = new Param(Name + nameof(ExportDataType), (int)ExportFormat.CSV);
		public static readonly BoolParam ExportFileLocationInDevice = new BoolParam(Name + nameof(ExportFileLocationInDevice), true);

		/// <summary>Northing first in the CSV file; not set until the user chooses (the site's order then).</summary>
		public static readonly Param ExportPointsToCSVCoordinateOrderNEZ = new Param(Name + nameof(ExportPointsToCSVCoordinateOrderNEZ), string.Empty);
		public static readonly BoolParam ExportPointsToCSVIncludeQAData = new BoolParam(Name + nameof(ExportPointsToCSVIncludeQAData), false);
		public static readonly BoolParam ExportPointsToCSVIncludeCtrlPts = new BoolParam(Name + nameof(ExportPointsToCSVIncludeCtrlPts), true);
		public static readonly BoolParam ExportPointsToCSVIncludeFXLData = new BoolParam(Name + nameof(ExportPointsToCSVIncludeFXLData), false);
		public static readonly BoolParam ExportPointsToEltezaIncludeCtrlPts = new BoolParam(Name + nameof(ExportPointsToEltezaIncludeCtrlPts), true);
		public static readonly BoolParam ExportPointsToEltezaIncludeDesignPts = new BoolParam(Name + nameof(ExportPointsToEltezaIncludeDesignPts), true);
		public static readonly BoolParam ExportPointsToEltezaIncludeMeasuredPts = new BoolParam(Name + nameof(ExportPointsToEltezaIncludeMeasuredPts), true);
		public static readonly BoolParam ExportPointAndLineworkInDXF = new BoolParam(Name + nameof(ExportPointAndLineworkInDXF), true);
		public static readonly BoolParam ExportSurfaceInDXF = new BoolParam(Name + nameof(ExportSurfaceInDXF), false);

		/// <summary>The decimals of the DXF file's coordinates (1 to 3).</summary>
		public static readonly Param ExportDXFPrecision = new Param(Name + nameof(ExportDXFPrecision), 3);

		/// <summary>The report's style sheet: its file name in the style-sheet folder, without the extension.</summary>
		public static readonly StringParam ExportStyleSheet = new StringParam(Name + nameof(ExportStyleSheet), string.Empty);

		public static readonly Param ExportAllStationsToDC = new Param(Name + nameof(ExportAllStationsToDC), false);
	}
}
