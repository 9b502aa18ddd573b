/*
 * Declares the numeric codes and the record layout for a native projection library. The enums
 * cover data-format versions, error results, coordinate types, datum and azimuth kinds,
 * localization dimensions, conversion results and record types. Most pin explicit values, which
 * keeps each member's integer stable if members are reordered. The one struct is laid out for
 * interop marshalling: its field order, field types and string buffer sizes fix a byte layout that
 * the other side must read the same way.
 */
using System.Runtime.InteropServices;

namespace ConstProjectionNS
{
    /// <summary>
    /// Members are numbered 0 to 2 explicitly, so casting an int outside that range still compiles
    /// but yields an unnamed value.
    /// </summary>
    public enum eDCVersion : int
    {
        dc07_50 = 0,
        dc07_70 = 1,
        dc10_00 = 2
    }

    /// <summary>
    /// Values run without gaps from 0 to 43, so a received code can be range-checked against 0 and
    /// tpdError_TformShiftGridFileNotExist; the zero value, and so
    /// default(NorlavexProjectionError), is tpdError_NoError.
    /// </summary>
    public enum NorlavexProjectionError : int
    {
        tpdError_NoError = 0,
        tpdError_Unspecified = 1,
        tpdError_InvalidEngineHandle = 2,
        tpdError_BrimetoComponentsDoNotExist = 3,
        tpdError_GeodataDirectoryNotRegistered = 4,
        tpdError_Convert32Index = 5,
        tpdError_LoadProjectionStruct = 6,
        tpdError_LoadProjectionRestricted = 7,
        tpdError_IncompatibleGridSystem = 8,
        tpdError_GeoidSet = 9,
        tpdError_UnableToInitZone = 10,
        tpdError_UnableToInitSite = 11,
        tpdError_CsdDatabaseFileDoesNotExist = 12,
        tpdError_CsdDatabaseRead = 13,
        tpdError_CsdDatabaseWrite = 14,
        tpdError_CsdDatabaseSelect = 15,
        tpdError_CsdNoDatum = 16,
        tpdError_CsdSelectDatum = 17,
        tpdError_CsdSelectEllipsoid = 18,
        tpdError_CsdGeoidSelect = 19,
        tpdError_TformInit = 20,
        tpdError_TformNoRecordSet = 21,
        tpdError_TformProjectionFilesNotExist = 22,
        tpdError_TformDatumFilesNotExist = 23,
        tpdError_TformGeoidFilesNotExist = 24,
        tpdError_TformInitFile = 25,
        tpdError_Tform = 26,
        tpdError_TformGridFileOutOfRange = 27,
        tpdError_CoordinateTypeNotSupported = 28,
        tpdError_LocTooFewPoints = 29,
        tpdError_LocTransform = 30,
        tpdError_LocInsufficentHControl = 31,
        tpdError_InsufficentVControl = 32,
        tpdError_LocHorizDivideByZero = 33,
        tpdError_LocVertControlCoLinear = 34,
        tpdError_LocControlPointNotExist = 35,
        tpdError_LocHorizontalNotSolved = 36,
        tpdError_VerticalNotSolved = 37,
        tpdError_RptFailedToInitialize = 38,
        tpdError_RptNotInitialized = 39,
        tpdError_RptWrongOrNotInitReadjustPoint = 40,
        tpdError_RptFailedToTransformPoint = 41,
        tpdError_RptInitializedInWrongMode = 42,
        tpdError_TformShiftGridFileNotExist = 43,
    }

    /// <summary>
    /// No underlying type is given, so it is int; values 0 to 9 are contiguous and
    /// default(NorlavexCoordinateTypes) is tpdWGS84XYZ.
    /// </summary>
    public enum NorlavexCoordinateTypes
    {
        tpdWGS84XYZ = 0,
        tpdWGS84LLH = 1,
        tpdWGS84LLE = 2,
        tpdLocalXYZ = 3,
        tpdLocalLLH = 4,
        tpdLocalLLE = 5,
        tpdNormalizedNEH = 6,
        tpdNormalizedNEE = 7,
        tpdOrientatedNEH = 8,
        tpdOrientatedNEE = 9
    }

