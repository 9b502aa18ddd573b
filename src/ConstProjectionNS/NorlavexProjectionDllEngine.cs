/*
 * Wraps a native projection engine held by pointer and forwards each call to NativeMethods with
 * that pointer, passing enums as int. The calls cover loading or selecting a coordinate system,
 * transforming coordinates, geodetic inverse and scale queries, and localization. Localization
 * collects control points, runs an adjustment, reports results and residuals, and applies or
 * writes them. swigCMemOwn decides whether Dispose or the finalizer deletes the native object. No
 * method checks the pointer, so a null or disposed instance passes IntPtr.Zero on; IsNullPointer
 * lets callers test first.
 */
using System;
using System.Runtime.InteropServices;

namespace ConstProjectionNS
{
    public class NorlavexProjectionDllEngine : IDisposable
    {
        /// <summary>
        /// Address of the native engine. It is IntPtr.Zero for a null instance and after Dispose.
        /// </summary>
        private IntPtr swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native object. It is protected so derived
        /// wrappers can change it.
        /// </summary>
        protected bool swigCMemOwn;

        public bool IsNullPointer()
        {
            return swigCPtr == IntPtr.Zero;
        }

        public bool IsPointerOwner()
        {
            return swigCMemOwn;
        }

        /// <summary>
        /// After this call, Dispose and the finalizer only zero the pointer and never delete the
        /// native object, so another holder can free it.
        /// </summary>
        public void GiveUpPointerOwnership()
        {
            swigCMemOwn = false;
        }

        /// <summary>
        /// Builds an instance with no native object and no ownership, for which Dispose does
        /// nothing native.
        /// </summary>
        public static NorlavexProjectionDllEngine CreateNullPointer()
        {
            return new NorlavexProjectionDllEngine(IntPtr.Zero, false);
        }

        /// <summary>
        /// Stores the pointer as given. With cMemoryOwn true, this wrapper becomes responsible for
        /// deleting it.
        /// </summary>
        public NorlavexProjectionDllEngine(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = cPtr;
        }

        /// <summary>
        /// Static so that a null wrapper maps to IntPtr.Zero instead of throwing when passed to
        /// native calls.
        /// </summary>
        public static IntPtr getCPtr(NorlavexProjectionDllEngine obj)
        {
            return (obj != null) ? obj.swigCPtr : IntPtr.Zero;
        }

