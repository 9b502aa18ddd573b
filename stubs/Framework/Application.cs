// Stand-in for the host application (Brimeto.SCS900.Framework.Application): one display language,
// the optional installs (OptionalInstallItems) that host.settings names (Application.Options,
// comma-separated; none by default), no purchased option (option numbers, contract options) and no
// licence: VerifyLicensedForModule always answers unlicensed.
// Its services are registered by type; its loggers keep their lines in the data folder.
using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Testing.API;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Framework.Application
{
	/// <summary>Names of the licensed modules of the program.</summary>
	public static class GenericAppModules
	{
		public const string Developer = "Developer";
		public const string QA = "QA";
		public const string Beta = "Beta";
	}

	/// <summary>Names of the module's licensed parts.</summary>
	public static class SCS900AppModules
	{
		public const string Roading = "Roading";
		public const string Stakeout = "Stakeout";
		public const string AdvancedMeasurement = "AdvancedMeasurement";
		public const string Measure = "Measure";
		public const string Elteza = "Elteza";
	}

	/// <summary>Names of the optional installs of the program.</summary>
	public static class OptionalInstallItems
	{
		public const string BNA = "BNA";
		public const string VCL = "VCL";
	}

	public interface IApplication
	{
		Version ProgramVersion { get; }
		ILanguageController LanguageController { get; }
		bool VerifyLicensedForModule(string module);
		bool IsOptionInstalled(string option);
		bool GetOptionFlag(string name, bool defaultValue);
		IApplicationLogger GetApplicationLogger(string name);
		Brimeto.SCS900.UI.IGCUIFactory UIFactory { get; }
		ServiceContainer ServiceContainer { get; }
		string PlatformInternalName { get; }
		string ApplicationFullname { get; }
		string ControllerSerialNumber { get; }
		Brimeto.Notelib.NLSmartString PlatformDisplayName { get; }
		bool Emulated { get; }
		bool CheckForInternetConnection(object owner, bool showMessage);

		/// <summary>The program's folder, ending in its separator.</summary>
		string ProgramPath { get; }
		string GetOptionValue(string option);
	}

	/// <summary>The console program as the host application.</summary>
	public class ConsoleApplication : IApplication
	{
		private class Language : IApplicationLanguage, ITestLanguage
		{
			public string CultureName { get { return "en-US"; } }
			public Encoding TextEncoding { get { return Encoding.UTF8; } }
		}

		private class Languages : ILanguageController
		{
			private readonly IApplicationLanguage m_Language = new Language();

			public IApplicationLanguage ActiveDisplayLanguage { get { return m_Language; } }
			public IEnumerable<IApplicationLanguage> DisplayLanguages { get { return new[] { m_Language }; } }

			public void SwitchLanguage(IApplicationLanguage language, bool redraw)
			{
			}
		}

		private readonly ILanguageController m_Languages = new Languages();

		/// <summary>The console UI that the workflows are shown through.</summary>
		public Brimeto.SCS900.UI.IGCUIFactory UIFactory
		{
			get { return Brimeto.SCS900.Framework.Workflow.WorkflowManager.Instance.UIFactory; }
		}

		public Version ProgramVersion
		{
			get { return typeof(ConsoleApplication).Assembly.GetName().Version; }
		}

		public ILanguageController LanguageController
		{
			get { return m_Languages; }
		}

		/// <summary>No licence is held: every licensed module is refused.</summary>
		public bool VerifyLicensedForModule(string module)
		{
			return false;
		}

		/// <summary>
		/// True for an optional install (the build's kind, VCL support) that host.settings names
		/// (Application.Options); a purchased option is never installed.
		/// </summary>
		public bool IsOptionInstalled(string option)
		{
			return (option == OptionalInstallItems.BNA || option == OptionalInstallItems.VCL)
				&& Array.IndexOf(Brimeto.SCS900.Framework.Settings.HostSettings.Get("Application.Options", string.Empty).Split(','), option) >= 0;
		}

		/// <summary>The installs carry no values.</summary>
		public string GetOptionValue(string option)
		{
			return string.Empty;
		}

		public string ProgramPath
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		public bool GetOptionFlag(string name, bool defaultValue)
		{
			return defaultValue;
		}

		/// <summary>A log of the name, kept in the data folder.</summary>
		public IApplicationLogger GetApplicationLogger(string name)
		{
			return new Brimeto.SCS900.Framework.Logger.FileLogger(name);
		}

		/// <summary>The services the program offers, by type.</summary>
		public ServiceContainer ServiceContainer { get; } = new ServiceContainer();

		/// <summary>The platform the program runs on: the console.</summary>
		public string PlatformInternalName
		{
			get { return "Console"; }
		}

		/// <summary>The module, on the console.</summary>
		public string ApplicationFullname
		{
			get { return "DataManagement " + PlatformInternalName; }
		}

		/// <summary>The controller is the machine the console runs on: its name.</summary>
		public string ControllerSerialNumber
		{
			get { return Environment.MachineName; }
		}

		/// <summary>The platform's name as shown: its internal name.</summary>
		public Brimeto.Notelib.NLSmartString PlatformDisplayName
		{
			get { return Brimeto.Notelib.NLSmartString.FromFixedText(PlatformInternalName); }
		}

		/// <summary>The console stands in for a controller.</summary>
		public bool Emulated
		{
			get { return true; }
		}

		/// <summary>The console has no network state of its own: it is taken as connected (a service that can't be reached fails on its request).</summary>
		public bool CheckForInternetConnection(object owner, bool showMessage)
		{
			return true;
		}
	}

	/// <summary>The services that the program and its modules offer, registered by type.</summary>
	public class ServiceContainer
	{
		private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();

		public void Register<T>(T service) where T : class
		{
			lock (m_Services)
				m_Services[typeof(T)] = service;
		}

		/// <summary>The service registered for the type, or null.</summary>
		public T Resolve<T>() where T : class
		{
			object service;
			lock (m_Services)
				return m_Services.TryGetValue(typeof(T), out service) ? (T)service : null;
		}
	}
}

