// Stand-in for the host's task-log and report types (Brimeto.SCS900.Framework.Data): the interfaces
// that the module's task logger implements, the section flags, and report items; the application's
// loggers.
using System;
using System.Collections.Generic;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Data
{
	/// <summary>Where a section is written: Site and WO are the two task logs (LOG_FILE both, as no flags, None); REPORT marks a report section.</summary>
	[Flags]
	public enum LoggerFlags
	{
		None = Site | WO,
		Site = 1,
		WO = 2,
		noTimings = Site | WO | 4,
		LOG_FILE = Site | WO,
		REPORT = 8,
		/// <summary>A section of a setting made on a panel, written to both task logs.</summary>
		UITask = LOG_FILE,
		DocumentLogging = LOG_FILE,

		/// <summary>A section whose time is written (to both logs).</summary>
		TimeStamp = LOG_FILE | 16,

		/// <summary>A section set in (or out) from the one before it (to both logs).</summary>
		LOGGERFLAGS_INDENT_OR_OUTDENT = LOG_FILE | 32,

		/// <summary>A section written to the log files (both task logs).</summary>
		OnFileLogging = LOG_FILE,
		Normal = LOG_FILE,

		/// <summary>A main section of its own (to both logs).</summary>
		CreateMainSection = LOG_FILE,

		/// <summary>A section of both task logs, as most are.</summary>
		Default = LOG_FILE,

		/// <summary>A section of a setting that holds for every work order (to both logs).</summary>
		Global = LOG_FILE,

		/// <summary>A section whose time is written (to both logs).</summary>
		ShowTimeStamp = TimeStamp,

		/// <summary>A main section of its own (to both logs).</summary>
		Title = CreateMainSection
	}

	public interface IGCTaskSection : IDisposable
	{
		void AddText(NLSmartString caption, NLSmartString value);
		void AddReportGroupItem(ReportGroupItem reportGroupItem);
		bool Save();
	}

	public interface IGCTaskLogger
	{
		string SiteName { get; }
		string WOName { get; }
		IGCTaskSection StartSection(NLSmartString name, LoggerFlags flags);
	}

	/// <summary>A named value in a report.</summary>
	public class ReportItem
	{
		public ReportItem(NLSmartString name, NLSmartString value)
		{
			Name = name;
			Value = value;
		}

		public NLSmartString Name { get; private set; }
		public NLSmartString Value { get; private set; }
	}

	/// <summary>A report heading with its items (which may be groups themselves).</summary>
	public class ReportGroupItem : ReportItem
	{
		private readonly List<ReportItem> m_Items = new List<ReportItem>();

		public ReportGroupItem(uint level, NLSmartString name, NLSmartString value = null) : base(name, value)
		{
			Level = level;
		}

		public uint Level { get; private set; }

		public void AddItem(NLSmartString name, NLSmartString value)
		{
			m_Items.Add(new ReportItem(name, value));
		}

		public IEnumerable<ReportItem> GetReportItems()
		{
			return m_Items;
		}
	}

	public interface IGCDocumentManager
	{
	}

	/// <summary>How much a log line matters.</summary>
	public enum LoggingLevels
	{
		Uncategorized,
		Debug,
		Info,
		Warning,
		Error,
		WARNING = Warning,
		DETAIL = Debug
	}

	/// <summary>A log of the program's (the application's loggers, by name).</summary>
	public interface IApplicationLogger
	{
		bool IsLevelEnabled(LoggingLevels level);
		void Log(LoggingLevels level, string message);
	}

	/// <summary>A section started with no flags is written to both task logs.</summary>
	public static class TaskLoggerDefaults
	{
		public static IGCTaskSection StartSection(this IGCTaskLogger logger, NLSmartString name)
		{
			return logger.StartSection(name, LoggerFlags.LOG_FILE);
		}
	}
}
