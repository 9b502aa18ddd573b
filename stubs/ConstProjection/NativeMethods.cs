// Stand-in for the native projection library ConstProjectionLib that the SWIG wrappers in
// src/ConstProjectionNS call: the managed half of NativeMethods (only the exception-callback
// registration stays native, stubs/native/ConstProjectionLib.c).
// - Native objects are managed objects in a handle table. A record is one property bag keyed by the
//   wrappers' property names (an upcast is the same object); its string fields are CStringWrapper
//   texts that the record owns, handed out borrowed. NativeMethods.Records.cs holds the record
//   constructors, accessors, deletes and upcasts.
// - The coordinate-system database is the plain file ConstProjectionLib.csd beside the assemblies
//   (its format is at its top); geoids are the *.ggf files of the geodata folder, listed by name.
// - A DC file has one record a line: the record's name (tDC_<name>Record) and tab-separated
//   field=value pairs, values in the wrapper's units (lengths in metres, angles in radians). The
//   header alone is in columns: "HDR ", version (4-19), serial number (20-23), date and time
//   (24-39), then the units as digits from column 48 (angle, distance, pressure, temperature,
//   coordinate order, angle direction).
// - A CFG file has one "name=value" line for each field of the coordinate-system struct.
// - The DC constants (header version, empty-field text, derivation codes, backup extension) are
//   values of our own.
// - Projection maths hands on to ProjNET (WGS 1984 latitude, longitude and height to and from grid
//   north, east and height); geoid models and horizontal/vertical adjustments are not applied, and
//   localisation keeps its control points but solves nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace ConstProjectionNS
{
	internal partial class NativeMethods
	{
		private const double Missing = -9.99e+27;

		private class Rec
		{
			public string Type;
			public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
		}

		private class Str
		{
			public string Text = "";
			public IntPtr Handle, Buffer;
		}

		private class DcFile
		{
			public StreamWriter Writer;
		}

		private class Engine
		{
			public TDSPROJECTION_COORDSYSTEM_STRUCT Cs = Blank();
			public string GeoidFile = "";
			public NorlavexProjectionError Error;
			public IntPtr Buffer;
			public ICoordinateTransformation ToGrid, ToWgs84;
			public readonly List<KeyValuePair<string, double[]>> ControlPoints = new List<KeyValuePair<string, double[]>>();
		}

		private class Zone
		{
			public string Group, Name, Datum, Geoid;
			public ushort Type;
			public double[] P;
		}

		private class Datum
		{
			public string Name, Ellipsoid;
			public ushort Type;
			public double A, InvF;
			public double[] P;
		}

		#region Handle table, records and strings

		private static readonly Dictionary<IntPtr, object> s_Objects = new Dictionary<IntPtr, object>();
		private static long s_Next;

		private static IntPtr Keep(object o)
		{
			lock (s_Objects)
			{
				IntPtr p = new IntPtr(++s_Next * 16);
				s_Objects[p] = o;
				if (o is Str)
					((Str)o).Handle = p;
				return p;
			}
		}

		private static T Find<T>(IntPtr p) where T : class
		{
			lock (s_Objects)
			{
				object o;
				return s_Objects.TryGetValue(p, out o) ? o as T : null;
			}
		}

		private static void Free(IntPtr p)
		{
			object o;
			lock (s_Objects)
			{
				if (!s_Objects.TryGetValue(p, out o))
					return;
				s_Objects.Remove(p);
			}
			if (o is Rec)
				foreach (Str s in ((Rec)o).Fields.Values.OfType<Str>().ToList())
					Free(s.Handle);
			if (o is Str && ((Str)o).Buffer != IntPtr.Zero)
				Marshal.FreeHGlobal(((Str)o).Buffer);
			if (o is Engine && ((Engine)o).Buffer != IntPtr.Zero)
				Marshal.FreeHGlobal(((Engine)o).Buffer);
			if (o is DcFile && ((DcFile)o).Writer != null)
				((DcFile)o).Writer.Dispose();
		}

		private static IntPtr New(string type) => Keep(new Rec { Type = type });

		private static T Field<T>(Rec r, string key)
		{
			object v;
			if (r == null || !r.Fields.TryGetValue(key, out v))
				return default(T);
			return (T)Convert.ChangeType(v is Str ? ((Str)v).Text : v, typeof(T), CultureInfo.InvariantCulture);
		}

		private static T G<T>(IntPtr p, string key) => Field<T>(Find<Rec>(p), key);

		private static void Put(IntPtr p, string key, object value)
		{
			Rec r = Find<Rec>(p);
			if (r != null)
				r.Fields[key] = value;
		}

		/// <summary>The record's own string field, created empty on first use (a borrowed handle).</summary>
		private static IntPtr S(IntPtr p, string key)
		{
			Rec r = Find<Rec>(p);
			if (r == null)
				return IntPtr.Zero;
			object v;
			if (!r.Fields.TryGetValue(key, out v) || !(v is Str))
			{
				v = new Str();
				Keep(v);
				r.Fields[key] = v;
			}
			return ((Str)v).Handle;
		}

		/// <summary>Copies the text of the given string into the record's own string field.</summary>
		private static void PutS(IntPtr p, string key, IntPtr value)
		{
			Str s = Find<Str>(S(p, key));
			if (s != null)
				s.Text = Text(value);
		}

		private static string Text(IntPtr p)
		{
			Str s = Find<Str>(p);
			return s == null ? "" : s.Text;
		}

		private static IntPtr Unicode(ref IntPtr buffer, string text)
		{
			if (buffer != IntPtr.Zero)
				Marshal.FreeHGlobal(buffer);
			return buffer = Marshal.StringToHGlobalUni(text);
		}

		private static uint Out(StringBuilder buffer, string text, uint size)
		{
			buffer.Clear();
			if (size > 0)
				buffer.Append(text.Length < size ? text : text.Substring(0, (int)size - 1));
			return (uint)text.Length + 1;
		}

		public static IntPtr new_CStringWrapper() => Keep(new Str());

		public static IntPtr new_CStringWrapper__SWIG_1(string text) => Keep(new Str { Text = text ?? "" });

		public static void delete_CStringWrapper(IntPtr p) => Free(p);

		public static IntPtr CStringWrapper_GetText(IntPtr p)
		{
			Str s = Find<Str>(p);
			if (s == null)
				return IntPtr.Zero;
			lock (s)
				return Unicode(ref s.Buffer, s.Text);
		}

		public static void CStringWrapper_SetText(IntPtr p, string text)
		{
			Str s = Find<Str>(p);
			if (s != null)
				s.Text = text ?? "";
		}

		public static IntPtr new_CStringArrayWrapper() => Keep(new List<string>());

		public static void delete_CStringArrayWrapper(IntPtr p) => Free(p);

		public static void CStringArrayWrapper_FreeExtra(IntPtr p)
		{
		}

		public static void CStringArrayWrapper_RemoveAll(IntPtr p) => Find<List<string>>(p).Clear();

		public static void CStringArrayWrapper_SetSize(IntPtr p, int nNewSize, int nGrowBy)
		{
			List<string> a = Find<List<string>>(p);
			if (a.Count > nNewSize)
				a.RemoveRange(nNewSize, a.Count - nNewSize);
			while (a.Count < nNewSize)
				a.Add("");
		}

		public static int CStringArrayWrapper_GetCount(IntPtr p) => Find<List<string>>(p).Count;

		public static int CStringArrayWrapper_GetSize(IntPtr p) => Find<List<string>>(p).Count;

		public static void CStringArrayWrapper_SetAtGrow(IntPtr p, int nIndex, IntPtr newElement)
		{
			List<string> a = Find<List<string>>(p);
			while (a.Count <= nIndex)
				a.Add("");
			a[nIndex] = Text(newElement);
		}

		public static void CStringArrayWrapper_SetAt(IntPtr p, int nIndex, IntPtr newElement)
			=> Find<List<string>>(p)[nIndex] = Text(newElement);

		/// <summary>A new string that the caller owns.</summary>
		public static IntPtr CStringArrayWrapper_GetAt(IntPtr p, int nIndex)
			=> Keep(new Str { Text = Find<List<string>>(p)[nIndex] });

		public static bool CStringArrayWrapper_IsEmpty(IntPtr p) => Find<List<string>>(p).Count == 0;

		#endregion

		#region ConstDataManagementLib and ConstSCS900DataManagementLib

		public static string DC_HEADER_VERSION_get() => "10.00";
		public static string INV_FIELD_VALUE_STRING_get() => "?";
		public static string CONTROL_POINT_DERIVATION_CODE_get() => "CP";
		public static string TERMINAL_POINT_DERIVATION_CODE_get() => "TP";
		public static string BACKSIGHT_MEASUREMENT_DERIVATION_CODE_get() => "BS";
		public static string MEAN_FACE_2_DERIVATION_CODE_get() => "F2";
		public static string DC_FILE_EXTENTION_get() => ".bak";
		public static string STATION_POINT_NAME_INVISIBLE_get() => new string(' ', 16);

		#endregion

		#region ConstProjectionLib

		/// <summary>CSD zone types and the DC projection types they are written as.</summary>
		private static readonly Dictionary<csdRecordTypes, eDcProjectionType> s_ZoneTypes = new Dictionary<csdRecordTypes, eDcProjectionType>
		{
			{ csdRecordTypes.csdAlbersEqualAreaConicZone, eDcProjectionType.pjAlbersEqualAreaConic },
			{ csdRecordTypes.csdCassiniZone, eDcProjectionType.pjCassiniSoldner },
			{ csdRecordTypes.csdKrovakZone, eDcProjectionType.pjKrovak },
			{ csdRecordTypes.csdLambertConformalConicOneParallelZone, eDcProjectionType.pjLambertConic1 },
			{ csdRecordTypes.csdMercatorZone, eDcProjectionType.pjMercator },
			{ csdRecordTypes.csdNewZealandMapGridZone, eDcProjectionType.pjNewZealandMapGrid },
			{ csdRecordTypes.csdObliqueConformalCylindricalZone, eDcProjectionType.pjObliqueConformalCylindrical },
			{ csdRecordTypes.csdObliqueMercatorAzimuthZone, eDcProjectionType.pjObliqueMercatorAngle },
			{ csdRecordTypes.csdObliqueStereographicZone, eDcProjectionType.pjObliqueStereographic },
			{ csdRecordTypes.csdPlaneZone, eDcProjectionType.pjPlane },
			{ csdRecordTypes.csdStereographicZone, eDcProjectionType.pjPolarStereographic },
			{ csdRecordTypes.csdRDStereographicZone, eDcProjectionType.pjRDStereographic },
			{ csdRecordTypes.csdTransverseMercatorZone, eDcProjectionType.pjTransverseMercator },
			{ csdRecordTypes.csdUnitedKingdomNationalGridZone, eDcProjectionType.pjUKNationalGrid },
			{ csdRecordTypes.csdDenmarkZone, eDcProjectionType.pjDenmark },
			{ csdRecordTypes.csdHungarianEOVZone, eDcProjectionType.pjHungarianEOV },
			{ csdRecordTypes.csdLambertConformalConicTwoParallelZone, eDcProjectionType.pjLambertConic2 },
			{ csdRecordTypes.csdObliqueMercatorTwoPointsZone, eDcProjectionType.pjRSO },
			{ csdRecordTypes.csdDoubleStereographicZone, eDcProjectionType.pjStereographicDouble },
		};

		/// <summary>The DC projection types that ProjNET projects, by its projection names.</summary>
		private static readonly Dictionary<eDcProjectionType, string> s_Projections = new Dictionary<eDcProjectionType, string>
		{
			{ eDcProjectionType.pjTransverseMercator, "Transverse_Mercator" },
			{ eDcProjectionType.pjMercator, "Mercator_1SP" },
			{ eDcProjectionType.pjLambertConic2, "Lambert_Conformal_Conic_2SP" },
		};

		public static void RegisterCoreDlls()
		{
			// The managed stand-in has no further libraries to register.
		}

		public static IntPtr DcProjectionTypeToString(int eType)
			=> Keep(new Str { Text = Enum.GetName(typeof(eDcProjectionType), eType) ?? "" });

		public static IntPtr DcDatumTypeToString(int eType)
			=> Keep(new Str { Text = Enum.GetName(typeof(eDatumType), eType) ?? "" });

		public static IntPtr DcVerticalAdjustmentToString(int eType)
			=> Keep(new Str { Text = Enum.GetName(typeof(eVerticalAdjustment), eType) ?? "" });

		public static int SurveyProProjectionTypesToDc(int csdType)
		{
			eDcProjectionType type;
			return (int)(s_ZoneTypes.TryGetValue((csdRecordTypes)csdType, out type) ? type : eDcProjectionType.pjNoProjection);
		}

		#endregion

		#region The application: database, geoids, errors, DC to CFG

		private static IntPtr s_App;
		private static List<Zone> s_Zones = new List<Zone>();
		private static List<Datum> s_Datums = new List<Datum>();
		private static string s_DatabaseFile, s_GeodataDirectory, s_MissingFiles = "";
		private static bool s_UseCsdFile;
		private static NorlavexProjectionError s_LastDllError;

		private static bool LoadDatabase(string path)
		{
			Dictionary<string, double[]> ellipsoids = new Dictionary<string, double[]>();
			List<Zone> zones = new List<Zone>();
			List<Datum> datums = new List<Datum>();
			try
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] f = line.Split(';');
					double[] d = f.Select(x => { double v; return double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }).Concat(new double[13]).ToArray();
					if (f[0] == "ellipsoid")
						ellipsoids[f[1]] = d;
					else if (f[0] == "datum")
						datums.Add(new Datum { Name = f[1], Ellipsoid = f[2], Type = (ushort)d[3], A = ellipsoids[f[2]][2], InvF = ellipsoids[f[2]][3], P = d.Skip(4).Take(7).ToArray() });
					else if (f[0] == "zone")
						zones.Add(new Zone { Group = f[1], Name = f[2], Type = (ushort)d[3], Datum = f[4], Geoid = f[5], P = d.Skip(6).Take(7).ToArray() });
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is IndexOutOfRangeException || e is KeyNotFoundException)
			{
				s_LastDllError = NorlavexProjectionError.tpdError_CsdDatabaseRead;
				return false;
			}
			s_Zones = zones;
			s_Datums = datums;
			s_DatabaseFile = path;
			return true;
		}

		private static Zone FindZone(string group, string zone)
			=> s_Zones.FirstOrDefault(z => z.Group == group && z.Name == zone);

		/// <summary>The geoid files (*.ggf) of a folder: each geoid's name is its file's name.</summary>
		private static List<KeyValuePair<string, string>> GgfFiles(string folder)
		{
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
				return new List<KeyValuePair<string, string>>();
			return Directory.GetFiles(folder).Where(f => f.EndsWith(".ggf", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f)
				.Select(f => new KeyValuePair<string, string>(Path.GetFileNameWithoutExtension(f), f)).ToList();
		}

		/// <summary>The file of a geoid: the engine's own geoid file when it holds that geoid, else one in the geodata folder.</summary>
		private static string GeoidFile(Engine e, string geoidName)
		{
			if (e != null && File.Exists(e.GeoidFile) && string.Equals(Path.GetFileNameWithoutExtension(e.GeoidFile), geoidName, StringComparison.OrdinalIgnoreCase))
				return e.GeoidFile;
			return GgfFiles(s_GeodataDirectory).Where(g => string.Equals(g.Key, geoidName, StringComparison.OrdinalIgnoreCase)).Select(g => g.Value).FirstOrDefault() ?? "";
		}

		private static void Add(IntPtr array, IEnumerable<string> texts) => Find<List<string>>(array).AddRange(texts);

		public static void __Delete_NorlavexProjectionDllApp(IntPtr p)
		{
			// The application object lives as long as the process.
		}

		public static IntPtr __Get_theApp()
		{
			lock (s_Objects)
				return s_App != IntPtr.Zero ? s_App : (s_App = Keep(new object()));
		}

		/// <summary>Opens the stand-in's own database, or with bUseCsdFile the given CSD file.</summary>
		public static bool __InitializeNorlavexProjectionDll(IntPtr p, bool bUseCsdFile, string pCsdFileName)
		{
			string path = bUseCsdFile ? pCsdFileName : Path.Combine(Path.GetDirectoryName(typeof(NativeMethods).Assembly.Location), "ConstProjectionLib.csd");
			s_LastDllError = NorlavexProjectionError.tpdError_NoError;
			if (!File.Exists(path))
			{
				s_LastDllError = NorlavexProjectionError.tpdError_CsdDatabaseFileDoesNotExist;
				return false;
			}
			s_UseCsdFile = bUseCsdFile;
			return LoadDatabase(path);
		}

		public static bool __GetUsingGeodataDirectoryOverride(IntPtr p) => s_GeodataDirectory != null;

		public static bool __InitInstance(IntPtr p) => true;

		public static int __ExitInstance(IntPtr p) => 0;

		public static void __SetGeodataDirectoryOverride(IntPtr p, string pGeodataPath) => s_GeodataDirectory = pGeodataPath;

		public static uint __GetDatabaseFileName(IntPtr p, StringBuilder pCsdFileName, uint dwSize)
			=> Out(pCsdFileName, s_DatabaseFile ?? "", dwSize);

		public static void __UnInitializeNorlavexProjectionDll(IntPtr p)
		{
			s_Zones = new List<Zone>();
			s_Datums = new List<Datum>();
			s_DatabaseFile = null;
		}

		public static bool __GetUseCsdFile(IntPtr p) => s_UseCsdFile;

		public static int __GetLastDllError(IntPtr p, out int HR)
		{
			HR = s_LastDllError == NorlavexProjectionError.tpdError_NoError ? 0 : unchecked((int)0x80004005);
			return (int)s_LastDllError;
		}

		public static void __FindGeoidInGgfFiles(IntPtr p, string strGeoidName, IntPtr ptrDataGridNames, IntPtr ptrDataGridFiles)
		{
			List<KeyValuePair<string, string>> found = GgfFiles(s_GeodataDirectory).Where(g => string.Equals(g.Key, strGeoidName, StringComparison.OrdinalIgnoreCase)).ToList();
			Add(ptrDataGridNames, found.Select(g => g.Key));
			Add(ptrDataGridFiles, found.Select(g => g.Value));
		}

		public static void __GetAllGgfFiles(IntPtr p, IntPtr ptrDataGridNames, IntPtr ptrDataGridFiles)
			=> __GetGgfFiles(p, s_GeodataDirectory, ptrDataGridNames, ptrDataGridFiles);

		public static void __GetGgfFiles(IntPtr p, string strPathName, IntPtr ptrDataGridNames, IntPtr ptrDataGridFiles)
		{
			List<KeyValuePair<string, string>> files = GgfFiles(strPathName);
			Add(ptrDataGridNames, files.Select(g => g.Key));
			Add(ptrDataGridFiles, files.Select(g => g.Value));
		}

		public static void __GetZoneGroupNames(IntPtr p, IntPtr ptrZoneGroups)
			=> Add(ptrZoneGroups, s_Zones.Select(z => z.Group).Distinct());

		public static void __GetZoneNames(IntPtr p, string pZoneGroupName, IntPtr ptrZones)
			=> Add(ptrZones, s_Zones.Where(z => z.Group == pZoneGroupName).Select(z => z.Name));

		public static void __GetSiteNames(IntPtr p, IntPtr ptrSites)
		{
			// The database holds no sites.
		}

		public static void __GetGeoidNames(IntPtr p, IntPtr ptrGeoid)
			=> Add(ptrGeoid, GgfFiles(s_GeodataDirectory).Select(g => g.Key));

		public static void __GetDatumNames(IntPtr p, IntPtr ptrDatums) => Add(ptrDatums, s_Datums.Select(d => d.Name));

		public static uint __GetSelectedZoneDatumName(IntPtr p, string pZoneGroupName, string pZoneName, StringBuilder pDatumName, uint dwSize)
		{
			Zone z = FindZone(pZoneGroupName, pZoneName);
			return Out(pDatumName, z == null ? "" : z.Datum, dwSize);
		}

		public static uint __GetSelectedZoneGeoidName(IntPtr p, string pZoneGroupName, string pZoneName, StringBuilder pGeoidName, uint dwSize)
		{
			Zone z = FindZone(pZoneGroupName, pZoneName);
			return Out(pGeoidName, z == null ? "" : z.Geoid, dwSize);
		}

		public static uint __GetSelectedSiteGeoidName(IntPtr p, string pSiteName, StringBuilder pGeoidName, uint dwSize)
			=> Out(pGeoidName, "", dwSize);

		public static int __GetLastProjectionError(IntPtr p, IntPtr ptEngine, out int HR)
			=> NorlavexProjectionDllEngine_GetLastProjectionError(ptEngine, out HR);

		public static uint __GetErrorString(IntPtr p, int eProjectionError, int HR, StringBuilder pErrorString, uint dwSize)
			=> Out(pErrorString, Enum.GetName(typeof(NorlavexProjectionError), eProjectionError) ?? "", dwSize);

		/// <summary>The files that the last failing selection or load missed.</summary>
		public static uint __GetMissingFilesString(IntPtr p, int eErrorCode, int HR, StringBuilder pErrorString, uint dwSize)
			=> Out(pErrorString, s_MissingFiles, dwSize);

		public static IntPtr __CreateProjectionEngine(IntPtr p, TDSPROJECTION_COORDSYSTEM_STRUCT coordSysStruct)
			=> Keep(new Engine { Cs = Marshalled(coordSysStruct) });

		/// <summary>Writes the coordinate system of a DC file as a CFG file.</summary>
		public static int __ConvertDCToCFG(IntPtr p, string strDCFilename, string strCFGFilename)
		{
			TDSPROJECTION_COORDSYSTEM_STRUCT cs;
			if (!File.Exists(strDCFilename))
				return (int)NorlavexDCToCFGResult.tpdCfgFILE_IO_ERROR;
			if (!ReadCoordinateSystem(strDCFilename, out cs))
				return (int)NorlavexDCToCFGResult.tpdCfgCALIBRATION_NOT_BY_SCS900;
			if (!s_Projections.ContainsKey((eDcProjectionType)SurveyProProjectionTypesToDc(cs.wZoneType)))
				return (int)NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_PROJECTION_TYPE;
			if (cs.wDatumType != (ushort)csdRecordTypes.csdMolodenskyDatum && cs.wDatumType != (ushort)csdRecordTypes.csdSevenParameterDatum && cs.wDatumType != (ushort)csdRecordTypes.csdWGS84Datum)
				return (int)NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_DATUM_TYPE;
			if (cs.wzShiftGridFileName != "")
				return (int)NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_SHIFTGRID;
			if (cs.wzGeoidName != "" && GeoidFile(null, cs.wzGeoidName) == "")
				return (int)NorlavexDCToCFGResult.tpdCfgUNSUPPORTED_GEOID;
			try
			{
				File.WriteAllLines(strCFGFilename, typeof(TDSPROJECTION_COORDSYSTEM_STRUCT).GetFields().Select(f => f.Name + "=" + Value(f.GetValue(cs))));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
			{
				return (int)NorlavexDCToCFGResult.tpdCfgFILE_IO_ERROR;
			}
			return (int)NorlavexDCToCFGResult.tpdCfgSUCCESS;
		}

		#endregion

		#region The coordinate-system struct and its DC records

		/// <summary>For each DC record of the coordinate system: its fields and the struct's fields they hold.</summary>
		private static readonly string[] s_DcFields =
		{
			"COORDINATE_SYSTEM:sSystemName=wzZoneGroupName,sZoneName=wzZoneName,sDatumName=wzDatumName",
			"LOCAL_ELLIPSOID:dEarthRadius=dEllipseA,dFlattening=dEllipse1F",
			"PROJECTION:dLat=dOriginLat,dLong=dOriginLng,dOriginHeight=dOriginHeight,dOriginNorth=dOriginNorth,dOriginEast=dOriginEast,dOriginElevation=dOriginElevation,dScaleFactor=dScaleFactor,dOrientation1=dOrientationOne,dOrientation2=dOrientationTwo",
			"EXTENDED_PROJECTION:eCenter=wOriginCentre,eFormat=wAzimuthFormat,Rectify=wRectify,eProjArea=wProjectionArea,sFile1=wzUkFileOne,sFile2=wzUkFileTwo",
			"DATUM:dRadius=dEllipseA,dFlattening=dEllipse1F,dRotationX=dRotateX,dRotationY=dRotateY,dRotationZ=dRotateZ,dTranslationX=dTranslateX,dTranslationY=dTranslateY,dTranslationZ=dTranslateZ",
			"HORIZONTAL_ADJUST:dOriginNorth=dHorizOriginNorth,dOriginEast=dHorizOriginEast,dTranslationNorth=dHorizTranslationNorth,dTranslationEast=dHorizTranslationEast,dRotation=dHorizRotation,dScaleFactor=dHorizScale",
			"VERTICAL_ADJUST:dOriginNorth=dVertOriginNorth,dOriginEast=dVertOriginEast,dConstantAdj=dVertConstant,dSlopeNorth=dVertSlopeNorth,dSlopeEast=dVertSlopeEast,sGeoidName=wzGeoidName",
			"LOCAL_SITE:dProjLatitude=dGroundProjectLat,dProjLongitude=dGroundProjectLng,dProjHeight=dGroundProjectHeight,dScaleFactor=dGroundScale,dFalseNorthingOffset=dGroundFalseNorthOffset,dFalseEastingOffset=dGroundFalseEastOffset",
			"DATUM_GRID_FILE:sDatumGridFile=wzLatFile",
			"PROJECTION_SHIFT_GRID_FILE:sProjectionShiftGridFile=wzShiftGridFileName",
		};

		private static IEnumerable<string[]> Pairs(string spec)
			=> spec.Substring(spec.IndexOf(':') + 1).Split(',').Select(pair => pair.Split('='));

		/// <summary>The struct as it comes back from native code: strings never null, cut to their buffers.</summary>
		private static TDSPROJECTION_COORDSYSTEM_STRUCT Marshalled(TDSPROJECTION_COORDSYSTEM_STRUCT cs)
		{
			IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(cs));
			try
			{
				Marshal.StructureToPtr(cs, buffer, false);
				return (TDSPROJECTION_COORDSYSTEM_STRUCT)Marshal.PtrToStructure(buffer, typeof(TDSPROJECTION_COORDSYSTEM_STRUCT));
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>No coordinate system: empty names, no adjustments and no datum shift.</summary>
		private static TDSPROJECTION_COORDSYSTEM_STRUCT Blank()
		{
			object cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
			foreach (FieldInfo f in typeof(TDSPROJECTION_COORDSYSTEM_STRUCT).GetFields())
				if (f.FieldType == typeof(string))
					f.SetValue(cs, "");
				else if (Regex.IsMatch(f.Name, "^d(Horiz|Vert|Datum)"))
					f.SetValue(cs, Missing);
			return (TDSPROJECTION_COORDSYSTEM_STRUCT)cs;
		}

		private static void SetField(ref TDSPROJECTION_COORDSYSTEM_STRUCT cs, string name, object value)
		{
			FieldInfo f = typeof(TDSPROJECTION_COORDSYSTEM_STRUCT).GetField(name);
			object boxed = cs;
			f.SetValue(boxed, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
			cs = (TDSPROJECTION_COORDSYSTEM_STRUCT)boxed;
		}

		private static string Value(object v)
		{
			if (v is double)
				return ((double)v).ToString("R", CultureInfo.InvariantCulture);
			return Regex.Replace(Convert.ToString(v is Str ? ((Str)v).Text : v, CultureInfo.InvariantCulture), "[\t\r\n]", " ");
		}

		/// <summary>The records of a DC file: each record's name and its fields.</summary>
		private static List<KeyValuePair<string, Dictionary<string, string>>> ReadDc(string path)
		{
			return File.ReadAllLines(path).Select(line => line.Split('\t')).Select(parts => new KeyValuePair<string, Dictionary<string, string>>(parts[0],
				parts.Skip(1).Where(part => part.IndexOf('=') > 0).ToDictionary(part => part.Substring(0, part.IndexOf('=')), part => part.Substring(part.IndexOf('=') + 1)))).ToList();
		}

		/// <summary>Reads the coordinate system of a DC file; false when the file holds none.</summary>
		private static bool ReadCoordinateSystem(string path, out TDSPROJECTION_COORDSYSTEM_STRUCT cs)
		{
			cs = Blank();
			bool found = false;
			foreach (KeyValuePair<string, Dictionary<string, string>> record in ReadDc(path))
			{
				Dictionary<string, string> f = record.Value;
				string v;
				foreach (string spec in s_DcFields.Where(spec => spec.StartsWith(record.Key + ":")))
					foreach (string[] pair in Pairs(spec))
						if (f.TryGetValue(pair[0], out v))
							SetField(ref cs, pair[1], v);
				if (record.Key == "COORDINATE_SYSTEM")
					found = true;
				else if (record.Key == "PROJECTION" && f.TryGetValue("eProjType", out v))
					cs.wZoneType = (ushort)s_ZoneTypes.FirstOrDefault(t => (int)t.Value == int.Parse(v)).Key;
				else if (record.Key == "DATUM")
				{
					if (f.TryGetValue("eType", out v))
						cs.wDatumType = (ushort)(v == ((int)eDatumType.dtSevenParameter).ToString() ? csdRecordTypes.csdSevenParameterDatum
							: v == ((int)eDatumType.dtThreeParameter).ToString() ? csdRecordTypes.csdMolodenskyDatum : csdRecordTypes.csdWGS84Datum);
					if (f.TryGetValue("dScaleFactorPPM", out v))
						cs.dScalePpm = 1 + double.Parse(v, CultureInfo.InvariantCulture) / 1e6;
				}
				else if (record.Key == "COGOSETTINGS")
				{
					int grid = Convert.ToInt32(f.TryGetValue("iGridOrientation", out v) ? v : "1");
					cs.bSouthAzimuth = (byte)(f.TryGetValue("iAzimuthDirection", out v) && v == "2" ? 1 : 0);
					cs.bSouthGrid = (byte)(grid == 2 || grid == 4 ? 1 : 0);
					cs.bWestGrid = (byte)(grid == 2 || grid == 3 ? 1 : 0);
				}
			}
			cs.wzRecordName = cs.wzZoneName;
			cs.wNorlavexProjectionH = (ushort)(cs.wZoneType != 0 ? 1 : 0);
			cs.wNorlavexProjectionV = (ushort)(cs.wzGeoidName != "" ? 1 : 0);
			return found;
		}

		/// <summary>The coordinate system's DC records, each a line.</summary>
		private static IEnumerable<string> CoordinateSystemRecords(TDSPROJECTION_COORDSYSTEM_STRUCT cs)
		{
			foreach (string spec in s_DcFields)
			{
				string type = spec.Substring(0, spec.IndexOf(':'));
				List<string> fields = Pairs(spec).Select(pair => pair[0] + "=" + Value(typeof(TDSPROJECTION_COORDSYSTEM_STRUCT).GetField(pair[1]).GetValue(cs))).ToList();
				if (type == "COORDINATE_SYSTEM")
					fields.Add("eCoordOption=" + (int)(cs.wZoneType != 0 ? eDcCoordSystemOption.csChosenFromLibrary : eDcCoordSystemOption.csScaleOnly));
				else if (type == "PROJECTION")
					fields.Add("eProjType=" + SurveyProProjectionTypesToDc(cs.wZoneType));
				else if (type == "DATUM")
				{
					fields.Add("eType=" + (int)(cs.wDatumType == (ushort)csdRecordTypes.csdSevenParameterDatum ? eDatumType.dtSevenParameter
						: cs.wDatumType == (ushort)csdRecordTypes.csdWGS84Datum ? eDatumType.dtNone : eDatumType.dtThreeParameter));
					fields.Add("dScaleFactorPPM=" + Value(cs.dScalePpm > 0 ? (cs.dScalePpm - 1) * 1e6 : 0));
				}
				else if (type == "VERTICAL_ADJUST")
					fields.Add("eType=" + (int)(cs.wzGeoidName == "" ? eVerticalAdjustment.vaInclinedPlane : cs.dVertOriginNorth == Missing ? eVerticalAdjustment.vaGeoidModel : eVerticalAdjustment.vaBoth));
				yield return type + "\t" + string.Join("\t", fields);
			}
		}

		#endregion

		#region The projection engine

		private static bool Succeed(Engine e)
		{
			e.Error = NorlavexProjectionError.tpdError_NoError;
			return true;
		}

		private static bool Fail(Engine e, NorlavexProjectionError error, string missingFiles)
		{
			if (e != null)
				e.Error = error;
			s_MissingFiles = missingFiles;
			return false;
		}

		private static void Load(Engine e, TDSPROJECTION_COORDSYSTEM_STRUCT cs)
		{
			e.Cs = Marshalled(cs);
			e.ToGrid = e.ToWgs84 = null;
		}

		private static double Deg(double radians) => radians * 180 / Math.PI;

		private static double Rad(double degrees) => degrees * Math.PI / 180;

		/// <summary>ProjNET's transformations between WGS 1984 and the engine's grid; false when it does not project this type.</summary>
		private static bool Projected(Engine e)
		{
			TDSPROJECTION_COORDSYSTEM_STRUCT cs = e.Cs;
			string projection;
			if (e.ToGrid != null)
				return true;
			if (cs.dEllipseA <= 0 || !s_Projections.TryGetValue((eDcProjectionType)SurveyProProjectionTypesToDc(cs.wZoneType), out projection))
				return false;
			double seconds = 180 / Math.PI * 3600;
			double[] shift = { cs.dTranslateX, cs.dTranslateY, cs.dTranslateZ, cs.dRotateX * seconds, cs.dRotateY * seconds, cs.dRotateZ * seconds, cs.dScalePpm > 0 ? (cs.dScalePpm - 1) * 1e6 : 0 };
			// With no shift to WGS 1984 the datum is left without one, so that ProjNET keeps the
			// coordinates on it rather than round-tripping them through geocentric ones.
			string toWgs84 = shift.All(v => v == 0) ? "" : ",TOWGS84[" + string.Join(",", shift.Select(v => v.ToString("R", CultureInfo.InvariantCulture))) + "]";
			string wkt = string.Format(CultureInfo.InvariantCulture,
				"PROJCS[\"{0}\",GEOGCS[\"{1}\",DATUM[\"{1}\",SPHEROID[\"{2}\",{3:R},{4:R}]{5}],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]," +
				"PROJECTION[\"{6}\"],PARAMETER[\"latitude_of_origin\",{7:R}],PARAMETER[\"central_meridian\",{8:R}],PARAMETER[\"scale_factor\",{9:R}]," +
				"PARAMETER[\"false_easting\",{10:R}],PARAMETER[\"false_northing\",{11:R}],PARAMETER[\"standard_parallel_1\",{12:R}],PARAMETER[\"standard_parallel_2\",{13:R}],UNIT[\"metre\",1]]",
				cs.wzZoneName, cs.wzDatumName, cs.wzEllipseName, cs.dEllipseA, cs.dEllipse1F, toWgs84, projection,
				Deg(cs.dOriginLat), Deg(cs.dOriginLng), cs.dScaleFactor, cs.dOriginEast, cs.dOriginNorth, Deg(cs.dOrientationOne), Deg(cs.dOrientationTwo));
			CoordinateSystem grid = new CoordinateSystemFactory().CreateFromWkt(wkt);
			e.ToGrid = new CoordinateTransformationFactory().CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, grid);
			e.ToWgs84 = new CoordinateTransformationFactory().CreateFromCoordinateSystems(grid, GeographicCoordinateSystem.WGS84);
			return true;
		}

		public static void delete_NorlavexProjectionDllEngine(IntPtr p) => Free(p);

		public static int NorlavexProjectionDllEngine_GetLastProjectionError(IntPtr p, out int HR)
		{
			Engine e = Find<Engine>(p);
			NorlavexProjectionError error = e == null ? NorlavexProjectionError.tpdError_InvalidEngineHandle : e.Error;
			HR = error == NorlavexProjectionError.tpdError_NoError ? 0 : unchecked((int)0x80004005);
			return (int)error;
		}

		/// <summary>Checks that the files a coordinate system needs are there, and fills in its geoid file.</summary>
		public static bool NorlavexProjectionDllEngine_PreLoadCoordinateSystem(IntPtr p, ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
		{
			Engine e = Find<Engine>(p);
			if (e == null)
				return false;
			INOUT = Marshalled(INOUT);
			if (INOUT.wzGeoidName != "" && !File.Exists(INOUT.wzGeoidFileName))
				INOUT.wzGeoidFileName = GeoidFile(e, INOUT.wzGeoidName);
			if (INOUT.wzGeoidName != "" && INOUT.wzGeoidFileName == "")
				return Fail(e, NorlavexProjectionError.tpdError_TformGeoidFilesNotExist, INOUT.wzGeoidName + ".ggf");
			if (INOUT.wzShiftGridFileName != "" && !File.Exists(INOUT.wzShiftGridFileName))
				return Fail(e, NorlavexProjectionError.tpdError_TformShiftGridFileNotExist, INOUT.wzShiftGridFileName);
			if (INOUT.bSnakeGrid != 0 && !File.Exists(INOUT.wzUkFileOne))
				return Fail(e, NorlavexProjectionError.tpdError_TformProjectionFilesNotExist, INOUT.wzUkFileOne);
			return Succeed(e);
		}

		public static bool NorlavexProjectionDllEngine_LoadCoordinateSystem(IntPtr p, TDSPROJECTION_COORDSYSTEM_STRUCT CoordSysRecordStruct)
		{
			Engine e = Find<Engine>(p);
			if (e == null)
				return false;
			Load(e, CoordSysRecordStruct);
			return Succeed(e);
		}

		public static bool NorlavexProjectionDllEngine_GetCoordinateSystemFromDC(IntPtr p, string fileName, ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
		{
			Engine e = Find<Engine>(p);
			TDSPROJECTION_COORDSYSTEM_STRUCT cs;
			if (e == null || !File.Exists(fileName) || !ReadCoordinateSystem(fileName, out cs))
				return Fail(e, NorlavexProjectionError.tpdError_LoadProjectionStruct, "");
			INOUT = cs;
			return Succeed(e);
		}

		public static void NorlavexProjectionDllEngine_GetCoordinateSystemDataStructure(IntPtr p, ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
		{
			Engine e = Find<Engine>(p);
			if (e != null)
				INOUT = Marshalled(e.Cs);
		}

		/// <summary>WGS 1984 latitude, longitude (radians) and height to grid north, east and height, and back.</summary>
		public static bool NorlavexProjectionDllEngine_TransformCoordinate(IntPtr p, int eInputType, double dXInput, double dYInput, double dZInput, int eOutputType, out double dXOutput, out double dYOutput, out double dZOutput)
		{
			Engine e = Find<Engine>(p);
			dXOutput = dYOutput = dZOutput = Missing;
			bool toGrid = eInputType == (int)NorlavexCoordinateTypes.tpdWGS84LLH && eOutputType == (int)NorlavexCoordinateTypes.tpdOrientatedNEE;
			if (e == null)
				return false;
			if (!toGrid && !(eInputType == (int)NorlavexCoordinateTypes.tpdOrientatedNEE && eOutputType == (int)NorlavexCoordinateTypes.tpdWGS84LLH))
				return Fail(e, NorlavexProjectionError.tpdError_CoordinateTypeNotSupported, "");
			if (!Projected(e))
				return Fail(e, NorlavexProjectionError.tpdError_TformNoRecordSet, "");
			double south = e.Cs.bSouthGrid == 1 ? -1 : 1, west = e.Cs.bWestGrid == 1 ? -1 : 1;
			if (toGrid)
			{
				(double east, double north, double height) = e.ToGrid.MathTransform.Transform(Deg(dYInput), Deg(dXInput), dZInput);
				dXOutput = north * south;
				dYOutput = east * west;
				dZOutput = height;
			}
			else
			{
				(double longitude, double latitude, double height) = e.ToWgs84.MathTransform.Transform(dYInput * west, dXInput * south, dZInput);
				dXOutput = Rad(latitude);
				dYOutput = Rad(longitude);
				dZOutput = height;
			}
			return Succeed(e);
		}

		public static bool NorlavexProjectionDllEngine_InverseOnEllipsoid3D(IntPtr p, double dLatitude1, double dLongitude1, double dHeight1, double dLatitude2, double dLongitude2, double dHeight2, out double ForwardHorizAzimuth, out double ForwardVertAzimuth, out double BackHorizAzimuth, out double BackVertAzimuth, out double InverseDistance)
		{
			ForwardHorizAzimuth = ForwardVertAzimuth = BackHorizAzimuth = BackVertAzimuth = InverseDistance = Missing;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_Tform, "");
		}

		public static void NorlavexProjectionDllEngine_SetGeoidFileName(IntPtr p, string fileName)
		{
			Engine e = Find<Engine>(p);
			if (e != null)
				e.GeoidFile = fileName ?? "";
		}

		public static IntPtr NorlavexProjectionDllEngine_GetGeoidFileName(IntPtr p)
		{
			Engine e = Find<Engine>(p);
			return e == null ? IntPtr.Zero : Unicode(ref e.Buffer, e.GeoidFile);
		}

		/// <summary>Checks a zone selection: the zone, its datum (or the given one) and the geoid's file.</summary>
		public static bool NorlavexProjectionDllEngine_PreSelectZoneRecord(IntPtr p, string zoneGroupName, string zoneName, string datumName, string geoidName)
		{
			Engine e = Find<Engine>(p);
			Zone z = FindZone(zoneGroupName, zoneName);
			if (e == null)
				return false;
			if (z == null)
				return Fail(e, NorlavexProjectionError.tpdError_CsdDatabaseSelect, "");
			string datum = z.Datum != "" ? z.Datum : datumName ?? "";
			if (datum == "")
				return Fail(e, NorlavexProjectionError.tpdError_CsdNoDatum, "");
			if (!s_Datums.Any(d => d.Name == datum))
				return Fail(e, NorlavexProjectionError.tpdError_CsdSelectDatum, "");
			if (!string.IsNullOrEmpty(geoidName) && GeoidFile(e, geoidName) == "")
				return Fail(e, NorlavexProjectionError.tpdError_TformGeoidFilesNotExist, geoidName + ".ggf");
			return Succeed(e);
		}

		/// <summary>Makes a zone of the database, on its datum (or the given one), the engine's coordinate system.</summary>
		public static bool NorlavexProjectionDllEngine_SelectZoneRecord(IntPtr p, string zoneGroupName, string zoneName, string datumName, string geoidName)
		{
			if (!NorlavexProjectionDllEngine_PreSelectZoneRecord(p, zoneGroupName, zoneName, datumName, geoidName))
				return false;
			Engine e = Find<Engine>(p);
			Zone z = FindZone(zoneGroupName, zoneName);
			Datum d = s_Datums.First(x => x.Name == (z.Datum != "" ? z.Datum : datumName));
			TDSPROJECTION_COORDSYSTEM_STRUCT cs = Blank();
			cs.wNorlavexProjectionH = 1;
			cs.wNorlavexProjectionV = (ushort)(string.IsNullOrEmpty(geoidName) ? 0 : 1);
			cs.wProjectionRecordType = (ushort)csdRecordTypes.csdZone;
			cs.wzZoneGroupName = z.Group;
			cs.wzRecordName = cs.wzZoneName = z.Name;
			cs.wzDatumName = d.Name;
			cs.wzEllipseName = d.Ellipsoid;
			cs.wzGeoidName = geoidName ?? "";
			cs.wzGeoidFileName = string.IsNullOrEmpty(geoidName) ? "" : GeoidFile(e, geoidName);
			cs.wZoneType = z.Type;
			cs.dOriginLat = Rad(z.P[0]);
			cs.dOriginLng = Rad(z.P[1]);
			cs.dScaleFactor = z.P[2];
			cs.dOriginEast = z.P[3];
			cs.dOriginNorth = z.P[4];
			cs.dOrientationOne = Rad(z.P[5]);
			cs.dOrientationTwo = Rad(z.P[6]);
			cs.wOriginCentre = (ushort)eOriginCenter.ocEquator;
			cs.wAzimuthFormat = (ushort)eAzimuthFormat.afGrid;
			cs.wProjectionArea = (ushort)eProjectionArea.paNone;
			cs.dGroundScale = 1;
			cs.wDatumType = d.Type;
			cs.dEllipseA = d.A;
			cs.dEllipse1F = d.InvF;
			cs.dTranslateX = d.P[0];
			cs.dTranslateY = d.P[1];
			cs.dTranslateZ = d.P[2];
			cs.dRotateX = Rad(d.P[3] / 3600);
			cs.dRotateY = Rad(d.P[4] / 3600);
			cs.dRotateZ = Rad(d.P[5] / 3600);
			cs.dScalePpm = 1 + d.P[6] / 1e6;
			Load(e, cs);
			return true;
		}

		public static bool NorlavexProjectionDllEngine_PreSelectSiteRecord(IntPtr p, string siteName, string geoidName)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_UnableToInitSite, "");

		public static bool NorlavexProjectionDllEngine_SelectSiteRecord(IntPtr p, string siteName, string geoidName)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_UnableToInitSite, "");

		public static bool NorlavexProjectionDllEngine_SelectAutoUtmZone(IntPtr p, double dLat, double dLng, string pGeoidName, out uint utmZone, out ushort utmFlag)
		{
			utmZone = 0;
			utmFlag = 0;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_UnableToInitZone, "");
		}

		public static bool NorlavexProjectionDllEngine_InitializeProjectionForLocalization(IntPtr p, double dBaseLat, double dBaseLng, double dBaseHt, double dFalseNorth, double dFalseEast, bool bSouthAzimuth, bool bSouthGrid, bool bWestGrid, string ptrRecordName, uint dwBaseSetupGroup, string ptrGeoidName, string ptrGeoidFileName)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocTransform, "");

		public static void NorlavexProjectionDllEngine_LocalizationSetFixedScaleTransform(IntPtr p, bool bSet)
		{
		}

		public static void NorlavexProjectionDllEngine_LocalizationSetNumPtTiltPlane(IntPtr p, int iNumOfPts)
		{
		}

		public static void NorlavexProjectionDllEngine_LocalizationSetNeverTilePlane(IntPtr p, bool bNeverTiltPlane)
		{
		}

		public static void NorlavexProjectionDllEngine_LocalizationClearControlPointList(IntPtr p)
			=> Find<Engine>(p).ControlPoints.Clear();

		public static void NorlavexProjectionDllEngine_LocalizationRemovePointFromControlPointList(IntPtr p, string pointName)
			=> Find<Engine>(p).ControlPoints.RemoveAll(c => c.Key == pointName);

		public static void NorlavexProjectionDllEngine_LocalizationAddPointToControlPointList(IntPtr p, string pointName, double dNorth, double dEast, double dElev, double dLat, double dLng, double dHt, int eDim)
			=> Find<Engine>(p).ControlPoints.Add(new KeyValuePair<string, double[]>(pointName, new[] { dNorth, dEast, dElev, dLat, dLng, dHt, eDim }));

		public static bool NorlavexProjectionDllEngine_LocalizationSetControlPointDimension(IntPtr p, uint dwIndex, int eDim)
		{
			List<KeyValuePair<string, double[]>> points = Find<Engine>(p).ControlPoints;
			if (dwIndex >= points.Count)
				return false;
			points[(int)dwIndex].Value[6] = eDim;
			return true;
		}

		public static bool NorlavexProjectionDllEngine_LocalizationAdjustHorizontalOnly(IntPtr p)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");

		public static bool NorlavexProjectionDllEngine_LocalizationAdjustVerticalOnly(IntPtr p)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_VerticalNotSolved, "");

		public static bool NorlavexProjectionDllEngine_LocalizationAdjustHorizontalAndVertical(IntPtr p)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");

		public static bool NorlavexProjectionDllEngine_LocalizationGetNumberOfControlPointsInList(IntPtr p, out uint numControl)
		{
			numControl = (uint)Find<Engine>(p).ControlPoints.Count;
			return true;
		}

		public static uint NorlavexProjectionDllEngine_LocalizationGetControlPointName(IntPtr p, uint dwIndex, StringBuilder pointName, uint dwSize)
		{
			List<KeyValuePair<string, double[]>> points = Find<Engine>(p).ControlPoints;
			return dwIndex < points.Count ? Out(pointName, points[(int)dwIndex].Key, dwSize) : 0;
		}

		public static bool NorlavexProjectionDllEngine_LocalizationGetControlPoint(IntPtr p, uint dwIndex, out double dNorth, out double dEast, out double dElev, out double dLat, out double dLng, out double dHt, out int eDim)
		{
			List<KeyValuePair<string, double[]>> points = Find<Engine>(p).ControlPoints;
			double[] v = dwIndex < points.Count ? points[(int)dwIndex].Value : new[] { Missing, Missing, Missing, Missing, Missing, Missing, 0 };
			dNorth = v[0];
			dEast = v[1];
			dElev = v[2];
			dLat = v[3];
			dLng = v[4];
			dHt = v[5];
			eDim = (int)v[6];
			return dwIndex < points.Count;
		}

		public static bool NorlavexProjectionDllEngine_LocalizationGetControlPointResiduals(IntPtr p, uint dwIndex, out double dRmsN, out double dRmsE, out double dRmsV, out int eDim)
		{
			dRmsN = dRmsE = dRmsV = Missing;
			eDim = 0;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");
		}

		public static bool NorlavexProjectionDllEngine_LocalizationGetResultsHorizontal(IntPtr p, out double dOriginNorth, out double dOriginEast, out double dTranslateNorth, out double dTranslateEast, out double dRotation, out double dScale, out double dRmsN, out double dRmsE)
		{
			dOriginNorth = dOriginEast = dTranslateNorth = dTranslateEast = dRotation = dScale = dRmsN = dRmsE = Missing;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");
		}

		public static bool NorlavexProjectionDllEngine_LocalizationGetResultsVertical(IntPtr p, out double dOriginNorth, out double dOriginEast, out double dConstantSeparation, out double dSlopeNorth, out double dSlopeEast, out double dRmsVertical)
		{
			dOriginNorth = dOriginEast = dConstantSeparation = dSlopeNorth = dSlopeEast = dRmsVertical = Missing;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_VerticalNotSolved, "");
		}

		public static bool NorlavexProjectionDllEngine_LocalizationApplyAdjustmentToCoordinateSystem(IntPtr p, string siteName, string zoneGroupName, uint dwSetupGroup)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");

		/// <summary>Writes the engine's coordinate system into an open DC file.</summary>
		public static bool NorlavexProjectionDllEngine_WriteProjectionRecordsToDCFile(IntPtr p, IntPtr ptDcFile, ushort eSurveyUnit, ushort eAngleUnit, double dScale, string gpsName, bool bHasDgpsService)
		{
			Engine e = Find<Engine>(p);
			DcFile file = Find<DcFile>(ptDcFile);
			if (e == null || file == null || file.Writer == null)
				return false;
			if (e.Cs.wzZoneName == "" && e.Cs.wZoneType == 0)
				return Fail(e, NorlavexProjectionError.tpdError_TformNoRecordSet, "");
			foreach (string line in CoordinateSystemRecords(e.Cs))
				file.Writer.WriteLine(line);
			return Succeed(e);
		}

		public static bool NorlavexProjectionDllEngine_WriteCalibrationPointsToDCFile(IntPtr p, IntPtr ptDcFile, ushort eSurveyUnit, ushort eAngleUnit)
			=> Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_LocHorizontalNotSolved, "");

		public static bool NorlavexProjectionDllEngine_ScaleAndConvergence(IntPtr p, int eInputType, double dXInput, double dYInput, double dZInput, out double pMapScale, out double pCombinedScale, out double pConvergence)
		{
			pMapScale = pCombinedScale = pConvergence = Missing;
			return Fail(Find<Engine>(p), NorlavexProjectionError.tpdError_Tform, "");
		}

		#endregion

		#region DC files

		public static IntPtr new_CDcFile() => Keep(new DcFile());

		public static void delete_CDcFile(IntPtr p) => Free(p);

		private static bool OpenDc(IntPtr p, IntPtr fileName, bool append)
		{
			DcFile file = Find<DcFile>(p);
			string path = Text(fileName);
			if (file == null || path == "" || (append && !File.Exists(path)))
				return false;
			CDcFile_Close(p);
			try
			{
				file.Writer = new StreamWriter(path, append);
				return true;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return false;
			}
		}

		public static bool CDcFile_Create(IntPtr p, IntPtr fileName) => OpenDc(p, fileName, false);

		public static bool CDcFile_Open(IntPtr p, IntPtr fileName) => OpenDc(p, fileName, true);

		public static void CDcFile_Close(IntPtr p)
		{
			DcFile file = Find<DcFile>(p);
			if (file != null && file.Writer != null)
			{
				file.Writer.Dispose();
				file.Writer = null;
			}
		}

		private static string Cut(string text, int width) => text.Length > width ? text.Substring(0, width) : text;

		private static bool WriteRecord(IntPtr p, IntPtr record)
		{
			DcFile file = Find<DcFile>(p);
			Rec r = Find<Rec>(record);
			if (file == null || file.Writer == null || r == null)
				return false;
			if (r.Type == "HDR")
				file.Writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "HDR {0,-16}{1,4}{2,-16}        {3}{4}{5}{6}{7}{8}",
					Cut(Field<string>(r, "sVersionNumber") ?? "", 16), Field<int>(r, "iSerialNumber") % 10000, Cut((Field<string>(r, "sDate") ?? "").Replace("  ", " "), 16),
					Field<int>(r, "iAngleUnit") % 10, Field<int>(r, "iDistanceUnit") % 10, Field<int>(r, "iPressureUnit") % 10,
					Field<int>(r, "iTemperatureUnit") % 10, Field<int>(r, "iCoordPromptOption") % 10, Field<int>(r, "iAnglesLeftRight") % 10));
			else
				file.Writer.WriteLine(r.Type + "\t" + string.Join("\t", r.Fields.Select(f => f.Key + "=" + Value(f.Value))));
			return true;
		}

		public static bool CDcFile_WriteHeaderRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteJobRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteCOGOSettingsRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteNoteRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteLocEllipsoidRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteProjectionRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteCoordSystemRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WritePositionRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteStationRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteBacksightRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteTargetRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteObservationRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteMeanTuredAngleRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteGpsAntHeightRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);
		public static bool CDcFile_WriteDatumShiftRecord(IntPtr p, IntPtr record) => WriteRecord(p, record);

		#endregion
	}
}
