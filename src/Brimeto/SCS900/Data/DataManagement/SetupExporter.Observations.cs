/*
 * Builds the XML elements for a total-station setup's observations: setup and backsight point
 * elements, repetition-shot elements, direction sub-elements, prism target elements and the
 * round-by-round network sequence. Each builder creates its nodes from the shared document field.
 * Most builders return the node unattached, and callers attach it to can or rootNode, usually
 * through AddNodeWithId. AppendNetworkMeasurements is the exception: it appends round markers to
 * can itself and calls WriteStationShots for each round. It moves a running shot index according
 * to the recorded round order and face order.
 */
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
internal partial class SetupExporter
{
  private partial class PointXmlWriter
  {
    /// <summary>
    /// Writes the three readings as angle and number text, then the three integer arguments with
    /// plain ToString. The only caller is the ExportStep.Station branch of CreatePointElement,
    /// which passes iSerialTotalElevations for both the time-format and the lat/long-format
    /// children.
    /// </summary>
    private XmlNode CreateShotElement(double fHorizontalAngle, double fVerticalAngle, double fSlopeDistance, int iTimeFormat, int iLatLongFormat, int iAltitudeFormat)
    {
      XmlElement element = this.document.CreateElement("TIME");
      element.AppendChild(this.CreateTextElement("HORIZONTAL_CIRCLE_VALUE", this.FormatAngle(fHorizontalAngle)));
      element.AppendChild(this.CreateTextElement("VERTICAL_CIRCLE_VALUE", this.FormatAngle(fVerticalAngle)));
      element.AppendChild(this.CreateTextElement("SLOPE_DISTANCE", this.FormatNumber(fSlopeDistance)));
      element.AppendChild(this.CreateTextElement("DATE_TIME_FORMAT", iTimeFormat.ToString()));
      element.AppendChild(this.CreateTextElement("LATLONG_FORMAT", iLatLongFormat.ToString()));
      element.AppendChild(this.CreateTextElement("ALTITUDE_FORMAT", iAltitudeFormat.ToString()));
      return element;
    }

    /// <summary>
    /// Builds a point element whose status is always the base-station text. eStep chooses both the
    /// POINT_STYLE text and the observation child. fAntHeight and fScale go into ANTENNA_HEIGHT and
    /// SCALE, and the three ulong values go into DATE, TIME and LOCAL_TIME_DIFFERENCE. The callers
    /// here pass the cached environment readings and record ids in those positions.
    /// </summary>
    private XmlNode CreatePointElement(JOB_TS_SETUP_POINT tsSetupPoint, double fAntHeight, double fScale, ulong ulMeasuredDate, ulong ulMeasuredTime, ulong ulTimeOffset, ExportStep eStep, ExportFlag eFace, int iSerialTotalElevations, int iTotalElevationMaskElv)
    {
      XmlElement element = this.document.CreateElement("BASE_STATION_POINT");
      element.AppendChild(this.CreateTextElement("POINT_NAME", tsSetupPoint.wzPointName));
      element.AppendChild(this.CreateTextElement("POINT_DESCRIPTION", tsSetupPoint.wzPointDescription));
      element.AppendChild(this.CreateTextElement("POINT_STATUS", "BASE STATION"));
      element.AppendChild(this.CreateTextElement("POINT_CLASS", "TOTAL_STATION"));
      element.AppendChild(this.CreateTextElement("POINT_STYLE", this.GetPointKindName(eStep)));
      element.AppendChild(this.CreateTextElement("FEATURE_CODE", "MONUMENT"));
      // Only ExportStep.Station gets a shot element, and it is the only step that uses the two
      // trailing counts. Every other step gets a direction element carrying eFace.
      if (eStep == ExportStep.Station)
        element.AppendChild(this.CreateShotElement(tsSetupPoint.dHA, tsSetupPoint.dVA, tsSetupPoint.dSD, iSerialTotalElevations, iSerialTotalElevations, iTotalElevationMaskElv));
      else
        element.AppendChild(this.CreateDirectionElement(tsSetupPoint.dHA, tsSetupPoint.dVA, tsSetupPoint.dSD, eFace));
      element.AppendChild(this.CreateTextElement("DATE", this.FormatId(ulMeasuredDate)));
      element.AppendChild(this.CreateTextElement("TIME", this.FormatId(ulMeasuredTime)));
      element.AppendChild(this.CreateTextElement("LOCAL_TIME_DIFFERENCE", this.FormatId(ulTimeOffset)));
      element.AppendChild(this.CreateTextElement("SCALE", this.FormatNumber(fScale)));
      element.AppendChild(this.CreateTextElement("ANTENNA_HEIGHT", this.FormatNumber(fAntHeight)));
      // The measured northing, easting and elevation are written as they stand, so a
      // NLConstants.MissingDoubleValue is printed as its number.
      XmlNode node = this.document.CreateElement("TOTAL_STATION_MEASURED_POSITION");
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_N", this.FormatNumber(tsSetupPoint.dMeasuredN)));
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_E", this.FormatNumber(tsSetupPoint.dMeasuredE)));
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_ELEVATION", this.FormatNumber(tsSetupPoint.dMeasuredElv)));
      element.AppendChild(node);
      return element;
    }

