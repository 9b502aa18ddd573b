/*
 * Builds a triangulated surface from the job's measured points, breaklines and an optional closing
 * boundary polyline, can merge it into the currently loaded design surface, and saves it into a
 * new design folder under the selected site. The LastUseTTM flag chooses between two paths. One
 * builds SCS900TMSurfaceLayer objects and exports a .ttm file. The other fills
 * SCS900VclSurfaceLayers and saves a .m file. Both paths write to a fixed temp file first and then
 * move it into the design folder. After that, the linework can be written to Lines.dxf or a design
 * map file can be copied. Failures set failed and _importError, which OnFinish later shows; the
 * outer finally either removes the folder this run created or writes the save log.
 */
#nullable disable
using SCS900DxfUnmanaged;
using SCS900SurfaceUnmanaged;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

/// <summary>
/// Synchronous workflow command: OnExecute does all the file work and returns false on failure or
/// cancel, and OnFinish reports the stored error afterwards.
/// </summary>
internal class SaveSurfaceCommand : SynchronousCommand
{
  /// <summary>
  /// Message for the failure OnExecute records; it stays null on success and on plain cancellation,
  /// so OnFinish shows nothing in those cases.
  /// </summary>
  private NLSmartString _importError;

  /// <summary>
  /// Cancel is allowed; the long loops below poll IsCancelled between vertices, breaklines and
  /// polylines, and return false as soon as it is set.
  /// </summary>
  public override bool IsCancelEnabled => true;

  public SaveSurfaceCommand(WorkflowPanelTask task)
    : base(task)
  {
  }

