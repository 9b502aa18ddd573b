using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Notelib;
using System.ComponentModel;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Infrastructure;
using Brimeto.SCS900.Data.VclData;
using Brimeto.Common.Position;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.TDAJobData;
using System.IO;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.TDATypes;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Model;
using Brimeto.SCS900.Framework.Helper;
using Brimeto.SCS900.Data.JobData.Schemas;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.PrimitiveLib;
using System.Timers;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900PointManager : IPointManager
    {

        #region Private Field Declarations

        /// <summary>
        /// Value used by the database for a missing coordinate or height
        /// </summary>
        private const double MissingValue = -9.99e+27;

        /// <summary>
        /// Point record masks used when reading the points from the database
        /// </summary>
        private const uint ControlPointRecords = 385;
        private const uint DesignPointRecords = 32768;
        private const uint MeasurePointRecords = 24;
        private const uint StakedOutPointRecords = 32;

        private PointItemCollection m_pointsCollection;
        private bool m_updateTransformationFlag = false;
        private PointItemCollection m_sortedPointList;
        private PointItem m_CurrentPoint;
        private PointTypeFilter m_pointTypeFilter;
        private ColumnType m_sortField;
        private GCSortOrders m_sortOrder;
        /// <summary>
        /// Current filter value
        /// </summary>
        private String m_searchString;

        #endregion

        #region Public Properties

            /// <summary>
            /// Sorted collection of points displayed on list view
            /// This is a binding list which is referenced in databinding
            /// </summary>
        public PointItemCollection SortedPointList
        {
            get { return m_sortedPointList; }
            private set { m_sortedPointList = value; }
        }

        /// <summary>
        /// Current point selected in the list view
        /// </summary>
        internal PointItem CurrentPoint
        {
            get { return m_CurrentPoint; }
            set { m_CurrentPoint = value; }
        }

        /// <summary>
        /// Current state of the filter used to display points on the list view
        /// </summary>
        internal PointTypeFilter Filter
        {
            get { return m_pointTypeFilter; }
            set { m_pointTypeFilter = value; }
        }

        /// <summary>
        /// Get/Set current column with which the elements has to be sorted
        /// </summary>
        internal ColumnType SortColumnType
        {
            get { return m_sortField; }
            set { m_sortField = value; }
        }

        /// <summary>
        /// Get/Set the current sort order i.e Ascending or Descending
        /// </summary>
        internal GCSortOrders SortOrder
        {
            get { return m_sortOrder; }
            set { m_sortOrder = value; }
        }


        /// <summary>
        /// Get the Search string applied on point list
        /// </summary>
        internal String SearchText
        {
            get { return m_searchString; }
            set { m_searchString = value; }
        }




        #endregion

        #region Constructor
        public SCS900PointManager()
        {
            
            //Init the manager
            SortedPointList = new PointItemCollection();

            m_searchString = string.Empty;

            Init();
        }

        #region COnstructor for intialization of point manager to show particulat point as default 
        /// <summary>
        /// Intialize point manager with default point and show it on point list
        /// </summary>
        /// <param name="point">point find</param>
        public SCS900PointManager(IGCPoint point)
        {
            SortedPointList = new PointItemCollection(); 

            //Mark transformation flag
            m_updateTransformationFlag = true;

            //CR 51191: While showing the particulat point the Filter Settings should ne shown as all
            this.Filter = PointTypeFilter.All;

            //Add that point to the binding list
            this.SortedPointList.Add(new PointItem(point));

            //Change sorting of the items
            this.SortedPointList.ListChangedExternally();

            //Set the currently selected item as this point
            this.CurrentPoint = this.SortedPointList[0] as PointItem;

            //Update the original collection also
            m_pointsCollection = this.SortedPointList;

            //Update the search string
            m_searchString = string.Empty;
        }
        #endregion

        #endregion

        #region Public Methods

        #region IPointManager

        /// <summary>
        /// Set point type filter
        /// </summary>
        /// <remarks> Performed on change of any type on filter property page</remarks>
        /// <param name="filter">point filter</param>
        /// <returns>Always true</returns>
        public bool SetFilter(PointTypeFilter filter)
        {
            this.Filter = filter;

            //Set the current filter to list
            this.UpdateSortedPointList();
            return true;
        }

        /// <summary>
        /// used if point numbers in the database change
        /// or if point collection is changed outside the manager
        /// </summary>
        public void UpdateSortedPointList()
        {
            //Clear the current sorted collection
            if (SortedPointList != null)
            {
                SortedPointList.Clear();
            }

            //Collect the point records required by the filter
            uint pointRecordFilter = 0;

            //Control points
            if ((this.Filter & PointTypeFilter.ControlPoints) == PointTypeFilter.ControlPoints)
            {
                pointRecordFilter |= ControlPointRecords;
            }

            //Design points
            if ((this.Filter & PointTypeFilter.StakeoutPoints) == PointTypeFilter.StakeoutPoints)
            {
                pointRecordFilter |= DesignPointRecords;
            }

            //Measured points
            if ((this.Filter & PointTypeFilter.MeasurePoints) == PointTypeFilter.MeasurePoints)
            {
                pointRecordFilter |= MeasurePointRecords;
            }

            //Staked out points
            if ((this.Filter & PointTypeFilter.StakedOutPoints) == PointTypeFilter.StakedOutPoints)
            {
                pointRecordFilter |= StakedOutPointRecords;
            }

            var point = SCS900ShapeObjectDB.Instance.GetAllPoints(new Brimeto.Notelib.NLExtents(), pointRecordFilter);

            foreach (IGCPoint item in point)
            {
                SortedPointList.Add(new PointItem(item));
            }

            //For every change assign it the original points collection also
            m_pointsCollection = this.SortedPointList;

            //Lastly apply the filter from the settings
            UpdateCurrentFilter(false);
        }

        /// <summary>
        /// Initialize point manager (bind to db, set default state etc. This must
        /// be called before using point manager.
        /// </summary>
        public void Init()
        {
            SetFilter(PointTypeFilter.All);
        }

        #endregion

        #endregion

        #region Private Methods

        #region Sorting
        /// <summary>
        /// Sorts all points by name and shows them with the filter from the settings
        /// </summary>
        public void SortByDefaultPostInit()
        {
            //Sort by default
            m_pointsCollection.SetSort(PointManagerColumnMappings.PointName.ToString(), ListSortDirection.Ascending);

            //Notify subscribers
            m_pointsCollection.ListChangedExternally();

            SortedPointList = m_pointsCollection;

            //Show all points and apply the filter from the settings
            Filter = PointTypeFilter.All;
            UpdateCurrentFilter(false);

            //Reset current selection
            CurrentPoint = null;
            FixupCurrentPoint(true);
        }

        /// <summary>
        /// Sort the point list by the given column
        /// </summary>
        /// <param name="mappingName">Name of the column</param>
        /// <param name="sortOrder">Ascending or descending</param>
        public void SetColumnSorting(string mappingName, GCSortOrders sortOrder)
        {
            //No column means no sorting
            if (string.IsNullOrEmpty(mappingName))
            {
                SortedPointList.RemoveSorting();
                return;
            }

            if (!SortedPointList.HasProperty(mappingName))
            {
                SortedPointList.RemoveSorting();
                return;
            }

            ListSortDirection direction = (sortOrder == GCSortOrders.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
            SortedPointList.SetSort(mappingName, direction);

            //Remember the sorted column
            if (mappingName == PointManagerColumnMappings.PointName.ToString())
            {
                SortColumnType = ColumnType.PointName;
            }
            else if (mappingName == PointManagerColumnMappings.PointCode.ToString())
            {
                SortColumnType = ColumnType.PointCode;
            }
            else if (mappingName == PointManagerColumnMappings.Northing.ToString())
            {
                SortColumnType = ColumnType.Northing;
            }
            else if (mappingName == PointManagerColumnMappings.Easting.ToString())
            {
                SortColumnType = ColumnType.Easting;
            }
            else if (mappingName == PointManagerColumnMappings.Elevation.ToString())
            {
                SortColumnType = ColumnType.Elevation;
            }
            else if (mappingName == PointManagerColumnMappings.AntTargetHeight.ToString())
            {
                SortColumnType = ColumnType.AntTargetHeight;
            }

            SortOrder = sortOrder;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Ensures that current item is set correctly (and is not null if there are any items in the list)
        /// </summary>
        /// <param name="getFirstItemIfCurrentItemIsNull"></param>
        private void FixupCurrentPoint(bool getFirstItemIfCurrentItemIsNull)
        {
            //If there is no current point then take the first item of the list
            if (CurrentPoint == null)
            {
                if (SortedPointList.Count > 0)
                {
                    CurrentPoint = this.SortedPointList[0] as PointItem;
                }
                return;
            }

            //If the current point is in the list then take the item of the list
            if (SortedPointList.Count > 0 && GetIndexOf(CurrentPoint) >= 0)
            {
                var currentPointIdx = GetIndexOf(CurrentPoint);
                CurrentPoint = SortedPointList[currentPointIdx] as PointItem;
                return;
            }

            if (getFirstItemIfCurrentItemIsNull)
            {
                if (SortedPointList.Count == 0)
                {
                    CurrentPoint = null;
                    return;
                }

                CurrentPoint = this.SortedPointList[0] as PointItem;
                return;
            }

            //Otherwise take the item from the original list
            int originalIndexOf = GetIndexOfFromOriginalList(CurrentPoint);
            if (originalIndexOf >= 0)
            {
                CurrentPoint = m_pointsCollection[originalIndexOf] as PointItem;
            }
        }
        #endregion

        #region Adding to a collection
        /// <summary>
        /// Appends survey point to existing file
        /// </summary>
        /// <param name="filter">Type of the point</param>
        /// <param name="Name">Name of the point</param>
        /// <param name="Code">Code of the point</param>
        /// <param name="loc">Position of the point</param>
        public IPointItem AddPoint(
                            PointTypeFilter filter,
                            string Name,
                            string Code, 
                            NLLocation loc)
        {

            IGCShapeCsvDocument pointDocument = SCS900ShapeObjectDB.Instance.GetControlDoc();
            IGCPoint shapePoint = null;

            if (filter == PointTypeFilter.StakeoutPoints)
            {
                pointDocument = SCS900ShapeObjectDB.Instance.GetStakeoutDoc();
                if (pointDocument == null)
                {
                    //Create a new document of csv
                    CsvDocument doc = GCDocumentManager.Instance.CreateDocument(GCDocumentType.AttributeCsv) as CsvDocument;

                    //The document is stored in the design folder of the selected site
                    SCS900Project project = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
                    string designPath = project.GetDesignPath(OpenWOWorkflowArgs.SelectedSite.StringValue, OpenWOWorkflowArgs.SelectedDesign.StringValue);
                    string stakeoutFilePath = Path.Combine(designPath, StringXorCodec.ApplyXor("", 58620));

                    doc.OpenDocument(stakeoutFilePath, false);

                    //Add the document to PointStoreDocuments
                    SCS900ShapeObjectDB.Instance.AddDocument(doc, null);

                    pointDocument = doc;
                }

                shapePoint = new StakeoutShapePoint((IGCShapeObjectDocument)pointDocument, loc, Name, Code);

                //Call the method which appends a point
                IGCPoint tempPoint = pointDocument.AppendPoint(loc, Name, Code, SCS900ShapeObjectDB.Instance.ObjectStore);
                if (tempPoint == null)
                    return null;
            }
            //Check if the point being added is a control point
            else if (filter == PointTypeFilter.ControlPoints)
            {
                pointDocument = SCS900ShapeObjectDB.Instance.GetControlDoc();
                if (pointDocument == null)
                {
                    //Path of the site folder in the project folder
                    string projFolder = AllSiteSettings.ProjectPath;
                    string siteFolder = SiteSettings.Instance.SiteName;
                    string siteFolderPath = Path.Combine(projFolder, siteFolder);

                    string[] specificFilePaths = Directory.GetFiles(siteFolderPath);
                    bool controlPointsFileExists = false;
                    int counter = 0;
                    for (counter = 0; counter < specificFilePaths.Length; counter++)
                    {
                        if (!specificFilePaths[counter].ToLower().EndsWith(InternalFilenames.ControlFileXTS))
                        {
                            continue;
                        }

                        FileInfo currentFile = new FileInfo(specificFilePaths[counter]);

                        if ((controlPointsFileExists == false) &&
                            specificFilePaths[counter].ToLower().EndsWith(PathNames.ControlContentExtension))
                        {
                            string specificFileNameWithoutExtension = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(specificFilePaths[counter]));

                            string newControlFilePath = Path.Combine(
                                                                        currentFile.DirectoryName,
                                                                        specificFileNameWithoutExtension +
                                                                        PathNames.ControlContentExtension);

                            controlPointsFileExists = true;

                            break;

                        }
                    }


                    // the following portion of code changes the name and extension of the control file
                    // in the site directory
                    if (controlPointsFileExists == false)
                    {
                        for (counter = 0; counter < specificFilePaths.Length; counter++)
                        {
                            if (!specificFilePaths[counter].ToLower().EndsWith(InternalFilenames.ControlFileXTS))
                            {
                                continue;
                            }

                            FileInfo currentFile = new FileInfo(specificFilePaths[counter]);

                            if (!specificFilePaths[counter].ToLower().EndsWith(".control.txt"))
                            {
                                string specificFileNameWithoutExtension = Path.GetFileNameWithoutExtension(specificFilePaths[counter]);
                                string tempFilePath = Path.Combine(
                                                                            currentFile.DirectoryName,
                                                                            specificFileNameWithoutExtension +
                                                                            PathNames.ControlContentExtension);
                                currentFile.MoveTo(tempFilePath);
                                break;
                            }
                        }

                    }
                } 

                shapePoint = SCS900ShapeObjectDB.Instance.AppendControlPoint(loc, Name, Code);
                if (shapePoint == null)
                    return null;
            }

            //Create an instance of point item specific to this
            PointItem item = new PointItem(shapePoint);

            //Set the current point to be this point
            this.CurrentPoint = item;

            UpdateBothListWithNewItem(item);

            return item;
        }

        /// <summary>
        /// Save the edited changes back to the document
        /// </summary>
        /// <param name="point"></param>
        public bool SavePoint(EditedPoint point)
        {

            double x, y, z;
            string strDescription = "";

            bool bAdhoc = false, bGntrecType5 = false, bFxlCodeChanged = false;


            //Control points and stakeout points are deleted and added again with the changed values
            if (point.originalPoint.pointRecord.IsControlPoint() ||
                point.originalPoint.pointRecord.IsStakeoutPoint())
            {
                //Create the point item 
                IGCPoint pointRecord = point.originalPoint.pointRecord;

                string strName = point.originalPoint.pointRecord.Name;
                string strCode = "";
                bool bIsGNTLJCalc = false;


                if (point.changedFields.ContainsKey(ColumnType.PointName))
                {
                    strName = (string)(point.changedFields[ColumnType.PointName]);
                    bIsGNTLJCalc = true;
                }

                strCode = point.originalPoint.PointCode;
                if (point.changedFields.ContainsKey(ColumnType.PointCode))
                {
                    strCode = (string)(point.changedFields[ColumnType.PointCode]);
                    bIsGNTLJCalc = true;
                }

                // Storing the original location of the point
                y = ((INLPointLocation)point.originalPoint.pointRecord).Location.y;
                x = ((INLPointLocation)point.originalPoint.pointRecord).Location.x;
                z = ((INLPointLocation)point.originalPoint.pointRecord).Location.z;

                if (point.changedFields.ContainsKey(ColumnType.Northing))
                {
                    y = (double)(point.changedFields[ColumnType.Northing]);
                    bIsGNTLJCalc = true;
                }

                if (point.changedFields.ContainsKey(ColumnType.Easting))
                {
                    x = (double)(point.changedFields[ColumnType.Easting]);
                    bIsGNTLJCalc = true;
                }


                if (point.changedFields.ContainsKey(ColumnType.Elevation))
                {
                    z = (double)(point.changedFields[ColumnType.Elevation]);
                    bIsGNTLJCalc = true;
                }

                //To add a point keep in mind the filter type
                if (bIsGNTLJCalc)
                {

                    bool result = DeletePointItem(point.originalPoint);
                    //Adding a point
                    IPointItem newPoint = AddPoint(
                                        (point.originalPoint.pointRecord.IsControlPoint()) ? PointTypeFilter.ControlPoints : PointTypeFilter.StakeoutPoints,
                                        strName,
                                        strCode,
                                        new NLLocation(x, y, z));


                    if (!result || newPoint == null)
                    {
                        return false;
                    }

                    return true;
                }

                return true;

            }

            //else - means a measured point

            //Offset = location + Antenna Height
            double vertOffset = MissingValue;
            double dAntTargetHeight = point.originalPoint.AntTargetHeight;

            if (dAntTargetHeight == MissingValue)
            {
                dAntTargetHeight = 0;
            }

            FxlCodeAttribute FxlCode = null;

            //Update the original points value as well
            //Derive the value of the changed updated just by getting the reference of the object

            IGCPoint ptObj = point.originalPoint.pointRecord;
            INLPointLocation ptLocation = (INLPointLocation)ptObj;

            //A changed antenna or target height moves the point by the difference
            if (point.changedFields.ContainsKey(ColumnType.AntTargetHeight))
            {
                double dNewTargetHeight = (double)(point.changedFields[ColumnType.AntTargetHeight]);
                vertOffset = dNewTargetHeight - dAntTargetHeight;
                ptLocation.Location = new NLLocation(ptLocation.Location.x, ptLocation.Location.y, ptLocation.Location.z - vertOffset);
                bGntrecType5 = true;
            }
            //A changed elevation is stored directly
            else if (point.changedFields.ContainsKey(ColumnType.Elevation))
            {
                double dElevation = (double)(point.changedFields[ColumnType.Elevation]);
                if (!NLConstants.IsMissingValue(ptLocation.Location.z))
                {
                    vertOffset = ptLocation.Location.z - dElevation;
                }
                ptLocation.Location = new NLLocation(ptLocation.Location.x, ptLocation.Location.y, dElevation);
            }

            //Cases in which we have to update the points collection are type name, code

            if (point.changedFields.ContainsKey(ColumnType.PointName))
            {
                string strOldName = ptObj.Name;
                string strName = (string)(point.changedFields[ColumnType.PointName]);
                if (strName.Length > 0)
                {
                    SCS900ShapeObjectDB.Instance.EditPoint(ptObj, strName, strOldName);
                }
            }
            if (point.changedFields.ContainsKey(ColumnType.PointCode))
            {
                object codeValue = point.changedFields[ColumnType.PointCode];
                if (codeValue is string)
                {
                    strDescription = (string)(point.changedFields[ColumnType.PointCode]);
                }
                else if (codeValue is FxlCodeAttribute)
                {
                    FxlCode = (FxlCodeAttribute)codeValue;
                    strDescription = FxlCode.GetCodeName();
                    bFxlCodeChanged = true;
                }
                bAdhoc = true;
            }
            ptObj.OwnerDocument.SavePoint(ptObj);

            if (!NLConstants.IsMissingValue(vertOffset) || bAdhoc)
            {
                IShapeAttributeMap testShapeAttributeMap = SCS900ShapeObjectDB.Instance.CreateAttributeMap(ptObj);
                if (!NLConstants.IsMissingValue(vertOffset))
                {
                    var CurrentCutfill = ptObj[PointAttributes.CutFill];
                    if (CurrentCutfill != null)
                    {
                        JOB_CUTFILL cutData = (JOB_CUTFILL)CurrentCutfill;
                        cutData.dCutFill = cutData.dCutFill - vertOffset;
                        testShapeAttributeMap[PointAttributes.CutFill] = cutData;
                    }

                    if (bGntrecType5)
                    {
                        var TSRawDataValue = ptObj[PointAttributes.TsRawData];
                        if (TSRawDataValue != null)
                        {
                            JOB_TS_RAW_DATA TSData = (JOB_TS_RAW_DATA)TSRawDataValue;
                            TSData.dTargetHeight = (vertOffset + dAntTargetHeight);
                            testShapeAttributeMap[PointAttributes.TsRawData] = TSData;
                        }

                        TSRawDataValue = ptObj[PointAttributes.GpsRawData];
                        if (TSRawDataValue != null)
                        {
                            JOB_GPS_RAW_DATA GPSData = (JOB_GPS_RAW_DATA)TSRawDataValue;
                            GPSData.dAntennaHeight = (vertOffset + dAntTargetHeight);
                            testShapeAttributeMap[PointAttributes.GpsRawData] = GPSData;
                        }
                    }

                }


                if (bAdhoc)
                {

                    //Assign the description as well
                    testShapeAttributeMap[PointAttributes.Description] = strDescription;


                    FxlJobFileHandler jobFileHandler =
                    SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
                    if (jobFileHandler != null)
                    {
                        if (jobFileHandler.HasJobFileAttributeDataSet((GCJobPoint)ptObj))
                        {

                            //The point contains attribute data,
                            //but the description changed
                            //remove attribute data
                            jobFileHandler.RemoveFxlAttributeDataFromPointRecord((GCJobPoint)ptObj);
                        }
                    }
                }

                SCS900ShapeObjectDB.Instance.SetAttributeValues(ptObj, testShapeAttributeMap);

                if (bFxlCodeChanged)
                {
                    if (FxlCode != null)
                    {
                        if (FxlCode.IsDataValid())
                        {
                            FxlJobFileHandler jobFileHandler =
                            SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
                            if (jobFileHandler != null)
                            {
                                jobFileHandler.EditFxlCodeToPointRecord((GCJobPoint)ptObj, FxlCode);
                                ((GCJobPoint)ptObj).ResetPointRecTypeLoadFlag();
                            }
                        }
                    }
                }
            }



            //Remove from both the lists
            RemovePointFromBothLists(point.originalPoint);

            //Return latest item of the database

            var result1 = new PointItem(point.originalPoint.pointRecord);

            //Add the point item to both lists in the database
            UpdateBothListWithNewItem(result1);

            return true;
        }
        #endregion





        #region Deleting an added item

        /// <summary>
        /// Update the list of points with new item
        /// </summary>
        /// <param name="item">An instance of class point item</param>
        protected void UpdateBothListWithNewItem(IPointItem item)
        {
            m_pointsCollection.Add(item);

            //Sort the original collection again
            m_pointsCollection.Resort();

            //Change sorting of the items
            m_pointsCollection.ListChangedExternally();

            //Based on the point filter type
            // create a customfilter

            this.SortedPointList = FindPoints(this.m_searchString,false);
        }

        /// <summary>
        /// Remove the item from the original and the sorted list
        /// </summary>
        /// <param name="item">An instance of class point item</param>
        protected void RemovePointFromBothLists(IPointItem item)
        {
            //Search for the point index in the original list
            int indexToRemove = GetIndexOfFromOriginalList(item);
            if (indexToRemove >= 0)
            {
                m_pointsCollection.RemoveAt(indexToRemove);
            }

            //Search for the point index in the sorted list
            int index = GetIndexOf(item);

            //Perform the operation
            if (index >= 0)
                this.SortedPointList.RemoveAt(index);
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Move to the next point
        /// </summary>
        /// <returns>True if the move is possible, false otherwise</returns>
        public bool MoveNextPoint()
        {
            if (GetNextPoint() == null)
            {
                return false;
            }

            CurrentPoint = GetNextPoint() as PointItem;
            return true;
        }

        /// <summary>
        /// Get the next point on list. This doesn't change the current position
        /// </summary>
        /// <returns>Pointer to next point. Null if there is not any</returns> 
        public IPointItem GetNextPoint()
        {
            //Check the number of the item in the
            //pointsCollection (List of points)
            //If the current item is the last one there is no next item
            int nCurrentIndex = GetIndexOf(CurrentPoint);

            if (nCurrentIndex + 1 >= SortedPointList.Count)
            {
                return null;
            }
            else
            {
                return SortedPointList.ElementAt(nCurrentIndex + 1);
            }
        }

        /// <summary>
        /// Move to the previous point
        /// </summary>
        /// <returns>True if the move is possible, false otherwise</returns>
        public bool MovePreviousPoint()
        {
            if (GetPreviousPoint() == null)
            {
                return false;
            }

            CurrentPoint = GetPreviousPoint() as PointItem;
            return true;
        }

        /// <summary>
        /// Get the previous point on list. This doesn't change the current position
        /// </summary>
        /// <returns>Pointer to previous point. Null if there is not any</returns>
        public IPointItem GetPreviousPoint()
        {
            //Get the number of the item in the collection which is binded
            int nCurrentIndex = GetIndexOf(CurrentPoint);

            if (nCurrentIndex - 1 < 0)
            {
                return null;
            }
            else
            {
                return SortedPointList.ElementAt(nCurrentIndex - 1);
            }
        }

        /// <summary>
        /// Gets current point
        /// </summary>
        /// <returns>Current point</returns>
        public IPointItem GetCurrentPoint()
        {
            return CurrentPoint;
        }


        /// <summary>
        /// Get the index of the current point in the sorted list
        /// </summary>
        public int GetCurrentIndex()
        {
            return this.SortedPointList.IndexOf(CurrentPoint);
        }

        /// <summary>
        /// select the current point
        /// </summary>
        /// <param name="pointItem">point</param>
        /// <returns>True - always</returns>
        public bool SetCurrentPoint(IPointItem pointItem)
        {

            CurrentPoint = pointItem as PointItem;
            return true;
        }

        #endregion

        #region Finding points

        /// <summary>
        /// Creates a list of the points of the original collection that pass the type filter
        /// </summary>
        private PointItemCollection FilterPointsBasedonType()
        {
            //Create a new sorted point list
            PointItemCollection newSortedPointList = new PointItemCollection();

            foreach (PointItem localPointItem in m_pointsCollection)
            {
                //Check if the point type passes the filter
                if ((Filter & localPointItem.PointType) != localPointItem.PointType)
                    continue;
                else
                    newSortedPointList.Add(localPointItem);
            }

            return newSortedPointList;
        }

        /// <summary>
        /// Find points whose name or code contains the search string
        /// </summary>
        /// <param name="searchString"></param>
        public PointItemCollection FindPoints(String searchString, bool bUpdateCurrent)
        {
            //Set the values at the local variables
            SearchText = searchString;

            //Represent the points collection
            PointItemCollection currentList = this.SortedPointList;

            //Check the sort which is currently applied to the sorted point list
            PropertyDescriptor propertyDescriptor;
            ListSortDirection listSortDirection;
            currentList.GetCurrentSortColumnAndDirection(out propertyDescriptor, out listSortDirection);

            //Apply the same sort to the original collection
            if (propertyDescriptor != null)
            {
                m_pointsCollection.SetSort(propertyDescriptor.Name, listSortDirection);
            }

            //Check if the search string is empty
            if (searchString == string.Empty)
            {
                SortedPointList = FilterPointsBasedonType();

                this.SortedPointList.ListChangedExternally();

                FixupCurrentPoint(bUpdateCurrent);
                return SortedPointList;
            }

            PointItemCollection tempPointsList = new PointItemCollection();

            foreach (PointItem localPointItem in m_pointsCollection)
            {
                //Check for name and code
                string name = localPointItem.PointName;
                string code = localPointItem.PointCode;
                if (name.IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase) < 0 &&
                    code.IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase) < 0)
                    continue;

                //Check based upon filter type
                if ((Filter & localPointItem.PointType) != localPointItem.PointType)
                    continue;
                else
                    tempPointsList.Add(localPointItem);
            }



            SortedPointList = tempPointsList;

            //Sort the data
            SortedPointList.ListChangedExternally();

            //Set the current selection
            FixupCurrentPoint(bUpdateCurrent);
            return SortedPointList;

        }
        #endregion

        #region Deleting physical point
        /// <summary>
        /// Deletes a point from the survey datbase file
        /// </summary>
        /// <param name="item">The point which has to be deleted</param>
        /// <returns>True if point deleted, false otherwise</returns>
        public bool DeletePointItem(IPointItem item)
        {
            CurrentPoint = (GetNextPoint() ?? GetPreviousPoint()) as PointItem;

            PointItem shapePoint = item as PointItem;

            //Remove the point from both lists
            RemovePointFromBothLists(shapePoint);

            bool result = false;

            //A point which lies on a line is deleted from the line as well
            IGCPolyline outPolyline = null;
            if (SCS900ShapeObjectDB.Instance.IsPointOnLine(item.pointRecord, ref outPolyline))
            {
                result = SCS900ShapeObjectDB.Instance.DeleteLinePoint(item.pointRecord);
            }
            else
            {
                result = SCS900ShapeObjectDB.Instance.DeletePoint(item.pointRecord);
            }

            return result;
        }
        #endregion


        #region Getting a full row from data grid view
        /// <summary>
        /// Get the row from the collection at given index based ona the sort order
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public IPointItem GetRow(int rowIndex)
        {
            if (rowIndex >= SortedPointList.Count)
                return null;
            return SortedPointList[rowIndex];
        }

        /// <summary>
        /// Get a copy of the current row
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public IPointItem GetRow(object row)
        {
            IPointItem currentPoint = (IPointItem)row;

            return new PointItem(currentPoint.pointRecord);
        }

        /// <summary>
        /// Get the index of passed object
        /// </summary>
        /// <param name="row">point item which is passed</param>
        /// <returns></returns>
        public int GetIndexOf(object row)
        {
            PointItem pointItem = row as PointItem;

            return this.SortedPointList.IndexOf(this.SortedPointList.FirstOrDefault(c => c.pointRecord == pointItem.pointRecord));

        }

        /// <summary>
        /// Get the index of passed record from original collection
        /// </summary>
        /// <param name="row">point item which is passed</param>
        /// <returns></returns>
        public int GetIndexOfFromOriginalList(object row)
        {
            PointItem pointItem = row as PointItem;

            return m_pointsCollection.IndexOf(this.m_pointsCollection.FirstOrDefault(c => c.pointRecord == pointItem.pointRecord));
        }
        #endregion

        #region PSM2

        #region Filter


        /// <summary>
        /// Update the filter values based on the options available with us
        /// </summary>
        /// <returns>PointtypeFIlter - SHowing type of Point</returns>
        private PointTypeFilter FilterSettings()
        {
            if (!PointManagerWorkflowArgs.ControlPointsOnly.BoolValue)
            {

                PointTypeFilter CommonFilter = 0;

                if (PointManagerSettingsArgs.ShowControlPoints.BoolValue)
                {
                    CommonFilter = CommonFilter | PointTypeFilter.ControlPoints;
                }


                if (PointManagerSettingsArgs.ShowDesignPoints.BoolValue)
                {
                    CommonFilter = CommonFilter | PointTypeFilter.StakeoutPoints;
                }


                if (PointManagerSettingsArgs.ShowMeasurePoints.BoolValue)
                {
                    CommonFilter = CommonFilter | PointTypeFilter.MeasurePoints;
                }


                if (PointManagerSettingsArgs.ShowStakeoutPoints.BoolValue)
                {
                    CommonFilter = CommonFilter | PointTypeFilter.StakedOutPoints;
                }

                return CommonFilter;

            }

            return PointTypeFilter.ControlPoints;

        }
        #endregion

        /// <summary>
        /// Update the currently selected filter
        /// </summary>
        public void UpdateCurrentFilter()
        {
            UpdateCurrentFilter(true);
        }

        private void UpdateCurrentFilter(bool bReload)
        {
            //Based upon the selection the filter value is chosen
            PointTypeFilter FilterValue = this.FilterSettings();

            //Check the original filter value
            if (this.Filter == FilterValue)
                return;

            //else Assign the new filter
            this.Filter = FilterValue;

            //Perform a search based upon the currently selected string
            //this is alos equivalent to calling the show all points
            this.SortedPointList = FindPoints(this.SearchText, bReload);

        }

        #endregion

        #endregion
    }
}
