// Stand-in for the host's string and bitmap resources. A string is the name of its member (but the
// file patterns that the module searches with and the parts of a work order's instructions file's
// name, which are plain); a format method gives the name with its arguments, e.g.
// "ValueLabelFormat(x)". Bitmaps are blank.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Resources
{
	public static class SCS900Strings
	{
		private static readonly Dictionary<string, NLSmartString> s_Texts = new Dictionary<string, NLSmartString>();

		/// <summary>The text of a member; the same instance each time, as callers compare them.</summary>
		private static NLSmartString Text(object[] args = null, [CallerMemberName] string name = null)
		{
			if (args != null)
				return NLSmartString.FromFixedText(name + "(" + string.Join(", ", args) + ")");
			lock (s_Texts)
			{
				NLSmartString text;
				if (!s_Texts.TryGetValue(name, out text))
					s_Texts[name] = text = NLSmartString.FromFixedText(name);
				return text;
			}
		}

		public static NLSmartString ApplySurfaceOffset { get { return Text(); } }
		public static NLSmartString Btn_Accept { get { return Text(); } }
		public static NLSmartString Btn_Cancel { get { return Text(); } }
		public static NLSmartString Btn_Close { get { return Text(); } }
		public static NLSmartString Btn_CoordinateSystem { get { return Text(); } }
		public static NLSmartString Btn_Ignore { get { return Text(); } }
		public static NLSmartString Btn_No { get { return Text(); } }
		public static NLSmartString Btn_OK { get { return Text(); } }
		public static NLSmartString Btn_Retry { get { return Text(); } }
		public static NLSmartString Btn_Select { get { return Text(); } }
		public static NLSmartString Btn_Settings { get { return Text(); } }
		public static NLSmartString Btn_Yes { get { return Text(); } }
		public static NLSmartString Column_DesignName { get { return Text(); } }
		public static NLSmartString Column_HorizOffset { get { return Text(); } }
		public static NLSmartString Column_LineName { get { return Text(); } }
		public static NLSmartString Column_PointCode { get { return Text(); } }
		public static NLSmartString Column_PointName { get { return Text(); } }
		public static NLSmartString Column_RoadName { get { return Text(); } }
		public static string EltezaJobStick_DirName { get { return Text().ToString(); } }
		public static NLSmartString EnterLineElevation { get { return Text(); } }
		public static NLSmartString Err_AppDataFolderNotExist { get { return Text(); } }
		public static NLSmartString Err_AzimuthOrGridDirectionNotMatch { get { return Text(); } }
		public static NLSmartString Err_BadDataReturnedFromServer { get { return Text(); } }
		public static NLSmartString Err_CFG_CalibrationByLocationGPS { get { return Text(); } }
		public static NLSmartString Err_CFG_CalibrationNotBySCS900 { get { return Text(); } }
		public static NLSmartString Err_CFG_FileIOError { get { return Text(); } }
		public static NLSmartString Err_CFG_GeodeticLibraryInstallError { get { return Text(); } }
		public static NLSmartString Err_CFG_UnableConvertError { get { return Text(); } }
		public static NLSmartString Err_CFG_UnsupportedDatumType { get { return Text(); } }
		public static NLSmartString Err_CFG_UnsupportedGeoid { get { return Text(); } }
		public static NLSmartString Err_CFG_UnsupportedProjectionType { get { return Text(); } }
		public static NLSmartString Err_CFG_UnsupportedShiftGrid { get { return Text(); } }
		public static NLSmartString Err_CFG_WGS84FileNotFound { get { return Text(); } }
		public static NLSmartString Err_CommunicationTimeout { get { return Text(); } }
		public static NLSmartString Err_ControlPtDataNotFormattedOK { get { return Text(); } }
		public static NLSmartString Err_ControlPtNumberNotValid { get { return Text(); } }
		public static NLSmartString Err_CredentialsToServerWereBad { get { return Text(); } }
		public static NLSmartString Err_DesignAlreadyExists { get { return Text(); } }
		public static NLSmartString Err_DesignFolderDoesntExist { get { return Text(); } }
		public static NLSmartString Err_FailToCreateDesignOnMemoryCard { get { return Text(); } }
		public static NLSmartString Err_FailToRemoveDesignOnMemoryCard { get { return Text(); } }
		public static NLSmartString Err_FailWriteForInvalidFileName { get { return Text(); } }
		public static NLSmartString Err_FailWritingForFilePathTooLong { get { return Text(); } }
		public static NLSmartString Err_FailWritingForInvalidDirName { get { return Text(); } }
		public static NLSmartString Err_FailWritingForWriteProtection { get { return Text(); } }
		public static NLSmartString Err_FailedGeoDataCopy { get { return Text(); } }
		public static NLSmartString Err_FailedLoadingProjection { get { return Text(); } }
		public static NLSmartString Err_FailedToCreateSurface { get { return Text(); } }
		public static NLSmartString Err_FailedToExportCustomReport { get { return Text(); } }
		public static NLSmartString Err_FailedToMergeSurfaces { get { return Text(); } }
		public static NLSmartString Err_FailedToSaveToFile { get { return Text(); } }
		public static NLSmartString Err_FileDoesNotExist { get { return Text(); } }
		public static NLSmartString Err_Grid_Coordinate_Not_Supported { get { return Text(); } }
		public static NLSmartString Err_ImportCouldNotDetectFormat { get { return Text(); } }
		public static NLSmartString Err_ImportNoPointsFound { get { return Text(); } }
		public static NLSmartString Err_ImportRequiredFieldMissingData { get { return Text(); } }
		public static NLSmartString Err_InsertStickWithEltezaData { get { return Text(); } }
		public static NLSmartString Err_InvalidNumber { get { return Text(); } }
		public static NLSmartString Err_IssueUploadFailed_NoAddtMsg { get { return Text(); } }
		public static NLSmartString Err_LoadRoadDesignFailed { get { return Text(); } }
		public static NLSmartString Err_MRP_V1 { get { return Text(); } }
		public static NLSmartString Err_MRP_V2 { get { return Text(); } }
		public static NLSmartString Err_MissingSnakeGridParameterFile { get { return Text(); } }
		public static NLSmartString Err_NeedAllPoints { get { return Text(); } }
		public static NLSmartString Err_NoActiveDesign { get { return Text(); } }
		public static NLSmartString Err_NoCalibrationInExportingGCS { get { return Text(); } }
		public static NLSmartString Err_NoDataSelectedForDesign { get { return Text(); } }
		public static NLSmartString Err_NoDataToExport { get { return Text(); } }
		public static NLSmartString Err_NoDesignFoundForSite { get { return Text(); } }
		public static NLSmartString Err_NoDesignSelectedForSite { get { return Text(); } }
		public static NLSmartString Err_NoFileNameSpecified { get { return Text(); } }
		public static NLSmartString Err_NoFileSelected { get { return Text(); } }
		public static NLSmartString Err_NoMergeBoundarySelected { get { return Text(); } }
		public static NLSmartString Err_NoNetworkAvailable { get { return Text(); } }
		public static NLSmartString Err_NoPhotoFound { get { return Text(); } }
		public static NLSmartString Err_NoPointsWouldBeExported { get { return Text(); } }
		public static NLSmartString Err_NoUSB { get { return Text(); } }
		public static NLSmartString Err_NoVolumeBoundaryOrBreaklineSel { get { return Text(); } }
		public static NLSmartString Err_NonUniquePoints { get { return Text(); } }
		public static NLSmartString Err_NotAValidValue { get { return Text(); } }
		public static NLSmartString Err_OneNetworkPerVclFile { get { return Text(); } }
		public static NLSmartString Err_OuterBoundaryExists { get { return Text(); } }
		public static NLSmartString Err_Projection { get { return Text(); } }
		public static NLSmartString Err_Projection_CsdNoDatum { get { return Text(); } }
		public static NLSmartString Err_Read_Site_INI_Failed { get { return Text(); } }
		public static NLSmartString Err_RoadingNeeded { get { return Text(); } }
		public static NLSmartString Err_SelectOneChoice { get { return Text(); } }
		public static NLSmartString Err_SiteAlreadyExists { get { return Text(); } }
		public static NLSmartString Err_SiteFolderDoesntExist { get { return Text(); } }
		public static NLSmartString Err_SiteXMLIsMissing { get { return Text(); } }
		public static NLSmartString Err_Skipping_Bucket_Measurement_Excavator { get { return Text(); } }
		public static NLSmartString Err_TTMFileErrors { get { return Text(); } }
		public static NLSmartString Err_TargetsSwapped { get { return Text(); } }
		public static NLSmartString Err_TargetsUnderneathPan { get { return Text(); } }
		public static NLSmartString Err_TheValueCanNotBeNegative { get { return Text(); } }
		public static NLSmartString Err_TooFewPointsInGeneratingSurface { get { return Text(); } }
		public static NLSmartString Err_UnrecognizedAppErrorCode { get { return Text(); } }
		public static NLSmartString Err_V1_V2 { get { return Text(); } }
		public static NLSmartString Err_ValueCannotBeEmpty { get { return Text(); } }
		public static NLSmartString Err_WOFolderDoesntExist { get { return Text(); } }
		public static NLSmartString Err_WorkOrderAlreadyExists { get { return Text(); } }
		public static NLSmartString Error_DuplicateColumnIndex { get { return Text(); } }
		public static NLSmartString Error_InvalidOperatorName { get { return Text(); } }
		public static NLSmartString Error_InvalidValueSeparator { get { return Text(); } }
		public static NLSmartString Error_RegionalSeparatorError { get { return Text(); } }
		public static NLSmartString Error_StyleGuideEmpty { get { return Text(); } }
		public static NLSmartString Error_StyleGuideImportColumnMissing { get { return Text(); } }
		/// <summary>The file patterns (Filter_*Files, Filter_Dc_File) are plain: the module searches folders and selects files with them.</summary>
		public static string Filter_AllData_Files { get { return "*.*"; } }
		public static NLSmartString Filter_All_Files { get { return Text(); } }
		public static string Filter_Calib_Files { get { return "*.cal"; } }
		public static string Filter_Csv_Files { get { return "*.csv"; } }
		public static NLSmartString Filter_DXFFile { get { return Text(); } }
		public static string Filter_Dc_File { get { return "*.dc"; } }
		public static string Filter_Dxf_Files { get { return "*.dxf"; } }
		public static string Filter_Ini_Files { get { return "*.ini"; } }
		public static NLSmartString Filter_PointTextFile { get { return Text(); } }
		/// <summary>The pattern that a file extension is put after.</summary>
		public static NLSmartString Filter_Salesfiles { get { return NLSmartString.FromFixedText("*."); } }
		public static string Filter_Txt_Files { get { return "*.txt"; } }
		public static string Folder_EltezaUpload { get { return Text().ToString(); } }
		public static NLSmartString Folder_WorkOrders { get { return Text(); } }
		public static NLSmartString Info_DesignLineworkExportDXFOnly { get { return Text(); } }
		public static NLSmartString Info_MaxDataItems { get { return Text(); } }
		public static NLSmartString Info_SCS900DefaultName { get { return Text(); } }
		public static string Instruct_AcqBlade1Bucket { get { return Text().ToString(); } }
		public static string Instruct_AcqBoomPivot { get { return Text().ToString(); } }
		public static string Instruct_AcqMachineLocation { get { return Text().ToString(); } }
		public static string Instruct_AcqStickPoint { get { return Text().ToString(); } }
		public static NLSmartString Instruct_ExcavatorSensor { get { return Text(); } }
		/// <summary>The word a work order's instructions file is known by (in a lower-cased name).</summary>
		public static string ItemWord_Instructions { get { return "instructions"; } }
		public static NLSmartString Item_ApplyForAllPoints { get { return Text(); } }
		public static NLSmartString Item_ApplyForThisPoint { get { return Text(); } }
		public static NLSmartString Item_AutoAdvance_ToNextStation { get { return Text(); } }
		public static NLSmartString Item_AutoAdvance_ToPrevStation { get { return Text(); } }
		public static NLSmartString Item_ChooseVolumeBoundary { get { return Text(); } }
		public static NLSmartString Item_CloseLine { get { return Text(); } }
		public static NLSmartString Item_Comma { get { return Text(); } }
		public static NLSmartString Item_ControlPoints { get { return Text(); } }
		public static NLSmartString Item_CopyDesignForGCS900 { get { return Text(); } }
		public static NLSmartString Item_CopyDesignMapToNewDesign { get { return Text(); } }
		public static NLSmartString Item_CreateBoundary { get { return Text(); } }
		public static NLSmartString Item_CreateEditStyleGuide { get { return Text(); } }
		public static NLSmartString Item_CustomPointFile { get { return Text(); } }
		public static NLSmartString Item_DXFLinesworksAndSurface { get { return Text(); } }
		public static NLSmartString Item_DXFLineworks { get { return Text(); } }
		public static NLSmartString Item_DXFSurface { get { return Text(); } }
		public static NLSmartString Item_DownloadNewSite { get { return Text(); } }
		public static NLSmartString Item_ElevationOptions { get { return Text(); } }
		public static NLSmartString Item_EnableMachineMeasureup { get { return Text(); } }
		public static NLSmartString Item_ExportCsv { get { return Text(); } }
		public static NLSmartString Item_ExportCustomReport { get { return Text(); } }
		public static NLSmartString Item_ExportDC { get { return Text(); } }
		public static NLSmartString Item_ExportDxf { get { return Text(); } }
		public static NLSmartString Item_ExportEltezaDesign { get { return Text(); } }
		public static NLSmartString Item_ExportRecordTxt { get { return Text(); } }
		public static NLSmartString Item_ExportToDevice { get { return Text(); } }
		public static NLSmartString Item_ExportToMemoryCard { get { return Text(); } }
		public static NLSmartString Item_FixedDistance { get { return Text(); } }
		public static NLSmartString Item_FixedTime { get { return Text(); } }
		public static NLSmartString Item_ImportEltezaJobFromStick { get { return Text(); } }
		public static NLSmartString Item_ImportFileOnController { get { return Text(); } }
		public static NLSmartString Item_IncludeInSurface { get { return Text(); } }
		public static NLSmartString Item_LetAppFormBoundary { get { return Text(); } }
		public static NLSmartString Item_MeasuredLineworkForGSC900 { get { return Text(); } }
		public static NLSmartString Item_MergeMeasuredSurfaceIntoDesign { get { return Text(); } }
		public static NLSmartString Item_NewDesign { get { return Text(); } }
		public static NLSmartString Item_NewOperator { get { return Text(); } }
		public static NLSmartString Item_NewSite { get { return Text(); } }
		public static NLSmartString Item_NewWorkOrder { get { return Text(); } }
		public static NLSmartString Item_NoGeoidModel { get { return Text(); } }
		public static NLSmartString Item_NotIncludeLinework { get { return Text(); } }
		public static NLSmartString Item_Point { get { return Text(); } }
		public static NLSmartString Item_PointFile { get { return Text(); } }
		public static NLSmartString Item_Road { get { return Text(); } }
		public static NLSmartString Item_SCS900Default { get { return Text(); } }
		public static NLSmartString Item_SaveLineworkMapToNewDesign { get { return Text(); } }
		public static NLSmartString Item_SaveSurfaceForGCS900 { get { return Text(); } }
		public static NLSmartString Item_SelectFromCSD { get { return Text(); } }
		public static NLSmartString Item_SemiColon { get { return Text(); } }
		public static NLSmartString Item_StakePlacement_Ground { get { return Text(); } }
		public static NLSmartString Item_StakePlacement_MeasuredPt { get { return Text(); } }
		public static NLSmartString Item_StakePlacement_TopOfStake { get { return Text(); } }
		public static NLSmartString Item_StakeoutPoints { get { return Text(); } }
		public static NLSmartString Item_Surface { get { return Text(); } }
		public static NLSmartString Item_SvdSvl { get { return Text(); } }
		public static NLSmartString Item_Tab { get { return Text(); } }
		public static NLSmartString Item_TtmDxf { get { return Text(); } }
		public static NLSmartString Item_UseVolumeBoundary { get { return Text(); } }
		public static NLSmartString Item_WriteCalibrationToMemoryCard { get { return Text(); } }
		public static NLSmartString Label_FileFormat { get { return Text(); } }
		public static NLSmartString Label_FreeTapInformation { get { return Text(); } }
		public static NLSmartString Lbl_ActiveDesign { get { return Text(); } }
		public static NLSmartString Lbl_AngleUnits { get { return Text(); } }
		public static NLSmartString Lbl_AntennaHeight { get { return Text(); } }
		public static NLSmartString Lbl_AntennaTargetHeight { get { return Text(); } }
		public static NLSmartString Lbl_AntennaVerticalHeight { get { return Text(); } }
		public static NLSmartString Lbl_AutoAdvance { get { return Text(); } }
		public static NLSmartString Lbl_AvoidanceZoneTolerance { get { return Text(); } }
		public static NLSmartString Lbl_Azimuth { get { return Text(); } }
		public static NLSmartString Lbl_CalibDCFile { get { return Text(); } }
		public static NLSmartString Lbl_CalibFile { get { return Text(); } }
		public static NLSmartString Lbl_ColumnIndex { get { return Text(); } }
		public static NLSmartString Lbl_ConcretePaver { get { return Text(); } }
		public static NLSmartString Lbl_ConstAdjustment { get { return Text(); } }
		public static NLSmartString Lbl_ContinueMeasuring { get { return Text(); } }
		public static NLSmartString Lbl_ControlPointFile { get { return Text(); } }
		public static NLSmartString Lbl_ControlPointType { get { return Text(); } }
		public static NLSmartString Lbl_CoordSysGeoid { get { return Text(); } }
		public static NLSmartString Lbl_CoordSysGroup { get { return Text(); } }
		public static NLSmartString Lbl_CoordSysZone { get { return Text(); } }
		public static NLSmartString Lbl_CoordinateOrder { get { return Text(); } }
		public static NLSmartString Lbl_CoplanarOCBHeading { get { return Text(); } }
		public static NLSmartString Lbl_CoplanarPanHeading { get { return Text(); } }
		public static NLSmartString Lbl_CreateNewDesignForStakeoutPoint { get { return Text(); } }
		public static NLSmartString Lbl_CreateNodes { get { return Text(); } }
		public static NLSmartString Lbl_Curb_n_Gutter_Mounting_Side { get { return Text(); } }
		public static NLSmartString Lbl_CurbandGutter { get { return Text(); } }
		public static NLSmartString Lbl_CutDisplayInterval { get { return Text(); } }
		public static NLSmartString Lbl_CutFillIInterval { get { return Text(); } }
		public static NLSmartString Lbl_DBI { get { return Text(); } }
		public static NLSmartString Lbl_DBIOption { get { return Text(); } }
		public static NLSmartString Lbl_DataOutputDecPrecision { get { return Text(); } }
		public static NLSmartString Lbl_DataType { get { return Text(); } }
		public static NLSmartString Lbl_Date { get { return Text(); } }
		public static NLSmartString Lbl_Datum { get { return Text(); } }
		public static NLSmartString Lbl_DeleteLine { get { return Text(); } }
		public static NLSmartString Lbl_DeletePoint { get { return Text(); } }
		public static NLSmartString Lbl_Description { get { return Text(); } }
		public static NLSmartString Lbl_DesignData { get { return Text(); } }
		public static NLSmartString Lbl_DesignFile { get { return Text(); } }
		public static NLSmartString Lbl_DesignMap { get { return Text(); } }
		public static NLSmartString Lbl_DesignName { get { return Text(); } }
		public static NLSmartString Lbl_DesignNameOnMemoryCard { get { return Text(); } }
		public static NLSmartString Lbl_DirectoryName { get { return Text(); } }
		public static NLSmartString Lbl_DirectoryPathOfAppData { get { return Text(); } }
		public static NLSmartString Lbl_DistanceUnits { get { return Text(); } }
		public static NLSmartString Lbl_Dozer { get { return Text(); } }
		public static NLSmartString Lbl_DxfExportFormat { get { return Text(); } }
		public static NLSmartString Lbl_EarthRadius { get { return Text(); } }
		public static NLSmartString Lbl_Easting { get { return Text(); } }
		public static NLSmartString Lbl_EditAttributes { get { return Text(); } }
		public static NLSmartString Lbl_EditData { get { return Text(); } }
		public static NLSmartString Lbl_EditData1 { get { return Text(); } }
		public static NLSmartString Lbl_Elevation { get { return Text(); } }
		public static NLSmartString Lbl_ElevationRefMethod { get { return Text(); } }
		public static NLSmartString Lbl_EmptyNameText { get { return Text(); } }
		public static NLSmartString Lbl_EnablePrefixOption { get { return Text(); } }
		public static NLSmartString Lbl_EnableSuffixOption { get { return Text(); } }
		public static NLSmartString Lbl_Excavator { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Automation { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_COR { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Laser_Catcher { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Measure_Linkage_for_Second_Calibration { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Measure_Linkage_for_Third_Calibration { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Quick_Cuppler { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ATrack_vertical { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_BoomSensor_A_Length { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_BoomSensor_B_Length { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_BucketSensor_D_Length { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Horizontal_Lenght_A_to_A1 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_A3_to_B { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_A3_to_R { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_A_to_A3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_B_to_S { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_C_to_D { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_C_to_G { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_L_to_B { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_R_to_B { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Lenght_S_to_G { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Perpendicular_Length_LineAB1_to_VAboomSensor { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Perpendicular_Length_LineBB1_to_BoomSensor { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_Laser_Catcher { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_StickSensor { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_StickSensor_B_Length { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_VAboomsensor_B1_Length { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_Vertical_Lenght_A_to_A1 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab1_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab1_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab1_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ab_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b1_above_a { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b1_above_a_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b1_above_a_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b_above_b1 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b_above_b1_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_b_above_b1_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ba_vertical { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ba_vertical_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_ba_vertical_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bb1_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bb1_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bb1_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_vertical { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_vertical_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_bg_vertical_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_df_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_df_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_df_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_dg_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_dg_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_dg_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fd_vertical { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fd_vertical_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fd_vertical_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_Sd_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_Sd_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_vertical { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_vertical_R2 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fg_vertical_R3 { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_fh_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_gh_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_Review_gj_Sd { get { return Text(); } }
		public static NLSmartString Lbl_Excavator_VAboom { get { return Text(); } }
		public static NLSmartString Lbl_ExportAllStationSetups { get { return Text(); } }
		public static NLSmartString Lbl_ExportType { get { return Text(); } }
		public static NLSmartString Lbl_FileExtension { get { return Text(); } }
		public static NLSmartString Lbl_FileLocation { get { return Text(); } }
		public static NLSmartString Lbl_FileName { get { return Text(); } }
		public static NLSmartString Lbl_FillDisplayInterval { get { return Text(); } }
		public static NLSmartString Lbl_Flattening { get { return Text(); } }
		public static NLSmartString Lbl_FxlFile { get { return Text(); } }
		public static NLSmartString Lbl_Gomaco { get { return Text(); } }
		public static NLSmartString Lbl_GridCoordinate { get { return Text(); } }
		public static NLSmartString Lbl_GuntertAndZimmerman { get { return Text(); } }
		public static NLSmartString Lbl_Height { get { return Text(); } }
		public static NLSmartString Lbl_HorizontalAdjustment { get { return Text(); } }
		public static NLSmartString Lbl_HorizontalInterval { get { return Text(); } }
		public static NLSmartString Lbl_HorizontalOffset { get { return Text(); } }
		public static NLSmartString Lbl_HorizontalTolerance { get { return Text(); } }
		public static NLSmartString Lbl_IncludeCtrlPts { get { return Text(); } }
		public static NLSmartString Lbl_IncludeFXLAttributes { get { return Text(); } }
		public static NLSmartString Lbl_IncludeInSurface { get { return Text(); } }
		public static NLSmartString Lbl_IncludeMeasuredPts { get { return Text(); } }
		public static NLSmartString Lbl_IncludeQAData { get { return Text(); } }
		public static NLSmartString Lbl_IncludeStakeoutPts { get { return Text(); } }
		public static NLSmartString Lbl_Instruction_optional { get { return Text(); } }
		public static NLSmartString Lbl_Instructions { get { return Text(); } }
		public static NLSmartString Lbl_InternetServerUserName { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_AL_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_AR_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_BL_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_BR_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_CL_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_CR_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_DL_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Label_Dozer_DR_x_y_z { get { return Text(); } }
		public static NLSmartString Lbl_Latitude { get { return Text(); } }
		public static NLSmartString Lbl_Left { get { return Text(); } }
		public static NLSmartString Lbl_LeftTargetID { get { return Text(); } }
		public static NLSmartString Lbl_LeftTargetType { get { return Text(); } }
		public static NLSmartString Lbl_LineElevation { get { return Text(); } }
		public static NLSmartString Lbl_LineInformation { get { return Text(); } }
		public static NLSmartString Lbl_LineName { get { return Text(); } }
		public static NLSmartString Lbl_LineStartStation { get { return Text(); } }
		public static NLSmartString Lbl_LineType_Job { get { return Text(); } }
		public static NLSmartString Lbl_Linework { get { return Text(); } }
		public static NLSmartString Lbl_Longitude { get { return Text(); } }
		public static NLSmartString Lbl_MT900Target { get { return Text(); } }
		public static NLSmartString Lbl_MachineControlDeviceType { get { return Text(); } }
		public static NLSmartString Lbl_MachineType { get { return Text(); } }
		public static NLSmartString Lbl_MakeLinePoint { get { return Text(); } }
		public static NLSmartString Lbl_MakePointCurve { get { return Text(); } }
		public static NLSmartString Lbl_Manufacturer { get { return Text(); } }
		public static NLSmartString Lbl_MastMeasureupTool { get { return Text(); } }
		public static NLSmartString Lbl_MeasureMode { get { return Text(); } }
		public static NLSmartString Lbl_MeasurementDensity { get { return Text(); } }
		public static NLSmartString Lbl_MeasurementOffset { get { return Text(); } }
		public static NLSmartString Lbl_MeasureupImplementTargets { get { return Text(); } }
		public static NLSmartString Lbl_MeasureupMastTargets { get { return Text(); } }
		public static NLSmartString Lbl_MinBottomOfStakeSpacing { get { return Text(); } }
		public static NLSmartString Lbl_MinTopOfStakeSpacing { get { return Text(); } }
		public static NLSmartString Lbl_NewDesignName { get { return Text(); } }
		public static NLSmartString Lbl_NewDesignName1 { get { return Text(); } }
		public static NLSmartString Lbl_No { get { return Text(); } }
		public static NLSmartString Lbl_NoDesignSelected { get { return Text(); } }
		public static NLSmartString Lbl_NonDBIOption { get { return Text(); } }
		public static NLSmartString Lbl_Northing { get { return Text(); } }
		public static NLSmartString Lbl_OperatorName { get { return Text(); } }
		public static NLSmartString Lbl_OptionForGCS900 { get { return Text(); } }
		public static NLSmartString Lbl_Orient { get { return Text(); } }
		public static NLSmartString Lbl_OriginEast { get { return Text(); } }
		public static NLSmartString Lbl_OriginElev { get { return Text(); } }
		public static NLSmartString Lbl_OriginHeight { get { return Text(); } }
		public static NLSmartString Lbl_OriginLong { get { return Text(); } }
		public static NLSmartString Lbl_OriginNorth { get { return Text(); } }
		public static NLSmartString Lbl_OriginalLat { get { return Text(); } }
		public static NLSmartString Lbl_ParameterFile { get { return Text(); } }
		public static NLSmartString Lbl_Password { get { return Text(); } }
		public static NLSmartString Lbl_PlacerSpreader { get { return Text(); } }
		public static NLSmartString Lbl_PointCode { get { return Text(); } }
		public static NLSmartString Lbl_PointInformation1 { get { return Text(); } }
		public static NLSmartString Lbl_PointName { get { return Text(); } }
		public static NLSmartString Lbl_PointType { get { return Text(); } }
		public static NLSmartString Lbl_PrefixValue { get { return Text(); } }
		public static NLSmartString Lbl_ProgramVersion { get { return Text(); } }
		public static NLSmartString Lbl_Projection { get { return Text(); } }
		public static NLSmartString Lbl_PromptToSelectBoundaryChoice { get { return Text(); } }
		public static NLSmartString Lbl_RecordMode { get { return Text(); } }
		public static NLSmartString Lbl_Right { get { return Text(); } }
		public static NLSmartString Lbl_RightTargetID { get { return Text(); } }
		public static NLSmartString Lbl_RightTargetType { get { return Text(); } }
		public static NLSmartString Lbl_RotationAboutOrigin { get { return Text(); } }
		public static NLSmartString Lbl_RotationX { get { return Text(); } }
		public static NLSmartString Lbl_RotationY { get { return Text(); } }
		public static NLSmartString Lbl_RotationZ { get { return Text(); } }
		public static NLSmartString Lbl_ScaleFactor { get { return Text(); } }
		public static NLSmartString Lbl_SecondSurfaceDesign { get { return Text(); } }
		public static NLSmartString Lbl_SelectAsReferenceLine { get { return Text(); } }
		public static NLSmartString Lbl_SelectDesign { get { return Text(); } }
		public static NLSmartString Lbl_SelectFeatureCode { get { return Text(); } }
		public static NLSmartString Lbl_SelectRefLine { get { return Text(); } }
		public static NLSmartString Lbl_SelectSite { get { return Text(); } }
		public static NLSmartString Lbl_SelectType { get { return Text(); } }
		public static NLSmartString Lbl_ShowEveryTime { get { return Text(); } }
		public static NLSmartString Lbl_Site { get { return Text(); } }
		public static NLSmartString Lbl_SiteMap { get { return Text(); } }
		public static NLSmartString Lbl_SiteName { get { return Text(); } }
		public static NLSmartString Lbl_StakeLine { get { return Text(); } }
		public static NLSmartString Lbl_StakePoint { get { return Text(); } }
		public static NLSmartString Lbl_StakeReport { get { return Text(); } }
		public static NLSmartString Lbl_StakeRoadway { get { return Text(); } }
		public static NLSmartString Lbl_StakeRoadwayLocation { get { return Text(); } }
		public static NLSmartString Lbl_StakeoutData { get { return Text(); } }
		public static NLSmartString Lbl_StakeoutElev { get { return Text(); } }
		public static NLSmartString Lbl_StakeoutPoints { get { return Text(); } }
		public static NLSmartString Lbl_StakeoutSurface { get { return Text(); } }
		public static NLSmartString Lbl_StartStation { get { return Text(); } }
		public static NLSmartString Lbl_StationInterval { get { return Text(); } }
		public static NLSmartString Lbl_Stationing { get { return Text(); } }
		public static NLSmartString Lbl_StyleGuide { get { return Text(); } }
		public static NLSmartString Lbl_StyleSheet { get { return Text(); } }
		public static NLSmartString Lbl_SuffixValue { get { return Text(); } }
		public static NLSmartString Lbl_SurfaceOffset { get { return Text(); } }
		public static NLSmartString Lbl_SurfaceOffsetType { get { return Text(); } }
		public static NLSmartString Lbl_Synchronize { get { return Text(); } }
		public static NLSmartString Lbl_System_Generation { get { return Text(); } }
		public static NLSmartString Lbl_System_Generation_EarthWork { get { return Text(); } }
		public static NLSmartString Lbl_System_Generation_GCS900 { get { return Text(); } }
		public static NLSmartString Lbl_TargetHeight { get { return Text(); } }
		public static NLSmartString Lbl_TargetType { get { return Text(); } }
		public static NLSmartString Lbl_Time { get { return Text(); } }
		public static NLSmartString Lbl_TimeInterval { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist1 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist2 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist3 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist4 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist5 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist5_5 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist5_5_5 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist6 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist6_6 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist7 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Dozer_Best_Practice_Checklist8 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist1 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist2 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist2_5 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist3 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist4 { get { return Text(); } }
		public static NLSmartString Lbl_Title_Excavator_Best_Practice_Checklist5 { get { return Text(); } }
		public static NLSmartString Lbl_ToleranceAbove { get { return Text(); } }
		public static NLSmartString Lbl_ToleranceBelow { get { return Text(); } }
		public static NLSmartString Lbl_TransformationEast { get { return Text(); } }
		public static NLSmartString Lbl_TransformationNorth { get { return Text(); } }
		public static NLSmartString Lbl_TransformationType { get { return Text(); } }
		public static NLSmartString Lbl_TransformationX { get { return Text(); } }
		public static NLSmartString Lbl_TransformationY { get { return Text(); } }
		public static NLSmartString Lbl_TransformationZ { get { return Text(); } }
		public static NLSmartString Lbl_Traverse { get { return Text(); } }
		public static NLSmartString Lbl_UsingQuickRelease { get { return Text(); } }
		public static NLSmartString Lbl_VOffset { get { return Text(); } }
		public static NLSmartString Lbl_ValueSeparator { get { return Text(); } }
		public static NLSmartString Lbl_VehicleDynamicTiltModeSettings { get { return Text(); } }
		public static NLSmartString Lbl_VehicleModeSettings { get { return Text(); } }
		public static NLSmartString Lbl_Verity { get { return Text(); } }
		public static NLSmartString Lbl_VerticalAdjustment { get { return Text(); } }
		public static NLSmartString Lbl_VerticalInterval { get { return Text(); } }
		public static NLSmartString Lbl_VerticalOffset { get { return Text(); } }
		public static NLSmartString Lbl_WalkingModeSettings { get { return Text(); } }
		public static NLSmartString Lbl_Wirtgen { get { return Text(); } }
		public static NLSmartString Lbl_WorkOrderName { get { return Text(); } }
		public static NLSmartString Lbl_WorkingStakeLength { get { return Text(); } }
		public static NLSmartString Lbl_X { get { return Text(); } }
		public static NLSmartString Lbl_Y { get { return Text(); } }
		public static NLSmartString Lbl_Yes { get { return Text(); } }
		public static NLSmartString Lbl_Z { get { return Text(); } }
		public static NLSmartString Lbl_generic { get { return Text(); } }
		public static NLSmartString Lbl_manufacturer_excavator { get { return Text(); } }
		public static NLSmartString Lbl_new_operator { get { return Text(); } }
		public static NLSmartString Log_ChangeDesign { get { return Text(); } }
		public static NLSmartString Log_CopyCalibrationToCard { get { return Text(); } }
		public static NLSmartString Log_CopyDesignToCard { get { return Text(); } }
		public static NLSmartString Log_CreateDesign { get { return Text(); } }
		public static NLSmartString Log_CreateNewDesign { get { return Text(); } }
		public static NLSmartString Log_DcFileInfo { get { return Text(); } }
		public static NLSmartString Log_DesignFolder { get { return Text(); } }
		public static NLSmartString Log_DesignMap { get { return Text(); } }
		public static NLSmartString Log_DesignName { get { return Text(); } }
		public static NLSmartString Log_LineworkFile { get { return Text(); } }
		public static NLSmartString Log_MergeSurface { get { return Text(); } }
		public static NLSmartString Log_NewSurfaceFile { get { return Text(); } }
		public static NLSmartString Log_NoMergeSurface { get { return Text(); } }
		public static NLSmartString Log_OpenWOSection { get { return Text(); } }
		public static NLSmartString Log_SaveSurface { get { return Text(); } }
		public static NLSmartString Log_SaveSurfaceToCard { get { return Text(); } }
		public static NLSmartString Log_SiteName { get { return Text(); } }
		public static NLSmartString Log_SlopeEast_PPM { get { return Text(); } }
		public static NLSmartString Log_SlopeNorth_PPM { get { return Text(); } }
		public static NLSmartString Log_StakeoutPointFile { get { return Text(); } }
		public static NLSmartString Log_StakeoutSettings { get { return Text(); } }
		public static NLSmartString Log_SurfaceFile { get { return Text(); } }
		public static NLSmartString Menu_DynamicVehicle { get { return Text(); } }
		public static NLSmartString Menu_Navigate { get { return Text(); } }
		public static NLSmartString Menu_SiteSettingsReview { get { return Text(); } }
		public static NLSmartString Menu_StakeoutSettings { get { return Text(); } }
		public static NLSmartString Menu_Vehicle { get { return Text(); } }
		public static NLSmartString Menu_Walking { get { return Text(); } }
		public static NLSmartString Msg_ConnectMemoryCard { get { return Text(); } }
		public static NLSmartString Msg_CoplanarInstructions { get { return Text(); } }
		public static NLSmartString Msg_CoplanarSummary { get { return Text(); } }
		public static NLSmartString Msg_EnterDesignName { get { return Text(); } }
		public static NLSmartString Msg_ExportToFileSuccessfully { get { return Text(); } }
		public static NLSmartString Msg_InsertUSB { get { return Text(); } }
		public static NLSmartString Msg_IssueReportUploadCancelled { get { return Text(); } }
		public static NLSmartString Msg_LineMustBe3D { get { return Text(); } }
		public static NLSmartString Msg_MeasureUpDescription { get { return Text(); } }
		public static NLSmartString Msg_MeasurementsInTolerance { get { return Text(); } }
		public static NLSmartString Msg_MeasuresOutOfTolerance { get { return Text(); } }
		public static NLSmartString Msg_NoCalibrationFileInExportingGCS { get { return Text(); } }
		public static NLSmartString Msg_OpeningCSDManager { get { return Text(); } }
		public static NLSmartString Msg_OverwriteCFGFile { get { return Text(); } }
		public static NLSmartString Msg_OverwriteCalFile { get { return Text(); } }
		public static NLSmartString Msg_OverwriteDesignInMemoryCard { get { return Text(); } }
		public static NLSmartString Msg_OverwriteFilePrompt { get { return Text(); } }
		public static NLSmartString Msg_ProDataNoExport { get { return Text(); } }
		public static NLSmartString Msg_ReportsUploadedOK { get { return Text(); } }
		public static NLSmartString Msg_SuccessLineworkExportToGCS900 { get { return Text(); } }
		public static NLSmartString Msg_SuccessToExportToGCS900 { get { return Text(); } }
		public static NLSmartString Msg_SuccessToSaveCFGFile { get { return Text(); } }
		public static NLSmartString Msg_UnableToOffsetSegments { get { return Text(); } }
		/// <summary>A format for string.Format, so a plain string.</summary>
		public static string NoteRecordInfo { get { return Text().ToString(); } }
		/// <summary>A work order's instructions file: in its folder, named as the work order, a text file.</summary>
		public static string PlainText_FileExtensionWithDot { get { return ".txt"; } }
		public static NLSmartString PlainText_FileNameForWOTaskLog { get { return NLSmartString.FromFixedText(".txt"); } }
		public static NLSmartString PlainText_PathSeparator { get { return NLSmartString.FromFixedText(Path.DirectorySeparatorChar.ToString()); } }
		public static NLSmartString Query_Retry { get { return Text(); } }
		public static NLSmartString RecSubType_Area { get { return Text(); } }
		public static NLSmartString RecSubType_TunnelProfile { get { return Text(); } }
		public static NLSmartString ReptRec_AutomatedMeasurements { get { return Text(); } }
		public static NLSmartString ReptRec_Breakline { get { return Text(); } }
		public static NLSmartString ReptRec_CatchPoint { get { return Text(); } }
		public static NLSmartString ReptRec_ControlPoint { get { return Text(); } }
		public static NLSmartString ReptRec_Custom1 { get { return Text(); } }
		public static NLSmartString ReptRec_Feature { get { return Text(); } }
		public static NLSmartString ReptRec_Foresight { get { return Text(); } }
		public static NLSmartString ReptRec_GradeCheck { get { return Text(); } }
		public static NLSmartString ReptRec_Line { get { return Text(); } }
		public static NLSmartString ReptRec_LocateLine { get { return Text(); } }
		public static NLSmartString ReptRec_Location { get { return Text(); } }
		public static NLSmartString ReptRec_LocationReference { get { return Text(); } }
		public static NLSmartString ReptRec_Measure { get { return Text(); } }
		public static NLSmartString ReptRec_N_TunnelFloor { get { return Text(); } }
		public static NLSmartString ReptRec_N_TunnelProfile { get { return Text(); } }
		public static NLSmartString ReptRec_Offset { get { return Text(); } }
		public static NLSmartString ReptRec_OuterBndry { get { return Text(); } }
		public static NLSmartString ReptRec_Plane { get { return Text(); } }
		public static NLSmartString ReptRec_Point { get { return Text(); } }
		public static NLSmartString ReptRec_PointSlopeOrigin { get { return Text(); } }
		public static NLSmartString ReptRec_Profile { get { return Text(); } }
		public static NLSmartString ReptRec_RefLine { get { return Text(); } }
		public static NLSmartString ReptRec_ReferencePt { get { return Text(); } }
		public static NLSmartString ReptRec_Roadway { get { return Text(); } }
		public static NLSmartString ReptRec_Slope { get { return Text(); } }
		public static NLSmartString ReptRec_Stakeout { get { return Text(); } }
		public static NLSmartString ReptRec_StakeoutDesign { get { return Text(); } }
		public static NLSmartString ReptRec_Stockpile { get { return Text(); } }
		public static NLSmartString ReptRec_Surface { get { return Text(); } }
		public static NLSmartString ReptRec_ThicknessCheck { get { return Text(); } }
		public static NLSmartString ReptRec_Topo { get { return Text(); } }
		public static NLSmartString ReptRec_TunnelScan { get { return Text(); } }
		public static NLSmartString ReptRec_VolumeBndry { get { return Text(); } }
		public static NLSmartString Str_DefaultFileExtension { get { return Text(); } }
		public static NLSmartString Substring_Point { get { return Text(); } }
		public static NLSmartString Substring_line { get { return Text(); } }
		public static NLSmartString TF_MachineDirection { get { return Text(); } }
		public static NLSmartString TapMenu_CheckLine { get { return Text(); } }
		public static NLSmartString TapMenu_CheckPoint { get { return Text(); } }
		public static NLSmartString TapMenu_GenerateIssueReport { get { return Text(); } }
		public static NLSmartString TapMenu_RecheckLineLoc { get { return Text(); } }
		public static NLSmartString TapMenu_RecheckPoint { get { return Text(); } }
		public static NLSmartString TapMenu_StakeLineMarking { get { return Text(); } }
		public static NLSmartString TapMenu_StakePointMarking { get { return Text(); } }
		public static NLSmartString TapMenu_StakeReport { get { return Text(); } }
		public static NLSmartString Task_CheckSiteSettings { get { return Text(); } }
		public static NLSmartString Task_CoordinateSystem { get { return Text(); } }
		public static NLSmartString Task_CoplanarResults { get { return Text(); } }
		public static NLSmartString Task_DownloadSite { get { return Text(); } }
		public static NLSmartString Task_EnterRootDataFolderLoc { get { return Text(); } }
		public static NLSmartString Task_Excavator_Laser_Catcher_measurement { get { return Text(); } }
		public static NLSmartString Task_Excavator_bucket_measurement { get { return Text(); } }
		public static NLSmartString Task_ExportSettings { get { return Text(); } }
		public static NLSmartString Task_Measure_Excavator_Automatics { get { return Text(); } }
		public static NLSmartString Task_Measure_Excavator_with_Sensor_Side { get { return Text(); } }
		public static NLSmartString Task_Measureup { get { return Text(); } }
		public static NLSmartString Task_MeasureupBeam { get { return Text(); } }
		public static NLSmartString Task_MeasureupFinishingPan { get { return Text(); } }
		public static NLSmartString Task_MeasureupOCB { get { return Text(); } }
		public static NLSmartString Task_MeasureupPan { get { return Text(); } }
		public static NLSmartString Task_MeasureupSystem { get { return Text(); } }
		public static NLSmartString Task_MeasureupTarget { get { return Text(); } }
		public static NLSmartString Task_MeasureupTargetType { get { return Text(); } }
		public static NLSmartString Task_MeasureupUSB { get { return Text(); } }
		public static NLSmartString Task_NewDesign { get { return Text(); } }
		public static NLSmartString Task_NewSite { get { return Text(); } }
		public static NLSmartString Task_NewWorkOrder { get { return Text(); } }
		public static NLSmartString Task_SavePoint { get { return Text(); } }
		public static NLSmartString Task_SaveSurfaceDesignOptions { get { return Text(); } }
		public static NLSmartString Task_SelectLine { get { return Text(); } }
		public static NLSmartString Task_SiteCreationOpts { get { return Text(); } }
		public static NLSmartString Task_StyleGuideDefinition { get { return Text(); } }
		public static NLSmartString Task_StyleGuideImport { get { return Text(); } }
		public static NLSmartString Task_TapMergeBoundaries { get { return Text(); } }
		public static NLSmartString Task_TestDataGrid { get { return Text(); } }
		public static string TextExtensionName { get { return ".txt"; } }
		public static string Text_LeftPoint { get { return Text().ToString(); } }
		public static string Text_RightPoint { get { return Text().ToString(); } }
		public static NLSmartString Title_AvoidanceZoneSettings { get { return Text(); } }
		public static NLSmartString Title_SurfaceOffset { get { return Text(); } }
		public static NLSmartString Txt_AdjustedPoints { get { return Text(); } }
		public static NLSmartString Txt_AdjustmentDate { get { return Text(); } }
		public static NLSmartString Txt_AdjustmentType { get { return Text(); } }
		public static NLSmartString Txt_AfterAngularAdjustment { get { return Text(); } }
		public static NLSmartString Txt_AfterDistanceAdjustment { get { return Text(); } }
		public static NLSmartString Txt_AngularDistribution { get { return Text(); } }
		public static NLSmartString Txt_AngularMisclosure { get { return Text(); } }
		public static NLSmartString Txt_BeforeAdjustment { get { return Text(); } }
		public static NLSmartString Txt_Compass { get { return Text(); } }
		public static NLSmartString Txt_EastingMisclosure { get { return Text(); } }
		public static NLSmartString Txt_EqualProportions { get { return Text(); } }
		public static NLSmartString Txt_HorizontalMisclosure { get { return Text(); } }
		public static NLSmartString Txt_HorizontalPrecision { get { return Text(); } }
		public static NLSmartString Txt_NorthingMisclosure { get { return Text(); } }
		public static NLSmartString Txt_ProportionalToDistance { get { return Text(); } }
		public static NLSmartString Txt_SelectStyleGuide { get { return Text(); } }
		public static NLSmartString Txt_Transit { get { return Text(); } }
		public static NLSmartString Txt_TraverseLength { get { return Text(); } }
		public static NLSmartString Txt_VerticalDistribution { get { return Text(); } }
		public static NLSmartString Txt_VerticalMisclosure { get { return Text(); } }
		public static NLSmartString Txt_VerticalPrecision { get { return Text(); } }
		public static NLSmartString Unit_Azimuth { get { return Text(); } }
		public static NLSmartString Unit_Bearing { get { return Text(); } }
		public static NLSmartString Unit_Celsius { get { return Text(); } }
		public static NLSmartString Unit_Centimeters { get { return Text(); } }
		public static NLSmartString Unit_CoordOrder_EN { get { return Text(); } }
		public static NLSmartString Unit_CoordOrder_NE { get { return Text(); } }
		public static NLSmartString Unit_Degrees { get { return Text(); } }
		public static NLSmartString Unit_Fahrenheit { get { return Text(); } }
		public static NLSmartString Unit_Gons { get { return Text(); } }
		public static NLSmartString Unit_Grid_NE { get { return Text(); } }
		public static NLSmartString Unit_Grid_SW { get { return Text(); } }
		public static NLSmartString Unit_HPa { get { return Text(); } }
		public static NLSmartString Unit_InHg { get { return Text(); } }
		public static NLSmartString Unit_Inches { get { return Text(); } }
		public static NLSmartString Unit_InternationalFeet { get { return Text(); } }
		public static NLSmartString Unit_Meters { get { return Text(); } }
		public static NLSmartString Unit_StationFormat100 { get { return Text(); } }
		public static NLSmartString Unit_StationFormat1Plus00 { get { return Text(); } }
		public static NLSmartString Unit_StationFormat1Plus000 { get { return Text(); } }
		public static NLSmartString Unit_USSurveyFeet { get { return Text(); } }
		public static NLSmartString Unit_mbar { get { return Text(); } }
		public static NLSmartString Unit_mmHg { get { return Text(); } }
		public static NLSmartString Value_Above { get { return Text(); } }
		public static NLSmartString Value_Below { get { return Text(); } }
		public static NLSmartString Value_Disabled { get { return Text(); } }
		public static NLSmartString Value_Enabled { get { return Text(); } }
		public static NLSmartString Value_LeftOfLine { get { return Text(); } }
		public static NLSmartString Value_LineType_Area { get { return Text(); } }
		public static NLSmartString Value_LineType_Breakline_Closed { get { return Text(); } }
		public static NLSmartString Value_LineType_Breakline_Open { get { return Text(); } }
		public static NLSmartString Value_LineType_Line { get { return Text(); } }
		public static NLSmartString Value_LineType_OuterBndry { get { return Text(); } }
		public static NLSmartString Value_LineType_VolumeBndry { get { return Text(); } }
		public static NLSmartString Value_N_A { get { return Text(); } }
		public static NLSmartString Value_No { get { return Text(); } }
		public static NLSmartString Value_NoDesignNeeded { get { return Text(); } }
		public static NLSmartString Value_NoDistance_Parens { get { return Text(); } }
		public static NLSmartString Value_NoOperatorNeeded { get { return Text(); } }
		public static NLSmartString Value_North { get { return Text(); } }
		public static NLSmartString Value_Perpendicular { get { return Text(); } }
		public static NLSmartString Value_RightOfLine { get { return Text(); } }
		public static NLSmartString Value_Solution_None { get { return Text(); } }
		public static NLSmartString Value_South { get { return Text(); } }
		public static NLSmartString Value_Spaces { get { return Text(); } }
		public static NLSmartString Value_UnselectReferenceLine { get { return Text(); } }
		public static NLSmartString Value_Vertical { get { return Text(); } }
		public static NLSmartString Value_WorkOrder { get { return Text(); } }
		public static NLSmartString Value_Yes { get { return Text(); } }
		public static NLSmartString Wait_Cancelling { get { return Text(); } }
		public static NLSmartString Wait_CheckingForInternet { get { return Text(); } }
		public static NLSmartString Wait_Connecting { get { return Text(); } }
		public static NLSmartString Wait_CopyingDesignMapToNewLoc { get { return Text(); } }
		public static NLSmartString Wait_CreatingPoints { get { return Text(); } }
		public static NLSmartString Wait_GeneratingFile { get { return Text(); } }
		public static NLSmartString Wait_GeneratingXSectionLines { get { return Text(); } }
		public static NLSmartString Wait_ImportingPoints { get { return Text(); } }
		public static NLSmartString Wait_Loading { get { return Text(); } }
		public static NLSmartString Wait_LoadingDesignSurface { get { return Text(); } }
		public static NLSmartString Wait_LoadingMeasuredSurface { get { return Text(); } }
		public static NLSmartString Wait_RefreshingStakeoutPts { get { return Text(); } }
		public static NLSmartString Wait_SavingLineworkToDxf { get { return Text(); } }
		public static NLSmartString Wait_SyncingIssues { get { return Text(); } }
		public static NLSmartString Wait_WritingDataToCard { get { return Text(); } }
		public static NLSmartString Wanrning_LineXLine_bad_For_FXL { get { return Text(); } }
		public static NLSmartString Warn_StyleGuideMisMatchExtension { get { return Text(); } }
		public static NLSmartString Warning_AvoidanceZoneLoaded { get { return Text(); } }
		public static NLSmartString Warning_DeleteAllPointsOnLine { get { return Text(); } }
		public static NLSmartString Warning_GeoidCannotBeExported { get { return Text(); } }
		public static NLSmartString Warning_OverwriteCurrentStyleGuide { get { return Text(); } }
		public static NLSmartString Warning_ProUnitsDoesNotMatch { get { return Text(); } }
		public static NLSmartString Warning_Unable_Generate_StakeReport { get { return Text(); } }
		public static NLSmartString Warning_ZoneToleranceInvalid { get { return Text(); } }
		public static NLSmartString Workflow_AddNewOperator { get { return Text(); } }
		public static NLSmartString Workflow_AntennaHeight { get { return Text(); } }
		public static NLSmartString Workflow_Attributes { get { return Text(); } }
		public static NLSmartString Workflow_EditData { get { return Text(); } }
		public static NLSmartString Workflow_ExportMeasuredData { get { return Text(); } }
		public static NLSmartString Workflow_ExportToGCS900 { get { return Text(); } }
		public static NLSmartString Workflow_ImportPointFile { get { return Text(); } }
		public static NLSmartString Workflow_MeasurementSettings { get { return Text(); } }
		public static NLSmartString Workflow_MovingMeasurementSettings { get { return Text(); } }
		public static NLSmartString Workflow_OpenSite { get { return Text(); } }
		public static NLSmartString Workflow_OuterBoundaryNeeded { get { return Text(); } }
		public static NLSmartString Workflow_SaveLine { get { return Text(); } }
		public static NLSmartString Workflow_SavePoint { get { return Text(); } }
		public static NLSmartString Workflow_SaveSurfaceSettings { get { return Text(); } }
		public static NLSmartString Workflow_SecondSurfaceSettings { get { return Text(); } }
		public static NLSmartString Workflow_SelectFromCSD { get { return Text(); } }
		public static NLSmartString Workflow_SelectObjectFromDB { get { return Text(); } }
		public static NLSmartString Workflow_SelectOneBoundary { get { return Text(); } }
		public static NLSmartString Workflow_SelectRemovableCard { get { return Text(); } }
		public static NLSmartString Workflow_StakeMarkingParameters { get { return Text(); } }
		public static NLSmartString Workflow_StkOutLineSettings { get { return Text(); } }
		public static NLSmartString lbl_SlopeHeight { get { return Text(); } }

		public static NLSmartString Err_DuplicatePointsFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_FailCopyFileToCardFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_FailedLoadingFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_FailedOpeningLockedFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_FailedToOpenWorkOrderXMLFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_HBCouldNotFindAssetFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_InvalidCharInFileNameFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_InvalidNameFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_InvalidPointNameInFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_InvalidPtNameFromEltezaFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_IssueUploadFailedFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_LeftNotSquareFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_LeftRightNotParallelFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_LineNameExistNextNameFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_LoadingFileXFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_MissingEltezaJobFolderFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_NeedToSelectCSFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_Projection_MapProjectionFilesFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_Projection_MissingDatumFilesFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_Projection_MissingGeoidFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_Projection_ShiftGridFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_PtNameExistsNextIsFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_UnableToFindGeoidFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Err_UnexpectedWebErrorFormat(params object[] args) { return Text(args); }
		public static NLSmartString Filter_XFileTypeFormat(params object[] args) { return Text(args); }
		public static NLSmartString Info_XImportPointsProcessedFormat(params object[] args) { return Text(args); }
		public static NLSmartString Lbl_FileNameWithExtensionFormat(params object[] args) { return Text(args); }
		public static NLSmartString Lbl_LabelWithNEZSuffixFormat(params object[] args) { return Text(args); }
		public static NLSmartString Lbl_LowerFormat(params object[] args) { return Text(args); }
		public static NLSmartString Lbl_PointWithElevationFormat(params object[] args) { return Text(args); }
		public static NLSmartString Lbl_RaiseFormat(params object[] args) { return Text(args); }
		public static NLSmartString MoreSuffixFormat(params object[] args) { return Text(args); }
		public static NLSmartString Query_OverwriteFileOnMemCardFormat(params object[] args) { return Text(args); }
		public static NLSmartString Task_CoordSystems_DataFormat(params object[] args) { return Text(args); }
		public static NLSmartString Task_EZ_Level_SettingsFormat(params object[] args) { return Text(args); }
		public static NLSmartString Task_SelectXFormat(params object[] args) { return Text(args); }
		public static NLSmartString Txt_PrecisionFormat(params object[] args) { return Text(args); }
		public static NLSmartString ValueLabelFormat(params object[] args) { return Text(args); }
		public static NLSmartString ValueLabelWithValueFormat(params object[] args) { return Text(args); }
		public static NLSmartString Wait_LoadingSpecificFileFormat(params object[] args) { return Text(args); }
		public static NLSmartString Wait_OpenLastUsedWOFormat(params object[] args) { return Text(args); }
		public static NLSmartString Wait_UploadingIssuesWithCounterFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warn_ColumnXFormatErrorFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warn_ColumnXPrefixSuffixErrorFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warn_NotEnoughFieldsInRowFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warning_ApplyCodeToAllPointsFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warning_DeleteLineFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warning_DeletePointFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warning_DeletePointOnLineFormat(params object[] args) { return Text(args); }
		public static NLSmartString Warning_StyleGuideExistsFormat(params object[] args) { return Text(args); }
	}

	public static class SCS900Bitmaps
	{
		private static Bitmap Blank()
		{
			return new Bitmap(1, 1);
		}

		public static Bitmap ConcretePaver { get { return Blank(); } }
		public static Bitmap ConcretePaverBack { get { return Blank(); } }
		public static Bitmap ConcretePaverFinishing { get { return Blank(); } }
		public static Bitmap ConcretePaverFinishingStage2 { get { return Blank(); } }
		public static Bitmap ConcretePaverOCB { get { return Blank(); } }
		public static Bitmap ConcretePaverOCBStage2 { get { return Blank(); } }
		public static Bitmap Curb_Mold_Measurements_RIGHT { get { return Blank(); } }
		public static Bitmap Curb_Mold_Measurements___LEFT { get { return Blank(); } }
		public static Bitmap Dozer_Final { get { return Blank(); } }
		public static Bitmap Excavator_Automatics { get { return Blank(); } }
		public static Bitmap Excavator_Bucket_3 { get { return Blank(); } }
		public static Bitmap Excavator_COR_Final { get { return Blank(); } }
		public static Bitmap Excavator_COR_Final_Rotate_240 { get { return Blank(); } }
		public static Bitmap Excavator_Laser_Catcher { get { return Blank(); } }
		public static Bitmap Excavator_Linkage { get { return Blank(); } }
		public static Bitmap Excavator_Sensor { get { return Blank(); } }
		public static Bitmap Excavator_Third_Round { get { return Blank(); } }
		public static Bitmap In_Tolerance { get { return Blank(); } }
		public static Bitmap LineObject { get { return Blank(); } }
		public static Bitmap Mould_Right_CnG_Machine { get { return Blank(); } }
		public static Bitmap Out_Of_Tolerance { get { return Blank(); } }
		public static Bitmap PlacerSpreader { get { return Blank(); } }
		public static Bitmap PointObject { get { return Blank(); } }
		public static Bitmap RoadObject { get { return Blank(); } }
		public static Bitmap SCS_Machine_Targets___Curb_LEFT { get { return Blank(); } }
		public static Bitmap SCS_Machine_Targets___Curb_RIGHT { get { return Blank(); } }
		public static Bitmap SCS_V1_V2_MRP___Curb_LEFT { get { return Blank(); } }
		public static Bitmap SCS_V1_V2_MRP___Curb_RIGHT { get { return Blank(); } }
		public static Bitmap Target { get { return Blank(); } }
		public static Bitmap VAboomPoints { get { return Blank(); } }
		public static Bitmap VAboomSensor { get { return Blank(); } }
		public static Bitmap VAboomThirdCAL { get { return Blank(); } }
		public static Bitmap stakemarking_parameters { get { return Blank(); } }
	}

	/// <summary>The host's plain resource strings: each is its name; a format takes its arguments in brackets.</summary>
	public static class Strings
	{
		public const string Log_VCLServer = "Log_VCLServer";
		public const string mRTKInContinScanSt = "mRTKInContinScanSt({0}, {1}, {2}, {3})";
		public const string mLoadPointMg = "mLoadPointMg";
	}
}
