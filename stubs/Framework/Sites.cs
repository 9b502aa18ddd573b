// Stand-ins for what the host gives the site, work-order and design workflows: keyed list entries (units
// and formats), the names of the site's INI file and its sections and keys, the keys of the data the
// host hands a workflow, and the numbers of its optional installs.
using System.Collections;
using System.Collections.Generic;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Framework.Utilities
{
	/// <summary>A choice with its key (such as a unit with its number).</summary>
	public class EntryItem<T> : INLFormattableSmartString
	{
		public EntryItem(T key, NLSmartString text)
		{
			Key = key;
			Text = text;
		}

		public T Key { get; private set; }
		public NLSmartString Text { get; private set; }

		public NLSmartString ToSmartString()
		{
			return Text;
		}

		public override string ToString()
		{
			return Text.ToString();
		}
	}

	/// <summary>Choices with their keys, in the order added.</summary>
	public class EntryItemList<T> : IEnumerable<EntryItem<T>>
	{
		private readonly List<EntryItem<T>> m_Items = new List<EntryItem<T>>();

		public void Add(T key, NLSmartString text)
		{
			m_Items.Add(new EntryItem<T>(key, text));
		}

		public IEnumerator<EntryItem<T>> GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace Brimeto.SCS900.Framework
{
	/// <summary>Keys of the data the host hands the workflows it starts.</summary>
	public static class GeneralArgs
	{
		/// <summary>True when the workflow was started from the host's site list (which offers a new site).</summary>
		public const string FromDropdown = "FromDropdown";
	}

	/// <summary>Names of the host's optional installs that the module asks about.</summary>
	public static class OptionNumbers
	{
		/// <summary>Sites downloaded from the document service.</summary>
		public const string EndToEnd = "EndToEnd";
	}
}

namespace Brimeto.SCS900.Framework.Settings
{
	/// <summary>Names of files the host keeps in a site's folder.</summary>
	public static class CommonFileNames
	{
		/// <summary>The site's INI file: its grid, units, display and corrections, for a site without settings.</summary>
		public const string CordinateSystemDefinitionFile = "Site.ini";
	}

	/// <summary>The sections and keys of the site's INI file.</summary>
	public static class CommonIni
	{
		public const string SECTION_TWO = "Units";
		public const string SECTION_THREE = "Display";
		public const string SECTION_SEVEN = "Corrections";
		public const string KEY_GRID_TYPE = "GridType";
		public const string KEY_PREFERRED_SURVEY_UNITS = "SurveyUnits";
		public const string KEY_PREFERRED_ANGLE_UNITS = "AngleUnits";
		public const string KEY_PREFERRED_AZIMUTH_TYPE = "AzimuthType";
		public const string KEY_STATIONING_FORMAT = "StationingFormat";
		public const string KEY_COORDGEOMDLG_ORDER = "NorthingFirst";
		public const string KEY_SITE_DESCRIPTION = "Description";
		public const string KEY_USE_CNR = "UseCnR";
		public const string KEY_USE_MSL = "UseMSL";
		public const string KEY_USE_SCALE_FACTOR = "UseScaleFactor";
		public const string KEY_SCALE_FACTOR = "ScaleFactor";
		public const string KEY_COR_LOCKED = "CorrectionsLocked";
	}
}