    /// <summary>
    /// Numbering starts at 49, not 0, so default(eDatumType), or any zero-initialised value cast to
    /// it, holds 0, which matches no member and fails Enum.IsDefined.
    /// </summary>
    public enum eDatumType : int
    {
        dtNone = 49,
        dtSevenParameter = 50,
        dtThreeParameter = 51
    }

    /// <summary>
    /// Only the first member has an explicit value; the rest follow implicitly as 1, 2 and 3, so
    /// inserting a member in the middle renumbers every member after it.
    /// </summary>
    public enum NorlavexLocalizationDimension
    {
        tpdLocControl = 0,
        tpdLocControl_V,
        tpdLocControl_H,
        tpdLocControl_HV
    }

    /// <summary>
    /// As with eDatumType, values begin at 49, so 0 is not a named member.
    /// </summary>
    public enum eAzimuthFormat : int
    {
        afGrid = 49,
        afGeodetic = 50,
    }

    /// <summary>
    /// Implicitly numbered from tpdCfgSUCCESS = 0 up to tpdCfgWGS84_FILENOTFOUND = 10; adding a
    /// member anywhere but the end shifts every later value.
    /// </summary>
    public enum NorlavexDCToCFGResult
    {
        tpdCfgSUCCESS = 0,
        tpdCfgUNSUPPORTED_GEOID,
        tpdCfgUNSUPPORTED_PROJECTION_TYPE,
        tpdCfgUNSUPPORTED_DATUM_TYPE,
        tpdCfgCALIBRATION_NOT_BY_SCS900,
        tpdCfgCONVERSION_ERROR,
        tpdCfgFILE_IO_ERROR,
        tpdCfgUNSUPPORTED_SHIFTGRID,
        tpdCfgCALIBRATION_BY_LOCATIONGPS,
        tpdCfgGEODETICS_LIBRARY_INSTALL_ERROR,
        tpdCfgWGS84_FILENOTFOUND
    }

    /// <summary>
    /// Values are grouped by family: a single-bit base such as 512, 2048 or 8192, and subtypes at
    /// that base plus a small offset below 256. Masking a subtype with 0xFF00 (65280, the value of
    /// csdGeneralRecordType) leaves its base, e.g. csdTransverseMercatorZone 2062 &amp; 0xFF00 =
    /// 2048 and csdLatLongCoordinateSystem 32771 &amp; 0xFF00 = 32768. Members are not listed in
    /// numeric order: csdDatabase 16384 comes after 32771.
    /// </summary>
    public enum csdRecordTypes
    {
        csdUnknown = 0,
        csdEllipsoid = 256,
        csdDatum = 512,
        csdMolodenskyDatum = 513,
        csdMultipleRegressionDatum = 514,
        csdSevenParameterDatum = 515,
        csdGridDatum = 516,
        csdWGS84Datum = 517,
        csdGeoid = 1024,
        csdGridGeoid = 1025,
        csdConstantSeparationGeoid = 1027,
        csdSiteCalibratedGeoidRecord = 1028,
        csdZone = 2048,
        csdAlbersEqualAreaConicZone = 2049,
        csdCassiniZone = 2050,
        csdKrovakZone = 2051,
        csdLambertConformalConicOneParallelZone = 2052,
        csdMercatorZone = 2053,
        csdNewZealandMapGridZone = 2054,
        csdObliqueConformalConicZone = 2055,
        csdObliqueConformalCylindricalZone = 2055,
        csdObliqueMercatorAzimuthZone = 2056,
        csdObliqueStereographicZone = 2057,
        csdPlaneZone = 2058,
        csdStereographicZone = 2059,
        csdRDStereographicZone = 2060,
        csdTransverseMercatorZone = 2062,
        csdUnitedKingdomNationalGridZone = 2063,
        csdDenmarkZone = 2064,
        csdHungarianEOVZone = 2065,
        csdLambertConformalConicTwoParallelZone = 2066,
        csdObliqueMercatorTwoPointsZone = 2067,
        csdDoubleStereographicZone = 2068,
        csdGridZone = 2069,
        csdZoneGroup = 4096,
        csdSite = 8192,
        csdZoneBasedSite = 8193,
        csdDirectCalibratedSite = 8195,
        csdLatLongCoordinateSystem = 32771,
        csdRecordCollection = 32768,
        csdDatumRecordCollection = 32769,
        csdDatabase = 16384,
        csdGeneralRecordType = 65280
    }