    /// <summary>
    /// Works like CreatePointElement, but the observation always comes from the single repetition
    /// shot rs. The point status depends on eStep and on whether the setup point has measured
    /// coordinates.
    /// </summary>
    private XmlNode CreateRepetitionElement(JOB_TS_SETUP_POINT tsSetupPoint, JOB_REPETITION_SHOT rs, double fAntHeight, double fScale, ulong ulMeasuredDate, ulong ulMeasuredTime, ulong ulTimeOffset, ExportStep eStep)
    {
      XmlElement element = this.document.CreateElement("BASE_STATION_POINT");
      element.AppendChild(this.CreateTextElement("POINT_NAME", tsSetupPoint.wzPointName));
      element.AppendChild(this.CreateTextElement("POINT_DESCRIPTION", tsSetupPoint.wzPointDescription));
      // The status is chosen in order. A Station step gives the base-station text. Otherwise, a
      // point with either measured northing or easting present is CONTROL, for example dMeasuredN
      // missing but dMeasuredE 1000.0. Only when both are missing is it a backsight.
      if (eStep == ExportStep.Station)
        element.AppendChild(this.CreateTextElement("POINT_STATUS", "BASE STATION"));
      else if (tsSetupPoint.dMeasuredN != NLConstants.MissingDoubleValue || tsSetupPoint.dMeasuredE != NLConstants.MissingDoubleValue)
        element.AppendChild(this.CreateTextElement("POINT_STATUS", "CONTROL"));
      else
        element.AppendChild(this.CreateTextElement("POINT_STATUS", "BASE STATION BACKSIGHT"));
      element.AppendChild(this.CreateTextElement("POINT_CLASS", "TOTAL_STATION"));
      element.AppendChild(this.CreateTextElement("POINT_STYLE", this.GetPointKindName(eStep)));
      element.AppendChild(this.CreateTextElement("FEATURE_CODE", "MONUMENT"));
      // Only a reversed-face shot maps to ExportFlag.Reversed. Any other face type becomes None,
      // which GetFaceName writes as TRUE.
      element.AppendChild(this.CreateDirectionElement(rs.dHA, rs.dVA, rs.dSD, rs.eFaceType == jobTSFaceType.jobTSReversedFace ? ExportFlag.Reversed : ExportFlag.None));
      element.AppendChild(this.CreateTextElement("DATE", this.FormatId(ulMeasuredDate)));
      element.AppendChild(this.CreateTextElement("TIME", this.FormatId(ulMeasuredTime)));
      element.AppendChild(this.CreateTextElement("LOCAL_TIME_DIFFERENCE", this.FormatId(ulTimeOffset)));
      element.AppendChild(this.CreateTextElement("SCALE", this.FormatNumber(fScale)));
      element.AppendChild(this.CreateTextElement("ANTENNA_HEIGHT", this.FormatNumber(fAntHeight)));
      XmlNode node = this.document.CreateElement("TOTAL_STATION_MEASURED_POSITION");
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_N", this.FormatNumber(tsSetupPoint.dMeasuredN)));
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_E", this.FormatNumber(tsSetupPoint.dMeasuredE)));
      node.AppendChild(this.CreateTextElement("TOTAL_STATION_MEASURED_ELEVATION", this.FormatNumber(tsSetupPoint.dMeasuredElv)));
      element.AppendChild(node);
      return element;
    }

    /// <summary>
    /// None gives TRUE. Every other flag, Reversed included, gives FALSE.
    /// </summary>
    private string GetFaceName(ExportFlag eFace)
    {
      return eFace == ExportFlag.None ? "TRUE" : "FALSE";
    }

    /// <summary>
    /// Groups one direction reading with its face. The transit-direction child is appended with no
    /// content.
    /// </summary>
    private XmlNode CreateDirectionElement(double dHA, double dVA, double dSD, ExportFlag eFace)
    {
      XmlNode node = this.document.CreateElement("BASE_STATION_TOTAL_STATION");
      node.AppendChild(this.CreateTextElement("HORIZONTAL_CIRCLE_VALUE", this.FormatAngle(dHA)));
      node.AppendChild(this.CreateTextElement("VERTICAL_CIRCLE_VALUE", this.FormatAngle(dVA)));
      node.AppendChild(this.CreateTextElement("SLOPE_DISTANCE", this.FormatNumber(dSD)));
      node.AppendChild(this.CreateTextElement("FACE", this.GetFaceName(eFace)));
      node.AppendChild(this.document.CreateElement("BASE_STATION_TRANSIT_DIRECTION_STATION"));
      return node;
    }

