/*
 * Writes job data to machine-control card files in the NFF format. One method turns a TIN file
 * into a 3D surface file. The other gathers every polyline from three shape-object database layers
 * into a 3D linework file. Both follow one path: build a TNFFFile, set its grid origin from the
 * plan map extents read from the workflow args, save it to a fixed-name temp file, copy that file
 * to the chosen destination, then delete the temp file. Both methods hand CreateCallBackStream to
 * the save and dispose the ExportFileStream member, which the surface export pairs with
 * ReportFileStream; failures return false with a user message in the out parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.SCS900.ApplicationSettings;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Geodetic;
using Brimeto.SCS900.Framework.JobData;
using Brimeto.SCS900.Framework.Linework;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.MoveCopy;
using Brimeto.SCS900.Framework.ProData;
using Brimeto.SCS900.Framework.ShapeObject;
using Brimeto.SCS900.Framework.ShapeObject.Filters;
using Brimeto.SCS900.Framework.ShapeObject.Filters.Filters.GIS;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.WorkflowArgs.WorkflowArgs.PointPosition;
using Brimeto.SCS900.FeatureSet;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using SVxConverter.NFF;
using SVxConverter.NFF.Generic;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.Utils;
using SVxConverter.NFF.TTM;
using SVxConverter.NFF.XML;
using Brimeto.SCS900.Framework.Catalogue;
using System.Windows.Forms;
using Brimeto.SCS900.Framework.JobState;
using Brimeto.SCS900.AuditTrail;
using TTMLib;
using SCS900SurfaceUnmanaged;
using SVxConverter.NFF.Document;
using Brimeto.SCS900.ProjectData;
using Brimeto.SCS900.Framework.Element;
using Brimeto.SCS900.FeatureLibrary;



namespace Brimeto.SCS900.Data.DataManagement
{
	public partial class ExportToGCS900Task : WorkflowPanelTask
	{

        /// <summary>
        /// Loads the TIN through OpenCallBackStream and adds it to a new 3D surface structure. The
        /// structure is saved and then copied to CCFTAuxExport when checkRename is true, otherwise
        /// to CCFTExport. File.Copy is called without overwrite, so an existing destination file
        /// makes the copy throw, and that is reported as a copy failure. Returns true only when
        /// load, save and copy all finish without an error status or exception.
        /// </summary>
        private bool ExportTinToCardFolder(string file, string CCFTExport, string CCFTAuxExport, bool checkRename, out NLSmartString message)
		{
			message = NLSmartString.Empty;
			TNFFFile surfaceStructure = TNFFFile.Create(TNFFFileType.nfft_3DSurface, TNFFFileVersions.nffv_CurrentVersion);

			IFeature projectFeature = (IFeature)this.Args.GetData(BaseWorkflowArgs.Feature_Data);
			NLExtents mapExtents = projectFeature.MapManager.GetPlanMap().GetMapExtents();
			// The grid origin is derived from the full plan map extents, passed in the order left,
			// bottom, right, top.
			surfaceStructure.CalcGridOrigin(mapExtents.Left,
									mapExtents.Bottom,
									mapExtents.Right,
									mapExtents.Top);

			try
			{
                TBrimetoTINModel tinModel = TBrimetoTINModel.Create();
                tinModel.LoadFromFile(file, OpenCallBackStream);
                surfaceStructure.AddTIN(tinModel, null);

                string folder = "";

                // The Windows temp folder is used when the unmanaged call returns text; an empty
                // or null result falls back to the user's Recent folder.
                CStringWrapper tempFolder = SCS900SurfaceUnmanagedLib.GetWindowTempFolder();
                folder = tempFolder.GetText();

                if (string.IsNullOrEmpty(folder))
                {
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                }
                    string tempFile = Path.Combine(folder, "tempSave.hdm");

                // The temp name is fixed, so a file left by an earlier export is removed before
                // saving.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
				
				TNFFFile.SaveInfo info = new TNFFFile.SaveInfo();
				info.RegisteredOwner = "?";
				info.RegisteredCompany = "Brimeto";
				info.LocalUserName = SCSUserName.UserName;
				info.LocalComputerName = Brimeto.SCS900.Framework.Computer.Name;
				info.createFileStreamFunc = new TNFFFile.CreateFileStreamFunc(CreateCallBackStream);

				TNFFErrorStatus error = TNFFErrorStatus.nfftfs_OK;

				// A failed save can come back as a status in error rather than as an exception;
				// exceptions thrown here go to the outer catch instead.
				surfaceStructure.SaveToFile(tempFile, info, ref error);

				// When the save reports an error while an export stream is open, both streams are
				// released and the method returns before any copy is attempted.
				if (error != TNFFErrorStatus.nfftfs_OK &&
					this.ExportFileStream != null)
				{
					this.ExportFileStream.Dispose(); this.ExportFileStream = null;
					if (this.ReportFileStream != null)
					{
						this.ReportFileStream.Dispose(); this.ReportFileStream = null;
					}
					message = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("MCF/Auxillary MCF"));
					return (false);
				}

                // The streams are disposed and set to null before copying, so the outer finally
                // finds nothing left to dispose.
                try
                {
                    if (this.ExportFileStream != null)
                    {
                        this.ExportFileStream.Dispose(); this.ExportFileStream = null;
                    }
                    if (this.ReportFileStream != null)
                    {
                        this.ReportFileStream.Dispose(); this.ReportFileStream = null;
                    }

                    if (checkRename)
                    {
                            File.Copy(tempFile, CCFTAuxExport);
                    }
                    else
                    {
                        File.Copy(tempFile, CCFTExport);
                    }
                }
                catch
                {
                    // Any exception from the copy, such as an existing destination or a missing
                    // folder, maps to the copy-failure message; the finally below still runs.
                    message = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("MCF/Auxillary MCF"));
                    return(false);
                }
                finally
                {
                    // The temp file is deleted whether the copy succeeded or failed.
                    File.Delete(tempFile);
                }
			}
			catch
			{
				// Exceptions from loading, adding the TIN, the temp-folder lookup or saving end
				// here with the generic save-failure message.
				message = SCS900Strings.Err_FailedToSaveToFile;
				return (false);
			}
			finally
			{
				// Runs on every exit path, including the early returns above; streams already set
				// to null are skipped.
				if (this.ExportFileStream != null) this.ExportFileStream.Dispose();
				if (this.ReportFileStream != null) this.ReportFileStream.Dispose();
			}

			return (true);
		}

        /// <summary>
        /// Queries the 2D plan, 3D design and 3D grid layers of the shape-object database and
        /// converts each polyline to NFF entities. The entities go into one 3D linework file,
        /// copied to CCFTexport when checkRename is true, otherwise to file. Unlike the surface
        /// export, it creates the destination directory before copying.
        /// </summary>
        private bool ExportNffWithLinework(string file, string CCFTexport, bool checkRename, out NLSmartString message)
        {
            message = NLSmartString.Empty;
            TNFFFile lwStructure = TNFFFile.Create(TNFFFileType.nfft_3DLinework, TNFFFileVersions.nffv_CurrentVersion);

            // The gestalt header gets fixed values; only MachineIdentity varies, taking the SCS
            // user name.
            TNFFGestaltDataIsland gi = lwStructure.Gestalt;

            gi.ProgramIdentity = "";

            gi.MachineIdentity = SCSUserName.UserName;

            gi.UserIdentity = "Unknown";

            gi.RegisteredOwner = "";

            gi.RegisteredOrganization = "";

            gi.DataTypeSource = TNFFGestaltDataTypeSource.nffds_IndeterminateSource;

            gi.MemCheckPerformed = false;

            gi.MemCheckFTPServerActive = false;

            gi.MemCheckMCPlatform = "";

            gi.MemCheckMemoryCap = 0;

            gi.MemCheckMemoryUse = 0;

            gi.MemCheckMCSystem = "";

            gi.MemCheckMCVersion = "";

            IFeature projectFeature = (IFeature)this.Args.GetData(BaseWorkflowArgs.Feature_Data);
            NLExtents mapExtents = projectFeature.MapManager.GetPlanMap().GetMapExtents();
            lwStructure.CalcGridOrigin(mapExtents.Left,
                                    mapExtents.Bottom,
                                    mapExtents.Right,
                                    mapExtents.Top);

            lwStructure.Flags = 1;

            TNFFGrid.Create(lwStructure);

            TNFFLineWorkEntityList entityList = TNFFLineWorkEntityList.Create();

            try
            {
                // Each plan-layer polyline becomes a 3D NFF polyline built vertex by vertex with z
                // kept; segment types are not inspected here, only points are copied.
                foreach (IGCReadonlyPolyline pl in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)ShapeObjectDBFunctionTypes.DBFT_2DPLAN))
                {
                    TNFFLineworkPolyLineEntity polyLine = TNFFLineworkPolyLineEntity.Create();
                    polyLine.Is3D = true;

                    for (int iPoint = 0; iPoint < pl.PointCount; iPoint++)
                    {
                        NLLocation pnt = pl.GetPoint(iPoint).Location;
                        polyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyLine, pnt.x, pnt.y, pnt.z));
                    }
                    entityList.Add(polyLine);
                }



                // Design-layer polylines are converted point by point, exactly like the plan
                // layer.
                foreach (IGCReadonlyPolyline pl in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)ShapeObjectDBFunctionTypes.DBFT_3DDESIGN))
                {
                    TNFFLineworkPolyLineEntity polyLine = TNFFLineworkPolyLineEntity.Create();
                    polyLine.Is3D = true;

                    for (int iPoint = 0; iPoint < pl.PointCount; iPoint++)
                    {
                        NLLocation pnt = pl.GetPoint(iPoint).Location;
                        polyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyLine, pnt.x, pnt.y, pnt.z));
                    }
                    entityList.Add(polyLine);
                }


                // A grid-layer polyline made of exactly one arc segment becomes an NFF arc entity
                // from its two end points and radius point; any other polyline is written as
                // points. For example, a single straight segment has SegmentCount 1 but is not an
                // IGCArcSegment, so it takes the vertex branch, as does a two-segment line
                // containing an arc.
                foreach (IGCPolyline pl in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)ShapeObjectDBFunctionTypes.DBFT_3DGRID))
                {
                    if (pl.SegmentCount == 1 &&
                        pl.GetSegment(0) is IGCArcSegment)
                    {
                        IGCArcSegment arc = pl.GetSegment(0) as IGCArcSegment;

                        // The arc entity is given a fixed colour, and the arc's Left flag is
                        // passed negated.
                        TNFFLineworkArcEntity polyArc = TNFFLineworkArcEntity.Create(
                            NFFUtils.NFFColorToRGB(NFFUtils.NFFColours.nff_BurntOrange),
                            arc.Point1.Location.x,
                            arc.Point1.Location.y,
                            arc.Point1.Location.z,
                            arc.Point2.Location.x,
                            arc.Point2.Location.y,
                            arc.Point2.Location.z,
                            arc.RadiusPoint.x,
                            arc.RadiusPoint.y,
                            arc.RadiusPoint.z,
                            !arc.Left,
                            true);

                        polyArc.Is3D = true;

                        entityList.Add(polyArc);
                    }
                    else
                    {
                        TNFFLineworkPolyLineEntity polyLine = TNFFLineworkPolyLineEntity.Create();
                        polyLine.Is3D = true;

                        for (int iPoint = 0; iPoint < pl.PointCount; iPoint++)
                        {
                            NLLocation pnt = pl.GetPoint(iPoint).Location;
                            polyLine.Vertices.Add(TNFFLineworkPolyLineVertexEntity.Create(polyLine, pnt.x, pnt.y, pnt.z));
                        }
                        entityList.Add(polyLine);
                    }
                }

                // Entities from all three layers land in a single ThreeDLineDesignGridFile, in the
                // order plan, design, grid.
                lwStructure.ThreeDLineDesignGridFile.Entities.AddRange(entityList);

                string CCFTFolder = "";

                CStringWrapper tempFolder = SCS900SurfaceUnmanagedLib.GetWindowTempFolder();
                CCFTFolder = tempFolder.GetText();

                // An empty result from the Windows temp-folder lookup falls back to the Recent
                // folder, the same fallback the surface export uses.
                if (string.IsNullOrEmpty(CCFTFolder))
                {
                    CCFTFolder = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                }
                string templineworkFilename = Path.Combine(CCFTFolder, "templinework.mcf");

                // A leftover temp linework file from an earlier run is removed before saving under
                // the same fixed name.
                if (File.Exists(templineworkFilename))
                {
                    File.Delete(templineworkFilename);
                }

                TNFFFile.SaveInfo Lineworkinfo = new TNFFFile.SaveInfo();
                Lineworkinfo.RegisteredOwner = Lineworkinfo.RegisteredCompany = "";
                Lineworkinfo.LocalUserName = SCSUserName.UserName;
                Lineworkinfo.LocalComputerName = Brimeto.SCS900.Framework.Computer.Name;
                Lineworkinfo.createFileStreamFunc = new TNFFFile.CreateFileStreamFunc(CreateCallBackStream);
                TNFFErrorStatus error = TNFFErrorStatus.nfftfs_OK;
                
                lwStructure.SaveToFile(templineworkFilename, Lineworkinfo, ref error);

                // On a reported save error while an export stream is open, that stream is released
                // and the method returns without copying; this method handles no report stream.
                if (error != TNFFErrorStatus.nfftfs_OK &&
                    this.ExportFileStream != null)
                {
                    this.ExportFileStream.Dispose(); this.ExportFileStream = null;
                    message = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("Memory/AuxillaryMCF"));
                    return (false);
                }

                try
                {
                    if (this.ExportFileStream != null)
                    {
                        this.ExportFileStream.Dispose(); this.ExportFileStream = null;
                    }

                    // The directory is taken from the same path the copy below writes to;
                    // CreateDirectory does nothing when the folder already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(checkRename ? CCFTexport : file));
                    if (checkRename)
                    {
                        // File.Copy is called without overwrite, so an existing target throws and
                        // lands in the catch below.
                        File.Copy(templineworkFilename, CCFTexport);
                    }
                    else
                    {
                        File.Copy(templineworkFilename, file);
                    }
                }
                catch
                {
                    message = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("Memory/AuxillaryMCF"));
                    return (false);
                }
                finally
                {
                    // The temp linework file is removed on both success and failure of the copy.
                    File.Delete(templineworkFilename);

                }
            }
            catch
            {
                // Exceptions from the database queries, entity building or saving all map to the
                // same copy-failure message used above.
                message = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText("Memory/AuxillaryMCF"));
                return (false);
            }
            finally
            {
                // Runs on every exit; after the copy step the member is already null, so this only
                // disposes a stream left open by an earlier exception.
                if (this.ExportFileStream != null) this.ExportFileStream.Dispose();
            }

            return (true);
        }
	}
}
