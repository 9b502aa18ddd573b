/*
 * Writes task-log sections to per-site and per-work-order text files. Open builds the file paths,
 * gets a TaskLogWriter for each from TaskLogRegistry and keeps them in two lists. SaveSection
 * sends a section to one or both lists according to its flags, CancelSection only asks every
 * writer whether it could write the section, and Close hands all writers back to the registry. The
 * lists also serve as the open state, so Open must come before saving and Close must come before
 * reopening.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Testing.API;
using Brimeto.SCS900.UI;
namespace Brimeto.SCS900.Data.DataManagement
{
	public class GCTaskLogger : IGCTaskLogger
	{
		/// <summary>
		/// Formatters are fetched once in the constructor and exposed through internal properties;
		/// the private setters are used only there.
		/// </summary>
		private IDoubleFormatter defaultDoubleFormatter;
		private IDoubleFormatter valueDoubleFormatter;
		private IDoubleFormatter rateDoubleFormatter;
		private IDoubleFormatter totalDoubleFormatter;
		private IDoubleFormatter countDoubleFormatter;
		private IDoubleFormatter weightDoubleFormatter;
		private IDoubleFormatter workOrderDoubleFormatter;
		private IIntFormatter quantityIntFormatter;
		private IDoubleFormatter speedDoubleFormatter;
		private IDoubleFormatter distanceDoubleFormatter;
		private IDateTimeFormatter dateFormatter;
		private IDateTimeFormatter timeFormatter;
		private IDoubleFormatter hoursDoubleFormatter;
		/// <summary>
		/// Writers for the site file and, when enabled, its per-language copies; Open fills this
		/// list and Close empties it.
		/// </summary>
		private List<TaskLogWriter> siteLoggers;
		/// <summary>
		/// Same role as siteLoggers, for the work-order file and its per-language copies.
		/// </summary>
		private List<TaskLogWriter> workOrderLoggers;
		private string siteTaskLoggerFilename;
		private string woTaskLoggerFilename;
		private string siteName;
		private string woName;
		internal IDoubleFormatter DefaultDoubleFormatter
		{
			get
			{
				return this.defaultDoubleFormatter;
			}
			private set
			{
				this.defaultDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter ValueDoubleFormatter
		{
			get
			{
				return this.valueDoubleFormatter;
			}
			private set
			{
				this.valueDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter RateDoubleFormatter
		{
			get
			{
				return this.rateDoubleFormatter;
			}
			private set
			{
				this.rateDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter TotalDoubleFormatter
		{
			get
			{
				return this.totalDoubleFormatter;
			}
			private set
			{
				this.totalDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter CountDoubleFormatter
		{
			get
			{
				return this.countDoubleFormatter;
			}
			private set
			{
				this.countDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter WeightDoubleFormatter
		{
			get
			{
				return this.weightDoubleFormatter;
			}
			private set
			{
				this.weightDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter WorkOrderDoubleFormatter
		{
			get
			{
				return this.workOrderDoubleFormatter;
			}
			private set
			{
				this.workOrderDoubleFormatter = value;
			}
		}
		internal IIntFormatter QuantityIntFormatter
		{
			get
			{
				return this.quantityIntFormatter;
			}
			private set
			{
				this.quantityIntFormatter = value;
			}
		}
		internal IDoubleFormatter SpeedDoubleFormatter
		{
			get
			{
				return this.speedDoubleFormatter;
			}
			private set
			{
				this.speedDoubleFormatter = value;
			}
		}
		internal IDoubleFormatter DistanceDoubleFormatter
		{
			get
			{
				return this.distanceDoubleFormatter;
			}
			private set
			{
				this.distanceDoubleFormatter = value;
			}
		}
		internal IDateTimeFormatter DateFormatter
		{
			get
			{
				return this.dateFormatter;
			}
			private set
			{
				this.dateFormatter = value;
			}
		}
		internal IDateTimeFormatter TimeFormatter
		{
			get
			{
				return this.timeFormatter;
			}
			private set
			{
				this.timeFormatter = value;
			}
		}
		internal IDoubleFormatter HoursDoubleFormatter
		{
			get
			{
				return this.hoursDoubleFormatter;
			}
			private set
			{
				this.hoursDoubleFormatter = value;
			}
		}
		private List<TaskLogWriter> SiteLoggers
		{
			get
			{
				return this.siteLoggers;
			}
			set
			{
				this.siteLoggers = value;
			}
		}
		private List<TaskLogWriter> WorkOrderLoggers
		{
			get
			{
				return this.workOrderLoggers;
			}
			set
			{
				this.workOrderLoggers = value;
			}
		}
		public string SiteTaskLoggerFilename
		{
			get
			{
				return this.siteTaskLoggerFilename;
			}
			private set
			{
				this.siteTaskLoggerFilename = value;
			}
		}
		public string WOTaskLoggerFilename
		{
			get
			{
				return this.woTaskLoggerFilename;
			}
			private set
			{
				this.woTaskLoggerFilename = value;
			}
		}
		public string SiteName
		{
			get
			{
				return this.siteName;
			}
			private set
			{
				this.siteName = value;
			}
		}
		public string WOName
		{
			get
			{
				return this.woName;
			}
			private set
			{
				this.woName = value;
			}
		}
		/// <summary>
		/// Each formatter comes from the shared Formatters instance with its own format type; the
		/// names stay null until Open succeeds.
		/// </summary>
		public GCTaskLogger()
		{
			this.DefaultDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorSplitCoord);
			this.ValueDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorGroupedBy3);
			this.RateDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorGroupedBy3SplitCoord);
			this.TotalDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorUSACoord);
			this.CountDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperator);
			this.WeightDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorDistance);
			this.WorkOrderDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorGroupedBy3LatLon);
			this.QuantityIntFormatter = Formatters.Instance.GetIntFormatter(IntFormatTypes.CommaPointSingle);
			this.SpeedDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorCoord);
			this.DistanceDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorResCoord);
			this.DateFormatter = Formatters.Instance.GetDateFormatter(DateFormatTypes.ddmmmyy);
			this.TimeFormatter = Formatters.Instance.GetTimeFormatter(TimeFormatTypes.Normal);
			this.HoursDoubleFormatter = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.CommaPointDecimalSeperatorCoord3);
			this.SiteLoggers = new List<TaskLogWriter>();
			this.WorkOrderLoggers = new List<TaskLogWriter>();
			this.SiteName = null;
			this.WOName = null;
		}
		/// <summary>
		/// The section is built from this logger, the name and the flags; SaveSection later uses
		/// those flags to choose the target files.
		/// </summary>
		public IGCTaskSection StartSection(NLSmartString name, LoggerFlags flags)
		{
			return new GCTaskSection(this, name, flags);
		}
		/// <summary>
		/// Open state is derived from the lists, not from a separate flag: holding any writer means
		/// open.
		/// </summary>
		public bool IsOpen()
		{
			return this.SiteLoggers.Count > 0 || this.WorkOrderLoggers.Count > 0;
		}
		/// <summary>
		/// Returns false and changes nothing if writers are already held.
		/// </summary>
		public bool Open(string sitePath, string site, string woOutputPath, string workOrder)
		{
			if (this.IsOpen())
			{
				return false;
			}
			// Example: site "North" gives Path.Combine(sitePath, "North.txt"); the work-order path
			// is built the same way from woOutputPath and workOrder.
			this.SiteTaskLoggerFilename = Path.Combine(sitePath, site + ".txt");
			this.WOTaskLoggerFilename = Path.Combine(woOutputPath, workOrder + ".txt");
			// Main files are opened with a null language, while the per-language copies below pass
			// their own language.
			if (!this.OpenLogger(this.SiteTaskLoggerFilename, null, this.SiteLoggers))
			{
				// A false return after any writer has opened leaves the earlier writers in the
				// lists, so IsOpen reports true until Close is called.
				return false;
			}
			if (!this.OpenLogger(this.WOTaskLoggerFilename, null, this.WorkOrderLoggers))
			{
				return false;
			}
			// With this application option set, each display language adds a site copy and a
			// work-order copy; for example, culture "fr-FR" gives "North_fr-FR.txt" next to
			// "North.txt".
			if (GCDocumentManager.Instance.Application.GetOptionFlag("EnableMultiLanguagPrintouts3", false))
			{
				foreach (IApplicationLanguage current in GCDocumentManager.Instance.Application.LanguageController.DisplayLanguages)
				{
					// Each display language must implement ITestLanguage, or this cast throws
					// InvalidCastException.
					string cultureName = ((ITestLanguage)current).CultureName;
					// The || short-circuits, so a failed site copy skips opening that language's
					// work-order copy.
					if (!this.OpenLogger(Path.Combine(sitePath, site + "_" + cultureName + ".txt"), current, this.SiteLoggers) || !this.OpenLogger(Path.Combine(woOutputPath, workOrder + "_" + cultureName + ".txt"), current, this.WorkOrderLoggers))
					{
						return false;
					}
				}
			}
			// The names are recorded only after every writer has opened.
			this.SiteName = site;
			this.WOName = workOrder;
			return true;
		}
		/// <summary>
		/// A null writer from the registry counts as failure, and nothing is added to the list.
		/// </summary>
		private bool OpenLogger(string path, IApplicationLanguage language, List<TaskLogWriter> loggers)
		{
			TaskLogWriter logger = TaskLogRegistry.Instance.GetOrOpenLog(language, path);
			if (logger == null)
			{
				return false;
			}
			loggers.Add(logger);
			return true;
		}
		/// <summary>
		/// Hands every writer back to the registry, work-order writers first, and only then empties
		/// both lists; with no writers it does nothing and still returns true.
		/// </summary>
		public bool Close()
		{
			using (List<TaskLogWriter>.Enumerator enumerator = this.WorkOrderLoggers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TaskLogWriter logger = enumerator.Current;
					TaskLogRegistry.Instance.ReleaseLog(logger);
				}
			}
			using (List<TaskLogWriter>.Enumerator enumerator2 = this.SiteLoggers.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					TaskLogWriter logger2 = enumerator2.Current;
					TaskLogRegistry.Instance.ReleaseLog(logger2);
				}
			}
			this.WorkOrderLoggers.Clear();
			this.SiteLoggers.Clear();
			return true;
		}
		/// <summary>
		/// Flags are a bitmask: WO targets the work-order writers, Site the site writers, and both
		/// targets all of them; with neither set, nothing is written and the result is true. The
		/// first writer that fails ends the call, so writers already visited keep the section and
		/// later ones never receive it.
		/// </summary>
		public bool SaveSection(GCTaskSection section)
		{
			if ((section.Flags & LoggerFlags.WO) == LoggerFlags.WO)
			{
				using (List<TaskLogWriter>.Enumerator enumerator = this.WorkOrderLoggers.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TaskLogWriter current = enumerator.Current;
						if (!current.WriteSection(section))
						{
							return false;
						}
					}
				}
			}
			if ((section.Flags & LoggerFlags.Site) == LoggerFlags.Site)
			{
				using (List<TaskLogWriter>.Enumerator enumerator2 = this.SiteLoggers.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						TaskLogWriter current2 = enumerator2.Current;
						if (!current2.WriteSection(section))
						{
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Writes nothing: it asks every site writer, then every work-order writer, whether it can
		/// write the section, ignores the section flags, and returns false at the first writer that
		/// cannot.
		/// </summary>
		public bool CancelSection(GCTaskSection section)
		{
			using (List<TaskLogWriter>.Enumerator enumerator = this.SiteLoggers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TaskLogWriter current = enumerator.Current;
					if (!current.CanWriteSection(section))
					{
						return false;
					}
				}
			}
			using (List<TaskLogWriter>.Enumerator enumerator2 = this.WorkOrderLoggers.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					TaskLogWriter current2 = enumerator2.Current;
					if (!current2.CanWriteSection(section))
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
