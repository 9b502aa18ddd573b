/*
 * Writes one setup's station, environment and point-details records and its repetition shots into
 * rootNode. The writers share fields. WriteStationInfo sets FieldBookTotal, and WriteEnvironment
 * sets JobFileCount and the two cached readings. WritePointDetails reads FieldBookTotal and
 * JobFileCount and sets ReductionTotal, so the setup loop runs these three in that order.
 * WriteStationShots walks ReductionList, writes each point's target element with one id kept in
 * FieldBookList, writes one or two repetition elements per point, and registers each setup point
 * by name.
 */
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
internal partial class SetupExporter
{
    private partial class PointXmlWriter
    {
        #region Private methods
        /// <summary>
        /// targetMethodStart is the first repetition-shot index to read. With slopeFix, two
        /// consecutive indexes are written per point; otherwise only one. reverseEnume walks
        /// ReductionList from its last entry down to 0 instead of upward.
        /// </summary>
        private void WriteStationShots(ITsSetupRecord tsSetupRecord, int targetMethodStart, bool slopeFix, bool reverseEnume)
        {
            JOB_TS_SETUP_POINT tsSetupPoint;
            ulong previousSetupId;
            int tempTargetMethodStart;

            // The step assigns i through --i or ++i, which moves i by exactly one per iteration in
            // the chosen direction.
            for (int i = reverseEnume ? (ReductionList.Count - 1) : 0;
                 reverseEnume ? i >= 0 : i < ReductionList.Count;
                 i = reverseEnume ? --i : ++i)
            {

                // Reset before each call because TempTsStationSetupPoint fills it by ref. A point
                // for which it is still 0 afterwards is skipped.
                tempTargetMethodStart = 0;

                tsSetupPoint = tsSetupRecord.TempTsStationSetupPoint((int)ReductionList[i], ref tempTargetMethodStart);
                // FieldBookList holds, for each point index, the id of that point's target
                // element, or 0 while none has been written.
                previousSetupId = (ulong)FieldBookList[(int)ReductionList[i]];

                if (tempTargetMethodStart == 0)
                    continue;

                // n is the offset added to targetMethodStart. The loop body runs a second time
                // only when slopeFix is set.
                for (int n = 0; n < 2; n++)
                {
                    XmlNode totalStation;
                    JOB_TS_SETUP_POINT_TARGET_INFO targetInfo;
                    JOB_REPETITION_SHOT repetitionShot = tsSetupRecord.TempTsStationGetRepetitionShot((int)ReductionList[i], targetMethodStart + n);

                    // A target element is written only when target info exists. On the slopeFix
                    // second pass, previousSetupId is already non-zero, so the target is written
                    // again under the same id through AddIdAttribute.
                    if (tsSetupRecord.TempTsStationSetupPointTargetInfo((int)ReductionList[i], out targetInfo))
                    {
                        if (previousSetupId == 0)
                        {
                            rootNode.AppendChild(AddNodeWithId(CreateTargetElement(tsSetupRecord, (int)ReductionList[i])));
                            // The chained assignment keeps the local and FieldBookList in step.
                            // The repetition element below, and every later pass over this point,
                            // then reference the new id.
                            FieldBookList[(int)ReductionList[i]] = previousSetupId = LastRecordNumber;
                        }
                        else
                        {
                            rootNode.AppendChild(AddIdAttribute(CreateTargetElement(tsSetupRecord, (int)ReductionList[i]), previousSetupId));
                        }
                    }

                    // The two passes differ only in the first two numeric arguments. The first
                    // shot gets the cached environment readings. The second gets the
                    // FieldBookTotal and JobFileCount record ids converted to double. Both carry
                    // ReductionTotal, EnvironmentCount and the target id as the three ulong
                    // values.
                    if (n == 0)
                    {
                        totalStation = CreateRepetitionElement(tsSetupPoint, repetitionShot, cachedNorthing, cachedEasting,
                                                               ReductionTotal, EnvironmentCount, previousSetupId, ExportStep.Observation);
                    }
                    else
                    {
                        totalStation = CreateRepetitionElement(tsSetupPoint, repetitionShot, FieldBookTotal, JobFileCount,
                                                               ReductionTotal, EnvironmentCount, previousSetupId, ExportStep.Observation);
                    }

                    rootNode.AppendChild(AddNodeWithId(totalStation));
                    // LastRecordNumber is read straight after AddNodeWithId. RegisterSetupPoint
                    // ignores names that are already cached, so only the first shot written for a
                    // point name can create its cache entry.
                    RegisterSetupPoint(tsSetupPoint, LastRecordNumber);

                    if (!slopeFix)
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the station record and assigns its id before adding any children. That id is
        /// kept in FieldBookTotal for WritePointDetails and for second-face shots. Accuracy, model,
        /// serial and firmware come from the setup record; the other children are fixed texts or
        /// empty elements. The node is attached to rootNode only after it is filled.
        /// </summary>
        private void WriteStationInfo(ITsSetupRecord tsSetupRecord)
        {
            XmlNode totalStation = document.CreateElement(StringXorCodec.ApplyXor("", 59904));
            AddNodeWithId(totalStation);
            FieldBookTotal = LastRecordNumber;

            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61015), StringXorCodec.ApplyXor("", 61052)));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 57414)));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 60701)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60743), StringXorCodec.ApplyXor("", 58951)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60284), StringXorCodec.ApplyXor("", 61191)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59666), StringXorCodec.ApplyXor("", 58433)));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 62371)));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 59289)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61147), tsSetupRecord.TempTsStationHorizAccuracy));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58648), tsSetupRecord.TempTsStationVertAccuracy));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 62732)));
            totalStation.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 62914)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59416), StringXorCodec.ApplyXor("", 63083)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60507), tsSetupRecord.TempTsStationModel));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58663), tsSetupRecord.TempTsStationSerial));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60483), tsSetupRecord.TempTsStationFirmware));

            rootNode.AppendChild(totalStation);
        }

        /// <summary>
        /// Writes the environment record only when both pressure and temperature are present. If
        /// either equals NLConstants.MissingDoubleValue, nothing is written, and JobFileCount,
        /// cachedEasting and cachedNorthing keep whatever values they held.
        /// </summary>
        private void WriteEnvironment(ITsSetupRecord tsSetupRecord)
        {
            double tempPressure = tsSetupRecord.TempTsStationPressure;
            double tempTemperature = tsSetupRecord.TempTsStationTemperature;

            if ((tempPressure == NLConstants.MissingDoubleValue) || (tempTemperature == NLConstants.MissingDoubleValue))
                return;

            XmlNode totalStation = document.CreateElement(StringXorCodec.ApplyXor("", 58293));
            AddNodeWithId(totalStation);
            JobFileCount = LastRecordNumber;

            // Pressure is stored in cachedEasting and temperature in cachedNorthing. The point and
            // shot builders later receive these as their first two numeric arguments.
            cachedEasting = tempPressure;
            cachedNorthing = tempTemperature;

            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59947), FormatNumber(cachedEasting)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59363), FormatNumber(cachedNorthing)));
            totalStation.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63717), FormatNumber(tsSetupRecord.TempTsStationPPM)));

            rootNode.AppendChild(totalStation);
        }

        /// <summary>
        /// Gives the type text that WritePointDetails writes for the current mode. Any value
        /// outside the six listed cases yields an empty string.
        /// </summary>
        private string GetPointTypeName(ExportMode exportMode)
        {
            switch (exportMode)
            {
                case ExportMode.None:
                    return StringXorCodec.ApplyXor("", 61052);
                case ExportMode.KnownPoint:
                    return StringXorCodec.ApplyXor("", 63027);
                case ExportMode.Resection:
                    return StringXorCodec.ApplyXor("", 58581);
                case ExportMode.RefLine:
                    return StringXorCodec.ApplyXor("", 61017);
                case ExportMode.Azimuth:
                    return StringXorCodec.ApplyXor("", 60003);
                case ExportMode.HeightOnly:
                    return StringXorCodec.ApplyXor("", 59970);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Wraps one number in a four-child element: a fixed first child, the value, then two
        /// children fixed at 0, formatted the same way as the value.
        /// </summary>
        private XmlNode CreateValueElement(string name, double value)
        {
            XmlNode element = document.CreateElement(name);
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60082), StringXorCodec.ApplyXor("", 61339)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58971), FormatNumber(value)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61185), FormatNumber(0d)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60343), FormatNumber(0d)));

            return element;
        }

        /// <summary>
        /// Writes the point-details record for currentPoint. It refers to the station and
        /// environment records through FieldBookTotal and JobFileCount, so it must follow
        /// WriteStationInfo and WriteEnvironment for the same setup. Its own id becomes
        /// ReductionTotal, which later shot and point elements repeat, and currentPoint is
        /// registered under that id.
        /// </summary>
        private void WritePointDetails()
        {
            XmlNode element = document.CreateElement(StringXorCodec.ApplyXor("", 57750));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59980), currentPoint.wzPointName));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63347), FormatNumber(currentPoint.dInstrumentHeight)));
            element.AppendChild(CreateValueElement(StringXorCodec.ApplyXor("", 63014), currentPoint.dInstrumentHeight));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 57682), FormatId(FieldBookTotal)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 62069), FormatId(JobFileCount)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 57972), StringXorCodec.ApplyXor("", 63083)));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 62733), Sequence.ToString()));
            // The scale factor is read from the instrument at write time, not from the setup
            // record.
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61170),
                FormatNumber(Brimeto.SCS900.Driver.Instrument.InstrumentsInterface.TheInstruments.GetScaleFactor())));
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63440), StringXorCodec.ApplyXor("", 63712)));
            element.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 57387)));
            // The type text comes from GetPointTypeName for the writer's mode field.
            element.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60146), GetPointTypeName(mode)));

            rootNode.AppendChild(AddNodeWithId(element));
            ReductionTotal = LastRecordNumber;
            RegisterSetupPoint(currentPoint, ReductionTotal);
        }
        #endregion
    }
}
}
