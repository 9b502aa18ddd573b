/*
 * Builds an excavator measure-up review panel. It reads surveyed points from static fields of
 * PointMeasureTask, reduces each one to a position along a machine axis plus its elevation, and
 * turns pairs of these into rounded slope distances, absolute height differences and perpendicular
 * offsets. Each figure is added to the panel as a label row and a value row. The first set of
 * points uses the axis from StoredPoint02 toward StoredPoint03; a second set, StoredPoint16 to
 * StoredPoint23 with the axis from StoredPoint22 toward StoredPoint23, follows only when
 * StoredPoint23 is set. MeasureupSettings integer flags decide which optional points are read; in
 * the first set, a value that a flag skips stays 0 and the same flag hides its row.
 */
using System;
using System.Xml;

using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A workflow panel task that does all its work when the panel is created: it computes the
    /// figures and adds the rows there, and its action step does nothing.
    /// </summary>
    class ExcavatorSecondReviewTask : Framework.Workflow.WorkflowPanelTask
    {
        /// <summary>
        /// The task title is the excavator review label from the string resources.
        /// </summary>
        public override NLSmartString TaskName
        {
            get { return Resources.SCS900Strings.Lbl_Excavator_Review; }
        }

        /// <summary>
        /// Passes the workflow arguments to the base task. The class keeps no state of its own, so
        /// every figure is recomputed from PointMeasureTask whenever OnCreatePanel runs.
        /// </summary>
        public ExcavatorSecondReviewTask(Framework.Workflow.IWorkflowArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Computes and lists the review figures and returns true on both of its exits. Each row is
        /// a pair of static text controls: a multi-line label, then the value formatted by the
        /// Normal double formatter. Rows appear in the order the code adds them. Of all the points
        /// it reads, only StoredPoint23 is tested for null.
        /// </summary>
        protected override bool OnCreatePanel(UI.IGCExpandablePanel panel, UI.IGCUIFactory UIFactory)
        {
            // labelText and valueText are reused for every row. Each row gets fresh controls from
            // the factory before they are added, so assigning new controls to these variables
            // leaves the controls already on the panel in place.
            UI.IGCStaticTextControl labelText, valueText;
            // deltaX, deltaY and angle are scratch values that each projection block overwrites,
            // so each block must use them right after it sets them.
            double deltaX, deltaY, angle;

            // Sets the direction of the first-set axis: baseAngle is the bearing from
            // StoredPoint02 to StoredPoint03 in the x/y plane. If the two points coincide,
            // Math.Atan2(0, 0) returns 0 and the axis runs along +x.
            deltaX = PointMeasureTask.StoredPoint03.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.StoredPoint03.y - PointMeasureTask.StoredPoint02.y;
            double baseAngle = Math.Atan2(deltaY, deltaX);

            // Projects a point onto that axis. Its offset from StoredPoint02 has length sqrt(dx² +
            // dy²) and a bearing relative to the axis, so cos(angle) times that length is the
            // signed distance along the axis, and any sideways offset drops out. Example: with
            // baseAngle 0 and offset (3, 4), angle ≈ 0.927, length 5, cos ≈ 0.6, giving 3. With
            // the axis along +y (baseAngle π/2), the same offset gives cos(−0.644) × 5 ≈ 4. A
            // point behind StoredPoint02 gives a negative value.
            deltaX = PointMeasureTask.CheckPointSixteen.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointSixteen.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            // horizontalA is CheckPointSixteen's position along the axis. Later distances pair it
            // with CheckPointSixteen.z.
            double horizontalA = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            // horizontalB comes from CheckPointSeventeen. It is the shared end point of most of
            // the lines built below.
            deltaX = PointMeasureTask.CheckPointSeventeen.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointSeventeen.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalB = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            // horizontalB1 is filled only when Excavator_VAboom_indicator is 0. Every later
            // calculation that uses it sits inside a block with the same test, so the 0 set here
            // never enters a calculation.
            double horizontalB1 = 0;
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                deltaX = PointMeasureTask.CheckPointEighteen.x - PointMeasureTask.StoredPoint02.x;
                deltaY = PointMeasureTask.CheckPointEighteen.y - PointMeasureTask.StoredPoint02.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                horizontalB1 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
            }

            // The letters do not follow the point numbers: G is CheckPointTwentyOne, while D, F, H
            // and J below are CheckPointNineteen, CheckPointTwenty, CheckPointTwentyTwo and
            // CheckPointTwentyThree.
            deltaX = PointMeasureTask.CheckPointTwentyOne.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointTwentyOne.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalG = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            deltaX = PointMeasureTask.CheckPointNineteen.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointNineteen.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalD = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            deltaX = PointMeasureTask.CheckPointTwenty.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointTwenty.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalF = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            deltaX = PointMeasureTask.CheckPointTwentyTwo.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointTwentyTwo.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalH = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            deltaX = PointMeasureTask.CheckPointTwentyThree.x - PointMeasureTask.StoredPoint02.x;
            deltaY = PointMeasureTask.CheckPointTwentyThree.y - PointMeasureTask.StoredPoint02.y;
            angle = Math.Atan2(deltaY, deltaX) - baseAngle;
            double horizontalJ = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

            // Both laser-catcher values stay 0 unless Excavator_Laser_Catcher_indicator is 0. That
            // is also the only case in which their rows are shown.
            double perpendicularToLaserCatcher = 0, laser_catch_to_bucket_length = 0;
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                // StoredPoint09 is projected as L, using the same axis and origin as every
                // first-set point.
                deltaX = PointMeasureTask.StoredPoint09.x - PointMeasureTask.StoredPoint02.x;
                deltaY = PointMeasureTask.StoredPoint09.y - PointMeasureTask.StoredPoint02.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                double horizontalL = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
                // Builds two lines in the plane of axis position and elevation that meet at B: one
                // from B to L and one from B to G. GetHorizontalDifference and
                // GetVerticalDifference both return magnitudes, so each Atan2 here gets two
                // non-negative arguments and returns an angle in [0, π/2] measured from the
                // horizontal, whichever way the line runs. Example: horizontal 3 and vertical 4
                // give about 0.927 rad.
                double horizontalLB = GetHorizontalDifference(horizontalB, horizontalL);
                double verticalLB = GetVerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint09.z);
                double angleLB = Math.Atan2(verticalLB, horizontalLB);
                double horizontalGB = GetHorizontalDifference(horizontalB, horizontalG);
                double verticalGB = GetVerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                double angleGB = Math.Atan2(verticalGB, horizontalGB);
                // angleBetween is the angle at B between the two lines. The test below compares
                // the axis positions of B and L to choose how the two angles combine. With both
                // angles in [0, π/2], each branch gives a value in [0, π]. Example: angleLB 0.3
                // and angleGB 0.5 give 0.2 in the first branch and π − 0.8 ≈ 2.342 in the second.
                double angleBetween = 0;
                // The branch depends on whether CheckPointSeventeen lies at a lower position
                // along the machine axis than StoredPoint09.
                if (horizontalB - horizontalL < 0)
                {
                    angleBetween = Math.Abs(angleLB - angleGB);
                }
                else
                {
                    // This branch subtracts the summed line angles from pi, a half turn,
                    // instead of taking their difference.
                    angleBetween = Math.PI - Math.Abs(angleLB + angleGB);
                }
                // lengthLB is the slope distance from L to B, already rounded to 3 places by
                // GetSlopeDistance before it is used as the hypotenuse.
                double lengthLB = GetSlopeDistance(horizontalL, horizontalB, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
                // Offset of L from the B–G line: the hypotenuse L–B times the sine of the angle at
                // B. Example: lengthLB 2.000 and angleBetween π/6 give 1.0. The product is not
                // rounded.
                perpendicularToLaserCatcher = lengthLB * Math.Sin(angleBetween);
                // The row shows this offset as a magnitude, so a negative product is negated.
                if (perpendicularToLaserCatcher < 0)
                {
                    perpendicularToLaserCatcher *= -1;
                }
                // Uses the same points and arguments as lengthLB, so it holds the same rounded
                // L-to-B slope distance. This is the variable the L-to-B row displays.
                laser_catch_to_bucket_length = GetSlopeDistance(horizontalL, horizontalB, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
            }

            // The sensor figures stay 0 unless Current_or_NextGen_system is 1. The rows that show
            // them test the same value, so they are hidden whenever the figures were not computed.
            double boomSensorToA = 0, boomSensorToB = 0, stickSensorToB = 0, bucketSensorToD = 0, perpendicularToStickSensor = 0;
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                // StoredPoint05, StoredPoint06 and StoredPoint07 are projected into
                // horizontalBoomSensor, horizontalStickSensor and horizontalBucketSensor, on the
                // same first-set axis.
                deltaX = PointMeasureTask.StoredPoint05.x - PointMeasureTask.StoredPoint02.x;
                deltaY = PointMeasureTask.StoredPoint05.y - PointMeasureTask.StoredPoint02.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                double horizontalBoomSensor = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                deltaX = PointMeasureTask.StoredPoint06.x - PointMeasureTask.StoredPoint02.x;
                deltaY = PointMeasureTask.StoredPoint06.y - PointMeasureTask.StoredPoint02.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                double horizontalStickSensor = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                deltaX = PointMeasureTask.StoredPoint07.x - PointMeasureTask.StoredPoint02.x;
                deltaY = PointMeasureTask.StoredPoint07.y - PointMeasureTask.StoredPoint02.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                double horizontalBucketSensor = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                // Same construction as the laser-catcher block, with StoredPoint06 in place of
                // StoredPoint09. It takes the angles of the StoredPoint06–B line and the B–G line,
                // each in [0, π/2], and combines them by the branch below.
                double horizontalStickB = GetHorizontalDifference(horizontalB, horizontalStickSensor);
                double verticalStickB = GetVerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint06.z);
                double angleStickB = Math.Atan2(verticalStickB, horizontalStickB);
                double horizontalGB = GetHorizontalDifference(horizontalB, horizontalG);
                double verticalGB = GetVerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                double angleGB = Math.Atan2(verticalGB, horizontalGB);
                double angleBetween = 0;
                // The branch choice again compares the positions along the machine axis of
                // CheckPointSeventeen and the stick sensor.
                if (horizontalB - horizontalStickSensor < 0)
                {
                    angleBetween = Math.Abs(angleStickB - angleGB);
                }
                else
                {
                    angleBetween = Math.PI - Math.Abs(angleStickB + angleGB);
                }
                // stickSensorLength and stickSensorToB, computed further down, use identical
                // arguments. The hypotenuse here therefore equals the stick-sensor-to-B length
                // shown later.
                double stickSensorLength = GetSlopeDistance(horizontalStickSensor, horizontalB, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                // Offset of StoredPoint06 from the B–G line, unrounded. The sign flip that follows
                // makes the row show a magnitude.
                perpendicularToStickSensor = stickSensorLength * Math.Sin(angleBetween);
                if (perpendicularToStickSensor < 0)
                {
                    perpendicularToStickSensor *= -1;
                }
                // Four sensor slope distances, each rounded to 3 places: boom sensor to A, boom
                // sensor to B, stick sensor to B, and bucket sensor (StoredPoint07) to D.
                boomSensorToA = GetSlopeDistance(horizontalBoomSensor, horizontalA, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSixteen.z);
                boomSensorToB = GetSlopeDistance(horizontalBoomSensor, horizontalB, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSeventeen.z);
                stickSensorToB = GetSlopeDistance(horizontalStickSensor, horizontalB, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                bucketSensorToD = GetSlopeDistance(horizontalBucketSensor, horizontalD, PointMeasureTask.StoredPoint07.z, PointMeasureTask.CheckPointNineteen.z);

                // This block works with StoredPoint08 and needs B1, so it runs only when
                // Excavator_VAboom_indicator is 0, the same condition that filled horizontalB1.
                double vaBoomSensorToB1 = 0;
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    deltaX = PointMeasureTask.StoredPoint08.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint08.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalVABoomSensor = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
                    // vaBoomSensorToB1 and vaBoomSensorLength below use identical arguments, so
                    // the displayed length and the hypotenuse of the offset are the same number.
                    vaBoomSensorToB1 = GetSlopeDistance(horizontalVABoomSensor, horizontalB1, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);

                    double horizontalSensorB1 = GetHorizontalDifference(horizontalB1, horizontalVABoomSensor);
                    double verticalSensorB1 = GetVerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint08.z);
                    double angleSensorB1 = Math.Atan2(verticalSensorB1, horizontalSensorB1);
                    double horizontalAB1 = GetHorizontalDifference(horizontalA, horizontalB1);
                    double verticalAB1 = GetVerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                    double angleAB1 = Math.Atan2(verticalAB1, horizontalAB1);
                    // Angle at B1 between the StoredPoint08–B1 line and the A–B1 line. No branch
                    // is used here: both angles lie in [0, π/2], so their absolute difference does
                    // too, and the sine below is never negative.
                    double angleSensorAB1 = Math.Abs(angleSensorB1 - angleAB1);
                    double vaBoomSensorLength = GetSlopeDistance(horizontalVABoomSensor, horizontalB1, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);
                    // Offset of StoredPoint08 from the A–B1 line. Example: a hypotenuse of 1.500
                    // and an angle of 0.2 give 1.5 × sin 0.2 ≈ 0.298.
                    double perpendicularToVABoomSensor = vaBoomSensorLength * Math.Sin(angleSensorAB1);

                    // Same pattern for the boom sensor StoredPoint05 against the B1–B line, with
                    // the slope distance from StoredPoint05 to B1 as the hypotenuse.
                    double horizontalBoomSensorB1 = GetHorizontalDifference(horizontalB1, horizontalBoomSensor);
                    double verticalBoomSensorB1 = GetVerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint05.z);
                    double angleBoomSensorB1 = Math.Atan2(verticalBoomSensorB1, horizontalBoomSensorB1);
                    double horizontalB1B = GetHorizontalDifference(horizontalB1, horizontalB);
                    double verticalB1B = GetVerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                    double angleB1B = Math.Atan2(verticalB1B, horizontalB1B);
                    double angleBoomSensorBB1 = Math.Abs(angleBoomSensorB1 - angleB1B);
                    double boomSensorLength = GetSlopeDistance(horizontalBoomSensor, horizontalB1, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointEighteen.z);
                    double perpendicularToBoomSensor = boomSensorLength * Math.Sin(angleBoomSensorBB1);

                    // These three rows are added inside the sensor block, so they appear ahead of
                    // every row added later in the method.
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineAB1_to_VAboomSensor;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(perpendicularToVABoomSensor);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBB1_to_BoomSensor;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(perpendicularToBoomSensor);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_VAboomsensor_B1_Length;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(vaBoomSensorToB1);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                }

                // Requires Excavator_Automation_Indicator at 0 and Excavator_VAboom_indicator at
                // 1, and sits inside the Current_or_NextGen_system test. All three settings must
                // match for StoredPoint10 to StoredPoint14 to be read.
                if (MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 && MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                {
                    // Projections here: StoredPoint10 becomes A1, StoredPoint11 becomes A3,
                    // StoredPoint13 becomes R, StoredPoint14 becomes S and StoredPoint12 becomes
                    // C, all measured from StoredPoint02.
                    deltaX = PointMeasureTask.StoredPoint10.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint10.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalA1 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                    deltaX = PointMeasureTask.StoredPoint11.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint11.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalA3 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                    deltaX = PointMeasureTask.StoredPoint13.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint13.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalR = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                    deltaX = PointMeasureTask.StoredPoint14.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint14.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalS = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                    deltaX = PointMeasureTask.StoredPoint12.x - PointMeasureTask.StoredPoint02.x;
                    deltaY = PointMeasureTask.StoredPoint12.y - PointMeasureTask.StoredPoint02.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle;
                    double horizontalC = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                    // The A-to-A1 pair is reported as separate absolute horizontal and vertical
                    // differences, which are not rounded. The other eight figures here are slope
                    // distances rounded to 3 places.
                    double horizontalAToA1 = GetHorizontalDifference(horizontalA, horizontalA1);
                    double verticalAToA1 = GetVerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint10.z);
                    double lengthAToA3 = GetSlopeDistance(horizontalA, horizontalA3, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint11.z);
                    double lengthA3ToR = GetSlopeDistance(horizontalA3, horizontalR, PointMeasureTask.StoredPoint11.z, PointMeasureTask.StoredPoint13.z);
                    double lengthA3ToB = GetSlopeDistance(horizontalA3, horizontalB, PointMeasureTask.StoredPoint11.z, PointMeasureTask.CheckPointSeventeen.z);
                    double lengthBToS = GetSlopeDistance(horizontalB, horizontalS, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint14.z);
                    double lengthRToB = GetSlopeDistance(horizontalR, horizontalB, PointMeasureTask.StoredPoint13.z, PointMeasureTask.CheckPointSeventeen.z);
                    double lengthCToD = GetSlopeDistance(horizontalC, horizontalD, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointNineteen.z);
                    double lengthSToG = GetSlopeDistance(horizontalS, horizontalG, PointMeasureTask.StoredPoint14.z, PointMeasureTask.CheckPointTwentyOne.z);
                    double lengthCToG = GetSlopeDistance(horizontalC, horizontalG, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointTwentyOne.z);

                    // Nine rows follow, added in the same order as the values were computed.
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Horizontal_Lenght_A_to_A1;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(horizontalAToA1);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Vertical_Lenght_A_to_A1;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalAToA1);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A_to_A3;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthAToA3);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_R;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthA3ToR);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_B;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthA3ToB);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_B_to_S;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthBToS);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_R_to_B;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthRToB);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_D;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthCToD);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_S_to_G;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthSToG);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                    labelText = UIFactory.CreateStaticTextControl();
                    valueText = UIFactory.CreateStaticTextControl();
                    labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_G;
                    labelText.IsMultiLine = true;
                    valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthCToG);
                    panel.AddControl(labelText);
                    panel.AddControl(valueText);
                }
            }

            // Slope distances along the main chain of points. Every configuration computes these.
            // Each is sqrt(Δh² + Δz²) rounded to 3 places. Example: A at 1.0 and B at 4.0 along
            // the axis, with elevations 10.0 and 14.0, give 5.000.
            double lengthAB = GetSlopeDistance(horizontalA, horizontalB, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double lengthBG = GetSlopeDistance(horizontalB, horizontalG, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double lengthDG = GetSlopeDistance(horizontalD, horizontalG, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double lengthDF = GetSlopeDistance(horizontalD, horizontalF, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwenty.z);
            double lengthFH = GetSlopeDistance(horizontalF, horizontalH, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double lengthGH = GetSlopeDistance(horizontalG, horizontalH, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double lengthGJ = GetSlopeDistance(horizontalG, horizontalJ, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyThree.z);
            double lengthFG = GetSlopeDistance(horizontalF, horizontalG, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);

            // The B1 figures stay 0 unless Excavator_VAboom_indicator is 0. Their rows below are
            // added under the same test.
            double lengthAB1 = 0, lengthB1B = 0, verticalB1AboveA = 0, verticalBAboveB1 = 0;
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                lengthAB1 = GetSlopeDistance(horizontalA, horizontalB1, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                lengthB1B = GetSlopeDistance(horizontalB1, horizontalB, PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                verticalB1AboveA = GetVerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                verticalBAboveB1 = GetVerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
            }

            // Height differences are absolute, so argument order does not change them; verticalFD
            // and verticalFG both pass CheckPointTwenty first. Example: elevations 12.5 and 10.2
            // give 2.3 either way.
            double verticalBA = GetVerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double verticalBG = GetVerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double verticalFD = GetVerticalDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointNineteen.z);
            double verticalFG = GetVerticalDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);
            // verticalATrack compares A with StoredPoint15. It is computed and shown only when
            // Excavator_VAboom_indicator is 1, the opposite case to the B1 figures.
            double verticalATrack = 0;
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
            {
                verticalATrack = GetVerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint15.z);
            }

            // From here the blocks only add rows. Their order is the order on screen: optional B1
            // rows, laser-catcher rows, the A-track row, then the main rows with the sensor rows
            // placed between them.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ab1_Sd;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthAB1);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bb1_Sd;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthB1B);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_b_above_b1;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBAboveB1);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_b1_above_a;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalB1AboveA);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            // Shows the laser-catcher offset and length computed under the same flag. Otherwise
            // both would be 0.
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_Laser_Catcher;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(perpendicularToLaserCatcher);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_L_to_B;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(laser_catch_to_bucket_length);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ATrack_vertical;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalATrack);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            // The AB slope distance and the B–A height difference are shown in every
            // configuration.
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ab_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthAB);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ba_vertical;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBA);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            // The boom sensor rows sit between the AB rows and the BG row. The stick sensor rows
            // follow BG.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_BoomSensor_A_Length;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(boomSensorToA);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_BoomSensor_B_Length;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(boomSensorToB);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bg_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthBG);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_StickSensor_B_Length;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(stickSensorToB);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_StickSensor;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(perpendicularToStickSensor);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bg_vertical;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBG);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_dg_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthDG);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_df_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthDF);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fh_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthFH);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_gh_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthGH);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fg_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthFG);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            // The bucket sensor row appears after the FG slope distance and before the FG height
            // difference.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_BucketSensor_D_Length;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(bucketSensorToD);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fg_vertical;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalFG);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_gj_Sd;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthGJ);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fd_vertical;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalFD);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            // Second-set axis positions default to 0. Only the branch below, when weak-signal mode
            // is off, fills them.
            double horizontalA2 = 0, horizontalB2 = 0, horizontalB1_2 = 0, horizontalG2 = 0, horizontalD2 = 0, horizontalF2 = 0;

            // Without StoredPoint23 there is no second-set axis. The method stops here with only
            // the first-set rows and returns true, as it does on the full path.
            if (PointMeasureTask.StoredPoint23 == null)
            {
                return true;
            }

            // With IsWeakSignalEnabled set, no second-set projections are made. Every second-set
            // slope distance below then stays 0 and is still shown as 0, while the height
            // differences, which need only z values, are computed either way.
            if (!PointMeasureTask.IsWeakSignalEnabled)
            {
                // Second-set axis: the bearing from StoredPoint22 to StoredPoint23, which play the
                // roles StoredPoint02 and StoredPoint03 play in the first set. Here StoredPoint16,
                // 17, 18, 21, 19 and 20 stand for A, B, B1, G, D and F.
                deltaX = PointMeasureTask.StoredPoint23.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint23.y - PointMeasureTask.StoredPoint22.y;
                double baseAngle2 = Math.Atan2(deltaY, deltaX);

                deltaX = PointMeasureTask.StoredPoint16.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint16.y - PointMeasureTask.StoredPoint22.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                horizontalA2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                deltaX = PointMeasureTask.StoredPoint17.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint17.y - PointMeasureTask.StoredPoint22.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                horizontalB2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                // As in the first set, B1 (StoredPoint18) is projected only when
                // Excavator_VAboom_indicator is 0.
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    deltaX = PointMeasureTask.StoredPoint18.x - PointMeasureTask.StoredPoint22.x;
                    deltaY = PointMeasureTask.StoredPoint18.y - PointMeasureTask.StoredPoint22.y;
                    angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                    horizontalB1_2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
                }

                deltaX = PointMeasureTask.StoredPoint21.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint21.y - PointMeasureTask.StoredPoint22.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                horizontalG2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                deltaX = PointMeasureTask.StoredPoint19.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint19.y - PointMeasureTask.StoredPoint22.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                horizontalD2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);

                deltaX = PointMeasureTask.StoredPoint20.x - PointMeasureTask.StoredPoint22.x;
                deltaY = PointMeasureTask.StoredPoint20.y - PointMeasureTask.StoredPoint22.y;
                angle = Math.Atan2(deltaY, deltaX) - baseAngle2;
                horizontalF2 = Math.Cos(angle) * Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
            }

            double lengthAB2 = 0, lengthBG2 = 0, lengthDG2 = 0, lengthDF2 = 0, lengthFG2 = 0, lengthAB1_2 = 0, lengthBB1_2 = 0;
            double verticalB1AboveA2 = 0, verticalBAboveB1_2 = 0;
            // Same weak-signal test as above. The B1 lengths also need Excavator_VAboom_indicator
            // at 0, matching the projection that filled horizontalB1_2.
            if (!PointMeasureTask.IsWeakSignalEnabled)
            {
                lengthAB2 = GetSlopeDistance(horizontalA2, horizontalB2, PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint17.z);
                lengthBG2 = GetSlopeDistance(horizontalB2, horizontalG2, PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint21.z);
                lengthDG2 = GetSlopeDistance(horizontalD2, horizontalG2, PointMeasureTask.StoredPoint19.z, PointMeasureTask.StoredPoint21.z);
                lengthDF2 = GetSlopeDistance(horizontalD2, horizontalF2, PointMeasureTask.StoredPoint19.z, PointMeasureTask.StoredPoint20.z);
                lengthFG2 = GetSlopeDistance(horizontalF2, horizontalG2, PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint21.z);
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    lengthAB1_2 = GetSlopeDistance(horizontalA2, horizontalB1_2, PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint18.z);
                    lengthBB1_2 = GetSlopeDistance(horizontalB1_2, horizontalB2, PointMeasureTask.StoredPoint18.z, PointMeasureTask.StoredPoint17.z);
                }
            }
            // These z-only differences are computed whatever the weak-signal mode is. The first
            // argument is often swapped compared with the first set, for example StoredPoint18
            // before StoredPoint16; because the difference is absolute, the values do not change.
            double verticalBA2 = GetVerticalDifference(PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint17.z);
            double verticalBG2 = GetVerticalDifference(PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint21.z);
            double verticalFD2 = GetVerticalDifference(PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint19.z);
            double verticalFG2 = GetVerticalDifference(PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint21.z);
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                verticalB1AboveA2 = GetVerticalDifference(PointMeasureTask.StoredPoint18.z, PointMeasureTask.StoredPoint16.z);
                verticalBAboveB1_2 = GetVerticalDifference(PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint18.z);
            }

            // The second-set rows mirror a subset of the first set: five slope distances, optional
            // B1 distances, four height differences and optional B1 heights, each with an R2
            // label.
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ab_Sd_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthAB2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bg_Sd_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthBG2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_dg_Sd_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthDG2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_df_Sd_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthDF2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fg_Sd_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthFG2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            // B1 rows of the second set appear only when Excavator_VAboom_indicator is 0. Their
            // values are also 0 if weak-signal mode skipped the projections.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ab1_Sd_R2;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthAB1_2);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bb1_Sd_R2;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(lengthBB1_2);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_ba_vertical_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBA2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_bg_vertical_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBG2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fd_vertical_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalFD2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);
            labelText = UIFactory.CreateStaticTextControl();
            valueText = UIFactory.CreateStaticTextControl();
            labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_fg_vertical_R2;
            labelText.IsMultiLine = true;
            valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalFG2);
            panel.AddControl(labelText);
            panel.AddControl(valueText);

            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_b1_above_a_R2;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalB1AboveA2);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
                labelText = UIFactory.CreateStaticTextControl();
                valueText = UIFactory.CreateStaticTextControl();
                labelText.StaticTextLabel = Resources.SCS900Strings.Lbl_Excavator_Review_b_above_b1_R2;
                labelText.IsMultiLine = true;
                valueText.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Normal).ToString(verticalBAboveB1_2);
                panel.AddControl(labelText);
                panel.AddControl(valueText);
            }

            // Reached after every second-set row has been added. The method returns true, as it
            // does at the early exit.
            return true;
        }

        /// <summary>
        /// Straight-line distance in the plane of axis position and elevation: Pythagoras on the
        /// two differences, then Math.Round to 3 decimals, which by default rounds midpoints to
        /// even. Example: differences 1 and 1 give 1.41421… and return 1.414. Both differences are
        /// squared, so swapping the values within either pair gives the same result.
        /// </summary>
        private double GetSlopeDistance(double horizontal1, double horizontal2, double elevation1, double elevation2)
        {
            double s = horizontal2 - horizontal1;
            double t = 0, v = 0;
            t = elevation2 - elevation1;
            v = Math.Sqrt(s * s + t * t);
            return Math.Round(v, 3);
        }

        /// <summary>
        /// Absolute elevation difference, not rounded. Example: 10.2 and 12.5 give 2.3, and so do
        /// 12.5 and 10.2. A NaN input fails the less-than-zero test and is returned as NaN.
        /// </summary>
        private double GetVerticalDifference(double elevation1, double elevation2)
        {
            double i = 0;
            double l = 0;
            l = elevation2 - elevation1;
            if (l < 0)
            {
                i = l * -1;
            }
            else
            {
                i = l;
            }
            
            return i;
        }

        /// <summary>
        /// Absolute difference of two axis positions, not rounded. Because it is never negative,
        /// every Atan2 that takes it with a vertical difference returns an angle in [0, π/2].
        /// </summary>
        private double GetHorizontalDifference(double horizontal1, double horizontal2)
        {
            double i = 0;
            double l = 0;
            l = horizontal2 - horizontal1; 
            if (l < 0)
            {
                i = l * -1;
            }
            else
            {
                i = l;
            }
           
            return i;
        }

        /// <summary>
        /// Writes an element named after name that contains one child element of the same name. The
        /// child's text is value.ToString(), which formats the number with the current culture. The
        /// writer must be positioned where an element may start.
        /// </summary>
        private void WriteDoubleElement(XmlWriter writer, string name, double value)
        {
            writer.WriteStartElement(name);
            writer.WriteElementString(name, value.ToString());
            writer.WriteEndElement();
        }


        /// <summary>
        /// The task takes no action here and reports true.
        /// </summary>
        protected override bool OnAction()
        {
            return true;
        }
    }
}
