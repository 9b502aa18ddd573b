/*
 * Builds the XML fragments that a point writer emits for one point and for one feature attribute.
 * Each design builder reads attributes from the point by PointAttributes key, casts them to job
 * structs and creates elements on the writer's shared document. Leaf elements are made through
 * CreateTextElement, with numbers passed through FormatNumber. The design builders return null
 * when a required attribute is absent, and the reference-line array can carry a null second entry,
 * so callers must handle both cases.
 */
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Data.JobData;

using Brimeto.SCS900.Framework.Converter;

namespace Brimeto.SCS900.Data.DataManagement {
internal partial class SetupExporter
{
    private partial class PointXmlWriter
    {
        /// <summary>
        /// Requires both DesignStationOffset and RoadFeature; if either is absent it returns null
        /// rather than an empty array. Otherwise it returns a single feature node. The casts unbox
        /// the attribute values, so a value of another type throws InvalidCastException.
        /// </summary>
        private XmlNode[] BuildStationOffsetNodes(IGCPoint c)
        {
            object stationOffsetValue = c[PointAttributes.DesignStationOffset];
            object roadFeatureValue = c[PointAttributes.RoadFeature];
            if (stationOffsetValue == null)
            {
                return null;
            }
            if (roadFeatureValue == null)
            {
                return null;
            }
            JOB_STATIONOFFSET stationOffset = (JOB_STATIONOFFSET)stationOffsetValue;
            JOB_ROADWAY_FEATURE roadFeature = (JOB_ROADWAY_FEATURE)roadFeatureValue;
            XmlNode featureNode = document.CreateElement(StringXorCodec.ApplyXor("", 59253));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), roadFeature.wzFeatureName));
            // This element's text is a fixed value from the codec, not data read from the point.
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60740), StringXorCodec.ApplyXor("", 60241)));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63424), FormatNumber(stationOffset.dStation)));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60537), FormatNumber(stationOffset.dOffset)));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59036), FormatNumber(roadFeature.dFeatureElv)));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60562), FormatNumber(roadFeature.dHorzOffset)));
            featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 59735), FormatNumber(roadFeature.dVertOffset)));
            // The trailing offset element is added only when the offset is not the
            // MissingDoubleValue sentinel. The earlier elements are written unconditionally, so
            // the sentinel can still reach FormatNumber there.
            if (stationOffset.dOffset != NLConstants.MissingDoubleValue)
            {
                featureNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60879), FormatNumber(stationOffset.dOffset)));
            }
            XmlNode[] nodes = new XmlNode[1];
            nodes[0] = featureNode;
            return nodes;
        }

        /// <summary>
        /// Attributes come from c, while the elevation comes from d's location. The line node needs
        /// ReferenceLineInfo and DesignStationOffset, and the result always has two slots.
        /// </summary>
        private XmlNode[] BuildReferenceLineNodes(IGCPoint c, IGCPoint d)
        {
            object referenceLineValue = c[PointAttributes.ReferenceLineInfo];
            object designStationOffsetValue = c[PointAttributes.DesignStationOffset];
            if (referenceLineValue == null || designStationOffsetValue == null)
            {
                return null;
            }
            JOB_REFERENCE_LINE_INFO referenceLine = (JOB_REFERENCE_LINE_INFO)referenceLineValue;
            JOB_STATIONOFFSET designStationOffset = (JOB_STATIONOFFSET)designStationOffsetValue;
            XmlNode lineNode = document.CreateElement(StringXorCodec.ApplyXor("", 58047));
            lineNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), referenceLine.wzLineName));
            lineNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60740), StringXorCodec.ApplyXor("", 61889)));
            lineNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60537), FormatNumber(designStationOffset.dOffset)));
            lineNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58309), FormatNumber(d.Location.z)));
            object measuredStationOffsetValue = c[PointAttributes.MeasuredStationOffset];
            object cutFillValue = c[PointAttributes.CutFill];
            XmlNode deltaNode = null;
            // The delta node is built only when both the measured station offset and the cut-fill
            // are present; otherwise slot 1 stays null.
            if ((measuredStationOffsetValue != null) && (cutFillValue != null))
            {
                JOB_STATIONOFFSET measuredStationOffset = (JOB_STATIONOFFSET)measuredStationOffsetValue;
                JOB_CUTFILL cutFill = (JOB_CUTFILL)cutFillValue;
                deltaNode = document.CreateElement(StringXorCodec.ApplyXor("", 61154));
                // Deltas are measured minus design. Example: a measured station of 105.0 against a
                // design station of 100.0 gives 5.0, and a measured offset of 2.5 against a design
                // offset of 3.0 gives -0.5.
                deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 57637), FormatNumber(measuredStationOffset.dStation - designStationOffset.dStation)));
                deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61420), FormatNumber(measuredStationOffset.dOffset - designStationOffset.dOffset)));
                deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60083), FormatNumber(cutFill.dCutFill)));
            }
            XmlNode[] nodes = new XmlNode[2];
            nodes[0] = lineNode;
            nodes[1] = deltaNode;
            return nodes;
        }

        /// <summary>
        /// Needs both DesignSurfaceInfo and CutFill, else returns null. When both are present it
        /// returns a surface node and a delta node that holds only the cut-fill.
        /// </summary>
        private XmlNode[] BuildDesignSurfaceNodes(IGCPoint c)
        {
            object designSurfaceValue = c[PointAttributes.DesignSurfaceInfo];
            object cutFillValue = c[PointAttributes.CutFill];
            if (designSurfaceValue == null)
            {
                return null;
            }
            if (cutFillValue == null)
            {
                return null;
            }
            JOB_DESIGN_SURFACE_INFO designSurface = (JOB_DESIGN_SURFACE_INFO)designSurfaceValue;
            JOB_CUTFILL cutFill = (JOB_CUTFILL)cutFillValue;
            XmlNode surfaceNode = document.CreateElement(StringXorCodec.ApplyXor("", 60321));
            surfaceNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), designSurface.wzDesignName));
            surfaceNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60343), FormatNumber(designSurface.dDesignOffset)));
            XmlNode deltaNode = document.CreateElement(StringXorCodec.ApplyXor("", 58652));
            deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60083), FormatNumber(cutFill.dCutFill)));
            return new XmlNode[]
            {
                surfaceNode,
                deltaNode
            };
        }

        /// <summary>
        /// Always returns a node. Without GpsRawData, both precisions are written as
        /// MissingDoubleValue through FormatNumber, so the element structure stays the same either
        /// way.
        /// </summary>
        private XmlNode BuildGpsRawDataNode(IGCPoint c)
        {
            object rawDataValue = c[PointAttributes.GpsRawData];
            double horzPrecision = NLConstants.MissingDoubleValue;
            double vertPrecision = NLConstants.MissingDoubleValue;
            if (rawDataValue != null)
            {
                JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)rawDataValue;
                horzPrecision = rawData.dGpsHorzPrec;
                vertPrecision = rawData.dGpsVertPrec;
            }
            XmlNode rawDataNode = document.CreateElement(StringXorCodec.ApplyXor("", 60793));
            rawDataNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58023), FormatNumber(horzPrecision)));
            rawDataNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 62912), FormatNumber(vertPrecision)));
            return rawDataNode;
        }

        /// <summary>
        /// Returns null for a null attribute or any type the switch does not handle. Otherwise it
        /// returns one node holding the name, value and type label.
        /// </summary>
        private XmlNode BuildAttributeNode(FXLAttribute c)
        {
            if (c == null)
            {
                return null;
            }
            // The value stays "" when a checked user value is empty or holds its sentinel, so the
            // element is still written with blank text.
            string value = "";
            string typeName = "";
            FXLAttribute.AttributeType attributeType = c.Type();
            switch (attributeType)
            {
                case FXLAttribute.AttributeType.ATTRIBUTE_DOUBLE:
                    {
                        // The double and integer cases pass the same arguments to ApplyXor, so
                        // both get the same type label.
                        typeName = StringXorCodec.ApplyXor("", 62577);
                        FXLDoubleAttribute doubleAttribute = (FXLDoubleAttribute)c;
                        // A double counts as present only if it is non-empty and not
                        // MissingDoubleValue. It is then formatted with the XML double formatter
                        // at the attribute's own precision, m_nPrecision.
                        if ((!doubleAttribute.IsUserValueEmpty()) && (doubleAttribute.GetUserValue() != NLConstants.MissingDoubleValue))
                        {
                            value = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.XMLFormat).ToString(doubleAttribute.GetUserValue(), doubleAttribute.m_nPrecision);
                        }
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_INTEGER:
                    {
                        typeName = StringXorCodec.ApplyXor("", 62577);
                        FXLIntegerAttribute integerAttribute = (FXLIntegerAttribute)c;
                        // For integers, int.MinValue serves as the missing-value sentinel.
                        if ((!integerAttribute.IsUserValueEmpty()) && (integerAttribute.GetUserValue() != int.MinValue))
                        {
                            int integerValue = integerAttribute.GetUserValue();
                            value = integerValue.ToString();
                        }
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_STRING:
                    {
                        typeName = StringXorCodec.ApplyXor("", 57658);
                        FXLStringAttribute stringAttribute = (FXLStringAttribute)c;
                        if (!stringAttribute.IsUserValueEmpty())
                        {
                            value = stringAttribute.GetUserValue();
                        }
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_FILE:
                    {
                        // The file, photo, list, date and time cases take the user value with no
                        // emptiness check; file and photo share one type label.
                        FXLFileAttribute fileAttribute = (FXLFileAttribute)c;
                        typeName = StringXorCodec.ApplyXor("", 62629);
                        value = fileAttribute.GetUserValue();
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_PHOTO:
                    {
                        FXLPhotoAttribute photoAttribute = (FXLPhotoAttribute)c;
                        typeName = StringXorCodec.ApplyXor("", 62629);
                        value = photoAttribute.GetUserValue();
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_LIST:
                    {
                        typeName = StringXorCodec.ApplyXor("", 62994);
                        FXLListAttribute listAttribute = (FXLListAttribute)c;
                        value = listAttribute.GetUserValue();
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_DATE:
                    {
                        typeName = StringXorCodec.ApplyXor("", 57891);
                        FXLDateAttribute dateAttribute = (FXLDateAttribute)c;
                        // Dates and times are written through their text accessors, not as raw
                        // values.
                        value = dateAttribute.GetUserTextValue();
                        break;
                    }
                case FXLAttribute.AttributeType.ATTRIBUTE_TIME:
                    {
                        typeName = StringXorCodec.ApplyXor("", 61042);
                        FXLTimeAttribute timeAttribute = (FXLTimeAttribute)c;
                        value = timeAttribute.GetUserTextValue();
                        break;
                    }
                default:
                    return null;
            }
            XmlNode attributeNode = document.CreateElement(StringXorCodec.ApplyXor("", 61493));
            attributeNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), c.m_sName));
            attributeNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63218), value));
            attributeNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61015), typeName));
            // List attributes get one extra element holding GetUserItemValue().ToString(),
            // appended after the three common elements.
            if (c.Type() == FXLAttribute.AttributeType.ATTRIBUTE_LIST)
            {
                FXLListAttribute listItemAttribute = (FXLListAttribute)c;
                attributeNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60510), listItemAttribute.GetUserItemValue().ToString()));
            }
            return attributeNode;
        }
    }
}
}