    /// <summary>
    /// Sequential layout puts the fields in declaration order with default alignment padding.
    /// CharSet.Unicode makes each ByValTStr field an inline, fixed-length UTF-16 buffer rather than
    /// a pointer. Reordering fields, changing a ushort to int, or altering a SizeConst moves the
    /// offset of every later field, so the other side's definition has to change with it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TDSPROJECTION_COORDSYSTEM_STRUCT
    {
        /// <summary>
        /// The ushort fields are raw 16-bit values; an int-based enum member such as an eDatumType
        /// value needs an explicit cast to be stored in one, and nothing above 65535 fits.
        /// </summary>
        public ushort wNorlavexProjectionH;
        public ushort wNorlavexProjectionV;
        public ushort wProjectionRecordType;
        public ushort wOption;
        /// <summary>
        /// SizeConst = 33 reserves 33 UTF-16 characters inline, one of them for the terminating
        /// null, so at most 32 characters of the name survive marshalling and longer strings are
        /// cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzZoneGroupName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzRecordName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzZoneName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzDatumName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzEllipseName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wzGeoidName;
        public ushort wZoneType;
        public double dOriginLat;
        public double dOriginLng;
        public double dOriginHeight;
        public double dOriginNorth;
        public double dOriginEast;
        public double dOriginElevation;
        public double dScaleFactor;
        public double dOrientationOne;
        public double dOrientationTwo;
        public ushort wOriginCentre;
        public ushort wAzimuthFormat;
        public ushort wRectify;
        public ushort wProjectionArea;
        /// <summary>
        /// SizeConst = 261 gives room for 260 characters plus the terminating null; every 261-sized
        /// field below follows the same rule.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzUkFileOne;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzUkFileTwo;
        /// <summary>
        /// These flags are single bytes, not bool, so each marshals as one byte; a bool field would
        /// default to a 4-byte Win32 BOOL and change the layout.
        /// </summary>
        public byte bSouthAzimuth;
        public byte bSouthGrid;
        public byte bWestGrid;
        public byte bGroundComputedScale;
        public double dGroundProjectLat;
        public double dGroundProjectLng;
        public double dGroundProjectHeight;
        public double dGroundScale;
        public double dGroundFalseNorthOffset;
        public double dGroundFalseEastOffset;
        public ushort wDatumType;
        public double dEllipseA;
        public double dEllipse1F;
        public double dRotateX;
        public double dRotateY;
        public double dRotateZ;
        public double dTranslateX;
        public double dTranslateY;
        public double dTranslateZ;
        public double dScalePpm;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzLatFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzLngFile;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzVertFile;
        public uint dwCalibrationSetupGroup;
        public double dHorizOriginNorth;
        public double dHorizOriginEast;
        public double dHorizTranslationNorth;
        public double dHorizTranslationEast;
        public double dHorizRotation;
        public double dHorizScale;
        public double dVertOriginNorth;
        public double dVertOriginEast;
        public double dVertConstant;
        public double dVertSlopeNorth;
        public double dVertSlopeEast;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzGeoidFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)]
        public string wzShiftGridFileName;
        public byte bSnakeGrid;
        public double dDatumDeltaNorthing;
        public double dDatumDeltaEasting;
        public double dDatumDeltaElevation;
        public double dDatumSigmaNorth;
        public double dDatumSigmaEast;
        public double dDatumSigmaUp;
    };
}
