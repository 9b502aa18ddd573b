/*
 * Finds a job folder on removable drives and imports a CSV point file into a new site folder as a
 * control-file CSV document. EltezaDocumentManager is one lazily created shared instance, and its
 * two methods are independent of each other. The import loads the rows and drops and reports any
 * row whose name the shape object database rejects. It then converts the remaining coordinates
 * from user units to meters and writes each row as a point to a document created by
 * GCDocumentManager.
 */
using System;
using System.IO;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.Notelib.Units.Angle;
using Brimeto.Notelib.Units.Measure;
using Brimeto.Notelib.Utilities.Xml;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Geometry;
using Brimeto.SCS900.Framework.Localization;
using Brimeto.SCS900.Framework.Steering;
using Brimeto.SCS900.Framework.UI.StatusBarControls;
using Brimeto.SCS900.Framework.VclData.General;
using Brimeto.SCS900.Framework.VclData.Helpers;
using Brimeto.SCS900.Framework.VclData.SurveyTypes;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Data;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Data.ViewModel;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.VclData.SiteData;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.VclData.IPC.Client;
using System.Collections.Generic;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Graphics;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Delegates;
using Brimeto.SCS900.Framework.Operators.SurfaceOperators;
using Brimeto.SCS900;
using Brimeto.SCS900.Framework.Converter.Coding;
using Brimeto.SCS900.Framework.Annotations;
using Brimeto.SCS900.Framework.Collections.Generic;
using Brimeto.SCS900.Framework.Configurations;
using static Brimeto.SCS900.Framework.Converter.Formatters;
using Brimeto.SCS900.Framework.Devices;
using Brimeto.SCS900.Framework.Preferences;
using Brimeto.SCS900.Framework.Profiles;
using Brimeto.SCS900.Framework.Qa;
using Brimeto.SCS900.Framework.Reporting;
using Brimeto.SCS900.Framework.Selectors;
using Brimeto.SCS900.Framework.Survey;
using Brimeto.SCS900.Framework.Symbols;
using Brimeto.SCS900.Framework.Tools;
using Brimeto.SCS900.Framework.Tooulbar;
using Brimeto.SCS900.Framework.UI;
using Brimeto.SCS900.Framework.UI.Panels;
using Brimeto.SCS900.Framework.Units;
using Brimeto.SCS900.Framework.Vcl;
using Brimeto.SCS900.Framework.Workflow.Attributes;
using Brimeto.SCS900.Framework.Workflow.WorkflowArgs;
using Brimeto.SCS900.Keyboard;
using gm = Brimeto.SCS900.Resources.SCS900Strings;
using Brimeto.SCS900.Framework.Input;
using Brimeto.SCS900.Framework.Input.CTASK;
using Brimeto.SCS900.Framework.Input.Manual;
using Brimeto.SCS900.Framework.Input.MenuItemCtrl;
using Brimeto.SCS900.Framework.Listeners;
using Brimeto.SCS900.Framework.Logging;
using Brimeto.SCS900.Framework.Manager;
using Brimeto.SCS900.Framework.Operators;
using Brimeto.SCS900.Framework.Septentrios;
using Brimeto.SCS900.Framework.Shortcut;
using Brimeto.SCS900.Framework.Spatial;
using Brimeto.SCS900.Framework.Strings;
using Brimeto.SCS900.Framework.Styles;
using Brimeto.SCS900.Framework.UI.Bars;
using Brimeto.SCS900.Framework.UI.Bars.Helper;
using Brimeto.SCS900.Framework.UI.DataManagement;
using Brimeto.SCS900.Framework.UI.DataManagement.DataManagementTemplate;
using Brimeto.SCS900.Framework.UI.General;
using Brimeto.SCS900.Framework.UI.Info;
using Brimeto.SCS900.Framework.UI.Layout;
using Brimeto.SCS900.Framework.UI.Managers;
using Brimeto.SCS900.Framework.UI.UserControls;
using Brimeto.SCS900.Framework.UI.WorkflowArgs;
using Brimeto.SCS900.Framework.Units.DataManagement;
using Brimeto.SCS900.Framework.VclData;
using Brimeto.SCS900.Framework.VclData.ClaimData;
using Brimeto.SCS900.Framework.Video;
using Brimeto.SCS900.Framework.Weka;
using Brimeto.SCS900.Framework.Workflow.Events;
using Brimeto.SCS900.UI.General;
using Color = System.Drawing.Color;

namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// Exposes one shared instance through Instance; the private constructor keeps other code from
    /// creating more.
    /// </summary>
    public class EltezaDocumentManager {
        public const string JOB_FOLDER = "Elteza Jobs";

        private static EltezaDocumentManager instance;

        public static EltezaDocumentManager Instance
        {
            get {
                // Created on the first read of Instance; later reads return the same object.
                if (instance == null) {
                    instance = new EltezaDocumentManager();
                }
                return instance;
            }
        }

        //	Methods
        // Default constructor
        private EltezaDocumentManager() {}

        /// <summary>
        /// Get the first folder of the first removable device that contains a specific folder.
        /// This is used to find a folder matching a Elteza Job folder on a USB stick.
        /// </summary>
        /// <returns>The path of the Elteza folder. An exception is thrown if no removable device or no such folder is found.</returns>
        public string GetJobPathOnUSBStick() {
            // Candidate roots come from the UI factory, and their order decides which drive wins
            // when several hold the folder.
            List<string> removablePaths = GCDocumentManager.Instance.Application.UIFactory.GetRemovablePaths();
            // An empty list raises DirectoryNotFoundException, so callers can tell a missing
            // device apart from a device that lacks the folder.
            if (removablePaths.Count == 0) {
                throw new DirectoryNotFoundException(StringXorCodec.ApplyXor("", 61104));
            }
            // Returns the first root, in list order, whose combined path exists as a directory;
            // with roots D:\ and E:\ where only E:\ has it, the E:\ path is returned.
            foreach (string removablePath in removablePaths) {
                string jobPath = Path.Combine(removablePath, StringXorCodec.ApplyXor("", 58564));
                if (Directory.Exists(jobPath)) {
                    return jobPath;
                }
            }
            // Reached only after every removable root was checked without a match; the message is
            // formatted with the folder name used in the search.
            throw new FileNotFoundException(string.Format(StringXorCodec.ApplyXor("", 62109), StringXorCodec.ApplyXor("", 58564)));
        }

        /// <summary>
        /// File routine (NEW SITE) and specified with source file.
        /// Convert the csv data file and copy it to the new site folder
        /// </summary>
        /// <param name="newSitePath">new site path</param>
        /// <param name="sourceFilePath">the csv file path</param>
        /// <param name="uiFactory">UI factory to show message</param>
        /// <param name="eCoordinateOrders">coordinate orders</param>
        public void ConvertAndCopyCsvToNewSite(string newSitePath, string sourceFilePath, IGCUIFactory uiFactory, CoordinateOrders eCoordinateOrders) {
            EltezaCsvFile csvFile = new EltezaCsvFile();
            csvFile.CoordinateOrder = eCoordinateOrders;
            // The rows loaded here are the only input for the validation and writing passes below.
            csvFile.LoadFromFile(sourceFilePath);
            // Walks backwards so that RemoveAt only shifts rows already visited: with five rows,
            // removing index 3 moves the old index 4 down to 3, but index 4 was already checked
            // and the loop goes on to 2.
            for (int i = csvFile.Rows.Count - 1; i >= 0; i--) {
                EltezaCsvFile.RowData row = csvFile.Rows[i];
                // Each rejected name raises its own error message and its row is dropped, so the
                // import continues and the output holds only accepted names.
                if (!SCS900ShapeObjectDB.Instance.IsValidPointName(row.Name, false)) {
                    uiFactory.ShowErrorMessage(SCS900Strings.Err_InvalidPtNameFromEltezaFormat(NLSmartString.FromFixedText(row.Name), NLSmartString.From(15)));
                    csvFile.Rows.RemoveAt(i);
                }
            }

            // The output keeps the source file's base name inside the new site folder, with the
            // suffix from StringXorCodec.ApplyXor appended in place of the original extension.
            string targetPath = Path.Combine(newSitePath, Path.GetFileNameWithoutExtension(sourceFilePath) + StringXorCodec.ApplyXor("", 58409));
            // The document is created by type and cast with as, then marked as a control file
            // before it is opened.
            CsvDocument csvDocument = GCDocumentManager.Instance.CreateDocument(GCDocumentType.Csv) as CsvDocument;
            csvDocument.m_IsControlFile = true;
            csvDocument.OpenDocument(targetPath, false);
            // Every point write falls between this call and EndWritingPoints(true), and
            // CloseDocument comes last.
            csvDocument.StartWritingPoints();
            foreach (EltezaCsvFile.RowData rowData in csvFile.Rows) {
                // Each present coordinate is converted from user units to meters; a missing value
                // stays null rather than becoming zero.
                double? x = rowData.Easting.HasValue ? (double?)(Formatters.FormatX.UserUnitsToMeters(rowData.Easting.Value)) : (double?)null;
                double? y = rowData.Northing.HasValue ? (double?)(Formatters.FormatX.UserUnitsToMeters(rowData.Northing.Value)) : (double?)null;
                double? z = rowData.Elev.HasValue ? (double?)(Formatters.FormatX.UserUnitsToMeters(rowData.Elev.Value)) : (double?)null;
                NLLocation location;
                // If a horizontal coordinate is present, the point gets an easting/northing
                // location that carries the elevation when there is one; otherwise it gets a
                // one-dimensional location built from the elevation alone.
                if (x.HasValue || y.HasValue) {
                    location = new NLLocation(x.Value, y.Value, z);
                }
                else {
                    location = NLLocation.Create1dLocation(z.Value);
                }
                csvDocument.WritePoint(location, rowData.Name, string.Empty, SCS900ShapeObjectDB.Instance.ObjectStore); // write pt to file
            }
            csvDocument.EndWritingPoints(true);
            csvDocument.CloseDocument();
        }
    }
}