  /// <summary>
  /// Returns true only when every selected step has finished; each early false either follows a
  /// recorded error or a cancellation, and the outer finally cleans up in both cases.
  /// </summary>
  protected override bool OnExecute()
  {
    // Folder of the design currently open for the selected site; it is read only when a design map
    // is copied into the new design.
    string sourceDirName = SCS900Project.GetProject(AllSiteSettings.ProjectPath).GetDesignPath(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue, WorkflowArgs.OpenWOWorkflowArgs.SelectedDesign.StringValue);
    // Target folder named after LastDesignName under the same site, so the new design sits beside
    // the source design.
    string savingPath = SCS900Project.GetProject(AllSiteSettings.ProjectPath).GetDesignPath(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.StringValue, WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.StringValue);
    bool failed = false;
    // Remembered so that cleanup at the end deletes only a folder created by this run, never one
    // that was already there.
    bool directoryExists = System.IO.Directory.Exists(savingPath);
    if (!directoryExists)
      System.IO.Directory.CreateDirectory(savingPath);
    string designName = WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.StringValue;
    // These three values are passed to WriteSaveLog; mergeSurfaceName and designMapFilePath stay
    // empty unless a merge or a design-map copy actually happens.
    string mergeSurfaceName = "";
    string finalSurfaceFilePath = "";
    string designMapFilePath = "";
    try
    {
      // The inner try turns any exception from surface building, file moves or DXF writing into a
      // generic save failure, while the outer finally still decides between cleanup and logging.
      try
      {
        if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastUseTTM.BoolValue)
        {
          // Initialized below with a size estimate before any layer is built, and disposed
          // together with both layers in the finally further down.
          NativeToolPakCOM pakComObject = new NativeToolPakCOM();
          SCS900TMSurfaceLayer surfaceLayer1 = null;
          SCS900TMSurfaceLayer surfaceLayer2 = null;
          try
          {
            GCJobPolyline gcJobPolyline1 = null;
            // The first GCJobPolyline returned for filter 1U becomes the boundary; the
            // merge-result polyline that MergePolylineCommand stored in Args is used only when
            // none is found.
            foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1U))
            {
              if (polyline is GCJobPolyline)
              {
                gcJobPolyline1 = polyline as GCJobPolyline;
                break;
              }
            }
            if (gcJobPolyline1 == null && Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(MergePolylineCommand.MergeResultPolylineName)) != null)
              gcJobPolyline1 = (GCJobPolyline) Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(MergePolylineCommand.MergeResultPolylineName));
            // The design surface's internal TIN object is tried as both types; whichever cast
            // succeeds decides between CreateSurfaceFromTTM and CreateSurfaceFromVCL below.
            SCS900TinFile internalTinObject = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() as SCS900TinFile;
            VclDocument internalTinObject1 = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() as VclDocument;
            // Merging needs the flag and a usable design TIN; otherwise the else branch builds the
            // measured surface on its own.
            if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface.BoolValue && (internalTinObject != null || internalTinObject1 != null))
            {
              // Preview polylines from ReadPolylineCommand, when present, each act as a separate
              // boundary and are merged in one after another.
              List<IGCPolyline> gcPolylineList = Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(ReadPolylineCommand.PreviewPolylinesName)) as List<IGCPolyline>;
              mergeSurfaceName = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetDesignName();
              // Size estimate for Initialize. Example: 1000 triangles plus 520 vertices, two
              // preview polylines of 10 and 6 points, 50 points from filter 8U and no 11U
              // polylines gives 1520 + 11 + 7 + 50*2 = 1638, so Initialize receives 8190.
              int triangleCount = internalTinObject != null ? (int) (internalTinObject.GetTriangleCount() + internalTinObject.GetVertexCount()) : internalTinObject1.GetTriangleCount() + internalTinObject1.GetVertexCount();
              if (gcPolylineList != null)
              {
                foreach (IGCPolyline gcPolyline in gcPolylineList)
                  triangleCount += gcPolyline.PointCount + 1;
                // Points are counted once per preview polyline because each pass below adds every
                // point again.
                triangleCount += SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U).Count() * gcPolylineList.Count;
              }
              else
              {
                if (gcJobPolyline1 != null)
                  triangleCount += gcJobPolyline1.PointCount + 1;
                triangleCount += SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U).Count();
              }
              foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 11U))
                triangleCount += polyline.PointCount;
              // The context id is -1 when there is no road document.
              pakComObject.Initialize(triangleCount * 5, SCS900ShapeObjectDB.Instance.GetRoadDoc() == null ? -1 : SCS900ShapeObjectDB.Instance.GetRoadDoc().ContextId);
              // surfaceLayer2 starts as the design surface and, after each Merge/CreateFromLayer
              // pair, holds the merged result.
              surfaceLayer2 = new SCS900TMSurfaceLayer("", 32, 38);
              if (internalTinObject != null)
                surfaceLayer2.CreateSurfaceFromTTM(this, internalTinObject);
              else
                surfaceLayer2.CreateSurfaceFromVCL(this, internalTinObject1);
              if (this.IsCancelled)
                return false;
              this.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingMeasuredSurface);
              if (gcPolylineList != null)
              {
                foreach (IGCPolyline polyline in gcPolylineList)
                {
                  // A fresh measured layer for each preview polyline; surfaceLayer1 is reassigned
                  // on every pass.
                  surfaceLayer1 = new SCS900TMSurfaceLayer("", 28, 17);
                  List<NLLocation> nlLocationList = new List<NLLocation>();
                  for (int index = 0; index < polyline.PointCount; ++index)
                    nlLocationList.Add(((INLPointLocation) polyline.GetPoint(index)).Location);
                  // Close the ring: when the last point lies more than 0.0001 from the first by
                  // Inverse, the first point is appended. Example: [A, B, C] with C away from A
                  // becomes [A, B, C, A].
                  if (nlLocationList[0].Inverse(nlLocationList.Last()) > 0.0001)
                    nlLocationList.Add(nlLocationList[0]);
                  surfaceLayer1.SetBoundary(nlLocationList, false);
                  foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U))
                  {
                    surfaceLayer1.AddVertex(((INLPointLocation) point).Location.x, ((INLPointLocation) point).Location.y, ((INLPointLocation) point).Location.z);
                    if (this.IsCancelled)
                      return false;
                  }
                  // Consecutive points become breaklines, skipping any point within 0.0001 of the
                  // last kept point. Example: P0, P1, P2 with P1 too close to P0 gives the single
                  // line P0–P2, because point1 stays at P0 until P2 is reached.
                  foreach (IGCPolyline polyline1 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
                  {
                    if (polyline1.PointCount >= 2)
                    {
                      IGCPoint point1 = polyline1.GetPoint(0);
                      for (int index = 1; index < polyline1.PointCount; ++index)
                      {
                        IGCPoint point2 = polyline1.GetPoint(index);
                        if (point2.Location.Inverse(point1.Location) >= 0.0001)
                        {
                          surfaceLayer1.AddBreakLine(point1.Location.x, point1.Location.y, point1.Location.z, point2.Location.x, point2.Location.y, point2.Location.z);
                          point1 = point2;
                        }
                      }
                      if (this.IsCancelled)
                        return false;
                    }
                  }
                  string doc = "";
                  // Merge writes its result into doc; surfaceLayer2 is then reset and rebuilt from
                  // doc, so the next pass merges into the accumulated surface.
                  if (!surfaceLayer2.Merge(surfaceLayer1, ref doc))
                  {
                    failed = true;
                    this._importError = SCS900Strings.Err_FailedToMergeSurfaces;
                    return false;
                  }
                  surfaceLayer2.Reset();
                  string end = "";
                  if (!surfaceLayer2.CreateFromLayer(doc, ref end))
                  {
                    failed = true;
                    this._importError = SCS900Strings.Err_FailedToMergeSurfaces;
                    return false;
                  }
                }
              }
              else
              {
                // Single-boundary case: one measured layer, bounded only when a job polyline was
                // found, then merged once into the design layer.
                surfaceLayer1 = new SCS900TMSurfaceLayer("", 28, 17);
                if (gcJobPolyline1 != null)
                {
                  List<NLLocation> nlLocationList = new List<NLLocation>();
                  for (int index = 0; index < gcJobPolyline1.PointCount; ++index)
                    nlLocationList.Add(((INLPointLocation) gcJobPolyline1.GetPoint(index)).Location);
                  if (nlLocationList[0].Inverse(nlLocationList.Last()) > 0.0001)
                    nlLocationList.Add(nlLocationList[0]);
                  surfaceLayer1.SetBoundary(nlLocationList, true);
                }
                foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U))
                {
                  surfaceLayer1.AddVertex(((INLPointLocation) point).Location.x, ((INLPointLocation) point).Location.y, ((INLPointLocation) point).Location.z);
                  if (this.IsCancelled)
                    return false;
                }
                foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
                {
                  if (polyline.PointCount >= 2)
                  {
                    IGCPoint point1 = polyline.GetPoint(0);
                    for (int index = 1; index < polyline.PointCount; ++index)
                    {
                      IGCPoint point2 = polyline.GetPoint(index);
                      if (point2.Location.Inverse(point1.Location) >= 0.0001)
                      {
                        surfaceLayer1.AddBreakLine(point1.Location.x, point1.Location.y, point1.Location.z, point2.Location.x, point2.Location.y, point2.Location.z);
                        point1 = point2;
                      }
                    }
                    if (this.IsCancelled)
                      return false;
                  }
                }
                string doc = "";
                if (!surfaceLayer2.Merge(surfaceLayer1, ref doc))
                {
                  failed = true;
                  this._importError = SCS900Strings.Err_FailedToMergeSurfaces;
                  return false;
                }
                surfaceLayer2.Reset();
                string end = "";
                if (!surfaceLayer2.CreateFromLayer(doc, ref end))
                {
                  failed = true;
                  this._importError = SCS900Strings.Err_FailedToMergeSurfaces;
                  return false;
                }
              }
              // Triangulation runs once, after all merge passes have finished.
              if (!surfaceLayer2.TriangulateSurface(false))
              {
                failed = true;
                this._importError = SCS900Strings.Err_FailedToMergeSurfaces;
                return false;
              }
              if (this.IsCancelled)
                return false;
              // An empty temp folder from the native library falls back to the C:\ root.
              string tempFolder = SCS900SurfaceUnmanagedLib.GetWindowTempFolder().GetText();
              if (string.IsNullOrEmpty(tempFolder))
                tempFolder = "C:\\";
              // Export goes to a fixed temp name first and is moved into the design folder only
              // after it succeeds.
              string path2 = Path.Combine(tempFolder, "TempSurface.ttm");
              if (!surfaceLayer2.ExportToTTM(path2))
              {
                this._importError = SCS900Strings.Err_FailedToSaveToFile;
                failed = true;
                return false;
              }
              // Final name is LastDesignName plus .ttm. Example: "Pad2" becomes
              // savingPath\Pad2.ttm.
              finalSurfaceFilePath = Path.Combine(savingPath, WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.Value + ".ttm");
              try
              {
                // File.Move throws when the target already exists; the finally still deletes the
                // temp file, and the exception reaches the catch below as a save failure.
                System.IO.File.Move(path2, finalSurfaceFilePath);
              }
              finally
              {
                // After a successful move the temp path no longer exists, and File.Delete on a
                // missing file does nothing.
                System.IO.File.Delete(path2);
              }
            }
            else
            {
              // Estimate without a merge: boundary points plus one, every point from filter 8U,
              // and every 11U polyline point. Example: a 12-point boundary, 40 points and no 11U
              // polylines gives 53, so Initialize receives 265.
              int pointCount = (gcJobPolyline1 == null ? 0 : gcJobPolyline1.PointCount + 1) + SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U).Count();
              foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 11U))
                pointCount += polyline.PointCount;
              int contextId = SCS900ShapeObjectDB.Instance.GetRoadDoc() == null ? -1 : SCS900ShapeObjectDB.Instance.GetRoadDoc().ContextId;
              pakComObject.Initialize(pointCount * 5, contextId);
              surfaceLayer1 = new SCS900TMSurfaceLayer("", 28, 17);
              List<NLLocation> nlLocationList1 = new List<NLLocation>();
              if (gcJobPolyline1 != null)
              {
                for (int index = 0; index < gcJobPolyline1.PointCount; ++index)
                  nlLocationList1.Add(((INLPointLocation) gcJobPolyline1.GetPoint(index)).Location);
                if (nlLocationList1[0].Inverse(nlLocationList1.Last()) > 0.0001)
                  nlLocationList1.Add(nlLocationList1[0]);
                surfaceLayer1.SetBoundary(nlLocationList1, true);
              }
              foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U))
              {
                surfaceLayer1.AddVertex(((INLPointLocation) point).Location.x, ((INLPointLocation) point).Location.y, ((INLPointLocation) point).Location.z);
                if (this.IsCancelled)
                  return false;
              }
              foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
              {
                if (polyline.PointCount >= 2)
                {
                  IGCPoint point1 = polyline.GetPoint(0);
                  for (int index = 1; index < polyline.PointCount; ++index)
                  {
                    IGCPoint point2 = polyline.GetPoint(index);
                    if (point2.Location.Inverse(point1.Location) >= 0.0001)
                    {
                      surfaceLayer1.AddBreakLine(point1.Location.x, point1.Location.y, point1.Location.z, point2.Location.x, point2.Location.y, point2.Location.z);
                      if (this.IsCancelled)
                        return false;
                      point1 = point2;
                    }
                  }
                }
              }
              // The boundary edges are also added as breaklines, with the same 0.0001 skip rule,
              // so triangles follow the closed boundary.
              if (nlLocationList1.Count > 1)
              {
                NLLocation nlLocation1 = nlLocationList1[0];
                for (int index = 1; index < nlLocationList1.Count; ++index)
                {
                  NLLocation nlLocation2 = nlLocationList1[index];
                  if (nlLocation1.Inverse(nlLocation2) >= 0.0001)
                  {
                    surfaceLayer1.AddBreakLine(nlLocation1.x, nlLocation1.y, nlLocation1.z, nlLocation2.x, nlLocation2.y, nlLocation2.z);
                    if (this.IsCancelled)
                      return false;
                    nlLocation1 = nlLocation2;
                  }
                }
              }
              // The boundary flag passed to triangulation is true only when a job polyline
              // supplied a boundary.
              if (!surfaceLayer1.TriangulateSurface(gcJobPolyline1 != null))
              {
                failed = true;
                this._importError = SCS900Strings.Err_FailedToCreateSurface;
                return false;
              }
              if (this.IsCancelled)
                return false;
              string tempFolder = SCS900SurfaceUnmanagedLib.GetWindowTempFolder().GetText();
              if (string.IsNullOrEmpty(tempFolder))
                tempFolder = "C:\\";
              string path = Path.Combine(tempFolder, "TempSurface.ttm");
              if (!surfaceLayer1.ExportToTTM(path))
              {
                failed = true;
                this._importError = SCS900Strings.Err_FailedToSaveToFile;
                return false;
              }
              finalSurfaceFilePath = Path.Combine(savingPath, WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.Value + ".ttm");
              try
              {
                System.IO.File.Move(path, finalSurfaceFilePath);
              }
              finally
              {
                System.IO.File.Delete(path);
              }
            }
          }
          finally
          {
            // Runs on every exit, including cancellation and failure returns, so the native layers
            // and the tool object are always released.
            if (surfaceLayer2 != null)
              surfaceLayer2.Dispose();
            if (surfaceLayer1 != null)
              surfaceLayer1.Dispose();
            pakComObject.Dispose();
          }
        }
        else
        {
          // Layer-set path: the design surface, if merging, and the measured surface live inside
          // one SCS900VclSurfaceLayers object.
          SCS900VclSurfaceLayers surfaceLayers = new SCS900VclSurfaceLayers();
          surfaceLayers.CreateLayers();
          GCJobPolyline gcJobPolyline3 = null;
          // This loop does not break, so the last GCJobPolyline for filter 1U wins here, unlike
          // the first-found rule in the TTM path.
          foreach (IGCPolyline polyline in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1U))
          {
            if (polyline is GCJobPolyline)
              gcJobPolyline3 = polyline as GCJobPolyline;
          }
          if (gcJobPolyline3 == null && Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(MergePolylineCommand.MergeResultPolylineName)) != null)
            gcJobPolyline3 = (GCJobPolyline) Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(MergePolylineCommand.MergeResultPolylineName));
          List<IGCPolyline> gcPolylineList = null;
          // Without the merge flag gcPolylineList stays null, which sends execution into the
          // single-boundary branch below.
          if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastMergeSurface.BoolValue)
          {
            gcPolylineList = Args.GetData(WorkflowArgs.SaveSurfaceWorkflowArgs.Name(ReadPolylineCommand.PreviewPolylinesName)) as List<IGCPolyline>;
            SCS900TinFile internalTinObject = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() as SCS900TinFile;
            VclDocument internalTinObject1 = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetInternalTinObject() as VclDocument;
            mergeSurfaceName = SCS900ShapeObjectDB.Instance.GetDesignSurface().GetDesignName();
            if (internalTinObject != null)
            {
              surfaceLayers.CreateSurfaceFromTTM(this, internalTinObject);
              if (this.IsCancelled)
                return false;
            }
            else
            {
              surfaceLayers.CreateSurfaceFromVCL(this, internalTinObject1);
              if (this.IsCancelled)
                return false;
            }
          }
          this.UpdateWaitMessageBox(SCS900Strings.Wait_LoadingMeasuredSurface);
          // An empty preview list is handled the same way as no list.
          if (gcPolylineList == null || gcPolylineList.Count == 0)
          {
            // StartPopulate and FinishPopulate bracket the boundary, vertex and breakline
            // additions; MergeSurfaces then combines the measured surface with the design layer
            // loaded above, if any.
            surfaceLayers.GetMeasuredSurface().StartPopulate();
            if (gcJobPolyline3 != null)
            {
              SCS900Polyline scs900Polyline = gcJobPolyline3.ConvertToPolySeg();
              // When the polyline's end lies more than 0.0001 from its start, a straight segment
              // back to the start closes it, and ReStation recomputes stationing to include that
              // segment.
              if (scs900Polyline.FinalHLocation().Inverse(scs900Polyline.InitialHLocation()) > 0.0001)
              {
                NLLineSegment nlLineSegment = new NLLineSegment(scs900Polyline.FinalHLocation(), scs900Polyline.InitialHLocation(), false, 0.0, 0.0);
                scs900Polyline.AddSegment(nlLineSegment);
                scs900Polyline.ReStation();
              }
              surfaceLayers.GetMeasuredSurface().SetBoundary(scs900Polyline);
            }
            foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U))
            {
              surfaceLayers.GetMeasuredSurface().AddVertex(((INLPointLocation) point).Location.x, ((INLPointLocation) point).Location.y, ((INLPointLocation) point).Location.z);
              if (this.IsCancelled)
                return false;
            }
            foreach (IGCPolyline polyline2 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
            {
              if (polyline2.PointCount >= 2)
              {
                IGCPoint point1 = polyline2.GetPoint(0);
                for (int index = 1; index < polyline2.PointCount; ++index)
                {
                  IGCPoint point2 = polyline2.GetPoint(index);
                  if (point2.Location.Inverse(point1.Location) >= 0.0001)
                  {
                    surfaceLayers.GetMeasuredSurface().AddBreakLine(point1.Location.x, point1.Location.y, point1.Location.z, point2.Location.x, point2.Location.y, point2.Location.z);
                    if (this.IsCancelled)
                      return false;
                    point1 = point2;
                  }
                }
              }
            }
            surfaceLayers.GetMeasuredSurface().FinishPopulate();
            surfaceLayers.MergeSurfaces();
            if (this.IsCancelled)
              return false;
          }
          else
          {
            // One pass per preview polyline. After each merge the loop continues only while
            // IsMerging reports true and polylines remain. Example: three polylines with IsMerging
            // true run passes 0, 1 and 2, then break; with IsMerging false only the first polyline
            // is used.
            for (int index1 = 0; index1 < gcPolylineList.Count; ++index1)
            {
              IGCPolyline polyline3 = gcPolylineList[index1];
              surfaceLayers.GetMeasuredSurface().StartPopulate();
              SCS900Polyline scs900Polyline = polyline3.ConvertToPolySeg();
              if (scs900Polyline.FinalHLocation().Inverse(scs900Polyline.InitialHLocation()) > 0.0001)
              {
                NLLineSegment nlLineSegment = new NLLineSegment(scs900Polyline.FinalHLocation(), scs900Polyline.InitialHLocation(), false, 0.0, 0.0);
                scs900Polyline.AddSegment(nlLineSegment);
                scs900Polyline.ReStation();
              }
              surfaceLayers.GetMeasuredSurface().SetBoundary(scs900Polyline);
              foreach (IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), 8U))
              {
                surfaceLayers.GetMeasuredSurface().AddVertex(((INLPointLocation) point).Location.x, ((INLPointLocation) point).Location.y, ((INLPointLocation) point).Location.z);
                if (this.IsCancelled)
                  return false;
              }
              foreach (IGCPolyline polyline4 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
              {
                if (polyline4.PointCount >= 2)
                {
                  IGCPoint point1 = polyline4.GetPoint(0);
                  for (int index2 = 1; index2 < polyline4.PointCount; ++index2)
                  {
                    IGCPoint point2 = polyline4.GetPoint(index2);
                    if (point2.Location.Inverse(point1.Location) >= 0.0001)
                    {
                      surfaceLayers.GetMeasuredSurface().AddBreakLine(point1.Location.x, point1.Location.y, point1.Location.z, point2.Location.x, point2.Location.y, point2.Location.z);
                      point1 = point2;
                      if (this.IsCancelled)
                        return false;
                    }
                  }
                }
              }
              surfaceLayers.GetMeasuredSurface().FinishPopulate();
              surfaceLayers.MergeSurfaces();
              if (surfaceLayers.IsMerging() && index1 < gcPolylineList.Count - 1)
              {
                // Readies the layer set for the next measured surface before the following pass.
                surfaceLayers.PrepareForMergingNext();
                if (this.IsCancelled)
                  return false;
              }
              else
                break;
            }
          }
          string tempFolder = SCS900SurfaceUnmanagedLib.GetWindowTempFolder().GetText();
          if (string.IsNullOrEmpty(tempFolder))
            tempFolder = "C:\\";
          // Fixed temp name for the .m output, moved into the design folder below.
          string str1 = Path.Combine(tempFolder, "SCS900TempSurface_Surface.m");
          if (this.IsCancelled)
            return false;
          if (!surfaceLayers.SaveSurface(str1))
          {
            failed = true;
            this._importError = SCS900Strings.Err_FailedToSaveToFile;
            return false;
          }
          // A cancel after saving removes the temp file before returning.
          if (this.IsCancelled)
          {
            System.IO.File.Delete(str1);
            return false;
          }
          // Final name is LastDesignName plus .m, next to where the .ttm path would have put its
          // file.
          finalSurfaceFilePath = Path.Combine(savingPath, WorkflowArgs.SaveSurfaceWorkflowArgs.LastDesignName.Value + ".m");
          try
          {
            System.IO.File.Move(str1, finalSurfaceFilePath);
          }
          finally
          {
            System.IO.File.Delete(str1);
          }
        }
        // Declared outside the try so the finally can dispose whichever objects were created;
        // null-conditional calls skip the ones never made.
        NativeDxfFile nativeDxfFile = null;
        NativeWorkToDXFWriter workToDxfWriter = null;
        NativeDxfWriter nativeDxfWriter = null;
        try
        {
          // Linework export and design-map copy exclude each other: the copy happens only when
          // linework is not saved.
          if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastSaveLinework.BoolValue)
          {
            this.UpdateWaitMessageBox(SCS900Strings.Wait_SavingLineworkToDxf);
            int surveyUnit = WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue;
            nativeDxfFile = new NativeDxfFile();
            workToDxfWriter = new NativeWorkToDXFWriter();
            workToDxfWriter.StartConversion(surveyUnit, 3, nativeDxfFile);
            // Each 1U polyline is written twice, once on the work_polyline layer and once on the
            // 222_3DPolyline layer.
            foreach (IGCPolyline polyline5 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 1U))
            {
              workToDxfWriter.StartWritePolylineRecordToDxf("work_polyline");
              for (int index = 0; index < polyline5.PointCount; ++index)
              {
                NLLocation location = ((INLPointLocation) polyline5.GetPoint(index)).Location;
                workToDxfWriter.WritePolylineVertex(location.x, location.y, location.z);
              }
              workToDxfWriter.EndWritePolylineRecordToDxf();
              workToDxfWriter.StartWritePolylineRecordToDxf("222_3DPolyline");
              for (int index = 0; index < polyline5.PointCount; ++index)
              {
                NLLocation location = ((INLPointLocation) polyline5.GetPoint(index)).Location;
                workToDxfWriter.WritePolylineVertex(location.x, location.y, location.z);
              }
              workToDxfWriter.EndWritePolylineRecordToDxf();
              if (this.IsCancelled)
                return false;
            }
            // Polylines from filter 10U, which also supplied the breaklines above, go only to the
            // 222_3DPolyline layer.
            foreach (IGCPolyline polyline6 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 10U))
            {
              workToDxfWriter.StartWritePolylineRecordToDxf("222_3DPolyline");
              for (int index = 0; index < polyline6.PointCount; ++index)
              {
                NLLocation location = ((INLPointLocation) polyline6.GetPoint(index)).Location;
                workToDxfWriter.WritePolylineVertex(location.x, location.y, location.z);
              }
              workToDxfWriter.EndWritePolylineRecordToDxf();
              if (this.IsCancelled)
                return false;
            }
            foreach (IGCPolyline polyline7 in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), 4U))
            {
              // A 4U polyline made of exactly one arc segment is written as a DXF arc from its end
              // points, radius point and Left flag; every other 4U polyline is written as a vertex
              // list on seg3DPolyline.
              if (polyline7.SegmentCount == 1 && polyline7.GetSegment(0) is IGCArcSegment)
              {
                IGCArcSegment segment = polyline7.GetSegment(0) as IGCArcSegment;
                workToDxfWriter.WriteArcToDxf("", ((INLPointLocation) ((IGCSegment) segment).Point1).Location.x, ((INLPointLocation) ((IGCSegment) segment).Point1).Location.y, ((INLPointLocation) ((IGCSegment) segment).Point1).Location.z, ((INLPointLocation) ((IGCSegment) segment).Point2).Location.x, ((INLPointLocation) ((IGCSegment) segment).Point2).Location.y, ((INLPointLocation) ((IGCSegment) segment).Point2).Location.z, segment.RadiusPoint.x, segment.RadiusPoint.y, segment.RadiusPoint.z, segment.Left, "seg3DPolyline");
                continue;
              }
              workToDxfWriter.StartWritePolylineRecordToDxf("seg3DPolyline");
              for (int index = 0; index < polyline7.PointCount; ++index)
              {
                NLLocation location = ((INLPointLocation) polyline7.GetPoint(index)).Location;
                workToDxfWriter.WritePolylineVertex(location.x, location.y, location.z);
              }
              workToDxfWriter.EndWritePolylineRecordToDxf();
              if (this.IsCancelled)
                return false;
            }
            workToDxfWriter.SetLayerColor(5, "work_polyline");
            workToDxfWriter.SetLayerColor(1, "222_3DPolyline");
            workToDxfWriter.SetLayerColor(3, "seg3DPolyline");
            string savingLinesFilePath = Path.Combine(savingPath, "Lines.dxf");
            // The drawing collected in nativeDxfFile is written to Lines.dxf in the design folder;
            // a non-zero return from WriteToFile counts as failure.
            nativeDxfWriter = new NativeDxfWriter(nativeDxfFile, savingLinesFilePath, false, false);
            if (this.IsCancelled)
              return false;
            if (nativeDxfWriter.WriteToFile() != 0)
            {
              failed = true;
              this._importError = SCS900Strings.Err_FailedToSaveToFile;
              return false;
            }
            // A cancel after writing removes Lines.dxf; the outer finally then removes the folder
            // too if this run created it.
            if (this.IsCancelled)
            {
              if (System.IO.File.Exists(savingLinesFilePath))
                System.IO.File.Delete(savingLinesFilePath);
              return false;
            }
          }
          else if (WorkflowArgs.SaveSurfaceWorkflowArgs.LastCopyDesign.BoolValue)
          {
            this.UpdateWaitMessageBox(SCS900Strings.Wait_CopyingDesignMapToNewLoc);
            List<string> stringList = new List<string>();
            // Picks .SCS files case-insensitively, skipping names ending in _dmr.scs or
            // _vclbdy.scs; the first one GetFiles returns is copied as ColorTable.scs.
            foreach (string file in Directory.GetFiles(sourceDirName))
            {
              string upper = Path.GetExtension(file).ToUpper();
              if (upper == ".SCS" && !file.ToLower().EndsWith("_dmr.scs") && !file.ToLower().EndsWith("_vclbdy.scs"))
                stringList.Add(file);
            }
            if (stringList.Count > 0)
            {
              designMapFilePath = Path.Combine(savingPath, "ColorTable.scs");
              // File.Copy without overwrite throws when ColorTable.scs already exists, which ends
              // in the catch below.
              System.IO.File.Copy(stringList[0], designMapFilePath);
              if (this.IsCancelled)
              {
                if (System.IO.File.Exists(designMapFilePath))
                  System.IO.File.Delete(designMapFilePath);
                return false;
              }
            }
          }
        }
        finally
        {
          nativeDxfWriter?.Dispose();
          workToDxfWriter?.Dispose();
          nativeDxfFile?.Dispose();
        }
      }
      catch (Exception)
      {
        // Every exception becomes the same save-to-file error, whatever step raised it.
        failed = true;
        this._importError = SCS900Strings.Err_FailedToSaveToFile;
        return false;
      }
    }
    finally
    {
      // On cancel or failure a folder created by this run is deleted recursively with anything
      // written so far; a folder that existed before is left alone. Success writes the log.
      if (this.IsCancelled || failed)
      {
        if (!directoryExists && System.IO.Directory.Exists(savingPath))
          System.IO.Directory.Delete(savingPath, true);
      }
      else
        this.WriteSaveLog(mergeSurfaceName, designName, finalSurfaceFilePath, designMapFilePath);
    }
    return true;
  }

  /// <summary>
  /// Writes one task-log section with four entries; an empty merge name is replaced by the no-merge
  /// text, while an empty design-map path is logged as it is.
  /// </summary>
  protected void WriteSaveLog(string mergeSurfaceName, string designName, string surfaceFilePath, string designMapFilePath)
  {
    IGCTaskSection section = GCDocumentManager.Instance.TaskLogger.StartSection(SCS900Strings.Log_SaveSurface, LoggerFlags.Default);
    if (string.IsNullOrEmpty(mergeSurfaceName))
      mergeSurfaceName = SCS900Strings.Log_NoMergeSurface.ToString();
    section.AddText(SCS900Strings.Log_MergeSurface, NLSmartString.FromFixedText(mergeSurfaceName));
    section.AddText(SCS900Strings.Log_CreateNewDesign, NLSmartString.FromFixedText(designName));
    section.AddText(SCS900Strings.Log_NewSurfaceFile, NLSmartString.FromFixedText(surfaceFilePath));
    section.AddText(SCS900Strings.Log_DesignMap, NLSmartString.FromFixedText(designMapFilePath));
    section.Save();
  }

  /// <summary>
  /// Always returns true; the error is shown only when the command did not succeed and an error was
  /// stored, so a plain cancel shows no message.
  /// </summary>
  protected override bool OnFinish()
  {
    if (this.IsSuccess || !(this._importError != null))
      return true;
    ShowErrorMessage(this._importError);
    return true;
  }
}
