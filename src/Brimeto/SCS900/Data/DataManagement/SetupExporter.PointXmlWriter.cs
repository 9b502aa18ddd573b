/*
 * Builds the XML elements for one point and for the export's settings, all created on the shared
 * document. BuildPointNode writes a point's name, description, fixed texts and kind. For control
 * records it adds a section picked by record type and subtype, followed by GPS raw data, optional
 * code attributes and coordinates. It appends the result to ActiveNode (through can) and then
 * registers the point. The settings properties read workflow arguments and build new element trees
 * on every read.
 */
using System.Collections.Generic;
using System.Xml;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
    internal partial class SetupExporter
    {
        private partial class PointXmlWriter
        {
            /// <summary>
            /// Disabled and Enabled are 0 and 1. None and Reversed are aliases that share those
            /// values, so Reversed compares equal to Enabled, and a switch can't list both names as
            /// cases.
            /// </summary>
            internal enum ExportFlag
            {
                Disabled,
                Enabled,
                None = Disabled,
                Reversed = Enabled
            }

            /// <summary>
            /// The steps are numbered in declaration order from Start at 0 to ManualEntry at 16,
            /// with no aliases.
            /// </summary>
            internal enum ExportStep
            {
                Start,
                WriteHeader,
                WritePoint,
                WriteAttributes,
                WriteLocation,
                WriteDesign,
                WriteSettings,
                WriteUnits,
                WriteNotes,
                WriteFooter,
                Finish,
                Done,
                Station,
                Setup,
                Observation,
                Observations,
                ManualEntry
            }

            /// <summary>
            /// The second group of names share values with the first: KnownPoint is Line, Resection
            /// is Arc, RefLine is Spiral, Azimuth is Curve, HeightOnly is Control and None is
            /// Point. A check such as mode == ExportMode.KnownPoint is therefore true whenever mode
            /// is Line.
            /// </summary>
            internal enum ExportMode
            {
                Point,
                Line,
                Arc,
                Spiral,
                Curve,
                Control,
                None = Point,
                KnownPoint = Line,
                Resection = Arc,
                RefLine = Spiral,
                Azimuth = Curve,
                HeightOnly = Control
            }

            private ulong NextId = 1uL;

            /// <summary>
            /// Cached nodes are looked up by a string key.
            /// </summary>
            private Dictionary<string, XmlNode> NodeCache = new Dictionary<string, XmlNode>();

            /// <summary>
            /// can and rootNode are both views of ActiveNode, so changing ActiveNode changes where
            /// both of them point.
            /// </summary>
            private XmlNode can => ActiveNode;

            private XmlNode rootNode => ActiveNode;

            private int cap = -1;

            private int currentIndex = -1;

            private JOB_TS_SETUP_POINT currentPoint = default(JOB_TS_SETUP_POINT);

            /// <summary>
            /// The starting value is Line, which is the same value as KnownPoint.
            /// </summary>
            private ExportMode mode = ExportMode.Line;

            /// <summary>
            /// The cached coordinates start as NLConstants' missing value, which tells "not yet
            /// set" apart from a real coordinate.
            /// </summary>
            private double cachedEasting = NLConstants.MissingDoubleValue;

            private double cachedNorthing = NLConstants.MissingDoubleValue;

            /// <summary>
            /// Returns null when the point has no code attribute or none of its attributes is
            /// supported; BuildPointNode checks for that and leaves the element out. Otherwise it
            /// returns a wrapper element holding one code element, named by the code, with a child
            /// for each attribute.
            /// </summary>
            private XmlNode BuildAttributesNode(IGCPoint point)
            {
                // firstRecord is passed by ref into ReadAttributeFromPointRecord, so it has to be
                // a local set to true before the call.
                bool firstRecord = true;
                FxlJobFileHandler fxlJobFileHandler = SCS900ShapeObjectDB.Instance.GetJobFxlHandler() as FxlJobFileHandler;
                FxlCodeAttribute fxlCodeAttribute = fxlJobFileHandler.ReadAttributeFromPointRecord((GCJobPoint)point, ref firstRecord, SCS900ShapeObjectDB.Instance.GetFxlFile());
                if ((object)fxlCodeAttribute == null || fxlCodeAttribute.GetSupportedAttributeCount() <= 0)
                {
                    return null;
                }
                XmlNode xmlNode = document.CreateElement(StringXorCodec.ApplyXor("", 59140));
                XmlNode codeNode = document.CreateElement(StringXorCodec.ApplyXor("", 58264));
                AddAttribute(codeNode, StringXorCodec.ApplyXor("", 61890), fxlCodeAttribute.GetCodeName());
                // The loop runs over GetAttributeCount, not the supported count checked above. An
                // index whose GetAttribute gives null is skipped, so the code element can end up
                // with fewer children than the count.
                for (int index = 0; index < fxlCodeAttribute.GetAttributeCount(); index++)
                {
                    FXLAttribute attribute = null;
                    fxlCodeAttribute.GetAttribute(index, out attribute);
                    if (attribute != null)
                    {
                        codeNode.AppendChild(BuildAttributeNode(attribute));
                    }
                }
                xmlNode.AppendChild(codeNode);
                return xmlNode;
            }

            /// <summary>
            /// Returns null, with nothing appended to the active node and nothing registered, when
            /// the point has no record-type attribute. Otherwise the child order is fixed: name,
            /// description, four fixed or kind texts, an optional control section, GPS raw data,
            /// attributes, then the three coordinates.
            /// </summary>
            private XmlNode BuildPointNode(IGCPoint point)
            {
                JOB_POINT_RECORD_TYPE recordType = ((IGCShapeObject)point)[PointAttributes.RecordType] as JOB_POINT_RECORD_TYPE;
                if (recordType == null)
                {
                    return null;
                }
                XmlNode xmlNode = document.CreateElement(StringXorCodec.ApplyXor("", 62593));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), point.Name));
                // as string gives null when the description attribute is missing or is not a
                // string.
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59824), ((IGCShapeObject)point)[PointAttributes.Description] as string));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58476), StringXorCodec.ApplyXor("", 62518)));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63136), StringXorCodec.ApplyXor("", 59920)));
                // The kind text comes from the record type: ToPointKind maps it to a kind, and
                // GetPointKindName names that kind.
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 62888), GetPointKindName(ToPointKind(recordType))));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 62311), StringXorCodec.ApplyXor("", 62103)));
                // Only control and ASCII control records get the extra section, and only when they
                // carry a design point. The design point is looked up by name in the shape
                // database and is paired with a delta node from the measured point to that design
                // point.
                if (recordType.ePointRecType == jobPointRecType.jobPointRecControl || recordType.ePointRecType == jobPointRecType.jobPointRecASCIIControlPoint)
                {
                    object designPoint = ((IGCShapeObject)point)[PointAttributes.DesignPoint];
                    if (designPoint != null)
                    {
                        IGCPoint pointByName = SCS900ShapeObjectDB.Instance.GetPointByName(((JOB_DESIGN_POINT)designPoint).wzDesignPointName);
                        // ASCII control records take station and offset nodes whatever their
                        // subtype. For example, an ASCII control point with a measured subtype
                        // still comes here, not to the measured branch.
                        if (recordType.ePointRecType == jobPointRecType.jobPointRecASCIIControlPoint)
                        {
                            xmlNode.AppendChild(AppendNodes(BuildStationOffsetNodes(point), BuildDeltaNode(point, pointByName)));
                        }
                        else if (recordType.ePointRecSubType == jobPointSubType.jobPointSubMeasured)
                        {
                            xmlNode.AppendChild(AppendNodes(BuildPointNodes(pointByName), BuildDeltaNode(point, pointByName)));
                        }
                        else if (recordType.ePointRecSubType == jobPointSubType.jobPointSubCalculated || recordType.ePointRecSubType == jobPointSubType.jobPointSubStored)
                        {
                            xmlNode.AppendChild(AppendNodes(BuildReferenceLineNodes(point, pointByName), BuildDeltaNode(point, pointByName)));
                        }
                        else if (recordType.ePointRecSubType == jobPointSubType.jobPointSubInputed)
                        {
                            xmlNode.AppendChild(AppendNodes(BuildDesignSurfaceNodes(point), BuildDeltaNode(point, pointByName)));
                        }
                    }
                }
                xmlNode.AppendChild(BuildGpsRawDataNode(point));
                XmlNode attributesNode = BuildAttributesNode(point);
                if (attributesNode != null)
                {
                    xmlNode.AppendChild(attributesNode);
                }
                // The coordinates are written in y, x, z order. NLLocation takes easting as x, as
                // CsvLineEntry builds it, so this writes northing, then easting, then elevation.
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59141), FormatNumber(((INLPointLocation)point).Location.y)));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59450), FormatNumber(((INLPointLocation)point).Location.x)));
                xmlNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59036), FormatNumber(((INLPointLocation)point).Location.z)));
                // The element is wrapped by AddNodeWithId before it is appended, and RegisterPoint
                // runs afterwards. RegisterPoint therefore reads LastRecordNumber as it stands
                // once the node has been added.
                can.AppendChild(AddNodeWithId(xmlNode));
                RegisterPoint(point, LastRecordNumber);
                return xmlNode;
            }

            /// <summary>
            /// Each read creates a new settings element and new children in a fixed order, so two
            /// reads give two separate trees that can be appended in different places.
            /// </summary>
            private XmlNode GeneralSettingsNode
            {
                get
                {
                    XmlNode xmlNode = AddNodeWithId(document.CreateElement(StringXorCodec.ApplyXor("", 57378)));
                    xmlNode.AppendChild(EnvironmentNode2);
                    xmlNode.AppendChild(StationNode);
                    xmlNode.AppendChild(EmptyNode);
                    xmlNode.AppendChild(ValueNode);
                    xmlNode.AppendChild(CoordinateOrderNode);
                    xmlNode.AppendChild(TemperatureUnitNode);
                    xmlNode.AppendChild(PressureUnitNode);
                    xmlNode.AppendChild(ContainerNode);
                    xmlNode.AppendChild(TerminatorNode);
                    xmlNode.AppendChild(StationFormatNode);
                    return xmlNode;
                }
            }

            /// <summary>
            /// Like GeneralSettingsNode, each read builds a new tree. FormatNode supplies its own
            /// nested decimal and header children.
            /// </summary>
            private XmlNode UnitSettingsNode
            {
                get
                {
                    XmlNode xmlNode = AddNodeWithId(document.CreateElement(StringXorCodec.ApplyXor("", 58850)));
                    xmlNode.AppendChild(AzimuthFormatNode);
                    xmlNode.AppendChild(GridCoordNode);
                    xmlNode.AppendChild(SeparatorNode);
                    xmlNode.AppendChild(UnitsNode);
                    xmlNode.AppendChild(FormatNode);
                    xmlNode.AppendChild(FooterNode);
                    return xmlNode;
                }
            }

            /// <summary>
            /// A GridCoord value that has no case here, such as a value outside the four handled
            /// ones, gives an empty string. The element is then still written, with empty text.
            /// </summary>
            private string GridCoordText
            {
                get
                {
                    switch ((GridCoordinate)OpenWOWorkflowArgs.GridCoord.IntValue)
                    {
                        case GridCoordinate.CALIBRATED:
                            return StringXorCodec.ApplyXor("", 60515);
                        case GridCoordinate.GRID:
                            return StringXorCodec.ApplyXor("", 62069);
                        case GridCoordinate.GROUND:
                            return StringXorCodec.ApplyXor("", 60274);
                        case GridCoordinate.LOCALGRID:
                            return StringXorCodec.ApplyXor("", 63217);
                        default:
                            return "";
                    }
                }
            }

            /// <summary>
            /// The argument stores 0 for Fahrenheit and 1 for Celsius. Any other value falls to the
            /// default and gives empty text.
            /// </summary>
            private string TemperatureUnitText
            {
                get
                {
                    switch ((TemperatureUnits)AtmosphericCorrectionsArgs.TemperatureUnit.IntValue)
                    {
                        case TemperatureUnits.FAHRENHEIT:
                            return StringXorCodec.ApplyXor("", 61478);
                        case TemperatureUnits.CELCIUS:
                            return StringXorCodec.ApplyXor("", 59943);
                        default:
                            return "";
                    }
                }
            }

            private string StationFormatText
            {
                get
                {
                    switch ((StationFormats)OpenWOWorkflowArgs.StationFormat.IntValue)
                    {
                        case StationFormats.Metres:
                            return StringXorCodec.ApplyXor("", 59806);
                        case StationFormats.Feet:
                            return StringXorCodec.ApplyXor("", 57696);
                        case StationFormats.FeetAndInchesFraction:
                            return StringXorCodec.ApplyXor("", 60134);
                        default:
                            return "";
                    }
                }
            }

            private string PressureUnitText
            {
                get
                {
                    // Only the three listed pressure units have a text; every other stored value
                    // gives an empty string.
                    switch ((PressureUnits)AtmosphericCorrectionsArgs.PressureUnit.IntValue)
                    {
                        case PressureUnits.MMHG:
                            return StringXorCodec.ApplyXor("", 57441);
                        case PressureUnits.HG:
                            return StringXorCodec.ApplyXor("", 59117);
                        case PressureUnits.ATMOS:
                            return StringXorCodec.ApplyXor("", 58961);
                        default:
                            return "";
                    }
                }
            }

            private string CoordinateOrderText
            {
                get
                {
                    switch ((CoordinateOrders)OpenWOWorkflowArgs.CoordinateOrder.IntValue)
                    {
                        case CoordinateOrders.NORTH_EAST:
                            return StringXorCodec.ApplyXor("", 63290);
                        case CoordinateOrders.EAST_NORTH:
                            return StringXorCodec.ApplyXor("", 61363);
                        default:
                            return "";
                    }
                }
            }

            /// <summary>
            /// False gives the same text that BuildPointNode and DecimalNode write as a fixed
            /// value; true gives the other text.
            /// </summary>
            private string FormatYesNo(bool value)
            {
                return (!value) ? StringXorCodec.ApplyXor("", 62103) : StringXorCodec.ApplyXor("", 59025);
            }

            /// <summary>
            /// Only an IntValue of exactly 1 counts as true; 0, 2 or -1 all give the false text.
            /// </summary>
            private string AzimuthFormatText => FormatYesNo(OpenWOWorkflowArgs.AzimuthFormat.IntValue == 1);

            /// <summary>
            /// The element is created on the shared document but is not attached anywhere; the
            /// caller decides where it goes.
            /// </summary>
            private XmlNode CreateTextElement(string name, string value)
            {
                XmlElement element = document.CreateElement(name);
                element.InnerText = value;
                return element;
            }

            /// <summary>
            /// Expression-bodied node properties like this one create a new element on every
            /// access, so the same setting can be appended under more than one parent.
            /// </summary>
            private XmlNode EnvironmentNode2 => CreateTextElement(StringXorCodec.ApplyXor("", 59773), SurveyUnitName);

            private XmlNode StationNode => CreateTextElement(StringXorCodec.ApplyXor("", 57503), AngleUnitName);

            /// <summary>
            /// Some elements, like this one, are written empty with no text.
            /// </summary>
            private XmlNode EmptyNode => document.CreateElement(StringXorCodec.ApplyXor("", 60326));

            private XmlNode ValueNode => CreateTextElement(StringXorCodec.ApplyXor("", 58764), StringXorCodec.ApplyXor("", 61381));

            private XmlNode CoordinateOrderNode => CreateTextElement(StringXorCodec.ApplyXor("", 60427), CoordinateOrderText);

            private XmlNode TemperatureUnitNode => CreateTextElement(StringXorCodec.ApplyXor("", 60897), TemperatureUnitText);

            private XmlNode PressureUnitNode => CreateTextElement(StringXorCodec.ApplyXor("", 63125), PressureUnitText);

            private XmlNode ContainerNode => document.CreateElement(StringXorCodec.ApplyXor("", 61140));

            private XmlNode TerminatorNode => document.CreateElement(StringXorCodec.ApplyXor("", 61249));

            private XmlNode StationFormatNode => CreateTextElement(StringXorCodec.ApplyXor("", 62944), StationFormatText);

            private XmlNode AzimuthFormatNode => CreateTextElement(StringXorCodec.ApplyXor("", 63278), AzimuthFormatText);

            private XmlNode GridCoordNode => CreateTextElement(StringXorCodec.ApplyXor("", 59795), GridCoordText);

            private XmlNode SeparatorNode => document.CreateElement(StringXorCodec.ApplyXor("", 58149));

            private XmlNode UnitsNode => CreateTextElement(StringXorCodec.ApplyXor("", 61489), StringXorCodec.ApplyXor("", 63211));

            private XmlNode DecimalNode => CreateTextElement(StringXorCodec.ApplyXor("", 58834), StringXorCodec.ApplyXor("", 62103));

            private XmlNode HeaderNode3 => document.CreateElement(StringXorCodec.ApplyXor("", 63474));

            private XmlNode NotesNode => CreateTextElement(StringXorCodec.ApplyXor("", 61015), StringXorCodec.ApplyXor("", 57598));

            private XmlNode FooterNode => document.CreateElement(StringXorCodec.ApplyXor("", 58765));

            /// <summary>
            /// DecimalNode comes first and HeaderNode3 second, and this node sits between UnitsNode
            /// and FooterNode in UnitSettingsNode.
            /// </summary>
            private XmlNode FormatNode
            {
                get
                {
                    XmlNode xmlNode = document.CreateElement(StringXorCodec.ApplyXor("", 58814));
                    xmlNode.AppendChild(DecimalNode);
                    xmlNode.AppendChild(HeaderNode3);
                    return xmlNode;
                }
            }
        }
    }
}
