/*
 * Exports the job's linework to DXF and locates the files and folders used when sending data to a
 * removable card. ExportDxfToPath collects Line, 3D-polyline and arc shapes from the shape
 * database into a native DXF model, writes it to a temp file, then copies that file to the target
 * path. GetDestRootPath waits for a removable card, lets the user pick one when several are
 * present, and appends a device-specific subfolder. The Get*File helpers return the first matching
 * file in a site or design folder, or an empty string when none matches.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Brimeto.SCS900.UI;
using Brimeto.Notelib;
using Brimeto.SCS900.Dxf;
using Brimeto.SCS900.Framework.WorkflowArgs;
using SCS900SurfaceUnmanaged;
using SCS900DxfUnmanaged;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Tin;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.UI;
using Brimeto.SCS900.Data.CoordValue;
using Brimeto.SCS900.VclData.IPC.Client;
namespace Brimeto.SCS900.Data.DataManagement
{
public partial class ExportToGCS900Task: WorkflowPanelTask
{
bool ExportDxfToPath(string strTargetPath, out NLSmartString errorMsg)
{
// errorMsg starts empty so that it stays empty on success; each failure path below replaces it
// with the same card-copy error.
errorMsg = NLSmartString.Empty;
NativeDxfFile dxfFile = null;
SCS900DxfUnmanaged.NativeWorkToDXFWriter writer = null;
NativeDxfWriter dxfWriter = null;
try
{
// The survey distance unit is passed to the converter, so vertex values are written in that unit.
int iDistanceUnit = OpenWOWorkflowArgs.SurveyUnit.IntValue;
dxfFile = new NativeDxfFile();
writer = new NativeWorkToDXFWriter();
writer.StartConversion(iDistanceUnit, NativeWorkToDXFWriter.NativeLayerType.nLayerTypePolyLine3D, dxfFile);

// An empty NLExtents is passed as the area filter for all three shape queries in this method.
foreach (IGCPolyline lnObj in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)(ShapeType.Line)))
{
writer.StartWritePolylineRecordToDxf("");
for (int j = 0; j < (lnObj as IGCReadonlyPolyline).PointCount; j++)
{
NLLocation p1 = ((lnObj as IGCReadonlyPolyline).GetPoint(j) as INLPointLocation).Location;
writer.WritePolylineVertex(p1.x, p1.y, p1.z);
}
writer.EndWritePolylineRecordToDxf();

writer.StartWritePolylineRecordToDxf("");
for (int j = 0; j < (lnObj as IGCReadonlyPolyline).PointCount; j++)
{
NLLocation p1 = ((lnObj as IGCReadonlyPolyline).GetPoint(j) as INLPointLocation).Location;
writer.WritePolylineVertex(p1.x, p1.y, p1.z);
}
writer.EndWritePolylineRecordToDxf();
}

foreach (IGCPolyline plyObj in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)(ShapeType.Poly3D)))
{
writer.StartWritePolylineRecordToDxf("");
for (int j = 0; j < (plyObj as IGCReadonlyPolyline).PointCount; j++)
{
NLLocation p2 = ((plyObj as IGCReadonlyPolyline).GetPoint(j) as INLPointLocation).Location;
writer.WritePolylineVertex(p2.x, p2.y, p2.z);
}
writer.EndWritePolylineRecordToDxf();
}

foreach (IGCPolyline arcObj in SCS900ShapeObjectDB.Instance.GetPolylines(new NLExtents(), (uint)(GCShapeType.GCShapeType_ArcPly)))
{
// A shape with exactly one arc segment is written as a true DXF arc from its two end points and
// radius point; any other shape is written as a vertex polyline.
if (arcObj.SegmentCount == 1 && arcObj.GetSegment(0) is IGCArcSegment)
{
var arc = arcObj.GetSegment(0) as IGCArcSegment;
writer.WriteArcToDxf("", ((arc as IGCSegment).Point1 as INLPointLocation).Location.x, ((arc as IGCSegment).Point1 as INLPointLocation).Location.y, ((arc as IGCSegment).Point1 as INLPointLocation).Location.z, ((arc as IGCSegment).Point2 as INLPointLocation).Location.x, ((arc as IGCSegment).Point2 as INLPointLocation).Location.y, ((arc as IGCSegment).Point2 as INLPointLocation).Location.z, arc.RadiusPoint.x, arc.RadiusPoint.y, arc.RadiusPoint.z, arc.Left, "");
}
else
{
writer.StartWritePolylineRecordToDxf("");
for (int j = 0; j < arcObj.PointCount; j++)
{
var location = (arcObj.GetPoint(j) as INLPointLocation).Location;
writer.WritePolylineVertex(location.x, location.y, location.z);
}
writer.EndWritePolylineRecordToDxf();
}
}

writer.SetLayerColor(5, "");
writer.SetLayerColor(1, "");
writer.SetLayerColor(3, "");
CStringWrapper filepath = SCS900SurfaceUnmanagedLib.GetWindowTempFolder();
string filename = filepath.GetText();
// When the temp folder comes back empty, a fixed fallback folder is used instead.
if (string.IsNullOrEmpty(filename))
filename = "\\SA";

string tempFile = System.IO.Path.Combine(filename, "templines.dxf");
// Any leftover temp file from an earlier run is removed before the writer creates a new one.
if (File.Exists(tempFile))
{
File.Delete(tempFile);
}
dxfWriter = new NativeDxfWriter(dxfFile, tempFile, false, false);
dxfWriter.WriteToFile();
try
{
// The writer is disposed before the copy so the temp file is complete, and nulled so the outer
// finally does not dispose it a second time.
dxfWriter.Dispose();
dxfWriter = null;
// File.Copy is called without overwrite, so an existing file at strTargetPath throws and the
// method returns false.
File.Copy(tempFile, strTargetPath);
}
catch
{
//All copy file operation error has been catch here
errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(VclManager.GCS900TwoLettersName));
return false;
}
finally
{
// This runs on success and on copy failure, so the temp file never outlives the call once it has
// been written.
File.Delete(tempFile);
}
}
catch
{
// Any failure while building or writing the DXF gives the same message as a failed copy.
errorMsg = SCS900Strings.Err_FailCopyFileToCardFormat(NLSmartString.FromFixedText(VclManager.GCS900TwoLettersName));
return false;
}
finally
{
// Each native object is disposed only if it was created, because an exception can stop the try
// part at any step.
if (dxfWriter != null)
{
dxfWriter.Dispose();
}
if (writer != null)
{
writer.Dispose();
}
if (dxfFile != null)
{
dxfFile.Dispose();
}
}
return true;
}
public bool Export3DLines(string strTargetPath, string strTargetFileNamePath, bool earthworks, out NLSmartString errorMsg)
{
errorMsg = NLSmartString.Empty;
// The result and errorMsg both come from ExportNffWithLinework.
if (ExportNffWithLinework(strTargetPath, strTargetFileNamePath, earthworks, out errorMsg)) return true;

return false;
}
public bool ExportDesignLines(string strTargetFileNamePath, bool earthworks, out NLSmartString errorMsg)
{
errorMsg = NLSmartString.Empty;
// The same path is passed as both source and destination.
if (CopyFileToCard(strTargetFileNamePath, strTargetFileNamePath, earthworks, out errorMsg)) return true;

return false;
}
public bool GetDestRootPath(out string strPath)
{
List<string> writablePaths;
// The loop repeats until at least one removable path exists, or until the user declines the
// prompt, which returns false with an empty path.
while (true)
{
writablePaths = uiFactory.GetRemovablePaths();
if (writablePaths.Count() > 0)
break;

MessageBoxResultType result = ShowMessageBox(SCS900Strings.Msg_ConnectMemoryCard, MessageBoxType.YesNo,
NLSmartString.Empty, SCS900Strings.Btn_OK, SCS900Strings.Btn_Cancel);
if (result != MessageBoxResultType.Yes)
{
strPath = "";
return false;
}
}
if (writablePaths.Count > 1)
{
//more than one removable card is connected to the handheld (more likely a Field-PC),
//so the user chooses the card to download to
IWorkflow workflow = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WTYPE_SELECTCHOICE);
SelectChoicesArgs selectSelectChoicesArgs = (SelectChoicesArgs)workflow.Args;
selectSelectChoicesArgs.WorkflowTitle = SCS900Strings.Workflow_SelectRemovableCard;
selectSelectChoicesArgs.SelectChoices = writablePaths.ConvertAll(a => (NLSmartString)a);
// Cancelling the card choice returns false with an empty path.
if (!ExecuteWorkflow(workflow))
{
strPath = "";
return false;
}
else
strPath = selectSelectChoicesArgs.SelectedChoiceName.ToString();
}
else
{
strPath = writablePaths[0];
}
// The device subfolder is added after the card root is chosen; for Earthworks it is SURVEYS plus
// the selected site name.
if (SelectedDeviceOption == DeviceOptions.CB450CB460)
{
strPath = Path.Combine(strPath, @"SUBTS");
}
else if (SelectedDeviceOption == DeviceOptions.Earthworks)
{
string subdir = Path.Combine("SURVEYS", OpenWOWorkflowArgs.SelectedSite.StringValue);
strPath = Path.Combine(strPath, subdir);
}

return true;
}
public string GetDCFile(string site)
{
var now = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
string[] files = now.GetSiteFiles(site);
string file;
for (var i = 0; i < files.Length; i++)
{
file = files[i];
// The match is case-insensitive because the name is lowercased first; the first match in array
// order wins.
if (!file.ToLower().EndsWith(".dc"))
continue;
return Path.Combine(now.GetSitePath(site), file);
}
return "";
}
public string GetTTMFile(string site, string design)
{
var now = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
string[] files = now.GetDesignFiles(site, design);
string file;
for(var i = 0;i<files.Length;i++)
{
file = files[i];
if (!file.ToLower().EndsWith(".ttm"))
continue;
return Path.Combine(now.GetDesignPath(site, design), file);
}
return "";
}
public string GetDXFFile(string site, string design)
{
var now = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
string[] files = now.GetDesignFiles(site, design);
string file;
for (var i = 0; i < files.Length; i++)
{
file = files[i];
if (!file.ToLower().EndsWith(".dxf"))
continue;
// DXF files ending in _exp or _full are skipped, so only another .dxf in the design folder can be
// returned.
if (file.ToLower().EndsWith("_exp.dxf"))
continue;
if (file.ToLower().EndsWith("_full.dxf"))
continue;
return Path.Combine(now.GetDesignPath(site, design), file);
}
return "";
}

public string GetCoordSystemDatabase()
{
return Path.Combine(NLHelpers.GetExecutableFolder(), "sc900dat.dbb");
}
public string GetGeoDataFolder()
{
string projectHomeFolder = AllSiteSettings.ProjectPath;
// ProjectPath must end with a separator. For example, C:\Jobs\Proj\ trims to C:\Jobs\Proj, its
// parent is C:\Jobs, and the result is C:\Jobs\GEOSPATIAL. An empty path, or one with no other
// separator, makes Substring throw.
string projHomeFolderPath = projectHomeFolder.Substring(0, projectHomeFolder.Length - 1);//trim the last '\'
int lastIndexOfSlash = projHomeFolderPath.LastIndexOf(Path.DirectorySeparatorChar);
string geodataFolderName = "GEOSPATIAL";
return projHomeFolderPath.Substring(0, lastIndexOfSlash) + Path.DirectorySeparatorChar + geodataFolderName;
}
protected bool CheckBoundaryOption(object inputObj)
{
// inputObj must be a boxed int, or this cast throws.
var selectValue = (int)inputObj;
switch (selectValue)
{
case 1:
return true;
default:
IWorkflow checkOption = WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WTYPE_CHECKBOUNDARY);
// The workflow's result is ignored, so for any value other than 1 the answer comes only from
// FoundBoundary after the workflow has run.
ExecuteWorkflow(checkOption);
break;
}
return FoundBoundary();
}
}
}
