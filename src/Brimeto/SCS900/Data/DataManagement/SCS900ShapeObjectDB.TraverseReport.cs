/*
 * Handles inspection points and traverse reports for the shape-object database. A private two-way
 * one-to-many map is kept alongside. Inspection points whose design guid is not in the current
 * design are gathered into the store's list. A traverse report is made by writing station setups
 * into a DataCollector file and then importing that file into a traverse project on the active VCL
 * server. A formatted report is written to a text file as labelled groups followed by per-station
 * JSON sections, and the groups are handed back to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using VCLocateEngineOption = Brimeto.SCS900.Resources.PreserviceContract.VCLocateEngineOption;

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        #region protected class
        private partial class BidirectionalMultiMap<TKey, TValue>
        {
            /// <summary>
            /// Key to its values, kept in the order they were added.
            /// </summary>
            private Dictionary<TKey, List<TValue>> forwardMap;
            /// <summary>
            /// Reverse index from value to owning key. It is what makes a value unique across all
            /// keys, so it must be updated together with forwardMap.
            /// </summary>
            private Dictionary<TValue, TKey> keyByValue;
            public BidirectionalMultiMap()
            {
                forwardMap = new Dictionary<TKey, List<TValue>>();
                keyByValue = new Dictionary<TValue, TKey>();
            }
            /// <summary>
            /// Returns false and changes nothing when the value is already mapped, even to the same
            /// key. Example: Add(A,1) then Add(A,2) gives A-&gt;[1,2]; a later Add(B,1) returns
            /// false and leaves both maps untouched.
            /// </summary>
            public Boolean Add(TKey left, TValue right)
            {
                // Checked before anything is written, so a rejected value never leaves forwardMap
                // and keyByValue out of step.
                if (keyByValue.ContainsKey(right) == true)
                {
                    return false;
                }
                if (forwardMap.ContainsKey(left) == true)
                {
                    List<TValue> existingValues;
                    existingValues = forwardMap[left];
                    existingValues.Add(right);
                }
                else
                {
                    List<TValue> newValues;
                    newValues = new List<TValue>();
                    newValues.Add(right);
                    forwardMap[left] = newValues;
                }
                keyByValue[right] = left;
                return true;
            }

            /// <summary>
            /// Drops the reverse entry of every value under the key and then the key itself.
            /// Returns false for a key that is not present.
            /// </summary>
            public Boolean RemoveByKey(TKey left)
            {
                if (forwardMap.ContainsKey(left) == false)
                {
                    return false;
                }
                List<TValue> values;
                values = forwardMap[left];
                foreach (TValue value in values)
                {
                    keyByValue.Remove(value);
                }
                forwardMap.Remove(left);
                return true;
            }
        }
        #endregion
        #region Inspection Point
        #region IInspectionDataManager

        /// <summary>
        /// Check all existing inspection layer points against currently used design guide
        /// </summary>
        public void CheckInspectionPointsDesignGuid()
        {
            IGCInspectionPoint inspectionPoint;
            Guid designGuid;
            // Cleared first, so after the loop the list holds only points found in this pass and
            // nothing from earlier calls.
            store.InspectionPointList.Clear();
            int index;
            index = 0;
            // Walks the dictionary by position; each entry is read through ElementAt with the
            // running index.
            while (index < store.InspectionPoints.Count)
            {
                KeyValuePair<Guid, IGCInspectionPoint> entry;
                entry = store.InspectionPoints.ElementAt(index);
                inspectionPoint = entry.Value;
                designGuid = inspectionPoint.DesignGuid;
                // Only points whose design guid is not in the current design are added; points
                // that match are skipped.
                if (Instance.InspectionDataManager.IsDesignGuidInCurrentDesign(designGuid) == false)
                {
                    store.InspectionPointList.Add(inspectionPoint);
                }
                index++;
            }
        }
        /// <summary>
        /// Generates a traverse report from a DataCollector file using the current site settings
        /// </summary>
        public Boolean GenerateTraverseReport(String dcFileName, TraverseAdjustmentSettings settings, out TraverseReport report)
        {
            // Azimuth format and grid coordinate come from the workflow arguments as integer
            // values cast to the enums; the scale factor is always 1.
            TraverseSiteSettings siteSettings = new TraverseSiteSettings();
            siteSettings.AzimuthFormats = (AzimuthFormats)OpenWOWorkflowArgs.AzimuthFormat.IntValue;
            siteSettings.ScaleFactor = 1f;
            siteSettings.GridCoordinate = (GridCoordinate)OpenWOWorkflowArgs.GridCoord.IntValue;
            return GenerateTraverseReport(dcFileName, settings, siteSettings, out report);
        }
        /// <summary>
        /// Generates a traverse report from a DataCollector file using the VCL server
        /// </summary>
        public Boolean GenerateTraverseReport(String dcFileName, TraverseAdjustmentSettings adjustmentSettings, TraverseSiteSettings siteSettings, out TraverseReport report)
        {
            // Set up front so that the early false returns hand back a null report.
            report = null;
            // The names of the control points returned for a default-constructed extents become
            // the station names written into the DC file.
            IEnumerable<IGCPoint> controlPoints = GetControlPoints(new NLExtents());
            List<String> stationNames = new List<String>();
            foreach (IGCPoint controlPoint in controlPoints)
            {
                stationNames.Add(controlPoint.Name);
            }
            SCS900ProjectionEngine projectionEngine = new SCS900ProjectionEngine();
            // The station setup is written into the DC file before any VCL work. If writing fails,
            // the method returns false before the server is touched and before the file is
            // deleted.
            if (projectionEngine.WriteStationSetupToDC(dcFileName, stationNames, true, siteSettings) == false)
            {
                return false;
            }
            try
            {
                // These shared VclTraverseSettings keep this call's site settings after the method
                // returns. Nothing here restores the previous values.
                VclTraverseSettings.ScaleFactor = siteSettings.ScaleFactor;
                VclTraverseSettings.AzimuthFormats = siteSettings.AzimuthFormats;
                VclTraverseSettings.GridCoordinate = siteSettings.GridCoordinate;
                // The VCL server is started only when none is active. A failed start returns false
                // without deleting the DC file.
                if (GCDocumentManager.Instance.ActiveVclServer == null)
                {
                    if (GCDocumentManager.Instance.InitializeVclServer() == false)
                    {
                        return false;
                    }
                }
                IVCLTraverseProject traverseProject = GCDocumentManager.Instance.ActiveVclServer.AddTraverseProject();
                // The report comes out of this call. If it throws, the Close on the next line is
                // skipped and the catch block runs.
                traverseProject.ImportDCForTraverse(dcFileName, adjustmentSettings, out report);
                GCDocumentManager.Instance.ActiveVclServer.Close(traverseProject);
            }
            catch (Exception)
            {
                // On any exception from the try block, the DC file is deleted and false is
                // returned.
                File.Delete(dcFileName);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Translate the name of adjust type to readable string
        /// </summary>
        private NLSmartString GetAdjustTypeText(TraverseAdjustType aType)
        {
            NLSmartString text;
            switch (aType)
            {
                case TraverseAdjustType.Compass:
                    text = SCS900Strings.Txt_Compass;
                    break;
                case TraverseAdjustType.Transit:
                    text = SCS900Strings.Txt_Transit;
                    break;
                default:
                    text = SCS900Strings.Value_Solution_None;
                    break;
            }
            return text;
        }
        /// <summary>
        /// Translate the name of distribution method to readable string
        /// </summary>
        private NLSmartString GetErrorDistributionText(TraverseErrorDistributionMethod dType)
        {
            NLSmartString text;
            switch (dType)
            {
                case TraverseErrorDistributionMethod.EqualProportins:
                    text = SCS900Strings.Txt_EqualProportions;
                    break;
                case TraverseErrorDistributionMethod.ProportionalToDistance:
                    text = SCS900Strings.Txt_ProportionalToDistance;
                    break;
                default:
                    text = SCS900Strings.Value_Solution_None;
                    break;
            }
            return text;
        }
        /// <summary>
        /// Write Traverse report to a text file
        /// </summary>
        public Boolean WriteTraverseReportToFileForQA(TraverseReport_Formatted report, String resultOuputFile, out ReportGroupItem[] reportItemArray)
        {
            Boolean optionInstalled = GCDocumentManager.Instance.Application.IsOptionInstalled(VCLocateEngineOption.STR_DC_OPTION_NAME);
            if (optionInstalled == false)
            {
                reportItemArray = new ReportGroupItem[0];
                return false;
            }
            List<ReportGroupItem> reportGroups = new List<ReportGroupItem>();
            ReportGroupItem settingsGroup = new ReportGroupItem(0, SCS900Strings.Lbl_Traverse);
            // The date is converted to local time and then formatted with the parameterless
            // ToString.
            settingsGroup.AddItem(SCS900Strings.Txt_AdjustmentDate, NLSmartString.FromFixedText(report.Header.AdjustmentDate.ToLocalTime().ToString()));
            settingsGroup.AddItem(SCS900Strings.Txt_AdjustmentType, GetAdjustTypeText(report.Header.AdjustmentType));
            settingsGroup.AddItem(SCS900Strings.Txt_AngularDistribution, GetErrorDistributionText(report.Header.AngularDistribution));
            settingsGroup.AddItem(SCS900Strings.Txt_VerticalDistribution, GetErrorDistributionText(report.Header.VerticalDistribution));
            // Stations are joined with commas and no spaces. For example, stations A, B and C
            // become "A,B,C".
            settingsGroup.AddItem(SCS900Strings.Txt_AdjustedPoints, NLSmartString.FromFixedText(String.Join(",", report.Header.Stations)));
            reportGroups.Add(settingsGroup);
            ReportGroupItem beforeAdjustmentGroup = new ReportGroupItem(1, SCS900Strings.Txt_BeforeAdjustment);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_AngularMisclosure, report.BeforeAdjustment.AngularMisclosureBefore);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_EastingMisclosure, report.BeforeAdjustment.EastingMisclosureBefore);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_NorthingMisclosure, report.BeforeAdjustment.NorthingMisclosureBefore);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_VerticalMisclosure, report.BeforeAdjustment.VerticalMisclosureBefore);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_HorizontalMisclosure, report.BeforeAdjustment.HorizontalMisclosureBefore);
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_TraverseLength, report.BeforeAdjustment.TraverseLength);
            // Precision values go through Txt_PrecisionFormat rather than being added directly.
            beforeAdjustmentGroup.AddItem(SCS900Strings.Txt_HorizontalPrecision, SCS900Strings.Txt_PrecisionFormat(report.BeforeAdjustment.HorizontalPrecisionBefore));
            reportGroups.Add(beforeAdjustmentGroup);
            ReportGroupItem afterAngularGroup = new ReportGroupItem(2, SCS900Strings.Txt_AfterAngularAdjustment);
            afterAngularGroup.AddItem(SCS900Strings.Txt_AngularMisclosure, report.AfterAngularAdjustment.AngularMisclosureMid);
            afterAngularGroup.AddItem(SCS900Strings.Txt_EastingMisclosure, report.AfterAngularAdjustment.EastingMisclosureMid);
            afterAngularGroup.AddItem(SCS900Strings.Txt_NorthingMisclosure, report.AfterAngularAdjustment.NorthingMisclosureMid);
            afterAngularGroup.AddItem(SCS900Strings.Txt_VerticalMisclosure, report.AfterAngularAdjustment.VerticalMisclosureMid);
            afterAngularGroup.AddItem(SCS900Strings.Txt_HorizontalMisclosure, report.AfterAngularAdjustment.HorizontalMisclosureMid);
            afterAngularGroup.AddItem(SCS900Strings.Txt_HorizontalPrecision, SCS900Strings.Txt_PrecisionFormat(report.AfterAngularAdjustment.HorizontalPrecisionMid));
            afterAngularGroup.AddItem(SCS900Strings.Txt_VerticalPrecision, SCS900Strings.Txt_PrecisionFormat(report.AfterAngularAdjustment.VerticalPrecisionMid));
            reportGroups.Add(afterAngularGroup);
            ReportGroupItem afterDistanceGroup = new ReportGroupItem(3, SCS900Strings.Txt_AfterDistanceAdjustment);
            afterDistanceGroup.AddItem(SCS900Strings.Txt_EastingMisclosure, report.AfterDistanceAdjustment.EastingMisclosureFinal);
            afterDistanceGroup.AddItem(SCS900Strings.Txt_NorthingMisclosure, report.AfterDistanceAdjustment.NorthingMisclosureFinal);
            afterDistanceGroup.AddItem(SCS900Strings.Txt_VerticalMisclosure, report.AfterDistanceAdjustment.VerticalMisclosureFinal);
            reportGroups.Add(afterDistanceGroup);
            // This StreamWriter constructor overwrites an existing file at the path. The using
            // block closes the file once all sections are written.
            using (StreamWriter writer = new StreamWriter(resultOuputFile))
            {
                foreach (ReportGroupItem reportGroup in reportGroups)
                {
                    writer.WriteLine(reportGroup.Name.ToUSEnglish());
                    foreach (ReportItem reportItem in reportGroup.GetReportItems())
                    {
                        writer.WriteLine(reportItem.Name.ToUSEnglish() + ":" + reportItem.Value.ToUSEnglish());
                    }
                    writer.WriteLine();
                }
                // The four lists are filled in one pass over StationReports. Entry i in each JSON
                // section therefore belongs to the same station report.
                List<Object> reducedHDReports = new List<Object>();
                List<Object> hAdjustments = new List<Object>();
                List<Object> reducedVDReports = new List<Object>();
                List<Object> vAdjustments = new List<Object>();
                foreach (StationReport_Formatted stationReport in report.StationReports)
                {
                    reducedHDReports.Add(stationReport.m_ReducedHDReport);
                    hAdjustments.Add(stationReport.m_HAdjustment);
                    reducedVDReports.Add(stationReport.m_ReducedVDReport);
                    vAdjustments.Add(stationReport.m_VAdjustment);
                }
                WriteJsonSection(writer, "Reduced HD Report", reducedHDReports);
                WriteJsonSection(writer, "H Adjustment", hAdjustments);
                WriteJsonSection(writer, "Reduced VD Report", reducedVDReports);
                WriteJsonSection(writer, "V Adjustment", vAdjustments);
            }
            reportItemArray = reportGroups.ToArray();
            return true;
        }
        /// <summary>
        /// Write report to stream in JSON format
        /// </summary>
        private void WriteJsonSection(StreamWriter sw, string name, List<object> reportItems)
        {
            sw.WriteLine(name);
            foreach (object reportItem in reportItems)
            {
                sw.WriteLine(JsonConvert.SerializeObject(reportItem, Formatting.Indented, new NLSmartStringJsonConverter()));
            }
            sw.WriteLine();
        }

        #endregion
        #endregion
        /// <summary>
        /// Returns the criterion's Order value unchanged, so it can serve as a sort key for
        /// inspection design criteria.
        /// </summary>
        private static int GetCriterionOrder(IGCInspectionDesignCriterion c)
        {
            return c.Order;
        }
    }
}
