// Stand-ins for the host's instrument driver and its kept settings. No instrument is connected: a
// shot is typed at the console; the settings the host kept are plain "key=value" lines in a file in
// the data folder.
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
			ConsoleUIFactory ui = WorkflowManager.Instance.UIFactory;
			while (true)
			{
				ui.WriteLine("shot (north east elevation):");
				string line = ui.ReadLine();
				if (line == null)
					return null;
				string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				double north, east, elevation;
				if (parts.Length == 3 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out north)
					&& double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out east)
					&& double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out elevation))
				{
					double horizontal = Math.Sqrt(north * north + east * east), rise = elevation + HR;
					shotData.m_dRawAngleRight = NLMath.Mod2PI(Math.Atan2(east, north));
					shotData.m_dRawZenithAngle = Math.Atan2(horizontal, rise);
					shotData.m_dRawSlopeDistance = Math.Sqrt(horizontal * horizontal + rise * rise);
					shotData.m_shotTimeInUTC = DateTime.UtcNow;
					return new NLLocation(east, north, elevation);
				}
				ui.WriteLine("?");
			}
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

		public static void Set(string key, string value)
		{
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

	/// <summary>The open site, as the host keeps it.</summary>
	public class SiteSettings : NLSettings
	{
		public static readonly SiteSettings Instance = new SiteSettings();

		public string SiteName
		{
			get { return HostSettings.Get("SiteName", string.Empty); }
		}

		/// <summary>The site's folder in the project folder.</summary>
		public string FilePath
		{
			get { return Path.Combine(AllSiteSettings.ProjectPath, SiteName); }
		}

		protected override string Scope
		{
			get { return "Site." + SiteName; }
		}

		public void SetSiteName(string name)
		{
			HostSettings.Set("SiteName", name);
		}

		/// <summary>Keeps the values of the params as the settings of the site, under its scope.</summary>
		public static void SaveSiteSettings(string site, Brimeto.SCS900.Framework.Workflow.Param[] values)
		{
			foreach (Brimeto.SCS900.Framework.Workflow.Param value in values)
				HostSettings.Set("Site." + site + "." + value.Name, value.StringValue);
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

	/// <summary>The open work order's settings, as the host keeps them.</summary>
	public class WOSettings
	{
		public static readonly WOSettings Instance = new WOSettings();

		/// <summary>Where the photos of the work order's check-report issues are kept: "Media" in the data folder.</summary>
		public string MediaPath
		{
			get { return Path.Combine(HostSettings.DataFolder, "Media"); }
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

	/// <summary>Settings by section and key, kept in host.settings under the settings' scope.</summary>
	public abstract class NLSettings
	{
		protected abstract string Scope { get; }

		/// <summary>False (and the value left) when nothing is kept under the key.</summary>
		public bool ReadSetting(string section, string key, ref string value)
		{
			string kept = HostSettings.Get(Scope + "." + section + "." + key, null);
			if (kept == null)
				return false;
			value = kept;
			return true;
		}

		public void WriteSetting(string section, string key, string value)
		{
			HostSettings.Set(Scope + "." + section + "." + key, value);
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
}
