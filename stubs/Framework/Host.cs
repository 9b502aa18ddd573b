// Stand-ins for the host's instrument driver and its kept settings. No instrument is connected: a
// shot is typed at the console; the settings the host kept are plain "key=value" lines in a file in
// the data folder, a site's in its folder and a work order's in its folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Driver.Instrument
{
	public partial class InstrumentsInterface
	{
		public static readonly InstrumentsInterface TheInstruments = new InstrumentsInterface();

		public bool ConnectedToInstrument
		{
			get { return false; }
		}

		public bool IsBrimetoSSeriesInstrument()
		{
			return false;
		}

		public bool IsConnectionLost()
		{
			return false;
		}

		/// <summary>The height of the target above the measured point.</summary>
		public double HR { get; set; }

		/// <summary>The scale factor the instrument applies to its distances: none, with no instrument.</summary>
		public double GetScaleFactor()
		{
			return 1.0;
		}

		public NLSmartString GetPrismName(PrismTypes prismType)
		{
			return NLSmartString.FromFixedText(prismType.ToString());
		}

		/// <summary>No instrument is connected to tell about.</summary>
		public string GetSerialNumber()
		{
			return string.Empty;
		}

		public string GetInstrumentName()
		{
			return string.Empty;
		}

		public string GetFirmwareVersion()
		{
			return string.Empty;
		}

		/// <summary>No instrument: its accuracy is left unknown (not valid).</summary>
		public void GetAngleAccuracy(ref InstrumentAPIWrapper.ANGLEACCURACY accuracy)
		{
		}

		/// <summary>The offset of the direct-reflex target: missing, as no instrument measures direct reflex.</summary>
		public double TSDROFFSET
		{
			get { return NLConstants.MissingDoubleValue; }
		}

		public bool IsInDRMode
		{
			get { return false; }
		}

		/// <summary>Where the map was last tapped (or centred): what the instrument aims at without a shot.</summary>
		public NLLocation MouseClickedPosition { get; private set; }

		public void UpdateMouseClickedPosition(NLLocation location)
		{
			MouseClickedPosition = location;
		}

		/// <summary>The prism constant of a target type: the stand-in's target types carry none.</summary>
		public double GetPrismConstant(PrismTypes prismType)
		{
			return 0.0;
		}

		/// <summary>
		/// Takes a shot: the console asks for the measured point ("north east elevation") and the shot
		/// from the instrument (at the origin, as no station is set up) to the target, HR above the
		/// point, is worked out. Null when the input ends.
		/// </summary>
		public NLLocation MeasurePoint(out TSShotData shotData)
		{
			shotData = new TSShotData();
			double[] values;
			if (WorkflowManager.Instance.UIFactory.ReadValues("shot (north east elevation):", 0, 3, out values) == null)
				return null;
			double north = values[0], east = values[1], elevation = values[2];
			double horizontal = Math.Sqrt(north * north + east * east), rise = elevation + HR;
			shotData.m_dRawAngleRight = NLMath.Mod2PI(Math.Atan2(east, north));
			shotData.m_dRawZenithAngle = Math.Atan2(horizontal, rise);
			shotData.m_dRawSlopeDistance = Math.Sqrt(horizontal * horizontal + rise * rise);
			shotData.m_shotTimeInUTC = DateTime.UtcNow;
			return new NLLocation(east, north, elevation);
		}
	}

	public class InstrumentAPIWrapper
	{
		/// <summary>The instrument's angle accuracy (radians), when known.</summary>
		public struct ANGLEACCURACY
		{
			public bool bIsValid;
			public double dAngleAccuracyHA;
			public double dAngleAccuracyVA;
		}
	}
}

namespace Brimeto.SCS900.Framework.Settings
{
	/// <summary>The host's settings, kept in "host.settings" in the data folder.</summary>
	public static class HostSettings
	{
		private static string s_File;
		private static Dictionary<string, string> s_Values = new Dictionary<string, string>();

		public static string DataFolder { get; private set; }

		/// <summary>Reads back the settings kept in the data folder.</summary>
		public static void Open(string dataFolder)
		{
			DataFolder = dataFolder;
			s_File = Path.Combine(dataFolder, "host.settings");
			s_Values = File.Exists(s_File)
				? File.ReadAllLines(s_File).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
				: new Dictionary<string, string>();
		}

