using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.Notelib;
using Brimeto.SCS900.Base;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.CoreGeometry;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Data.TIN;
using Brimeto.SCS900.Framework.Position;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Events.EventArgs;
using Brimeto.SCS900.Driver.GPS;
using Brimeto.SCS900.Driver.GPS.Workflows.Tilt;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.ProData;
using Converter = Brimeto.SCS900.Framework.Converter;
using Position = Brimeto.SCS900.Framework.Position;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class AddPointToDBWorkflow : DataPanelBasedWorkflow
    {
        private const double MISSING_VALUE = -9.99e+27;

        private double m_zValue;
        private double m_dDesignZ = MISSING_VALUE;
        private NLLocation pointLocation;

        public override NLSmartString WorkflowName
        {
            get { return SCS900Strings.Workflow_SavePoint; }
        }

        public AddPointToDBWorkflow(IWorkflowArgs args)
            : base(args)
        {
            SavePointTaskTask savePointTask = new SavePointTaskTask(args, this);
            AddInitialTask(savePointTask);
            SetFinalTask(savePointTask);
        }

        /// <summary>
        /// Given and absolute difference between a ppoint an desing surface, 
        /// determine if the point is in tolerance.
        /// </summary>
        public static jobReportTolerance CompareThicknessCutFillToTolerances(double dThicknessCutFill)
        {
            if (NLMath.IsZeroDistance(dThicknessCutFill))
                return jobReportTolerance.InTolerance;

            int precision = WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.IntValue;
            int digits = Converter.Formatters.Instance.DistancePrecision;

            if (precision == 0)
            {
                digits = 3;
            }

            double divisor = Math.Pow(10, digits);

            if (dThicknessCutFill < 0)
            {
                dThicknessCutFill = Math.Abs(dThicknessCutFill);

                if (dThicknessCutFill < WorkflowArgs.MeasurementSettingWorkflowArgs.LowTolerance.DoubleValue)
                    return jobReportTolerance.InTolerance;

                double val2 = Math.Floor(Math.Abs(dThicknessCutFill - WorkflowArgs.MeasurementSettingWorkflowArgs.LowTolerance.DoubleValue) * divisor + .5) / divisor;
                if (val2 < (Math.Pow(10, -digits)))
                    return jobReportTolerance.InTolerance;
                else
                    return jobReportTolerance.LowOutOfTolerance;
            }
            else if( dThicknessCutFill < WorkflowArgs.MeasurementSettingWorkflowArgs.HighTolerance.DoubleValue )
            {
                return jobReportTolerance.InTolerance;
            }
            else
            {
                double val2 = Math.Floor(Math.Abs(dThicknessCutFill - WorkflowArgs.MeasurementSettingWorkflowArgs.HighTolerance.DoubleValue) * divisor + .5) / divisor;
                if (val2 < (Math.Pow(10, -digits)))
                    return jobReportTolerance.InTolerance;
                else
                    return jobReportTolerance.HighOutOfTolerance;
            }
        }

        public static void SaveRawData(IDeviceData rawPos, IShapeAttributeMap attributes, double dPoleHeight)
        {
            SaveRawData(rawPos, attributes, dPoleHeight, null);
        }

        public static void SaveRawData(IDeviceData rawPos, IShapeAttributeMap attributes, double dPoleHeight, NLGeodeticLocation geodeticLocation)
        {
            if (rawPos.GetDataType() == DeviceDataType.DEVICE_DATA_TS)
            {
                TsDeviceData tsRawPos = (TsDeviceData)rawPos;

                JOB_TS_RAW_DATA jobTSData = new JOB_TS_RAW_DATA();
                jobTSData.dHA = tsRawPos.ShotData.m_dRawAngleRight;
                jobTSData.dVA = tsRawPos.ShotData.m_dRawZenithAngle;
                jobTSData.dSD = tsRawPos.ShotData.m_dRawSlopeDistance;
                jobTSData.dTargetHeight = dPoleHeight;
                attributes[PointAttributes.TsRawData] = jobTSData;

                if (tsRawPos.RepShotList != null && tsRawPos.RepShotList.Count > 0)
                {
                    List<JOB_REPETITION_SHOT> repShots = new List<JOB_REPETITION_SHOT>();
                    for (int i = 0; i < tsRawPos.RepShotList.Count; i++)
                    {
                        JOB_REPETITION_SHOT repShot = new JOB_REPETITION_SHOT();
                        repShot.dHA = tsRawPos.RepShotList[i].m_shotData.m_dRawAngleRight;
                        repShot.dHAError = tsRawPos.RepShotList[i].m_dErrorHA;
                        repShot.dVA = tsRawPos.RepShotList[i].m_shotData.m_dRawZenithAngle;
                        repShot.dVAError = tsRawPos.RepShotList[i].m_dErrorVA;
                        repShot.dSD = tsRawPos.RepShotList[i].m_shotData.m_dRawSlopeDistance;
                        repShot.dSDError = tsRawPos.RepShotList[i].m_dErrorSD;
                        repShot.eFaceType = (tsRawPos.RepShotList[i].m_shotData.m_dRawZenithAngle > Math.PI) ? jobTSFaceType.TS_FACE_TYPE_2 : jobTSFaceType.TS_FACE_TYPE_1;
                        DateTime timeUTC = tsRawPos.RepShotList[i].m_shotData.m_shotTimeInUTC;
                        repShot.gpsTime = new SYSTEMTIME(timeUTC.ToLocalTime());
                        repShots.Add(repShot);
                    }
                    attributes[PointAttributes.TsReptitionShotList] = repShots;
                }

                SaveTsDROffset(attributes);
                SaveTsTargetInfo(attributes, dPoleHeight);
            }
            else if(rawPos.GetDataType() == DeviceDataType.DEVICE_DATA_GPS)
            {
                GpsDeviceData gpsRawPos = (GpsDeviceData)rawPos;

                JOB_GPS_RAW_DATA jobGPSData = new JOB_GPS_RAW_DATA();

                jobGPSData.dAntennaHeight = dPoleHeight;
                if (geodeticLocation != null)
                {
                    jobGPSData.dLatitude = geodeticLocation.m_dLatitude;
                    jobGPSData.dLongitude = geodeticLocation.m_dLongitude;
                    jobGPSData.dHeight = geodeticLocation.m_dHeight;
                }
                else
                {
                    jobGPSData.dLatitude = gpsRawPos.GPSData.m_dLat;
                    jobGPSData.dLongitude = gpsRawPos.GPSData.m_dLng;
                    jobGPSData.dHeight = gpsRawPos.GPSData.m_dHt;
                }
                jobGPSData.dGpsHorzPrec = gpsRawPos.GPSData.m_dHRms;
                jobGPSData.dGpsVertPrec = gpsRawPos.GPSData.m_dVRms;

                JOB_GPS_RAW_DOP_DATA jobGPSRawDop = new JOB_GPS_RAW_DOP_DATA();
                JOB_GPS_TIME_DATA jobGPSTime = new JOB_GPS_TIME_DATA();

                if (GPSInterface.TheReceivers.DoesReceiverSupportElectronicBubble())
                {
                    JOB_TILT_DATA jobTilt = new JOB_TILT_DATA();
                    jobTilt.dTiltAngleInRadians = GnssSensorTiltState.TiltAngleInRadians;
                    jobTilt.dTiltErrorInMeters = GnssSensorTiltState.TiltErrorInMeters;
                    jobTilt.dTiltToleranceInMeters = WorkflowArgs.eBubbleSettingsArgs.eBubbleTiltTolerance.DoubleValue;
                    attributes[PointAttributes.TiltData] = jobTilt;
                }

                if(GPSInterface.TheReceivers.HasDynamicTiltOption())
                {
                    JOB_INS_DATA jobIns = new JOB_INS_DATA();
                    jobIns.ImuStatus = GPSInterface.TheReceivers.TiltState.insIMUstatus;
                    jobIns.GpsSignalQualityIndicator = GPSInterface.TheReceivers.TiltState.insGPSquality;
                    jobIns.IsDynamicMode = GPSInterface.TheReceivers.INSenabled() != GPSInterface.INSstate.INSINTERFACE_STATE_INACTIVE ? true : false;
                    attributes[PointAttributes.InsData] = jobIns;
                }

                jobGPSRawDop.dHdop = gpsRawPos.GPSData.m_dHdop;
                jobGPSRawDop.dVdop = gpsRawPos.GPSData.m_dVdop;
                jobGPSRawDop.dPdop = gpsRawPos.GPSData.m_dPdop;
                jobGPSRawDop.bUsedDOPs = false;

                jobGPSTime.gpsTime = new SYSTEMTIME(GPSInterface.TheReceivers.ConvertGPStimetoUTC(gpsRawPos.GPSData.m_iGpsWeek, gpsRawPos.GPSData.m_lGpsTime));

                attributes[PointAttributes.GpsRawData] = jobGPSData;
                attributes[PointAttributes.GpsRawDopData] = jobGPSRawDop;
                attributes[PointAttributes.GPSTime] = jobGPSTime;

                SaveBenchMyRoverOffset(attributes);
            }
        }

        public static jobPrecisionType GetPrecisionType(IDeviceData rawPosData)
        {
            jobPrecisionType precision = jobPrecisionType.SURVEY;

            if (rawPosData != null)
            {
                if (rawPosData.GetDataType() == DeviceDataType.DEVICE_DATA_GPS)
                {
                    GpsDeviceData gpsData = (GpsDeviceData)rawPosData;
                    precision = GPSInterface.TheReceivers.GetPrecisionType(gpsData.GPSData.SolutionType);
                }
                else if (rawPosData.GetDataType() == DeviceDataType.DEVICE_DATA_TS)
                {
                    TsDeviceData tsData = (TsDeviceData)rawPosData;
                    if (tsData.RepShotList != null && tsData.RepShotList.Count > 0)
                    {
                        if (tsData.RepShotList[0].m_shotData.m_bIsInDRMode)
                        {
                            precision = jobPrecisionType.REPETITION_DR;
                        }
                        else
                        {
                            precision = jobPrecisionType.REPETITION;
                        }
                    }
                    else if (tsData.ShotData.m_bIsInDRMode)
                    {
                        precision = jobPrecisionType.DR;
                    }
                    else
                    {
                        precision = jobPrecisionType.SENSORLESS;
                    }
                }
            }

            return precision;
        }

        protected void SavePointTypes(IShapeAttributeMap attributes, IDeviceData rawPosData, NLLocation locPoint)
        {
            int nDefaultType = WorkflowArgs.SaveObjectWorkflowArgs.LastPointType.IntValue;

            jobPointRecType type = (jobPointRecType)nDefaultType;
            jobPointSubType subType = (jobPointSubType)Args.GetData(WorkflowConstant.PointType);

            if (type == jobPointRecType.INSPECTION && subType == jobPointSubType.InspectionPoint)
            {
                attributes[PointAttributes.DataGroup] = jobDataGroup.Inspection;
                attributes[PointAttributes.RecordType] = new JOB_POINT_RECORD_TYPE(type, subType, GetPrecisionType(rawPosData));
                return;
            }

            if (subType == jobPointSubType.StakedPoint || subType == jobPointSubType.StakedAlignmentPoint || subType == jobPointSubType.StakedLinePoint)
                type = ((NLEnumFormatWrapper<jobPointRecType>)WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes[0]).Value;
            else if (subType == jobPointSubType.MeasuredAlignmentPoint || subType == jobPointSubType.MeasuredLinePoint)
                type = ((NLEnumFormatWrapper<jobPointRecType>)WorkflowArgs.SaveObjectWorkflowArgs.m_pointTypes[1]).Value;

            if (type != jobPointRecType.MAP && m_dDesignZ != MISSING_VALUE)
            {
                double thickness = MISSING_VALUE;

                if (SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().IsLoaded())
                {
                    SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().GetThicknessToSurface(pointLocation, (SurfaceOffsetType)WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue,
                        ref thickness);
                }

                if (!NLMath.IsZeroDistance(WorkflowArgs.MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue) || !NLConstants.IsMissingValue(thickness))
                    type = jobPointRecType.GRID_ON;
                else
                    type = jobPointRecType.GRID_OFF;
            }

            if (type == jobPointRecType.MAP)
                attributes[PointAttributes.DataGroup] = jobDataGroup.Map;
            else
                attributes[PointAttributes.DataGroup] = jobDataGroup.GPS;

            // RecordType
            attributes[PointAttributes.RecordType] = new JOB_POINT_RECORD_TYPE(type, 
                subType, GetPrecisionType(rawPosData));
        }

        protected static void SaveRxInfo(IShapeAttributeMap attributes)
        {
            JOB_RECEIVER_INFO receiverInfo = new JOB_RECEIVER_INFO();
            if (GPSInterface.TheReceivers.IsFakeGPS)
            {
                receiverInfo.wzModel = "Simulated-Model";
                receiverInfo.wzSerialNumber = "1234567890";
                receiverInfo.wzFirmwareVersion = "Simulated START: 1234567890 END: 1234567890";
            }
            else
            {
                GpsAPIWrapper.RTK_RECEIVERINFO rx = new GpsAPIWrapper.RTK_RECEIVERINFO();
                GPSInterface.TheReceivers.GetReceiverInfo(ref rx);
                receiverInfo.wzSerialNumber = rx.strSerialNumber;
                receiverInfo.wzModel = rx.strModelName;
                receiverInfo.wzFirmwareVersion = rx.strFirmwareVersion;
            }
            attributes[PointAttributes.ReceiverInfo] = receiverInfo;
        }

        protected static void SaveTSInfo(IShapeAttributeMap attributes)
        {
            InstrumentAPIWrapper.ANGLEACCURACY angAccuracy = new InstrumentAPIWrapper.ANGLEACCURACY();

            JOB_TOTAL_STATION_INFO tsInfo = new JOB_TOTAL_STATION_INFO();
            tsInfo.wzSerialNumber = InstrumentsInterface.TheInstruments.GetSerialNumber();
            tsInfo.wzModel = InstrumentsInterface.TheInstruments.GetInstrumentName();
            tsInfo.wzFirmwareVersion = InstrumentsInterface.TheInstruments.GetFirmwareVersion();
            InstrumentsInterface.TheInstruments.GetAngleAccuracy(ref angAccuracy);
            if (angAccuracy.bIsValid)
            {
                tsInfo.wzVertAngleAccuracy = Converter.Formatters.Instance.GetDoubleFormatter(Converter.DoubleFormatTypes.AngleAdvanced).
                    ToString(angAccuracy.dAngleAccuracyVA, false, false).ToString();
                tsInfo.wzHorzAngleAccuracy = Converter.Formatters.Instance.GetDoubleFormatter(Converter.DoubleFormatTypes.AngleAdvanced).
                    ToString(angAccuracy.dAngleAccuracyHA, false, false).ToString();
            }
            else
            {
                tsInfo.wzHorzAngleAccuracy = WorkflowArgs.SetupSettingArgs.ANGULAR_ACCURACY_NOT_AVAILABLE;
                tsInfo.wzVertAngleAccuracy = WorkflowArgs.SetupSettingArgs.ANGULAR_ACCURACY_NOT_AVAILABLE;
            }

            tsInfo.dInstrumentHeight = WorkflowArgs.TsSetupArgs.LastHI.DoubleValue;

            attributes[PointAttributes.TSInfo] = tsInfo;
        }

        protected static void SaveTsDROffset(IShapeAttributeMap attributes)
        {
            if (InstrumentsInterface.TheInstruments.TSDROFFSET != MISSING_VALUE)
            {
                JOB_DRTARGET_OFFSET tsTargetOffset = new JOB_DRTARGET_OFFSET();
                tsTargetOffset.dOffset = InstrumentsInterface.TheInstruments.TSDROFFSET;
                attributes[PointAttributes.TsDRTargetOffset] = tsTargetOffset;
            }
        }

        protected static void SaveTsTargetInfo(IShapeAttributeMap attributes, double dTargetHeight)
        {
            bool bIsDRItem = InstrumentsInterface.TheInstruments.IsInDRMode;
            if (!bIsDRItem)
            {
                JOB_POINT_TARGET_INFO targetInfo = new JOB_POINT_TARGET_INFO();

                targetInfo.dTargetHeight = dTargetHeight;

                targetInfo.ePrismType = (jobPrismType)WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue;
                targetInfo.dPrismConstant = InstrumentsInterface.TheInstruments.GetPrismConstant((Position.PrismTypes)WorkflowArgs.ChangeTargetArgs.ChangeTargetType.IntValue);
                targetInfo.dPrismOffset = 0.0f;

                if (targetInfo.ePrismType == jobPrismType.OTHER)
                {
                    targetInfo.wzCustomPrismName = WorkflowArgs.ChangeTargetArgs.CustomTargetName.StringValue;
                }

                attributes[PointAttributes.TSTargetInfo] = targetInfo;
            }
        }

        protected static void SaveBenchMyRoverOffset(IShapeAttributeMap attributes)
        {
            if (GPSInterface.TheReceivers.UsingBaseAnywhere && WorkflowArgs.BenchMyRoverArgs.HasValidDeltas())
            {
                JOB_BENCHMYROVER_OFFSET bmrOffset = new JOB_BENCHMYROVER_OFFSET();
                bmrOffset.dNorthingOffset = WorkflowArgs.BenchMyRoverArgs.DeltaNorthing.DoubleValue;
                bmrOffset.dElevationOffset = WorkflowArgs.BenchMyRoverArgs.DeltaElevation.DoubleValue;
                bmrOffset.dEastingOffset = WorkflowArgs.BenchMyRoverArgs.DeltaEasting.DoubleValue;
                attributes[PointAttributes.BenchMyRoverOffset] = bmrOffset;
            }
        }

        public static void SaveDesignInfo(IShapeAttributeMap attributes, FEATURE_TYPE featureId)
        {
            JOB_DESIGN_SURFACE_INFO designInfo = new JOB_DESIGN_SURFACE_INFO();

            IDesignSurface designSurface = SCS900ShapeObjectDB.Instance.GetDesignSurface();
            if (SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().IsLoaded())
                designSurface = SCS900ShapeObjectDB.Instance.GetSecondDesignSurface();

            if (designSurface != null)
            {
                string strDesignName = designSurface.GetDesignName();
                designInfo.wzDesignName = strDesignName;
                if (strDesignName.Length > 0)
                {
                    if (designSurface.IsRoad())
                    {
                        designInfo.dDesignOffset = WorkflowArgs.StakeoutRoadSettingWorkflowArgs.RoadSubgrade.DoubleValue;

                        designInfo.eDesignOffsetType = (jobDesignOffsetType)WorkflowArgs.StakeoutRoadSettingWorkflowArgs.RoadOffsetType.IntValue;
                    }
                    else
                    {
                        if (featureId == FEATURE_TYPE.POINT_ON_MAP || featureId == FEATURE_TYPE.POINT_ON_GRID || featureId == FEATURE_TYPE.RESURVEY || featureId == FEATURE_TYPE.PITFILLING || featureId == FEATURE_TYPE.CMZ)
                        {
                            if (SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().IsLoaded())
                            {
                                designInfo.dDesignOffset = WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue;
                                designInfo.eDesignOffsetType = (jobDesignOffsetType)WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue;
                            }
                            else
                            {
                                designInfo.dDesignOffset = WorkflowArgs.MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue;
                                designInfo.eDesignOffsetType = (jobDesignOffsetType)WorkflowArgs.MeasurementSettingWorkflowArgs.SurfaceOffsetType.IntValue;
                            }
                        }
                        else
                        {
                            designInfo.dDesignOffset = WorkflowArgs.StakeoutSettingArgs.SurfaceOffset.DoubleValue;
                            designInfo.eDesignOffsetType = (jobDesignOffsetType)WorkflowArgs.StakeoutSettingArgs.SurfaceOffsetType.IntValue;
                        }
                    }

                    attributes[PointAttributes.DesignSurfaceInfo] = designInfo;
                }
            }
        }

        public static void SaveReferenceLineInfo(IShapeAttributeMap attributes, IGCPoint point )
        {
            if (Framework.Data.GlobalData.HasReferenceAlignment)
            {
                IGCAlignment refAlingment = Brimeto.SCS900.Framework.Data.GlobalData.ReferenceAlignment;
                JOB_REFERENCE_LINE_INFO refLineInfo = new JOB_REFERENCE_LINE_INFO();

                if (refAlingment.PolyLine.Type == PolylineType.SURFACE_LINE)
                    refLineInfo.wzLineName = Framework.Data.GlobalData.ReferencePolyLine.ToString();
                else
                    refLineInfo.wzLineName = refAlingment.Name;

                refLineInfo.eLineType = (refAlingment.PolyLine.Type == PolylineType.SURFACE_LINE) ? jobReferenceLineType.SurfaceLine : jobReferenceLineType.Alignment;
                attributes[PointAttributes.ReferenceLineInfo] = refLineInfo;

                bool useOriginalAlignment = Framework.Data.GlobalData.ReferenceAlignment.PolyLine.Type == PolylineType.SURFACE_LINE;
                StationPoint stationAlong;
                JOB_STATIONOFFSET stationOffset = new JOB_STATIONOFFSET();

                if (refAlingment.GetStationOffsetOfPoint(((INLPointLocation)point).Location, out stationAlong, out stationOffset.dOffset, useOriginalAlignment))
                {
                    stationOffset.dStation = stationAlong.Station;
                    attributes[PointAttributes.MeasuredStationOffset] = stationOffset;
                }
            }
        }

        public static void SaveWorkingAlignmentInfo(IShapeAttributeMap attributes, IGCAlignment workingAlignment)
        {
            if (workingAlignment != null)
            {
                JOB_REFERENCE_LINE_INFO refLineInfo = new JOB_REFERENCE_LINE_INFO();
                if (workingAlignment.PolyLine.Type == PolylineType.SURFACE_LINE)
                {
                    refLineInfo.wzLineName = workingAlignment.PolyLine.ToString();
                }
                else
                {
                    refLineInfo.wzLineName = workingAlignment.FullName;
                }

                refLineInfo.eLineType = (workingAlignment.PolyLine.Type == PolylineType.SURFACE_LINE) ? jobReferenceLineType.SurfaceLine : jobReferenceLineType.Alignment;

                attributes[PointAttributes.ReferenceLineInfo] = refLineInfo;
            }
        }

        public static void SaveWorkingReferencePolylineInfo(IShapeAttributeMap attributes, IGCPolyline workingRefPoly)
        {
            if (workingRefPoly != null)
            {
                JOB_REFERENCE_LINE_INFO refLineInfo = new JOB_REFERENCE_LINE_INFO();
                refLineInfo.wzLineName = workingRefPoly.ToString();
                refLineInfo.eLineType = jobReferenceLineType.SurfaceLine;
                attributes[PointAttributes.ReferenceLineInfo] = refLineInfo;
            }
        }

        /// <summary>
        /// Store Cut Fill tolerances
        /// </summary>
        public static void SaveCutFillTolerances(IShapeAttributeMap attributes, double highTol, double lowTol, jobReportTolerance inTol)
        {
            JOB_CUTFILL_TOLERANCE tolerances = new JOB_CUTFILL_TOLERANCE();
            tolerances.dHighTolerance = highTol;
            tolerances.dLowTolerance = lowTol;
            tolerances.eTolerance = inTol;
            attributes[PointAttributes.CutFillTolerances] = tolerances;
        }

        protected virtual void SaveCutFill(IShapeAttributeMap attributes)
        {
            // surface not present
            if (m_dDesignZ == MISSING_VALUE)
                return;

            JOB_CUTFILL cf = new JOB_CUTFILL();
            cf.dCutFill = MISSING_VALUE;

            // Design attributes
            JOB_DESIGN_POINT designPoint = new JOB_DESIGN_POINT();
            designPoint.wzDesignPointName = "";
            designPoint.dDesignElv = m_zValue;
            designPoint.dDesignE = MISSING_VALUE;
            designPoint.dDesignN = MISSING_VALUE;
            attributes[PointAttributes.DesignPoint] = designPoint;

            // Compute cut-fill
            if (m_zValue != MISSING_VALUE)
            {
                if (pointLocation.z != MISSING_VALUE)
                {
                    cf.dCutFill = pointLocation.z - m_zValue;
                }
            }

            cf.dHorzDeviation = MISSING_VALUE;
            attributes[PointAttributes.CutFill] = cf;

            SaveCutFillTolerances(attributes, WorkflowArgs.MeasurementSettingWorkflowArgs.HighTolerance.DoubleValue, WorkflowArgs.MeasurementSettingWorkflowArgs.LowTolerance.DoubleValue,
                cf.dCutFill == MISSING_VALUE ? jobReportTolerance.DEFAULT : CompareThicknessCutFillToTolerances(cf.dCutFill));
        }

        public static void SaveDeviceDetails(IDeviceData deviceData, IShapeAttributeMap attributes)
        {
            // Receiver information
            DeviceDataType type = deviceData.GetDataType();

            if (type == DeviceDataType.DEVICE_DATA_GPS)
                SaveRxInfo(attributes);
            else
                SaveTSInfo(attributes);

            // Controller information
            JOB_CONTROLLER_INFO controller = new JOB_CONTROLLER_INFO();
            controller.wzControllerDeviceId = WorkflowArgs.TccArgs.GetDeviceId(GCDocumentManager.Instance.Application);
            attributes[PointAttributes.ControllerInfo] = controller;
        }

        private void SaveOffsetInfoAttribute(IGCPoint location, IShapeAttributeMap attributes)
        {
            object result = Args.GetData(WorkflowConstant.OffsetData);

            if (result == null)
                return;

            JOB_OFFSET_INFO offsetInfo = (JOB_OFFSET_INFO)Args.GetData(WorkflowConstant.OffsetData);
            attributes[PointAttributes.OffsetInfo] = offsetInfo;
        }

        private void SaveInspectionResultGroupAttribute(IGCPoint location, IShapeAttributeMap attributes)
        {
            object result = Args.GetData(WorkflowConstant.InspectionResultGroup);

            if (result == null)
                return;

            JOB_INSPECTION_RESULT_GROUP inspectionResultGroup = (JOB_INSPECTION_RESULT_GROUP)Args.GetData(WorkflowConstant.InspectionResultGroup);
            attributes[PointAttributes.InspectionResultGroup] = inspectionResultGroup;
        }

        private void SaveOperatorInfoAttribute(IGCPoint location, IShapeAttributeMap attributes)
        {
            // if the name is empty, do not store this attribute
            if (string.IsNullOrEmpty(WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue))
                return;

            JOB_OPERATOR_INFO operatorInfo = new JOB_OPERATOR_INFO();
            operatorInfo.eLevel = jobOperatorLevels.SCS900;
            operatorInfo.wzName = WorkflowArgs.OpenWOWorkflowArgs.CurrentOperatorName.StringValue;
            attributes[PointAttributes.OperatorInfo] = operatorInfo;
        }

        protected virtual void SavePointAttributes(IGCPoint point, CustomFields customFields, NLGeodeticLocation geodeticLocation)
        {
            // store measurement setting information
            IShapeAttributeMap attributes = SCS900ShapeObjectDB.Instance.CreateAttributeMap(point);
            attributes[PointAttributes.Description] = WorkflowArgs.SaveObjectWorkflowArgs.LastPointCode.StringValue;
            if (customFields != null)
            {
                int nLineNameVisibility = customFields.FieldCount;
                if (nLineNameVisibility > 0)
                    attributes[PointAttributes.CustomFields] = customFields.GetFieldValues();
            }
            IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
            if ((feature.FeatureID == FEATURE_TYPE.POINT_ON_MAP || feature.FeatureID == FEATURE_TYPE.POINT_ON_GRID || feature.FeatureID == FEATURE_TYPE.RESURVEY) && (jobPointSubType)Args.GetData(WorkflowConstant.PointType) != jobPointSubType.PlainPoint)
            {
                attributes[PointAttributes.Description] = WorkflowArgs.SaveObjectWorkflowArgs.LastLineName.StringValue;
            }

            FxlCodeAttribute fxlCode = ((WorkflowArgs.SaveObjectWorkflowArgs)Args).IssueFXL;

            if (fxlCode != null || feature.FeatureID == FEATURE_TYPE.POINT_ON_MAP || feature.FeatureID == FEATURE_TYPE.POINT_ON_GRID
                || feature.FeatureID == FEATURE_TYPE.RESURVEY || feature.FeatureID == FEATURE_TYPE.PITFILLING || feature.FeatureID == FEATURE_TYPE.CMZ)
            {
                fxlCode = ((WorkflowArgs.SaveObjectWorkflowArgs)Args).IssueFXL;
                if (fxlCode == null)
                    fxlCode = SCS900ShapeObjectDB.Instance.GetFxlFile().CurrentCodeAttribute;

                if (fxlCode != null)
                {
                    if (fxlCode.IsDataValid())
                    {
                        attributes[PointAttributes.Description] = fxlCode.GetCodeName();
                    }
                }
            }

            // Raw GPS/TS data
            IDeviceData rawPosData = Args.GetData(WorkflowConstant.DeviceData) as IDeviceData;

            IMeasureFeature meaFeature = (IMeasureFeature)feature;

            SavePointTypes(attributes, rawPosData, this.pointLocation);

            JOB_POINT_RECORD_TYPE recType = attributes[PointAttributes.RecordType] as JOB_POINT_RECORD_TYPE;

            if (rawPosData != null)
            {
                double poleHeight = meaFeature.GetCurrentPoleHeight();
                SaveRawData(rawPosData, attributes, poleHeight, geodeticLocation);
            }

            jobPointRecType eRecType = jobPointRecType.NORMAL;

            if (recType != null)
                eRecType = recType.ePointRecType;

            // Cut Fill Values
            if (eRecType == jobPointRecType.GRID_ON)
            {
                // Take stored interpolated Z value, intepolated cut fill value, and
                // compute default values
                double tempZ = MISSING_VALUE;

                if (!SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().IsLoaded())
                {
                    if (pointLocation.Is3d() && !NLConstants.IsMissingValue(m_dDesignZ))
                        tempZ = pointLocation.z - m_dDesignZ;
                }
                else
                {
                    SCS900ShapeObjectDB.Instance.GetSecondDesignSurface().GetThicknessToSurface(pointLocation, (SurfaceOffsetType)WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue,
                        ref tempZ);
                }

                if (!NLConstants.IsMissingValue(tempZ))
                {
                    attributes[PointAttributes.ThicknessInfo] = tempZ;
                }
            }

            SaveCutFill(attributes);

            // Store QC-5 receiver and controller attributes

            if (rawPosData != null)
            {
                SaveDeviceDetails(rawPosData, attributes);
            }

            SaveDesignInfo(attributes, ((IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data)).FeatureID);

            SaveReferenceLineInfo(attributes, point);
            SaveWorkOrderAttributes(attributes);

            // save optional job point attributes
            SaveOffsetInfoAttribute(point, attributes);
            SaveInspectionResultGroupAttribute(point, attributes);
            SaveOperatorInfoAttribute(point, attributes);

            SCS900ShapeObjectDB.Instance.SetAttributeValues(point, attributes);
        }

        protected virtual void SavePointFXLAttributes(IGCPoint point)
        {
            FEATURE_TYPE featureID = ((IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data)).FeatureID;
            FxlCodeAttribute currentFxl = ((WorkflowArgs.SaveObjectWorkflowArgs)Args).IssueFXL;
            //On Mapping module,need to get lastFXL code
            if (currentFxl == null && (featureID == FEATURE_TYPE.POINT_ON_MAP || featureID == FEATURE_TYPE.POINT_ON_GRID
                || featureID == FEATURE_TYPE.RESURVEY || featureID == FEATURE_TYPE.PITFILLING || featureID == FEATURE_TYPE.CMZ))
                currentFxl = SCS900ShapeObjectDB.Instance.GetFxlFile().CurrentCodeAttribute;

            if (currentFxl != null && currentFxl.IsDataValid())
            {
                FxlJobFileHandler fjob = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;

                if (fjob != null)
                {
                    fjob.AddFxlCodeToPointRecord((GCJobPoint)point, currentFxl);
                }
            }
        }

        public static void SaveWorkOrderAttributes(IShapeAttributeMap attributes)
        {
            JOB_WORKORDER_INFO workOrder = new JOB_WORKORDER_INFO();
            workOrder.wzWOName = WorkflowArgs.OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;

            attributes[Framework.Data.PointAttributes.WorkOrderInfo] = workOrder;
        }

        /// <summary>
        /// Find a unique point name given a concatentor and suffix. Once an 
        /// existing point is no longer found within the DB return the name.
        /// it is intended that the concatenater and suffix remain constant 
        /// throughout the use of this function.
        /// </summary>
        /// <param name="nextPoint">Current name to start the search. 
        /// Will be updated to next step name no matter what.</param>
        /// <returns>True if the next available name is different from
        /// that passed in.</returns>
        public static bool FindUniqueConcatenatedPointName(ref string nextPoint, string concatenater, string suffix)
        {
            if (String.IsNullOrEmpty(suffix))
            {
                // record the current point name
                string thisPoint = nextPoint;

                nextPoint = SCS900ShapeObjectDB.Instance.GetNextAvailablePointName(nextPoint);

                // compare this and that to see if we had any change...
                return !(String.Equals(thisPoint, nextPoint));
            }

            bool bChanged = false;

            // add the suffix to the next default name
            if (suffix.Length > 0)
                suffix = concatenater + suffix;

            // while we can find an existing point with the same full name,
            // keep incrementing the point name
            while ((SCS900ShapeObjectDB.Instance.GetPointByName(nextPoint + suffix) != null))
            {
                bChanged = true;
                nextPoint = SCS900ShapeObjectDB.Instance.IncrementPointName(nextPoint);
            }

            return bChanged;
        }

        protected virtual IGCPoint CreatePoint(ref string sLastPointName, ref string sLastLinePointName, ref CustomFields customFields, ref NLGeodeticLocation geodeticLocation)
        {
            SCS900ShapeObjectDB jobFile = SCS900ShapeObjectDB.Instance;

            pointLocation = Args.GetData(WorkflowConstant.RawLocation) as NLLocation;

            if (pointLocation == null)
                return null;

            double dPointOffset = WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffset.DoubleValue;
            if (dPointOffset != MISSING_VALUE)
            {
                if (WorkflowArgs.SaveObjectWorkflowArgs.LastPointOffsetOption.IntValue == 0)
                    pointLocation = new NLLocation(pointLocation.x, pointLocation.y, pointLocation.z + dPointOffset);
                else
                    pointLocation = new NLLocation(pointLocation.x, pointLocation.y, dPointOffset);
            }

            // Compute the Design Elevation using the offset, or the Thickness, whichever state
            // is stored in the Global WorkflowArgs.
            if (jobFile.GetSecondDesignSurface().IsLoaded())
            {
                // Compute the base elevation (no "offset" config option taken into account)
                jobFile.GetSecondDesignSurface().GetGradeFromSurface(pointLocation,  SurfaceOffsetType.Unknown ,  0.0 , ref m_dDesignZ );
                jobFile.GetSecondDesignSurface().GetGradeFromSurface(pointLocation, (SurfaceOffsetType)WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffsetType.IntValue, 
                    WorkflowArgs.MeasurementSettingWorkflowArgs.SecondSurfaceOffset.DoubleValue, ref m_zValue);
            }
            else
            {
                if (jobFile.GetDesignSurface().IsRoad())
                {
                    jobFile.GetDesignSurface().GetGradeFromSurface(pointLocation,ref m_dDesignZ);
                }
                else
                {
                    jobFile.GetDesignSurface().GetGradeFromSurface(pointLocation,  SurfaceOffsetType.Unknown ,  0.0 , ref m_dDesignZ );                                            
                }
                jobFile.GetDesignSurface().GetGradeFromSurface(pointLocation, ref m_zValue);
            }

            string sStrmName = (string)Args.GetData(WorkflowConstant.StreetName);

            IGCPoint gcpoint = null;

            PointNameTypes pntNameType = (PointNameTypes)Args.GetData(WorkflowConstant.PointNameType);

            string name = "";

            switch (pntNameType)
            {
                case PointNameTypes.NextDefaultPointName:
                    name = sLastPointName;
                    break;

                case PointNameTypes.NextDefaultLinePointName:
                    name = sLastLinePointName;
                    break;

                case PointNameTypes.EditPointName:
                    name = (string)Args.GetData(WorkflowConstant.PointName);
                    break;
            }

            if (pntNameType == PointNameTypes.EditPointName)
            {
                gcpoint = jobFile.GetPointByName(name);
            }
            else if (sStrmName.Length > 0)
            {
                FindUniqueConcatenatedPointName(ref name, "#", sStrmName);
                name = name + "#" + sStrmName;
            }
            else
            {
                name = jobFile.GetNextAvailablePointName(name);
            }

            uint uPointTickCount = 0;
            IDeviceData data = Args.GetData(WorkflowConstant.DeviceData) as IDeviceData;

            if (data != null)
            {
                if (data.GetDataType() == DeviceDataType.DEVICE_DATA_GPS)
                {
                    GpsDeviceData gpsData = (GpsDeviceData)data;
                    uPointTickCount = gpsData.GPSData.m_uTickCount;
                    geodeticLocation = new NLGeodeticLocation(gpsData.GPSData.m_dLat, gpsData.GPSData.m_dLng, gpsData.GPSData.m_dHt);
                }
            }

            if (!OnPreviewPointCreated(name, customFields, uPointTickCount, ref geodeticLocation))
                return null;

            if (gcpoint != null)
                jobFile.DeletePoint(gcpoint);

            gcpoint = jobFile.CreateJobPoint(pointLocation, name);

            if (gcpoint != null)
            {
                if (sStrmName.Length == 0)
                {
                    if (pntNameType == PointNameTypes.NextDefaultPointName)
                        sLastPointName = name;
                    else
                        sLastLinePointName = name;
                }
            }

            return gcpoint;
        }

        bool OnPreviewPointCreated(string pointName, CustomFields customFields, uint uTickCount , ref NLGeodeticLocation geoLocation)
        {
            IExtensionManager manager = GCDocumentManager.Instance.Application.ServiceContainer.Resolve<IExtensionManager>();
            if (manager == null)
                return true;

            if (!manager.HasExtensionModules)
                return true;

            OnMeasuredPositionPreEventInfo args = new OnMeasuredPositionPreEventInfo();
            args.Location = pointLocation;
            args.PointName = pointName;
            args.GeoLocation = geoLocation;
            args.CustomFields = customFields;
            args.TickCount = uTickCount;

            if (!manager.SendOnMeasuredPositionPreEvent(args))
                return false;

            pointLocation = args.Location;
            geoLocation = args.GeoLocation;

            return true;
        }

        public bool AddPointToDB(ref string sLastPointName, ref string sLastLinePointName)
        {
            NLGeodeticLocation geodeticLocation = null;
            IGCPoint newPoint = null;
            CustomFields customFields = new CustomFields();
            newPoint = CreatePoint(ref sLastPointName, ref sLastLinePointName, ref customFields, ref geodeticLocation);

            if (newPoint == null)
                return false;

            SavePointAttributes(newPoint, customFields, geodeticLocation);
            SavePointFXLAttributes(newPoint);
            return true;
        }
    }
}
