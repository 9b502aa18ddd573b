// Stand-in for the host's string constants and workflow data keys of point files, style guides and
// file selection; Notelib's CSV reader and writer; and the host's file-selection workflow, which
// reads a typed path at the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.Data
{
	public static class CommonStrings
	{
		/// <summary>The name of the program's own style guide (a string shows as its name).</summary>
		public const string K_GL_SCS900_GENERIC = "K_GL_SCS900_GENERIC";
	}

	public static class Constants
	{
		/// <summary>The style-guide file in the project folder.</summary>
		public const string STYLEGUIDEFILENAME = "StyleGuides.json";
		public const string csStylegguideFile = STYLEGUIDEFILENAME;

		/// <summary>The workflow data key of the style-guide manager.</summary>
		public const string csStyleGuideMangerTag = "StyleGuideManager";

		/// <summary>The machine export's zip of the site's control points (Earthworks), on the card.</summary>
		public const string CONTROLS_ZIP_FILE = "ControlPoints.zip";

		/// <summary>What follows a design's name for its surface's and its lines' files that the machine export zips.</summary>
		public const string DESIGNPROFILES_TTM_EXTENSION = ".svl";
		public const string DESIGNLINES_TTM_EXTENSION = ".3dl";

		/// <summary>The file system's folder separator.</summary>
		public static readonly char FOLDER_SEPARATOR_CHAR = System.IO.Path.DirectorySeparatorChar;
	}

	/// <summary>Workflow data keys of the style-guide workflows.</summary>
	public static class WorkflowDataKeyNames
	{
		public const string StyleGuideManager = Constants.csStyleGuideMangerTag;
		public const string StyleGuide = SCS900Data.SelectedStyleGuide;
		public const string GetDefaultStyleGuide = SCS900Data.CheckForPointFileStyleGuideMatch;
	}

	public static class SCS900Data
	{
		public const string StyleGuideManager = Constants.csStyleGuideMangerTag;
		public const string SelectedStyleGuide = "SelectedStyleGuide";

		/// <summary>True when choosing a style guide replaces one being edited (and should ask first).</summary>
		public const string CheckForPointFileStyleGuideMatch = "CheckForPointFileStyleGuideMatch";

		/// <summary>
		/// The key of the boundaries chosen on the map (a list of lines). The module reads them under hidden
		/// text (StringXorCodec, empty here), so the key is empty.
		/// </summary>
		public const string SelectedTriangulationBoundaries = "";
	}

	/// <summary>The host's string constants: file-selection data keys, file names and filters.</summary>
	public static class StrConst
	{
		public const string IGSmartSiteWorkflow_FileExtExtractor = "FileExtExtractor";
		public const string IGSmartSiteWorkflow_FilterDescriptions = "FilterDescriptions";
		public const string SmartSiteWorkflow_InitialAbsolutePath = "InitialAbsolutePath";
		public const string IGSmartSiteWorkflow_PromptOverwriting = "PromptOverwriting";
		public const string IGSmartSiteWorkflow_VerifyExisting = "VerifyExisting";
		public const string IGSmartSiteWorkflow_SelectedFilePath = "SelectedFilePath";
		public const string IGSmartSiteWorkflow_StyleGuideManagerDataKey = Constants.csStyleGuideMangerTag;
		public const string CreateDesignFileWorkflow_CreateReason = "CreateReason";

		/// <summary>The stakeout points of a design, in its folder: the file that opening the design loads.</summary>
		public const string SCS900Settings_StakeFile = "VertDesign.vce";
		public const string Symbol_Asterisk = "*";
		public const string Filter_AllFiles = "*.*";
	}

	/// <summary>
	/// The host's file selection: prints the folder it starts in and reads a typed path (relative to
	/// that folder); a file that must exist is asked for again until it does. The end of input cancels.
	/// </summary>
	public class SelectFileWorkflow : IWorkflow
	{
		public SelectFileWorkflow(IWorkflowArgs args)
		{
			Args = args;
		}

		public IWorkflowArgs Args { get; private set; }

		public bool Execute()
		{
			UI.ConsoleUIFactory ui = WorkflowManager.Instance.UIFactory;
			string folder = Args.GetData(StrConst.SmartSiteWorkflow_InitialAbsolutePath) as string ?? string.Empty;
			bool verifyExisting = Args.GetData(StrConst.IGSmartSiteWorkflow_VerifyExisting) as bool? ?? false;
			ui.WriteLine("select file in " + folder);
			while (true)
			{
				ui.WriteLine("path> ");
				string line = ui.ReadLine();
				if (line == null || line.Trim() == "cancel")
					return false;
				string path = Path.Combine(folder, line.Trim());
				if (verifyExisting && !File.Exists(path))
				{
					ui.WriteLine("no such file: " + path);
					continue;
				}
				Args.SetData(StrConst.IGSmartSiteWorkflow_SelectedFilePath, path);
				return true;
			}
		}
	}
}

