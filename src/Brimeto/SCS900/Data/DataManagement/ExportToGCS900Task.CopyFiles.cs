/*
 * Copies site data onto the machine-control target for the GCS900 export. CopyGeoData copies the
 * coordinate system database and the geodata folder into a Projects folder taken from the target
 * path. CopyControlPoints writes the site's control points into temporary PNT files and zips them
 * onto the target. CopySurfaceDesignLines zips temporary DXF and design-lines files under a file
 * name not yet used. ProcessFolder and ProcessFile do the recursive copy, skipping files that look
 * unchanged, and each copy method returns false with an error message when it fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Controllers;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Data.ShapeDB.Odbc;
using Brimeto.SCS900.Driver.ODBC;

using SCS900SurfaceUnmanaged;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        /// <summary>
        /// Returns true when neither the coordinate system database nor the geodata folder is
        /// configured or present, since both steps are skipped then.
        /// </summary>
        public bool CopyGeoData(string strTargetPath, out NLSmartString errorMsg)
        {
            string strSource, folderName;
            int index;

            errorMsg = null;

            // The Projects folder sits beside the first "Brimeto" segment of the target, e.g.
            // "E:\Brimeto\Machine" gives index 10 and "E:\Brimeto\Projects".
            index = strTargetPath.IndexOf("Brimeto") + "Brimeto".Length;
            folderName = strTargetPath.Substring(0, index) + Path.DirectorySeparatorChar + "Projects";
            strSource = GetCoordSystemDatabase();
            string filename;
            filename = Path.GetFileName(strSource);
            // The coordinate system database keeps its own name and lands directly in the Projects
            // folder; file is only used to get that folder back through GetDirectoryName.
            var file = Path.Combine(folderName, filename);

            if (!String.IsNullOrEmpty(strSource))
            {
                if (File.Exists(strSource))
                {
                    try
                    {
                        // A false return from ProcessFile and an exception raised while copying
                        // both report the same "Coordinate Sys." error.
                        if (false == ProcessFile(new FileInfo(strSource), Path.GetDirectoryName(file)))
                        {
                            errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat((NLSmartString)NLSmartString.FromFixedText("Coordinate Sys."));
                            return false;
                        }

                    }
                    catch
                    {
                        errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat((NLSmartString)NLSmartString.FromFixedText("Coordinate Sys."));
                        return false;
                    }
                }
            }

            // The geodata folder's files and subfolders are mirrored under Projects; a missing
            // folder is skipped without error.
            strSource = GetGeoDataFolder();

            if (!String.IsNullOrEmpty(strSource))
            {
                if (Directory.Exists(strSource))
                {
                    // ProcessFolder stops at the first file it cannot copy, so part of the tree
                    // may already be on the target when this fails.
                    if (false == ProcessFolder(strSource, folderName))
                    {
                        errorMsg = SCS900Strings.Err_FailedGeoDataCopy;
                        return false;
                    }

                }

            }

            return true;
        }

        public bool CopyControlPoints(string strTargetPath, out NLSmartString errorMsg)
        {
            System.Collections.IEnumerator pointSet;
            CsvDocument oCSVFile;

            IDoubleFormatter convert;
            object userData;

            errorMsg = null;
            convert = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.SixDecimal);
            EarthworksPntFile oEWPntFile = new EarthworksPntFile();
            EarthworksPntFile oARTPntFile = new EarthworksPntFile();
            // Points are split by the file they came from: a point whose CsvDocument file name
            // ends in "imported.csv" in any case goes to the imported PNT file, every other point
            // to the template PNT file.
            pointSet = ((System.Collections.IEnumerable)SCS900ShapeObjectDB.Instance.GetControlPoints(new NLExtents())).GetEnumerator();
            try
            {
                while (pointSet.MoveNext())
                {
                    EarthworksPntFile.PntRowData currentRow;
                    IGCPoint currentPoint;
                    string curX;
                    string curY;
                    string curZ;

                    currentPoint = (IGCPoint)pointSet.Current;
                    currentRow = default(EarthworksPntFile.PntRowData);
                    // A missing coordinate (NLConstants.IsMissingValue) becomes an empty field;
                    // others are formatted with invariant culture so the decimal separator does
                    // not depend on the device's locale.
                    curX = ((NLConstants.IsMissingValue(currentPoint.Location.x)) ? string.Empty : convert.ToString((currentPoint.Location.x), false, false, 3, true).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    curY = ((NLConstants.IsMissingValue(currentPoint.Location.y)) ? string.Empty : convert.ToString((currentPoint.Location.y), false, false, 3, true).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    curZ = ((NLConstants.IsMissingValue(currentPoint.Location.z)) ? string.Empty : convert.ToString((currentPoint.Location.z), false, false, 3, true).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    currentRow.Easting = curX;
                    currentRow.Northing = curY;
                    currentRow.Up = curZ;
                    currentRow.ID = currentPoint.Name;
                    userData = currentPoint[PointAttributes.Description];
                    currentRow.Codes = ((userData == null) ? string.Empty : (string)userData);
                    oCSVFile = currentPoint.OwnerDocument as CsvDocument;
                    if (oCSVFile.m_sFileName.ToLower().EndsWith("imported.csv"))
                    {
                        oARTPntFile.Rows.Add(currentRow);
                    }
                    else
                    {
                        oEWPntFile.Rows.Add(currentRow);
                    }
                }
            }
            finally
            {
                // The non-generic enumerator is disposed only when it implements IDisposable.
                if (pointSet is IDisposable)
                {
                    ((IDisposable)pointSet).Dispose();
                }
            }
            // With no control points at all the method returns false and leaves errorMsg null,
            // unlike its failure paths.
            if ((oEWPntFile.Rows.Count == 0) && (oARTPntFile.Rows.Count == 0))
            {
                return false;
            }
            // Temporary names come from the selected site, e.g. site "North" gives
            // "North_TemplatePts.TTM.PNT" and "North_ImportedPts.TTM.PNT" in the temp folder; each
            // is written only when its list has rows.
            string file = Path.Combine(Path.GetTempPath(), string.Format("{0}_TemplatePts.TTM.PNT", OpenWOWorkflowArgs.SelectedSite.StringValue));
            string file1 = Path.Combine(Path.GetTempPath(), string.Format("{0}_ImportedPts.TTM.PNT", OpenWOWorkflowArgs.SelectedSite.StringValue));

            if (oEWPntFile.Rows.Count > 0)
                oEWPntFile.SaveToFile(file);
            if (oARTPntFile.Rows.Count > 0)
                oARTPntFile.SaveToFile(file1);

            if (!Directory.Exists(strTargetPath))
            {
                Directory.CreateDirectory(strTargetPath);
            }
            try
            {
                NativeZipFile z = new NativeZipFile();
                // The zip is created with the controller serial number, program version and the US
                // English platform name, and each PNT file is added under its bare file name.
                z.CreateZip(
                    Path.Combine(strTargetPath, Constants.CONTROLS_ZIP_FILE),
                    GCDocumentManager.Instance.Application.ControllerSerialNumber,
                    GCDocumentManager.Instance.Application.ProgramVersion.ToString(),
                    GCDocumentManager.Instance.Application.PlatformDisplayName.ToUSEnglish());
                if (File.Exists(file))
                {

                    z.AddFile(Path.GetFileName(file), file);

                }
                if (File.Exists(file1))
                {

                    z.AddFile(Path.GetFileName(file1), file1);

                }
                z.CloseZip();
                z.Dispose();
                return true;
            }
            catch
            {
                errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat((NLSmartString)NLSmartString.FromFixedText("Control Points"));
                return false;
            }
            finally
            {
                // Both temporary PNT files are deleted whether or not the zip was written.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                if (File.Exists(file1))
                {
                    File.Delete(file1);
                }
            }
        }

        /// <summary>
        /// Adds whichever of the two temporary files exists to a new zip and deletes both
        /// afterwards, even on failure; returns true even when neither file existed.
        /// </summary>
        public bool CopySurfaceDesignLines(string strTargetDesignPath, string strDesignName, bool surface, out NLSmartString errorMsg)
        {
            errorMsg = null;
            string strDrawingTempAppend = "_TempD.DXF";
            string strDrawingTempAppend1 = "_TempD1.DXF";
            string strDesignLinesAppend;
            // Paths are joined by plain concatenation, so strTargetDesignPath must already end
            // with a separator.
            string tempPath = strTargetDesignPath + strDesignName +  strDrawingTempAppend;
            // surface selects the design-profiles TTM extension, otherwise the design-lines one.
            strDesignLinesAppend = ((surface)?Constants.DESIGNPROFILES_TTM_EXTENSION:Constants.DESIGNLINES_TTM_EXTENSION);
            string tempPath1 = strTargetDesignPath + strDesignName + strDesignLinesAppend;
            string strZipFileName = "";
            string strCounter = "";
            bool fileFoundFlag = false;
            int number = 1;
            try
            {
                try
                {
                    // Picks the first unused zip name: for design "Road" it tries
                    // "Road_TempD1.DXF", then "Road_002_TempD1.DXF", "Road_003_TempD1.DXF" and so
                    // on, because number starts at 1 and is raised before formatting.
                    while (fileFoundFlag == false)
                    {
                        strZipFileName = strDesignName + strCounter + strDrawingTempAppend1;
                        if (File.Exists(Path.Combine(strTargetDesignPath, strZipFileName)))
                        {
                            number++;
                            strCounter = "_" + number.ToString("000");
                        }
                        else
                        {
                            fileFoundFlag = true;
                        }
                    }

                    NativeZipFile zipOb = new NativeZipFile();
                    zipOb.CreateZip(Path.Combine(strTargetDesignPath, strZipFileName), GCDocumentManager.Instance.Application.ControllerSerialNumber, GCDocumentManager.Instance.Application.ProgramVersion.ToString(),
                        GCDocumentManager.Instance.Application.PlatformDisplayName.ToUSEnglish());
                    if (File.Exists(tempPath))
                    {
                        zipOb.AddFile(Path.GetFileName(tempPath), tempPath);
                    }
                    if (File.Exists(tempPath1))
                    {
                        zipOb.AddFile(Path.GetFileName(tempPath1), tempPath1);
                    }
                    zipOb.CloseZip();
                    zipOb.Dispose();
                }
                catch
                {
                    errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat((NLSmartString)NLSmartString.FromFixedText("Design Lines"));
                    return false;
                }
            }
            finally
            { // delete any temporary files that may have been created 
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
                if (File.Exists(tempPath1))
                {
                    File.Delete(tempPath1);
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if files in the root sourceFolder exist in the root 
        /// destination folder unchanged and copies them
        /// if they differ or do not exist in destination folder. 
        /// This method only processes files in currently selected folder
        /// and those sub folders below it
        /// </summary>
        /// <param name="sourceFolder">source folder</param>
        /// <param name="destFolder">destination folder</param>
        /// <returns>true if successful</returns>
        public static bool ProcessFolder(string sourceFolder, string destFolder)
        {

            // Copies the files at this level before recursing, and returns false at the first file
            // or subfolder that fails.
            DirectoryInfo sourceDir;
            string[] subFolders;

            sourceDir = new DirectoryInfo(sourceFolder);
            foreach (FileInfo f in sourceDir.GetFiles())
            {

                if (!ProcessFile(f, destFolder))
                {
                    return false;
                }

            }
            subFolders = Directory.GetDirectories(sourceFolder);

            for (int j = 0; j < subFolders.Length; j++)
			{

                // Each subfolder's destination is destFolder plus the subfolder's last segment
                // with its leading separator, e.g. "C:\Geo\Maps" copied into "E:\Projects" goes to
                // "E:\Projects\Maps".
                if (!ProcessFolder(subFolders[j], destFolder + subFolders[j].Substring(subFolders[j].LastIndexOf(Path.DirectorySeparatorChar), subFolders[j].Length-subFolders[j].LastIndexOf(Path.DirectorySeparatorChar))))
				{
                    return false;
                }
	
			}
			


            return true;
        }

        /// <summary>
        /// Check if source file exists in the root destination folder 
        /// unchanged and copies it if it differs or does not exist in destination folder.
        /// </summary>
        /// <param name="sourceFile">source file</param>
        /// <param name="destFolder">destination folder</param>
        /// <returns>true if successful</returns>
        public static bool ProcessFile(FileInfo sourceFile, string destFolder)
        {
            bool sucess = false;
            try
            {
                string destFilePath;

                // The destination is built with Constants.FOLDER_SEPARATOR_CHAR rather than
                // Path.Combine, so destFolder must not end with a separator.
                destFilePath = destFolder + Constants.FOLDER_SEPARATOR_CHAR + sourceFile.Name;

                if (!File.Exists(destFilePath))
                {
                    // The folder only needs creating when the file is absent, since an existing
                    // destination file implies its folder exists.
                    if (!Directory.Exists(destFolder))
                    {
                        Directory.CreateDirectory(destFolder);
                    }
                }
                else
                {
                    FileInfo destFile = new FileInfo(destFilePath);
                    // Equal last-write time and length count as unchanged and skip the copy;
                    // contents are not compared, and any difference overwrites the destination.
                    if ((sourceFile.LastWriteTime == destFile.LastWriteTime) &&
                        (sourceFile.Length == destFile.Length))
                    {
                        return true;
                    }

                }
                File.Copy(sourceFile.FullName, destFilePath, true);
                sucess = true;
            }
            catch
            {
                // Any exception while checking, creating or copying becomes a false result rather
                // than propagating.
                sucess = false;
            }
            return sucess;
        }

        /// <summary>
        /// The stream is also kept in ExportFileStream; FileMode.Create truncates an existing file
        /// of that name.
        /// </summary>
        protected FileStream CreateCallBackStream(string fileName)
        {
            ExportFileStream = new FileStream(fileName, FileMode.Create);
            return ExportFileStream;
        }

        /// <summary>
        /// openReadOnly selects FileMode.Open, which needs an existing file; otherwise
        /// FileMode.Append, which creates a missing file and writes at its end. The stream is also
        /// kept in ReportFileStream.
        /// </summary>
        protected FileStream OpenCallBackStream(string fileName, bool openReadOnly)
        {
            FileMode mode = FileMode.Open;
            if (!openReadOnly)
            {
                mode = FileMode.Append;
            }
            ReportFileStream = new FileStream(fileName, mode);
            return ReportFileStream;
        }

    }
}
