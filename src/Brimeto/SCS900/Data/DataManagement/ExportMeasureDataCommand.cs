/*
 * Exports the job's points, linework and surfaces held in SCS900ShapeObjectDB to files in one of
 * seven formats chosen through the export workflow arguments. OnExecute reads the chosen format
 * and calls one exporter; only the XSLT path stores an error message, which OnFinish then shows
 * instead of the success message. The CSV exporter builds one row per point, optionally followed
 * by a 65-column QA block taken from the point's attached job records and by trailing FXL
 * attribute values. The DXF exporter gathers linework, point blocks and a triangulated measured
 * surface into a native DXF model before writing it. Each exporter takes its target name from
 * EXPORT_FILE_NAME.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using Brimeto.Notelib;
using Brimeto.Notelib.Units;

using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.DataModel.PointImportExport;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Driver.GPS.Workflows.Tilt;
using System.Text;
using Brimeto.SCS900.Framework.Settings;
using System.Globalization;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  /// Workflow command that runs one export when the task executes; its only own state is
  /// errorMessage, which OnExecute sets and OnFinish reads, so the two must run in that order.
  /// </summary>
  public class ExportMeasureDataCommand : SynchronousCommand
  {
    public ExportMeasureDataCommand( WorkflowPanelTask task )
      : base( task )
    {
    }

    /// <summary>
    /// Writes one text line per point to a CSV file, using the current culture to pick the field
    /// separator, and returns false after showing a message when the file cannot be written.
    /// </summary>
    protected bool ExportToCSV()
    {

      // A name that already ends in ".csv" in any letter case is kept, so "Site.CSV" stays as it
      // is while "Site" becomes "Site.csv".
      string filename = this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as String;

      if( !filename.ToLower().EndsWith( ".csv" ) )
        filename += ".csv";

      // Declared outside the try so the finally block can dispose the writer, and so flush and
      // close the file, whichever step throws.
      StreamWriter sw = null;

      try
      {
        sw = File.CreateText( filename );
        string header = "";
        // The point part has five placeholders, and the QA part begins with its own separator so
        // it can be appended straight after the point fields; its 65 placeholders, numbered 0 to
        // 64, must match both the header names and the values array written later.
        string pointFormat = "{0},{1},{2},{3},{4}";
        string qaFormat = ",{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25},{26},{27},{28},{29},{30},{31},{32},{33},{34},{35},{36},{37},{38},{39},{40},{41},{42},{43},{44},{45},{46},{47},{48},{49},{50},{51},{52},{53},{54},{55},{56},{57},{58},{59},{60},{61},{62},{63},{64}";

        // When the culture writes decimals with a comma, for example "1,5", fields are split with
        // ";" so numbers are not cut in two; otherwise "," is used.
        string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        string separator = decimalSeparator == "," ? ";" : ",";
        if( decimalSeparator == "," )
        {
          // The placeholders contain no commas, so replacing every comma changes only the field
          // separators.
          pointFormat = pointFormat.Replace( ",", ";" );
          qaFormat = qaFormat.Replace( ",", ";" );
        }

        // A header row is written only when QA data is included; plain point exports have no
        // header line.
        if( ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeQAData.BoolValue )
        {
          // The header order of North and East follows the same NEZ flag that orders the
          // coordinates in each row below.
          if( ExportMeasureDataWorkflowArgs.ExportPointsToCSVCoordinateOrderNEZ.BoolValue )
            header += string.Format( pointFormat, "Point Name", "North(m)", "East(m)", "Elevation(m)", "Description" );
          else
            header += string.Format( pointFormat, "Point Name", "East(m)", "North(m)", "Elevation(m)", "Description" );

          // Columns 37 to 45 (Antenna Type through VA) always receive empty values in the rows
          // below, so they appear only as headers.
          header += string.Format( qaFormat, new object[] {
                                "Operator", "Instrument Model", "Instrument Serial Number", "Instrument Firmware Version",
                                "Horizontal Precision(m)", "Vertical Precision(m)", "Work Order", "Measurement Time",
                                "Measurement Date", "Height Of Instrument", "Point Record Type", "Point Record Subtype",
                                "Design Northing(m)", "Design Easting(m)", "Design Elevation(m)", "CutFill(m)",
                                "Horizontal Deviation", "Thickness(m)", "Station(m)", "Offset(m)", "Measured Station(m)",
                                "Measured Offset(m)", "Tolerance State", "High Tolerance(m)", "Low Tolerance(m)", "Precision",
                                "Latitude", "Longitude", "Slope Distance(m)", "Horizontal Distance(m)", "Vertical Distance(m)",
                                "Source Northing(m)", "Source Easting(m)", "Source Elevation(m)", "Offset Direction",
                                "Reference Line", "Design Surface", "Antenna Type", "Antenna Serial Number", "RTK Radio Channel",
                                "Base Point Name", "GPS Measurement Method", "Prism Type", "Antenna PC", "HA", "VA",
                                "Design Surface Offset(m)", "Design Surface Offset Type", "PDOP Value", "GPS Solution Time",
                                "GPS Solution Date", "Tilt(deg)", "Tilt Error(m)", "Tilt Tolerance(m)", "Depth(m)",
                                "Fault Locate Ref (Hz)", "Locate Current (mA)", "Phase (deg)", "Signal Strength (mV)", "Gain",
                                "Frequency (kHz)", "Current Direction", "Mode", "Display on File Index", "Adjusted Elevation" } );
          sw.WriteLine( header );
        }

        // Filled once before the loop so each point's line name is found by a dictionary lookup
        // instead of a scan of every polyline.
        Dictionary<string, string> mapOfPointsToLines = new Dictionary<string, string>();
        GenerateLinePtMap( mapOfPointsToLines );

        // Type mask for GetAllPoints; without control points the bits of 0x181 are cleared, so
        // 0xFFFFC7FD becomes 0xFFFFC67C.
        uint polyTypes = 0xFFFFC7FD;
        if( !ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeCtrlPts.BoolValue )
        {
          polyTypes &= ~0x181u;
        }

        foreach( IGCPoint p in
          SCS900ShapeObjectDB.Instance.GetAllPoints( new NLExtents(), polyTypes ) )
        {
          string line = "";
          // GetPointStringAttribute returns "" for a missing name, so the key passed to
          // TryGetValue is never null.
          string name = GetPointStringAttribute( p, PointAttributes.Name );

          // Lookup the line name.
          string lineName = "";
          // On a miss TryGetValue sets lineName to null, which the IsNullOrEmpty test below treats
          // like an empty name.
          mapOfPointsToLines.TryGetValue( name, out lineName );

          // Collected as smart strings so String.Format can render each of the five point fields
          // through its own ToString.
          List<NLSmartString> lb = new List<NLSmartString>();
          lb.Add( NLSmartString.FromFixedText( name ) );

          if( ExportMeasureDataWorkflowArgs.ExportPointsToCSVCoordinateOrderNEZ.BoolValue )
          {
            lb.Add( FormatNorth( p.Location.y ) );
            lb.Add( FormatEast( p.Location.x ) );
          }
          else
          {
            lb.Add( FormatEast( p.Location.x ) );
            lb.Add( FormatNorth( p.Location.y ) );
          }

          lb.Add( FormatElevation( p.Location.z ) );

          // The fifth field prefers the name of the line holding the point, then the point's own
          // description, then an empty value; a line with no description maps to "" and so falls
          // through to the point description.
          if( string.IsNullOrEmpty( lineName ) == false )
            lb.Add( NLSmartString.FromFixedText( lineName ) );
          else if( p[PointAttributes.Description] != null )
            lb.Add( NLSmartString.FromFixedText( (string)( p[PointAttributes.Description] ) ) );
          else
            lb.Add( NLSmartString.Empty );

          line += String.Format( pointFormat, lb[0], lb[1], lb[2], lb[3], lb[4] );

          // Each QA value starts empty, so a column whose record is absent from the point is
          // written as an empty field between separators.
          if( ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeQAData.BoolValue )
          {
            string operatorName = GetJobPointOperator( p );
            string model = "";
            string serialNumber = "";
            string firmwareVersion = "";
            NLSmartString horzPrecision = NLSmartString.Empty;
            NLSmartString vertPrecision = NLSmartString.Empty;
            string workOrder = "";
            string measureTime = "";
            string measureDate = "";
            NLSmartString height = NLSmartString.Empty;
            string recordType = "";
            string recordSubType = "";
            string designNorth = "";
            string designEast = "";
            string designElevation = "";
            string cutFill = "";
            string horzDeviation = "";
            string thickness = "";
            string designStation = "";
            string designOffset = "";
            string measuredStation = "";
            string measuredOffset = "";
            string tolerance = "";
            string highTolerance = "";
            string lowTolerance = "";
            string precision = "";
            string latitudeOrHA = "";
            string longitudeOrVA = "";
            string heightOrSlopeDistance = "";
            string hOffset = "";
            string vOffset = "";
            string sourceNorthing = "";
            string sourceEasting = "";
            string sourceElevation = "";
            string offsetdirection = "";
            string referenceLine = "";
            string dsurface = "";
            string designSurfaceOffset = "";
            string offsettype = "";
            NLSmartString pdop = NLSmartString.Empty;
            string gpstime = "";
            string gpsdate = "";
            string tilt = "";
            string tilterror = "";
            string tilttolerance = "";
            string depth = "";
            string faultFindSignal = "";
            string locateCurrent = "";
            string phase = "";
            string signalStrength = "";
            string gain = "";
            string frequency = "";
            string currdirection = "";
            string mode = "";
            string fileIndex = "";
            string adjustedElevation = "";


            // Model, serial number and firmware come first from total-station info and are
            // overwritten below by receiver info when the point carries both.
            object o = p[PointAttributes.TSInfo];
            if( o != null )
            {
              JOB_TOTAL_STATION_INFO tsInfo = (JOB_TOTAL_STATION_INFO)o;
              model = tsInfo.wzModel;
              serialNumber = tsInfo.wzSerialNumber;
              firmwareVersion = tsInfo.wzFirmwareVersion;

              JOB_TS_RAW_DATA tsRefInfo = new JOB_TS_RAW_DATA();

              o = p[PointAttributes.TsRawData];
              if( o != null )
              {
                tsRefInfo = (JOB_TS_RAW_DATA)o;
                // Target height is used only when raw total-station data is present; a GPS antenna
                // height further down replaces it.
                height = FormatVerticalDistance( tsRefInfo.dTargetHeight );
              }
            }

            // Receiver info and the GPS records read inside this block are used only when the
            // point has receiver info attached.
            JOB_RECEIVER_INFO receiverInfo = new JOB_RECEIVER_INFO();

            o = p[PointAttributes.ReceiverInfo];
            if( o != null )
            {
              receiverInfo = (JOB_RECEIVER_INFO)o;
              model = receiverInfo.wzModel;
              serialNumber = receiverInfo.wzSerialNumber;
              firmwareVersion = receiverInfo.wzFirmwareVersion;

              JOB_GPS_RAW_DATA antennaInfo = new JOB_GPS_RAW_DATA();

              o = p[PointAttributes.GpsRawData];
              if( o != null )
              {
                antennaInfo = (JOB_GPS_RAW_DATA)o;
                horzPrecision = FormatHorizontalDistance( antennaInfo.dGpsHorzPrec );
                vertPrecision = FormatVerticalDistance( antennaInfo.dGpsVertPrec );
                height = FormatVerticalDistance( antennaInfo.dAntennaHeight );
              }

              JOB_GPS_RAW_DOP_DATA dopInfo = new JOB_GPS_RAW_DOP_DATA();

              o = p[PointAttributes.GpsRawDopData];
              if( o != null )
              {
                dopInfo = (JOB_GPS_RAW_DOP_DATA)o;
                // PDOP is formatted with three decimals through the default double formatter,
                // without edit form or units.
                pdop = FormatDouble( dopInfo.dPdop, false, false, 3 );
              }

              JOB_GPS_TIME_DATA timeInfo = new JOB_GPS_TIME_DATA();

              o = p[PointAttributes.GPSTime];
              if( o != null )
              {
                timeInfo = (JOB_GPS_TIME_DATA)o;
                // "{0:t}" and "{0:d}" give the current culture's short time and short date, so
                // these columns differ between regional settings.
                DateTime dt = timeInfo.gpsTime.ToDateTime();
                gpstime = string.Format( "{0:t}", dt );
                gpsdate = string.Format( "{0:d}", dt );

              }
            }

            // The work order comes from the open work order, not from the point, so every row
            // carries the same value.
            workOrder = OpenWOWorkflowArgs.SelectedWorkOrder.StringValue;
            // The point's creation time fills the measurement date and time columns, again in
            // short culture formats.
            o = p[PointAttributes.CreatedTime];
            if (o != null)
            {
              DateTime tmp = (DateTime)o;
              measureDate = string.Format("{0:d}", tmp);
              measureTime = string.Format("{0:t}", tmp);
            }

            o = p[PointAttributes.RecordType];
            if( o != null )
            {
              string mm = "";
              // When instrument data reports dynamic mode, "Dynamic" becomes the prefix handed to
              // GetPrecisionTypeName.
              object omm = p[PointAttributes.InsData];
              if( omm != null )
              {
                JOB_INS_DATA instruData = ( JOB_INS_DATA )omm;
                mm = instruData.IsDynamicMode ? "Dynamic" : "";
              }
              JOB_POINT_RECORD_TYPE pType = (JOB_POINT_RECORD_TYPE)o;

              // Record type, sub type and precision are turned into display text by the static
              // helpers further down; unknown enum values give empty text.
              recordType = ( GetRecordTypeName( pType.ePointRecType ) ).ToString();
              recordSubType = ( GetRecordSubTypeName( pType.ePointRecSubType ) ).ToString();
              precision = ( GetPrecisionTypeName( mm, pType.ePointPrecisionType ) ).ToString();
            }

            o = p[PointAttributes.DesignPoint];
            if( o != null )
            {
              JOB_DESIGN_POINT dPoint = (JOB_DESIGN_POINT)o;
              designNorth = ( FormatNorth( dPoint.dDesignN ) ).ToString();
              designEast = ( FormatEast( dPoint.dDesignE ) ).ToString();
              designElevation = ( FormatElevation( dPoint.dDesignElv ) ).ToString();
            }

            o = p[PointAttributes.CutFillTolerances];
            if( o != null )
            {
              JOB_CUTFILL_TOLERANCE cutFillTolerance = (JOB_CUTFILL_TOLERANCE)o;

              // Tolerance states are looked up as resource strings in the resource culture; any
              // state not listed leaves the column empty.
              switch( cutFillTolerance.eTolerance )
              {
                case jobReportTolerance.HIGH:
                  tolerance = NLResourceSmartString.GetString( "Record_Tolerance_High",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobReportTolerance.LOW:
                  tolerance = NLResourceSmartString.GetString( "Record_Tolerance_Low",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobReportTolerance.OK:
                  tolerance = NLResourceSmartString.GetString( "Record_Tolerance_Ok",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobReportTolerance.DEFAULT:
                  tolerance = NLResourceSmartString.GetString( "Record_Tolerance_Default",
                    NLResourceSmartString.ResourceCulture );
                  break;
                default:
                  tolerance = "";
                  break;
              }

              // High and low tolerances are written whenever tolerance data exists, whatever the
              // tolerance state.
              highTolerance = ( FormatVerticalDistance( cutFillTolerance.dHighTolerance ) ).ToString();
              lowTolerance = ( FormatVerticalDistance( cutFillTolerance.dLowTolerance ) ).ToString();
            }

            o = p[PointAttributes.DesignStationOffset];
            if( o != null )
            {
              JOB_STATIONOFFSET designStationOffset = (JOB_STATIONOFFSET)o;
              designStation = ( FormatStation( designStationOffset.dStation ) ).ToString();
              designOffset = ( FormatVerticalDistance( designStationOffset.dOffset ) ).ToString();
            }

            o = p[PointAttributes.MeasuredStationOffset];
            if( o != null )
            {
              JOB_STATIONOFFSET measureStationOffset = (JOB_STATIONOFFSET)o;
              measuredStation = ( FormatStation( measureStationOffset.dStation ) ).ToString();
              measuredOffset = ( FormatVerticalDistance( measureStationOffset.dOffset ) ).ToString();
            }

            o = p[PointAttributes.MeasuredStationOffset];
            if( o != null )
            {
              JOB_STATIONOFFSET measuredStationOffset = (JOB_STATIONOFFSET)o;
              measuredStation = ( FormatStation( measuredStationOffset.dStation ) ).ToString();
              measuredOffset = ( FormatVerticalDistance( measuredStationOffset.dOffset ) ).ToString();
            }

            // The thickness attribute is stored as a boxed double, so the cast unboxes it
            // directly.
            o = p[PointAttributes.ThicknessInfo];
            if( o != null )
            {
              double thicknessValue = (double)o;
              thickness = ( FormatVerticalDistance( thicknessValue ) ).ToString();
            }

            o = p[PointAttributes.CutFill];
            if( o != null )
            {
              JOB_CUTFILL cutFillInfo = (JOB_CUTFILL)o;
              cutFill = ( FormatVerticalDistance( cutFillInfo.dCutFill ) ).ToString();
              // The horizontal deviation column stays empty when the stored value is the library's
              // missing-value marker, while cut/fill is written regardless.
              if( false == NLConstants.IsMissingValue( cutFillInfo.dHorzDeviation ) )
              {
                horzDeviation = ( FormatHorizontalDistance( cutFillInfo.dHorzDeviation ) ).ToString();
              }
            }

            // GPS raw latitude, longitude and height fill the columns headed Latitude, Longitude
            // and Slope Distance.
            o = p[PointAttributes.GpsRawData];
            if( o != null )
            {
              JOB_GPS_RAW_DATA gpsRawData = (JOB_GPS_RAW_DATA)o;
              latitudeOrHA = ( FormatLatitude( gpsRawData.dLatitude ) ).ToString();
              longitudeOrVA = ( FormatLongitude( gpsRawData.dLongitude ) ).ToString();
              heightOrSlopeDistance = ( FormatElevation( gpsRawData.dHeight ) ).ToString();
            }

            // Raw total-station data overrides the same three columns with horizontal angle,
            // vertical angle and slope distance, so a point with both records exports the
            // total-station values.
            o = p[PointAttributes.TsRawData];
            if( o != null )
            {
              JOB_TS_RAW_DATA tsRawData = (JOB_TS_RAW_DATA)o;
              latitudeOrHA = ( FormatHA( tsRawData.dHA ) ).ToString();
              longitudeOrVA = ( FormatVA( tsRawData.dVA ) ).ToString();
              heightOrSlopeDistance = ( FormatHorizontalDistance( tsRawData.dSD ) ).ToString();
            }

            o = p[PointAttributes.OffsetInfo];
            if( o != null )
            {
              JOB_OFFSET_INFO offsetInfo = (JOB_OFFSET_INFO)o;
              jobOffsetDir dir = offsetInfo.eOffsetDir;

              // Offset directions are localized through resource strings; any other direction
              // leaves the column empty.
              switch( dir )
              {
                case jobOffsetDir.LEFT:
                  offsetdirection = NLResourceSmartString.GetString( "Record_OffsetInfo_Left",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobOffsetDir.RIGHT:
                  offsetdirection = NLResourceSmartString.GetString( "Record_OffsetInfo_Right",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobOffsetDir.ABOVE:
                  offsetdirection = NLResourceSmartString.GetString( "Record_OffsetInfo_Above",
                    NLResourceSmartString.ResourceCulture );
                  break;
                case jobOffsetDir.BELOW:
                  offsetdirection = NLResourceSmartString.GetString( "Record_OffsetInfo_Below",
                    NLResourceSmartString.ResourceCulture );
                  break;
                default:
                  offsetdirection = "";
                  break;
              }

              // Horizontal and vertical offsets land in the columns headed Horizontal Distance and
              // Vertical Distance, followed by the offset's source coordinates.
              hOffset = ( FormatHorizontalDistance( offsetInfo.dHOffset ) ).ToString();
              vOffset = ( FormatVerticalDistance( offsetInfo.dVOffset ) ).ToString();
              sourceNorthing = ( FormatNorth( offsetInfo.dSourceNorthing ) ).ToString();
              sourceEasting = ( FormatEast( offsetInfo.dSourceEasting ) ).ToString();
              sourceElevation = ( FormatElevation( offsetInfo.dSourceElevation ) ).ToString();
            }

            o = p[PointAttributes.ReferenceLineInfo];
            if( o != null )
            {
              JOB_REFERENCE_LINE_INFO refLineInfo = (JOB_REFERENCE_LINE_INFO)o;
              referenceLine = refLineInfo.wzLineName;
            }

            o = p[PointAttributes.DesignSurfaceInfo];
            if( o != null )
            {
              JOB_DESIGN_SURFACE_INFO desSurfInfo = (JOB_DESIGN_SURFACE_INFO)o;
              
              dsurface = desSurfInfo.wzDesignName;
              designSurfaceOffset = (FormatHorizontalDistance(desSurfInfo.dDesignOffset)).ToString();

              // Offset type is written as fixed English text, unlike the localized tolerance and
              // direction columns.
              switch( desSurfInfo.eDesignOffsetType )
              {
                case jobDesignOffsetType.RADIAL:
                  offsettype = "Radial";
                  break;
                case jobDesignOffsetType.VERTICAL:
                  offsettype = "Vertical";
                  break;
                default:
                  offsettype = "";
                  break;
              }
            }

            o = p[PointAttributes.TiltData];
            if( o != null )
            {
              JOB_TILT_DATA tiltData = (JOB_TILT_DATA)o;
              // Tilt angle and tilt error are written only if both are present; if either holds
              // the missing-value marker, both columns read "n/a".
              if( !NLConstants.IsMissingValue(tiltData.dTiltAngleInRadians) &&
                  !NLConstants.IsMissingValue(tiltData.dTiltErrorInMeters) )
              {
                // The stored angle is in radians and RadToDecimalAngle turns it into the decimal
                // degrees named in the header.
                tilt = GnssSensorTiltState.RadToDecimalAngle( tiltData.dTiltAngleInRadians, false, false ).ToString();
                tilterror = (FormatHorizontalDistance(tiltData.dTiltErrorInMeters)).ToString();
              }
              else
                tilterror = tilt = "n/a";
                

              // Tilt tolerance is formatted whenever tilt data exists, even when angle and error
              // are "n/a".
              tilttolerance = (FormatHorizontalDistance(tiltData.dTiltToleranceInMeters)).ToString();
            }

            o = p[PointAttributes.UtilityLocatorData];
            if ( o != null )
            {
              JOB_UTILITY_LOCATOR_DATA utilData = (JOB_UTILITY_LOCATOR_DATA)o;

              // Depth uses the vertical distance format; the other locator readings use the plain
              // default formatter with three decimals and the integer fields the plain integer
              // formatter.
              depth = ( FormatVerticalDistance( utilData.dDepth ) ).ToString();
              faultFindSignal = ( FormatDouble( utilData.dFaultFindSignal, false, false, 3 ) ).ToString();
              locateCurrent = ( FormatDouble( utilData.dLocateCurrent, false, false, 3 ) ).ToString();
              phase = ( FormatDouble( utilData.dPhase, false, false, 3 ) ).ToString();
              signalStrength = ( FormatDouble( utilData.dSignalStrength, false, false, 3 ) ).ToString();
              gain = ( FormatDouble( utilData.dGain, false, false, 3 ) ).ToString();
              frequency = ( FormatDouble( utilData.dFrequencyInHz, false, false, 3 ) ).ToString();
              currdirection = ( FormatSimple( utilData.iCurrentDirection ) ).ToString();
              mode = ( FormatSimple( utilData.iMode ) ).ToString();
              fileIndex = ( FormatSimple( utilData.iFileIndex ) ).ToString();

              adjustedElevation = utilData.bAdjustedElevation ? "Yes" : "No";
            }

            // Values must keep the header order: the nine empty strings after dsurface fill the
            // Antenna Type through VA columns so that Design Surface Offset stays in column 46.
            line += string.Format( qaFormat, new object[] {
              operatorName, model, serialNumber, firmwareVersion, horzPrecision, vertPrecision,
              workOrder, measureTime, measureDate, height, recordType, recordSubType,
              designNorth, designEast, designElevation, cutFill, horzDeviation, thickness,
              designStation, designOffset, measuredStation, measuredOffset, tolerance, highTolerance,
              lowTolerance, precision, latitudeOrHA, longitudeOrVA, heightOrSlopeDistance, hOffset,
              vOffset, sourceNorthing, sourceEasting, sourceElevation, offsetdirection, referenceLine,
              dsurface, "", "", "", "", "", "", "", "", "",
              designSurfaceOffset, offsettype, pdop, gpstime, gpsdate, tilt,
              tilterror, tilttolerance, depth, faultFindSignal, locateCurrent, phase,
              signalStrength, gain, frequency, currdirection, mode, fileIndex,
              adjustedElevation } );
          }

          // Export the FXL code attributes if they are available.
          if( ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeFXLData.BoolValue )
          {
            // FXL columns are added only when the job has an FXL handler of this type; otherwise
            // the option has no effect.
            FxlJobFileHandler fxlHandler = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
            if ( fxlHandler != null )
            {
              // Only job points can carry FXL code attributes, so other point kinds get no
              // trailing fields.
              if( p is GCJobPoint )
              {
                Boolean readOnly = true;
                FxlCodeAttribute fxlCode = fxlHandler.ReadAttributeFromPointRecord( (GCJobPoint)p
                  , ref readOnly, SCS900ShapeObjectDB.Instance.GetFxlFile() );
                // Attributes are read only when the code reports at least one supported attribute,
                // but the loop then walks all of them by index.
                if( fxlCode != null && fxlCode.GetSupportedAttributeCount() > 0 )
                {
                  FXLAttribute attr = null;
                  for( int index = 0; index < fxlCode.GetAttributeCount(); index++ )
                  {
                    attr = null;
                    if( true == fxlCode.GetAttribute( index, out attr ) )
                    {
                      if( attr != null )
                      {
                        // Attributes without an available user value add no separator at all, so
                        // the number of trailing fields can differ from row to row.
                        if( !attr.IsUserValueAvailable() )
                        {
                          continue;
                        }

                        switch( attr.Type() )
                        {
                          case FXLAttribute.AttributeType.DOUBLE:
                          {
                            FXLDoubleAttribute dblAttr = (FXLDoubleAttribute)attr;
                            // A double equal to the missing-value marker, or an empty one, adds
                            // only a separator; otherwise it is formatted with the attribute's own
                            // precision.
                            if( !dblAttr.IsUserValueEmpty() && dblAttr.GetUserValue() != NLConstants.MissingDoubleValue )
                              line += separator + FormatDouble( dblAttr.GetUserValue(), false, false, dblAttr.m_nPrecision );
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.INTEGER:
                          {
                            FXLIntegerAttribute intAttr = (FXLIntegerAttribute)attr;
                            // int.MinValue is treated like an empty integer and adds only a
                            // separator.
                            if( !intAttr.IsUserValueEmpty() && intAttr.GetUserValue() != int.MinValue )
                              line += separator + intAttr.GetUserValue();
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.STRING:
                          {
                            FXLStringAttribute strAttr = (FXLStringAttribute)attr;
                            if( !strAttr.IsUserValueEmpty() )
                              line += separator + strAttr.GetUserValue();
                            else
                              line += separator;

                            break;
                          }
                          case FXLAttribute.AttributeType.FILE:
                          {
                            FXLFileAttribute fileAttr = (FXLFileAttribute)attr;
                            if( !fileAttr.IsUserValueEmpty() )
                              line += separator + fileAttr.GetUserValue();
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.PHOTO:
                          {
                            FXLPhotoAttribute photoAttr = (FXLPhotoAttribute)attr;
                            if( !photoAttr.IsUserValueEmpty() )
                              line += separator + photoAttr.GetUserValue();
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.LIST:
                          {
                            FXLListAttribute listAttr = (FXLListAttribute)attr;
                            if( !listAttr.IsUserValueEmpty() )
                              line += separator + listAttr.GetUserValue();
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.DATE:
                          {
                            FXLDateAttribute dateAttr = (FXLDateAttribute)attr;
                            // Dates and times are written through GetUserTextValue, the
                            // attribute's own text form of the value.
                            if( !dateAttr.IsUserValueEmpty() )
                              line += separator + dateAttr.GetUserTextValue();
                            else
                              line += separator;
                            break;
                          }
                          case FXLAttribute.AttributeType.TIME:
                          {
                            FXLTimeAttribute timeAttr = (FXLTimeAttribute)attr;
                            if( !timeAttr.IsUserValueEmpty() )
                              line += separator + timeAttr.GetUserTextValue();
                            else
                              line += separator;
                            break;
                          }
                          // Attribute types not listed add nothing to the line.
                          default:
                            break;
                        }
                      }
                    }
                  }
                  line.TrimEnd( new char[] { ',', ' ' } );
                }
              }
            }
          }
          // The line is written even when only the point fields were built, so every selected
          // point produces exactly one row.
          sw.WriteLine( line );
        }
      }
      catch( Exception iex ) when( iex is IOException || iex is UnauthorizedAccessException )
      {
        // The filter catches only IOException and UnauthorizedAccessException; other exceptions
        // leave the method, though the finally block still closes the file.
        // UnauthorizedAccessException and any unlisted IOException get the write-protection
        // message.
        if( iex is FileNotFoundException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWriteForInvalidFileName );
        }
        else if( iex is DirectoryNotFoundException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForInvalidDirName );
        }
        else if( iex is PathTooLongException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForFilePathTooLong );
        }
        else
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForWriteProtection );
        }

        return false;
      }
      finally
      {
        if( sw != null )
          sw.Dispose();
      }

      return true;
    }

    /// <summary>
    /// Writes points in the Elteza CSV layout in the given coordinate order, picking point types
    /// from the three Elteza include flags and reporting an error when no point would be written.
    /// </summary>
    private bool ExportToElteza( CoordinateOrders order )
    {
      string filename = this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as String;

      // Starts with no types and adds one mask per ticked option; with all three options the mask
      // is 0x181 | 0x2 | 0x38 = 0x1BB.
      uint pointTypes = 0;

      if( ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeCtrlPts.BoolValue )
      {
        pointTypes = pointTypes | 0x181u;
      }
      if( ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeDesignPts.BoolValue )
      {
        pointTypes = pointTypes | 0x2u;
      }
      if( ExportMeasureDataWorkflowArgs.ExportPointsToEltezaIncludeMeasuredPts.BoolValue )
      {
        pointTypes = pointTypes | 0x38u;
      }

      EltezaCsvFile file = new EltezaCsvFile();
      file.CoordinateOrder = order;
      EltezaCsvFile.RowData row;
      foreach ( IGCPoint point in SCS900ShapeObjectDB.Instance.GetAllPoints( new NLExtents(), pointTypes ) )
      {
        row = new EltezaCsvFile.RowData();
        row.Name = point.Name;
        NLLocation loc = point.Location;
        // Coordinates are stored in meters and converted to the user's units before being placed
        // in the row.
        row.Easting = Formatters.FormatX.MetersToUserUnits( loc.x );
        row.Northing = Formatters.FormatX.MetersToUserUnits( loc.y );
        row.Elev = Formatters.FormatX.MetersToUserUnits( loc.z );
        object o = point[PointAttributes.Description];
        row.Description = o == null ? string.Empty : o.ToString();

        // The checks run in order, so a point that is both a control point and a stakeout point is
        // exported as Fixed.
        if ( point.IsControlPoint() )
        {
          row.PointType = EltezaCsvFile.PointTypes.Fixed;
        }
        else if ( point.IsStakeoutPoint() )
        {
          row.PointType = EltezaCsvFile.PointTypes.Design;
        }
        else
        {
          row.PointType = EltezaCsvFile.PointTypes.Measured;
        }

        file.Rows.Add( row );
      }

      // When the collected rows are empty nothing is saved and the user is told no points would be
      // exported.
      if ( file.Rows.Count == 0 )
      {
        ShowErrorMessage( SCS900Strings.Err_NoPointsWouldBeExported );
        return false;
      }

      file.SaveToFile( filename );

      return true;
    }

    /// <summary>
    /// Fills the given map from each polyline's point names to that polyline's description; the map
    /// is only added to, never cleared.
    /// </summary>
    protected void GenerateLinePtMap( Dictionary<string, string> mapOfPointsToLines )
    {
      // 0xFFFFFFFF sets every type bit, so polylines of all types are scanned.
      foreach( IGCPolyline p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 0xFFFFFFFF ) )
      {
        for( int i = 0; i < p.PointCount; i++ )
        {
          IGCPoint pt = p.GetPoint( i );
          if( pt == null )
            continue;

          string ptName = "";
          // A point without a name is stored under the key "".
          object o = pt[PointAttributes.Name];
          if( o != null )
            ptName = (string)o;

          string lineName = "";
          // A point already in the map is skipped, so the first polyline listed by GetPolylines
          // decides its line name.
          if( mapOfPointsToLines.TryGetValue( ptName, out lineName ) == true )
            continue;

          // A polyline without a description maps its points to "", which ExportToCSV treats like
          // no line name.
          o = p[PolylineAttributes.Description];
          if( o != null )
            lineName = (string)o;

          mapOfPointsToLines[ptName] = lineName;
        }
      }
    }

    /// <summary>
    /// Returns the operator name from the point's operator record, or the name held by a newly
    /// constructed record when the point has none.
    /// </summary>
    protected string GetJobPointOperator( IGCPoint point )
    {
      object o = point[PointAttributes.OperatorInfo];

      JOB_OPERATOR_INFO operatorInfo;
      if( o != null )
      {
        operatorInfo = (JOB_OPERATOR_INFO)o;
      }
      else
      {
        operatorInfo = new JOB_OPERATOR_INFO();
      }

      return operatorInfo.wzName;
    }

    /// <summary>
    /// Returns the attribute as a string or "" when it is absent; a non-string value makes the cast
    /// throw InvalidCastException.
    /// </summary>
    protected string GetPointStringAttribute( IGCPoint point, ShapeAttribute attri )
    {
      object o = point[attri];
      if( o == null )
        return "";

      return (string)o;
    }

    /// <summary>
    /// Each formatter helper fetches the shared formatter for one quantity type and passes true and
    /// false for the two flags that FormatDouble names bEdit and bUnits; this one uses the station
    /// format with a plus sign.
    /// </summary>
    protected NLSmartString FormatStation( double dStation )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.StationWithPlus ).ToString( dStation, true, false );
    }

    protected NLSmartString FormatHorizontalDistance( double distance )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.HorizontalDistance ).ToString( distance, true, false );
    }

    protected NLSmartString FormatVerticalDistance( double distance )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.VerticalDistance ).ToString( distance, true, false );
    }

    protected NLSmartString FormatNorth( double dNorth )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.North ).ToString( dNorth, true, false );
    }

    protected NLSmartString FormatEast( double dEast )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.East ).ToString( dEast, true, false );
    }

    /// <summary>
    /// The only helper that lets the caller choose both flags and the number of decimals; the CSV
    /// export uses it with three decimals or an FXL attribute's precision.
    /// </summary>
    protected NLSmartString FormatDouble( double dValue, bool bEdit, bool bUnits, int nPrecision )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.Default ).ToString( dValue, bEdit, bUnits, nPrecision );
    }

    protected NLSmartString FormatElevation( double dElevation )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.Elevation ).ToString( dElevation, true, false );
    }

    protected NLSmartString FormatLatitude( double dLati )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.Latitude ).ToString( dLati, true, false );
    }

    protected NLSmartString FormatLongitude( double dLong )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.Longitude ).ToString( dLong, true, false );
    }

    /// <summary>
    /// Angles use the two-argument ToString overload of the total-station angle formatters.
    /// </summary>
    protected NLSmartString FormatHA( double dHA )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.TS_HA ).ToString( dHA, true );
    }

    protected NLSmartString FormatVA( double dVA )
    {
      return Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.TS_VA ).ToString( dVA, true );
    }

    /// <summary>
    /// Formats whole numbers with the normal integer formatter, used for the utility locator's
    /// direction, mode and file index.
    /// </summary>
    protected NLSmartString FormatSimple( int iNumber )
    {
      return Formatters.Instance.GetIntFormatter( IntFormatTypes.Normal ).ToString( iNumber );
    }

    /// <summary>
    /// Returns the GNSSView template folder beside the project folder, creating folders as needed
    /// and copying .xml and .xsl files from the executable folder into it on every read.
    /// </summary>
    private string TemplateDestinationPath
    {
      get
      {
        string projPath = AllSiteSettings.ProjectPath;
        // Drops the last character of the project path before searching for the parent:
        // "\Data\Site1\" becomes "\Data\Site1", whose parent gives "\Data\Templates\GNSSView".
        projPath = projPath.Substring( 0, projPath.Length - 1 );
        int index = projPath.LastIndexOf( Path.DirectorySeparatorChar );
        string tmp = projPath.Substring( 0, index ) + Path.DirectorySeparatorChar + "Templates";
        if ( !Directory.Exists( tmp ) )
        {
          Directory.CreateDirectory( tmp );
        }
        string path = tmp + Path.DirectorySeparatorChar + "GNSSView";
        if ( !Directory.Exists( path ) )
        {
          Directory.CreateDirectory( path );
        }

        //copy templates
        DirectoryInfo di = new DirectoryInfo( NLHelpers.GetExecutableFolder() );

        FileInfo[] fileInfos = di.GetFiles();
        int count = 0;
        while ( count < fileInfos.Length )
        {
          FileInfo fi = fileInfos[count];
          // The extension test is an exact string comparison, so ".XML" or ".XSL" files are not
          // copied.
          if ( fi.Extension == ".xml" || fi.Extension == ".xsl" ) //copy
          {
            // Existing templates are never overwritten, so a copy already in the folder wins over
            // the one beside the executable.
            if ( !File.Exists( path + Path.DirectorySeparatorChar + fi.Name ) )
            {
              File.Copy( fi.FullName, path + Path.DirectorySeparatorChar + fi.Name );
            }
          }
          count++;
        }

        return path;
      }
    }

    /// <summary>
    /// Returns the chosen style sheet's file name with ".xsl" added when that file exists in the
    /// template folder, otherwise "".
    /// </summary>
    private string DefaultStyleSheet
    {
      get
      {
        string stylesheet = ( (Param)ExportMeasureDataWorkflowArgs.ExportStyleSheet ).Value.ToString() + ".xsl";
        // Reading TemplateDestinationPath here repeats its folder creation and template copying.
        if ( File.Exists( TemplateDestinationPath + Path.DirectorySeparatorChar + stylesheet ) )
        {
          return stylesheet;
        }
        return "";
      }
    }

    /// <summary>
    /// Writes the station setup to a ".dc" file under the work order output path and returns the
    /// projection engine's result.
    /// </summary>
    protected bool ExportToDC()
    {
      bool rv = false;
      string path = Path.Combine( WOSettings.Instance.OutputPath,
          this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as string ) + ".dc";

      // An older file with the same name is removed first; File.Delete does nothing when the file
      // is absent.
      File.Delete( path );

      var ss = new List<string>();
      rv = SCS900ShapeObjectDB.Instance.GetProjectionEngine().WriteStationSetupToDC( path, ss, false );

      // A failed write removes the file so no partial result is left behind.
      if ( !rv )
        File.Delete( path );

      return rv;
    }

    /// <summary>
    /// Saves the setup as an intermediate XML file in the output folder, transforms it with the
    /// chosen style sheet and returns SaveXmlFile's result.
    /// </summary>
    protected bool ExportToXSLT()
    {
      // When no style sheet file exists, DefaultStyleSheet is "" and Path.Combine yields the
      // template folder itself.
      string xslt = Path.Combine( TemplateDestinationPath, DefaultStyleSheet );

      string xml = this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as String;
      xml = Path.Combine( WOSettings.Instance.OutputPath, xml ) + ".xml";

      if ( File.Exists( xml ) )
        File.Delete( xml );

      bool res = SetupExporter.SaveXmlFile( xml, xslt );

      // The XML file is only an intermediate step and is deleted whether the transformation
      // succeeded or not.
      File.Delete( xml );

      return res;
    }

    /// <summary>
    /// Maps a GNSS precision mode to a fixed text key, not a translated string, and puts the given
    /// prefix in front of it.
    /// </summary>
    public static NLSmartString GetPrecisionTypeName( string strPrefix,
     jobPrecisionType ePrecisionType )
    {
      NLSmartString precString;
      switch( ePrecisionType )
      {
        // Both enum values share one key, as do the two broadcast values further down.
        case jobPrecisionType.FAST_1_CM:
        case jobPrecisionType.FAST_1_CM_EX:
          {
            precString = NLSmartString.FromFixedText( "TR_fast1cm" );
            break;
          }
        case jobPrecisionType.FAST_1_PM_FL:
          {
            precString = NLSmartString.FromFixedText( "TR_fast1cmFL_ExtraFast" );
            break;
          }
        case jobPrecisionType.FAST_1_PM_BROADCAST:
        case jobPrecisionType.FAST_1_PM_XFILL:
          {
            precString = NLSmartString.FromFixedText( "TR_fast1cmtask2643" );
            break;
          }

        case jobPrecisionType.FAST_2_CM:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2cm" );
            break;
          }
        case jobPrecisionType.FAST_2_CM_POST:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2cmPP" );
            break;
          }
        case jobPrecisionType.FAST_2_CM_POS_2:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2cmPost2" );
            break;
          }
        case jobPrecisionType.FAST_2_CM_POS_FL:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2cmFL" );
            break;
          }
        case jobPrecisionType.FAST_2_CM_XF:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2cmXF" );
            break;
          }
        case jobPrecisionType.FAST_4_CM:
        {
            precString = NLSmartString.FromFixedText( "TR_fast4cm" );
            break;
        }
        case jobPrecisionType.FAST_4_CM_EX:
        {
          precString = NLSmartString.FromFixedText( "TR_fast4cmEX" );
          break;
        }
        case jobPrecisionType.FAST_4_CM_HA:
          {
            precString = NLSmartString.FromFixedText( "TR_fast4cmHA" );
            break;
          }
        case jobPrecisionType.FAST_4_CM_HZ:
          {
            precString = NLSmartString.FromFixedText( "TR_fast4cmHZ" );
            break;
          }
        case jobPrecisionType.FAST_X_CM:
          {
            precString = NLSmartString.FromFixedText( "TR_fastXcm" );
            break;
          }
        case jobPrecisionType.FAST_100_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast100in" );
            break;
          }
        case jobPrecisionType.FAST_50_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast50in" );
            break;
          }
        case jobPrecisionType.FAST_2_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast2in" );
            break;
          }
        case jobPrecisionType.FAST_1_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast1in" );
            break;
          }
        case jobPrecisionType.FAST_0_5_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast0pt5in" );
            break;
          }
        case jobPrecisionType.FAST_0_3_IN:
          {
            precString = NLSmartString.FromFixedText( "TR_fast0pt3in" );
            break;
          }
        default:
        {
          precString = NLSmartString.Empty;
          break;
        }
      }

      // With prefix "Dynamic" and FAST_2_CM the result is "DynamicTR_fast2cm"; with an empty
      // prefix it is "TR_fast2cm".
      precString = NLSmartString.FromFixedText( strPrefix + NLSmartString.SafeToString( precString ) );
      return precString;
    }

    /// <summary>
    /// Maps a point record type to its localized report name; values not listed give
    /// NLSmartString.Empty.
    /// </summary>
    public static NLSmartString GetRecordTypeName( jobPointRecType eRecordType )
    {
      NLSmartString recordString;

      switch ( eRecordType )
      {
        case jobPointRecType.GRDR_CHK:
        {
          recordString = SCS900Strings.ReptRec_GradeCheck;
          break;
        }
        case jobPointRecType.THICK_CK:
        {
          recordString = SCS900Strings.ReptRec_ThicknessCheck;
          break;
        }
        case jobPointRecType.MEAS:
        {
          recordString = SCS900Strings.ReptRec_Measure;
          break;
        }
        case jobPointRecType.TOPO:
        {
          recordString = SCS900Strings.ReptRec_Topo;
          break;
        }
        case jobPointRecType.SSET:
        {
          recordString = SCS900Strings.ReptRec_Stakeout;
          break;
        }
        case jobPointRecType.ROAD:
        {
          recordString = SCS900Strings.ReptRec_Roadway;
          break;
        }
        case jobPointRecType.CTRL_PT:
        {
          recordString = SCS900Strings.ReptRec_ControlPoint;
          break;
        }
        case jobPointRecType.AUTOMATED:
        {
          recordString = SCS900Strings.ReptRec_AutomatedMeasurements; 
          break;
        }
        case jobPointRecType.DES_REC:
        {
          recordString = SCS900Strings.ReptRec_StakeoutDesign;
          break;
        }
        case jobPointRecType.CUSTOM1:
        {
          recordString = SCS900Strings.ReptRec_Custom1;
          break;
        }
        default:
        {
          recordString = NLSmartString.Empty;
          break;
        }
      }

      return recordString;
    }

    /// <summary>
    /// Maps a point record sub type to its localized report name; values not listed give
    /// NLSmartString.Empty.
    /// </summary>
    public static NLSmartString GetRecordSubTypeName( jobPointSubType eRecordSubType )
    {
      NLSmartString recordSubString;

      switch ( eRecordSubType )
      {
        case jobPointSubType.PNT:
        {
          recordSubString = SCS900Strings.ReptRec_Point;
          break;
        }
        case jobPointSubType.BRKLN:
        {
          recordSubString = SCS900Strings.ReptRec_Breakline;
          break;
        }
        case jobPointSubType.VOLBNDRY:
        {
          recordSubString = SCS900Strings.ReptRec_VolumeBndry;
          break;
        }
        case jobPointSubType.OUTBNDRY:
        {
          recordSubString = SCS900Strings.ReptRec_OuterBndry;
          break;
        }

        case jobPointSubType.LN:
        {
          recordSubString = SCS900Strings.ReptRec_Line;
          break;
        }
        case jobPointSubType.AR:
        {
          recordSubString = SCS900Strings.RecSubType_Area;
          break;
        }

        case jobPointSubType.CATCHPNT:
        {
          recordSubString = SCS900Strings.ReptRec_CatchPoint;
          break;
        }
        case jobPointSubType.REFLN:
        {
          recordSubString = SCS900Strings.ReptRec_RefLine;
          break;
        }
        case jobPointSubType.SLOPE:
        {
          recordSubString = SCS900Strings.ReptRec_Slope;
          break;
        }
        case jobPointSubType.LOC:
        {
          recordSubString = SCS900Strings.ReptRec_Location;
          break;
        }
        case jobPointSubType.FEATGUIDE:
        {
          recordSubString = SCS900Strings.ReptRec_Feature;
          break;
        }
        case jobPointSubType.SURFACE:
        {
          recordSubString = SCS900Strings.ReptRec_Surface;
          break;
        }
        case jobPointSubType.LOCLNPNT:
        {
          recordSubString = SCS900Strings.ReptRec_LocateLine;
          break;
        }
        case jobPointSubType.OFST:
        {
          recordSubString = SCS900Strings.ReptRec_Offset;
          break;
        }
        case jobPointSubType.HVPLANE:
        {
          recordSubString = SCS900Strings.ReptRec_Plane;
          break;
        }
        case jobPointSubType.STKPL:
        {
          recordSubString = SCS900Strings.ReptRec_Stockpile;
          break;
        }
        case jobPointSubType.PROFILE:
        {
          recordSubString = SCS900Strings.ReptRec_Profile;
          break;
        }
        case jobPointSubType.PSOPNT:
        {
          recordSubString = SCS900Strings.ReptRec_PointSlopeOrigin;
          break;
        }
        // The 3D control point sub type shares the control point text with the CTRL_PT record
        // type.
        case jobPointSubType._3DCTRLPNT:
        {
          recordSubString = SCS900Strings.ReptRec_ControlPoint;
          break;
        }
        case jobPointSubType.LOCREF:
        {
          recordSubString = SCS900Strings.ReptRec_LocationReference;
          break;
        }
        case jobPointSubType.REFPNT:
        {
          recordSubString = SCS900Strings.ReptRec_ReferencePt;
          break;
        }
        case jobPointSubType.FORESITE:
        {
          recordSubString = SCS900Strings.ReptRec_Foresight;
          break;
        }
        case jobPointSubType.TUNSCAN:
        {
          recordSubString = SCS900Strings.ReptRec_TunnelScan;
          break;
        }
        case jobPointSubType.TUNPROFILE:
        {
          recordSubString = SCS900Strings.RecSubType_TunnelProfile;
          break;
        }
        case jobPointSubType.TUNNEL_FLOOR:
          {
            recordSubString = SCS900Strings.ReptRec_N_TunnelFloor;
            break;
          }
        case jobPointSubType.TUNNEL_PROFILE:
          {
            recordSubString = SCS900Strings.ReptRec_N_TunnelProfile;
            break;
          }
        default:
        {
          recordSubString = NLSmartString.Empty;
          break;
        }
      }

      return recordSubString;
    }

    /// <summary>
    /// Scales a location from meters into user units by dividing each axis by dRatio, the meters in
    /// one user unit; if one unit is 0.3048 m, an x of 3.048 becomes 10.
    /// </summary>
    protected SCS900DxfUnmanaged.NativeDxfLocation ConvertToDxfLocation( NLLocation nl, double dRatio )
    {
      double n, e, z;

      e = nl.x / dRatio;

      n = nl.y / dRatio;

      // A 2D location keeps z at -999 instead of a scaled elevation.
      z = -999d;

      if ( nl.Is3d() )
      {
        z = nl.z / dRatio;
      }

      return new SCS900DxfUnmanaged.NativeDxfLocation( e, n, z );
    }

    /// <summary>
    /// Builds a DXF model from the linework option, the surface option or both, then replaces the
    /// target file with it; I/O and access errors show a message and return false.
    /// </summary>
    protected bool ExportToDXF()
    {
      string filename = this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as String;

      // Declared outside the try so the finally block can dispose each native object that was
      // created, whatever step fails.
      SCS900DxfUnmanaged.NativeDxfFile dxfFile = null;
      SCS900DxfUnmanaged.NativeWorkToDXFWriter cvt = null;
      SCS900DxfUnmanaged.NativeDxfWriter writer = null;

      try
      {
        if ( ExportMeasureDataWorkflowArgs.ExportPointAndLineworkInDXF.BoolValue )
        {
          // The survey unit and the chosen precision are handed to the converter before any record
          // is written.
          int units = OpenWOWorkflowArgs.SurveyUnit.IntValue;

          dxfFile = new SCS900DxfUnmanaged.NativeDxfFile();

          cvt = new SCS900DxfUnmanaged.NativeWorkToDXFWriter();
          cvt.StartConversion( units, ( ExportMeasureDataWorkflowArgs.ExportDXFPrecision.IntValue ), dxfFile );

          // Polylines of type 0x0001 are written twice, first with colour "0000FF" and then with
          // "00FF00".
          foreach ( IGCPolyline p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 0x0001 ) )
          {
            int v = 0;

            NLLocation l;

            cvt.StartWritePolylineRecordToDxf( "0000FF" );

            for ( v = 0; v < p.PointCount; ++v )
            {
              l = p.GetPoint( v ).Location;
              cvt.WritePolylineVertex( l.x, l.y, l.z );
            }

            cvt.EndWritePolylineRecordToDxf();
            cvt.StartWritePolylineRecordToDxf( "00FF00" );

            for ( v = 0; v < p.PointCount; ++v )
            {
              l = p.GetPoint( v ).Location;
              cvt.WritePolylineVertex( l.x, l.y, l.z );
            }

            cvt.EndWritePolylineRecordToDxf();
          }

          // The mask 10 sets bits 0x2 and 0x8, and those polylines are written once with colour
          // "00FF00".
          foreach ( IGCPolyline p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 10 ) )
          {
            NLLocation l;

            cvt.StartWritePolylineRecordToDxf( "00FF00" );

            for ( int v = 0; v < p.PointCount; ++v )
            {
              l = p.GetPoint( v ).Location;
              cvt.WritePolylineVertex( l.x, l.y, l.z );
            }

            cvt.EndWritePolylineRecordToDxf();
          }

          foreach ( IGCPolyline p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 0x0004 ) )
          {
            // A polyline of type 0x0004 made of a single arc segment is written as a true arc from
            // its end points and radius point; any other shape is written vertex by vertex.
            if ( ( p.SegmentCount == 1 )
                 && ( p.GetSegment( 0 ) is IGCArcSegment ) )
            {
              var seg = ( p.GetSegment( 0 ) as IGCArcSegment );

              cvt.WriteArcToDxf( ""
                , seg.Point1.Location.x, seg.Point1.Location.y, seg.Point1.Location.z
                , seg.Point2.Location.x, seg.Point2.Location.y, seg.Point2.Location.z
                , seg.RadiusPoint.x, seg.RadiusPoint.y, seg.RadiusPoint.z
                , seg.Left
                , "0000FF" );
            }
            else
            {
              cvt.StartWritePolylineRecordToDxf( "0000FF" );
              for ( int v = 0; v < p.PointCount; ++v )
              {
                NLLocation l = p.GetPoint( v ).Location;
                cvt.WritePolylineVertex( l.x, l.y, l.z );
              }
              cvt.EndWritePolylineRecordToDxf();
            }
          }

          // Points of four type masks are written as point blocks, each mask with its own colour;
          // the description attribute is cast to string, so a missing description is passed as
          // null.
          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPoints( new NLExtents(), 0x0008 ) )
          {
            cvt.WritePointBlockToDxf( p.Name, (string)p[PointAttributes.Description]
              , p.Location.x, p.Location.y, p.Location.z, "00FF00" );
          }

          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPoints( new NLExtents(), 0x0010 ) )
          {
            cvt.WritePointBlockToDxf( p.Name, (string)p[PointAttributes.Description]
              , p.Location.x, p.Location.y, p.Location.z, "0000FF" );
          }

          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPoints( new NLExtents(), 0x0040 ) )
          {
            cvt.WritePointBlockToDxf( p.Name, (string)p[PointAttributes.Description]
              , p.Location.x, p.Location.y, p.Location.z, "A9A9A9" );
          }

          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPoints( new NLExtents(), 0x0020 ) )
          {
            cvt.WritePointBlockToDxf( p.Name, (string)p[PointAttributes.Description]
              , p.Location.x, p.Location.y, p.Location.z, "808080" );
          }

          // Layer colours are set once all linework and points have been written.
          cvt.SetLayerColor( 5, "0000FF" );
          cvt.SetLayerColor( 1, "00FF00" );
          cvt.SetLayerColor( 3, "0000FF" );
        }

        if ( ExportMeasureDataWorkflowArgs.ExportSurfaceInDXF.BoolValue )
        {
          // The surface is built through the merge layer object in a fixed order: create layers,
          // start populating, set the boundary, add vertices and break lines, finish, read the
          // triangles, close.
          IVclMergeSurfaceLayers d = new SCS900CEVclSurfaceLayers();

          d.CreateLayers();

          IGCPolyline boundary = null;
          // Only the first job polyline of type 0x0001 is used as the boundary; without one the
          // surface is built without a boundary.
          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 0x0001 ) )
          {
            if ( p is GCJobPolyline )
            {
              boundary = p;
              break;
            }
          }

          d.MeasuredSurfaceStartPopulate();

          if ( boundary != null )
          {
            d.MeasuredSurfaceSetBoundary( (IGCPolyline)boundary.ConvertToPolySeg() );
          }

          foreach ( var p in SCS900ShapeObjectDB.Instance.GetAllPoints( new NLExtents(), 0x0008 ) )
          {
            d.MeasuredSurfaceAddVertex( p.Location.x, p.Location.y, p.Location.z );
          }

          foreach ( var p in SCS900ShapeObjectDB.Instance.GetPolylines( new NLExtents(), 0x0008 ) )
          {
            // Polylines with fewer than two points cannot form a break line segment and are
            // skipped.
            if ( p.PointCount < 2 ) continue;
            var prevPnt = p.GetPoint( 0 );

            for ( int i = 1; i < p.PointCount; ++i )
            {
              var pt = p.GetPoint( i );
              // A vertex closer than 0.0001 to the previous kept vertex is skipped and prevPnt
              // stays put: for A, B 0.00005 from A, then C, only the break line A to C is added.
              if ( pt.Location.Inverse( prevPnt.Location ) >= 0.0001 )
              {
                d.MeasuredSurfaceAddBreakLine(
                  prevPnt.Location.x, prevPnt.Location.y, prevPnt.Location.z
                  , pt.Location.x, pt.Location.y, pt.Location.z
                  );

                prevPnt = pt;
              }
            }
          }

          d.MeasuredSurfaceFinishPopulate();

          // The DXF file already exists when linework was exported; otherwise the surface gets a
          // new one.
          if ( dxfFile == null )
            dxfFile = new SCS900DxfUnmanaged.NativeDxfFile();

          var layer = dxfFile.AddLayer( "surface" );
          // The ratio is the meters in one survey unit, so ConvertToDxfLocation puts the triangle
          // corners into survey units.
          double ratio = NLConvert.UserUnitsToMeters( 1, (SurveyUnits)OpenWOWorkflowArgs.SurveyUnit.IntValue );
          layer.SetLayerColor( 4 );

          SCS900DxfUnmanaged.NativeDxf3dFace face;

          foreach ( var t in d.MeasuredSurfaceGetTriangles() )
          {
            face = new SCS900DxfUnmanaged.NativeDxf3dFace();

            face.m_loc1 = ConvertToDxfLocation( t.v1, ratio );
            face.m_loc2 = ConvertToDxfLocation( t.v2, ratio );
            face.m_loc3 = ConvertToDxfLocation( t.v3, ratio );

            // 256 is the DXF by-layer colour number, so each face takes colour 4 from the
            // "surface" layer.
            face.SetColor( 256 );
            face.SetLayer( layer );

            dxfFile.AddEntity( face );
          }

          d.Close();
        }

        // Any existing file is removed before the writer creates the new one.
        File.Delete( filename );

        writer = new SCS900DxfUnmanaged.NativeDxfWriter( dxfFile, filename, false, false );
        writer.WriteToFile();
      }
      catch ( Exception iex ) when ( iex is IOException || iex is UnauthorizedAccessException )
      {
        // Same message mapping as the CSV export: not-found names, missing folders and long paths
        // get their own messages, everything else the write-protection message.
        if ( iex is FileNotFoundException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWriteForInvalidFileName );
        }
        else if ( iex is DirectoryNotFoundException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForInvalidDirName );
        }
        else if ( iex is PathTooLongException )
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForFilePathTooLong );
        }
        else
        {
          ShowErrorMessage( SCS900Strings.Err_FailWritingForWriteProtection );
        }
        return false;
      }
      finally
      {
        // Native objects are released in reverse order of creation: writer, converter, then the
        // DXF file.
        if ( writer != null )
          writer.Dispose();

        if ( cvt != null )
          cvt.Dispose();

        if ( dxfFile != null )
          dxfFile.Dispose();
      }

      return true;
    }

    /// <summary>
    /// The running export can always be cancelled.
    /// </summary>
    public override bool IsCancelEnabled
    {
      get { return true; }
    }

    /// <summary>
    /// Message shown while OnExecute runs.
    /// </summary>
    protected override NLSmartString InitMsg
    {
      get { return SCS900Strings.Wait_GeneratingFile; }
    }

    /// <summary>
    /// Set only when the XSLT export fails; OnFinish shows it and reports failure.
    /// </summary>
    private NLSmartString errorMessage;
    /// <summary>
    /// Runs the exporter chosen by ExportDataType and returns its result; a format value not listed
    /// returns false without any export.
    /// </summary>
    protected override bool OnExecute()
    {
      var blRv = false;
      // Cleared on each run so a message from an earlier failed run is not shown again.
      errorMessage = null;

      var eft = (ExportMeasureDataWorkflowArgs.ExportFormat)ExportMeasureDataWorkflowArgs.ExportDataType.IntValue;

      switch (eft)
      {
        case ExportMeasureDataWorkflowArgs.ExportFormat.CSV:
          blRv = ExportToCSV();
          break;
        case ExportMeasureDataWorkflowArgs.ExportFormat.ELTEZA:
          blRv = ExportToElteza( (CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue );
          break;
        case ExportMeasureDataWorkflowArgs.ExportFormat.NORLAVEX:
          blRv = ExportToDXF();
          break;
        case ExportMeasureDataWorkflowArgs.ExportFormat.RECORDS:
          blRv = ExportRecords();
          break;
        case ExportMeasureDataWorkflowArgs.ExportFormat.BRIMETO_FW:
          blRv = ExportAttachmentsToBrimetoFieldWorks();
          break;
        // Only this format records a message for OnFinish; the other exporters show their own
        // messages or none.
        case ExportMeasureDataWorkflowArgs.ExportFormat.XSLT:
          blRv = ExportToXSLT();
          if (!blRv)
          {
              errorMessage = SCS900Strings.Err_FailedToExportCustomReport;
          }
          break;
        case ExportMeasureDataWorkflowArgs.ExportFormat.DC:
          blRv = ExportToDC();
          break;
      }

      if (!blRv)
        return false;

      return true;
    }

    /// <summary>
    /// Exports points through the selected style guide using PointImporterExporter and shows a
    /// message for the known error codes.
    /// </summary>
    private bool ExportAttachmentsToBrimetoFieldWorks()
    {
      // The exporter uses the active display language's text encoding and the same north, east and
      // elevation formatters as the rest of the application.
      var ipe = new PointImporterExporter( GCDocumentManager.Instance.Application.LanguageController.ActiveDisplayLanguage.TextEncoding,
        Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.North ),
        Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.East ),
        Formatters.Instance.GetDoubleFormatter( DoubleFormatTypes.Elevation ) );

      var man = this.Args.GetData(WorkflowArgs.GlobalWorkflowArgs.ImportPointsWorkflowArgs.FileDataArgs.StyleGuide) as StyleGuideManager;

      // The default style guide is used unless a guide's name equals the selected name; if several
      // match, the last one listed wins.
      var sel = man.SCS900DefaultStyleGuide;

      foreach (var sg in man.StyleGuides)
      {
        if (sg.Name == ImportPointsWorkflowArgs.SelectedStyleGuideName.StringValue)
        {
          sel = sg;
        }
      }


      // The extension is added and then stripped: "out\survey" becomes "out\survey.csv", then dir
      // "out" and name "survey", giving "out\survey" again.
      var fileName = (this.Args.GetData(ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME) as String) + "." + sel.FileExtension;
      var dir = Path.GetDirectoryName(fileName);
      fileName = Path.GetFileNameWithoutExtension(fileName);
      fileName = Path.Combine(dir, fileName);

      // Uses the same type mask and the CSV control-point option as ExportToCSV, so both exports
      // select the same points.
      uint polyTypes = 0xFFFFC7FD;

      if (!ExportMeasureDataWorkflowArgs.ExportPointsToCSVIncludeCtrlPts.BoolValue)
        polyTypes &= ~0x181u;

      var lst = SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), polyTypes).ToList();
      PointExportErrors pe;
      bool rv = ipe.ExportFile(fileName, sel, lst, out pe);

      // Only these error codes produce a message; any other code returns ExportFile's result
      // without telling the user.
      if (pe == PointExportErrors.BadFilename)
      {
        ShowErrorMessage(SCS900Strings.Err_FailWriteForInvalidFileName);
      }
      else if (pe == PointExportErrors.NoDestinationDirectory)
      {
        ShowErrorMessage(SCS900Strings.Err_FailWritingForInvalidDirName);
      }
      else if (pe == PointExportErrors.PathTooLong)
      {
        ShowErrorMessage(SCS900Strings.Err_FailWritingForFilePathTooLong);
      }
      else if (pe == PointExportErrors.ReadOnly)
      {
        ShowErrorMessage(SCS900Strings.Err_FailWritingForWriteProtection);
      }
      else if (pe == PointExportErrors.RegionalSeparatorError)
      {
        ShowErrorMessage(SCS900Strings.Error_RegionalSeparatorError);
      }
      return rv;
    }

    /// <summary>
    /// Saves the job records either to one file or to one file per display language, each saved
    /// while that language is active.
    /// </summary>
    private bool ExportRecords()
    {
      // "{0}" is a placeholder for the language suffix filled in by string.Format below.
      String filePath = Path.Combine( WOSettings.Instance.OutputPath,
          this.Args.GetData( ExportMeasureDataWorkflowArgs.EXPORT_FILE_NAME ) as String ) + "{0}.record";

      // The option defaults to true, giving a single "name.record" file with the placeholder
      // replaced by an empty suffix.
      var useSingleCulture = GCDocumentManager.Instance.Application.GetOptionFlag("ExportMeasureData.MpkRecSetPntsCultureToENUS", true);
      if (useSingleCulture)
      {
        return SCS900ShapeObjectDB.Instance.SaveRecordsToFile(string.Format(filePath, String.Empty));
      }
      ILanguageController languageController = GCDocumentManager.Instance.Application.LanguageController;
      IApplicationLanguage activeDisplayLanguage = languageController.ActiveDisplayLanguage;
      foreach (IApplicationLanguage language in GCDocumentManager.Instance.Application.LanguageController.DisplayLanguages)
      {
        string cname = language.CultureName;

        // The display language is switched before saving so the records are written in that
        // language.
        languageController.SwitchLanguage(language, false);

        // A language with culture name "de-DE" produces "name_de-DE.record" in the output folder.
        string languageFilePath = string.Format(filePath, "_" + cname);
        if (File.Exists(languageFilePath))
        {
          File.Delete(languageFilePath);
        }
        // The first failed save stops the loop and returns false.
        if (!SCS900ShapeObjectDB.Instance.SaveRecordsToFile(languageFilePath))
        {
          return false;
        }
      }

      // The language that was active before the loop is restored after all languages have been
      // saved.
      languageController.SwitchLanguage(activeDisplayLanguage, false);
      return true;
    }

    /// <summary>
    /// Shows the stored XSLT error and returns false; otherwise shows the success message when the
    /// base command reports success.
    /// </summary>
    protected override bool OnFinish()
    {
      if( errorMessage != null )
      {
        ShowErrorMessage( errorMessage );
        return false;
      }

      if( IsSuccess )
      {
        ShowInfoMessage( SCS900Strings.Msg_ExportToFileSuccessfully );
      }

      return true;
    }
  }
}
