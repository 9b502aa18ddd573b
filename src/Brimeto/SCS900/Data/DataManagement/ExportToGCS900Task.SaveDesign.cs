/*
 * Writes a design into an export folder in one of three ways. SaveSurface builds a triangulated
 * surface from the shape database's boundary, points and polylines, writes it to a temporary file,
 * then either converts it to an .svd file or moves it to a .tt5 file, and afterwards adds
 * linework. SaveDesign converts or reuses the selected design's existing surface and design-line
 * files. CopyDesign only copies the selected design's surface and DXF files. Each method returns
 * false with errorMsg set at the first failed step, and writes a task-log section naming the
 * target folder only on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SCS900SurfaceUnmanaged;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        /// <summary>
        /// Triangulates the current shape data and writes it under the design name typed in the
        /// form. exportSVD chooses between .svd conversion and a plain .tt5 move. earthworks is
        /// passed on to the export helpers and also turns off the site DXF copy.
        /// </summary>
        public bool SaveSurface(string strTargetPath, string strTargetDesignLinePath, bool exportSVD, bool earthworks, out NLSmartString errorMsg)
        {
            errorMsg = NLSmartString.Empty;
			
            // Every output file shares this base name. For example, "Pad1" gives Pad1.tt5,
            // Pad1.tt5~, Pad1.svd and Pad1.dxf in strTargetPath, and Pad1.tt5~ and Pad1.svd in
            // strTargetDesignLinePath.
            string strDesignName1 = m_textBoxDesignNameControl.ValueText.ToString();
            string strTargetCardFile = System.IO.Path.Combine(strTargetPath, strDesignName1 + ".tt5");
            string strTargetCardFile1 = System.IO.Path.Combine(strTargetPath, strDesignName1 + ".tt5~");
            string strTargetSVDFile = System.IO.Path.Combine(strTargetPath, strDesignName1 + ".svd");
            string strTargetCardFile2 = System.IO.Path.Combine(strTargetPath, strDesignName1 + ".dxf");

            // This .tt5~ path in the design-line folder is passed to ExportNffWithLinework
            // together with the .tt5~ path in the target folder.
            string strSourceDesignLineFile = System.IO.Path.Combine(strTargetDesignLinePath, strDesignName1 + ".tt5~");
            string strTargetDesignLineFile1 = System.IO.Path.Combine(strTargetDesignLinePath, strDesignName1 + ".svd");

            GCJobPolyline polyBoundary = null;
            bool siteBoundaryIndicatedBySurfaceLines = false;

			// The first GCJobPolyline from the 1u query becomes the boundary, and polylines of any
			// other type are ignored.
			foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1u))
			{
                if (polyline is GCJobPolyline)
                {
					polyBoundary = polyline as GCJobPolyline;
					break;
                }
            }

            // This fallback applies only when the 2u query returns exactly one polyline and that
            // polyline is a GCJobPolyline. In that case the flag below switches the breakline
            // query from 10u to 8u.
            if (polyBoundary == null && SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).Count() == 1)
            {
                polyBoundary = SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 2u).First() as GCJobPolyline;
                if (polyBoundary != null)
                {
                    siteBoundaryIndicatedBySurfaceLines = true;
                }
            }
            
			// toolPak is created before the try so that the finally always disposes it. layer
			// stays null until it is constructed, which is why the finally checks it.
			SCS900SurfaceUnmanaged.NativeToolPakCOM toolPak = new NativeToolPakCOM();
            SCS900TMSurfaceLayer layer = null;
            try
            {
                // Estimates the vertex total as boundary points plus one for a closing point, all
                // points from the 8u query, and all vertices of the 11u polylines. For example, a
                // 4-point boundary, 20 points and two 3-point polylines give 5+20+6=31, so
                // Initialize receives 155.
                int pointCount = 0;
                if (polyBoundary != null)
                {
                    pointCount += polyBoundary.PointCount + 1;
                }
                pointCount += SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8u).Count();

                uint surfLines = 10u;
                if (siteBoundaryIndicatedBySurfaceLines)
                {
                    surfLines = 8u;
                }
                
                foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 11u))
                {
                    pointCount += polyline.PointCount;
                }

                // AlignID is -1 when there is no road document.
                int AlignID = -1;
                if (SCS900ShapeObjectDB.Instance.GetRoadDoc() != null)
                {
                    AlignID = SCS900ShapeObjectDB.Instance.GetRoadDoc().ContextId;
                }

                toolPak.Initialize(pointCount * 5, AlignID);

                layer = new SCS900TMSurfaceLayer("NewString_0", 28, 17);

                List<NLLocation> listPoints = new List<NLLocation>();
                if (polyBoundary != null)
                {
                    for (int nIndex = 0; nIndex < polyBoundary.PointCount; ++nIndex)
                    {
                        listPoints.Add(polyBoundary.GetPoint(nIndex).Location);
                    }

                    // Closes the boundary ring when its ends are more than 0.0001 apart. For
                    // example, four distinct corners of a square become five points, with the last
                    // one repeating the first.
                    if (listPoints[0].Inverse(listPoints.Last()) > 0.0001)
                    {
                        listPoints.Add(listPoints[0]);
                    }
                    layer.SetBoundary(listPoints, true);
                }

                // Every point from the 8u query becomes a free vertex of the surface.
                foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8u))
                {
                    layer.AddVertex(point.Location.x, point.Location.y, point.Location.z);
                }
                // Each polyline with at least two points becomes a chain of breaklines. A point
                // within 0.0001 of the last kept point is skipped and pointOld stays put, so the
                // segment bridges over it: A, A', B yields the single breakline A–B.
                foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), surfLines))
                {
                    if (polyline.PointCount >= 2)
                    {
                        IGCPoint pointOld = polyline.GetPoint(0);
                        for (int nPointIndex = 1; nPointIndex < polyline.PointCount; nPointIndex++)
                        {
                            IGCPoint pointNew = polyline.GetPoint(nPointIndex);
                            if (pointNew.Location.Inverse(pointOld.Location) < 0.0001)
                            {
                                continue;
                            }
                            layer.AddBreakLine(pointOld.Location.x, pointOld.Location.y, pointOld.Location.z, pointNew.Location.x, pointNew.Location.y, pointNew.Location.z);
                            pointOld = pointNew;
                        }
                    }
                }
                // The boundary is also added as breaklines with the same skip rule, so its edges
                // constrain the triangles. After the ring is closed, the final segment returns to
                // the first corner.
                if (listPoints.Count > 1)
                {
                    NLLocation nlLocationFirstPoint = listPoints[0];
                    for (int nIndex = 1; nIndex < listPoints.Count; nIndex++)
                    {
                        NLLocation nlLocationPoint = listPoints[nIndex];
                        if (nlLocationFirstPoint.Inverse(nlLocationPoint) >= 0.0001)
                        {
                            layer.AddBreakLine(
                                nlLocationFirstPoint.x,
                                nlLocationFirstPoint.y,
                                nlLocationFirstPoint.z,
                                nlLocationPoint.x,
                                nlLocationPoint.y,
                                nlLocationPoint.z);
                            nlLocationFirstPoint = nlLocationPoint;
                        }
                    }
                }

                // A boundary clip is requested only when a boundary was found. On failure, the
                // finally below still disposes both native objects.
                if (!layer.TriangulateSurface(polyBoundary != null))
                {
                    errorMsg = SCS900Strings.Err_FailedToCreateSurface;
                    return false;
                }

                // The temporary surface is a file named "SCS" in the Windows temp folder. If that
                // folder comes back empty, Path.Combine yields the relative path "SCS" in the
                // current directory.
                SCS900SurfaceUnmanaged.CStringWrapper cstringStrTempPath = SCS900SurfaceUnmanagedLib.GetWindowTempFolder();

                string strTempPath = cstringStrTempPath.GetText();
                if (string.IsNullOrEmpty(strTempPath))
                {
                    strTempPath = "";
                }
                string strTempFullPath = System.IO.Path.Combine(strTempPath, "SCS");

                if (!layer.ExportToTTM(strTempFullPath))
                {
                    errorMsg = SCS900Strings.Err_FailedToSaveToFile;
                    return false;
                }

                // In the SVD branch the temporary TTM is converted into the .svd file, and the
                // temporary file is deleted whether or not the conversion succeeds.
                if (exportSVD)
                {
                    if (!ExportTinToCardFolder(strTempFullPath, strTargetSVDFile, strTargetDesignLineFile1, earthworks, out errorMsg))
                    {
                        System.IO.File.Delete(strTempFullPath);
                        return false;
                    }
                    System.IO.File.Delete(strTempFullPath);
                }
                else
                {
                    // File.Move throws when the .tt5 already exists, and that case is reported as
                    // a copy failure. If the move failed, the finally removes the temporary file.
                    // After a successful move that path no longer exists, and File.Delete does
                    // nothing.
                    try
                    {
                        System.IO.File.Move(strTempFullPath, strTargetCardFile);
                    }
                    catch
                    {
                        errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("SCS 900"));
                        return false;
                    }
                    finally
                    {
                        System.IO.File.Delete(strTempFullPath);
                    }
                }
            }
            finally
            {
                // Disposal runs on every exit from the try block, including the early error
                // returns.
                if (layer != null)
                {
                    layer.Dispose();
                }
                toolPak.Dispose();
            }

            // Linework is written only after the surface files already exist, so a failure here
            // returns false but leaves the surface in the folder. Index 0 writes linework matching
            // the surface format, index 1 copies the site DXF unless earthworks is set, and any
            // other index adds nothing.
            if (m_comboBoxLineworkControl.SelectedIndex == 0)
            {
                if (exportSVD)
                {
                    if (!ExportNffWithLinework(strTargetCardFile1, strSourceDesignLineFile, earthworks, out errorMsg))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!ExportDxfToPath(strTargetCardFile2, out errorMsg))
                    {
                        return false;
                    }
                }
            }
            else if (m_comboBoxLineworkControl.SelectedIndex == 1 && !earthworks)
            {
                // An empty or missing site DXF path is skipped silently. File.Copy without
                // overwrite throws when Pad1.dxf already exists, and that is reported as a
                // failure.
                string strSelectedSiteDXF = GetDXFFile(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedDesign.StringValue);
                if (!string.IsNullOrEmpty(strSelectedSiteDXF))
                {
                    if (System.IO.File.Exists(strSelectedSiteDXF))
                    {
                        try
                        {
                            System.IO.File.Copy(strSelectedSiteDXF, strTargetCardFile2);
                        }
                        catch
                        {
                            errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("Site DXF"));
                            return false;
                        }
                    }
                }
            }

            // Only the success path reaches this log entry.
            IGCTaskSection taskLogSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_SaveSurfaceToCard, LoggerFlags.Title);
            taskLogSection.AddText(SCS900Strings.Log_DesignFolder, NLSmartString.FromFixedText(strTargetPath));
            taskLogSection.Save();

            return true;
        }

        /// <summary>
        /// Instead of triangulating, this works from the files already stored for the selected site
        /// and design in the project.
        /// </summary>
        public bool SaveDesign(string strTargetPath, string strTargetDesignLinePath, out NLSmartString errorMsg)
        {
            errorMsg = NLSmartString.Empty;

            // The output names use the design from the workflow arguments, while the site name
            // comes from GetSelectedDesign.
            string strDesignName = OpenWOWorkflowArgs.SelectedDesign.StringValue;
            string strTargetSVDFile = System.IO.Path.Combine(strTargetPath, strDesignName + ".svd");
            string strTargetDesignLineFile = System.IO.Path.Combine(strTargetDesignLinePath, strDesignName + ".tt5~");
            string strTargetDesignLineFile1 = System.IO.Path.Combine(strTargetDesignLinePath, strDesignName + ".svd");
            string strSelectedDesign;
            string strSiteName;

            GetSelectedDesign(out strSiteName, out strSelectedDesign);

            SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
            string strSurfaceFile = "";
            string[] strFiles = project.GetDesignFiles(strSiteName, strDesignName);

            // When copied is true, the .svd conversion below is skipped. It becomes true when any
            // design file matches EndsWithSuffixB, or when GetTTMFile returns a non-empty path
            // that does not exist. If GetTTMFile returns an empty path, copied stays false and the
            // conversion receives that empty path.
            bool copied = false;
            if (strFiles.Any(EndsWithSuffixB))
            {
                copied = true;
            }
            else
            {
                strSurfaceFile = GetTTMFile(strSiteName, strDesignName);
                if (!string.IsNullOrEmpty(strSurfaceFile))
                {
                    if (!File.Exists(strSurfaceFile))
                    {
                        copied = true;
                    }
                }
            }

            // The conversion here always runs in earthworks mode.
            if (!copied && !ExportTinToCardFolder(strSurfaceFile, strTargetSVDFile, strTargetDesignLineFile1, true, out errorMsg))
            {
                return false;
            }

            // The old .tt5~ in the design-line folder is removed before new design lines are
            // written, and a failed delete is reported as an error.
            if (File.Exists(strTargetDesignLineFile))
            {
                try
                {
                    File.Delete(strTargetDesignLineFile);
                }
                catch
                {
                    errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("SCS 900 settings"));
                    return false;
                }
            }

            bool copiedAllSurfaceDesignLines = true;

            GetDXFFile(strSiteName, strDesignName);

            string[] strDesignLineFiles = project.GetDesignFiles(strSiteName, strDesignName);
            // When any design file matches EndsWithSuffixC, the design lines are exported to the
            // .tt5~ file. If that export fails, the partial output is deleted before returning
            // false.
            if (strDesignLineFiles.Any(EndsWithSuffixC))
            {
                if (!ExportDesignLines(strTargetDesignLineFile, true, out errorMsg))
                {
                    if (!string.IsNullOrEmpty(strTargetDesignLineFile))
                    {
                        if (File.Exists(strTargetDesignLineFile))
                        {
                            File.Delete(strTargetDesignLineFile);
                        }
                    }
                    return false;
                }
            }
            else
            {
                copiedAllSurfaceDesignLines = false;
            }
            // CopySurfaceDesignLines is skipped only in one case: the surface was treated as
            // copied and no design file matched EndsWithSuffixC. Its result does not change the
            // return value.
            if (!copied || copiedAllSurfaceDesignLines)
            {
                CopySurfaceDesignLines(strTargetDesignLinePath, strDesignName, true, out errorMsg);
            }

            IGCTaskSection taskLogSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_SaveSurfaceToCard, LoggerFlags.Title);
            taskLogSection.AddText(SCS900Strings.Log_DesignFolder, NLSmartString.FromFixedText(strTargetPath));
            taskLogSection.Save();

            return true;
        }

        /// <summary>
        /// Copies the selected design's existing .tt5 and DXF files into strTargetPath, overwriting
        /// any existing copies. A source that is missing or has an empty path is skipped without
        /// error.
        /// </summary>
        public bool CopyDesign(string strTargetPath, out NLSmartString errorMsg)
        {
            NLFixedTextSmartString nLSmartString = NLSmartString.Empty;
            errorMsg = nLSmartString;

            string strSelectedDesign;
            string strSiteName;
            // The method fails up front when no design is selected for the site.
            if (!GetSelectedDesign(out strSiteName, out strSelectedDesign))
            {
                NLSmartString errSiteNotSelected = SCS900Strings.Err_NoDesignSelectedForSite;
                errorMsg = errSiteNotSelected;
                return false;
            }
            string strSourceCardFile = GetTTMFile(strSiteName, strSelectedDesign);
            string strTargetCardFile = System.IO.Path.Combine(strTargetPath, strSelectedDesign + ".tt5");

            if (!string.IsNullOrEmpty(strSourceCardFile))
            {
                if (System.IO.File.Exists(strSourceCardFile))
                {
                    try
                    {
                        System.IO.File.Copy(strSourceCardFile, strTargetCardFile, true);
                    }
                    catch
                    {
                        errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("SCS 900"));
                        return false;
                    }
                }
            }

            // The DXF is handled after the .tt5 has already been copied, so a DXF copy failure
            // leaves the copied .tt5 in place.
            string strSourceCardFile1 = GetDXFFile(strSiteName, strSelectedDesign);
            string strTargetcardFile1 = System.IO.Path.Combine(strTargetPath, strSelectedDesign + ".dxf");

            if (!string.IsNullOrEmpty(strSourceCardFile1))
            {
                if (System.IO.File.Exists(strSourceCardFile1))
                {
                    try
                    {
                        System.IO.File.Copy(strSourceCardFile1, strTargetcardFile1, true);
                    }
                    catch
                    {
                        errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("Site DXF"));
                        return false;
                    }
                }
            }
            
            // This log entry is reached even when neither source file existed and nothing was
            // copied.
            IGCTaskSection taskLogSection = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_CopyDesignToCard, LoggerFlags.Title);
            taskLogSection.AddText(SCS900Strings.Log_DesignFolder, NLSmartString.FromFixedText(strTargetPath));
            taskLogSection.Save();

            return true;
        }
    }
}
