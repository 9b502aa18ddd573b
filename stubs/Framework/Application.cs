// Stand-in for the host application (Brimeto.SCS900.Framework.Application): one display language,
// no optional modules installed, and no licence: VerifyLicensedForModule always answers unlicensed.
using System;
using System.Collections.Generic;
using System.Text;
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
	}

	/// <summary>Names of the optional installs of the program.</summary>
	public static class OptionalInstallItems
	{
		public const string BNA = "BNA";
		public const string VCL = "VCL";
	}

	public interface IApplicationLogger
	{
	}

	public interface IApplication
	{
		Version ProgramVersion { get; }
		ILanguageController LanguageController { get; }
		bool VerifyLicensedForModule(string module);
		bool IsOptionInstalled(string option);
		bool GetOptionFlag(string name, bool defaultValue);
		IApplicationLogger GetApplicationLogger(string name);
		ServiceContainer ServiceContainer { get; }
		string PlatformInternalName { get; }
		Brimeto.SCS900.UI.IGCUIFactory UIFactory { get; }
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

		public bool IsOptionInstalled(string option)
		{
			return false;
		}

		public bool GetOptionFlag(string name, bool defaultValue)
		{
			return defaultValue;
		}

		public IApplicationLogger GetApplicationLogger(string name)
		{
			return null;
		}
		public ServiceContainer ServiceContainer { get; } = new ServiceContainer();

		/// <summary>The platform the program runs on: the console.</summary>
		public string PlatformInternalName
		{
			get { return "Console"; }
		}
	}
}

namespace Brimeto.SCS900.Framework.Logger
{
	using Brimeto.SCS900.Framework.Application;

	/// <summary>A logger that keeps nothing.</summary>
	public class FakeLogger : IApplicationLogger
	{
	}
}

namespace Brimeto.SCS900.Testing.API
{
	public interface ITestLanguage
	{
		string CultureName { get; }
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

	/// <summary>The services that optional modules offer, by type: no optional module is installed, so none.</summary>
	public class ServiceContainer
	{
		public T Resolve<T>() where T : class
		{
			return null;
		}
	}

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
