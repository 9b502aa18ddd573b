/*
 * Exports measured calibration points and derived machine dimensions to an XML file on the first
 * removable drive, choosing the layout and file name from MeasureupSettings.Machine. OnExecute
 * picks the drive and branches on the machine type. Each branch opens the file, writes points
 * through WritePoint and scalar results through WriteValue, then nulls the calibration points it
 * tracks with ClearCalibrationFields. The excavator branch first projects each point onto the line
 * from StoredPoint02 toward StoredPoint03 with ProjectedOffset, then combines those offsets with
 * heights through Distance, DeltaX and DeltaZ. OnExecute stores a failure message in _error and
 * OnFinish shows it, so OnFinish depends on OnExecute having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Runs the export as a synchronous workflow command: the file work happens in OnExecute and
    /// the user-facing result in OnFinish.
    /// </summary>
    internal class SettingsExportCommand : SynchronousCommand
    {
        /// <summary>
        /// Message from the last OnExecute run. It is set to the no-USB string when no removable
        /// path exists, reset to null after a successful write, and shown by OnFinish when
        /// non-null.
        /// </summary>
        private NLSmartString _error;

        /// <summary>
        /// Always false, so the workflow offers no cancel for this command.
        /// </summary>
        public override bool IsCancelEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Only passes the owning panel task to the base; this class keeps no other state from
        /// construction.
        /// </summary>
        public SettingsExportCommand(WorkflowPanelTask task)
            : base(task)
        {
        }

        /// <summary>
        /// Shows the stored error, if any, and returns true either way. A failed export is reported
        /// to the user but still finishes the command.
        /// </summary>
        protected override bool OnFinish()
        {
            if (_error != null)
                ShowErrorMessage(_error);

            return true;
        }

        /// <summary>
        /// Sets each listed calibration point on PointMeasureTask to null so the next measuring
        /// session starts empty. Every export branch calls it only after its last WritePoint call,
        /// because WritePoint skips null points and would drop them from the file if this ran
        /// earlier. Points not named here keep their values.
        /// </summary>
        internal void ClearCalibrationFields()
        {
            PointMeasureTask.ReferencePoint = null;
            PointMeasureTask.CheckPointOne = null;
            PointMeasureTask.CheckPointTwo = null;
            PointMeasureTask.CheckPointThree = null;
            PointMeasureTask.CheckPointSix = null;
            PointMeasureTask.CheckPointSeven = null;
            PointMeasureTask.CheckPointFour = null;
            PointMeasureTask.CheckPointFive = null;
            PointMeasureTask.CheckPointSixteen = null;
            PointMeasureTask.CheckPointSeventeen = null;
            PointMeasureTask.CheckPointNineteen = null;
            PointMeasureTask.CheckPointTwentyOne = null;
            PointMeasureTask.CheckPointTwentyTwo = null;
            PointMeasureTask.CheckPointTwenty = null;
            PointMeasureTask.CheckPointTwentyThree = null;
            PointMeasureTask.StoredPoint02 = null;
            PointMeasureTask.StoredPoint03 = null;
            PointMeasureTask.StoredPoint39 = null;
            PointMeasureTask.StoredPoint40 = null;
            PointMeasureTask.StoredPoint41 = null;
            PointMeasureTask.StoredPoint42 = null;
            PointMeasureTask.StoredPoint16 = null;
            PointMeasureTask.StoredPoint24 = null;
            PointMeasureTask.StoredPoint10 = null;
            PointMeasureTask.StoredPoint11 = null;
            PointMeasureTask.StoredPoint17 = null;
            PointMeasureTask.StoredPoint25 = null;
            PointMeasureTask.StoredPoint05 = null;
            PointMeasureTask.StoredPoint07 = null;
            PointMeasureTask.StoredPoint12 = null;
            PointMeasureTask.StoredPoint34 = null;
            PointMeasureTask.StoredPoint22 = null;
            PointMeasureTask.StoredPoint30 = null;
            PointMeasureTask.StoredPoint23 = null;
            PointMeasureTask.StoredPoint31 = null;
            PointMeasureTask.StoredPoint19 = null;
            PointMeasureTask.StoredPoint27 = null;
            PointMeasureTask.StoredPoint20 = null;
            PointMeasureTask.StoredPoint28 = null;
            PointMeasureTask.StoredPoint21 = null;
            PointMeasureTask.StoredPoint29 = null;
            PointMeasureTask.CheckPointTwentyFour = null;
            PointMeasureTask.StoredPoint01 = null;
            PointMeasureTask.CheckPointTwentyFive = null;
            PointMeasureTask.StoredPoint13 = null;
            PointMeasureTask.StoredPoint14 = null;
            PointMeasureTask.StoredPoint06 = null;
            PointMeasureTask.StoredPoint15 = null;
            PointMeasureTask.CheckPointEighteen = null;
        }

        /// <summary>
        /// Writes the export file and returns true, or returns false with _error set when no
        /// removable drive is found. The file always goes to the first path in the list, and
        /// File.Create replaces any file of the same name there.
        /// </summary>
        protected override bool OnExecute()
        {

            List<string> paths = Task.GetUIFactory().GetRemovablePaths();

            // An empty list means there is nowhere to write. The method stops before any file is
            // created or any point is cleared.
            if (paths.Count == 0)
            {
                // OnFinish reads this later and shows it to the user.
                _error = SCS900Strings.Err_NoUSB;
                return false;
            }

            // Default name, used only by the default branch; every numbered case assigns its own
            // name before creating its file.
            string fileName = String.Format("MeasureUp_Settings.xml");
            // Values 1 to 4 select the Dozer_Settings, Excavator_Settings,
            // GradeControlMachine_Settings and nested Settings layouts. Any other value, including
            // 0, falls through to the Grader_Settings layout in default.
            switch (MeasureupSettings.Machine.IntValue)
            {
                case 1:
                    {
                        #region Dozer settings

                        // Fixed name, so each dozer export replaces the previous one on the same
                        // drive.
                        fileName = String.Format("Dozer_Settings.xml");

                        // File.Create truncates an existing file. The using blocks dispose the
                        // writer and then the stream, which flushes the XML to disk.
                        using (var fs = File.Create(Path.Combine(paths.ElementAt(0), fileName)))
                        {
                            // Tab-indented UTF-8 output; the same settings are built again in
                            // every branch.
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.IndentChars = ("\t");
                            settings.Encoding = Encoding.UTF8;
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                // The root holds a Description, a Date and one child element per
                                // point that is not null.
                                writer.WriteStartDocument();
                                writer.WriteStartElement("Dozer_Settings");
                                writer.WriteElementString("Description", MeasureupSettings.Description.StringValue);
                                // The pattern has minute precision, and zzz appends the offset in
                                // +hh:mm form.
                                writer.WriteElementString("Date", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mmzzz"));
                                // Four points only. The dozer layout reads ReferencePoint and
                                // CheckPoint one, four and five.
                                WritePoint(writer, "orPASS", PointMeasureTask.ReferencePoint);
                                WritePoint(writer, "vbPASS", PointMeasureTask.CheckPointOne);
                                WritePoint(writer, "S", PointMeasureTask.CheckPointFour);
                                WritePoint(writer, "P", PointMeasureTask.CheckPointFive);

                                // Closes the root before clearing. The clear has to come after the
                                // last WritePoint, because WritePoint reads the same fields.
                                writer.WriteEndElement();
                                ClearCalibrationFields();
                            }
                        }

                        break;

                        #endregion
                    }
                case 2:
                    {
                        #region Excavator settings

                        // StoredPoint02 is the origin, and the direction toward StoredPoint03 is
                        // the reference axis. Both are dereferenced directly, so both must be
                        // measured before an excavator export. Example: origin (1,1) and
                        // StoredPoint03 (1,3) give referenceAngle = Atan2(2,0) = π/2, so the
                        // offsets below measure distance along +y.
                        NLLocation origin = PointMeasureTask.StoredPoint02;
                        double referenceAngle = Math.Atan2(PointMeasureTask.StoredPoint03.y - origin.y, PointMeasureTask.StoredPoint03.x - origin.x);

                        // Each offset is a point's signed position along the reference axis, with
                        // its sideways position dropped. These offsets serve as the horizontal
                        // coordinate, and the point's z as the vertical one, in every
                        // two-dimensional Distance and angle calculation below.
                        double offset16 = ProjectedOffset(PointMeasureTask.CheckPointSixteen, origin, referenceAngle);
                        double offset17 = ProjectedOffset(PointMeasureTask.CheckPointSeventeen, origin, referenceAngle);
                        double offset21 = ProjectedOffset(PointMeasureTask.CheckPointTwentyOne, origin, referenceAngle);
                        // Point 18 is read only when the VAboom indicator is 0. Otherwise offset18
                        // stays 0 and every value that needs it is skipped.
                        double offset18 = 0;
                        if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                        {
                            offset18 = ProjectedOffset(PointMeasureTask.CheckPointEighteen, origin, referenceAngle);
                        }
                        // Points 19, 20, 22 and 23 are always required; each is dereferenced
                        // without a null test.
                        double offset19 = ProjectedOffset(PointMeasureTask.CheckPointNineteen, origin, referenceAngle);
                        double offset20 = ProjectedOffset(PointMeasureTask.CheckPointTwenty, origin, referenceAngle);
                        double offset22 = ProjectedOffset(PointMeasureTask.CheckPointTwentyTwo, origin, referenceAngle);
                        double offset23 = ProjectedOffset(PointMeasureTask.CheckPointTwentyThree, origin, referenceAngle);
                        double offset24;
                        // With auto-record on, point 24 is taken to be the coordinate origin (0,0)
                        // rather than a measured point.
                        if (PointMeasureTask.IsAutoRecordEnabled)
                        {
                            // Subtracting the origin from (0,0) gives the relative position of the
                            // coordinate origin, which ProjectedOffset then projects onto the
                            // axis.
                            offset24 = ProjectedOffset(0 - origin.x, 0 - origin.y, referenceAngle);
                        }
                        else
                        {
                            offset24 = ProjectedOffset(PointMeasureTask.CheckPointTwentyFour, origin, referenceAngle);
                        }

                        // Both catcher values stay 0 and are not written when the laser-catcher
                        // indicator is non-zero.
                        double catcherLateralOffset = 0;
                        double catcherDistance = 0;
                        if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
                        {
                            // StoredPoint09 is read only in this branch, and the same indicator
                            // test guards its output below.
                            double offsetS09 = ProjectedOffset(PointMeasureTask.StoredPoint09, origin, referenceAngle);
                            // DeltaZ and DeltaX return absolute differences. Both Atan2 arguments
                            // are therefore non-negative, and catcherAngle and bucketAngle each
                            // lie between 0 and π/2.
                            double catcherAngle = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint09.z), DeltaX(offset17, offsetS09));
                            double bucketAngle = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z), DeltaX(offset17, offset21));
                            double angleBetween;
                            // The sign of offset17 minus offsetS09 tells which side of point 17
                            // the S09 point lies on along the axis. It chooses how the two slope
                            // angles combine into the angle between the 17-to-S09 and 17-to-21
                            // lines.
                            if (offset17 - offsetS09 < 0)
                            {
                                // Same side: plain difference. Example: catcherAngle 0.5 and
                                // bucketAngle 0.3 give 0.2 radians.
                                angleBetween = Math.Abs(catcherAngle - bucketAngle);
                            }
                            else
                            {
                                // Opposite side: π minus the absolute sum. Example: 0.3 and 0.5
                                // give π − 0.8 ≈ 2.342 radians, whose sine equals sin(0.8).
                                angleBetween = Math.PI - Math.Abs(catcherAngle + bucketAngle);
                            }
                            // Straight side-view distance from S09 to point 17, rounded to three
                            // decimals by Distance.
                            catcherDistance = Distance(offsetS09, offset17, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
                            // The component of that distance perpendicular to the 17-to-21 line.
                            // Example: catcherDistance 2.0 and angleBetween π/6 give 2.0 × 0.5 =
                            // 1.0.
                            catcherLateralOffset = catcherDistance * Math.Sin(angleBetween);
                        }

                        // Stays 0 under auto-record, where StoredPoint01 and point 25 are not
                        // read.
                        double distanceS01To25 = 0;
                        if (!PointMeasureTask.IsAutoRecordEnabled)
                        {
                            // A true three-dimensional distance from raw x, y and z, unlike the
                            // axis-projected Distance calls, and it is not rounded.
                            distanceS01To25 = Distance3D(PointMeasureTask.StoredPoint01, PointMeasureTask.CheckPointTwentyFive);
                        }

                        // Each of these keeps its 0 default whenever the condition that computes
                        // it below is not met.
                        double distanceS05To16 = 0, distanceS06To17 = 0, distanceS07To19 = 0, distanceS05To17 = 0;
                        double offsetS10To16 = 0, heightS10To16 = 0, distance16ToS11 = 0, distanceS11ToS13 = 0, distanceS11To17 = 0;
                        double distance17ToS14 = 0, distanceS13To17 = 0, distanceS12To19 = 0, distanceS14To21 = 0, distanceS12To21 = 0;
                        double lateralOffsetS06 = 0, lateralOffsetS08 = 0, lateralOffsetS05 = 0;
                        // A value of 1 here enables the S05 to S07 points and the values built on
                        // them.
                        if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
                        {
                            // S05, S06 and S07 are dereferenced directly inside this branch, so
                            // all three must be set when the flag is 1.
                            double offsetS05 = ProjectedOffset(PointMeasureTask.StoredPoint05, origin, referenceAngle);
                            double offsetS06 = ProjectedOffset(PointMeasureTask.StoredPoint06, origin, referenceAngle);
                            double offsetS07 = ProjectedOffset(PointMeasureTask.StoredPoint07, origin, referenceAngle);
                            // Slopes of the 17-to-S06 and 17-to-21 lines seen from point 17; both
                            // lie between 0 and π/2 for the same reason as the catcher angles.
                            double angleS06 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint06.z), DeltaX(offset17, offsetS06));
                            double angle21 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z), DeltaX(offset17, offset21));
                            // Unlike the catcher case, there is no side test here: the angle
                            // between is always the absolute difference.
                            double angleBetweenS06 = Math.Abs(angleS06 - angle21);

                            // These two lateral offsets need point 18, so they are computed only
                            // when it was measured.
                            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                            {
                                // StoredPoint08 is read only in this branch.
                                double offsetS08 = ProjectedOffset(PointMeasureTask.StoredPoint08, origin, referenceAngle);
                                double angleS08 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint08.z), DeltaX(offset18, offsetS08));
                                double angle16 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z), DeltaX(offset16, offset18));
                                double distanceS08To18 = Distance(offsetS08, offset18, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);
                                // Perpendicular offset of S08 from the 16-to-18 line: the distance
                                // from 18 to S08 times the sine of the angle between the two
                                // slopes.
                                lateralOffsetS08 = distanceS08To18 * Math.Sin(Math.Abs(angleS08 - angle16));

                                // The same construction for S05, measured against the 18-to-17
                                // line.
                                double angleS05 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint05.z), DeltaX(offset18, offsetS05));
                                double angle17 = Math.Atan2(DeltaZ(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z), DeltaX(offset18, offset17));
                                double distanceS05To18 = Distance(offsetS05, offset18, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointEighteen.z);
                                lateralOffsetS05 = distanceS05To18 * Math.Sin(Math.Abs(angleS05 - angle17));
                            }

                            // The S10 to S14 distances are computed only for a VAboom machine
                            // (indicator 1) whose automation indicator is 0.
                            if (MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 && MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                            {
                                double offsetS10 = ProjectedOffset(PointMeasureTask.StoredPoint10, origin, referenceAngle);
                                double offsetS11 = ProjectedOffset(PointMeasureTask.StoredPoint11, origin, referenceAngle);
                                double offsetS13 = ProjectedOffset(PointMeasureTask.StoredPoint13, origin, referenceAngle);
                                double offsetS14 = ProjectedOffset(PointMeasureTask.StoredPoint14, origin, referenceAngle);
                                double offsetS12 = ProjectedOffset(PointMeasureTask.StoredPoint12, origin, referenceAngle);

                                // Horizontal and vertical separations of S10 from point 16, both
                                // as absolute values.
                                offsetS10To16 = DeltaX(offset16, offsetS10);
                                heightS10To16 = DeltaZ(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint10.z);
                                distance16ToS11 = Distance(offset16, offsetS11, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint11.z);
                                distanceS11ToS13 = Distance(offsetS11, offsetS13, PointMeasureTask.StoredPoint11.z, PointMeasureTask.StoredPoint13.z);
                                distanceS11To17 = Distance(offsetS11, offset17, PointMeasureTask.StoredPoint11.z, PointMeasureTask.CheckPointSeventeen.z);
                                distance17ToS14 = Distance(offset17, offsetS14, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint14.z);
                                distanceS13To17 = Distance(offsetS13, offset17, PointMeasureTask.StoredPoint13.z, PointMeasureTask.CheckPointSeventeen.z);
                                distanceS12To19 = Distance(offsetS12, offset19, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointNineteen.z);
                                distanceS14To21 = Distance(offsetS14, offset21, PointMeasureTask.StoredPoint14.z, PointMeasureTask.CheckPointTwentyOne.z);
                                distanceS12To21 = Distance(offsetS12, offset21, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointTwentyOne.z);
                            }
                            // These four distances are computed for every machine with the flag
                            // set, regardless of the VAboom or automation settings.
                            distanceS05To16 = Distance(offsetS05, offset16, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSixteen.z);
                            distanceS06To17 = Distance(offsetS06, offset17, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                            distanceS07To19 = Distance(offsetS07, offset19, PointMeasureTask.StoredPoint07.z, PointMeasureTask.CheckPointNineteen.z);
                            distanceS05To17 = Distance(offsetS05, offset17, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSeventeen.z);
                            // Takes the same arguments as distanceS06To17, so it holds the same
                            // value. It serves as the hypotenuse for lateralOffsetS06.
                            double distanceS06ToMercede = Distance(offsetS06, offset17, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                            lateralOffsetS06 = distanceS06ToMercede * Math.Sin(angleBetweenS06);
                        }

                        // Side-view distances between the measured points. The horizontal part
                        // comes from the axis offsets and the vertical part from z, and each is
                        // rounded to three decimals.
                        double distance16To17 = Distance(offset16, offset17, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
                        double distance17To21 = Distance(offset17, offset21, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                        double distance19To21 = Distance(offset19, offset21, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwentyOne.z);
                        double distance19To20 = Distance(offset19, offset20, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwenty.z);
                        double distance20To22 = Distance(offset20, offset22, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyTwo.z);
                        double distance21To22 = Distance(offset21, offset22, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyTwo.z);
                        double distance21To23 = Distance(offset21, offset23, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyThree.z);
                        double distance20To21 = Distance(offset20, offset21, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);

                        // Values involving point 18 default to 0 for VAboom machines.
                        double distance16To18 = 0, distance18To17 = 0, height16To18 = 0, height18To17 = 0;
                        if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                        {
                            distance16To18 = Distance(offset16, offset18, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                            distance18To17 = Distance(offset18, offset17, PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                            height16To18 = DeltaZ(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                            height18To17 = DeltaZ(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                        }

                        // In auto-record mode point 24 sits at height 0, matching the offset taken
                        // from the coordinate origin above. Otherwise its measured z is used.
                        double distance24To23;
                        if (PointMeasureTask.IsAutoRecordEnabled)
                        {
                            distance24To23 = Distance(offset24, offset23, 0, PointMeasureTask.CheckPointTwentyThree.z);
                        }
                        else
                        {
                            distance24To23 = Distance(offset24, offset23, PointMeasureTask.CheckPointTwentyFour.z, PointMeasureTask.CheckPointTwentyThree.z);
                        }

                        // Heights are absolute differences from DeltaZ, so which point is higher
                        // is lost: DeltaZ(5, 2) and DeltaZ(2, 5) both give 3.
                        double height16To17 = DeltaZ(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
                        double height17To21 = DeltaZ(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                        double height20To19 = DeltaZ(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointNineteen.z);
                        double height20To21 = DeltaZ(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);
                        // Only a VAboom machine (indicator 1) reads S15; for other machines 0 is
                        // written.
                        double height16ToS15 = 0;
                        if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                        {
                            height16ToS15 = DeltaZ(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint15.z);
                        }

                        // The name starts with the Param value of Description followed by a fixed
                        // suffix. Machine types 2 and 4 both use this naming.
                        fileName = ((Param)MeasureupSettings.Description).Value + "_Excavator_Settings.xml";

                        using (var fs = File.Create(Path.Combine(paths.ElementAt(0), fileName)))
                        {
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.IndentChars = ("\t");
                            settings.Encoding = Encoding.UTF8;
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                // All calculations above finish before the file is opened, so a
                                // null point that throws there leaves no file behind.
                                writer.WriteStartDocument();
                                writer.WriteStartElement("Excavator_Settings");
                                writer.WriteElementString("Description", MeasureupSettings.Description.StringValue);
                                writer.WriteElementString("Date", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mmzzz"));

                                // Point elements use the short names as they stand. Optional
                                // points are guarded by the same indicator tests used in the
                                // calculations.
                                WritePoint(writer, "cnp", PointMeasureTask.CheckPointSixteen);
                                WritePoint(writer, "cnq", PointMeasureTask.CheckPointSeventeen);
                                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                                {
                                    WritePoint(writer, "cnr", PointMeasureTask.CheckPointEighteen);
                                }
                                if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
                                {
                                    WritePoint(writer, "cok", PointMeasureTask.StoredPoint09);
                                }
                                WritePoint(writer, "cns", PointMeasureTask.CheckPointNineteen);
                                WritePoint(writer, "cnt", PointMeasureTask.CheckPointTwenty);
                                WritePoint(writer, "cnu", PointMeasureTask.CheckPointTwentyOne);
                                WritePoint(writer, "cnv", PointMeasureTask.CheckPointTwentyTwo);
                                WritePoint(writer, "cnw", PointMeasureTask.CheckPointTwentyThree);
                                // Under auto-record, point 24 may be null and is then omitted,
                                // even though its origin-based offset was used above.
                                WritePoint(writer, "cnx", PointMeasureTask.CheckPointTwentyFour);
                                WritePoint(writer, "Blade_Cutting_Edge", PointMeasureTask.StoredPoint02);
                                WritePoint(writer, "RightBucketCorner", PointMeasureTask.StoredPoint03);
                                WritePoint(writer, "BucketBottomCatcherRef", PointMeasureTask.StoredPoint01);
                                WritePoint(writer, "boom", PointMeasureTask.CheckPointTwentyFive);
                                // Scalar results follow the points, each in WriteValue's
                                // doubled-element layout.
                                WriteValue(writer, "Blade_Angle_0to360", distance16To17);
                                WriteValue(writer, "Blade_Angle_gt90_lt90", distance17To21);
                                WriteValue(writer, "Blade_Pitch", distance19To21);
                                WriteValue(writer, "Blade_Rotation", distance19To20);
                                WriteValue(writer, "Slope_X", distance20To22);
                                WriteValue(writer, "Slope_Y", distance20To21);
                                WriteValue(writer, "Bucket_Tip_Angle", distance21To22);
                                WriteValue(writer, "bucket3point", distance21To23);
                                WriteValue(writer, "dist_cnx_cnw", distance24To23);
                                // Written as 0 under auto-record, since no distance was computed.
                                WriteValue(writer, "bucketPOINT", distanceS01To25);
                                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                                {
                                    WriteValue(writer, "offsLH_S3", distance16To18);
                                    WriteValue(writer, "slopeBoomRoll", distance18To17);
                                    WriteValue(writer, "Pitch_Boom", height16To18);
                                    WriteValue(writer, "bucket", height18To17);
                                }
                                // Same guard as the catcher calculation, so both values written
                                // here were actually computed.
                                if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
                                {
                                    WriteValue(writer, "Lateral_Catcher_Offset", catcherLateralOffset);
                                    WriteValue(writer, "Bucket_Bottom_Catcher_Offset", catcherDistance);
                                }
                                WriteValue(writer, "Swing_Boom_Offset", height16To17);
                                WriteValue(writer, "dz_cnq_cnu", height17To21);
                                WriteValue(writer, "dz_cnt_cns", height20To19);
                                WriteValue(writer, "dz_cnt_cnu", height20To21);
                                WriteValue(writer, "dz_cnp_coq", height16ToS15);

                                // The pl_, mx_ and af_ groups each write seven stored points. The
                                // pl_ and mx_ groups repeat five of the distances computed above
                                // under different element names.
                                WritePoint(writer, "pl_BMB", PointMeasureTask.StoredPoint16);
                                WritePoint(writer, "pl_BMT", PointMeasureTask.StoredPoint17);
                                WritePoint(writer, "pl_SS1", PointMeasureTask.StoredPoint19);
                                WritePoint(writer, "pl_SS2", PointMeasureTask.StoredPoint20);
                                WritePoint(writer, "vpl_SS3", PointMeasureTask.StoredPoint21);
                                WritePoint(writer, "pl_SS4", PointMeasureTask.StoredPoint22);
                                WritePoint(writer, "pl_SS5", PointMeasureTask.StoredPoint23);
                                // distance16To17, distance17To21, distance19To21, distance19To20
                                // and distance20To21 are written a second time here.
                                WriteValue(writer, "cutterOnMercedeHT", distance16To17);
                                WriteValue(writer, "mercedeOnMercedeHT", distance17To21);
                                WriteValue(writer, "africanoOnMercedeHT", distance19To21);
                                WriteValue(writer, "boomOnSCSBoomHT", distance19To20);
                                WriteValue(writer, "cutterOnAfricanoHT", distance20To21);

                                WritePoint(writer, "mx_BMB", PointMeasureTask.StoredPoint24);
                                WritePoint(writer, "mx_BMT", PointMeasureTask.StoredPoint25);
                                WritePoint(writer, "mx_SS1", PointMeasureTask.StoredPoint27);
                                WritePoint(writer, "mx_SS2", PointMeasureTask.StoredPoint28);
                                WritePoint(writer, "mx_SS3", PointMeasureTask.StoredPoint29);
                                WritePoint(writer, "mx_SS4", PointMeasureTask.StoredPoint30);
                                WritePoint(writer, "mx_SS5", PointMeasureTask.StoredPoint31);
                                WriteValue(writer, "cutterOnMexicanoHT", distance16To17);
                                WriteValue(writer, "mexicanoOnMexicanoHT", distance17To21);
                                WriteValue(writer, "africanoOnAfricanoHT", distance19To21);
                                WriteValue(writer, "cogvpl_SS1_SS1OnMexicano", distance19To20);
                                WriteValue(writer, "cogpl_SS2_SS2OnAfricano", distance20To21);

                                // StoredPoint32 to StoredPoint38 are written only if set, because
                                // WritePoint skips nulls.
                                WritePoint(writer, "af_BMB", PointMeasureTask.StoredPoint32);
                                WritePoint(writer, "af_BMT", PointMeasureTask.StoredPoint33);
                                WritePoint(writer, "af_SS1", PointMeasureTask.StoredPoint34);
                                WritePoint(writer, "af_SS2", PointMeasureTask.StoredPoint35);
                                WritePoint(writer, "af_SS3", PointMeasureTask.StoredPoint36);
                                WritePoint(writer, "af_SS4", PointMeasureTask.StoredPoint37);
                                WritePoint(writer, "af_SS5", PointMeasureTask.StoredPoint38);

                                // Uses the same flag as the S05 to S07 calculations above.
                                if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
                                {
                                    WritePoint(writer, "cog_vpl_SS1", PointMeasureTask.StoredPoint05);
                                    WritePoint(writer, "cog_pl_SS2", PointMeasureTask.StoredPoint06);
                                    WritePoint(writer, "cog_pl_SS3", PointMeasureTask.StoredPoint07);
                                    WriteValue(writer, "cogvpl_SS1OnSCSCutterHT", distanceS05To16);
                                    WriteValue(writer, "cogpl_SS2OnMercedeHT", distanceS06To17);
                                    WriteValue(writer, "cogpl_SS3OnAfricanoHT", distanceS07To19);
                                    WriteValue(writer, "cogvpl_SS1OnMercedeHT", distanceS05To17);
                                    // The lateral offset of S06 from the 17-to-21 line.
                                    WriteValue(writer, "catcher", lateralOffsetS06);
                                    // Same guard as the calculation of these two values.
                                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                                    {
                                        WriteValue(writer, "offsLH_S3ctr", lateralOffsetS08);
                                        WriteValue(writer, "slopeBoomRoll_S2ctr", lateralOffsetS05);
                                    }
                                    // This block checks only the automation indicator. The S10 to
                                    // S14 distances it writes hold computed values only when
                                    // VAboom is also 1, and keep their 0 defaults otherwise.
                                    if (MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0)
                                    {
                                        WritePoint(writer, "plr_S1", PointMeasureTask.StoredPoint10);
                                        WritePoint(writer, "plr_S2", PointMeasureTask.StoredPoint11);
                                        WritePoint(writer, "plr_S3", PointMeasureTask.StoredPoint12);
                                        WritePoint(writer, "plr_S4", PointMeasureTask.StoredPoint13);
                                        WritePoint(writer, "plr_S5", PointMeasureTask.StoredPoint14);
                                        WriteValue(writer, "slopeBoomRoll_SS1_S1", offsetS10To16);
                                        WriteValue(writer, "rotationBoomOn_S5", heightS10To16);
                                        WriteValue(writer, "angle_BoomSlopeRoll_S1_S2", distance16ToS11);
                                        WriteValue(writer, "angle_BoomInclination_S3_S4", distanceS11ToS13);
                                        WriteValue(writer, "angle_BucketRotation_S4_S5", distanceS11To17);
                                        WriteValue(writer, "angle_BucketSlopeRoll_S3_S5", distance17ToS14);
                                        WriteValue(writer, "angle_BucketMeasSlopeRoll_MS", distanceS13To17);
                                        WriteValue(writer, "angle_BucketMeasRotation_MR", distanceS12To19);
                                        WriteValue(writer, "angle_BucketRotation_S4_bucket", distanceS14To21);
                                        WriteValue(writer, "angle_BucketRotation_S5_bucket", distanceS12To21);
                                    }
                                }
                                // Closes the root before ClearCalibrationFields, which must follow
                                // every WritePoint that reads the cleared fields.
                                writer.WriteEndElement();
                                ClearCalibrationFields();
                            }
                        }

                        break;

                        #endregion
                    }
                case 3:
                    {
                        // The grade-control layout writes stored points 43, 44 and 46 to 48, and
                        // ClearCalibrationFields resets none of them.
                        fileName = String.Format("GradeControl_Settings.xml");


                        using (var fs = File.Create(Path.Combine(paths.ElementAt(0), fileName)))
                        {
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.IndentChars = ("\t");
                            settings.Encoding = Encoding.UTF8;
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                writer.WriteStartDocument();
                                // Same Description and Date header as the other flat layouts.
                                writer.WriteStartElement("GradeControlMachine_Settings");
                                writer.WriteElementString("Description", MeasureupSettings.Description.StringValue);
                                writer.WriteElementString("Date", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mmzzz"));
                                WritePoint(writer, "DSI", PointMeasureTask.StoredPoint46);
                                WritePoint(writer, "DSA", PointMeasureTask.StoredPoint47);
                                WritePoint(writer, "DES", PointMeasureTask.StoredPoint48);
                                WritePoint(writer, "S", PointMeasureTask.StoredPoint43);
                                WritePoint(writer, "P", PointMeasureTask.StoredPoint44);

                                writer.WriteEndElement();
                                ClearCalibrationFields();
                            }
                        }

                        break;
                    }
                case 4:
                    {
                        // Shares the excavator file name, so exports of machine types 2 and 4 with
                        // the same description replace one another.
                        fileName = ((Param)MeasureupSettings.Description).Value + "_Excavator_Settings.xml";

                        using (var fs = File.Create(Path.Combine(paths.ElementAt(0), fileName)))
                        {
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.IndentChars = ("\t");
                            settings.Encoding = Encoding.UTF8;
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                writer.WriteStartDocument();
                                // Nested Settings/measure/P/points elements; the four
                                // WriteEndElement calls below close them innermost first.
                                writer.WriteStartElement("Settings");
                                writer.WriteStartElement("measure");
                                writer.WriteStartElement("P");
                                writer.WriteStartElement("points");
                                // WriteRaw inserts each Point element as literal text, skipping
                                // the writer's escaping and indentation. Values are x;y;z joined
                                // by semicolons with default double formatting. The points are
                                // dereferenced directly, so every one must be set, unlike in
                                // WritePoint, which skips nulls.
                                writer.WriteRaw("<Point Name=\"orPASS\">" + PointMeasureTask.CheckPointFifteen.x.ToString() + ";" + PointMeasureTask.CheckPointFifteen.y.ToString() + ";" + PointMeasureTask.CheckPointFifteen.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"boomHeight1\">" + PointMeasureTask.CheckPointEleven.x.ToString() + ";" + PointMeasureTask.CheckPointEleven.y.ToString() + ";" + PointMeasureTask.CheckPointEleven.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"vbPASS\">" + PointMeasureTask.CheckPointTwelve.x.ToString() + ";" + PointMeasureTask.CheckPointTwelve.y.ToString() + ";" + PointMeasureTask.CheckPointTwelve.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"clPASS\">" + PointMeasureTask.CheckPointEight.x.ToString() + ";" + PointMeasureTask.CheckPointEight.y.ToString() + ";" + PointMeasureTask.CheckPointEight.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"twoPPS\">" + PointMeasureTask.CheckPointThirteen.x.ToString() + ";" + PointMeasureTask.CheckPointThirteen.y.ToString() + ";" + PointMeasureTask.CheckPointThirteen.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"csT\">" + PointMeasureTask.CheckPointNine.x.ToString() + ";" + PointMeasureTask.CheckPointNine.y.ToString() + ";" + PointMeasureTask.CheckPointNine.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"remoteSerial1\">" + PointMeasureTask.CheckPointFourteen.x.ToString() + ";" + PointMeasureTask.CheckPointFourteen.y.ToString() + ";" + PointMeasureTask.CheckPointFourteen.z.ToString() + "</Point>");
                                writer.WriteRaw("<Point Name=\"GBT\">" + PointMeasureTask.CheckPointTen.x.ToString() + ";" + PointMeasureTask.CheckPointTen.y.ToString() + ";" + PointMeasureTask.CheckPointTen.z.ToString() + "</Point>");
                                // One call for each of the four elements opened above; the root
                                // Settings element closes last.
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                // CheckPoint eight to fifteen, which this branch reads, are not
                                // among the points this call resets.
                                ClearCalibrationFields();
                            }
                        }

                        break;
                    }
                default:
                    {
                        // Uses the default file name assigned before the switch.
                        using (var fs = File.Create(Path.Combine(paths.ElementAt(0), fileName)))
                        {
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.IndentChars = ("\t");
                            settings.Encoding = Encoding.UTF8;
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                writer.WriteStartDocument();
                                // Grader layout: ReferencePoint and CheckPoint one to seven, each
                                // omitted when null.
                                writer.WriteStartElement("Grader_Settings");
                                writer.WriteElementString("Description", MeasureupSettings.Description.StringValue);
                                writer.WriteElementString("Date", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mmzzz"));
                                WritePoint(writer, "orPASS", PointMeasureTask.ReferencePoint);
                                WritePoint(writer, "vbPASS", PointMeasureTask.CheckPointOne);
                                WritePoint(writer, "GBT", PointMeasureTask.CheckPointTwo);
                                WritePoint(writer, "clPASS", PointMeasureTask.CheckPointThree);
                                WritePoint(writer, "S", PointMeasureTask.CheckPointFour);
                                WritePoint(writer, "P", PointMeasureTask.CheckPointFive);
                                WritePoint(writer, "csT", PointMeasureTask.CheckPointSix);
                                WritePoint(writer, "bdT", PointMeasureTask.CheckPointSeven);
                                writer.WriteEndElement();
                                ClearCalibrationFields();
                            }
                        }

                        break;
                    }
            }

            // Reached only after a branch has finished writing, so a no-drive error from an
            // earlier run is not shown again.
            _error = null;

            return true;
        }

        /// <summary>
        /// Length of the segment from (x1, z1) to (x2, z2), where x is an axis offset and z a
        /// height, rounded to three decimals. Example: Distance(0, 3, 0, 4) has x = 3 and z = 4 and
        /// gives 5; a raw length of 1.23456 returns 1.235.
        /// </summary>
        private double Distance(double x1, double x2, double z1, double z2)
        {
            double z = z2 - z1;
            double x;
            double len;

            x = x2 - x1;
            len = Math.Sqrt(x * x + z * z);

            return Math.Round(len, 3);
        }

        /// <summary>
        /// Absolute horizontal difference, so argument order does not matter: DeltaX(2, 5) and
        /// DeltaX(5, 2) both return 3.
        /// </summary>
        private double DeltaX(double x1, double x2)
        {
            double temp;
            double ret_val;

            temp = x2 - x1;

            if (temp < 0.0)
            {
                ret_val = temp * -1;
            }
            else
            {
                ret_val = temp;
            }
            return ret_val;
        }

        /// <summary>
        /// Straight-line distance in x, y and z between two locations. A square root is never
        /// negative, so both sign branches leave the result unchanged. Example: (0,0,0) to (1,2,2)
        /// gives √9 = 3.
        /// </summary>
        private double Distance3D(NLLocation a, NLLocation b)
        {
            double result = Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.y - b.y, 2) + Math.Pow(a.z - b.z, 2));

            if (result < 0)
            {
                result *= -1;
            }
            else
            {
                result *= 1;
            }
            return result;
        }

        /// <summary>
        /// Absolute vertical difference, built the same way as DeltaX.
        /// </summary>
        private double DeltaZ(double z1, double z2)
        {
            double temp = z2 - z1;
            double ret_val;
            if (temp < 0.0)
            {
                ret_val = 0.0 - temp;
            }
            else
            {
                ret_val = temp;
            }
            return ret_val;
        }

        /// <summary>
        /// Writes the value in an element nested inside an outer element of the same name; for
        /// example, Slope_X with 0.5 produces Slope_X holding Slope_X holding 0.5.
        /// double.ToString() without a format follows the current culture's number format.
        /// </summary>
        private void WriteValue(XmlWriter writer, string name, double value)
        {
            writer.WriteStartElement(name);
            writer.WriteElementString(name, value.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes an element with x, y and z children. A null point writes nothing, so a missing
        /// measurement leaves no element rather than an empty one.
        /// </summary>
        private void WritePoint(System.Xml.XmlWriter writer, string name, NLLocation point)
        {
            if (point != null)
            {
                writer.WriteStartElement(name);
                writer.WriteElementString("x", point.x.ToString());
                writer.WriteElementString("y", point.y.ToString());
                writer.WriteElementString("z", point.z.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Shifts the point so the origin sits at (0,0) and passes the x and y differences on; z is
        /// ignored.
        /// </summary>
        private double ProjectedOffset(NLLocation point, NLLocation origin, double referenceAngle)
        {
            return ProjectedOffset(point.x - origin.x, point.y - origin.y, referenceAngle);
        }

        /// <summary>
        /// Length of (deltaX, deltaY) times the cosine of its angle from the reference direction,
        /// which is the signed projection onto that direction. Example: (3, 4) with referenceAngle
        /// 0 gives cos(0.927) × 5 = 3, and with π/2 it gives 4. A point behind the origin along the
        /// axis gives a negative value.
        /// </summary>
        private double ProjectedOffset(double deltaX, double deltaY, double referenceAngle)
        {
            double angle = Math.Atan2(deltaY, deltaX) - referenceAngle;
            return Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
        }
    }
}
