/*
 * Keeps one shared store of survey points and polylines, together with the documents they were
 * loaded from, behind a lazily created instance. AddDocument loads each document's objects into a
 * ShapeObjectStore and files the document under a slot for its kind: job, pro, VCL, plain or
 * control CSV, DXF arc, DXF circle, or the list of other DXF files. RemoveAllDocuments empties the
 * store, the slots and the stakeout links, then advances a load counter that the store also holds.
 * The class also tracks design-to-stakeout point links, points marked as changing, operator
 * details and name-length limits, and starts and stops the unmanaged data engines.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Brimeto.SCS900.Base;
using Brimeto.SCS900.BlueBerryTask;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.DxfData;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.VclData.IPC.Client;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.ProData.IPC.Client;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Settings;

#endregion

namespace Brimeto.SCS900.Data.DataManagement
{
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        // Constants for name length limit for Point, Line, Arc, and Circle. Because it involves in scrap file,
        // so it should follow the system limits.
        public const int POINT_NAME_LENGTH = 16;
        public const int LINE_NAME_LENGTH = 16;
        public const int ARC_NAME_LENGTH = 16;
        public const int CIRCLE_NAME_LENGTH = 16;
        // STAKEABLE_POINT_NAME_LENGTH =15 avoided
        //     1. Auto Increment failure while passing 16 characters name.
        //     2. Stakeout failure of points with 16 characters names for running and slope constants.
        public const int STAKEABLE_POINT_NAME_LENGTH = 15;

        // Constants for name length limit for Alignment
        // This is only for SCS900 for temporary solution
        public const int ALIGNMENT_NAME_LENGTH = 17;

        // Constants for name length limit for Road
        public const int ROAD_NAME_LENGTH = 16;

        /// <summary>
        /// Each default name fits the 16-character limits above: "Point-00001", "Line-000001" and
        /// "Circle-0001" have 11 characters and "Arc-000001" has 10.
        /// </summary>
        protected string FirstDefaultPointName { get { return "Point-00001"; } }
        protected string FirstDefaultLineName { get { return "Line-000001"; } }
        protected string FirstDefaultArcName { get { return "Arc-000001"; } }
        protected string FirstDefaultCircleName { get { return "Circle-0001"; } }



        /// <summary>
        /// Returns the static invalidPointChars array itself, not a copy, so a caller that writes
        /// into it changes the set for every user; InvalidNameMsg(entity) passes this array as the
        /// character list shown in its message.
        /// </summary>
        public char[] ValidChars { get { return invalidPointChars; } }
        public char[] ValidRoadChars { get { return invalidRoadChars; } }

        #region Singleton

        /// <summary>
        /// volatile makes a thread that reads instance outside the lock see a fully published
        /// object, which the double-checked getter below depends on.
        /// </summary>
        private static volatile SCS900ShapeObjectDB instance = null;

        private static object syncRoot = new object();

        public static SCS900ShapeObjectDB Instance
        {
            get
            {
                // The unlocked first check lets reads after creation skip the lock entirely.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // The second check is needed because two threads can both pass the first
                        // check; only the one that enters the lock first creates the instance.
                        if (instance == null)
                            instance = new SCS900ShapeObjectDB();
                    }
                }
                return instance;
            }
        }

        #endregion Singleton

        public static void InitDataEngine()
        {
            // The DXF heaps are initialized before the P3 engine, and DestroyDataEngine releases
            // them in the opposite order.
            SCS900DxfUnmanaged.SCS900DxfUnmanagedLib.InitializeDxfHeaps();
            P3EngVcAPI.Init();
        }

        public static void DestroyDataEngine()
        {
            Brimeto.SCS900.Data.ProData.P3EngVcAPI.Destroy();
            SCS900DxfUnmanaged.SCS900DxfUnmanagedLib.DestroyDxfHeaps();
        }

        #region Members

        /// <summary>
        /// Both surfaces start as NullDesignSurface objects rather than null, so code reading them
        /// needs no null check.
        /// </summary>
        private IDesignSurface designSurface = new NullDesignSurface();
        private IDesignSurface secondDesignSurface = new NullDesignSurface();

        /// <summary>
        /// Design elevations are cleared in RemoveAllDocuments, so cached values never carry over
        /// to the next job.
        /// </summary>
        private Dictionary<IGCPoint, double> designElevations = new Dictionary<IGCPoint, double>();
        /// <summary>
        /// A list with Contains checks, so each lookup is linear in the number of changing points;
        /// AddChangingPoint keeps entries unique.
        /// </summary>
        private List<IGCPoint> changingPoints = new List<IGCPoint>();

        private string operatorName = "";  // Default is empty

        private jobOperatorLevels operatorLevelValue = jobOperatorLevels.editLevel;


        protected FxlFile m_FxlFile = new FxlFile();
        protected FxlJobFileHandler m_FxlJobHandler = new FxlJobFileHandler();

        protected List<string> m_DesignFiles = new List<string>();

        #endregion Members

        public void LoadDemoData(int nPoint, int nLines, NLExtents extents)
        {
            store.LoadDemoData( nPoint,  nLines,  extents);
        }

        public string Operator
        {
            set { operatorName = value; }
            get { return operatorName; }
        }

        public jobOperatorLevels OperatorLevel
        {
            set { operatorLevelValue = value; }
            get { return operatorLevelValue; }
        }

        /// <summary>
        /// Each character in charList is copied into the message, except a space, which is replaced
        /// by the localized Value_Spaces text; for example, the list {'#', ' '} becomes "#"
        /// followed by that text.
        /// </summary>
        public NLSmartString InvalidNameMsg(NLSmartString entity, int iMaxCharNum, char[] charList)
        {
            StringBuilder sbChars = new StringBuilder();
            foreach (char ch in charList)
            {
                if (ch == ' ')
                    sbChars.Append(SCS900Strings.Value_Spaces.ToString());
                else
                    sbChars.Append(ch);
            }
            return SCS900Strings.Err_InvalidNameFormat(entity, NLSmartString.From(iMaxCharNum), NLSmartString.FromFixedText(sbChars.ToString()));
        }

        public NLSmartString InvalidNameMsg(NLSmartString entity)
        {
            // This overload uses the 15-character stakeable point limit and the point character
            // set, so it fits point names, not roads or alignments.
            return InvalidNameMsg(entity, STAKEABLE_POINT_NAME_LENGTH, Instance.ValidChars);
        }

        // Constructor
        public SCS900ShapeObjectDB()
        {
            // Only the document list and DXF list are created here; every single-document slot
            // starts null and is filled later by AddDocument or AppendControlPoint.
            documents = new List<IGCShapeObjectDocument>();
            dxfDocuments = new List<DxfDocument>();
            // The store receives this database as its owner, so the store is created only after
            // the collections above exist.
            store = new ShapeObjectStore(this);
            resourceId = BlueBerryReourceManager.GetInstance().GetNewResourceID();
            pointLinks = new BidirectionalMultiMap<IGCPoint, IGCPoint>();

            jobDocument = null;
            proDocument = null;
            vclDocument = null;
            csvDocument = null;
            controlCsvDocument = null;
            dxfArcDocument = null;
            dxfCircleDocument = null;
        }

        public IShapeObjectStore ObjectStore { get { return store; } }
        private IEnumerable<IGCPoint> StoredPoints { get { return store.AllPoints; } }
        /// <summary>
        /// Each read builds a new PointEnumerator owned by this database, so PointCount and
        /// ShapeCount start a fresh enumeration on every call.
        /// </summary>
        private IEnumerable<IGCPoint> AllPoints
        {
            get
            {
                PointEnumerator enumerator = new PointEnumerator(-2);
                enumerator.Owner = this;
                return enumerator;
            }
        }
        private IEnumerable<IGCPolyline> StoredPolylines { get { return store.Polylines; } }

        /// <summary>
        /// The map is multi-valued, so one design point can collect several staked points;
        /// RemoveAllDocuments clears every link.
        /// </summary>
        public void LinkDesignAndStakeoutPoint(IGCPoint designPoint, IGCPoint stakedPoint)
        {
            pointLinks.Add(designPoint, stakedPoint);
        }

        public int GetStakeoutPointCountForDesignPoint(IGCPoint designPoint)
        {
            return pointLinks.CountOf(designPoint);
        }
        public IEnumerable<IGCPoint> GetStakeoutPointsForDesignPoint(IGCPoint designPoint)
        {
            return pointLinks.GetValues(designPoint);
        }
        public IGCPoint GetLastStakeoutPointForDesignPoint(IGCPoint designPoint)
        {
            return pointLinks.GetLast(designPoint);
        }

        /// <summary>
        /// The point is removed from the store before being re-added as a stakeout point, so a
        /// point already present is re-filed instead of held twice.
        /// </summary>
        public void AddStakeoutPoint(IGCPoint point)
        {
            store.RemovePoint(point);
            store.AddStakeoutPoint(point);
        }

        public void AddControlPoint(IGCPoint point)
        {
            store.RemovePoint(point);
            store.AddControlPoint(point);
        }





        public void AddPoint(IGCPoint point)
        {
            store.AddPoint(point);
        }

        public bool IsChangingPoint(IGCPoint point)
        {
            return changingPoints.Contains(point);
        }

        public void AddChangingPoint(IGCPoint point)
        {
            if (changingPoints.Contains(point)) return;
            changingPoints.Add(point);
        }

        public void RemoveChangingPoint(IGCPoint point)
        {
            changingPoints.Remove(point);
        }

        /// <summary>
        /// Points are counted through the enumerator over all points, while polylines come straight
        /// from the store's polyline collection.
        /// </summary>
        public int ShapeCount { get { return AllPoints.Count() + StoredPolylines.Count(); } }
        public IGCPolyline OuterBoundary { get { return store.JobPolyline; } }
        public int PointCount { get { return AllPoints.Count(); } }
        public int PolylineCount { get { return StoredPolylines.Count(); } }
        public IGCJobDocument DefaultJobDocument { get { return jobDocument; } set { jobDocument = value; } }

        private List<IGCShapeObjectDocument> documents;

        private IGCJobDocument jobDocument;
        private CsvDocument csvDocument;
        private CsvDocument controlCsvDocument;
        private VclDocument vclDocument;
        private ProDocument proDocument;
        private DxfDocument dxfArcDocument;
        private DxfDocument dxfCircleDocument;
        private List<DxfDocument> dxfDocuments;

        private ShapeObjectStore store;
        private uint resourceId;

        private SCS900ProjectionEngine projectionEngine;

        private BidirectionalMultiMap<IGCPoint, IGCPoint> pointLinks;

        private static char[] invalidPointChars = { '!', '"', '$', '%', '*', '+', '-', '=', '?', '@', '#' };
        private static char[] invalidRoadChars = {'!', '"', '$', '%', '*', '+', '-', '=', '?', '@', '#'};

        private int loadTimePoint;

        private static char defaultSeparator;

        public int CountOfDocuments()
        {
            return documents.Count();
        }


        public bool AddDocument(IGCShapeObjectDocument doc, UI.IGCUIFactory uiFactory)
        {

            // The document is listed before loading, so a document whose LoadShapeObjects fails
            // stays in documents but fills none of the typed slots below.
            documents.Add(doc);
            if (doc.LoadShapeObjects(store, uiFactory) == false)
                return false;

            // The job document is found by interface, the others by DocumentType; a later document
            // of the same kind replaces the earlier one in its slot.
            IGCJobDocument GCJobDoc = doc as IGCJobDocument;
            if (GCJobDoc != null)
            {
                jobDocument = GCJobDoc;
            }

            if (doc.DocumentType == GCDocumentType.GCDocumentType_ProPoint)
            {
                proDocument = doc as ProDocument;
            }

            if (doc.DocumentType == GCDocumentType.GCDocumentType_VCL)
            {
                    vclDocument = doc as VclDocument;
            }

            if (doc.DocumentType == GCDocumentType.GCDocumentType_CSV)
            {
                CsvDocument csvDoc = doc as CsvDocument;
                // A CSV goes into exactly one of the two slots, depending on whether it reports
                // itself as a control document.
                if (csvDoc.IsControlDocument() == false)
                {
                    csvDocument = csvDoc;
                }
                else
                    controlCsvDocument = csvDoc;
            }

            if (doc.DocumentType == GCDocumentType.GCDocumentType_DXF)
            {
                DxfDocument dxfDoc = doc as DxfDocument;
                // Arc loading takes precedence: a DXF with both ShouldLoadArc and ShouldLoadCircle
                // set goes to the arc slot, and only DXFs with neither flag accumulate in
                // dxfDocuments.
                if (dxfDoc.ShouldLoadArc == true)
                    dxfArcDocument = dxfDoc;
                else if (dxfDoc.ShouldLoadCircle == true)
                    dxfCircleDocument = dxfDoc;
                else
                    dxfDocuments.Add(dxfDoc);
            }

           
            
            return true;
        }

        public bool RemoveAllDocuments()
        {
            // Remove points 
            store.LocationIndex.Clear();
            store.AllPoints.Clear();
            store.InspectionPoints.Clear();
            store.InspectionPointList.Clear();
            store.Polylines.Clear();
            store.CachedPoints.Clear();
            store.PendingPoints.Clear();
            store.LocatedPoints.Clear();
            store.DuplicatePoints.Clear();
            store.ExtraPoints.Clear();
            store.JobPolyline = null;
            store.JobPoint = null;
            store.JobPolylineList.Clear();

            // All documents
            documents.Clear();
            dxfDocuments.Clear();
            jobDocument = null;
            proDocument = null;
            vclDocument = null;
            csvDocument = null;
            controlCsvDocument = null;
            dxfArcDocument = null;
            dxfCircleDocument = null;

            // Others
            designElevations.Clear();

            m_FxlFile.Empty();
            m_DesignFiles.Clear();

            m_FxlJobHandler.ClearList();

            // When a new job is opened, stakeout points must be relinked.
            pointLinks.Clear();

            // The counter rises by one on every call and is copied to the store; after the third
            // reset since construction, for example, LoadTimePoint is 3.
            loadTimePoint++;
            store.LoadTimePoint = loadTimePoint;

            return true;
        }




        public void CloseDocumentServers()
        {
            // Only the VCL document gets a close call here; other documents stay open.
            if (vclDocument != null)
                vclDocument.CloseDocument();
        }

        /**
        * @brief: Create a point.
        * @param location, IN, location for the new point
        * @param name, IN, name for the point
        * @return: the new point created or null if failure.
        **/
        public IGCPoint CreateJobPoint(NLLocation location, string name)
        {
            IGCJobDocument jobDoc = jobDocument;

            if (jobDoc == null)
                return null;

            return CreatePoint(location, jobDocument, name);
        }

        public IGCPoint CreateJobControlPoint(NLLocation location, string name)
        {
            IGCJobDocument jobDoc = jobDocument;

            if (jobDoc == null)
                return null;

            return CreatePointOnly(location, jobDocument, name);
        }

        public IGCPoint AppendControlPoint(NLLocation loc, string name, string desc)
        {
            #region looking for the file
            // The control files are expected in a folder named after the site, inside the project
            // path.
            string sProjectDirectory = AllSiteSettings.ProjectPath;
            string sControlFileNameWithoutExtension = SiteSettings.Instance.SiteName;
            string sControlFileDirectory = System.IO.Path.Combine(sProjectDirectory, sControlFileNameWithoutExtension);

            if (System.IO.Directory.Exists(sControlFileDirectory) == false)
                return null; // Should work, but just in case

            string[] sFiles = System.IO.Directory.GetFiles(sControlFileDirectory);
            string sControlFileName = null;
            bool bContinue = false;
            for (int iFile = 0; iFile < sFiles.Length; ++iFile)
            {

                // Files not ending in .cl2 (compared in lower case) are skipped before the sCLExt2
                // test.
                if (sFiles[iFile].ToLower().EndsWith(".cl2") == false)
                {
                    continue;
                }
                System.IO.FileInfo file = new System.IO.FileInfo(sFiles[iFile]);

                if (bContinue == false && sFiles[iFile].ToLower().EndsWith(SCS900Settings.sCLExt2))
                {
                    // Both extensions are stripped and sCLExt2 is appended again; for a file
                    // "A.b.cl2" the name becomes "A" plus sCLExt2 in the same folder.
                    string sFileNameWithoutFirstDotExt = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileNameWithoutExtension(sFiles[iFile]));

                    sControlFileName = System.IO.Path.Combine(file.DirectoryName, sFileNameWithoutFirstDotExt + SCS900Settings.sCLExt2);
                    bContinue = true; 
                    break;
                }

                
            }
            string sSMFile = System.IO.Path.Combine(sControlFileDirectory, "SetManager.sm2");
            #endregion

            IGCShapeCsvDocument ctrDoc = null;
            // When such a file exists, the point goes only to an already open control CSV whose
            // file name matches exactly; otherwise null is returned and no document is created.
            if (bContinue == true)
            {
                // Find the control document (CSV control file) ... 
                foreach (IGCShapeObjectDocument doc in documents)
                {
                    IGCShapeCsvDocument csvdoc = doc as IGCShapeCsvDocument;
                    if (csvdoc != null && csvdoc.IsControlDocument() == true)
                    {
                        CsvDocument realDoc = doc as CsvDocument;
                        if (realDoc != null)
                        {
                            if (realDoc.m_IsControlFile == true)
                            {
                                if (sControlFileName != null)
                                {
                                    if (realDoc.m_sFileName.Equals(sControlFileName))  // search the matched csv
                                    {

                                        return csvdoc.AppendPoint(loc, name, desc, ObjectStore);
                                    }
                                }
                            }
                        }
                    }
                }
                return null;
            }

            // The control document already open on the file takes the point, so that it owns all of the file's points
            CsvDocument openDoc = documents.Find(doc => doc is CsvDocument && ((CsvDocument)doc).m_IsControlFile && sSMFile.Equals(((CsvDocument)doc).m_sFileName)) as CsvDocument;
            if (openDoc != null)
                return openDoc.AppendPoint(loc, name, desc, ObjectStore);

            // There should be only one control point file in the project ... Control must be a csv file
            CsvDocument csvDoc = GCDocumentManager.Instance.CreateDocument(GCDocumentType.GCDocumentType_CSV) as CsvDocument;

            csvDoc.m_IsControlFile = true;
            if (csvDoc.OpenDocument(sSMFile, true) == false)
            {
                // Error
                return null;
            }
            // The new document is registered directly instead of through AddDocument, so
            // LoadShapeObjects is not called for it, and it becomes the control CSV slot.
            documents.Add(csvDoc);

            controlCsvDocument = csvDoc;
            csvDoc.ReadOnly = false;
            ctrDoc = csvDoc;

            // Check whether the new document is a control document
            if (ctrDoc != null && ctrDoc.IsControlDocument() == true)
            {
                return ctrDoc.AppendPoint(loc, name, desc, ObjectStore);
            }

           

            return null;
        }

        #region "Internal members & methods"
        public IGCPoint GetLastStoredJobPoint()
        {
            return store.JobPoint;
        }

        public IGCPolyline GetLastStoredJobPolyline()
        {
            // Returns the last polyline in JobPolylineList, or null when the list is empty.
            if (store.JobPolylineList.Count() > 0)
            {
                return (store.JobPolylineList.ElementAt(store.JobPolylineList.Count() - 1));
            }
            return null;
        }

        /// <summary>
        /// Returns null when no job document has been added, in the same way as CreateJobPoint.
        /// </summary>
        public IGCPolyline CreateJobPolyline()
        {
            if (jobDocument == null)
            {
                return null;
            }
            return jobDocument.CreatePolyline();
        }
        #endregion
    }
}
