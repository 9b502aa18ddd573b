/*
 * Builds a linework file from the plan map's foreground DXF polylines and DXF stakeout points,
 * saves it to a temporary file, then copies that file to the card path or to an alternate path.
 * The polylines are walked twice: first to find their combined extents for the grid origin, then
 * to turn each one into circle, arc, line or polyline entities. Saving goes through the
 * CreateCallBackStream delegate. The ExportFileStream field is shared state: it is closed after
 * saving and closed again in the outer finally. Any failure inside the main try returns false with
 * the copy-failure message.
 */
using System;
using System.Windows.Forms;

using Brimeto.Notelib;
using SVxConverter.NFF;
using SVxConverter.NFF.XML;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.FeatureSet;
using SCS900SurfaceUnmanaged;

using NFFEntity = SVxConverter.NFF.Linework.TNFFLineWorkEntity;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class ExportToGCS900Task : WorkflowPanelTask
    {
        /// <summary>
        /// Returns true on success, with errorMessage left empty. Exceptions raised before the main
        /// try block, such as a failed cast of the feature data, propagate to the caller instead of
        /// producing false.
        /// </summary>
        private bool CopyFileToCard(string cardFilePath, string alternateFilePath, bool useAlternatePath, out NLSmartString errorMessage)
        {
            errorMessage =  NLSmartString.Empty;
            
            TNFFFile nffFile = TNFFFile.Create(TNFFFileType.LineWork, TNFFFileVersions.Version6);
            IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
            IGCAlignmentBasedMap planMap = feature.MapManager.GetPlanMap();
            NLExtents extents = new NLExtents();
            // Only polylines with non-empty extents widen the union. For example, boxes
            // (0,0)-(10,5) and (8,2)-(20,9) give (0,0)-(20,9).
            foreach (SCS900Polyline polyline in planMap.GetForegroundDxfLines(true, true))
            {
                if (!polyline.GetExtents().IsEmpty())
                    extents.UnionExtents(polyline.GetExtents());
            }
            // The grid origin is computed from the union's left, bottom, right and top edges.
            nffFile.CalcGridOrigin(extents.Left, extents.Bottom, extents.Right, extents.Top);

            // The identity fields are left blank, and the memory-check fields are zeroed or false.
            nffFile.Gestalt.ProgramIdentity = "";
            nffFile.Gestalt.RegisteredOrganization = "";
            nffFile.Gestalt.RegisteredOwner = "";
            nffFile.Flags = 1;
            nffFile.Gestalt.DataTypeSource = TNFFGestaltDataTypeSource.NFFV6;
            nffFile.Gestalt.MachineIdentity = "";
            nffFile.Gestalt.UserIdentity = "";
            nffFile.Gestalt.MemCheckMCPlatform = "";
            nffFile.Gestalt.MemCheckMCSystem = "";
            nffFile.Gestalt.MemCheckMCVersion = "";
            nffFile.Gestalt.MemCheckMemoryCap = 0;
            nffFile.Gestalt.MemCheckMemoryUse = 0;
            nffFile.Gestalt.MemCheckPerformed = false;
            nffFile.Gestalt.MemCheckFTPServerActive = false;
            TNFFGrid.Create(nffFile);

            TNFFLineWorkEntityList entities = TNFFLineWorkEntityList.Create();
            try
            {
                // The second pass enumerates the same foreground lines as the extents pass, this
                // time to create entities.
                foreach (SCS900Polyline polyline in planMap.GetForegroundDxfLines(true, true))
                {
                    // Any single arc segment sends the whole polyline down the per-segment path,
                    // so it is never written as one polyline entity.
                    bool hasArc = false;
                    foreach (IGCSegment segment in polyline.GetSegments())
                    {
                        if (segment is IGCArcSegment)
                        {
                            hasArc = true;
                            break;
                        }
                    }
                    if (hasArc)
                    {
                        // A lone segment whose two endpoints coincide is treated as a full circle
                        // around RadiusPoint. For example, an arc from (5,0) back to (5,0) with
                        // centre (0,0) and radius 5 becomes one circle.
                        if (polyline.SegmentCount == 1 && NLLocation.IsEqual(polyline.GetSegment(0).Point1.Location, polyline.GetSegment(0).Point2.Location))
                        {
                            IGCArcSegment arcSegment = polyline.GetSegment(0) as IGCArcSegment;
                            TNFFLineworkCircleEntity circle = TNFFLineworkCircleEntity.Create(polyline.GetColorIndex(), arcSegment.RadiusPoint.x, arcSegment.RadiusPoint.y, arcSegment.RadiusPoint.z, arcSegment.Radius) as TNFFLineworkCircleEntity;
                            // Is3D is true only when the centre has a real z, that is, when z is
                            // not MissingDoubleValue.
                            circle.Is3D = (arcSegment.RadiusPoint.z != NLConstants.MissingDoubleValue);
                            circle.Colour = polyline.GetColorIndex();
                            circle.SuppressAssertions = true;
                            entities.Add(circle);
                            continue;
                        }
                        // Mixed polylines are split into independent arc and line entities, each
                        // of which carries the polyline's colour.
                        foreach (IGCSegment segment in polyline.GetSegments())
                        {
                            if (segment is IGCArcSegment)
                            {
                                IGCArcSegment arcSegment = segment as IGCArcSegment;
                                // The argument after the radius point is the negation of Left, so
                                // an arc with Left true is created with false.
                                TNFFLineworkArcEntity arc = TNFFLineworkArcEntity.Create(polyline.GetColorIndex(), arcSegment.Point1.Location.x, arcSegment.Point1.Location.y, arcSegment.Point1.Location.z, arcSegment.Point2.Location.x, arcSegment.Point2.Location.y, arcSegment.Point2.Location.z, arcSegment.RadiusPoint.x, arcSegment.RadiusPoint.y, arcSegment.RadiusPoint.z, !arcSegment.Left, true) as TNFFLineworkArcEntity;
                                arc.Is3D = (arcSegment.RadiusPoint.z != NLConstants.MissingDoubleValue);
                                arc.Colour = polyline.GetColorIndex();
                                arc.SuppressAssertions = true;
                                entities.Add(arc);
                                continue;
                            }
                            TNFFLineworkLineEntity lineEntity = TNFFLineworkLineEntity.Create(polyline.GetColorIndex(), segment.Point1.Location.x, segment.Point1.Location.y, segment.Point1.Location.z, segment.Point2.Location.x, segment.Point2.Location.y, segment.Point2.Location.z);
                            lineEntity.Colour = polyline.GetColorIndex();
                            // For line segments, the 3D flag is taken from the first endpoint's z
                            // only.
                            lineEntity.Is3D = (segment.Point1.Location.z != NLConstants.MissingDoubleValue);
                            entities.Add(lineEntity);
                        }
                        // Skips the straight-only branches below, which have already been handled
                        // segment by segment.
                        continue;
                    }
                    // Polylines without segments produce no entity.
                    if (polyline.SegmentCount <= 0)
                        continue;
                    // Exactly two points become one line entity rather than a polyline entity.
                    if (polyline.PointCount == 2)
                    {
                        TNFFLineworkLineEntity twoPointLine = TNFFLineworkLineEntity.Create(polyline.GetColorIndex(), polyline.GetPoint(0).Location.x, polyline.GetPoint(0).Location.y, polyline.GetPoint(0).Location.z, polyline.GetPoint(1).Location.x, polyline.GetPoint(1).Location.y, polyline.GetPoint(1).Location.z);
                        ((NFFEntity)twoPointLine).Colour = polyline.GetColorIndex();
                        ((NFFEntity)twoPointLine).Is3D = (polyline.GetPoint(0).Location.z != NLConstants.MissingDoubleValue);
                        entities.Add(twoPointLine);
                        continue;
                    }
                    // Three or more points become one polyline entity with one vertex per point,
                    // in point order.
                    TNFFLineworkPolyLineEntity polylineEntity = TNFFLineworkPolyLineEntity.Create();
                    ((NFFEntity)polylineEntity).Colour = polyline.GetColorIndex();
                    ((NFFEntity)polylineEntity).Is3D = (polyline.GetPoint(0).Location.z != NLConstants.MissingDoubleValue);
                    ((NFFEntity)polylineEntity).SuppressAssertions = true;
                    for (int index = 0; index < polyline.PointCount; index++)
                    {
                        NLLocation location = polyline.GetPoint(index).Location;
                        polylineEntity.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create((NFFEntity)polylineEntity, location.x, location.y, location.z, null) as TNFFLineworkPolyLineVertexEntity);
                    }
                    entities.Add(polylineEntity);
                }

                NLExtents mapExtents = feature.MapManager.GetPlanMap().GetMapExtents();
                // Stakeout points are requested for the whole plan map extents, not for the
                // polyline union computed earlier.
                System.Collections.Generic.IEnumerable<Brimeto.SCS900.Framework.Data.IGCPoint> stakeoutPoints = SCS900ShapeObjectDB.Instance.GetStakeoutPoints(mapExtents);
                foreach (Brimeto.SCS900.Framework.Data.IGCPoint point in stakeoutPoints)
                {
                    // Only DXF stakeout shape points are exported, and every other point type is
                    // skipped.
                    if (!(point is Brimeto.SCS900.Data.DxfData.DxfStakeoutShapePoint))
                        continue;
                    // Every exported point gets this fixed colour, and Is3D is set true regardless
                    // of its z.
                    int pointColour = 7;

                    TNFFLineworkPointEntity pointEntity = TNFFLineworkPointEntity.Create(pointColour, point.Location.x, point.Location.y, point.Location.z) as TNFFLineworkPointEntity;
                    pointEntity.Is3D = true;
                    pointEntity.SuppressAssertions = true;
                    entities.Add(pointEntity);
                }

                // All collected entities go into the file's 3D line design grid entity list in one
                // call.
                nffFile.ThreeDLineDesignGridFile.Entities.AddRange(entities);

                SCS900SurfaceUnmanaged.CStringWrapper tempFolderWrapper = SCS900SurfaceUnmanagedLib.GetWindowTempFolder();
                string tempFolder = tempFolderWrapper.GetText();
                // When the unmanaged lookup returns null or empty, the fixed C:\TEMP folder is
                // used.
                if (string.IsNullOrEmpty(tempFolder))
                {
                    tempFolder = "C:\\TEMP";
                }

                // The temporary file has a fixed name, and any earlier copy is deleted so the save
                // starts from nothing.
                string tempFilePath = System.IO.Path.Combine(tempFolder, "mystorage.dxf");
                if (System.IO.File.Exists(tempFilePath))
                    System.IO.File.Delete(tempFilePath);
                TNFFFile.SaveInfo saveInfo = default(TNFFFile.SaveInfo);
                // The save creates its output stream through CreateCallBackStream. The remaining
                // save info fields are blank.
                saveInfo.createFileStreamFunc = new TNFFFile.CreateFileStreamFunc(CreateCallBackStream);
                saveInfo.RegisteredCompany = "";
                saveInfo.RegisteredOwner = "";
                saveInfo.LocalComputerName = "";
                saveInfo.LocalUserName = "";
                TNFFErrorStatus errorStatus = TNFFErrorStatus.NoError;
                nffFile.SaveToFile(tempFilePath, saveInfo, ref errorStatus);

                // The early return happens only when ExportFileStream is set. With a save error
                // and no stream, the method goes on to the copy step.
                if (errorStatus != TNFFErrorStatus.NoError)
                {
                    if (ExportFileStream != null)
                    {
                        ExportFileStream.Close();
                        ExportFileStream = null;
                        errorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(""));
                        return false;
                    }
                }

                try
                {
                    // The stream is closed and cleared before copying, so the copy reads the
                    // finished file and the outer finally finds nothing left to close.
                    if (ExportFileStream != null)
                    {
                        ExportFileStream.Close();
                        ExportFileStream = null;
                    }

                    // File.Copy is called without overwrite, so an existing destination file
                    // throws, and the catch turns that into false.
                    if (useAlternatePath)
                        System.IO.File.Copy(tempFilePath, alternateFilePath);
                    else
                        System.IO.File.Copy(tempFilePath, cardFilePath);

                }
                catch
                {
                    errorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(""));
                    return false;
                }
                finally
                {
                    // The temporary file is removed whether the copy succeeded or failed.
                    System.IO.File.Delete(tempFilePath);
                }
            }
            catch
            {
                // Failures while building entities, saving or cleaning up all report the same
                // copy-failure message.
                errorMessage = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(""));
                return false;
            }
            finally
            {
                // This closes a stream left open by an exception, but does not clear the field.
                if (ExportFileStream != null)
                    ExportFileStream.Close();
            }
            // Reached only when the copy and the temporary file cleanup both completed without an
            // exception.
            return true;
        }
    }
}