		public static string Get(string key, string defaultValue)
		{
			string value;
			return s_Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>Keeps the value; a null value drops the setting.</summary>
		public static void Set(string key, string value)
		{
			if (value == null)
				s_Values.Remove(key);
			else
				s_Values[key] = value;
			if (s_File != null)
				File.WriteAllLines(s_File, s_Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Names of the sections and keys of kept settings.</summary>
	public static class SettingKeys
	{
		public const string CURRENT_PROJECT_GUID = "CurrentProject";
		public const string GEOID_FILE_PATH = "GeoidFilePath";
	}

	/// <summary>
	/// A site's settings, kept in "Site.settings" in the site's folder; the instance is the open site's
	/// (its name kept in host.settings). A site named by a full path is the folder of the path.
	/// </summary>
	public class SiteSettings : NLSettings
	{
		public static readonly SiteSettings Instance = new SiteSettings(null);

		private string m_SiteName = string.Empty;

		public SiteSettings(object parent)
		{
		}

		public string SiteName
		{
			get { return ReferenceEquals(this, Instance) ? HostSettings.Get("SiteName", string.Empty) : m_SiteName; }
		}

		/// <summary>The site's folder in the project folder.</summary>
		public string FilePath
		{
			get { return Path.Combine(AllSiteSettings.ProjectPath, SiteName); }
		}

		public override string Filename
		{
			get { return Path.Combine(FilePath, "Site.settings"); }
		}

		protected override bool IsSet
		{
			get { return SiteName.Length > 0; }
		}

		/// <summary>True when a site is set and its settings are kept.</summary>
		public bool IsValid
		{
			get { return SiteName.Length > 0 && File.Exists(Filename); }
		}

		/// <summary>Sets the site; false when its folder does not exist.</summary>
		public bool SetSiteName(string name)
		{
			if (ReferenceEquals(this, Instance))
				HostSettings.Set("SiteName", name);
			else
				m_SiteName = name;
			return name.Length == 0 || Directory.Exists(FilePath);
		}

		/// <summary>Keeps the values of the params as the settings of the site.</summary>
		public static void SaveSiteSettings(string site, Brimeto.SCS900.Framework.Workflow.Param[] values)
		{
			SiteSettings settings = new SiteSettings(null);
			settings.SetSiteName(site);
			foreach (Brimeto.SCS900.Framework.Workflow.Param value in values)
				settings.KeepText(value.Name, value.StringValue);
		}

		/// <summary>The settings of the section, by key.</summary>
		public IEnumerable<KeyValuePair<string, object>> ReadSettingsBySection(string section)
		{
			return Read().Where(p => p.Key.StartsWith(section + ".")).Select(p => new KeyValuePair<string, object>(p.Key.Substring(section.Length + 1), p.Value)).ToList();
		}

		public void SaveSectionToCurrentSite(string section, IEnumerable<KeyValuePair<string, object>> settings)
		{
			foreach (KeyValuePair<string, object> setting in settings)
				WriteSetting(section, setting.Key, Convert.ToString(setting.Value, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>File extensions of the host's settings files.</summary>
	public static class SCS900Settings
	{
		public const string sCLExt2 = ".cl2";
	}

	/// <summary>Extensions of the control point files in a site folder: a text file, and its kept form.</summary>
	public static class InternalFilenames
	{
		public const string ControlFileXTS = ".txt";
	}

	public static class PathNames
	{
		public const string ControlContentExtension = ".control.txt";
	}

	/// <summary>The open work order's settings, kept in "WorkOrder.settings" in its folder (its name kept in host.settings).</summary>
	public class WOSettings : NLSettings
	{
		public static readonly WOSettings Instance = new WOSettings();

		public string WOName
		{
			get { return HostSettings.Get("WOName", string.Empty); }
		}

		/// <summary>The work order's folder in the open site's folder.</summary>
		public string FilePath
		{
			get { return Path.Combine(Path.Combine(SiteSettings.Instance.FilePath, Brimeto.SCS900.Data.VclData.DmStringUtils.WorkorderFolderName), WOName); }
		}

		public override string Filename
		{
			get { return Path.Combine(FilePath, "WorkOrder.settings"); }
		}

		protected override bool IsSet
		{
			get { return WOName.Length > 0 && SiteSettings.Instance.SiteName.Length > 0; }
		}

		/// <summary>Sets the work order of the open site; false when its folder does not exist.</summary>
		public bool SetWOName(string name)
		{
			HostSettings.Set("WOName", name);
			return Directory.Exists(FilePath);
		}

		/// <summary>Where the photos of the work order's check-report issues are kept: "Media" in the data folder.</summary>
		public string MediaPath
		{
			get { return Path.Combine(HostSettings.DataFolder, "Media"); }
		}

		/// <summary>The work order's output folder (its task log's): "Output" in its folder.</summary>
		public string OutputPath
		{
			get { return Path.Combine(FilePath, "Output"); }
		}
	}

	public class AllSiteSettings : ISettings
	{
		/// <summary>The settings of all sites, as settings that params are kept in.</summary>
		public static readonly AllSiteSettings Instance = new AllSiteSettings();

		/// <summary>The key of the site's localisation (snake) grid file in the data of the workflow that selects it.</summary>
		public const string LocalizationFilePath = "LocalizationFilePath";

		/// <summary>The root data (project) folder; the data folder until one is set.</summary>
		public static string ProjectPath
		{
			get { return HostSettings.Get("ProjectPath", HostSettings.DataFolder); }
			set { HostSettings.Set("ProjectPath", value); }
		}
	}
}

namespace Brimeto.Notelib
{
	using Brimeto.SCS900.Framework.Settings;

	/// <summary>
	/// Settings by section and key ("section.key=value" lines), and the values of the params that belong
	/// to them ("param=value"), kept in a file; nothing is kept while its folder does not exist.
	/// </summary>
	public abstract class NLSettings : Brimeto.SCS900.Framework.Workflow.ArgSettings
	{
		public abstract string Filename { get; }

		protected Dictionary<string, string> Read()
		{
			return File.Exists(Filename)
				? File.ReadAllLines(Filename).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
				: new Dictionary<string, string>();
		}

		/// <summary>False while no site (or work order) is set: nothing is kept.</summary>
		protected abstract bool IsSet { get; }

		protected internal override string KeptText(string name)
		{
			string value;
			return IsSet && Read().TryGetValue(name, out value) ? value : null;
		}

		protected internal override void KeepText(string name, string text)
		{
			if (!IsSet || !Directory.Exists(Path.GetDirectoryName(Filename)))
				return;
			Dictionary<string, string> values = Read();
			values[name] = text;
			File.WriteAllLines(Filename, values.Select(p => p.Key + "=" + p.Value));
		}

		/// <summary>False (and the value left) when nothing is kept under the key.</summary>
		public bool ReadSetting(string section, string key, ref string value)
		{
			string kept = KeptText(section + "." + key);
			if (kept == null)
				return false;
			value = kept;
			return true;
		}

		public void WriteSetting(string section, string key, string value)
		{
			KeepText(section + "." + key, value);
		}
	}
}

namespace Brimeto.SCS900.Resources.PreserviceContract
{
	public static class VCLocateEngineOption
	{
		public const string STR_DC_OPTION_NAME = "DC";
	}
}

namespace Brimeto.SCS900.BlueBerryTask
{
	/// <summary>Gives out the ids that resources are locked by.</summary>
	public class BlueBerryReourceManager
	{
		private static readonly BlueBerryReourceManager s_Instance = new BlueBerryReourceManager();
		private int m_LastId;

		public static BlueBerryReourceManager GetInstance()
		{
			return s_Instance;
		}

		public uint GetNewResourceID()
		{
			return (uint)System.Threading.Interlocked.Increment(ref m_LastId);
		}
	}

	/// <summary>The host's background tasks: held while a work order is opened.</summary>
	public class BlueBerryTaskManager
	{
		private static readonly BlueBerryTaskManager s_Instance = new BlueBerryTaskManager();

		public static BlueBerryTaskManager GetInstance()
		{
			return s_Instance;
		}

		public bool IsExecuting { get; private set; } = true;

		public void StopExecuting()
		{
			IsExecuting = false;
		}

		public void StartExecuting()
		{
			IsExecuting = true;
		}
	}

	/// <summary>The hints of the host's status bar, by number: the console shows none; each one's last text is kept.</summary>
	public class BlueBerryHintManager
	{
		private static readonly BlueBerryHintManager s_Instance = new BlueBerryHintManager();
		private readonly Dictionary<int, object> m_Hints = new Dictionary<int, object>();

		public static BlueBerryHintManager GetInstance()
		{
			return s_Instance;
		}

		public void SetHint(int id, object text, object image)
		{
			m_Hints[id] = text;
		}
	}
}
