/*
 * Builds XML elements for a total station setup and its points inside the nested PointXmlWriter,
 * with every element name decoded through StringXorCodec. Reset clears the shared state, and
 * LoadSetupPoints then scans the job's setup records and fills the fields WriteSetupPoint relies
 * on: the chosen setup index in cap, currentPoint, mode, Sequence and the two index lists.
 * WriteSetupPoint does nothing while cap is still -1, so it only produces output after
 * LoadSetupPoints has found a subtype 28 record. The remaining helpers turn radians into degree
 * text and build point, delta and grouping elements.
 */
using System;
using System.Collections;
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
internal partial class SetupExporter
{
	private partial class PointXmlWriter
	{
        /// <summary>
        /// Sentinel for an absent value: FormatAngle prints it as an empty string, and Reset puts
        /// it into the cached easting and northing.
        /// </summary>
        private const double MISSING_DEGREE_VALUE = -9.99e+27;

        private void WriteSetupPoint(ITsSetupRecord jobRecord)
        {
            // Set to -1 by Reset and changed only by LoadSetupPoints, so no element is written
            // when no subtype 28 record was found.
            if (cap == -1)
            {
                return;
            }

            XmlNode setupNode = document.CreateElement(StringXorCodec.ApplyXor("", 63339));
            int shotCount = 0;

            setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63031), FormatId(ReductionTotal)));
            setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63424), currentPoint.wzPointName));

            // Reads the record at the cap index and sets shotCount through the ref argument. That
            // count decides which angle branch runs below.
            JOB_TS_SETUP_POINT setupRecord = jobRecord.TempTsStationSetupPoint(cap, ref shotCount);
            setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58662), setupRecord.wzPointName));

            // With more than two shots, each face gets its own averaged direction. With fewer, the
            // record's own dHA is written and the second angle element is left empty, so the
            // element layout stays the same.
            if (shotCount > 2)
            {
                // Each face keeps its own running average of the horizontal angle.
                double firstFaceDirection = 0;
                double otherFaceDirection = 0;
                int firstFaceCount = 0;
                int otherFaceCount = 0;

                for (int shotIndex = 0; shotIndex < shotCount; shotIndex++)
                {
                    JOB_REPETITION_SHOT shot = jobRecord.TempTsStationGetRepetitionShot(cap, shotIndex);
                    double direction = shot.dHA;

                    // Face type 1 goes to the first average, and every other face type goes to the
                    // second.
                    if ((int)shot.eFaceType == 1)
                    {
                        NLMath.NormalizeAngles(ref firstFaceDirection, ref direction);
                        // Keeps a running mean, avg = (avg*n + x)/(n+1), then wraps it with
                        // Mod2PI. For example, avg 0.2 over one shot plus 0.4 gives (0.2*1 +
                        // 0.4)/2 = 0.3. A face with no shots keeps 0 and is written as 0 degrees.
                        firstFaceDirection = NLMath.Mod2PI((firstFaceDirection * firstFaceCount + direction) / (firstFaceCount + 1));
                        firstFaceCount++;
                    }
                    else
                    {
                        NLMath.NormalizeAngles(ref otherFaceDirection, ref direction);
                        otherFaceDirection = NLMath.Mod2PI((otherFaceDirection * otherFaceCount + direction) / (otherFaceCount + 1));
                        otherFaceCount++;
                    }
                }

                setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60659), FormatAngle(NLMath.Mod2PI(firstFaceDirection))));
                setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61508), FormatAngle(NLMath.Mod2PI(otherFaceDirection))));
            }
            else
            {
                setupNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60659), FormatAngle(NLMath.Mod2PI(setupRecord.dHA))));
                setupNode.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 61508)));
            }

            // These two elements are always written empty.
            setupNode.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 60871)));
            setupNode.AppendChild(document.CreateElement(StringXorCodec.ApplyXor("", 60084)));
            can.AppendChild(AddNodeWithId(setupNode));
            // Records LastRecordNumber as the environment count after each setup element is
            // appended.
            EnvironmentCount = LastRecordNumber;
        }

        /// <summary>
        /// Converts radians to degree text through FormatNumber. For example, π/2 gives 90. Values
        /// within 5e-13 of 2π become 0, so a full turn prints as 0 and not 360.
        /// </summary>
        private string FormatAngle(double dDegree)
        {
            double tolerance = 5e-13;
            if (dDegree == MISSING_DEGREE_VALUE)
            {
                return "";
            }
            if (Math.Abs(dDegree - 2.0 * Math.PI) < tolerance) 
                dDegree = 0;
            return FormatNumber(dDegree * 180.0 / Math.PI);
        }

        /// <summary>
        /// Returns the writer to its empty state. Setting cap to -1 turns off WriteSetupPoint until
        /// a later load finds a setup.
        /// </summary>
        private void Reset()
        {
            Sequence = 0;
            cap = -1;
            ReductionList = null;
            FieldBookList = null;
            currentPoint = default(JOB_TS_SETUP_POINT);
            mode = (ExportMode)1;
            ReductionTotal = 0;
            FieldBookTotal = 0;
            JobFileCount = 0;
            EnvironmentCount = 0;
            cachedEasting = MISSING_DEGREE_VALUE;
            cachedNorthing = MISSING_DEGREE_VALUE;
        }

        /// <summary>
        /// Sorts each setup record by subtype. Subtypes 29 and 24 become currentPoint, and a later
        /// match replaces an earlier one. Subtype 23 is left out of ReductionList, and every other
        /// subtype is added to it. For subtypes [24, 28, 27, 23], currentPoint is record 0,
        /// ReductionList is [1, 2], cap is 1 and Sequence rises by 2.
        /// </summary>
        private void LoadSetupPoints(ITsSetupRecord jobRecord)
        {
            int setupCount = jobRecord.SetupPointCount;

            FieldBookList = new ArrayList(setupCount);
            ReductionList = new ArrayList(setupCount);

            for (int setupIndex = 0; setupIndex < setupCount; setupIndex++)
            {
                int subjobIndex = -1;
                JOB_TS_SETUP_POINT record = jobRecord.TempTsStationSetupPoint(setupIndex, ref subjobIndex);
                jobPointSubType subType = record.ePointRecSubType;

                if (subType == (jobPointSubType)29 || subType == (jobPointSubType)24)
                {
                    currentPoint = record;
                    if (subType == (jobPointSubType)29)
                    {
                        mode = (ExportMode)3;
                    }
                }
                else if (subType != (jobPointSubType)23)
                {
                    ReductionList.Add(setupIndex);
                    if (subType == (jobPointSubType)28)
                    {
                        cap = setupIndex;
                        // Sequence is not cleared here, so it counts on from whatever value it
                        // already had.
                        Sequence++;
                    }
                    else if (subType == (jobPointSubType)27)
                    {
                        Sequence++;
                    }
                }

                // Adds one zero per record whatever its subtype, so FieldBookList ends with
                // setupCount entries.
                FieldBookList.Add(0UL);
            }

            JOB_NETWORK_MEASUREMENT_INFO networkInfo = default(JOB_NETWORK_MEASUREMENT_INFO);
            // When network measurement info is present, mode 2 replaces any mode set in the loop.
            if (jobRecord.TempTsStationNetworkMeasurementInfo(ref networkInfo))
            {
                mode = (ExportMode)2;
            }
        }

        /// <summary>
        /// Maps ExportStep values 0 to 11 to element names. Any other value gives an empty string.
        /// </summary>
        private string GetPointKindName(ExportStep kind)
        {
            switch (kind)
            {
                case (ExportStep)0: return StringXorCodec.ApplyXor("", 58499);
                case (ExportStep)1: return StringXorCodec.ApplyXor("", 57920);
                case (ExportStep)2: return StringXorCodec.ApplyXor("", 58662);
                case (ExportStep)3: return StringXorCodec.ApplyXor("", 58206);
                case (ExportStep)4: return StringXorCodec.ApplyXor("", 60620);
                case (ExportStep)5: return StringXorCodec.ApplyXor("", 60970);
                case (ExportStep)6: return StringXorCodec.ApplyXor("", 59259);
                case (ExportStep)7: return StringXorCodec.ApplyXor("", 62575);
                case (ExportStep)8: return StringXorCodec.ApplyXor("", 59059);
                case (ExportStep)9: return StringXorCodec.ApplyXor("", 61567);
                case (ExportStep)10: return StringXorCodec.ApplyXor("", 63405);
                case (ExportStep)11: return StringXorCodec.ApplyXor("", 62206);
            }
            return "";
        }

        /// <summary>
        /// A null record maps to step 0. Record types 1, 2, 3, 4 and 8 map to step 5; types 5, 6
        /// and 10 map to step 3; types 7 and 9 map to step 9. Every other type maps to 0.
        /// </summary>
        private ExportStep ToPointKind(JOB_POINT_RECORD_TYPE irec)
        {
            if (irec == null)
            {
                return (ExportStep)0;
            }

            switch ((int)irec.ePointRecType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 8:
                    return (ExportStep)5;
                case 5:
                case 6:
                case 10:
                    return (ExportStep)3;
                case 7:
                case 9:
                    return (ExportStep)9;
                default:
                    return (ExportStep)0;
            }
        }

        /// <summary>
        /// Puts the array's nodes in order under a new parent, followed by nodeValue. Either
        /// argument may be null, and if both are null the parent comes back empty. AppendChild
        /// moves a node that already has a parent.
        /// </summary>
        private XmlNode AppendNodes(XmlNode[] nodePtrArray, XmlNode nodeValue) 
        {
            XmlNode parentNode = document.CreateElement(StringXorCodec.ApplyXor("", 58206));

            if (nodePtrArray != null)
            {
                for (int nodeIndex = 0; nodeIndex < nodePtrArray.Length; nodeIndex++)
                {
                    parentNode.AppendChild(nodePtrArray[nodeIndex]);
                }
            }
            if (nodeValue != null)
                parentNode.AppendChild(nodeValue);
            return parentNode;
        }

        /// <summary>
        /// Writes first-minus-second differences in y, then x, then z. For example, (x=10, y=20,
        /// z=5) minus (x=4, y=18, z=6) gives 2, 6, -1. Both points must implement INLPointLocation,
        /// or the cast throws InvalidCastException.
        /// </summary>
        private XmlNode BuildDeltaNode(IGCPoint ptXMethod, IGCPoint ptYMethod)
        {
            XmlNode deltaNode = document.CreateElement(StringXorCodec.ApplyXor("", 60175));

            deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61819), FormatNumber(((INLPointLocation)ptXMethod).Location.y - ((INLPointLocation)ptYMethod).Location.y)));
            deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 63258), FormatNumber(((INLPointLocation)ptXMethod).Location.x - ((INLPointLocation)ptYMethod).Location.x)));
            deltaNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60083), FormatNumber(((INLPointLocation)ptXMethod).Location.z - ((INLPointLocation)ptYMethod).Location.z)));
            return deltaNode;
        }

        /// <summary>
        /// Wraps the single point element in a one-element array so it can be passed straight to
        /// the array parameter of AppendNodes.
        /// </summary>
        private XmlNode[] BuildPointNodes(IGCPoint objIGCPoint)
        {
            XmlNode pointNode = document.CreateElement(StringXorCodec.ApplyXor("", 63435));

            pointNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 61890), objIGCPoint.Name));
            pointNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 60740), StringXorCodec.ApplyXor("", 60962)));
            pointNode.AppendChild(CreateTextElement(StringXorCodec.ApplyXor("", 58309), FormatNumber(((INLPointLocation)objIGCPoint).Location.z)));

            XmlNode[] pointNodes = new XmlNode[1];
            pointNodes[0] = pointNode;
            return pointNodes;
        }
    }
}
}
