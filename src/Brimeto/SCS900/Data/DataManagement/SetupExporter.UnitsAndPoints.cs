/*
 * Builds the setups part of the export. This covers the unit and scale-factor header nodes, the
 * per-name cache of point nodes for job points and setup points, and the SetupsNode property that
 * drives the whole export into can. Reading SetupsNode appends the settings first. Then, for each
 * loadable station setup, it writes the station, environment, point details and setup point. After
 * that it writes either the network rounds with their observations or, when the network steps
 * return false, a target and a point element per reduced point. NodeCache keeps the first node
 * registered for each name.
 */
using System.Collections.Generic;
using System.Xml;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Driver.Instrument;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement {
internal partial class SetupExporter
{
    private partial class PointXmlWriter
    {
        //Units

        private string SurveyUnitName
        {
            // Maps OpenWOWorkflowArgs.SurveyUnit to its text for the three listed units. Any other
            // value gives an empty string.
            get
            {
                switch (OpenWOWorkflowArgs.SurveyUnit.IntValue)
                {
                    case (int)SurveyUnits.Meters:
                        return StringXorCodec.ApplyXor(@"Meter", 60391);
                    case (int)SurveyUnits.USSurveyFeet:
                        return StringXorCodec.ApplyXor(@"USSurveyFoot", 59705);
                    case (int)SurveyUnits.InternationalFeet:
                        return StringXorCodec.ApplyXor(@"InternationalFoot", 61071);
                    default:
                        return "";
                }
            }
        }

        private string AngleUnitName
        {
            // Only DMS and gons have a text here. Every other angle unit gives an empty string.
            get
            {
                switch (OpenWOWorkflowArgs.AngleUnit.IntValue)
                {
                    case (int)AngleUnits.DMS:
                        return StringXorCodec.ApplyXor(@"Degree_DecimalMinuteSecond", 63554);
                    case (int)AngleUnits.Gons:
                        return StringXorCodec.ApplyXor(@"Gon", 58294);
                    default:
                        return "";
                }
            }
        }

        private XmlNode HeaderNode2
        {
            // Every read creates a new node with a fresh id from AddNodeWithId, along with new
            // scale-factor and projection children.
            get
            {
                XmlNode node = AddNodeWithId(document.CreateElement(StringXorCodec.ApplyXor(@"ParameterRegistry", 63167)));
                node.AppendChild(ScaleFactorNode);
                node.AppendChild(SurveyUnitsNode);
                return node;
            }
        }

        private XmlNode SurveyUnitsNode
        {
            get
            {
                // The notes node comes first. The three children after it are empty elements.
                XmlNode node = document.CreateElement(StringXorCodec.ApplyXor(@"Projections", 61536));

                node.AppendChild(NotesNode);
                node.AppendChild(document.CreateElement(StringXorCodec.ApplyXor(@"UTM", 57399)));
                node.AppendChild(document.CreateElement(StringXorCodec.ApplyXor(@"LTM", 57553)));
                node.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 63407)));

                return node;
            }
        }

        /// <summary>
        /// InvariantCulture keeps the period as the decimal separator whatever the device locale,
        /// so exported numbers read the same on every device.
        /// </summary>
        private string FormatNumber(double value)
        {
            return value.ToString(StringXorCodec.ApplyXor("0.000000000", 63683), System.Globalization.CultureInfo.InvariantCulture);
        }

        private string ScaleFactorText
        {
            get
            {
                return FormatNumber(InstrumentsInterface.TheInstruments.GetScaleFactor());
            }
        }

        private XmlNode ScaleFactorNode
        {
            // The scale children depend on AtmosphericCorrectionsArgs.ApplyScaleFactor. When it is
            // set, a mode text is written plus the instrument scale factor from ScaleFactorText.
            // When it is clear, only a different mode text is written. The azimuth-format and
            // grid-coordinate children follow in both cases.
            get
            {
                XmlNode node = document.CreateElement(StringXorCodec.ApplyXor(@"GlobalStationCorrections", 61482));
                if (AtmosphericCorrectionsArgs.ApplyScaleFactor.BoolValue)
                {
                    node.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("InstrumentMeasureScale", 61015), StringXorCodec.ApplyXor(@"UseInstrumentScale", 57776)));
                    node.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"UserGlobalScale", 57741), ScaleFactorText));
                }
                else
                {
                    node.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("InstrumentMeasureScale", 61015), StringXorCodec.ApplyXor(@"UseDefaultScale", 62476)));
                }

                node.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63278), AzimuthFormatText));
                node.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59795), GridCoordText));
                return node;
            }
        }

        /// <summary>
        /// Caches one point node per name and leaves a name that is already present untouched.
        /// CreatePointNode can return null, and that null is stored as well, so the name still
        /// counts as taken.
        /// </summary>
        private void RegisterPoint(IGCPoint point, ulong id)
        {
            if (!NodeCache.ContainsKey(point.Name))
            {
                NodeCache.Add(point.Name, CreatePointNode(id, point));
            }
        }

        /// <summary>
        /// Follows the same first-wins rule as RegisterPoint, except that a null node is not
        /// cached. A null comes from a manually entered point or missing design coordinates, and in
        /// that case a later call for the same name can still add a node.
        /// </summary>
        private void RegisterSetupPoint(JOB_TS_SETUP_POINT tsSetup, ulong id)
        {
            if (NodeCache.ContainsKey(tsSetup.wzPointName))
            {
                return;
            }

            XmlNode node = CreateSetupPointNode(id, tsSetup);
            if (null != node)
            {
                NodeCache.Add(tsSetup.wzPointName, node);
            }
        }

        /// <summary>
        /// Callers read this straight after AddNodeWithId and use it as the id that call assigned.
        /// </summary>
        private ulong LastRecordNumber { get { return NextId - 1; } }

        private XmlNode SetupsNode
        {
            // Reading this property performs the whole export into can and then returns can, so
            // each read appends everything again.
            get
            {
                can.AppendChild(GeneralSettingsNode);
                can.AppendChild(UnitSettingsNode);
                can.AppendChild(HeaderNode2);

                // Every point returned for an empty NLExtents with this mask gets its node through
                // BuildPointNode before any setup is processed.
                IEnumerable<IGCPoint> points = SCS900ShapeObjectDB.Instance.GetPoints(new NLExtents(), 7288u);
                foreach (IGCPoint pt in points)
                {
                    BuildPointNode(pt);
                }

                // Setups are visited by index, and one that loads as null is skipped.
                for (int i = 0; i < SCS900ShapeObjectDB.Instance.StationSetupTotalCount; ++i)
                {
                    ITsSetupRecord tempTsSetup = SCS900ShapeObjectDB.Instance.LoadTsStationSetupRecord(i);
                    if (null == tempTsSetup)
                    {
                        continue;
                    }

                    LoadSetupPoints(tempTsSetup);
                    // cap is checked after LoadSetupPoints has run for this setup. A negative
                    // value skips all output for the setup.
                    if (cap < 0)
                    {
                        continue;
                    }

                    // The order matters: these writers set FieldBookTotal, JobFileCount and
                    // ReductionTotal, which the setup point and the measurement elements then
                    // reference.
                    WriteStationInfo(tempTsSetup);
                    WriteEnvironment(tempTsSetup);
                    WritePointDetails();
                    WriteSetupPoint(tempTsSetup);

                    // Short-circuit: if AppendNetworkMeasurements finds no network info,
                    // ExportNetworkMeasurements is not called. If the rounds were written but
                    // ExportNetworkMeasurements then returns false, the per-point fallback below
                    // still runs after them.
                    if (!AppendNetworkMeasurements(tempTsSetup) || !ExportNetworkMeasurements(tempTsSetup))
                    {
                        for (int s = 0; s < ReductionList.Count; ++s)
                        {
                            can.AppendChild(AddNodeWithId(CreateTargetElement(tempTsSetup, (int)ReductionList[s])));

                            // This is the id of the target element just appended. It is passed in
                            // the ulTimeOffset position, so the point element's time-difference
                            // child carries it.
                            ulong lastRecord = LastRecordNumber;
                            int version = 0;
                            JOB_TS_SETUP_POINT station = tempTsSetup.TempTsStationSetupPoint((int)ReductionList[s], ref version);

                            // Manually entered points get the manual-entry step, except the one at
                            // index cap, which is always a setup. Neither step is
                            // ExportStep.Station, so the point gets a direction element with face
                            // None.
                            ExportStep step = station.ePointRecSubType == jobPointSubType.PointSubTypeManuallyEntered ? ExportStep.ManualEntry : ExportStep.Setup;
                            if ((int)ReductionList[s] == cap)
                            {
                                step = ExportStep.Setup;
                            }

                            can.AppendChild(AddNodeWithId(CreatePointElement(station, cachedNorthing, cachedEasting, ReductionTotal, EnvironmentCount, lastRecord, step, ExportFlag.None, 0, 0)));
                            RegisterSetupPoint(station, LastRecordNumber);
                        }
                    }

                    // Reset runs before the record is unloaded, once for each setup that was
                    // exported.
                    Reset();
                    tempTsSetup.UnloadTsSetup();
                }

                return can;
            }
        }

        /// <summary>
        /// Writes one observation point element per reduced point, each referring to its target
        /// through FieldBookList. It returns false without writing anything when the record has no
        /// network measurement info.
        /// </summary>
        private bool ExportNetworkMeasurements(ITsSetupRecord record)
        {
            JOB_NETWORK_MEASUREMENT_INFO GetNetwork = default(JOB_NETWORK_MEASUREMENT_INFO);
            if (!record.TempTsStationNetworkMeasurementInfo(ref GetNetwork))
            {
                return false;
            }

            for (int i = 0; i < ReductionList.Count; ++i)
            {
                int shotCount = 0;
                JOB_TS_SETUP_POINT station = record.TempTsStationSetupPoint((int)ReductionList[i], ref shotCount);
                ulong fieldBookId = (ulong)FieldBookList[(int)ReductionList[i]];

                // Counts the shots whose slope distance is present. For example, with shotCount 4
                // and one distance equal to NLConstants.MissingDoubleValue, validShots ends at 3.
                int validShots = 0;
                for (int j = 0; j < shotCount; ++j)
                {
                    JOB_REPETITION_SHOT repetitionShot = record.TempTsStationGetRepetitionShot((int)ReductionList[i], j);
                    if (NLConstants.MissingDoubleValue == repetitionShot.dSD)
                    {
                        continue;
                    }

                    validShots++;
                }

                XmlNode node = CreatePointElement(station, cachedNorthing, cachedEasting, ReductionTotal, EnvironmentCount, fieldBookId, ExportStep.Observations, ExportFlag.None, shotCount, validShots);
                if (null != node)
                {
                    can.AppendChild(AddNodeWithId(node));
                    RegisterSetupPoint(station, LastRecordNumber);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the cached node for a job point, and returns null when the record-type attribute
        /// is missing or not a JOB_POINT_RECORD_TYPE. The key child is the id passed in, and the
        /// status comes from the record type through ToPointKind.
        /// </summary>
        private XmlNode CreatePointNode(ulong id, IGCPoint point)
        {
            JOB_POINT_RECORD_TYPE jobPointRecType = point[PointAttributes.RecordType] as JOB_POINT_RECORD_TYPE;
            if (null == jobPointRecType)
            {
                return null;
            }

            XmlNode xmlNode = document.CreateElement(StringXorCodec.ApplyXor(@"AdjustedPoint", 58505));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Key", 60265), FormatId(id)));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Class", 61890), point.Name));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Name", 59824), point[PointAttributes.Description] as string));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Status", 62888), GetPointKindName(ToPointKind(jobPointRecType))));

            XmlNode pointLocationNode = document.CreateElement(StringXorCodec.ApplyXor(@"PointLocation", 57598));
            // Location y is written first, then x, then z.
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"N", 59141), FormatNumber(point.Location.y)));
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"E", 59450), FormatNumber(point.Location.x)));
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Elev", 59036), FormatNumber(point.Location.z)));
            xmlNode.AppendChild(pointLocationNode);

            // The attributes child is added only when BuildAttributesNode returns a node.
            XmlNode extensions = BuildAttributesNode(point);
            if (null != extensions)
            {
                xmlNode.AppendChild(extensions);
            }

            return xmlNode;
        }

        /// <summary>
        /// Builds the cached node for a setup point from its design coordinates. It returns null
        /// for manually entered points, and also when any of the design northing, easting or
        /// elevation is NLConstants.MissingDoubleValue.
        /// </summary>
        private XmlNode CreateSetupPointNode(ulong id, JOB_TS_SETUP_POINT tsSetup)
        {
            bool notManuallyEntered = tsSetup.ePointRecSubType != jobPointSubType.PointSubTypeManuallyEntered;
            if (!notManuallyEntered)
            {
                return null;
            }

            double y = notManuallyEntered ? tsSetup.dDesignN : tsSetup.dMeasuredN;
            double x = notManuallyEntered ? tsSetup.dDesignE : tsSetup.dMeasuredE;
            double Elevation = notManuallyEntered ? tsSetup.dDesignElv : tsSetup.dMeasuredElv;
            if (y == NLConstants.MissingDoubleValue || x == NLConstants.MissingDoubleValue || Elevation == NLConstants.MissingDoubleValue)
            {
                return null;
            }

            XmlNode xmlNode = document.CreateElement(StringXorCodec.ApplyXor(@"AdjustedPoint", 58505));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Key", 60265), FormatId(id)));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Class", 61890), tsSetup.wzPointName));
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Name", 59824), tsSetup.wzPointDescription));

            string status = notManuallyEntered ? StringXorCodec.ApplyXor(@"Estimated", 61567) : StringXorCodec.ApplyXor(@"OK", 60970);
            xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Status", 62888), status));

            XmlNode pointLocationNode = document.CreateElement(StringXorCodec.ApplyXor(@"PointLocation", 57598));
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"N", 59141), FormatNumber(y)));
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"E", 59450), FormatNumber(x)));
            pointLocationNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor(@"Elev", 59036), FormatNumber(Elevation)));
            xmlNode.AppendChild(pointLocationNode);

            return xmlNode;
        }
    }
}
}