namespace Brimeto.Notelib
{
	public enum EmptyLineBehavior
	{
		Ignore
	}

	/// <summary>Reads the rows of a delimited file; a value in double quotes may hold the delimiter.</summary>
	public class NLCsvFileReader : IDisposable
	{
		private readonly TextReader m_Reader;

		public NLCsvFileReader(TextReader reader, EmptyLineBehavior emptyLineBehavior)
		{
			m_Reader = reader;
			Delimiter = ',';
		}

		public char Delimiter { get; set; }

		/// <summary>The next row's values; false at the end of the file. Empty lines are skipped.</summary>
		public bool ReadRow(List<string> values)
		{
			string line;
			do
			{
				line = m_Reader.ReadLine();
				if (line == null)
					return false;
			} while (line.Trim().Length == 0);

			values.Clear();
			StringBuilder value = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					value.Append(line[++i]);
				else if (c == '"')
					quoted = !quoted;
				else if (c == Delimiter && !quoted)
				{
					values.Add(value.ToString());
					value.Clear();
				}
				else
					value.Append(c);
			}
			values.Add(value.ToString());
			return true;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Writes rows of values, one line a row; a value holding the delimiter or a quote is quoted.</summary>
	public class NLCsvFileWriter : IDisposable
	{
		private readonly TextWriter m_Writer;

		public NLCsvFileWriter(TextWriter writer)
		{
			m_Writer = writer;
			Delimiter = ',';
		}

		public char Delimiter { get; set; }

		public void WriteRow(List<string> values)
		{
			List<string> fields = new List<string>();
			foreach (string value in values)
			{
				string field = value ?? string.Empty;
				if (field.IndexOf(Delimiter) >= 0 || field.IndexOf('"') >= 0)
					field = "\"" + field.Replace("\"", "\"\"") + "\"";
				fields.Add(field);
			}
			m_Writer.WriteLine(string.Join(Delimiter.ToString(), fields));
		}

		public void Dispose()
		{
			m_Writer.Flush();
		}
	}
}

/// <summary>The host's workflow data keys by workflow: those of its file selection.</summary>
namespace Brimeto.SCS900.Framework.WorkflowArgs.WorkflowArgs
{
	using Brimeto.SCS900.Framework.Data;

	/// <summary>The file (or folder) selection's keys: those that SelectFileWorkflow reads and writes.</summary>
	public static class TASK
	{
		public const string WF_SELECT_FILE_PATH = StrConst.IGSmartSiteWorkflow_SelectedFilePath;
		public const string WF_SELECT_FILE_FOLDER_STR = StrConst.SmartSiteWorkflow_InitialAbsolutePath;
		public const string WF_SELECT_CAPTION = StrConst.IGSmartSiteWorkflow_FilterDescriptions;
		public const string WF_SELECT_FILE_FILTER = StrConst.IGSmartSiteWorkflow_FileExtExtractor;
		public const string WF_SELECT_FILE_TITLE = StrConst.IGSmartSiteWorkflow_PromptOverwriting;
		public const string WF_REQ_FILE_EXIST = StrConst.IGSmartSiteWorkflow_VerifyExisting;
	}
}

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	using Brimeto.SCS900.Framework.Data;

	/// <summary>The data keys that every workflow shares: the style-guide manager's.</summary>
	public static class GlobalWorkflowArgs
	{
		public static class ImportPointsWorkflowArgs
		{
			public static class FileDataArgs
			{
				/// <summary>The style-guide manager (the key the style-guide panels take it under).</summary>
				public const string StyleGuide = Constants.csStyleGuideMangerTag;
			}
		}
	}
}
