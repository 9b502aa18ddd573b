/*
 * Opens a work order by checking the folder chain project, site, work order and optional design,
 * sorting the files it finds there by extension, and then loading them in a fixed order. The job
 * document comes first. Then closed areas become avoidance zones, followed by fence files, control
 * files, road, cogo, road fences, vertical design, design surfaces, a second surface, calibration,
 * FXL codes, stakeout links, task logs and map mirroring. Progress and cancellation go through the
 * optional WorkflowCommand and are checked between stages. Native DXF handles that must outlive
 * the call are kept in three static lists, and CloseFiles disposes and clears them when the work
 * order is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using CoordinateOrder = Brimeto.Notelib.Units.CoordinateOrders;

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  /// Static helpers that keep process-wide state. The DXF lists filled by OpenWorkOrder stay alive
  /// until CloseFiles disposes them, so a second open without a close in between adds to the same
  /// lists.
  /// </summary>
  public static class SiteManagmentUtilities
  {
    #region Data

    /// <summary>
    /// Native DXF files read from the site folder's fence list and handed to the plan map with
    /// OpenDesignFile. They are kept here so they stay valid while the map uses them, and
    /// CloseFiles disposes and clears them.
    /// </summary>
    private static List<SCS900DxfUnmanaged.NativeDxfFile> designDxfFiles = new List<SCS900DxfUnmanaged.NativeDxfFile>();
    /// <summary>
    /// Native DXF files read with the closed-area reader. Their closed polylines are merged into
    /// the temporary avoidance file. CloseFiles disposes and clears them.
    /// </summary>
    private static List<SCS900DxfUnmanaged.NativeDxfFile> closedAreaDxfFiles = new List<SCS900DxfUnmanaged.NativeDxfFile>();
    /// <summary>
    /// Native DXF files read back from the temporary avoidance file and passed to the plan map to
    /// build avoidance zones. An entry is added even when the read-back fails. CloseFiles disposes
    /// and clears them.
    /// </summary>
    private static List<SCS900DxfUnmanaged.NativeDxfFile> avoidanceDxfFiles = new List<SCS900DxfUnmanaged.NativeDxfFile>();

    #endregion

    #region Methods

    /// <summary>
    /// Returns true only when every stage finishes. On false, errorStr is set for folder, licence,
    /// job, road, vertical-design, surface and calibration failures. It is left unchanged when the
    /// command is cancelled, when adding a control or cogo document fails, and when OpenTaskLogs
    /// fails. Warnings for avoidance zones, zone tolerance and design units are appended to
    /// warningMsgs, so it must be non-null whenever those cases can arise. A null command disables
    /// both progress messages and cancellation checks.
    /// </summary>
    public static bool OpenWorkOrder(
      WorkflowCommand command,
      string projectPath,
      string site,
      string workOrder,
      string design,
      IGCMapManager mapMananager,
      ref NLSmartString errorStr,
      List<WarningMessage> warningMsgs,
      IGCUIFactory uiFactory,
      bool bIgnoreProjectionError)
    {
      // Cancellation is checked before any file-system work, so a command cancelled early leaves
      // no trace.
      if (command != null && command.IsCancelled)
        return false;

      // Only null is rejected here. An empty path falls through to Directory.Exists, which returns
      // false, and so reports the missing-folder error instead.
      if (projectPath == null)
      {
        errorStr = SCS900Strings.Err_ValueCannotBeEmpty;
        return false;
      }

      if (!Directory.Exists(path: projectPath))
      {
        errorStr = SCS900Strings.Err_AppDataFolderNotExist;
        return false;
      }

      // Path.Combine throws on a null argument, so site, and later workOrder, must be non-null
      // even though only projectPath is checked.
      string siteFolder = Path.Combine(path1: projectPath,
        path2: site);
      if (!Directory.Exists(path: siteFolder))
      {
        errorStr = SCS900Strings.Err_SiteFolderDoesntExist;
        return false;
      }

      // The work order folder is not directly under the site. It sits inside a subfolder whose
      // name comes from StringXorCodec.ApplyXor, and the work order name is appended below that.
      string workOrderFolder = Path.Combine(Path.Combine(siteFolder, StringXorCodec.ApplyXor("", 59192)), workOrder);
      if (!Directory.Exists(path: workOrderFolder))
      {
        errorStr = SCS900Strings.Err_WOFolderDoesntExist;
        return false;
      }

      string designFolder = null;
      // The design is optional. With a null or empty name, designFolder stays null and the whole
      // design-folder scan, the cogo default and the licence check on road files are skipped.
      if (!string.IsNullOrEmpty(value: design))
      {
        designFolder = Path.Combine(Path.Combine(siteFolder, StringXorCodec.ApplyXor("", 62552)), design);
        if (!Directory.Exists(path: designFolder))
        {
          errorStr = SCS900Strings.Err_DesignFolderDoesntExist;
          return false;
        }
      }

      // task is used only as a switch for wait messages. When command is null, task stays null and
      // every UpdateWaitMessageBox call below is skipped.
      WorkflowPanelTask task = null;
      if (command != null)
        task = command.Task;

      // Only files directly in the site folder are listed, not subfolders. Every comparison below
      // uses the lower-cased full path.
      string[] siteFiles = Directory.GetFiles(path: siteFolder);

      string calPath = null;
      string taskFxlPath = null;
      // addedFilesToRename collects control-type files. bRenamed records that a file already
      // carries the second suffix, and bNeedrename records that a file with the first longer
      // suffix was seen. Together they decide whether a rename is needed after the scan.
      List<string> addedFilesToRename = new List<string>();
      List<string> dxfFenceListpath = new List<string>();
      List<string> csvFiles = new List<string>();
      bool bRenamed = false;
      bool bNeedrename = false;

      // Each site file falls into at most one branch, tested in order. If several .cal or .fxl
      // files exist, the last one listed wins.
      for (int iCount = 0; iCount < siteFiles.Length; iCount++)
      {
        if (siteFiles[iCount]
          .ToLower()
          .EndsWith(value: ".cal"))
        {
          calPath = siteFiles[iCount];
        }
        else if (siteFiles[iCount]
          .ToLower()
          .EndsWith(value: ".fxl"))
        {
          taskFxlPath = siteFiles[iCount];
        }
        else if (siteFiles[iCount]
          .ToLower()
          .EndsWith(StringXorCodec.ApplyXor("", 57439)))
        {
          // This branch distinguishes two longer suffixes under the shared suffix. A file matching
          // neither is not collected here, but it can still be renamed by the loop that follows
          // the scan.
          FileInfo myFile = new FileInfo(fileName: siteFiles[iCount]);
          if (siteFiles[iCount]
            .ToLower()
            .EndsWith(StringXorCodec.ApplyXor("", 58409)))
          {
            addedFilesToRename.Add(item: siteFiles[iCount]);
            bNeedrename = true;
          }
          else if (siteFiles[iCount]
            .ToLower()
            .EndsWith(StringXorCodec.ApplyXor("", 63387)))
          {
            // Two extensions are stripped from the file name and the second suffix is appended
            // again. The list therefore holds this rebuilt path rather than the name exactly as
            // listed.
            string myfileWithoutExt =
              Path.GetFileNameWithoutExtension(
                path: Path.GetFileNameWithoutExtension(path: siteFiles[iCount]));
            addedFilesToRename.Add(item: Path.Combine(path1: myFile.DirectoryName,
              path2: myfileWithoutExt + StringXorCodec.ApplyXor("", 63387)));
            bRenamed = true;
          }
        }
        else if (siteFiles[iCount]
          .ToLower()
          .EndsWith(StringXorCodec.ApplyXor("", 60909)))
        {
          // Only non-empty files are kept. Files ending in one suffix are queued as closed-area
          // input, and all the others become fence DXFs for the plan map.
          FileInfo myFile = new FileInfo(fileName: siteFiles[iCount]);
          if (myFile.Length > 0)
          {
            if (siteFiles[iCount]
              .ToLower()
              .EndsWith(StringXorCodec.ApplyXor("", 61649)))
            {
              csvFiles.Add(item: siteFiles[iCount]);
            }
            else
            {
              dxfFenceListpath.Add(item: siteFiles[iCount]);
            }
          }
        }
      }

      // When no file of either longer form was found, the first file with the shared suffix is
      // renamed on disk to its extensionless name plus the second suffix, and it joins the control
      // list. The break limits this to one file. FileInfo.MoveTo throws if a file with the target
      // name already exists.
      if (!bRenamed && !bNeedrename)
      {
        foreach (string file in siteFiles)
        {
          if (file.ToLower()
            .EndsWith(StringXorCodec.ApplyXor("", 57439)))
          {
            FileInfo myFile = new FileInfo(fileName: file);
            string newName = Path.Combine(path1: myFile.DirectoryName,
              path2: Path.GetFileNameWithoutExtension(path: file) + StringXorCodec.ApplyXor("", 63387));
            myFile.MoveTo(destFileName: newName);
            addedFilesToRename.Add(item: newName);
            break;
          }
        }
      }

      // The survey unit is read once. The enum is used for the job header, and the raw integer is
      // passed to the native SetDocUnit calls and the map units.
      int surveyUnit = OpenWOWorkflowArgs.SurveyUnit.IntValue;
      SurveyUnits surveyUnits =
        (SurveyUnits)surveyUnit;
      // The work order folder is scanned for the job file by exact lower-cased extension. If
      // several match, the last one listed wins.
      string[] PrjFiles = Directory.GetFiles(path: workOrderFolder);
      string compassPath = null;

      for (int iPrj = 0; iPrj < PrjFiles.Length; iPrj++)
      {
        string fileExt = Path.GetExtension(path: PrjFiles[iPrj])
          .ToLower();
        if (fileExt == StringXorCodec.ApplyXor("", 61808))
        {
          compassPath = PrjFiles[iPrj];
        }
      }

      string roadFilePath = null;
      string vclFilePath = null;
      string vclDefineFilePath = null;
      string cogoFilePath = null;
      List<string> roadFenceListpath = new List<string>();

      if (!string.IsNullOrEmpty(value: designFolder))
      {
        // Design files are sorted by lower-cased extension. Each accepted file is also registered
        // with AddDesignFiles, and for .ttm, DXF-suffix and cogo files the last match overwrites
        // the earlier path.
        string[] designFiles = Directory.GetFiles(path: designFolder);

        for (int i = 0; i < designFiles.Length; i++)
        {
          string fileExt = Path.GetExtension(path: designFiles[i])
            .ToLower();
          if (fileExt == ".ttm")
          {
            roadFilePath = designFiles[i];
            SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
          }
          else if (fileExt == StringXorCodec.ApplyXor("", 60909))
          {
            FileInfo myFile = new FileInfo(fileName: designFiles[i]);
            // Empty files are ignored. A name ending in .DXF, matched case-insensitively, is
            // converted to a .ttm beside it, and the conversion is skipped when that .ttm already
            // exists. Any other non-empty file that doesn't end in the excluded suffix becomes a
            // road fence.
            if (myFile.Length != 0)
            {
              if (designFiles[i]
                .ToLower()
                .EndsWith(value: ".DXF", comparisonType: StringComparison.OrdinalIgnoreCase))
              {
                string myFileWithOutExt =
                  Path.ChangeExtension(path: designFiles[i],
                    extension: ".ttm");
                if (!File.Exists(path: myFileWithOutExt))
                {
                  SCS900DxfUnmanaged.NativeDxfFile dxfHandler = null;
                  SCS900DxfUnmanaged.NativeDxfReader reader = null;

                  // Both native objects are disposed in finally whatever the outcome. ReadDXF
                  // returning 0 means success, and vclFilePath is set only when the conversion
                  // reports success.
                  try
                  {
                    dxfHandler = new SCS900DxfUnmanaged.NativeDxfFile();
                    reader = new SCS900DxfUnmanaged.NativeDxfReader(false);
                    if (reader.ReadDXF(designFiles[i], dxfHandler) == 0)
                    {
                      // The document unit is set before conversion so the generated .ttm uses the
                      // site's survey unit.
                      dxfHandler.SetDocUnit(surveyUnit);
                      if (dxfHandler.ConvertSurfaceDxfToTTM(myFileWithOutExt))
                      {
                        vclFilePath = myFileWithOutExt;
                        SCS900ShapeObjectDB.Instance.AddDesignFiles(vclFilePath);
                      }
                    }
                  }
                  finally
                  {
                    if (reader != null) reader.Dispose();
                    if (dxfHandler != null) dxfHandler.Dispose();
                  }
                }
              }
              else if (!designFiles[i]
                .ToLower()
                .EndsWith(StringXorCodec.ApplyXor("", 61649)))
              {
                roadFenceListpath.Add(item: designFiles[i]);
                SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
              }
            }
          }
          else if (fileExt == StringXorCodec.ApplyXor("", 60344))
          {
            vclFilePath = designFiles[i];
            SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
          }
          else if (fileExt == StringXorCodec.ApplyXor("", 57439))
          {
            cogoFilePath = designFiles[i];
            SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
          }
          else if (fileExt == ".veg")
          {
            // A .veg file is used as the vertical design only when VCL support is enabled. On a
            // BNA build, it is used only if its name also passes the .ttm check.
            if (GCDocumentManager.Instance.IsVclSupportEnabled)
            {
              vclDefineFilePath = designFiles[i];
              SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
            }
            else if (GCDocumentManager.Instance.IsBNABuild)
            {
              if (designFiles[i]
                .ToLower()
                .EndsWith(value: ".ttm"))
              {
                vclDefineFilePath = designFiles[i];
                SCS900ShapeObjectDB.Instance.AddDesignFiles(designFiles[i]);
              }
            }
          }
        }

        // When the design folder has no cogo file, a default VertDesign.vce path in the design
        // folder is used. The file may not exist, and opening it later is allowed to fail quietly.
        if (string.IsNullOrEmpty(value: cogoFilePath))
        {
          cogoFilePath = Path.Combine(path1: designFolder,
            path2: "VertDesign.vce");
        }
      }

      // Road and vertical-design files need the Roading module. The check runs after the scan, so
      // AddDesignFiles has already registered them before this can fail.
      if (!string.IsNullOrEmpty(value: vclDefineFilePath) || !string.IsNullOrEmpty(value: roadFilePath))
      {
        if (!GCDocumentManager.Instance.Application.VerifyLicensedForModule(
            SCS900AppModules.Roading))
        {
          errorStr = SCS900Strings.Err_RoadingNeeded;
          return false;
        }
      }

      // The plan map is fetched once and used for the avoidance zones, fence files and surface
      // clearing that follow.
      IGCAlignmentBasedMap alainmentMap = mapMananager.GetPlanMap();
      if (compassPath == null)
      {
        // Without a job file in the work order folder, the expected path is built from the folder,
        // the work order name and the same extension the scan looked for.
        compassPath = workOrderFolder + StringXorCodec.ApplyXor("", 58255) + workOrder + StringXorCodec.ApplyXor("", 61808);
      }

      if (task != null)
      {
        command.UpdateWaitMessageBox(
          SCS900Strings.Wait_LoadingSpecificFileFormat(
            NLSmartString.FromFixedText(Path.GetFileName(path: compassPath))));
        // The one-second pause gives the wait message time to show before the job load starts.
        System.Threading.Thread.Sleep(millisecondsTimeout: 1000);
      }

      IGCJobDocument ireader = GCDocumentManager.Instance.CreateJobDocument();
      // When the job file is missing and the option is installed with a non-empty value, a job
      // file is generated at the expected path from the first .json file in the work order folder.
      // The option value is passed through as text.
      if (!File.Exists(path: compassPath))
      {
        if (GCDocumentManager.Instance.Application.IsOptionInstalled(
            "SCS900FxTraCompRMS"))
        {
          string strTolerance =
            GCDocumentManager.Instance.Application.GetOptionValue(
              "SCS900FxTraCompRMS");
          if (!string.IsNullOrEmpty(value: strTolerance))
          {
            string compassJsonFilePath = null;
            foreach (var file in PrjFiles)
            {
              string fileExt = Path.GetExtension(path: file)
                .ToLower();
              if (fileExt.Equals(value: ".json"))
              {
                compassJsonFilePath = file;
                break;
              }
            }

            if (string.IsNullOrEmpty(value: compassJsonFilePath) == false)
            {
              ireader.GenerateTraverseSpjFileFromJsonFile(compassJsonFilePath,
                strTolerance,
                compassPath);
            }
          }
        }
      }

      // The job document must open, so a missing or unreadable job file ends the open here.
      if (!ireader.OpenDocument(compassPath,
            false))
      {
        errorStr = SCS900Strings.Err_FailedOpeningLockedFileFormat(
          NLSmartString.FromFixedText(compassPath));
        return false;
      }

      // The display and coordinate settings are read from the workflow args as integers and cast
      // to their enums. They are then written into the job file header.
      AngleUnits angleUnits =
        (AngleUnits)OpenWOWorkflowArgs.AngleUnit.IntValue;
      StationFormats stationFormats =
        (StationFormats)OpenWOWorkflowArgs.StationFormat.IntValue;
      CoordinateOrder coordinateorder =
        (CoordinateOrder)OpenWOWorkflowArgs.CoordinateOrder.IntValue;
      GridCoordinate gridCoord =
        (GridCoordinate)OpenWOWorkflowArgs.GridCoord.IntValue;
      AzimuthFormats azimuthFormat =
        (AzimuthFormats)OpenWOWorkflowArgs.AzimuthFormat.IntValue;
      ireader.SaveFileHeader(surveyUnits,
        angleUnits,
        stationFormats,
        coordinateorder,
        azimuthFormat,
        gridCoord);

      // After each document is added to the shape object DB, the projection engine is initialised
      // again. The same pattern repeats for every later document.
      if (!SCS900ShapeObjectDB.Instance.AddDocument(ireader,
            uiFactory))
      {
        errorStr = SCS900Strings.Err_LoadingFileXFormat(
          NLSmartString.FromFixedText(compassPath));
        return false;
      }

      SCS900ShapeObjectDB.Instance.GetProjectionEngine()
        .Initialize();

      if (command != null)
      {
        if (command.IsCancelled)
          return false;
      }

      if (csvFiles.Count > 0)
      {
        // Each queued file is read with the closed-area reader. Only the reader is disposed here.
        // A handler that read successfully is kept in closedAreaDxfFiles, and a failed read moves
        // on to the next file.
        foreach (string path in csvFiles)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: path))));
          }

          System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          SCS900DxfUnmanaged.NativeDxfFile dxfHandler = null;
          SCS900DxfUnmanaged.NativeClosedAreaDxfReader reader = null;

          try
          {
            dxfHandler = new SCS900DxfUnmanaged.NativeDxfFile();
            reader =
              new SCS900DxfUnmanaged.NativeClosedAreaDxfReader(false);
            if (reader.ReadDXF(path, dxfHandler) != 0)
              continue;
          }
          finally
          {
            if (reader != null) reader.Dispose();
          }

          closedAreaDxfFiles.Add(item: dxfHandler);
          if (command != null)
          {
            if (command.IsCancelled)
            {
              return false;
            }
          }
        }
      }

      // Qualifying polylines from all closed-area files are copied into one combined handler,
      // written to a temporary file, and read back as the source for avoidance zones.
      if (closedAreaDxfFiles.Count > 0)
      {
        List<SCS900DxfUnmanaged.NativeDxfEntity> areaList =
          new List<SCS900DxfUnmanaged.NativeDxfEntity>();
        SCS900DxfUnmanaged.NativeDxfFile closedDxfHandler = null;
        SCS900DxfUnmanaged.NativeDxfWriter writer = null;

        try
        {
          closedDxfHandler = new SCS900DxfUnmanaged.NativeDxfFile();
          // Pointer ownership is given up on the combined handler before the entities from the
          // other files are added to it.
          closedDxfHandler.GiveUpPointerOwnership();
          foreach (SCS900DxfUnmanaged.NativeDxfFile handler in closedAreaDxfFiles)
          {
            SCS900DxfUnmanaged.NativeDxfObjectIterator iterator =
              new SCS900DxfUnmanaged.NativeDxfObjectIterator(handler, true);
            iterator.StartIterate();
            SCS900DxfUnmanaged.NativeDxfEntity nodeEntity = iterator.Iterate();
            while (nodeEntity != null)
            {
              // Only entities with record type 2, 7 or 12 are wrapped as polylines. Of those, only
              // closed lines with at least two vertices and no bulge are kept.
              if (nodeEntity.GetRecType() == 2 || nodeEntity.GetRecType() == 7 || nodeEntity.GetRecType() == 12)
              {
                SCS900DxfUnmanaged.NativeDxfPLine line =
                  new SCS900DxfUnmanaged.NativeDxfPLine(SCS900DxfUnmanaged.NativeDxfEntity.getCPtr(nodeEntity), false);
                if (line.IsClosed() && line.GetVertexCount() >= 2)
                {
                  if (!line.HasBulge(line.GetVertexCount()))
                  {
                    closedDxfHandler.AddEntity(line);
                    areaList.Add(item: line);
                  }
                }
              }

              nodeEntity = iterator.Iterate();
            }
          }

          // The temporary file lives in the site folder. It is deleted before writing, so a stale
          // copy is never read back, and it is deleted again after loading.
          string avoidanceFilePath = Path.Combine(path1: siteFolder,
            path2: "TempAntennaPath.avd");
          if (task != null)
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: avoidanceFilePath))));
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          if (File.Exists(path: avoidanceFilePath))
            File.Delete(path: avoidanceFilePath);

          writer = new SCS900DxfUnmanaged.NativeDxfWriter(closedDxfHandler,
            avoidanceFilePath,
            false,
            false);
          // The writer is disposed right after writing so the file is complete before it is read
          // back. Setting it to null keeps the outer finally from disposing it a second time.
          writer.WriteToFile();
          if (writer != null) writer.Dispose();
          writer = null;
          if (File.Exists(path: avoidanceFilePath))
          {
            if (closedDxfHandler != null)
            {
              SCS900DxfUnmanaged.NativeDxfFile avoidanceArea = null;
              SCS900DxfUnmanaged.NativeDxfReader reader = null;

              try
              {
                avoidanceArea = new SCS900DxfUnmanaged.NativeDxfFile();
                reader = new SCS900DxfUnmanaged.NativeDxfReader(false);
                // A negative tolerance from the settings is clamped to 0 before it is used.
                double dWarningZoneTol =
                  AvoidanceZoneSettingsArgs.Tolerance.DoubleValue;
                if (dWarningZoneTol < 0)
                  dWarningZoneTol = 0.0;
                if (reader.ReadDXF(avoidanceFilePath, avoidanceArea) == 0)
                {
                  avoidanceArea.SetDocUnit(surveyUnit);
                  // The map extents are captured before the avoidance file is loaded and restored
                  // afterwards, together with the survey units.
                  NLExtents extents = alainmentMap.GetMapExtents();
                  if (alainmentMap != null)
                  {
                    if (alainmentMap.LoadAvoidanceFile(avoidanceFilePath,
                          avoidanceArea,
                          false))
                    {
                      WarningMessage warnMsg =
                        new WarningMessage(SCS900Strings.Warning_AvoidanceZoneLoaded,
                          MessageBoxType.Warning);
                      warningMsgs.Add(item: warnMsg);
                      alainmentMap.SetUnits(surveyUnit);
                      alainmentMap.SetExtents(extents.Top,
                        extents.Bottom,
                        extents.Left,
                        extents.Right);
                      // If warning zones can't be built with the configured tolerance, the
                      // tolerance is reset to 0 and saved back into AvoidanceZoneSettingsArgs. The
                      // map is updated with that value and a warning is queued. For example, a
                      // setting of 2.5 that fails becomes 0 for this and later opens.
                      if (alainmentMap.CreateAvoidanceZones(avoidanceArea))
                      {
                        if (alainmentMap.CreateWarningZones(dWarningZoneTol) == false)
                        {
                          dWarningZoneTol = 0.0;
                          WorkflowArgsQuickModifier quickModifierOfWarningZone =
                            WorkflowManager.Instance.CreateWorkflowArgsQuickModifier(
                              typeof(AvoidanceZoneSettingsArgs));
                          quickModifierOfWarningZone.SetDoubleValue(
                            AvoidanceZoneSettingsArgs.Tolerance,
                            dWarningZoneTol);

                          //create a default warning zone 
                          alainmentMap.UpdateAvoidanceZoneTolerance(dWarningZoneTol);
                          WarningMessage warnToleranceMsg =
                            new WarningMessage(SCS900Strings.Warning_ZoneToleranceInvalid,
                              MessageBoxType.Warning);
                          warningMsgs.Add(item: warnToleranceMsg);
                        }
                      }
                    }
                  }
                }
              }
              finally
              {
                if (reader != null) reader.Dispose();
              }

              // The read-back file is kept even when the read or the zone creation failed, so
              // CloseFiles still disposes it.
              avoidanceDxfFiles.Add(item: avoidanceArea);
            }
          }

          if (File.Exists(path: avoidanceFilePath))
          {
            File.Delete(path: avoidanceFilePath);
          }

          if (command != null)
          {
            if (command.IsCancelled)
            {
              return false;
            }
          }
        }
        finally
        {
          if (writer != null) writer.Dispose();
          if (closedDxfHandler != null) closedDxfHandler.Dispose();
        }
      }

      if (dxfFenceListpath.Count > 0)
      {
        // Each fence DXF is read and opened in the plan map with the last argument false.
        // Unreadable files are skipped. Successful ones go to designDxfFiles so their native data
        // lives until CloseFiles.
        foreach (string path in dxfFenceListpath)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: path))));
          }

          System.Threading.Thread.Sleep(millisecondsTimeout: 100);

          SCS900DxfUnmanaged.NativeDxfFile file = null;
          SCS900DxfUnmanaged.NativeDxfReader reader = null;

          try
          {
            file = new SCS900DxfUnmanaged.NativeDxfFile();
            reader = new SCS900DxfUnmanaged.NativeDxfReader(false);
            if (reader.ReadDXF(path, file) != 0)
              continue;

            alainmentMap.OpenDesignFile(path,
              file,
              false);
          }
          finally
          {
            if (reader != null) reader.Dispose();
          }

          designDxfFiles.Add(item: file);

          if (command != null)
          {
            if (command.IsCancelled)
            {
              return false;
            }
          }
        }
      }

      // Control files with the first longer suffix are queued before all the others, and each
      // group keeps its original order. For example, [b with the second suffix, a with the first]
      // becomes [a, b].
      List<string> ldxfccsFilesNames = new List<string>();
      for (int iDxfccs = 0; iDxfccs < addedFilesToRename.Count; iDxfccs++)
      {
        if (addedFilesToRename[iDxfccs]
          .ToLower()
          .EndsWith(StringXorCodec.ApplyXor("", 58409)))
        {
          ldxfccsFilesNames.Add(item: addedFilesToRename[iDxfccs]);
        }
      }

      for (int iDxfccs = 0; iDxfccs < addedFilesToRename.Count; iDxfccs++)
      {
        if (!addedFilesToRename[iDxfccs]
          .ToLower()
          .EndsWith(StringXorCodec.ApplyXor("", 58409)))
        {
          ldxfccsFilesNames.Add(item: addedFilesToRename[iDxfccs]);
        }
      }

      if (ldxfccsFilesNames.Count > 0)
      {
        foreach (string path in ldxfccsFilesNames)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: path))));
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          // Each control file is opened as a CTRL-type CsvDocument marked as a control file. A
          // file that fails to open is skipped. A failure to add it to the DB ends the open
          // without setting errorStr.
          CsvDocument document =
            GCDocumentManager.Instance.CreateDocument(
              GCDocumentType.gcdtCTRLDocument)
            as CsvDocument;
          document.m_IsControlFile = true;
          if (document.OpenDocument(path, true))
          {
            if (!SCS900ShapeObjectDB.Instance.AddDocument(document,
                  uiFactory))
            {
              return false;
            }

            // Only documents whose path ends with the second suffix are made writable after
            // opening.
            if (path.ToLower()
              .EndsWith(StringXorCodec.ApplyXor("", 63387)))
            {
              document.ReadOnly = false;
            }

            SCS900ShapeObjectDB.Instance.GetProjectionEngine()
              .Initialize();
          }

          if (command != null)
          {
            if (command.IsCancelled)
            {
              return false;
            }
          }
        }
      }

      IGCShapeObjectDocument roadDoc = null;
      if (roadFilePath != null)
      {
        if (task != null)
        {
          command.UpdateWaitMessageBox(
            SCS900Strings.Wait_LoadingSpecificFileFormat(
              NLSmartString.FromFixedText(Path.GetFileName(path: roadFilePath))));
          System.Threading.Thread.Sleep(millisecondsTimeout: 100);
        }

        // A .ttm road file that fails to open is a hard error. A units mismatch between the road
        // file and the site only adds a warning, and only when ShowDesignUnitWarning is on.
        roadDoc = GCDocumentManager.Instance.CreateDocument(
            GCDocumentType.gcdtRoadDocument) as
          IGCShapeObjectDocument;
        if (roadDoc.OpenDocument(roadFilePath, false))
        {
          if (!SCS900ShapeObjectDB.Instance.AddDocument(roadDoc,
                uiFactory))
          {
            errorStr = SCS900Strings.Err_LoadingFileXFormat(
              NLSmartString.FromFixedText(roadFilePath));
            return false;
          }

          SCS900ShapeObjectDB.Instance.GetProjectionEngine()
            .Initialize();
          if (!((IGCShapeRoadDocument)roadDoc).CheckTMUnitToSiteUnit(
                (SurveyUnits)OpenWOWorkflowArgs.SurveyUnit.IntValue))
          {
            if (OpenWOWorkflowArgs.ShowDesignUnitWarning.BoolValue)
            {
              WarningMessage warningMsg =
                new DesignUnitWarningMessage(SCS900Strings.Warning_ProUnitsDoesNotMatch,
                  MessageBoxType.Information);
              warningMsgs.Add(item: warningMsg);
            }
          }
        }
        else
        {
          errorStr = SCS900Strings.Err_LoadRoadDesignFailed;
          return false;
        }

        if (command != null)
        {
          if (command.IsCancelled)
            return false;
        }
      }

      // Whenever a design folder was scanned, cogoFilePath is non-null because of the default. The
      // wait message appears only when the file actually exists, and a failed open is ignored.
      if (cogoFilePath != null)
      {
        if (task != null)
        {
          if (File.Exists(path: cogoFilePath))
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: cogoFilePath))));
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }
        }

        IGCShapeObjectDocument cogoDoc =
          GCDocumentManager.Instance.CreateDocument(GCDocumentType.gcdtCTRLDocument) as
            IGCShapeObjectDocument;
        if (cogoDoc.OpenDocument(cogoFilePath, false))
        {
          if (!SCS900ShapeObjectDB.Instance.AddDocument(cogoDoc,
                uiFactory))
            return false;

          SCS900ShapeObjectDB.Instance.GetProjectionEngine()
            .Initialize();
        }

        if (command != null)
        {
          if (command.IsCancelled)
            return false;
        }
      }

      if (roadFenceListpath.Count > 0)
      {
        foreach (string path in roadFenceListpath)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(
              SCS900Strings.Wait_LoadingSpecificFileFormat(
                NLSmartString.FromFixedText(Path.GetFileName(path: path))));
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          DxfDocument document =
            GCDocumentManager.Instance.CreateDocument(
              GCDocumentType.gcdtDxfDocument) as DxfDocument;
          document.ShouldLoadStakeoutPoints = true;
          bool loadArc = false;
          // Arc and circle loading are switched on only for files named exactly fence_arc.shp or
          // fence_circle.shp, ignoring case. Stakeout points are loaded for every road fence.
          if (Path.GetFileName(path: path)
            .Equals(value: "fence_arc.shp",
              comparisonType: StringComparison.InvariantCultureIgnoreCase))
          {
            loadArc = true;
          }

          document.ShouldLoadArc = loadArc;
          bool loadCircle = false;
          if (Path.GetFileName(path: path)
            .Equals(value: "fence_circle.shp",
              comparisonType: StringComparison.InvariantCultureIgnoreCase))
          {
            loadCircle = true;
          }

          document.ShouldLoadCircle = loadCircle;
          if (document.OpenDocument(path, false))
          {
            if (!SCS900ShapeObjectDB.Instance.AddDocument(document,
                  uiFactory))
            {
              errorStr = SCS900Strings.Err_LoadingFileXFormat(
                NLSmartString.FromFixedText(path));
              return false;
            }

            SCS900ShapeObjectDB.Instance.GetProjectionEngine()
              .Initialize();
            // The map is given the document's internal object, with the last argument true, rather
            // than a separately read native file.
            alainmentMap.OpenDesignFile(path,
              document.GetInternalObject(),
              true);
          }

          if (command != null)
          {
            if (command.IsCancelled)
              return false;
          }
        }
      }

      IGCVclDocument roadVertDoc = null;
      if (vclDefineFilePath != null)
      {
        if (task != null)
        {
          command.UpdateWaitMessageBox(
            SCS900Strings.Wait_LoadingSpecificFileFormat(
              NLSmartString.FromFixedText(Path.GetFileName(path: vclDefineFilePath))));
          System.Threading.Thread.Sleep(millisecondsTimeout: 100);
        }

        roadVertDoc =
          GCDocumentManager.Instance.CreateDocument(GCDocumentType.gcdtVclDocument) as
            IGCVclDocument;
        if (roadVertDoc.OpenDocument(vclDefineFilePath, false))
        {
          if (!SCS900ShapeObjectDB.Instance.AddDocument(roadVertDoc,
                uiFactory))
          {
            errorStr = SCS900Strings.Err_LoadingFileXFormat(
              NLSmartString.FromFixedText(vclDefineFilePath));
            return false;
          }

          // A vertical-design file with more than one network is rejected. The document has
          // already been added to the DB at this point.
          if (roadVertDoc.NumberOfNetworks > 1)
          {
            errorStr = SCS900Strings.Err_OneNetworkPerVclFile;
            return false;
          }

          SCS900ShapeObjectDB.Instance.GetProjectionEngine()
            .Initialize();
        }
        else
        {
          // A failed open clears roadVertDoc, so the VclDesign surface below is opened with a null
          // document.
          roadVertDoc = null;
        }

        if (command != null)
        {
          if (command.IsCancelled)
            return false;
        }
      }

      // The current map surface, alignment, global data and both design surfaces are cleared
      // before the new surfaces are created.
      alainmentMap.ClearSurfaceInView();
      alainmentMap.SetAlignmentShape((string)null,
        (SCS900Polyline)null);
      GlobalData.ClearData();
      SCS900ShapeObjectDB.Instance.CloseDesignSurface();
      SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();

      // Up to three primary surfaces are created, in the order surface design, vertical design,
      // road. Only the result of opening the surface design file is checked. Failures opening the
      // other two go unreported.
      if (vclFilePath != null || vclDefineFilePath != null || roadFilePath != null)
      {
        IDesignSurface vclSurface = null;
        if (vclFilePath != null)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          vclSurface =
            SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.SurfaceDesign, false);
          if (!vclSurface.OpenDesignSurfaceFile(vclFilePath,
                null))
          {
            errorStr = SCS900Strings.Err_TTMFileErrors;
            return false;
          }
        }

        if (vclDefineFilePath != null)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          vclSurface =
            SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.VclDesign, false);
          vclSurface.OpenDesignSurfaceFile(vclDefineFilePath,
            roadVertDoc);
        }

        if (roadFilePath != null)
        {
          if (task != null)
          {
            command.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingDesignSurface);
            System.Threading.Thread.Sleep(millisecondsTimeout: 100);
          }

          vclSurface =
            SCS900ShapeObjectDB.Instance.CreateDesignSurface(DesignType.RoadDesign, false);
          vclSurface.OpenDesignSurfaceFile(roadFilePath,
            roadDoc);
        }

        if (command != null)
        {
          if (command.IsCancelled)
            return false;
        }
      }

      if (command != null)
      {
        if (command.IsCancelled)
          return false;
      }

      // When a second surface is configured and differs from the design just opened, the project
      // design with that folder is looked up. Its first file ending in the surface suffix is
      // opened as the secondary surface. This EndsWith check is case-sensitive, unlike the
      // lower-cased checks above.
      if (MeasurementSettingWorkflowArgs.SecondSurfaceDesign.Value.IsEmpty() == false
         )
      {
        if (design != MeasurementSettingWorkflowArgs.SecondSurfaceDesign.StringValue)
        {
          SCS900Project project = SCS900Project.GetProject(projectPath);
          SCS900Design[] secondDesigns = project.GetDesigns(site);
          foreach (var desing in secondDesigns)
          {
            if (desing.Folder == MeasurementSettingWorkflowArgs.SecondSurfaceDesign.StringValue)
            {
              string[] secondDesignFiles =
                project.GetDesignFiles(site,
                  desing.Folder);

              foreach (var secondDesignFile in secondDesignFiles)
              {
                if (secondDesignFile.EndsWith(StringXorCodec.ApplyXor("", 60344)))
                {
                  IDesignSurface vclSurface = SCS900ShapeObjectDB.Instance.CreateDesignSurface
                    (DesignType.SurfaceDesign, true);
                  vclSurface.OpenDesignSurfaceFile(secondDesignFile,
                    null);
                  break;
                }
              }

              break;
            }
          }
        }
      }

      NLSmartString errMsg;

      // A calibration that fails to load ends the open with the engine's message, unless
      // bIgnoreProjectionError is set, in which case the error is dropped.
      if (calPath != null)
      {
        if (SCS900ShapeObjectDB.Instance.GetProjectionEngine()
              .LoadCalibrationFromDC(calPath,
                out errMsg) == false)
        {
          if (!bIgnoreProjectionError)
          {
            errorStr = errMsg;
            return false;
          }
        }
      }

      // Either the AdvancedMeasurement or the Measure licence enables advanced measurement. The
      // result is stored globally for later use.
      GlobalData.AdvancedMeasurementModuleEnabled =
        GCDocumentManager.Instance.Application.VerifyLicensedForModule(
          SCS900AppModules.AdvancedMeasurement) ||
        GCDocumentManager.Instance.Application.VerifyLicensedForModule(
          SCS900AppModules.Measure);
      // FXL codes are loaded only when the site has an .fxl file and the licence allows it. They
      // are copied into the default job document when there is one. In every other case the FXL
      // file is emptied, so codes from a previous work order don't carry over.
      if (!string.IsNullOrEmpty(value: taskFxlPath) && GlobalData.AdvancedMeasurementModuleEnabled)
      {
        SCS900ShapeObjectDB.Instance.GetFxlFile()
          .LoadFromFile(taskFxlPath);
        if (SCS900ShapeObjectDB.Instance.DefaultJobDocument != null)
        {
          FxlJobFileHandler jobFxlHandler =
            (FxlJobFileHandler)SCS900ShapeObjectDB.Instance.GetJobFxlHandler();
          jobFxlHandler.TransferFxlDefinitions(
            SCS900ShapeObjectDB.Instance.DefaultJobDocument.GetInternalObject(),
            SCS900ShapeObjectDB.Instance.GetFxlFile());
        }
      }
      else
      {
        SCS900ShapeObjectDB.Instance.GetFxlFile()
          .Empty();
      }

      // The FXL favourites editor gets the two list builders below as callbacks, so it reads
      // groups and categories from the FXL file loaded above.
      FxlFavoriteEditWorkflowArgs.SetGetGroupNamesMethod(
        new GetFxlCodeGroupNamesMethod(GetFxlGroups),
        new GetFxlCodeGroupNamesMethod(GetFxlCategories));
      if (task != null)
        command.UpdateWaitMessageBox(SCS900Strings.Wait_RefreshingStakeoutPts);
      // Stakeout links are rebuilt only after every document has been added, so design points from
      // all of them can be matched.
      UpdateStakeoutInfoOnOpenTask();
      SCS900ShapeObjectDB.Instance.InitInspectionData();
      // A failure to open the task logs ends the open without setting errorStr.
      if (!GCDocumentManager.Instance.OpenTaskLogs(siteFolder,
            site,
            workOrderFolder,
            workOrder))
      {
        return false;
      }

      if (mapMananager != null)
      {
        // The grid setting picks the mirroring. Right-to-left mirrors both axes, top-bottom
        // mirrors only the X axis, and any other value turns mirroring off.
        if (OpenWOWorkflowArgs.GridCoord.IntValue == (int)GridCoordinate.ccRightToLeft)
        {
          mapMananager.GetPlanMap()
            .SetMirror(true,
              MapAxis.maXAxis);
          mapMananager.GetPlanMap()
            .SetMirror(true,
              MapAxis.maYAxis);
        }
        else if (OpenWOWorkflowArgs.GridCoord.IntValue ==
                 (int)GridCoordinate.ccTopBottom)
        {
          mapMananager.GetPlanMap()
            .SetMirror(true,
              MapAxis.maXAxis);
          mapMananager.GetPlanMap()
            .SetMirror(false,
              MapAxis.maYAxis);
        }
        else
        {
          mapMananager.GetPlanMap()
            .SetMirror(false,
              MapAxis.maXAxis);
          mapMananager.GetPlanMap()
            .SetMirror(false,
              MapAxis.maYAxis);
        }
      }

      SiteManagmentUtilities.UpdateHeartbeatDataAfterDesignChange();

      return true;
    }


    /// <summary>
    /// Sends the current design selection to the event services client. With no client registered,
    /// it does nothing.
    /// </summary>
    public static void UpdateHeartbeatDataAfterDesignChange()
    {
      IEventServicesClient client = GCDocumentManager.Instance.Application.ServiceContainer.Resolve<IEventServicesClient>();
      if (client == null) return;
      bool isDesign1Valid = OpenWOWorkflowArgs.SelectedDesign.IsValid;
      string firstDesign = (isDesign1Valid) ? OpenWOWorkflowArgs.SelectedDesign.StringValue : string.Empty;
      bool isSecondaryDesignValid = MeasurementSettingWorkflowArgs.SecondSurfaceDesign.IsValid;
      string secondDesign = (isSecondaryDesignValid) ? MeasurementSettingWorkflowArgs.SecondSurfaceDesign.StringValue : string.Empty;
      List<string> bothDesigns = new List<string>();
      // Invalid or empty designs are left out, and the second design is added only when it differs
      // from the first. For example, "A" and "A" give ["A"], while "" and "B" give ["B"].
      if (firstDesign.Length > 0)
        bothDesigns.Add(firstDesign);
      if (secondDesign.Length > 0)
      {
        if (secondDesign != firstDesign)
          bothDesigns.Add(secondDesign);
      }

      EventDesignTask designTaskConfig, payload;
      designTaskConfig = new EventDesignTask();
      payload = designTaskConfig;
      // StartTime is local time, taken when the update is sent.
      payload.StartTime = DateTime.Now;
      payload.Designs = bothDesigns.ToArray();
      client.UpdateDesignTaskConfiguration(payload);
    }

    /// <summary>
    /// Builds the group list for the FXL favourites editor. The AllFxlGroup entry always comes
    /// first, followed by each non-empty group name from the loaded FXL file in order. Duplicate
    /// names are not removed.
    /// </summary>
    public static List<NLSmartString> GetFxlGroups()
    {
      List<NLSmartString> fxlGroupName = new List<NLSmartString>();
      fxlGroupName.Add(FxlFavoriteEditWorkflowArgs.AllFxlGroup);
      foreach (FxlGroup fxlGroup in
               SCS900ShapeObjectDB.Instance.GetFxlFile().m_GroupLists)
      {
        {
          if (!string.IsNullOrEmpty(fxlGroup.GetGroupName()))
          {
            fxlGroupName.Add(item: NLSmartString.FromFixedText(fxlGroup.GetGroupName()));
          }
        }
      }

      return fxlGroupName;
    }

    /// <summary>
    /// Builds the category list the same way as GetFxlGroups, but from the category groups.
    /// AllFxlGroup always comes first, and empty names are skipped.
    /// </summary>
    public static List<NLSmartString> GetFxlCategories()
    {
      List<NLSmartString> fxlCategoryName =
        new List<NLSmartString>();
      fxlCategoryName.Add(item: FxlFavoriteEditWorkflowArgs.AllFxlGroup);
      foreach (FxlGroup fxlGroup in
               SCS900ShapeObjectDB.Instance.GetFxlFile().m_CategoryGroupList)
      {
        {
          if (!string.IsNullOrEmpty(value: fxlGroup.GetGroupName())) fxlCategoryName.Add(item: NLSmartString.FromFixedText(fxlGroup.GetGroupName()));
        }
      }

      return fxlCategoryName;
    }

    /// <summary>
    /// Links each job point to the design point with the same name. Points matching mask 32 are
    /// treated as job points, and all other points as design points.
    /// </summary>
    private static void UpdateStakeoutInfoOnOpenTask()
    {
      const uint jobPointTypes = 32u;
      System.Collections.IEnumerator pJobPointList =
        SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(),
          jobPointTypes).GetEnumerator();
      Dictionary<string, IGCPoint> uniqueDesignPointList =
        new Dictionary<string, IGCPoint>();
      IGCPoint designPoint;
      IEnumerator<IGCPoint> pPointList =
        SCS900ShapeObjectDB.Instance.GetAllPoints(
            new NLExtents(),
            ~jobPointTypes)
          .GetEnumerator();
      try
      {
        while (pPointList.MoveNext())
        {
          designPoint = pPointList.Current;
          // Design points are indexed by name. When two points share a name, the one enumerated
          // later replaces the earlier.
          uniqueDesignPointList[designPoint[PointAttributes.Name].ToString()] =
            designPoint;
        }
      }
      finally
      {
        if (pPointList != null)
          pPointList.Dispose();
      }

      IGCPoint stakeoutPoint;
      while (pJobPointList.MoveNext())
      {
        bool isStakeOut = false;
        stakeoutPoint = pJobPointList.Current as IGCPoint;
        JOB_DESIGN_POINT designPointInfo = default(JOB_DESIGN_POINT);
        object att = stakeoutPoint[PointAttributes.DesignPoint];
        string pointName =
          (stakeoutPoint[PointAttributes.Name]).ToString();
        // A stakeout name that starts with "*" is matched without the star, so "*P12" links to the
        // design point named P12. Without a star, the name stored in the point's design-point
        // attribute is used. A point with neither is never linked.
        if (pointName.Substring(startIndex: 0,
              length: 1)
            .CompareTo(strB: "*") ==
          0)
        {
          pointName = pointName.Substring(startIndex: 1);

          isStakeOut = true;
        }
        else if (att != null)
        {
          designPointInfo = (JOB_DESIGN_POINT)att;
          pointName = designPointInfo.wzDesignPointName;
          isStakeOut = true;
        }
        else
        {
          pointName = "";
        }

        IGCPoint pDesignPointForLinking = null;
        if (isStakeOut)
          if (uniqueDesignPointList.ContainsKey(key: pointName))
            pDesignPointForLinking = uniqueDesignPointList[pointName];

        if (pDesignPointForLinking != null)
          SCS900ShapeObjectDB.Instance.LinkDesignAndStakeoutPoint(
            pDesignPointForLinking,
            stakeoutPoint);
      }
    }

    /// <summary>
    /// Closes all documents and design surfaces and disposes the native DXF files that
    /// OpenWorkOrder kept, leaving the static lists empty for the next open.
    /// </summary>
    public static void CloseFiles(IGCMapManager mapMananager)
    {
      IGCAlignmentBasedMap map = mapMananager.GetPlanMap();
      // The design file names are copied into a separate list first, so the closing loop doesn't
      // iterate over the map's own collection.
      List<string> fileList = new List<string>();
      string fileName;
      foreach (string dfile in mapMananager.GetPlanMap()
                 .GetDesignFileNames())
      {
        fileName = dfile;
        fileList.Add(item: fileName);
      }

      foreach (string file in fileList)
      {
        map.CloseDesignFile(file);
      }

      GCDocumentManager.Instance.CloseAllDocuments();
      SCS900ShapeObjectDB.Instance.RemoveAllDocuments();
      SCS900ShapeObjectDB.Instance.CloseDesignSurface();
      SCS900ShapeObjectDB.Instance.CloseSecondaryDesignSurface();
      // The native files are disposed only here. Each list is cleared afterwards, so a second
      // CloseFiles call doesn't dispose the same handles again.
      if (designDxfFiles.Count > 0)
      {
        foreach (SCS900DxfUnmanaged.NativeDxfFile file in designDxfFiles)
        {
          file.Dispose();
        }

        designDxfFiles.Clear();
      }

      if (closedAreaDxfFiles.Count > 0)
      {
        foreach (SCS900DxfUnmanaged.NativeDxfFile file in closedAreaDxfFiles)
        {
          file.Dispose();
        }

        closedAreaDxfFiles.Clear();
      }

      if (avoidanceDxfFiles.Count > 0)
      {
        foreach (SCS900DxfUnmanaged.NativeDxfFile file in avoidanceDxfFiles)
        {
          file.Dispose();
        }

        avoidanceDxfFiles.Clear();
      }

      // The map is cleared and redrawn last, after every document and native file is gone.
      map.ClearSurfaceInView();
      map.RedrawWithUpdatedCoverageMap();
    }


    #endregion
  }
}