        protected NorlavexProjectionDllEngine() : this(IntPtr.Zero, false)
        {
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~NorlavexProjectionDllEngine()
        {
            Dispose();
        }

        /// <summary>
        /// The flag is cleared before the delete and the pointer zeroed after it, so a second call
        /// or the finalizer cannot delete the same object twice. A pointer that is not owned is
        /// only zeroed.
        /// </summary>
        public virtual void Dispose()
        {
            if (swigCPtr != IntPtr.Zero)
            {
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                    NativeMethods.delete_NorlavexProjectionDllEngine(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The native int result is cast to NorlavexProjectionError. HR receives a second status
        /// value from the same call.
        /// </summary>
        public NorlavexProjectionError GetLastProjectionError(out int HR)
        {
            var ret = (NorlavexProjectionError)NativeMethods.NorlavexProjectionDllEngine_GetLastProjectionError(swigCPtr, out HR);
            return ret;
        }

        /// <summary>
        /// INOUT is passed by ref so the native side can read and fill the same struct, while
        /// LoadCoordinateSystem below takes it by value.
        /// </summary>
        public bool PreLoadCoordinateSystem(ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
        {
            return NativeMethods.NorlavexProjectionDllEngine_PreLoadCoordinateSystem(swigCPtr, ref INOUT);
        }
        public bool LoadCoordinateSystem(TDSPROJECTION_COORDSYSTEM_STRUCT CoordSysRecordStruct)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LoadCoordinateSystem(swigCPtr, CoordSysRecordStruct);
        }

        public bool GetCoordinateSystemFromDC(string fileName, ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
        {
            return NativeMethods.NorlavexProjectionDllEngine_GetCoordinateSystemFromDC(swigCPtr, fileName, ref INOUT);
        }

        public void GetCoordinateSystemDataStructure(ref TDSPROJECTION_COORDSYSTEM_STRUCT INOUT)
        {
            NativeMethods.NorlavexProjectionDllEngine_GetCoordinateSystemDataStructure(swigCPtr, ref INOUT);
        }

        /// <summary>
        /// Converts one point from eInputType to eOutputType. Both enums cross as int, and the bool
        /// is the native result.
        /// </summary>
        public bool TransformCoordinate(NorlavexCoordinateTypes eInputType, double dXInput, double dYInput, double dZInput, NorlavexCoordinateTypes eOutputType, out double dXOutput, out double dYOutput, out double dZOutput)
        {
            return NativeMethods.NorlavexProjectionDllEngine_TransformCoordinate(swigCPtr, (int)eInputType, dXInput, dYInput, dZInput, (int)eOutputType, out dXOutput, out dYOutput, out dZOutput);
        }

        /// <summary>
        /// Takes two points as latitude, longitude and height. The native engine fills forward and
        /// back azimuths, horizontal and vertical, and the distance between the points.
        /// </summary>
        public bool InverseOnEllipsoid3D(double dLatitude1, double dLongitude1, double dHeight1, double dLatitude2, double dLongitude2, double dHeight2, out double ForwardHorizAzimuth, out double ForwardVertAzimuth, out double BackHorizAzimuth, out double BackVertAzimuth, out double InverseDistance)
        {
            return NativeMethods.NorlavexProjectionDllEngine_InverseOnEllipsoid3D(swigCPtr, dLatitude1, dLongitude1, dHeight1, dLatitude2, dLongitude2, dHeight2, out ForwardHorizAzimuth, out ForwardVertAzimuth, out BackHorizAzimuth, out BackVertAzimuth, out InverseDistance);
        }

        public void SetGeoidFileName(string fileName)
        {
            NativeMethods.NorlavexProjectionDllEngine_SetGeoidFileName(swigCPtr, fileName);
        }

        /// <summary>
        /// The native side returns a pointer to a UTF-16 string, which is copied into a managed
        /// string. A zero pointer gives null.
        /// </summary>
        public string GetGeoidFileName()
        {
            var localString = NativeMethods.NorlavexProjectionDllEngine_GetGeoidFileName(swigCPtr);
            var ret = Marshal.PtrToStringUni(localString);
            return ret;
        }

        /// <summary>
        /// The pre-select and select variants take the same arguments and both forward straight to
        /// native.
        /// </summary>
        public bool PreSelectZoneRecord(String zoneGroupName, String zoneName, String datumName, String geoidName)
        {
            return NativeMethods.NorlavexProjectionDllEngine_PreSelectZoneRecord(swigCPtr, zoneGroupName, zoneName, datumName, geoidName);

        }

        public bool SelectZoneRecord(String zoneGroupName, String zoneName, String datumName, String geoidName)
        {
            return NativeMethods.NorlavexProjectionDllEngine_SelectZoneRecord(swigCPtr, zoneGroupName, zoneName, datumName, geoidName);

        }

        public bool PreSelectSiteRecord(String siteName, String geoidName)
        {
            return NativeMethods.NorlavexProjectionDllEngine_PreSelectSiteRecord(swigCPtr, siteName, geoidName);

        }

        public bool SelectSiteRecord(String siteName, String geoidName)
        {
            return NativeMethods.NorlavexProjectionDllEngine_SelectSiteRecord(swigCPtr, siteName, geoidName);

        }

        /// <summary>
        /// utmZone and utmFlag are filled by the native call for the given latitude and longitude.
        /// </summary>
        public bool SelectAutoUtmZone(double dLat, double dLng, string pGeoidName, out UInt32 utmZone, out UInt16 utmFlag)
        {
            return NativeMethods.NorlavexProjectionDllEngine_SelectAutoUtmZone(swigCPtr, dLat, dLng, pGeoidName, out utmZone, out utmFlag);
        }

        /// <summary>
        /// Every argument is forwarded in order. The bools and the setup group are passed without
        /// conversion.
        /// </summary>
        public bool InitializeProjectionForLocalization(
          double dBaseLat,
          double dBaseLng,
          double dBaseHt,
          double dFalseNorth,
          double dFalseEast,
          bool bSouthAzimuth,
          bool bSouthGrid,
          bool bWestGrid,
          string ptrRecordName,
          UInt32 dwBaseSetupGroup,
          string ptrGeoidName,
          string ptrGeoidFileName)
        {
            return NativeMethods.NorlavexProjectionDllEngine_InitializeProjectionForLocalization(swigCPtr,
                dBaseLat,
                dBaseLng,
                dBaseHt,
                dFalseNorth,
                dFalseEast,
                bSouthAzimuth,
                bSouthGrid,
                bWestGrid,
                ptrRecordName,
                dwBaseSetupGroup,
                ptrGeoidName,
                ptrGeoidFileName);
        }

        public void LocalizationSetFixedScaleTransform(bool bSet)
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationSetFixedScaleTransform(swigCPtr, bSet);
        }

        public void LocalizationSetNumPtTiltPlane(int iNumOfPts)
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationSetNumPtTiltPlane(swigCPtr, iNumOfPts);
        }

        public void LocalizationSetNeverTilePlane(bool bNeverTiltPlane)
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationSetNeverTilePlane(swigCPtr, bNeverTiltPlane);
        }

        /// <summary>
        /// Localization calls act on a control point list held by the native engine, and this call
        /// empties it.
        /// </summary>
        public void LocalizationClearControlPointList()
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationClearControlPointList(swigCPtr);
        }

        public void LocalizationRemovePointFromControlPointList(string pointName)
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationRemovePointFromControlPointList(swigCPtr, pointName);
        }