namespace Brimeto.SCS900.Framework.Logger
{
	using Brimeto.SCS900.Framework.Application;
	using Brimeto.SCS900.Framework.Data;
	using Brimeto.SCS900.Framework.Settings;

	/// <summary>A logger that keeps nothing.</summary>
	public class FakeLogger : IApplicationLogger
	{
		public bool IsLevelEnabled(LoggingLevels level)
		{
			return false;
		}

		public void Log(LoggingLevels level, string message)
		{
		}
	}

	/// <summary>A log that keeps every line, with its time and level, in "&lt;name&gt;.log" in the data folder.</summary>
	public class FileLogger : IApplicationLogger
	{
		private static readonly object s_Lock = new object();
		private readonly string m_File;

		public FileLogger(string name)
		{
			m_File = System.IO.Path.Combine(HostSettings.DataFolder ?? System.IO.Path.GetTempPath(), name + ".log");
		}

		public bool IsLevelEnabled(LoggingLevels level)
		{
			return true;
		}

		public void Log(LoggingLevels level, string message)
		{
			lock (s_Lock)
				System.IO.File.AppendAllText(m_File, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
		}
	}
}

namespace Brimeto.SCS900.Testing.API
{
	public interface ITestLanguage
	{
		string CultureName { get; }
		System.Text.Encoding TextEncoding { get; }
	}
}

namespace Brimeto.SCS900.UI
{
	public interface IApplicationLanguage
	{
		string CultureName { get; }
		Encoding TextEncoding { get; }
	}

	public interface ILanguageController
	{
		IApplicationLanguage ActiveDisplayLanguage { get; }
		IEnumerable<IApplicationLanguage> DisplayLanguages { get; }
		void SwitchLanguage(IApplicationLanguage language, bool redraw);
	}
}

namespace Brimeto.SCS900.Framework.Application
{
	using Brimeto.SCS900.Framework.Events.EventArgs;

	/// <summary>The optional modules that extend the program, told of the measured positions.</summary>
	public interface IExtensionManager
	{
		bool HasExtensionModules { get; }
		bool SendOnMeasuredPositionPreEvent(OnMeasuredPositionPreEventInfo args);
	}
}

namespace Brimeto.SCS900.Framework.Events.EventArgs
{
	using Brimeto.Notelib;
	using Brimeto.SCS900.Framework.Data;

	/// <summary>A measured position before it is saved, which an extension module may change.</summary>
	public class OnMeasuredPositionPreEventInfo
	{
		public NLLocation Location { get; set; }
		public string PointName { get; set; }
		public NLGeodeticLocation GeoLocation { get; set; }
		public CustomFields CustomFields { get; set; }
		public uint TickCount { get; set; }
	}
}
