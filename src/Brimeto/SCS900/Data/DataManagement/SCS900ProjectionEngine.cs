/*
 * Wraps a native projection library behind IProjectionEngine. It loads a coordinate system from a
 * DC file or from a chosen zone, runs localization from control points, converts between grid
 * north/east/elevation and WGS84 latitude/longitude/height, and writes DC files with headers,
 * calibrations, traverse observations and a datum-shift record. One NorlavexProjectionDllApp,
 * taken from its singleton, creates the native engines; the class keeps one engine at a time in
 * m_ProjectionEngine and disposes the old one whenever it rebuilds. The structure
 * m_LastCoordSystem is shared by loading, reloading and the RTX datum-shift accessors, and
 * m_IsCalibrated gates transformation and reload calls. Workflow and site settings decide units,
 * grid orientation and adjustment options, and loads fail when the loaded system's azimuth or grid
 * orientation disagrees with the open work order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

#region Dependencies

using ConstProjectionNS;
using File = System.IO.File;
using Path = System.IO.Path;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

#endregion

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Holds at most one native engine at a time. Constructing the object initializes the
    /// projection DLL without a CSD file, and Dispose uninitializes it. Methods that call
    /// m_ProjectionEngine without a null check need Initialize, LoadCalibrationFromDC,
    /// LocalizationInitialization, SelectGroupAndZone or PreSelectGroupAndZone to have created the
    /// engine first.
    /// </summary>
    public class SCS900ProjectionEngine : IDisposable, IProjectionEngine
    {
        #region Static methods

        /// <summary>
        /// Process-wide setup of the library's application singleton; it touches no instance state,
        /// so it can run before any instance is constructed.
        /// </summary>
        public static void InitInstance()
        {
            NorlavexProjectionDllApp.GetApp().InitInstance();
        }

        /// <summary>
        /// Counterpart of InitInstance on the same singleton; it leaves instance engines untouched,
        /// so disposing instances is a separate step.
        /// </summary>
        public static void ExitInstance()
        {
            NorlavexProjectionDllApp.GetApp().ExitInstance();
        }

        #endregion

        #region Ctor

        public SCS900ProjectionEngine()
        {
            // All instances share the application object returned by GetApp, so the DLL
            // initialization below and the one in Dispose act on that shared object.
            m_ProjectionApp = NorlavexProjectionDllApp.GetApp();
            // Passing false with an empty name initializes without a CSD file; SetToUseCsdFile
            // later re-initializes with true and a file name.
            m_ProjectionApp.InitializeNorlavexProjectionDll(false, "");
            // No engine is created here; m_ProjectionEngine stays null until one of the methods
            // below builds one.
            m_LastCoordSystem = new TDSPROJECTION_COORDSYSTEM_STRUCT();
        }

        #endregion

        #region Public methods

        public void Initialize()
        {
            // The previous native engine is disposed before the reference is overwritten, so only
            // one engine is live per instance.
            if (m_ProjectionEngine != null)
                m_ProjectionEngine.Dispose();

            // An empty coordinate-system structure gives an engine with no zone or calibration
            // loaded.
            m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
            // Clearing the flag stops PlaneToGeodeticCoordinate, GetScaleAndConvergence and
            // ReloadCalibrationFromDcFile from using the fresh, unloaded engine.
            m_IsCalibrated = false;

            // Sets the six RTX datum-shift fields of m_LastCoordSystem to MISSING_VALUE, so
            // WriteRtxDatumShiftToDc refuses to write values that belonged to an earlier system.
            InvalidateRtxDatumShift();
        }

        public bool IsCalibrated()
        {
            return m_IsCalibrated;
        }

        /// <summary>
        /// Returns the native engine itself, or null when none has been created; the caller shares
        /// it with this instance, which disposes it on its next rebuild.
        /// </summary>
        public object GetInternalObject()
        {
            return m_ProjectionEngine;
        }

        /// <summary>
        /// Looks up a geoid by name through the library with an empty search list and returns the
        /// path of the first match, or the empty string when nothing matches.
        /// </summary>
        public string FindGeoidInGGFFiles(string geoidName)
        {
            var pSearchFile = new CStringArrayWrapper();
            CStringArrayWrapper cStringArrayWrapper = new CStringArrayWrapper();
            m_ProjectionApp.FindGeoidInGgfFiles(geoidName, pSearchFile, cStringArrayWrapper);
            // Only the first match is used; any further entries in the result list are ignored.
            if (cStringArrayWrapper.GetCount() > 0)
                return cStringArrayWrapper.GetAt(0).GetText();
            return string.Empty;
        }

        public bool LoadCalibrationFromDC(string dcFileName, out NLSmartString errorMsg)
        {
            // The old engine is disposed before the DLL is re-initialized and a new engine is
            // created, so nothing from a previous coordinate system stays loaded in the engine.
            if (m_ProjectionEngine != null)
            {
                m_ProjectionEngine.Dispose();
            }

            // Re-initializes the DLL with the same no-CSD arguments the constructor uses.
            m_ProjectionApp.InitializeNorlavexProjectionDll(false, "");

            // Points the library at GeoDataDirectory before the DC is read; the snake-grid step
            // below searches the same folder for its .tfm file.
            SetGeoDataDirectory();

            m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());

            // GetCoordinateSystemFromDC below fills m_LastCoordSystem by reference, so the missing
            // values set here hold only as far as that read leaves the datum-shift fields alone.
            InvalidateRtxDatumShift();

            // Remembered for the parameterless WriteRtxDatumShiftToDc; it is stored even when
            // loading fails further down.
            m_DcFileName = dcFileName;

            NLSettings siteSettings = SiteSettings.Instance;

            string filePath = "";

            // A geoid path saved for the current project, which this method itself writes when it
            // finds a geoid file, is handed to the engine before the DC is read.
            siteSettings.ReadSetting(SettingKeys.CURRENT_PROJECT_GUID, SettingKeys.GEOID_FILE_PATH, ref filePath);

            if (!string.IsNullOrEmpty(filePath.ToString()))
                m_ProjectionEngine.SetGeoidFileName(filePath.ToString());

            // Reset to empty so every success path returns an empty message; each failure branch
            // below replaces it.
            errorMsg = NLSmartString.Empty;

            // Failure to read the DC gives the generic loading error, not a message built from the
            // library's last error.
            if (!m_ProjectionEngine.GetCoordinateSystemFromDC(dcFileName, ref m_LastCoordSystem))
            {
                errorMsg = SCS900Strings.Err_FailedLoadingProjection;
                return false;
            }

            // When the DC names a geoid but gives no file, the GGF files are searched; the first
            // path found is stored in the structure and saved to the project's site settings, so
            // the next load passes it to SetGeoidFileName above. With no match the structure is
            // left as read.
            if (!string.IsNullOrEmpty(m_LastCoordSystem.wzGeoidName)
                && string.IsNullOrEmpty(m_LastCoordSystem.wzGeoidFileName))
            {
                var geoidSearchList = new CStringArrayWrapper();

                // Search SCS900 geoid folder for the geoid file
                CStringArrayWrapper pFoundFilesPathList = new CStringArrayWrapper();

                m_ProjectionApp.FindGeoidInGgfFiles(m_LastCoordSystem.wzGeoidName, geoidSearchList, pFoundFilesPathList);

                if (pFoundFilesPathList.GetCount() > 0)
                {
                    m_LastCoordSystem.wzGeoidFileName = pFoundFilesPathList.GetAt(0).GetText();

                    siteSettings.WriteSetting(SettingKeys.CURRENT_PROJECT_GUID, SettingKeys.GEOID_FILE_PATH,
                                              m_LastCoordSystem.wzGeoidFileName);
                }
            }

            // Snake-grid systems need their parameter file: wzUkFileOne must name a .tfm file in
            // GeoDataDirectory, matched case-insensitively on the file name only, and is then
            // replaced by the full path. For example a stored name grid.TFM matches a file
            // Grid.tfm in that folder. A blank name or no match fails with the generic projection
            // error.
            if (m_LastCoordSystem.bSnakeGrid != 0)
            {
                String localizationGridFile;
                localizationGridFile = m_LastCoordSystem.wzUkFileOne;
                // Trimming makes a name made only of spaces count as empty.
                localizationGridFile = localizationGridFile.Trim();
                if (string.IsNullOrEmpty(localizationGridFile))
                {
                    errorMsg = SCS900Strings.Err_Projection;
                    return false;
                }

                IWorkflow workflowArgs =
                    WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.SITE_SELECT_LOCATION_FILE);
                workflowArgs.Args.GetData(AllSiteSettings.LocalizationFilePath);
                string localizationGridFilePath = string.Empty;
                // Directory.GetFiles throws when GeoDataDirectory does not exist, so that case
                // surfaces as an exception instead of a false return.
                string[] fileNames = Directory.GetFiles(GeoDataDirectory);

                foreach (var fileName in fileNames)
                {
                    // The first matching file wins and ends the search.
                    if (fileName.ToLower().EndsWith(".tfm") && localizationGridFile.Equals(Path.GetFileName(fileName), StringComparison.CurrentCultureIgnoreCase))
                    {
                        localizationGridFilePath = fileName;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(localizationGridFilePath) || !(localizationGridFile.Equals(Path.GetFileName(localizationGridFilePath), StringComparison.CurrentCultureIgnoreCase)))
                {
                    errorMsg = SCS900Strings.Err_Projection;
                    return false;
                }

                m_LastCoordSystem.wzUkFileOne = localizationGridFilePath;
                // For snake grids the zone name is taken from the record name read from the DC.
                m_LastCoordSystem.wzZoneName = m_LastCoordSystem.wzRecordName;
            }

            // PreLoadCoordinateSystem receives the structure by reference and may adjust it; its
            // failure is the one step here whose message comes from the library's last error
            // through GetErrorMessage, which names missing geoid, datum, projection or shift-grid
            // files.
            if (!m_ProjectionEngine.PreLoadCoordinateSystem(ref m_LastCoordSystem))
            {
                ConstProjectionNS.NorlavexProjectionError projError;
                int hResult;
                projError = m_ProjectionEngine.GetLastProjectionError(out hResult);
                errorMsg = GetErrorMessage(projError, hResult);
                return false;
            }

            // Loads the structure as left by the preload; a failure here reports only the generic
            // projection error.
            if (!m_ProjectionEngine.LoadCoordinateSystem(m_LastCoordSystem))
            {
                errorMsg = SCS900Strings.Err_Projection;
                return false;
            }

            // The structure is read back from the engine after loading, so the checks below use
            // what the engine actually loaded rather than m_LastCoordSystem.
            TDSPROJECTION_COORDSYSTEM_STRUCT coordinateSystemStructure = new TDSPROJECTION_COORDSYSTEM_STRUCT();
            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref coordinateSystemStructure);

            int azimuthFormat = WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IntValue;
            bool isDCSouthAzimuth = (coordinateSystemStructure.bSouthAzimuth == 1);
            // Azimuth direction must agree with the open work order: a south-azimuth system needs
            // SOUTH_AT_0_CLOCKWISE and a value of 0 needs NORTH_AT_0_CLOCKWISE. For example a DC
            // with bSouthAzimuth 1 opened in a work order set to NORTH_AT_0_CLOCKWISE fails with
            // Err_AzimuthOrGridDirectionNotMatch, and m_IsCalibrated is not set.
            if ((isDCSouthAzimuth && azimuthFormat != (int)AzimuthFormats.SOUTH_AT_0_CLOCKWISE) ||
                (coordinateSystemStructure.bSouthAzimuth == 0 && azimuthFormat != (int)AzimuthFormats.NORTH_AT_0_CLOCKWISE))
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            // Grid orientation is compared only when both flags are set (needs
            // SOUTH_AT_0_WEST_AT_90_CLOCKWISE) or both are clear (needs
            // NORTH_AT_0_EAST_AT_90_CLOCKWISE); a system with only one of the two flags set passes
            // without a grid check.
            if (coordinateSystemStructure.bSouthGrid == 1 && coordinateSystemStructure.bWestGrid == 1 &&
                WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != (int)GridCoordinate.SOUTH_AT_0_WEST_AT_90_CLOCKWISE)
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            if (coordinateSystemStructure.bSouthGrid == 0 && coordinateSystemStructure.bWestGrid == 0 &&
                WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != (int)GridCoordinate.NORTH_AT_0_EAST_AT_90_CLOCKWISE)
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            // Reached only after every load step and every work-order check has passed.
            m_IsCalibrated = true;
            return true;
        }

        public bool ReloadCalibrationFromDcFile()
        {
            // Reloading needs a previously loaded system. The engine receives m_LastCoordSystem
            // again, so any datum shift stored there by SetRtxDatumShift is part of what is
            // passed.
            if (!m_IsCalibrated)
                return false;

            // Same preload-then-load pair as LoadCalibrationFromDC, without the file lookups or
            // the work-order checks.
            if (!m_ProjectionEngine.PreLoadCoordinateSystem(ref m_LastCoordSystem))
                return false;

            return m_ProjectionEngine.LoadCoordinateSystem(m_LastCoordSystem);
        }

        public bool PlaneToGeodeticCoordinate(double north, double east, double elevation, out double dLat, out double dLongi, out double dHeight)
        {
            // Outputs start at MISSING_VALUE so callers see the sentinel when either guard returns
            // false; after an engine call the outputs are whatever TransformCoordinate set.
            dLat = MISSING_VALUE;
            dLongi = MISSING_VALUE;
            dHeight = MISSING_VALUE;

            // Requires m_IsCalibrated, which only LoadCalibrationFromDC, SelectGroupAndZone and
            // WriteCalibrationToDC set.
            if (!m_IsCalibrated)
                return false;

            if (m_ProjectionEngine == null)
                return false;

            // Converts from the engine's oriented north/east/elevation grid to WGS84 latitude,
            // longitude and ellipsoidal height.
            return (m_ProjectionEngine.TransformCoordinate(

                    NorlavexCoordinateTypes.tpdOrientatedNEE, north, east, elevation,
                    NorlavexCoordinateTypes.tpdWGS84LLH, out dLat, out dLongi, out dHeight));
        }

        public bool GeodeticToPlaneCoordinate(double dLat, double dLongi, double dHeight, out double north, out double east, out double elevation)
        {
            north = MISSING_VALUE;
            east = MISSING_VALUE;
            elevation = MISSING_VALUE;

            // Unlike PlaneToGeodeticCoordinate this checks only that an engine exists, not
            // m_IsCalibrated, so it also converts with an engine set up by
            // LocalizationInitialization or PreSelectGroupAndZone.
            if (m_ProjectionEngine == null)
                return false;

            return (m_ProjectionEngine.TransformCoordinate(
                        NorlavexCoordinateTypes.tpdWGS84LLH, dLat, dLongi, dHeight,
                        NorlavexCoordinateTypes.tpdOrientatedNEE, out north, out east, out elevation));
        }

        /// <summary>
        /// Gets Geoid data directory.
        /// </summary>
        public static string GeoDataDirectory
        {
            // Derives the geodata folder as a sibling of the project folder: the last character of
            // ProjectPath, expected to be a separator, is dropped, then everything after the last
            // remaining separator.
            get 
            {
                int index;
                string path = AllSiteSettings.ProjectPath;

                if (path == null)
                {
                    // A null project path gives this relative folder instead of a sibling path.
                    return "\\geodata\\";
                }

                // For example C:\Sites\Job1\ becomes C:\Sites\Job1, the last separator cuts it to
                // C:\Sites, and the result is C:\Sites\geodata\. An empty path, or one with no
                // separator before its last character, makes Substring throw.
                string p = path.Substring(0, path.Length - 1);
                index = p.LastIndexOf(Path.DirectorySeparatorChar);

                return p.Substring(0, index) + Path.DirectorySeparatorChar + "geodata" + Path.DirectorySeparatorChar;
            }
        }

        public void SetGeoDataDirectory()
        {
            // The load, localization and zone-selection methods call this before creating or using
            // their engine.
            m_ProjectionApp.SetGeodataDirectoryOverride(GeoDataDirectory);
        }

        /// <summary>
        /// Initializes the projection engine in preparation for controlled localization
        /// adjustments using normal transformations.
        /// </summary>
        /// <param name="dBaseLat"> Localization base latitude to be used.</param>
        /// <param name="dBaseLng"> Localization base longitude to be used.</param>
        /// <param name="dBaseHt"> Localization base height to be used.</param>
        /// <param name="dFalseNorth"> The false northing.</param>
        /// <param name="dFalseEast"> The false easting.</param>
        /// <param name="bSouthAzimuth"> True if the azimuth is measured from south.</param>
        /// <param name="bSouthGrid"> True if the coordinate system is using a southern grid.</param>
        /// <param name="bWestGrid"> True if the coordinate system is using a western grid.</param>
        /// <param name="ptrRecordName"> Name of the record.</param>
        /// <param name="dwBaseSetupGroup"> Setup point group ID.</param> 
        /// <param name="ptrGeoidName">Name of the geoid model.</param>
        /// <param name="ptrGeoidFileName">Full path and file name of the geoid model.</param>  
        /// <returns>Returns True if there is no error encountered, False otherwise.</returns>
        public bool LocalizationInitialization(double dBaseLat, double dBaseLng, double dBaseHt,
                                        double dFalseNorth, double dFalseEast, bool bSouthAzimuth,
                                        bool bSouthGrid, bool bWestGrid, string ptrRecordName, uint dwBaseSetupGroup,
                                        string ptrGeoidName, string ptrGeoidFileName)
        {
            // Localization starts from a blank engine, so the calibrated flag is cleared first and
            // stays false here even on success; none of the localization methods in this class set
            // it back.
            m_IsCalibrated = false;

            // Unlike LoadCalibrationFromDC, the DLL is not re-initialized here; only the engine is
            // replaced.
            if (m_ProjectionEngine != null)
            {
                m_ProjectionEngine.Dispose();
            }

            SetGeoDataDirectory();

            m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
            
            InvalidateRtxDatumShift();

            // Returns the engine's own result; when it is false the new engine still stays in
            // m_ProjectionEngine.
            return
               (m_ProjectionEngine.InitializeProjectionForLocalization(dBaseLat, dBaseLng, dBaseHt, dFalseNorth,
                                                                       dFalseEast, bSouthAzimuth,
                                                                       bSouthGrid, bWestGrid, ptrRecordName, dwBaseSetupGroup,
                                                                       ptrGeoidName, ptrGeoidFileName));
        }

        /// <summary>
        /// Clear control point lists in preparation for a localization process.
        /// </summary>        
        public void LocalizationClearControlPointList()
        {
            // Clearing control points also discards the stored RTX datum shift, even when no
            // engine exists.
            if (m_ProjectionEngine != null)
            {
                m_ProjectionEngine.LocalizationClearControlPointList();
            }

            InvalidateRtxDatumShift();
        }

        /// <summary>
        /// Removes a control point from the list. 
        /// </summary>
        /// <param name="pointName">The point to remove.</param>
        public void LocalizationRemovePointFromControlPointList(string pointName)
        {
            // There is no return value, so a call without an engine simply has no effect.
            if (m_ProjectionEngine != null)
            {
                m_ProjectionEngine.LocalizationRemovePointFromControlPointList(pointName);
            }
        }

        /// <summary>
        /// Add a control point into the list of current control points for localization.
        /// </summary>
        /// <param name="pointName">Name of the point.</param>
        /// <param name="dNorth">Meters in the base north coordinate.</param>
        /// <param name="dEast">Meters in the base east coordinate.</param>
        /// <param name="dElev">Meters in the base elevation.</param>
        /// <param name="dLat">WGS84 latitude (in radians)</param>
        /// <param name="dLng">WGS84 longitude (in radians)</param>
        /// <param name="dHt">WGS84 height above ellipsoid(in meters)</param>
        /// <param name="eDim">Dimensionality of localization point(horizontal, vertical, or both)</param>
        public void LocalizationAddPointToControlPointList(string pointName,
                                                            double dNorth, double dEast, double dElev,
                                                            double dLat, double dLng, double dHt,
                                                            ProjectionLocalizationDimension eDim)
        {
            if (m_ProjectionEngine != null)
            {
                // The dimension is cast by numeric value between the two enumerations, so
                // ProjectionLocalizationDimension must keep the same values as
                // NorlavexLocalizationDimension.
                m_ProjectionEngine.LocalizationAddPointToControlPointList(pointName, dNorth, dEast, dElev,
                                                                        dLat, dLng, dHt, (NorlavexLocalizationDimension)eDim);
            }
        }

        /// <summary>
        /// Sets the localization dimension of the control point specified.
        /// </summary>
        /// <param name="dwIndex">Index of the point dimension to change.</param>
        /// <param name="eDim">Dimensionality of localization point.</param>
        /// <returns>Returns False if there is an error, True if there is no 
        /// error encountered.</returns>
        public bool LocalizationSetControlPointDimension(uint dwIndex, ProjectionLocalizationDimension eDim)
        {
            if (m_ProjectionEngine == null)
            {
                return false;
            }

            // dwIndex counts into the engine's control list, whose size
            // LocalizationGetNumberOfControlPointsInList reports; the dimension is cast by value
            // as in the add method.
            return m_ProjectionEngine.LocalizationSetControlPointDimension(dwIndex, (NorlavexLocalizationDimension)eDim);
        }

        /// <summary>
        /// Adjusts horizontal position of input in the control scene. 
        /// </summary>

        public bool LocalizationAdjustHorizontalOnly(out Brimeto.SCS900.Framework.Data.NorlavexProjectionError errorCode)
        {
            // errorCode keeps its default on success and when no engine exists; it is only read
            // from the engine after a failed adjustment.
            errorCode = default(Brimeto.SCS900.Framework.Data.NorlavexProjectionError);

            if (m_ProjectionEngine == null)
            {
                return false;
            }

            
            // The fixed-scale option from the GPS settings is pushed to the engine before every
            // horizontal adjustment, so a changed setting applies to the next run.
            m_ProjectionEngine.LocalizationSetFixedScaleTransform(WorkflowArgs.GPSSettingsArgs.UseFixedScale.BoolValue);
            if (m_ProjectionEngine.LocalizationAdjustHorizontalOnly())
            {
                return true;
            }

            int hResult = 0;
            // The library's error is cast by numeric value into the framework's
            // NorlavexProjectionError, and the HRESULT is discarded.
            errorCode = (Brimeto.SCS900.Framework.Data.NorlavexProjectionError)m_ProjectionEngine.GetLastProjectionError(out hResult);
            return false;
        }

        /// <summary>
        /// Adjusts vertical position of input in the control scene.
        /// </summary>
        public bool LocalizationAdjustVerticalOnly(out Brimeto.SCS900.Framework.Data.NorlavexProjectionError errorCode)
        {
            errorCode = default(Brimeto.SCS900.Framework.Data.NorlavexProjectionError);

            if (m_ProjectionEngine == null)
            {
                return false;
            }

            // A tilt-plane point count of 0 tells the engine never to tilt the plane; any other
            // count, including a negative one, is passed on as the number of points.
            switch (WorkflowArgs.GPSSettingsArgs.NumPtTiltPlane.IntValue)
            {
                case 0:
                    m_ProjectionEngine.LocalizationSetNeverTilePlane(true);
                    break;
                default:
                    m_ProjectionEngine.LocalizationSetNumPtTiltPlane(WorkflowArgs.GPSSettingsArgs.NumPtTiltPlane.IntValue);
                    break;
            }
            if (m_ProjectionEngine.LocalizationAdjustVerticalOnly())
            {
                return true;
            }

            int hResult = 0;
            errorCode = (Brimeto.SCS900.Framework.Data.NorlavexProjectionError)m_ProjectionEngine.GetLastProjectionError(out hResult);
            return false;
        }

        /// <summary>
        /// Adjusts horizontal and vertical positions of input in the control scene.
        /// </summary>
        public bool LocalizationAdjustHorizontalAndVertical(out Brimeto.SCS900.Framework.Data.NorlavexProjectionError errorCode)
        {
            errorCode = default(Brimeto.SCS900.Framework.Data.NorlavexProjectionError);

            if (m_ProjectionEngine == null)
            {
                return false;
            }

            // Both the fixed-scale setting and the tilt-plane setting are applied before the
            // combined adjustment.
            m_ProjectionEngine.LocalizationSetFixedScaleTransform(WorkflowArgs.GPSSettingsArgs.UseFixedScale.BoolValue);

            switch (WorkflowArgs.GPSSettingsArgs.NumPtTiltPlane.IntValue)
            {
                case 0:
                    m_ProjectionEngine.LocalizationSetNeverTilePlane(true);
                    break;
                default:
                    // Clears a never-tilt flag left by an earlier call with a count of 0 before
                    // the count is set.
                    m_ProjectionEngine.LocalizationSetNeverTilePlane(false);
                    m_ProjectionEngine.LocalizationSetNumPtTiltPlane(WorkflowArgs.GPSSettingsArgs.NumPtTiltPlane.IntValue);
                    break;
            }
            if (m_ProjectionEngine.LocalizationAdjustHorizontalAndVertical())
            {
                return true;
            }

            int hResult = 0;
            errorCode = (Brimeto.SCS900.Framework.Data.NorlavexProjectionError)m_ProjectionEngine.GetLastProjectionError(out hResult);
            return false;
        }

        /// <summary>
        /// Use the results of a localization to change the base coordinate system.
        /// </summary>
        /// <param name="siteName">The new name of the cs record.</param>
        /// <param name="zoneGroupName">The new name of the zone group.</param>
        /// <param name="dwSetupGroup">The new setup group ID value for the base coordinate.</param>
        public bool LocalizationApplyAdjustmentToCoordinateSystem(string siteName, string zoneGroupName,
                                                                    uint dwSetupGroup)
        {
            if (m_ProjectionEngine == null)
            {
                return false;
            }

            // Applies the engine's current localization result to its coordinate system under the
            // given names; m_IsCalibrated is left as it is.
            return m_ProjectionEngine.LocalizationApplyAdjustmentToCoordinateSystem(siteName, zoneGroupName,
                                                                                    dwSetupGroup);
        }

        /// <summary>
        /// Gets number of localization points in control list.
        /// </summary>
        /// <param name="numControl">Total number of points in control list.</param>
        public bool LocalizationGetNumberOfControlPointsInList(out uint numControl)
        {
            // numControl is 0 when no engine exists, together with a false return.
            numControl = 0;

            if (m_ProjectionEngine == null)
            {
                return false;
            }

            return m_ProjectionEngine.LocalizationGetNumberOfControlPointsInList(out numControl);
        }

        /// <summary>
        /// Returns the name of a point in the localization control list. Dimension is available
        /// via LocalizationGetControlPoint.
        /// </summary>
        /// <param name="dwIndex">Index n in the setup point list.</param>
        /// <param name="pointName">Receives the control point name.</param>
        public bool LocalizationGetControlPointName(uint dwIndex, StringBuilder pointName)
        {
            if (m_ProjectionEngine == null)
            {
                return false;
            }

            // The first call passes a size of 0 to ask the engine how large a buffer the name
            // needs; a size of 0 is treated as failure and leaves the caller's builder unchanged.
            uint uiSize = this.m_ProjectionEngine.LocalizationGetControlPointName(dwIndex, pointName, 0);
            if (uiSize == 0)
            {
                return false;
            }

            // The second call fills a builder sized from the first call, and its text is appended,
            // so any text already in pointName stays in front of the name.
            StringBuilder pointNameBuffer = new StringBuilder((int) uiSize);
            this.m_ProjectionEngine.LocalizationGetControlPointName(dwIndex, pointNameBuffer, uiSize);
            pointName.Append(pointNameBuffer);
            return true;
        }

        /// <summary>
        /// Gets a control point in the localization control list.
        /// </summary>
        /// <param name="dwIndex">Index n in the setup point list.</param>
        /// <param name="dNorth">Northing (towards grid north ) in meters.</param>
        /// <param name="dEast">Easting (towards grid east)in meters.</param>
        /// <param name="dElev">Elevation (orthometric height) in meters.</param>
        /// <param name="dLat">WGS84 latitude (in radians).</param>
        /// <param name="dLng">WGS84 longitude (in radians).</param>
        /// <param name="dHt">Height (in meters) above the WGS84 ellipsoid.</param>
        /// <param name="eDim">Dimensionality of localization point(horizontal, vertical, or both).</param>
        public bool LocalizationGetControlPoint(uint dwIndex,                                              
                                                out double dNorth, out double dEast, out double dElev,
                                                out double dLat, out double dLng, out double dHt, 
                                                out ProjectionLocalizationDimension eDim)
        {
            bool flag;
            int dim = 0;      
            // Unlike the name accessor above there is no null check, so an engine must exist; the
            // dimension comes back as an int and is cast by value to
            // ProjectionLocalizationDimension.
            flag = m_ProjectionEngine.LocalizationGetControlPoint(dwIndex, out dNorth, out dEast, out dElev,
                                                                     out dLat, out dLng, out dHt, out dim);
            eDim = (ProjectionLocalizationDimension) dim;
            return flag;
        }

        /// <summary>
        /// Gets the results for a control point.
        /// </summary>
        /// <param name="dwIndex">Index n in the setup point list</param>
        /// <param name="dRmsN">Output RMS of north vector.</param>
        /// <param name="dRmsE">Output RMS of east vector.</param>
        /// <param name="dRmsV">Output RMS of vertical vector.</param>
        /// <param name="eDim">Dimensionality of localization point(horizontal, vertical, or both).</param>
        /// <returns>Returns False if there is an error, True if there is no error encountered</returns>
        public bool LocalizationGetControlPointResiduals(uint dwIndex, 
                                                         out double dRmsN, out double dRmsE, out double dRmsV,
                                                         out ProjectionLocalizationDimension eDim)
        {
            bool flag;
            int dim =0;
            // Same pattern as LocalizationGetControlPoint: it needs an engine and casts the int
            // dimension by value.
            flag = m_ProjectionEngine.LocalizationGetControlPointResiduals(dwIndex, out dRmsN, out dRmsE, out dRmsV, out dim);
            eDim = (ProjectionLocalizationDimension) dim;
            return flag;
        }

        /// <summary>
        /// Gets results from horizontal adjustment.
        /// </summary>
        public bool LocalizationGetResultsHorizontal(out double dOriginNorth, out double dOriginEast,
                                                    out double dTranslateNorth, out double dTranslateEast,
                                                    out double dRotation, out double dScale,
                                                    out double dRmsN, out double dRmsE)
        {
            // Straight pass-through to the engine; this and the vertical results accessor both
            // need an existing engine.
            return m_ProjectionEngine.LocalizationGetResultsHorizontal(out dOriginNorth, out dOriginEast,
                                                    out dTranslateNorth, out dTranslateEast,
                                                    out dRotation, out dScale,
                                                    out dRmsN, out dRmsE);
        }

        /// <summary>
        /// Gets results from vertical adjustment.
        /// </summary>
        public bool LocalizationGetResultsVertical(out double dOriginNorth, out double dOriginEast,
                                                    out double dConstantSeparation,
                                                    out double dSlopeNorth, out double dSlopeEast,
                                                    out double dRmsVertical)
        {
            return m_ProjectionEngine.LocalizationGetResultsVertical(out dOriginNorth, out dOriginEast,
                                        out dConstantSeparation, out dSlopeNorth, out dSlopeEast,
                                        out dRmsVertical);
        }


        public bool WriteStationSetupToDC(string dcFileName,
                                          List<string> controlPointNames,
                                          bool bCurrentTraverseDataOnly)
        {
            TraverseSiteSettings currentSettings = new TraverseSiteSettings();

            // Export settings are taken from the open work order's units, azimuth format, grid
            // orientation and angle units, then handed to the overload that takes settings.
            currentSettings.SurveyUnits = (SurveyUnits)WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue;

            currentSettings.AzimuthFormats = (AzimuthFormats)WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IntValue;

            // The record writers below take their scale factors from the instrument interface, not
            // from this field.
            currentSettings.ScaleFactor = 1.0;

            currentSettings.GridCoordinate = (GridCoordinate)WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue;

            currentSettings.AngleUnits = (AngleUnits)WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.IntValue;

            return WriteStationSetupToDC(dcFileName, controlPointNames, bCurrentTraverseDataOnly, currentSettings);
        }

        public bool WriteStationSetupToDC(string dcFileName,
                                          List<string> controlPointNames,
                                          bool bCurrentTraverseDataOnly, 
                                          TraverseSiteSettings siteSettings)
        {
            CDcFile DsFile = new CDcFile();

            bool ret;

            // A failed Create returns false at once, before any record is written.
            if (!DsFile.Create(new CStringWrapper() { Text = dcFileName }))
            {
                return false;
            }

            // Header, job, COGO, note and calibration records are written first; traverse records
            // follow only when that step reports success.
            ret = CreateHdrRecord(DsFile, siteSettings);

            if (ret)
            {
                // The all-stations flag is true for a current-traverse export or when the export
                // setting asks for all stations; CreateTraverseRecords ignores it in the
                // current-traverse case, which selects records by traverse group instead.
                bool bAllStations = bCurrentTraverseDataOnly || WorkflowArgs.ExportMeasureDataWorkflowArgs.ExportAllStationsToDC.BoolValue;

                ret = CreateTraverseRecords(DsFile, bAllStations, controlPointNames, bCurrentTraverseDataOnly);
            }

            // The file is closed and disposed whether or not the records were written, and the
            // result of the record writers is returned.
            DsFile.Close();

            DsFile.Dispose();

            return ret;
        }

        private bool CreateHdrRecord(CDcFile file, TraverseSiteSettings settings)
        {
            var hdr = new tDC_HDRRecord();
            tDC_JOBRecord jobRecord;
            tDC_COGOSETTINGSRecord cogoSettingsRecord;
            tDC_NOTERecord noteRecord;

            noteRecord = new tDC_NOTERecord();
            cogoSettingsRecord = new tDC_COGOSETTINGSRecord();
            jobRecord = new tDC_JOBRecord();

            SurveyUnits units;
            AngleUnits angles;
            AzimuthFormats azimuthStyle;
            GridCoordinate gridType;

            units = settings.SurveyUnits;
            angles = settings.AngleUnits;
            azimuthStyle = settings.AzimuthFormats;
            gridType = settings.GridCoordinate;

            // Distance units map one to one; any other SurveyUnits value leaves iDistanceUnit at
            // the record's initial value, and the same holds for the angle-unit switch below.
            switch (units)
            {
                case SurveyUnits.USUAL_METER:
                    hdr.iDistanceUnit = tLength.eMeters;
                    break;
                case SurveyUnits.US_FEET:
                    hdr.iDistanceUnit = tLength.eFeet;
                    break;
                case SurveyUnits.US_SURVEY_FEET:
                    hdr.iDistanceUnit = tLength.eUSFeet;
                    break;
            }

            switch (angles)
            {
                case AngleUnits.DEGREE:
                    hdr.iAngleUnit = tAngle.eDegrees;
                    break;
                case AngleUnits.GON:
                    hdr.iAngleUnit = tAngle.eGons;
                    break;
            }

            // Temperature is Fahrenheit only when chosen, otherwise Celsius; pressure maps
            // millibar and inches of mercury and falls back to millimetres of mercury for any
            // other value.
            switch (WorkflowArgs.AtmosphericCorrectionsArgs.TemperatureUnit.IntValue)
            {
                case (int)TemperatureUnits.FAHRENHEIT:
                    hdr.iTemperatureUnit = tTemperature.eFahrenheit;
                    break;
                default:
                    hdr.iTemperatureUnit = tTemperature.eCelsius;
                    break;
            }

            switch (WorkflowArgs.AtmosphericCorrectionsArgs.PressureUnit.IntValue)
            {
                case (int)PressureUnits.MBAR:
                    hdr.iPressureUnit = tPressure.eMBar;
                    break;
                case (int)PressureUnits.INCH_HG:
                    hdr.iPressureUnit = tPressure.eInchMg;
                    break;
                default:
                    hdr.iPressureUnit = tPressure.eMmHg;
                    break;
            }

            hdr.sVersionNumber.SetText(ConstDataManagementLib.DC_HEADER_VERSION);

            // The do/while(false) block runs exactly once and only groups the job and date fields.
            do
            {
                hdr.iAnglesLeftRight = tDirection.eRight;
                string date, time;

                // The job identifier is the selected work order's string value.
                jobRecord.sJobIdentifier.SetText(WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue);

                DateTime now = DateTime.Now;
                // Local time is written as yyyy.MM.dd, two spaces, then the time string.
                date = now.ToString("yyyy.MM.dd");
                time = now.ToString("hh:mm:ss");

                hdr.sDate.SetText(date + "  " + time);

                // Correction flags are written as 2 when the matching setting is on and 1 when it
                // is off; the atmospheric correction flag is always 2.
                jobRecord.iAtmosCorrection = 2;
                jobRecord.iSeaLevelCorrection = (WorkflowArgs.AtmosphericCorrectionsArgs.ApplyMSLCorrection.BoolValue ? 2 : 1);
                jobRecord.iCurveAndRefCorrection = (WorkflowArgs.AtmosphericCorrectionsArgs.ApplyCnRCorrection.BoolValue ? 2 : 1);
                hdr.iCoordPromptOption = tOrder.eN_E_Elev;
            }
            while (false);



            bool southGrid = false, westGrid = false, southAzimuth = false;

            // Azimuth and grid flags come from the settings passed in, not from the engine: a grid
            // is south when it is one of the two south-at-0 orientations and west when it is one
            // of the two west-at-90 orientations.
            southAzimuth = (azimuthStyle == AzimuthFormats.SOUTH_AT_0_CLOCKWISE);
            southGrid = (gridType == GridCoordinate.SOUTH_AT_0_EAST_AT_90_COUNTER || gridType == GridCoordinate.SOUTH_AT_0_WEST_AT_90_CLOCKWISE);
            westGrid = (gridType == GridCoordinate.NORTH_AT_0_WEST_AT_90_COUNTER || gridType == GridCoordinate.SOUTH_AT_0_WEST_AT_90_CLOCKWISE);

            //cogo
            cogoSettingsRecord.iAzimuthDirection = (southAzimuth ? 2 : 1);

            // Orientation codes: south and west give 2, south only 4, west only 3, neither 1. For
            // example SOUTH_AT_0_EAST_AT_90_COUNTER is south but not west and gives 4;
            // WriteDCFileHeader uses the same mapping.
            if (southGrid && westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 2;
            }
            else if (southGrid && !westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 4;
            }
            else if (!southGrid && westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 3;
            }
            else
            {
                cogoSettingsRecord.iGridOrientation = 1;
            }

            string ver = GCDocumentManager.Instance.Application.ProgramVersion.ToString();

            // The program version is formatted into the note record's text.
            noteRecord.sNote.SetText(String.Format(SCS900Strings.NoteRecordInfo, ver));

            // Records are written in sequence: header, job, COGO settings, note, then the
            // scale-only calibration.
            file.WriteHeaderRecord(hdr);

            file.WriteJobRecord(jobRecord);

            file.WriteCOGOSettingsRecord(cogoSettingsRecord);

            file.WriteNoteRecord(noteRecord);

            // The calibration carries the instrument's scale factor as read at export time.
            WriteCalibration(file, Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetScaleFactor());

            return true;
        }

        private bool MoveLineToEndOfFile(string fileName, bool moveToEnd, out int timeSize)
        {
            // Rewrites only the first line of the file through a temporary file and copies every
            // other line unchanged; timeSize returns one digit read from the rewritten first line.
            string tempFile = Path.GetTempFileName();

            StreamReader input = new StreamReader(fileName);

            StreamWriter output = new StreamWriter(tempFile, false, Encoding.Default);

            // The file must have a first line; an empty file yields null here and the string
            // operations below throw.
            string line = input.ReadLine();

            if (moveToEnd)
            {
                // When moveToEnd is set and the line starts with the literal prefix followed by
                // two digits, those digits are parsed; a value below 11 replaces the 16 characters
                // from index 4 with STATION_POINT_NAME_INVISIBLE. For example digits 08 trigger
                // the replacement and 12 do not.
                Match matchResult = Regex.Match(line, @"^H1234567812345678C01(?<length>[0-9]{2})", RegexOptions.None);

                if (matchResult.Success)
                {
                    uint i = uint.Parse(matchResult.Groups["length"].Value);
                    if (i < 11)
                    {
                        line = line.Remove(4, 16);

                        line = line.Insert(4, ConstSCS900DataManagementLib.STATION_POINT_NAME_INVISIBLE);
                    }
                }
            }

            // The 16 characters from index 24 are replaced by the 8-character UTC time HH.mm.ss,
            // so everything after that point moves 8 characters left.
            line = line.Remove(24, 16);

            line = line.Insert(24, DateTime.UtcNow.ToString("HH.mm.ss"));

            // Index 41 is read after both edits, from the shortened line; a non-digit there makes
            // Convert.ToInt32 throw. WriteRtxDatumShiftToDc turns this digit into a SurveyUnits
            // value by subtracting one.
            timeSize = Convert.ToInt32(line.Substring(41, 1));

            output.WriteLine(line);

            while ((line = input.ReadLine()) != null)
                output.WriteLine(line);

            output.Close();

            input.Close();

            // The original is deleted and the temporary file is moved into its place under the
            // same name.
            File.Delete(fileName);

            File.Move(tempFile, fileName);

            // Always returns true; failures surface as exceptions instead.
            return true;
        }

        private bool WriteCalibration(CDcFile file, double scaleFactor)
        {
            // Writes a scale-only calibration: a local ellipsoid with radius and flattening at
            // MISSING_VALUE, a pjScaleOnly projection carrying only the scale factor, and a
            // scale-only coordinate system whose names are the invalid-field string.
            tDC_LOCAL_ELLIPSOIDRecord localEllipsoid = new tDC_LOCAL_ELLIPSOIDRecord();

            localEllipsoid.dEarthRadius = MISSING_VALUE;

            localEllipsoid.dFlattening = MISSING_VALUE;

            file.WriteLocEllipsoidRecord(localEllipsoid);

            tDC_PROJECTIONRecord projectionRecord = new tDC_PROJECTIONRecord();

            projectionRecord.eProjType = eDcProjectionType.pjScaleOnly;

            projectionRecord.dScaleFactor = scaleFactor;

            // Every position and orientation field of the projection stays at MISSING_VALUE, so
            // the scale factor is the only value the projection carries.
            projectionRecord.dLat = MISSING_VALUE;

            projectionRecord.dLong = MISSING_VALUE;

            projectionRecord.dOrientation1 = MISSING_VALUE;

            projectionRecord.dOrientation2 = MISSING_VALUE;

            projectionRecord.dOriginEast = MISSING_VALUE;

            projectionRecord.dOriginElevation = MISSING_VALUE;

            projectionRecord.dOriginHeight = MISSING_VALUE;

            projectionRecord.dOriginNorth = MISSING_VALUE;

            file.WriteProjectionRecord(projectionRecord);

            tDC_COORDINATE_SYSTEMRecord coordsys = new tDC_COORDINATE_SYSTEMRecord();

            coordsys.eCoordOption = eDcCoordSystemOption.csScaleOnly;

            coordsys.sDatumName.SetText(ConstDataManagementLib.INV_FIELD_VALUE_STRING);

            coordsys.sSystemName.SetText(ConstDataManagementLib.INV_FIELD_VALUE_STRING);

            coordsys.sZoneName.SetText(ConstDataManagementLib.INV_FIELD_VALUE_STRING);

            file.WriteCoordSystemRecord(coordsys);

            // Always returns true; the results of the write calls are not checked.
            return true;
        }

        private bool CreateTraverseRecords(CDcFile file, bool isAllStationsChecked,
                                           List<string> controlPointNames,
                                           bool isCurrentTraverseOnly)
        {
            tDC_GRID_POSITIONRecord terminalPt;
            string ctrlName;
            string terminalPtName;
            bool b;
            // Every distance, coordinate and height written below passes through this converter.
            IConverter dConverter =Converters.Instance.GetConverter(ConverterTypes.DOUBLE_CONVERTER);
            List<ITsSetupRecord> setupRecords = new List<ITsSetupRecord>();

            // Selects setups: for the current traverse only, the active records of the last
            // traverse setup group; otherwise every station setup when all stations are requested,
            // or only the last one. For example with 5 setups and all stations off, only index 4
            // is loaded.
            if (isCurrentTraverseOnly)
            {
                int numberOfGroups = SCS900ShapeObjectDB.Instance.NumberOfTsTraverseSetupGroups;
                setupRecords.AddRange(SCS900ShapeObjectDB.Instance.LoadActiveTsTraverseSetupRecords(numberOfGroups - 1));
            }
            else
            {
                int numberOfSetups = SCS900ShapeObjectDB.Instance.StationSetupTotalCount;
                // No station setups means nothing to write, which counts as success.
                if (numberOfSetups == 0)
                {
                    return true;
                }

                for (int i = isAllStationsChecked ? 0 : numberOfSetups - 1;
                    i < numberOfSetups;
                    i++)
                {
                    var setupRec = SCS900ShapeObjectDB.Instance.LoadTsStationSetupRecord(i);
                    setupRecords.Add(setupRec);
                }
            }

            // b carries the result of the latest write; the first failure stops all further
            // writing.
            b = true;
            // Names already written as position records, kept across all setups, so a point shared
            // by several setups is exported only once.
            List<string> controlNameList = new List<string>();
            for (int i = 0; i < setupRecords.Count; i++)
            {
                ITsSetupRecord setupRecord = setupRecords[i];
                // Null setup records are skipped.
                if (setupRecord == null)
                {
                    continue;
                }

                int setupPtCount = setupRecord.SetupPointCount;
                // index array for non-setup pts to be exported; first member is back sight
                List<int> ptIndexArray = new List<int>(setupPtCount);
                int shotCount = 0;
                int stationIndex = -1;
                int backsightIndex = -1;
                double stnHR = 0.0;
                // Scans the setup's points: points marked not exported are skipped, the first
                // station or traverse point becomes the station, the first backsight goes to the
                // front of ptIndexArray, and every other point is appended. For example subtypes
                // station, backsight, foresight, foresight give stationIndex 0 and ptIndexArray
                // [1, 2, 3].
                for (int j = 0; j < setupPtCount; j++)
                {
                    // shotCount is passed by reference to every point fetch, so after each call it
                    // holds the count that fetch reported.
                    JOB_TS_SETUP_POINT jobTsSetup = setupRecord.TempTsStationSetupPoint(j, ref shotCount);
                    stnHR = jobTsSetup.dHA;
                    if (jobTsSetup.ePointRecSubType == jobPointSubType.jobTSP_TS_STA_NOT_EXPORTED)
                        continue;

                    if (stationIndex < 0 &&
                        (jobTsSetup.ePointRecSubType == jobPointSubType.jobTSP_TS_STA_STATION ||
                        jobTsSetup.ePointRecSubType == jobPointSubType.jobTSP_TS_TRAVERSE))
                    {
                        stationIndex = j;
                        continue;
                    }
                    if (backsightIndex < 0 && jobTsSetup.ePointRecSubType == jobPointSubType.jobTSP_TS_STA_BACKSIGHT)
                    {
                        backsightIndex = j;
                        ptIndexArray.Insert(0, backsightIndex);
                    }
                    else
                        ptIndexArray.Add(j);
                }

                // A setup without both a station and a backsight is skipped entirely.
                if (stationIndex < 0 || backsightIndex < 0)
                    continue;


                JOB_TS_SETUP_POINT stnSetupPoint = setupRecord.TempTsStationSetupPoint(stationIndex, ref shotCount);

                JOB_TS_SETUP_POINT bsSetupPoint = setupRecord.TempTsStationSetupPoint(backsightIndex, ref shotCount);

                // The do/while(false) block runs once so that a failed write can break out of it
                // and still reach UnloadTsSetup below.
                do
                {
                    #region Export control pts

                    // Each non-station point, backsight first, is written as a grid position
                    // record from its design coordinates unless its name was already written.
                    for (int j = 0; j < ptIndexArray.Count; j++)
                    {
                        JOB_TS_SETUP_POINT currentSetupPt = setupRecord.TempTsStationSetupPoint(ptIndexArray[j], ref shotCount);

                        stnHR = currentSetupPt.dHA;
                        ctrlName = currentSetupPt.wzPointName;

                        bool exportCtrlName = true;

                        if (controlNameList.Count > 0)
                        {
                            for (int ctrlIndex = 0; ctrlIndex < controlNameList.Count; ctrlIndex++)
                            {
                                // String.Compare with ignoreCase true treats names that differ
                                // only in case, such as P1 and p1, as the same point.
                                if (String.Compare(controlNameList[ctrlIndex], ctrlName, true) == 0)
                                {
                                    exportCtrlName = false;
                                    break;
                                }

                            }
                        }

                        if (exportCtrlName)
                        {
                            tDC_GRID_POSITIONRecord controlPt = new tDC_GRID_POSITIONRecord();

                            controlPt.sDerivationCode.SetText(ConstDataManagementLib.CONTROL_POINT_DERIVATION_CODE);

                            controlPt.sPointID.SetText(ctrlName);

                            controlPt.sDescription.SetText(currentSetupPt.wzPointDescription);

                            // A name found in the caller's controlPointNames is classed as a
                            // global point, any other as a local point; both use grid coordinates
                            // with a known epoch.
                            controlPt.eClassification = (IsInControlPointList(ctrlName, controlPointNames) ?
                                                            eDcPointClass.Global_point_grid_epoch_known : eDcPointClass.Local_point_grid_epoch_known);

                            controlPt.dNorthing = (double)dConverter.Convert(currentSetupPt.dDesignN);

                            controlPt.dEasting = (double)dConverter.Convert(currentSetupPt.dDesignE);

                            controlPt.dElevation = (double)dConverter.Convert(currentSetupPt.dDesignElv);

                            // On a failed write b becomes false and the loop ends; the check after
                            // the loop then leaves the do block.
                            if (!(b = file.WritePositionRecord(controlPt)))
                                break;

                            controlNameList.Add(ctrlName);
                        }
                    }

                    if (!b)
                        break;

                    #endregion

                    #region Export terminal pt if terminal pt name is not null

                    // The station itself is written next under the same duplicate-name rule.
                    terminalPtName = stnSetupPoint.wzPointName;

                    bool exportTermName = true;

                    if (controlNameList.Count > 0)
                    {
                        for (int termIndex = 0; termIndex < controlNameList.Count; termIndex++)
                        {
                            if (string.Compare(controlNameList[termIndex], terminalPtName, true) == 0)
                            {
                                exportTermName = false;
                                break;
                            }
                        }
                    }
                    if (exportTermName)
                    {
                        terminalPt = new tDC_GRID_POSITIONRecord();

                        // A traverse station is written like a control point, with the control
                        // derivation code and design coordinates; any other station uses the
                        // terminal code and measured coordinates.
                        terminalPt.sDerivationCode.SetText(stnSetupPoint.ePointRecSubType != jobPointSubType.jobTSP_TS_TRAVERSE
                                                           ? ConstDataManagementLib.TERMINAL_POINT_DERIVATION_CODE
                                                           : ConstDataManagementLib.CONTROL_POINT_DERIVATION_CODE);

                        terminalPt.sPointID.SetText(terminalPtName);

                        terminalPt.sDescription.SetText(stnSetupPoint.wzPointDescription);

                        double northing = stnSetupPoint.ePointRecSubType != jobPointSubType.jobTSP_TS_TRAVERSE
                                              ? stnSetupPoint.dMeasuredN
                                              : stnSetupPoint.dDesignN;
                        double easting = stnSetupPoint.ePointRecSubType != jobPointSubType.jobTSP_TS_TRAVERSE
                                             ? stnSetupPoint.dMeasuredE
                                             : stnSetupPoint.dDesignE;
                        double elevation = stnSetupPoint.ePointRecSubType != jobPointSubType.jobTSP_TS_TRAVERSE
                                               ? stnSetupPoint.dMeasuredElv
                                               : stnSetupPoint.dDesignElv;

                        terminalPt.eClassification = (IsInControlPointList(terminalPtName, controlPointNames) ?
                                                     eDcPointClass.Global_point_grid_epoch_known : eDcPointClass.Local_point_grid_epoch_known);

                        terminalPt.dNorthing = (double)dConverter.Convert(northing);

                        terminalPt.dEasting = (double)dConverter.Convert(easting);

                        terminalPt.dElevation = (double)dConverter.Convert(elevation);

                        if (!(b = file.WritePositionRecord(terminalPt)))
                            break;
                        controlNameList.Add(terminalPtName);
                    }

                    #endregion
                    tDC_E0STNRecord station = new tDC_E0STNRecord();
                    station.sStationName.SetText(stnSetupPoint.wzPointName);
                    // The station record carries the converted instrument height and the
                    // instrument's current scale factor, with scale type 1.
                    station.dStationHeight = (double)dConverter.Convert(stnSetupPoint.dInstrumentHeight);
                    station.dScaleFactor = (double)Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetScaleFactor();
                    station.nScaleType = 1;

                    if (!(b = file.WriteStationRecord(station)))
                        break;

                    tDC_E1BKBRecord backSightData = new tDC_E1BKBRecord();
                    backSightData.sStationName.SetText(stnSetupPoint.wzPointName);
                    backSightData.sBacksightName.SetText(bsSetupPoint.wzPointName);

                    // An azimuth is computed only for the first record of a current-traverse
                    // export: the inverse from station to backsight design positions is adjusted
                    // for grid direction and converted. Every other setup writes MISSING_VALUE as
                    // the azimuth.
                    if (i == 0 && isCurrentTraverseOnly)
                    {
                        NLLocation stationLoc = new NLLocation(
                           stnSetupPoint.dDesignE, stnSetupPoint.dDesignN, stnSetupPoint.dDesignElv);
                        NLLocation backSightLoc = new NLLocation(
                           bsSetupPoint.dDesignE, bsSetupPoint.dDesignN, bsSetupPoint.dDesignElv);

                        double az;
                        stationLoc.Inverse(backSightLoc, out az);

                        az = Formatters.Instance.AdjustForGridDirection(az);

                        IConverter angleConverter1 = Converters.Instance.GetConverter(ConverterTypes.AZIMUTH_CONVERTER);

                        backSightData.dAzimuth = (double)angleConverter1.Convert(az);
                    }
                    else
                    {
                        backSightData.dAzimuth = MISSING_VALUE;
                    }

                    // This converter handles every horizontal and zenith angle written for the
                    // setup.
                    IConverter angleConverter = Converters.Instance.GetConverter(ConverterTypes.ANGLE_CONVERTER);

                    // With more than two shots, the backsight's repetition shots are averaged,
                    // face 1 readings into stnHA and all others into bsHA, each as a running mean
                    // after normalizing the two angles together. For example face 1 readings of
                    // 10, 12 and 14 degrees give 10, then (10*1+12)/2=11, then (11*2+14)/3=12.
                    if (shotCount > 2)
                    {
                        double stnHA = 0.0;
                        double bsHA = 0.0;

                        int nF1 = 0;
                        int nF2 = 0;
                        for (int k = 0; k < shotCount; k++)
                        {

                            // Only the backsight's repetition shots feed the two face readings.
                            JOB_REPETITION_SHOT rptShot = setupRecord.TempTsStationGetRepetitionShot(backsightIndex, k);
                            double currentHA = rptShot.dHA;

                            if (rptShot.eFaceType == jobTSFaceType.jobTS_FACE1)
                            {
                                NLMath.NormalizeAngles(ref stnHA, ref currentHA);
                                stnHA = NLMath.Mod2PI((stnHA * nF1 + currentHA) / (nF1 + 1));
                                nF1++;
                            }
                            else
                            {
                                NLMath.NormalizeAngles(ref bsHA, ref currentHA);

                                bsHA = NLMath.Mod2PI((bsHA * nF2 + currentHA) / (nF2 + 1));
                                nF2++;
                            }
                        }
                        // The two means become the face 1 and face 2 readings; a face with no
                        // shots stays at 0.0.
                        backSightData.dF1Reading = (double)angleConverter.Convert(NLMath.Mod2PI(stnHA));

                        backSightData.dF2Reading = (double)angleConverter.Convert(NLMath.Mod2PI(bsHA));
                    }
                    else
                    {
                        // With two or fewer shots only a face 1 reading is written, from stnHR,
                        // and the face 2 reading is MISSING_VALUE.
                        backSightData.dF1Reading = (double)angleConverter.Convert(NLMath.Mod2PI(stnHR));

                        backSightData.dF2Reading = MISSING_VALUE;
                    }

                    if (!(b = file.WriteBacksightRecord(backSightData)))
                        break;

                    #region Export D9 Record

                    // Instrument accuracies are read once per setup; the EDM accuracies are stored
                    // in millimetres and divided by 1000 below.
                    JOB_TOTAL_STATION_ACCURACY tsAcc = setupRecord.TempTSAccuracy();

                    double horzAngleErr = tsAcc.dHorzAngleAccuracy;

                    double vertAngleErr = tsAcc.dVertAngleAccuracy;

                    double reflectorlessErr = tsAcc.dDRSingleEDMAccuracyMM / 1000.0;

                    double prismErr = tsAcc.dPrismSingleEDMAccuracyMM / 1000.0;

                    // For each exported point a target record is written first, then its
                    // observations.
                    for (int j = 0; j < ptIndexArray.Count; j++)
                    {
                        JOB_TS_SETUP_POINT measuredSetupPt = setupRecord.TempTsStationSetupPoint(ptIndexArray[j], ref shotCount);

                        stnHR = measuredSetupPt.dHA;

                        tDC_TARGETRecord targetRec = new tDC_TARGETRecord();

                        double target_Height = measuredSetupPt.dTargetHeight;

                        targetRec.dTargetHeight = (double)dConverter.Convert(target_Height);

                        // Target info supplies the prism constant and the prism offset for the
                        // target record and for the slope-distance correction.
                        JOB_TS_SETUP_POINT_TARGET_INFO target_Info = setupRecord.TempTsStationSetupPointTargetInfo(ptIndexArray[j]);

                        targetRec.dPrismConstant = target_Info.dPrismConstant * 1000; // in mm.

                        targetRec.dPrismOffset = target_Info.dPrismOffset;

                        if (!(b = file.WriteTargetRecord(targetRec)))
                            break;

                        tDC_D9OBSERVATIONRecord ds = new tDC_D9OBSERVATIONRecord();
                        ds.sStationPoint.SetText(stnSetupPoint.wzPointName);

                        ds.sTargetPoint.SetText(measuredSetupPt.wzPointName);

                        ds.sFeatureCode.SetText(measuredSetupPt.wzPointDescription);

                        // The backsight observation is typed as a control point with missing
                        // epoch, every other target as a local point.
                        ds.ePointType = ptIndexArray[j] == backsightIndex ? eDcPointClass.Control_point_grid_epoch_missing : eDcPointClass.Local_point_grid_epoch_known;

                        // Fewer than two shots write one observation from the point's own angles
                        // and distance; two or more write one observation per repetition shot
                        // followed by a mean turned angle record. The face averaging above uses a
                        // threshold of more than two shots.
                        if (shotCount < 2)
                        {
                            ds.sDerivationCode.SetText(ConstDataManagementLib.BACKSIGHT_MEASUREMENT_DERIVATION_CODE);

                            ds.dHAngle = (double)angleConverter.Convert(measuredSetupPt.dHA);

                            ds.dZenith = (double)angleConverter.Convert(measuredSetupPt.dVA);

                            // The prism constant is subtracted from the slope distance unless it
                            // is MISSING_VALUE.
                            if (target_Info.dPrismConstant == MISSING_VALUE)
                            {
                                ds.dSlopeDistance = (double)dConverter.Convert(
                                                     measuredSetupPt.dSD);
                            }
                            else
                            {
                                ds.dSlopeDistance = (double)dConverter.Convert(
                                                   (measuredSetupPt.dSD - target_Info.dPrismConstant));
                            }

                            // Accuracy values equal to MISSING_VALUE are written unchanged, so the
                            // sentinel is not run through the converter.
                            ds.dHAngleError = (horzAngleErr != MISSING_VALUE) ?
                                               (double)angleConverter.Convert(horzAngleErr) : horzAngleErr;

                            ds.dZenithError = (vertAngleErr != MISSING_VALUE) ?
                                                (double)angleConverter.Convert(vertAngleErr) : vertAngleErr;

                            double linErr;

                            // The prism EDM accuracy is used unless the point's precision type is
                            // THREE_FORE_THREE_BACK, which takes the reflectorless accuracy.
                            linErr = measuredSetupPt.ePointPrecisionType != jobPrecisionType.jobTSP_OBSERV_PREC_THREE_FORE_THREE_BACK ?
                                           prismErr : reflectorlessErr;

                            if (linErr != MISSING_VALUE)
                                linErr = (double)dConverter.Convert(linErr);

                            ds.dSlopeDistanceError = linErr;

                            if (!(b = file.WriteObservationRecord(ds)))
                                break;
                        }
                        else//export more than 2 mean angle
                        {
                            // resultCount counts shots written, ret_err counts shots with a
                            // distance, and err_sum with err_count average the converted linear
                            // accuracy for the mean record.
                            int resultCount = 0;

                            int ret_err = 0;

                            double err_sum = 0.0;

                            int err_count = 0;

                            for (int j1 = 0; j1 < shotCount; j1++)
                            {
                                // Repetition shots are fetched by the point's index and the shot
                                // number, from 0 to shotCount - 1.
                                JOB_REPETITION_SHOT rptShot = setupRecord.TempTsStationGetRepetitionShot(ptIndexArray[j], j1);

                                // The same observation object is reused for every shot; each field
                                // is overwritten before its write, and the derivation code marks
                                // face 2 shots.
                                if (rptShot.eFaceType == jobTSFaceType.jobTS_FACE2)
                                {
                                    ds.sDerivationCode.SetText(ConstDataManagementLib.MEAN_FACE_2_DERIVATION_CODE);
                                }
                                else
                                {
                                    ds.sDerivationCode.SetText(ConstDataManagementLib.BACKSIGHT_MEASUREMENT_DERIVATION_CODE);
                                }

                                ds.dHAngle = (double)angleConverter.Convert(rptShot.dHA);

                                ds.dZenith = (double)angleConverter.Convert(rptShot.dVA);

                                if (target_Info.dPrismConstant == MISSING_VALUE)
                                {
                                    ds.dSlopeDistance = (double)dConverter.Convert(rptShot.dSD);
                                }
                                else
                                {
                                    ds.dSlopeDistance = (double)dConverter.Convert(rptShot.dSD - target_Info.dPrismConstant);
                                }

                                resultCount++;

                                if (rptShot.dSD != MISSING_VALUE)
                                {
                                    ret_err++;
                                }

                                ds.dHAngleError = (horzAngleErr != MISSING_VALUE) ?
                                                   (double)angleConverter.Convert(horzAngleErr) : horzAngleErr;

                                ds.dZenithError = (vertAngleErr != MISSING_VALUE) ?
                                                    (double)angleConverter.Convert(vertAngleErr) : vertAngleErr;

                                double linErr;

                                linErr = measuredSetupPt.ePointPrecisionType != jobPrecisionType.jobTSP_OBSERV_PREC_THREE_FORE_THREE_BACK ?
                                               prismErr : reflectorlessErr;
                                if (linErr != MISSING_VALUE)
                                {
                                    linErr = (double)dConverter.Convert(linErr);

                                    err_sum += linErr;
                                    err_count++;
                                }

                                ds.dSlopeDistanceError = linErr;

                                if (!(b = file.WriteObservationRecord(ds)))
                                    break;
                            }

                            if (!b)
                                break;

                            // The mean turned angle record uses the point's stored angles and
                            // distance, together with the shot counts gathered above.
                            tDC_MEAN_TURNED_ANGLERecord mean_TurnedAngleRecord = new tDC_MEAN_TURNED_ANGLERecord();

                            mean_TurnedAngleRecord.sPointName.SetText(measuredSetupPt.wzPointName);

                            mean_TurnedAngleRecord.sFeatureCode.SetText(measuredSetupPt.wzPointDescription);

                            mean_TurnedAngleRecord.sBacksightPointName.SetText(bsSetupPoint.wzPointName);

                            mean_TurnedAngleRecord.dMeanHA = (double)angleConverter.Convert(measuredSetupPt.dHA);

                            mean_TurnedAngleRecord.dMeanVA = (double)angleConverter.Convert(measuredSetupPt.dVA);

                            if (target_Info.dPrismConstant == MISSING_VALUE)
                            {
                                mean_TurnedAngleRecord.dMeanSD = (double)dConverter.Convert(measuredSetupPt.dSD);
                            }
                            else
                            {
                                mean_TurnedAngleRecord.dMeanSD = (double)dConverter.Convert(measuredSetupPt.dSD - target_Info.dPrismConstant);
                            }

                            mean_TurnedAngleRecord.iNumOfAngles = resultCount;

                            mean_TurnedAngleRecord.iNumOfDistances = ret_err;
                            mean_TurnedAngleRecord.dHAerror =
                                               (horzAngleErr != MISSING_VALUE) ? (double)angleConverter.Convert(horzAngleErr) : horzAngleErr;

                            mean_TurnedAngleRecord.dVAerror =
                                               (vertAngleErr != MISSING_VALUE) ? (double)angleConverter.Convert(vertAngleErr) : vertAngleErr;

                            // The distance error is the mean of the converted linear accuracies,
                            // for example three shots at 0.002 give 0.002; with none available it
                            // is MISSING_VALUE.
                            mean_TurnedAngleRecord.dSDerror = err_count == 0 ? MISSING_VALUE : err_sum / err_count;

                            if (!(b = file.WriteMeanTuredAngleRecord(mean_TurnedAngleRecord)))
                                break;
                        }
                    }

                    #endregion
                }
                while (false);

                // Each loaded setup is unloaded after writing, whether or not a write failed.
                setupRecord.UnloadTsSetup();

                if (!b)
                    break;

            }//end for
            // True when every write succeeded or nothing needed writing.
            return b;

        }

        public bool WriteCalibrationPointsToDC(string dcFileName)
        {
            CDcFile file = new CDcFile();

            if (!file.Create(new CStringWrapper() { Text = dcFileName }))
            {
                return false;
            }

            // The header reads azimuth and grid orientation from m_ProjectionEngine, so an engine
            // must exist before this call.
            WriteDCFileHeader(file);

            // Projection records are written with the fixed arguments shown; when that fails the
            // partly written file is closed and deleted.
            if (!m_ProjectionEngine.WriteProjectionRecordsToDCFile(file, 0, 0, (double)1, "", false))
            {
                string dcFile = dcFileName;

                file.Close();

                File.Delete(dcFile);

                return false;
            }

            // An antenna-height record of zero height, empty derivation code and method 1 is
            // written between the projection records and the calibration points.
            tDC_GPS_ANTHEIGHTRecord antennaHeightRecord = new tDC_GPS_ANTHEIGHTRecord();

            antennaHeightRecord.sDerivationCode.SetText("");

            antennaHeightRecord.dAntennaHeight = 0.0;

            antennaHeightRecord.iMethod = 1;

            file.WriteGpsAntHeightRecord(antennaHeightRecord);

            // The result of writing the calibration points is not checked; true is returned once
            // the file is closed.
            m_ProjectionEngine.WriteCalibrationPointsToDCFile(file, 0, 0);

            file.Close();

            return true;
        }

        public bool WriteCalibrationToDC(string dcFileName)
        {
            String[] fileNames;
            // Every .dc file in the site settings folder is removed before the new file is
            // written. Each gets a backup copy named with DC_FILE_EXTENTION appended unless such a
            // backup already exists, in which case the existing backup is kept and the original is
            // still deleted.
            fileNames = Directory.GetFiles(SiteSettings.Instance.FilePath);
            for (int i = 0; i < fileNames.Length; i++)
            {
                // The extension is matched without regard to case by lowering the name first.
                if (fileNames[i].ToLower().EndsWith(".dc"))
                {
                    String backupFileName = fileNames[i] + ConstSCS900DataManagementLib.DC_FILE_EXTENTION;
                    if (!File.Exists(backupFileName))//we should not overwrite the backup file specified by the user
                    {
                        File.Copy(fileNames[i], backupFileName);
                    }
                    File.Delete(fileNames[i]);
                }
            }

            CDcFile file = new CDcFile();

            if (!file.Create(new CStringWrapper() { Text = dcFileName }))
            {
                return false;
            }

            WriteDCFileHeader(file);

            // On failure the partly written file is closed and deleted, and m_IsCalibrated is left
            // unchanged.
            if (!m_ProjectionEngine.WriteProjectionRecordsToDCFile(file, 0, 0, (double)1, "", false))
            {
                file.Close();

                File.Delete(dcFileName);

                return false;
            }

            file.Close();

            // Writing the calibration marks this instance calibrated, which enables the
            // transformation and reload calls.
            m_IsCalibrated = true;


            // When no atmospheric correction option has been set, applying the scale factor is
            // switched off in the workflow settings.
            if (false == WorkflowArgs.AtmosphericCorrectionsArgs.CorrectionOptionSet.BoolValue)
            {
                WorkflowArgsQuickModifier WorkflowQuickModifier = WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(typeof(WorkflowArgs.AtmosphericCorrectionsArgs));
                WorkflowQuickModifier.SetBoolValue(WorkflowArgs.AtmosphericCorrectionsArgs.ApplyScaleFactor, false);
            }

            return true;
        }

        public void WriteDCFileHeader(CDcFile dcFile)
        {
            tDC_JOBRecord jobRecord;
            tDC_COGOSETTINGSRecord cogoSettingsRecord;
            tDC_NOTERecord noteRecord;
            var hdr = new tDC_HDRRecord();
            noteRecord = new tDC_NOTERecord();
            jobRecord = new tDC_JOBRecord();
            cogoSettingsRecord = new tDC_COGOSETTINGSRecord();
            // Units are fixed to metres and degrees, so the switches below always take their first
            // cases.
            SurveyUnits units = SurveyUnits.USUAL_METER;
            AngleUnits angles = AngleUnits.DEGREE;

            switch (units)
            {
                case SurveyUnits.USUAL_METER:
                    hdr.iDistanceUnit = tLength.eMeters;
                    break;
                case SurveyUnits.US_FEET:
                    hdr.iDistanceUnit = tLength.eFeet;
                    break;
                case SurveyUnits.US_SURVEY_FEET:
                    hdr.iDistanceUnit = tLength.eUSFeet;
                    break;
            }
            switch (angles)
            {
                case AngleUnits.DEGREE:
                    hdr.iAngleUnit = tAngle.eDegrees;
                    break;
                case AngleUnits.GON:
                    hdr.iAngleUnit = tAngle.eGons;
                    break;
            }
            hdr.sVersionNumber.SetText(ConstDataManagementLib.DC_HEADER_VERSION);
            do
            {
                string date, time;

                // Temperature and pressure are fixed to Celsius and millimetres of mercury, and
                // the job identifier is the invalid-field string.
                hdr.iTemperatureUnit = tTemperature.eCelsius;

                hdr.iPressureUnit = tPressure.eMmHg;

                hdr.iCoordPromptOption = tOrder.eN_E_Elev;

                hdr.iAnglesLeftRight = tDirection.eRight;

                DateTime now = DateTime.Now;
                date = now.ToString("yyyy.MM.dd");
                time = now.ToString("hh:mm:ss");

                hdr.sDate.SetText(date + "  " + time);

                jobRecord.sJobIdentifier.SetText(ConstDataManagementLib.INV_FIELD_VALUE_STRING);
            }
            while (false);

            // Azimuth and grid flags are read from the engine's loaded coordinate system, each
            // counting as set only when it equals 1; the code mapping then matches
            // CreateHdrRecord.
            TDSPROJECTION_COORDSYSTEM_STRUCT cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref cs);

            //cogo
            bool southGrid = false, westGrid = false, southAzimuth = false;

            southAzimuth = (cs.bSouthAzimuth == 1);
            southGrid = (cs.bSouthGrid == 1);
            westGrid = (cs.bWestGrid == 1);

            cogoSettingsRecord.iAzimuthDirection = (southAzimuth ? 2 : 1);

            if (southGrid && westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 2;
            }
            else if (southGrid && !westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 4;
            }
            else if (!southGrid && westGrid)
            {
                cogoSettingsRecord.iGridOrientation = 3;
            }
            else
            {
                cogoSettingsRecord.iGridOrientation = 1;
            }

            // No calibration records are written here; the callers add their own projection
            // records after this header.
            dcFile.WriteHeaderRecord(hdr);

            dcFile.WriteJobRecord(jobRecord);

            dcFile.WriteCOGOSettingsRecord(cogoSettingsRecord);

            string version = GCDocumentManager.Instance.Application.ProgramVersion.ToString();

            noteRecord.sNote.SetText(String.Format(SCS900Strings.NoteRecordInfo, version));

            dcFile.WriteNoteRecord(noteRecord);
        }

        public void Dispose()
        {
            // The engine is disposed and cleared, so engine-backed calls made after Dispose find
            // null.
            if (m_ProjectionEngine != null)
            {
                m_ProjectionEngine.Dispose();
                m_ProjectionEngine = null;
            }

            // Uninitializes the DLL that the constructor initialized.
            m_ProjectionApp.UnInitializeNorlavexProjectionDll();
        }

        public bool SetToUseCsdFile(string sCsdFileName)
        {
            // A CSD file can be chosen only while no calibration is loaded; the DLL is then
            // re-initialized with it and the library's result is returned.
            if (m_IsCalibrated)
                return false;

            SetGeoDataDirectory();

            return m_ProjectionApp.InitializeNorlavexProjectionDll(true, sCsdFileName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Turns a scale value near 1 into parts per million: a positive value other than 1 gives
        /// (d - 1) * 1,000,000, while 1, zero or a negative value gives 0. For example 1.000002
        /// gives about 2 and 0.999997 gives about -3.
        /// </summary>
        private double RoundDistanceToZeroWhenSmall(double d)
        {
            if (d > 1.0)
            {
                d = d - 1.0;
            }
            else if (d < 1.0 && d > 0.0)
            {
                d = (1.0 - d) * (-1.0);
            }
            else
            {
                d = 0.0;
            }
            d *= 1000000.0;

            return d;
        }

        private bool IsInControlPointList(string controlPoint, List<string> controlList)
        {
            // Culture-invariant, case-insensitive match against the list; an empty list gives
            // false and a null list throws.
            foreach (string name in controlList)
            {
                if (name.Equals(controlPoint, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Get EdiTable files

        public void GetZoneGroupNames(List<string> zoneGroups)
        {
            // These lookups fill the caller's lists from the application object and need no
            // engine.
            m_ProjectionApp.GetZoneGroupNames(zoneGroups);
        }

        public void GetZoneNames(string zoneGroupName, List<string> zoneNames)
        {
            this.m_ProjectionApp.GetZoneNames(zoneGroupName, zoneNames);
        }

        public void GetSiteNames(List<string> siteNames)
        {
            this.m_ProjectionApp.GetSiteNames(siteNames);
        }

        public void GetGeoidNames(List<string> geoidNames)
        {
            this.m_ProjectionApp.GetGeoidNames(geoidNames);
        }

        public void GetDatumNames(List<string> datumNames)
        {
            this.m_ProjectionApp.GetDatumNames(datumNames);
        }

        public bool GetSelectedZoneGeoidName(string pZoneGroupName, string pZoneName, out StringBuilder geoid)
        {
            var geoidBuffer = new StringBuilder(50);
            // The geoid name is read into a 50-character buffer, and the method returns true
            // whatever the library did.
            this.m_ProjectionApp.GetSelectedZoneGeoidName(pZoneGroupName, pZoneName, geoidBuffer, 50);
            geoid = geoidBuffer;
            return true;
        }

        #endregion

        #region SelectGroupAndZone

        public bool PreSelectGroupAndZone(string group, string zone, string datum, string geoid, out NLSmartString errorMsg)
        {
            // An engine is created only when none exists; an existing engine, with whatever it has
            // loaded, is reused for the preselection.
            if (m_ProjectionEngine == null) 
            {
                m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());

                InvalidateRtxDatumShift();
            }

            SetGeoDataDirectory();

            errorMsg = NLSmartString.Empty;

            // Preselection checks the group, zone, datum and geoid choice; its failure message
            // comes from the library's last error through GetErrorMessage.
            if (!m_ProjectionEngine.PreSelectZoneRecord(group, zone, datum, geoid))
            {
                int HR;
                ConstProjectionNS.NorlavexProjectionError projError = m_ProjectionEngine.GetLastProjectionError(out HR);
                errorMsg = GetErrorMessage(projError, HR);
                return false;
            }
            // Success leaves m_IsCalibrated unchanged.
            return true;
        }

        public bool SelectGroupAndZone(string group, string zone, string datum, string geoid, out NLSmartString errorMsg)
        {
            if (m_ProjectionEngine != null)
            {
                // Unlike PreSelectGroupAndZone, the engine is always rebuilt here.
                m_ProjectionEngine.Dispose();
            }

            SetGeoDataDirectory();

            errorMsg = NLSmartString.Empty;

            m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
            
            InvalidateRtxDatumShift();

            // The preselect step runs on the new engine so that missing-file errors get their
            // detailed message before SelectZoneRecord, whose failure only gives the generic
            // error.
            if (!m_ProjectionEngine.PreSelectZoneRecord(group, zone, datum, geoid))
            {
                int  hResult;
                ConstProjectionNS.NorlavexProjectionError projError = m_ProjectionEngine.GetLastProjectionError(out hResult);

                errorMsg = GetErrorMessage(projError, hResult);
                return false;
            }

            if (!m_ProjectionEngine.SelectZoneRecord(group, zone, datum, geoid))
            {
                errorMsg = SCS900Strings.Err_Projection;
                return false;
            }

            // The selected system is checked against the work order as in LoadCalibrationFromDC:
            // both azimuth cases, and the grid only when both grid flags agree.
            TDSPROJECTION_COORDSYSTEM_STRUCT struct2 = new TDSPROJECTION_COORDSYSTEM_STRUCT();
            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref struct2);

            int azimuthFormat = WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.IntValue;
            bool isDCSouthAzimuth = (struct2.bSouthAzimuth == 1);
            if ((isDCSouthAzimuth && azimuthFormat != (int)AzimuthFormats.SOUTH_AT_0_CLOCKWISE) ||
                (struct2.bSouthAzimuth == 0 && azimuthFormat != (int)AzimuthFormats.NORTH_AT_0_CLOCKWISE))
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            if (struct2.bSouthGrid == 1 && struct2.bWestGrid == 1 && 
                WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != (int)GridCoordinate.SOUTH_AT_0_WEST_AT_90_CLOCKWISE)
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            if (struct2.bSouthGrid == 0 && struct2.bWestGrid == 0 &&
                WorkflowArgs.OpenWOWorkflowArgs.GridCoord.IntValue != (int)GridCoordinate.NORTH_AT_0_EAST_AT_90_CLOCKWISE)
            {
                errorMsg = SCS900Strings.Err_AzimuthOrGridDirectionNotMatch;
                return false;
            }

            m_IsCalibrated = true;
            return true;
        }

        public NLSmartString GetErrorMessage(ConstProjectionNS.NorlavexProjectionError errorCode, int HR)
        {
            NLSmartString message;
            StringBuilder fileNameBuffer = new StringBuilder(50);

            // The library writes the names of missing files into a 50-character buffer; the
            // returned count is not used.
            uint ret = m_ProjectionApp.GetMissingFilesString(errorCode, HR, fileNameBuffer, 50);
            var missingFiles = NLSmartString.FromFixedText(fileNameBuffer.ToString());

            // Four missing-file errors get messages that include those names, a CSD without datum
            // gets its own message, and any other code gets the generic projection error.
            switch (errorCode)
            {
                case ConstProjectionNS.NorlavexProjectionError.tpdError_TformGeoidFilesNotExist:
                    message = SCS900Strings.Err_Projection_MissingGeoidFileFormat(missingFiles);
                    break;
                case ConstProjectionNS.NorlavexProjectionError.tpdError_TformDatumFilesNotExist:
                    message = SCS900Strings.Err_Projection_MissingDatumFilesFormat(missingFiles);
                    break;
                case ConstProjectionNS.NorlavexProjectionError.tpdError_TformProjectionFilesNotExist:
                    message = SCS900Strings.Err_Projection_MapProjectionFilesFormat(missingFiles);
                    break;
                case ConstProjectionNS.NorlavexProjectionError.tpdError_TformShiftGridFileNotExist:
                    message = SCS900Strings.Err_Projection_ShiftGridFormat(missingFiles);
                    break;
                case ConstProjectionNS.NorlavexProjectionError.tpdError_CsdNoDatum:
                    message = SCS900Strings.Err_Projection_CsdNoDatum;
                    break;
                default:
                    message = SCS900Strings.Err_Projection;
                    break;
            }
            return message;
        }

        #endregion

        #region CalculateDistanceBetweenTwoLLHs

        public double CalculateDistanceBetweenTwoLLHs(double dLat1, double dLng1, double dHt1,
                                                        double dLat2, double dLng2, double dHt2)
        {
            // With a calibration loaded, the 3D ellipsoidal distance comes straight from the
            // current engine.
            if (m_IsCalibrated)
            {
                double azimuth, elevation, convergence, distanceXY, distanceXYZ;
                bool ret = m_ProjectionEngine.InverseOnEllipsoid3D(dLat1, dLng1, dHt1, dLat2, dLng2, dHt2, out azimuth, out elevation, out convergence, out distanceXY, out distanceXYZ);
                if (ret) return distanceXYZ;
                else return MISSING_VALUE;
            }
            else
            {
                // Without one, an engine is created if needed and set up for a temporary
                // localization at the first point, with false origin 100000, 100000, north azimuth
                // and grid, and no geoid, so the inverse can run; that setup is applied to any
                // engine already present.
                if (m_ProjectionEngine == null)
                {
                    m_ProjectionEngine = m_ProjectionApp.CreateProjectionEngine(new TDSPROJECTION_COORDSYSTEM_STRUCT());
                    InvalidateRtxDatumShift();
                }

                if (m_ProjectionEngine.InitializeProjectionForLocalization(dLat1, dLng1, dHt1, 100000, 100000,
                                                false, false, false, "tmpCalibration", 0, "", ""))
                {
                    double azimuth, elevation, convergence, distanceXY, distanceXYZ;
                    bool ret = m_ProjectionEngine.InverseOnEllipsoid3D(dLat1, dLng1, dHt1, dLat2, dLng2, dHt2, out azimuth, out elevation, out convergence, out distanceXY, out distanceXYZ);
                    // Only distanceXYZ is returned; MISSING_VALUE signals a failed setup or a
                    // failed inverse.
                    if (ret) return distanceXYZ;
                    else return MISSING_VALUE;
                }
                else
                {
                    return MISSING_VALUE;
                }
            }
        }

        #endregion

        #region GetAllGgfFiles & GetGgfFiles

        public void GetAllGgfFiles(List<string> gridNames, List<string> gridFileNames)
        {
            // Both lists are filled from the application object; no engine is needed.
            m_ProjectionApp.GetAllGgfFiles(gridNames, gridFileNames);
        }

        public void GetGgfFiles(string sPath, List<string> gridNames, List<string> gridFileNames)
        {
            m_ProjectionApp.GetGgfFiles(sPath, gridNames, gridFileNames);
        }

        #endregion

        #region ProjectionHasHVAdjustment

        public bool ProjectionHasHVAdjustment()
        {
            TDSPROJECTION_COORDSYSTEM_STRUCT coordinateSystemStructure = new TDSPROJECTION_COORDSYSTEM_STRUCT();

            // Needs an existing engine; the check reads the system it has loaded.
            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref coordinateSystemStructure);

            // A system counts as adjusted when any of the eleven horizontal and vertical
            // adjustment fields holds a value other than MISSING_VALUE.
            if (coordinateSystemStructure.dHorizScale == MISSING_VALUE &&
                coordinateSystemStructure.dHorizRotation == MISSING_VALUE &&
                coordinateSystemStructure.dHorizTranslationNorth == MISSING_VALUE &&
                coordinateSystemStructure.dHorizTranslationEast == MISSING_VALUE &&
                coordinateSystemStructure.dHorizOriginEast == MISSING_VALUE &&
                coordinateSystemStructure.dHorizOriginNorth == MISSING_VALUE &&
                coordinateSystemStructure.dVertConstant == MISSING_VALUE &&
                coordinateSystemStructure.dVertOriginEast == MISSING_VALUE &&
                coordinateSystemStructure.dVertOriginNorth == MISSING_VALUE &&
                coordinateSystemStructure.dVertSlopeEast == MISSING_VALUE &&
                coordinateSystemStructure.dVertSlopeNorth == MISSING_VALUE)
            {
                // With all of them missing, it still counts as adjusted when the zone group name
                // contains the NAD83 grid-shift file name constant.
                if (coordinateSystemStructure.wzZoneGroupName.IndexOf(NLConstants.DATUM_NAD83_GRID_SHIFT_FILE_NAME) >= 0)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        #endregion

        #region LogDcFileInfo

        public bool LogDcFileInfo()
        {
            // The axes are those of the WGS84 ellipsoid, giving an inverse flattening of about
            // 298.257; these fixed values are logged as earth radius and flattening, not values
            // from the loaded system.
            double semiMajorAxis = 6378137.0;
            double semiMinorAxis = 6356752.3142;
            double flattening = (semiMajorAxis - semiMinorAxis) / semiMajorAxis;
            double inverseFlattening = 1.0 / flattening;

            TDSPROJECTION_COORDSYSTEM_STRUCT cs = new TDSPROJECTION_COORDSYSTEM_STRUCT();
            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref cs);

            // The section goes to both the log file and the report.
            IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_DcFileInfo, LoggerFlags.LOG_FILE | LoggerFlags.REPORT);

            // Snake-grid systems log only the parameter file and the vertical adjustment, then
            // save the section and return.
            if (cs.bSnakeGrid != 0)
            {
                ReportGroupItem snakeGridItem = new ReportGroupItem(0u, NLSmartString.FromFixedText(""), null);
                snakeGridItem.AddItem(SCS900Strings.Lbl_ParameterFile, NLSmartString.FromFixedText(cs.wzUkFileOne));

                eVerticalAdjustment snakeVerticalAdjustment = eVerticalAdjustment.vaInclinedPlane;
                string snakeGeoidName = cs.wzGeoidName;
                // The threshold -9.99e+07 separates real origins from MISSING_VALUE (-9.99e+27),
                // so a geoid with a set vertical origin is logged as a geoid model in this branch.
                if (!string.IsNullOrEmpty(snakeGeoidName) && cs.dVertOriginNorth > -9.99e+07)
                {
                    snakeVerticalAdjustment = eVerticalAdjustment.vaGeoidModel;
                }

                ReportGroupItem snakeVerticalItem = new ReportGroupItem(0u, SCS900Strings.Lbl_VerticalAdjustment, null);
                snakeVerticalItem.AddItem(SCS900Strings.Lbl_ControlPointType, NLSmartString.FromFixedText(ConstProjectionLib.DcVerticalAdjustmentToString(snakeVerticalAdjustment).Text));
                snakeVerticalItem.AddItem(SCS900Strings.Lbl_OriginNorth, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertOriginNorth));
                snakeVerticalItem.AddItem(SCS900Strings.Lbl_OriginEast, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertOriginEast));
                snakeVerticalItem.AddItem(SCS900Strings.Lbl_ConstAdjustment, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertConstant));
                // Slopes are multiplied by 1,000,000 to give parts per million with three
                // decimals, for example 0.0000025 logs as 2.500.
                snakeVerticalItem.AddItem(SCS900Strings.Log_SlopeNorth_PPM, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dVertSlopeNorth * 1000000.0, false, false, 3));
                snakeVerticalItem.AddItem(SCS900Strings.Log_SlopeEast_PPM, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dVertSlopeEast * 1000000.0, false, false, 3));
                snakeVerticalItem.AddItem(SCS900Strings.Lbl_CoordSysGeoid, NLSmartString.FromFixedText(snakeGeoidName));

                section.AddReportGroupItem(snakeGridItem);
                section.AddReportGroupItem(snakeVerticalItem);
                section.Save();
                return true;
            }

            ReportGroupItem projectionItem = new ReportGroupItem(0u, SCS900Strings.Lbl_Projection, null);

            // Orientation labels are built from the Lbl_Orient text and the numbers 1 and 2.
            NLSmartString orientationOneLabel = NLSmartString.FromFixedText("", SCS900Strings.Lbl_Orient, NLSmartString.From(1));
            NLSmartString orientationTwoLabel = NLSmartString.FromFixedText("", SCS900Strings.Lbl_Orient, NLSmartString.From(2));

            // The zone type is cast to csdRecordTypes and mapped to its DC projection type name.
            projectionItem.AddItem(SCS900Strings.Lbl_ControlPointType, NLSmartString.FromFixedText(ConstProjectionLib.DcProjectionTypeToString(ConstProjectionLib.SurveyProProjectionTypesToDc((csdRecordTypes)cs.wZoneType)).Text));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginalLat, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.LATITUDE).ToString(cs.dOriginLat));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginLong, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.LONGITUDE).ToString(cs.dOriginLng));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginHeight, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ELEVATION).ToString(cs.dOriginHeight));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginNorth, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dOriginNorth));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginEast, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dOriginEast));
            projectionItem.AddItem(SCS900Strings.Lbl_OriginElev, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ELEVATION).ToString(cs.dOriginElevation));
            projectionItem.AddItem(SCS900Strings.Lbl_ScaleFactor, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dScaleFactor, false, false, 9));
            projectionItem.AddItem(orientationOneLabel, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dOrientationOne, false, false, 9));
            projectionItem.AddItem(orientationTwoLabel, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dOrientationTwo, false, false, 9));

            ReportGroupItem datumItem = new ReportGroupItem(0u, SCS900Strings.Lbl_Datum, null);

            NLSmartString transformationType;
            NLSmartString rotationX, rotationY, rotationZ;
            NLSmartString translationX, translationY, translationZ;
            NLSmartString datumScale;

            // When wNorlavexProjectionH is 0 or the datum type is 517, a three-parameter datum
            // with all rotations, translations and scale at zero is logged; otherwise type 515 is
            // logged as seven-parameter and any other type as three-parameter, with the system's
            // own values.
            if (cs.wNorlavexProjectionH == 0 || cs.wDatumType == 517)
            {
                transformationType = NLSmartString.FromFixedText(ConstProjectionLib.DcDatumTypeToString(eDatumType.dtThreeParameter).Text);
                rotationX = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(0.0);
                rotationY = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(0.0);
                rotationZ = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(0.0);
                translationX = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(0.0);
                translationY = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(0.0);
                translationZ = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(0.0);
                datumScale = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(0.0, false, false, 9);
            }
            else
            {
                if (cs.wDatumType == 515)
                {
                    transformationType = NLSmartString.FromFixedText(ConstProjectionLib.DcDatumTypeToString(eDatumType.dtSevenParameter).Text);
                }
                else
                {
                    transformationType = NLSmartString.FromFixedText(ConstProjectionLib.DcDatumTypeToString(eDatumType.dtThreeParameter).Text);
                }
                rotationX = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dRotateX);
                rotationY = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dRotateY);
                rotationZ = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dRotateZ);
                translationX = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(cs.dTranslateX);
                translationY = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(cs.dTranslateY);
                translationZ = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.DATUM_TRANSLATION).ToString(cs.dTranslateZ);
                // The datum scale is logged after RoundDistanceToZeroWhenSmall, so a value of 1 or
                // below zero shows as 0.
                datumScale = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(RoundDistanceToZeroWhenSmall(cs.dScalePpm), false, false, 9);
            }

            datumItem.AddItem(SCS900Strings.Lbl_TransformationType, transformationType);
            // Earth radius is converted to the work order's survey units; the flattening row shows
            // the inverse flattening.
            datumItem.AddItem(SCS900Strings.Lbl_EarthRadius, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(NLConvert.MetersToUserUnits(semiMajorAxis, (SurveyUnits)WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue), false, false, 9));
            datumItem.AddItem(SCS900Strings.Lbl_Flattening, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(inverseFlattening, false, false, 10));
            datumItem.AddItem(SCS900Strings.Lbl_RotationX, rotationX);
            datumItem.AddItem(SCS900Strings.Lbl_RotationY, rotationY);
            datumItem.AddItem(SCS900Strings.Lbl_RotationZ, rotationZ);
            datumItem.AddItem(SCS900Strings.Lbl_TransformationX, translationX);
            datumItem.AddItem(SCS900Strings.Lbl_TransformationY, translationY);
            datumItem.AddItem(SCS900Strings.Lbl_TransformationZ, translationZ);
            datumItem.AddItem(SCS900Strings.Lbl_ScaleFactor, datumScale);

            ReportGroupItem horizontalItem = new ReportGroupItem(0u, SCS900Strings.Lbl_HorizontalAdjustment, null);
            horizontalItem.AddItem(SCS900Strings.Lbl_OriginNorth, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dHorizOriginNorth));
            horizontalItem.AddItem(SCS900Strings.Lbl_OriginEast, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dHorizOriginEast));
            horizontalItem.AddItem(SCS900Strings.Lbl_TransformationNorth, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dHorizTranslationNorth));
            horizontalItem.AddItem(SCS900Strings.Lbl_TransformationEast, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dHorizTranslationEast));
            horizontalItem.AddItem(SCS900Strings.Lbl_RotationAboutOrigin, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.ANGLE).ToString(cs.dHorizRotation, false, false, 10));
            horizontalItem.AddItem(SCS900Strings.Lbl_ScaleFactor, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dHorizScale, false, false, 9));

            ReportGroupItem verticalItem = new ReportGroupItem(0u, SCS900Strings.Lbl_VerticalAdjustment, null);
            eVerticalAdjustment verticalAdjustment = eVerticalAdjustment.vaInclinedPlane;
            string geoidName = cs.wzGeoidName;

            // Vertical adjustment type: a geoid with a set vertical origin is logged as both, a
            // geoid alone as geoid model, and no geoid as inclined plane.
            if (!string.IsNullOrEmpty(geoidName) && cs.dVertOriginNorth > -9.99e+07)
            {
                verticalAdjustment = eVerticalAdjustment.vaBoth;
            }
            else if (!string.IsNullOrEmpty(geoidName))
            {
                verticalAdjustment = eVerticalAdjustment.vaGeoidModel;
            }

            verticalItem.AddItem(SCS900Strings.Lbl_ControlPointType, NLSmartString.FromFixedText(ConstProjectionLib.DcVerticalAdjustmentToString(verticalAdjustment).Text));
            verticalItem.AddItem(SCS900Strings.Lbl_OriginNorth, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertOriginNorth));
            verticalItem.AddItem(SCS900Strings.Lbl_OriginEast, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertOriginEast));
            verticalItem.AddItem(SCS900Strings.Lbl_ConstAdjustment, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.COORDINATE).ToString(cs.dVertConstant));
            verticalItem.AddItem(SCS900Strings.Log_SlopeNorth_PPM, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dVertSlopeNorth * 1000000.0, false, false, 3));
            verticalItem.AddItem(SCS900Strings.Log_SlopeEast_PPM, Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.GENERAL).ToString(cs.dVertSlopeEast * 1000000.0, false, false, 3));
            verticalItem.AddItem(SCS900Strings.Lbl_CoordSysGeoid, NLSmartString.FromFixedText(geoidName));

            section.AddReportGroupItem(projectionItem);
            section.AddReportGroupItem(datumItem);
            section.AddReportGroupItem(horizontalItem);
            section.AddReportGroupItem(verticalItem);
            section.Save();

            // Always returns true once the section is saved.
            return true;
        }

        #endregion

        #region ProjectionUsedGeoid & GetScaleAndConvergence

        public bool ProjectionUsedGeoid(out string geoidFileName)
        {
            TDSPROJECTION_COORDSYSTEM_STRUCT coordinateSystemStructure = new TDSPROJECTION_COORDSYSTEM_STRUCT();

            m_ProjectionEngine.GetCoordinateSystemDataStructure(ref coordinateSystemStructure);

            // Only the file name is returned, without its folder.
            geoidFileName = Path.GetFileName(coordinateSystemStructure.wzGeoidFileName);

            // The result depends on the geoid name, not on whether a geoid file name is present.
            return coordinateSystemStructure.wzGeoidName != string.Empty;
        }

        public bool GetScaleAndConvergence(double dNorthing, double dEasting, double dElevation, out double pMapScale, out double pCombinedScale, out double pConvergence)
        {
            // Same guards and sentinel outputs as PlaneToGeodeticCoordinate; the input is an
            // oriented grid position.
            pMapScale = MISSING_VALUE;
            pCombinedScale = MISSING_VALUE;
            pConvergence = MISSING_VALUE;

            if (!m_IsCalibrated)
                return false;

            if (m_ProjectionEngine == null)
                return false;

            return m_ProjectionEngine.ScaleAndConvergence(NorlavexCoordinateTypes.tpdOrientatedNEE, dNorthing, dEasting, dElevation,
                                                          out pMapScale, out pCombinedScale, out pConvergence);
        }

        #endregion

        #region WriteRtxDatumShiftToDc

        public bool WriteRtxDatumShiftToDc()
        {
            // Uses the DC file remembered by LoadCalibrationFromDC; before any load it is null and
            // the overload returns false.
            return WriteRtxDatumShiftToDc(m_DcFileName);
        }

        public bool WriteRtxDatumShiftToDc(string dcFileName)
        {
            double tmp_dx, tmp_dy, tmp_dz, tmp_sigma_e, tmp_sigma_n, tmp_sigma_u;

            // Reads the six stored datum-shift values; any MISSING_VALUE, as left by
            // InvalidateRtxDatumShift, stops the write before the file is touched.
            GetRtxDatumShift(out tmp_dx, out tmp_dy, out tmp_dz, out tmp_sigma_e, out tmp_sigma_n, out tmp_sigma_u);

            // The values are packed into an array only for the single missing-value check below.
            double[] datumShift = new double[6];

            datumShift[0] = tmp_dx;
            datumShift[1] = tmp_dy;
            datumShift[2] = tmp_dz;
            datumShift[3] = tmp_sigma_e;
            datumShift[4] = tmp_sigma_n;
            datumShift[5] = tmp_sigma_u;

            if (NLConstants.AreAnyMissingValue(datumShift))
            {
                return false;
            }

            // The target DC file must already exist; it is opened below, not created.
            if (string.IsNullOrEmpty(dcFileName) || !File.Exists(dcFileName))
            {
                return false;
            }
            int unit;
            // The first line is rewritten before the record is added, and the digit it returns
            // picks the units: a digit 1, for example, gives SurveyUnits value 0.
            if (!MoveLineToEndOfFile(dcFileName, true, out unit))
                return false;

            SurveyUnits units = (SurveyUnits)(unit - 1);

            CDcFile theFile = new CDcFile();
            if (!theFile.Open(new CStringWrapper() { Text = dcFileName }))
                return false;

            tDC_E5DatumShiftRecord datShiftRecord = new tDC_E5DatumShiftRecord();

            // Northing comes from dy and easting from dx, matching how SetRtxDatumShift stores
            // them; all six values are converted from metres into the chosen units, and the epoch
            // is written as 0.
            datShiftRecord.dDeltaNorthing = NLConvert.MetersToUserUnits(tmp_dy, units);
            datShiftRecord.dDeltaEasting = NLConvert.MetersToUserUnits(tmp_dx, units);
            datShiftRecord.dDeltaElevation = NLConvert.MetersToUserUnits(tmp_dz, units);
            datShiftRecord.dSigmaEast = NLConvert.MetersToUserUnits(tmp_sigma_e, units);
            datShiftRecord.dSigmaNorth = NLConvert.MetersToUserUnits(tmp_sigma_n, units);
            datShiftRecord.dSigmaUp = NLConvert.MetersToUserUnits(tmp_sigma_u, units);
            datShiftRecord.iEpoch = 0;

            // The write result is not checked; true is returned once the file is closed.
            theFile.WriteDatumShiftRecord(datShiftRecord);

            theFile.Close();

            return true;
        }

        #endregion

        #region SetRtxDatumShift

        public void SetRtxDatumShift(double dx, double dy, double dz, double dSigmaE, double dSigmaN, double dSigmaU)
        {
            // Stores the shift only in m_LastCoordSystem; it is passed to the engine with that
            // structure on the next ReloadCalibrationFromDcFile, and the next engine rebuild or
            // control-list clear sets it back to MISSING_VALUE.
            m_LastCoordSystem.dDatumDeltaEasting = dx;
            m_LastCoordSystem.dDatumSigmaEast = dSigmaE;
            m_LastCoordSystem.dDatumDeltaNorthing = dy;
            m_LastCoordSystem.dDatumSigmaNorth = dSigmaN;
            m_LastCoordSystem.dDatumDeltaElevation = dz;
            m_LastCoordSystem.dDatumSigmaUp = dSigmaU;
        }

        #endregion

        #region GetRtxDatumShift

        public void GetRtxDatumShift(out double dx, out double dy, out double dz, out double dSigmaE, out double dSigmaN, out double dSigmaU)
        {
            // Returns the stored values as they are, including MISSING_VALUE after invalidation;
            // dx is the easting delta and dy the northing delta.
            dx = m_LastCoordSystem.dDatumDeltaEasting;
            dSigmaE = m_LastCoordSystem.dDatumSigmaEast;
            dy = m_LastCoordSystem.dDatumDeltaNorthing;
            dSigmaN = m_LastCoordSystem.dDatumSigmaNorth;
            dz = m_LastCoordSystem.dDatumDeltaElevation;
            dSigmaU = m_LastCoordSystem.dDatumSigmaUp;
        }

        #endregion

        #region Members

        /// <summary>
        /// Sentinel for absent values in outputs, DC record fields and the coordinate-system
        /// structure; it is always tested by exact equality.
        /// </summary>
        private const double MISSING_VALUE = -9.99e+27;

        /// <summary>
        /// Set by LoadCalibrationFromDC and read by the parameterless WriteRtxDatumShiftToDc.
        /// </summary>
        protected string m_DcFileName = null;

        /// <summary>
        /// Null until an engine is created. Initialize, LoadCalibrationFromDC,
        /// LocalizationInitialization and SelectGroupAndZone dispose and replace it,
        /// PreSelectGroupAndZone and CalculateDistanceBetweenTwoLLHs create it only when null, and
        /// Dispose clears it.
        /// </summary>
        protected NorlavexProjectionDllEngine m_ProjectionEngine = null;

        /// <summary>
        /// Set once in the constructor from the application singleton.
        /// </summary>
        protected NorlavexProjectionDllApp m_ProjectionApp;

        /// <summary>
        /// Holds the coordinate system read from the DC and passed to the engine on load and
        /// reload, plus the RTX datum shift and its sigmas.
        /// </summary>
        protected TDSPROJECTION_COORDSYSTEM_STRUCT m_LastCoordSystem;

        /// <summary>
        /// True only after LoadCalibrationFromDC, SelectGroupAndZone or WriteCalibrationToDC
        /// succeeds; Initialize and LocalizationInitialization clear it.
        /// </summary>
        protected bool m_IsCalibrated;

        #endregion

        #region RtxDatumShiftIsValid

        public bool RtxDatumShiftIsValid
        {
            get
            {
                // Only the three deltas are checked here, while WriteRtxDatumShiftToDc also
                // requires the three sigmas.
                double[] delta = { m_LastCoordSystem.dDatumDeltaEasting, m_LastCoordSystem.dDatumDeltaNorthing, m_LastCoordSystem.dDatumDeltaElevation };

                return !NLConstants.AreAnyMissingValue(delta);
            }
        }

        #endregion

        #region InvalidateRtxDatumShift

        public void InvalidateRtxDatumShift()
        {
            // The chained assignments set all six datum-shift fields to MISSING_VALUE; the engine
            // and the rest of the structure are untouched.
            m_LastCoordSystem.dDatumDeltaEasting = m_LastCoordSystem.dDatumDeltaNorthing = m_LastCoordSystem.dDatumDeltaElevation = MISSING_VALUE;
            m_LastCoordSystem.dDatumSigmaEast = m_LastCoordSystem.dDatumSigmaNorth = m_LastCoordSystem.dDatumSigmaUp = MISSING_VALUE;
        }

        #endregion    

    }
}