    /// <summary>
    /// Writes the network rounds for one setup into can. When the record has no network measurement
    /// info, it writes nothing and returns false, and SetupsNode then falls back to per-point
    /// elements. Each round gets a numbered round element, one or two WriteStationShots passes and
    /// a ROUND_COMPLETE marker. iTarget is the repetition-shot index where the next pass starts,
    /// and it only grows, so each round reads new shot indexes.
    /// </summary>
    private bool AppendNetworkMeasurements(ITsSetupRecord tsSetupRecord)
    {
      JOB_NETWORK_MEASUREMENT_INFO info = default(JOB_NETWORK_MEASUREMENT_INFO);
      if (!tsSetupRecord.TempTsStationNetworkMeasurementInfo(ref info))
        return false;
      this.can.AppendChild(this.AddNodeWithId(this.document.CreateElement("BASE_STATION_NETWORK_MEASUREMENT_INFO")));
      int iTarget = 0;
      // For example, three rounds with iRoundOrder 0 and iFaceOrder 1 read shots 0 and 1 in round
      // 1, shots 2 and 3 in round 2, and shots 4 and 5 in round 3.
      for (int iRound = 0; iRound < info.iNumRounds; ++iRound)
      {
        XmlNode roundNode = this.document.CreateElement("BASE_STATION_NETWORK_ROUND");
        roundNode.AppendChild(this.CreateTextElement("ROUND_NUMBER", (iRound + 1).ToString()));
        this.can.AppendChild(this.AddNodeWithId(roundNode));
        // With round order 0, every pass walks the points forward.
        if (info.iRoundOrder == 0)
        {
          // Face order 2 reads two consecutive shot indexes per point in a single pass (slopeFix),
          // so iTarget then moves on by 2.
          if (info.iFaceOrder == 2)
          {
            this.WriteStationShots(tsSetupRecord, iTarget, true, false);
            iTarget += 2;
          }
          else
          {
            // Face order 1 makes two single-shot passes on successive indexes. Any other face
            // order makes only this one.
            this.WriteStationShots(tsSetupRecord, iTarget++, false, false);
            if (info.iFaceOrder == 1)
              this.WriteStationShots(tsSetupRecord, iTarget++, false, false);
          }
        }
        else if (info.iFaceOrder == 1)
        {
          // With a non-zero round order and face order 1, the second pass walks ReductionList
          // backwards on the next shot index.
          this.WriteStationShots(tsSetupRecord, iTarget++, false, false);
          this.WriteStationShots(tsSetupRecord, iTarget++, false, true);
        }
        else
        {
          // Other face orders alternate direction by round: round numbers 1, 3, 5 go forward and
          // 2, 4, 6 go backward. Face order 2 again reads two indexes per point and advances
          // iTarget by 2. Any other value post-increments iTarget inside the call.
          bool flag = info.iFaceOrder == 2;
          this.WriteStationShots(tsSetupRecord, flag ? iTarget : iTarget++, flag, iRound % 2 != 0);
          if (flag)
            iTarget += 2;
        }
        // The completion marker gets its own id, so round and marker ids bracket the shot ids
        // written in between.
        this.can.AppendChild(this.AddNodeWithId(this.document.CreateElement("ROUND_COMPLETE")));
      }
      return true;
    }

    /// <summary>
    /// Describes the prism and target for the setup point at index nth.
    /// </summary>
    private XmlNode CreateTargetElement(ITsSetupRecord tsSetupRecord, int nth)
    {
      XmlNode node = this.document.CreateElement("BASE_STATION_NETWORK_STATION");
      JOB_TS_SETUP_POINT_TARGET_INFO targetInfo = tsSetupRecord.TempTsStationSetupPointTargetInfo(nth);
      string prismName;
      // A custom prism name takes precedence. Otherwise the instrument's name for ePrismType is
      // used.
      if (targetInfo.wzCustomPrismName != null)
        prismName = targetInfo.wzCustomPrismName;
      else
        prismName = InstrumentsInterface.TheInstruments.GetPrismName(targetInfo.ePrismType).ToString();
      node.AppendChild(this.CreateTextElement("PRISM_TYPE", prismName));
      node.AppendChild(this.CreateTextElement("PRISM_CONSTANT", this.FormatNumber(targetInfo.dPrismConstant)));
      node.AppendChild(this.CreateTextElement("PRISM_OFFSET", this.FormatNumber(targetInfo.dPrismOffset)));
      node.AppendChild(this.CreateTextElement("TARGET_HEIGHT", this.FormatNumber(targetInfo.dTargetHeight)));
      // The target height is written twice: once as plain text and once inside the four-child
      // value element from CreateValueElement.
      node.AppendChild(this.CreateValueElement("BACK_SIGHT_JUSTIFICATION_HEIGHT", targetInfo.dTargetHeight));
      return node;
    }
  }
}
}