        /// <summary>
        /// The point carries both grid values (north, east, elevation) and geodetic values
        /// (latitude, longitude, height). eDim crosses as int.
        /// </summary>
        public void LocalizationAddPointToControlPointList(
          String pointName,
          double dNorth,
          double dEast,
          double dElev,
          double dLat,
          double dLng,
          double dHt,
          NorlavexLocalizationDimension eDim)
        {
            NativeMethods.NorlavexProjectionDllEngine_LocalizationAddPointToControlPointList(swigCPtr, pointName, dNorth, dEast, dElev, dLat, dLng, dHt, (int)eDim);
        }

        /// <summary>
        /// dwIndex selects a point in the native list. The bool is the native result.
        /// </summary>
        public bool LocalizationSetControlPointDimension(UInt32 dwIndex, NorlavexLocalizationDimension eDim)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationSetControlPointDimension(swigCPtr, dwIndex, (int)eDim);
        }

        public bool LocalizationAdjustHorizontalOnly()
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationAdjustHorizontalOnly(swigCPtr);
        }

        public bool LocalizationAdjustVerticalOnly()
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationAdjustVerticalOnly(swigCPtr);
        }

        public bool LocalizationAdjustHorizontalAndVertical()
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationAdjustHorizontalAndVertical(swigCPtr);
        }

        public bool LocalizationGetNumberOfControlPointsInList(out UInt32 numControl)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetNumberOfControlPointsInList(swigCPtr, out numControl);
        }

        /// <summary>
        /// The caller supplies the StringBuilder and its capacity in dwSize for the native side to
        /// write into. The uint result comes straight from native.
        /// </summary>
        public uint LocalizationGetControlPointName(uint dwIndex, System.Text.StringBuilder pointName, uint dwSize)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetControlPointName(swigCPtr, dwIndex, pointName, dwSize);
        }

        /// <summary>
        /// eDim comes back as a raw int rather than NorlavexLocalizationDimension, so callers cast
        /// it themselves.
        /// </summary>
        public bool LocalizationGetControlPoint(
            uint dwIndex,
            out double dNorth,
            out double dEast,
            out double dElev,
            out double dLat,
            out double dLng,
            out double dHt,
            out int eDim)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetControlPoint(swigCPtr, dwIndex, out dNorth, out dEast, out dElev, out dLat, out dLng, out dHt, out eDim);
        }

        public bool LocalizationGetControlPointResiduals(
          uint dwIndex,
          out double dRmsN,
          out double dRmsE,
          out double dRmsV,
          out int eDim)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetControlPointResiduals(swigCPtr, dwIndex, out dRmsN, out dRmsE, out dRmsV, out eDim);
        }

        public bool LocalizationGetResultsHorizontal(
            out double dOriginNorth,
            out double dOriginEast,
            out double dTranslateNorth,
            out double dTranslateEast,
            out double dRotation,
            out double dScale,
            out double dRmsN,
            out double dRmsE)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetResultsHorizontal(swigCPtr, out dOriginNorth, out dOriginEast, out dTranslateNorth, out dTranslateEast, out dRotation, out dScale, out dRmsN, out dRmsE);
        }

        public bool LocalizationGetResultsVertical(
          out double dOriginNorth,
          out double dOriginEast,
          out double dConstantSeparation,
          out double dSlopeNorth,
          out double dSlopeEast,
          out double dRmsVertical)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationGetResultsVertical(swigCPtr, out dOriginNorth, out dOriginEast, out dConstantSeparation, out dSlopeNorth, out dSlopeEast, out dRmsVertical);
        }

        /// <summary>
        /// Hands the adjustment to the native coordinate system under the given site, zone group
        /// and setup group.
        /// </summary>
        public bool LocalizationApplyAdjustmentToCoordinateSystem(string siteName, string zoneGroupName, UInt32 dwSetupGroup)
        {
            return NativeMethods.NorlavexProjectionDllEngine_LocalizationApplyAdjustmentToCoordinateSystem(swigCPtr, siteName, zoneGroupName, dwSetupGroup);
        }

        /// <summary>
        /// The CDcFile wrapper is reduced to its native pointer with CDcFile.getCPtr before the
        /// call, with units and scale passed as given.
        /// </summary>
        public bool WriteProjectionRecordsToDCFile(CDcFile ptDcFile, ushort eSurveyUnit, ushort eAngleUnit, double dScale, string gpsName, bool bHasDgpsService)
        {
            return NativeMethods.NorlavexProjectionDllEngine_WriteProjectionRecordsToDCFile(swigCPtr, CDcFile.getCPtr(ptDcFile), eSurveyUnit, eAngleUnit, dScale, gpsName, bHasDgpsService);
        }

        public bool WriteCalibrationPointsToDCFile(CDcFile ptDcFile, ushort eSurveyUnit, ushort eAngleUnit)
        {
            return NativeMethods.NorlavexProjectionDllEngine_WriteCalibrationPointsToDCFile(swigCPtr, CDcFile.getCPtr(ptDcFile), eSurveyUnit, eAngleUnit);
        }

        /// <summary>
        /// Returns map scale, combined scale and convergence for one point given in eInputType,
        /// which crosses as int.
        /// </summary>
        public bool ScaleAndConvergence(NorlavexCoordinateTypes eInputType, double dXInput, double dYInput, double dZInput, out double pMapScale, out double pCombinedScale, out double pConvergence)
        {
            return NativeMethods.NorlavexProjectionDllEngine_ScaleAndConvergence(swigCPtr, (int)eInputType, dXInput, dYInput, dZInput, out pMapScale, out pCombinedScale, out pConvergence);
        }

    }
}
