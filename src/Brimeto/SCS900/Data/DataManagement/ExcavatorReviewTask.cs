/*
 * Builds a panel of excavator measure-up results from points held in PointMeasureTask's static
 * fields. Each point is first reduced to a station, its signed distance along the line from
 * StoredPoint02 toward StoredPoint03 in the x/y plane, so any sideways offset from that line is
 * dropped. The private helpers then give slope distances, absolute vertical and horizontal
 * differences and perpendicular offsets in the station and z plane. Each result becomes a label
 * and value pair of static text controls. MeasureupSettings flags pick which points are read and
 * which rows appear, and two more point sets, each on its own axis, follow when StoredPoint23 or
 * StoredPoint31 is set.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using System;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Holds no fields of its own. Every value shown is read from PointMeasureTask and
    /// MeasureupSettings while OnCreatePanel runs, so the panel reflects whatever points and flags
    /// are set at that moment.
    /// </summary>
    internal class ExcavatorReviewTask : WorkflowPanelTask
    {
        /// <summary>
        /// The panel title is taken from the Lbl_Excavator_Review resource and does not depend on
        /// any measured point or setting.
        /// </summary>
        public override NLSmartString TaskName
        {
            get
            {
                return Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review;
            }
        }

        /// <summary>
        /// Hands the workflow arguments straight to WorkflowPanelTask, because this class keeps no
        /// state to set up.
        /// </summary>
        public ExcavatorReviewTask(IWorkflowArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Works in two phases. It first derives numbers from the stored points, then appends rows
        /// to the panel in a fixed order that differs from the computation order, so moving an
        /// AddControl call moves a row on screen. When a MeasureupSettings flag is off, its results
        /// stay at 0.0 and its rows are hidden. The R2 and R3 flags, by contrast, only zero the
        /// values and keep the rows. Points other than StoredPoint23 and StoredPoint31 are read
        /// without a null check, so the points each enabled branch uses must be present. The only
        /// return statement gives true.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            IGCStaticTextControl label;
            IGCStaticTextControl value;
            // The reference axis runs from StoredPoint02 to StoredPoint03 in the x/y plane.
            // StoredPoint02 is the zero station for every main-set point below.
            double baseX = PointMeasureTask.StoredPoint03.x - PointMeasureTask.StoredPoint02.x;
            double baseY = PointMeasureTask.StoredPoint03.y - PointMeasureTask.StoredPoint02.y;
            // Math.Atan2 returns 0 when both differences are zero. If StoredPoint02 and
            // StoredPoint03 coincide, the axis therefore falls back to the +x direction instead of
            // raising an error.
            double baseAngle = Math.Atan2(baseY, baseX);
            double aX = PointMeasureTask.CheckPointSixteen.x - PointMeasureTask.StoredPoint02.x;
            double aY = PointMeasureTask.CheckPointSixteen.y - PointMeasureTask.StoredPoint02.y;
            // This is the angle of A off the axis. Subtracting two Atan2 results can give anything
            // in (-2π, 2π), which is harmless because only the cosine is used.
            double aAngle = Math.Atan2(aY, aX) - baseAngle;
            // The station is cos(angle off the axis) times the x/y distance, which projects the
            // point onto the axis. Example: an axis from (0,0) to (10,0) gives baseAngle 0. A
            // point at (3,4) has angle 0.927 rad, cosine 0.6 and distance 5, so stationA = 3. The
            // 4 units of sideways offset never enter any later result. Points behind StoredPoint02
            // get negative stations.
            double stationA = Math.Cos(aAngle) * Math.Sqrt(aY * aY + aX * aX);
            double bX = PointMeasureTask.CheckPointSeventeen.x - PointMeasureTask.StoredPoint02.x;
            double bY = PointMeasureTask.CheckPointSeventeen.y - PointMeasureTask.StoredPoint02.y;
            double bAngle = Math.Atan2(bY, bX) - baseAngle;
            double stationB = Math.Cos(bAngle) * Math.Sqrt(bY * bY + bX * bX);
            // Stays 0.0 unless the VA boom flag is 0. Every later use of stationB1 sits inside a
            // branch on that same flag value, so this default never reaches a slope distance.
            double stationB1 = 0.0;
            // CheckPointEighteen is read only when this flag is 0, so other values of the flag
            // never touch it.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                double b1X = PointMeasureTask.CheckPointEighteen.x - PointMeasureTask.StoredPoint02.x;
                double b1Y = PointMeasureTask.CheckPointEighteen.y - PointMeasureTask.StoredPoint02.y;
                double b1Angle = Math.Atan2(b1Y, b1X) - baseAngle;
                stationB1 = Math.Cos(b1Angle) * Math.Sqrt(b1Y * b1Y + b1X * b1X);
            }
            // G, D, F, H and J are projected exactly like A and B, against the same StoredPoint02
            // origin and baseAngle, so all their stations can be compared directly.
            double gX = PointMeasureTask.CheckPointTwentyOne.x - PointMeasureTask.StoredPoint02.x;
            double gY = PointMeasureTask.CheckPointTwentyOne.y - PointMeasureTask.StoredPoint02.y;
            double gAngle = Math.Atan2(gY, gX) - baseAngle;
            double stationG = Math.Cos(gAngle) * Math.Sqrt(gY * gY + gX * gX);
            double dX = PointMeasureTask.CheckPointNineteen.x - PointMeasureTask.StoredPoint02.x;
            double dY = PointMeasureTask.CheckPointNineteen.y - PointMeasureTask.StoredPoint02.y;
            double dAngle = Math.Atan2(dY, dX) - baseAngle;
            double stationD = Math.Cos(dAngle) * Math.Sqrt(dY * dY + dX * dX);
            double fX = PointMeasureTask.CheckPointTwenty.x - PointMeasureTask.StoredPoint02.x;
            double fY = PointMeasureTask.CheckPointTwenty.y - PointMeasureTask.StoredPoint02.y;
            double fAngle = Math.Atan2(fY, fX) - baseAngle;
            double stationF = Math.Cos(fAngle) * Math.Sqrt(fY * fY + fX * fX);
            double hX = PointMeasureTask.CheckPointTwentyTwo.x - PointMeasureTask.StoredPoint02.x;
            double hY = PointMeasureTask.CheckPointTwentyTwo.y - PointMeasureTask.StoredPoint02.y;
            double hAngle = Math.Atan2(hY, hX) - baseAngle;
            double stationH = Math.Cos(hAngle) * Math.Sqrt(hY * hY + hX * hX);
            double jX = PointMeasureTask.CheckPointTwentyThree.x - PointMeasureTask.StoredPoint02.x;
            double jY = PointMeasureTask.CheckPointTwentyThree.y - PointMeasureTask.StoredPoint02.y;
            double jAngle = Math.Atan2(jY, jX) - baseAngle;
            double stationJ = Math.Cos(jAngle) * Math.Sqrt(jY * jY + jX * jX);
            // Laser results default to 0.0. They are filled and displayed only when the laser
            // catcher flag is 0, which is the same test used at both places.
            double laserPerpendicular = 0.0;
            double laserToB = 0.0;
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                // StoredPoint09 is projected onto the axis only inside this branch, so it is never
                // read when the flag is non-zero.
                double lX = PointMeasureTask.StoredPoint09.x - PointMeasureTask.StoredPoint02.x;
                double lY = PointMeasureTask.StoredPoint09.y - PointMeasureTask.StoredPoint02.y;
                double lAngle = Math.Atan2(lY, lX) - baseAngle;
                double stationL = Math.Cos(lAngle) * Math.Sqrt(lY * lY + lX * lX);
                // Both differences are absolute values, so Atan2 sees non-negative arguments and
                // lSlope and gSlope always fall in [0, π/2]. Because the slopes carry no up or
                // down sign, the side test below is needed to recover the angle at B.
                double lHorizontal = this.HorizontalDifference(stationB, stationL);
                double lVertical = this.VerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint09.z);
                // This is the slope of the B-to-laser line in the station and z plane, with B as
                // the pivot.
                double lSlope = Math.Atan2(lVertical, lHorizontal);
                double gHorizontal = this.HorizontalDifference(stationB, stationG);
                double gVertical = this.VerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                // This is the slope of the B-to-G line through the same pivot. Together with
                // lSlope it gives the angle at B.
                double gSlope = Math.Atan2(gVertical, gHorizontal);
                double angleBetween = 0.0;
                // Which formula gives the angle between the B-to-laser line and the B-to-G line
                // depends on which side of B the laser lies along the machine axis.
                if (stationB - stationL < 0.0)
                    angleBetween = Math.Abs(lSlope - gSlope);
                else
                    angleBetween = Math.PI - Math.Abs(lSlope + gSlope);
                // This is the rounded B-to-laser slope distance. The perpendicular below is built
                // from this rounded value, so it inherits the three-decimal rounding of
                // SlopeDistance.
                double lToB = this.SlopeDistance(stationL, stationB, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
                // Gives the distance of the laser point from line BG as the hypotenuse times the
                // sine of the angle at B. Example: B at station 2, z 1; laser at station 5, z 4; G
                // at station 6, z 1. Then lSlope = atan2(3,3) = π/4 and gSlope = atan2(0,4) = 0.
                // The laser lies beyond B, so angleBetween = π/4. With lToB = 4.243, 4.243 *
                // sin(π/4) ≈ 3.000, which is the laser's height above BG.
                laserPerpendicular = lToB * Math.Sin(angleBetween);
                // Repeats the lToB call with the same arguments, so laserToB always equals lToB.
                laserToB = this.SlopeDistance(stationL, stationB, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
            }
            // Sensor results stay 0.0 unless Current_or_NextGen_system is 1. The display of each
            // one is gated on that same value further down.
            double boomSensorA = 0.0;
            double boomSensorB = 0.0;
            double stickSensorB = 0.0;
            double stickSensorPerpendicular = 0.0;
            double bucketSensorD = 0.0;
            // Everything that needs StoredPoint05, 06 or 07, and StoredPoint08 or 10 to 14 in the
            // nested branches, is read only inside this block.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                // StoredPoint05, 06 and 07 are projected onto the same StoredPoint02 axis as the
                // check points, so their stations can be paired with stationA, stationB and
                // stationD below.
                double boomX = PointMeasureTask.StoredPoint05.x - PointMeasureTask.StoredPoint02.x;
                double boomY = PointMeasureTask.StoredPoint05.y - PointMeasureTask.StoredPoint02.y;
                double boomAngle = Math.Atan2(boomY, boomX) - baseAngle;
                double stationBoom = Math.Cos(boomAngle) * Math.Sqrt(boomY * boomY + boomX * boomX);
                double stickX = PointMeasureTask.StoredPoint06.x - PointMeasureTask.StoredPoint02.x;
                double stickY = PointMeasureTask.StoredPoint06.y - PointMeasureTask.StoredPoint02.y;
                double stickAngle = Math.Atan2(stickY, stickX) - baseAngle;
                double stationStick = Math.Cos(stickAngle) * Math.Sqrt(stickY * stickY + stickX * stickX);
                double bucketX = PointMeasureTask.StoredPoint07.x - PointMeasureTask.StoredPoint02.x;
                double bucketY = PointMeasureTask.StoredPoint07.y - PointMeasureTask.StoredPoint02.y;
                double bucketAngle = Math.Atan2(bucketY, bucketX) - baseAngle;
                double stationBucket = Math.Cos(bucketAngle) * Math.Sqrt(bucketY * bucketY + bucketX * bucketX);
                // The stick perpendicular mirrors the laser case: same pivot B, same reference
                // line BG, and the same non-negative slopes.
                double stickHorizontal = this.HorizontalDifference(stationB, stationStick);
                double stickVertical = this.VerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint06.z);
                double stickSlope = Math.Atan2(stickVertical, stickHorizontal);
                double gHorizontal = this.HorizontalDifference(stationB, stationG);
                double gVertical = this.VerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                double gSlope = Math.Atan2(gVertical, gHorizontal);
                double stickAngleBetween = 0.0;
                // Uses the same side test as the laser. If the stick point's station exceeds B's,
                // the difference of the slopes is the angle at B; otherwise π minus their sum is
                // used.
                if (stationB - stationStick < 0.0)
                    stickAngleBetween = Math.Abs(stickSlope - gSlope);
                else
                    stickAngleBetween = Math.PI - Math.Abs(stickSlope + gSlope);
                // This is the hypotenuse for the stick perpendicular. SlopeDistance rounds it
                // before the sine is applied.
                double stickToB = this.SlopeDistance(stationStick, stationB, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                // Gives the distance of StoredPoint06 from line BG, computed from the rounded
                // stick-to-B slope distance.
                stickSensorPerpendicular = stickToB * Math.Sin(stickAngleBetween);
                // These are sensor-to-check-point slope distances. stickSensorB repeats the
                // arguments of stickToB, so the two are equal.
                boomSensorA = this.SlopeDistance(stationBoom, stationA, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSixteen.z);
                boomSensorB = this.SlopeDistance(stationBoom, stationB, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSeventeen.z);
                stickSensorB = this.SlopeDistance(stationStick, stationB, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                bucketSensorD = this.SlopeDistance(stationBucket, stationD, PointMeasureTask.StoredPoint07.z, PointMeasureTask.CheckPointNineteen.z);
                // Nested under the NextGen check, so these rows need both
                // Current_or_NextGen_system at 1 and the VA boom flag at 0.
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    double vaX = PointMeasureTask.StoredPoint08.x - PointMeasureTask.StoredPoint02.x;
                    double vaY = PointMeasureTask.StoredPoint08.y - PointMeasureTask.StoredPoint02.y;
                    double vaAngle = Math.Atan2(vaY, vaX) - baseAngle;
                    double stationVa = Math.Cos(vaAngle) * Math.Sqrt(vaY * vaY + vaX * vaX);
                    // vaSensorB1 and vaToB1 below come from the same call, so the displayed length
                    // matches the hypotenuse used for the perpendicular.
                    double vaSensorB1 = this.SlopeDistance(stationVa, stationB1, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);
                    double vaHorizontal = this.HorizontalDifference(stationB1, stationVa);
                    double vaVertical = this.VerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint08.z);
                    double vaSlope = Math.Atan2(vaVertical, vaHorizontal);
                    // The reference line for the VA boom perpendicular runs from A to B1, with B1
                    // as the shared pivot.
                    double ab1Horizontal = this.HorizontalDifference(stationA, stationB1);
                    double ab1Vertical = this.VerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                    double ab1Slope = Math.Atan2(ab1Vertical, ab1Horizontal);
                    // Unlike the laser and stick cases there is no side test here, so the angle at
                    // B1 is always the plain absolute difference of two slopes in [0, π/2].
                    // Example: vaSlope 0.6 rad and ab1Slope 0.2 rad give 0.4 rad.
                    double vaAngleBetween = Math.Abs(vaSlope - ab1Slope);
                    double vaToB1 = this.SlopeDistance(stationVa, stationB1, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);
                    // Gives the offset of StoredPoint08 from line A-B1 as the hypotenuse times the
                    // sine of the angle at B1.
                    double vaPerpendicular = vaToB1 * Math.Sin(vaAngleBetween);
                    // The boom perpendicular follows the same pattern, with B1 as pivot and
                    // B1-to-B as the reference line, again without a side test.
                    double boomHorizontal = this.HorizontalDifference(stationB1, stationBoom);
                    double boomVertical = this.VerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint05.z);
                    double boomSlope = Math.Atan2(boomVertical, boomHorizontal);
                    double b1bHorizontal = this.HorizontalDifference(stationB1, stationB);
                    double b1bVertical = this.VerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                    double b1bSlope = Math.Atan2(b1bVertical, b1bHorizontal);
                    double boomAngleBetween = Math.Abs(boomSlope - b1bSlope);
                    double boomToB1 = this.SlopeDistance(stationBoom, stationB1, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointEighteen.z);
                    double boomPerpendicular = boomToB1 * Math.Sin(boomAngleBetween);
                    // These three rows are added during the computation phase, so they appear at
                    // the very top of the panel, before any row added later in the method.
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineAB1_to_VAboomSensor;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(vaPerpendicular);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBB1_to_BoomSensor;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(boomPerpendicular);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_VAboomsensor_B1_Length;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(vaSensorB1);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
                // This block needs NextGen at 1, the automation flag at 0 and the VA boom flag at
                // 1. The B1 branch above needs the VA boom flag at 0, so at most one of the two
                // blocks runs.
                if (MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 && MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                {
                    // StoredPoint10 (A1), 11 (A3), 13 (R), 14 (S) and 12 (C) are projected onto
                    // the common axis. They are read only when this block runs.
                    double a1X = PointMeasureTask.StoredPoint10.x - PointMeasureTask.StoredPoint02.x;
                    double a1Y = PointMeasureTask.StoredPoint10.y - PointMeasureTask.StoredPoint02.y;
                    double a1Angle = Math.Atan2(a1Y, a1X) - baseAngle;
                    double stationA1 = Math.Cos(a1Angle) * Math.Sqrt(a1Y * a1Y + a1X * a1X);
                    double a3X = PointMeasureTask.StoredPoint11.x - PointMeasureTask.StoredPoint02.x;
                    double a3Y = PointMeasureTask.StoredPoint11.y - PointMeasureTask.StoredPoint02.y;
                    double a3Angle = Math.Atan2(a3Y, a3X) - baseAngle;
                    double stationA3 = Math.Cos(a3Angle) * Math.Sqrt(a3Y * a3Y + a3X * a3X);
                    double rX = PointMeasureTask.StoredPoint13.x - PointMeasureTask.StoredPoint02.x;
                    double rY = PointMeasureTask.StoredPoint13.y - PointMeasureTask.StoredPoint02.y;
                    double rAngle = Math.Atan2(rY, rX) - baseAngle;
                    double stationR = Math.Cos(rAngle) * Math.Sqrt(rY * rY + rX * rX);
                    double sX = PointMeasureTask.StoredPoint14.x - PointMeasureTask.StoredPoint02.x;
                    double sY = PointMeasureTask.StoredPoint14.y - PointMeasureTask.StoredPoint02.y;
                    double sAngle = Math.Atan2(sY, sX) - baseAngle;
                    double stationS = Math.Cos(sAngle) * Math.Sqrt(sY * sY + sX * sX);
                    double cX = PointMeasureTask.StoredPoint12.x - PointMeasureTask.StoredPoint02.x;
                    double cY = PointMeasureTask.StoredPoint12.y - PointMeasureTask.StoredPoint02.y;
                    double cAngle = Math.Atan2(cY, cX) - baseAngle;
                    double stationC = Math.Cos(cAngle) * Math.Sqrt(cY * cY + cX * cX);
                    // The horizontal and vertical A-to-A1 gaps come from the absolute-difference
                    // helpers. Unlike the slope distances, they are not rounded before formatting.
                    double aToA1Horizontal = this.HorizontalDifference(stationA, stationA1);
                    double aToA1Vertical = this.VerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint10.z);
                    // Each value below is a rounded slope distance between two projected points.
                    // Nothing else in the method uses these values.
                    double aToA3 = this.SlopeDistance(stationA, stationA3, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint11.z);
                    double a3ToR = this.SlopeDistance(stationA3, stationR, PointMeasureTask.StoredPoint11.z, PointMeasureTask.StoredPoint13.z);
                    double a3ToB = this.SlopeDistance(stationA3, stationB, PointMeasureTask.StoredPoint11.z, PointMeasureTask.CheckPointSeventeen.z);
                    double bToS = this.SlopeDistance(stationB, stationS, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint14.z);
                    double rToB = this.SlopeDistance(stationR, stationB, PointMeasureTask.StoredPoint13.z, PointMeasureTask.CheckPointSeventeen.z);
                    // C is paired with both D and G, and S with G, all in the station and z plane.
                    double cToD = this.SlopeDistance(stationC, stationD, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointNineteen.z);
                    double sToG = this.SlopeDistance(stationS, stationG, PointMeasureTask.StoredPoint14.z, PointMeasureTask.CheckPointTwentyOne.z);
                    double cToG = this.SlopeDistance(stationC, stationG, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointTwentyOne.z);
                    // These ten rows are added before every general row, so when this block runs
                    // they head the panel in the order written here.
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Horizontal_Lenght_A_to_A1;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(aToA1Horizontal);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Vertical_Lenght_A_to_A1;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(aToA1Vertical);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A_to_A3;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(aToA3);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_R;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(a3ToR);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_B;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(a3ToB);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_B_to_S;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bToS);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_R_to_B;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(rToB);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_D;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(cToD);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_S_to_G;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(sToG);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_G;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(cToG);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
            }
            // The main-set slope distances are computed for every flag combination, because A, B,
            // D, F, G, H and J are always projected.
            double abSd = this.SlopeDistance(stationA, stationB, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double bgSd = this.SlopeDistance(stationB, stationG, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double dgSd = this.SlopeDistance(stationD, stationG, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double dfSd = this.SlopeDistance(stationD, stationF, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwenty.z);
            double fhSd = this.SlopeDistance(stationF, stationH, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double ghSd = this.SlopeDistance(stationG, stationH, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double gjSd = this.SlopeDistance(stationG, stationJ, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyThree.z);
            double fgSd = this.SlopeDistance(stationF, stationG, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);
            // B1 results default to 0.0 and are filled and shown only when the VA boom flag is 0.
            double ab1Sd = 0.0;
            double bb1Sd = 0.0;
            double b1AboveA = 0.0;
            double bAboveB1 = 0.0;
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                ab1Sd = this.SlopeDistance(stationA, stationB1, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                bb1Sd = this.SlopeDistance(stationB1, stationB, PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                // Despite the "above" wording, VerticalDifference returns an absolute value.
                // b1AboveA and bAboveB1 are therefore never negative and do not show which point
                // is higher.
                b1AboveA = this.VerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                bAboveB1 = this.VerticalDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
            }
            // Vertical gaps are absolute and unrounded. fdVertical and fgVertical both take F
            // first, which does not affect the result because the order is lost in the absolute
            // value.
            double baVertical = this.VerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double bgVertical = this.VerticalDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double fdVertical = this.VerticalDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointNineteen.z);
            double fgVertical = this.VerticalDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);
            // StoredPoint15 is read only when the VA boom flag is 1, just as the B1 points are
            // read only when it is 0.
            double aTrackVertical = 0.0;
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                aTrackVertical = this.VerticalDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint15.z);
            // Display phase. Rows after this point appear in the order of these AddControl calls,
            // each as a label control followed by its value control.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                // Every row creates two fresh controls. label and value are reused locals that
                // hold the latest pair, and each label is marked multi-line before it is added.
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab1_Sd;
                label.IsMultiLine = true;
                // Every value goes through the shared Default3NoUnitNumber double formatter, so
                // all rows use one number style.
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(ab1Sd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bb1_Sd;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bb1Sd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b_above_b1;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bAboveB1);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b1_above_a;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(b1AboveA);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            // The laser rows show laserPerpendicular and laserToB, both computed earlier under
            // this same flag test.
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_Laser_Catcher;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(laserPerpendicular);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Lenght_L_to_B;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(laserToB);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            // The ATrack row appears only for VA boom flag 1. With flag 0, the four B1 rows above
            // take its place.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
            {
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ATrack_vertical;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(aTrackVertical);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            // The ab Sd and ba vertical rows are shown for every flag combination.
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(abSd);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ba_vertical;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(baVertical);
            panel.AddControl(label);
            panel.AddControl(value);
            // The boom sensor rows sit between the A-B rows and the B-G rows and exist only for
            // NextGen 1.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_BoomSensor_A_Length;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(boomSensorA);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_BoomSensor_B_Length;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(boomSensorB);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bgSd);
            panel.AddControl(label);
            panel.AddControl(value);
            // The stick sensor rows are placed after bg Sd and before bg vertical.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_StickSensor_B_Length;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(stickSensorB);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_StickSensor;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(stickSensorPerpendicular);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            // From here to fd vertical every row is unconditional except the bucket sensor row.
            // That row is slotted between fg Sd and fg vertical when NextGen is 1.
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_vertical;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bgVertical);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_dg_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(dgSd);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_df_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(dfSd);
            panel.AddControl(label);
            panel.AddControl(value);
            // The fh and gh rows exist only for the main set, because R2 and R3 have no H or J
            // points.
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fh_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(fhSd);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_gh_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(ghSd);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(fgSd);
            panel.AddControl(label);
            panel.AddControl(value);
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_BucketSensor_D_Length;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(bucketSensorD);
                panel.AddControl(label);
                panel.AddControl(value);
            }
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_vertical;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(fgVertical);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_gj_Sd;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(gjSd);
            panel.AddControl(label);
            panel.AddControl(value);
            label = UIFactory.CreateStaticTextControl();
            value = UIFactory.CreateStaticTextControl();
            label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fd_vertical;
            label.IsMultiLine = true;
            value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(fdVertical);
            panel.AddControl(label);
            panel.AddControl(value);
            // The R2 set is shown only when StoredPoint23 is not null. Its axis runs from
            // StoredPoint22 to StoredPoint23, and its A, B, B1, D, F and G come from StoredPoint16
            // to 21. Those points are read whenever StoredPoint23 is set and the weak-signal flag
            // is false.
            if (PointMeasureTask.StoredPoint23 != null)
            {
                // R2 stations default to 0.0 and stay at 0.0 while IsWeakSignalEnabled is true.
                double r2StationA = 0.0;
                double r2StationB = 0.0;
                double r2StationB1 = 0.0;
                double r2StationG = 0.0;
                double r2StationD = 0.0;
                double r2StationF = 0.0;
                // While IsWeakSignalEnabled is true, none of StoredPoint16 to 22 are read and
                // every R2 value stays 0.0. The R2 rows are still added below, so the panel shows
                // zeros.
                if (!PointMeasureTask.IsWeakSignalEnabled)
                {
                    // Uses the same projection as the main set but on R2's own axis. StoredPoint22
                    // is the zero station, so R2 stations compare only with each other, not with
                    // main-set stations.
                    double r2BaseX = PointMeasureTask.StoredPoint23.x - PointMeasureTask.StoredPoint22.x;
                    double r2BaseY = PointMeasureTask.StoredPoint23.y - PointMeasureTask.StoredPoint22.y;
                    double r2BaseAngle = Math.Atan2(r2BaseY, r2BaseX);
                    double r2AX = PointMeasureTask.StoredPoint16.x - PointMeasureTask.StoredPoint22.x;
                    double r2AY = PointMeasureTask.StoredPoint16.y - PointMeasureTask.StoredPoint22.y;
                    double r2AAngle = Math.Atan2(r2AY, r2AX) - r2BaseAngle;
                    r2StationA = Math.Cos(r2AAngle) * Math.Sqrt(r2AY * r2AY + r2AX * r2AX);
                    double r2BX = PointMeasureTask.StoredPoint17.x - PointMeasureTask.StoredPoint22.x;
                    double r2BY = PointMeasureTask.StoredPoint17.y - PointMeasureTask.StoredPoint22.y;
                    double r2BAngle = Math.Atan2(r2BY, r2BX) - r2BaseAngle;
                    r2StationB = Math.Cos(r2BAngle) * Math.Sqrt(r2BY * r2BY + r2BX * r2BX);
                    // StoredPoint18 is read only with VA boom flag 0, as in the main set.
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        double r2B1X = PointMeasureTask.StoredPoint18.x - PointMeasureTask.StoredPoint22.x;
                        double r2B1Y = PointMeasureTask.StoredPoint18.y - PointMeasureTask.StoredPoint22.y;
                        double r2B1Angle = Math.Atan2(r2B1Y, r2B1X) - r2BaseAngle;
                        r2StationB1 = Math.Cos(r2B1Angle) * Math.Sqrt(r2B1Y * r2B1Y + r2B1X * r2B1X);
                    }
                    double r2GX = PointMeasureTask.StoredPoint21.x - PointMeasureTask.StoredPoint22.x;
                    double r2GY = PointMeasureTask.StoredPoint21.y - PointMeasureTask.StoredPoint22.y;
                    double r2GAngle = Math.Atan2(r2GY, r2GX) - r2BaseAngle;
                    r2StationG = Math.Cos(r2GAngle) * Math.Sqrt(r2GY * r2GY + r2GX * r2GX);
                    double r2DX = PointMeasureTask.StoredPoint19.x - PointMeasureTask.StoredPoint22.x;
                    double r2DY = PointMeasureTask.StoredPoint19.y - PointMeasureTask.StoredPoint22.y;
                    double r2DAngle = Math.Atan2(r2DY, r2DX) - r2BaseAngle;
                    r2StationD = Math.Cos(r2DAngle) * Math.Sqrt(r2DY * r2DY + r2DX * r2DX);
                    double r2FX = PointMeasureTask.StoredPoint20.x - PointMeasureTask.StoredPoint22.x;
                    double r2FY = PointMeasureTask.StoredPoint20.y - PointMeasureTask.StoredPoint22.y;
                    double r2FAngle = Math.Atan2(r2FY, r2FX) - r2BaseAngle;
                    r2StationF = Math.Cos(r2FAngle) * Math.Sqrt(r2FY * r2FY + r2FX * r2FX);
                }
                // R2 results default to 0.0. Only the slope distances and vertical gaps listed
                // here are kept; there are no H, J, laser or sensor values.
                double r2AbSd = 0.0;
                double r2BgSd = 0.0;
                double r2DgSd = 0.0;
                double r2DfSd = 0.0;
                double r2FgSd = 0.0;
                double r2Ab1Sd = 0.0;
                double r2Bb1Sd = 0.0;
                double r2BaVertical = 0.0;
                double r2BgVertical = 0.0;
                double r2FdVertical = 0.0;
                double r2FgVertical = 0.0;
                double r2B1AboveA = 0.0;
                double r2BAboveB1 = 0.0;
                // Repeats the IsWeakSignalEnabled test, so the R2 results only use stations that
                // were actually computed above.
                if (!PointMeasureTask.IsWeakSignalEnabled)
                {
                    r2AbSd = this.SlopeDistance(r2StationA, r2StationB, PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint17.z);
                    r2BgSd = this.SlopeDistance(r2StationB, r2StationG, PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint21.z);
                    r2DgSd = this.SlopeDistance(r2StationD, r2StationG, PointMeasureTask.StoredPoint19.z, PointMeasureTask.StoredPoint21.z);
                    r2DfSd = this.SlopeDistance(r2StationD, r2StationF, PointMeasureTask.StoredPoint19.z, PointMeasureTask.StoredPoint20.z);
                    r2FgSd = this.SlopeDistance(r2StationF, r2StationG, PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint21.z);
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        r2Ab1Sd = this.SlopeDistance(r2StationA, r2StationB1, PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint18.z);
                        r2Bb1Sd = this.SlopeDistance(r2StationB1, r2StationB, PointMeasureTask.StoredPoint18.z, PointMeasureTask.StoredPoint17.z);
                    }
                    // The R2 vertical gaps use the same point pairs as the main set's ba, bg, fd
                    // and fg rows, mapped onto StoredPoint16 to 21.
                    r2BaVertical = this.VerticalDifference(PointMeasureTask.StoredPoint16.z, PointMeasureTask.StoredPoint17.z);
                    r2BgVertical = this.VerticalDifference(PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint21.z);
                    r2FdVertical = this.VerticalDifference(PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint19.z);
                    r2FgVertical = this.VerticalDifference(PointMeasureTask.StoredPoint20.z, PointMeasureTask.StoredPoint21.z);
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        // The argument order is reversed compared with the main set's b1AboveA.
                        // This changes nothing, because the helper returns an absolute value.
                        r2B1AboveA = this.VerticalDifference(PointMeasureTask.StoredPoint18.z, PointMeasureTask.StoredPoint16.z);
                        r2BAboveB1 = this.VerticalDifference(PointMeasureTask.StoredPoint17.z, PointMeasureTask.StoredPoint18.z);
                    }
                }
                // R2 rows are added whether or not IsWeakSignalEnabled is set; only their values
                // change.
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab_Sd_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2AbSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ba_vertical_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2BaVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_Sd_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2BgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_vertical_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2BgVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_dg_Sd_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2DgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_df_Sd_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2DfSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_Sd_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2FgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                // The R2 B1 rows, like their values, depend on the VA boom flag being 0.
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab1_Sd_R2;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2Ab1Sd);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bb1_Sd_R2;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2Bb1Sd);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fd_vertical_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2FdVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_vertical_R2;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2FgVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b1_above_a_R2;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2B1AboveA);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b_above_b1_R2;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r2BAboveB1);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
            }
            // R3 mirrors R2, using StoredPoint24 to 29 as A, B, B1, D, F and G on the axis from
            // StoredPoint30 to StoredPoint31. It is shown only when StoredPoint31 is not null.
            if (PointMeasureTask.StoredPoint31 != null)
            {
                double r3StationA = 0.0;
                double r3StationB = 0.0;
                double r3StationB1 = 0.0;
                double r3StationG = 0.0;
                double r3StationD = 0.0;
                double r3StationF = 0.0;
                // For R3 the gating flag is IsLaserPointerOn instead of IsWeakSignalEnabled. While
                // it is true, none of StoredPoint24 to 30 are read and every R3 row shows 0.0.
                if (!PointMeasureTask.IsLaserPointerOn)
                {
                    // StoredPoint30 is R3's own zero station, so R3 stations compare only with
                    // each other.
                    double r3BaseX = PointMeasureTask.StoredPoint31.x - PointMeasureTask.StoredPoint30.x;
                    double r3BaseY = PointMeasureTask.StoredPoint31.y - PointMeasureTask.StoredPoint30.y;
                    double r3BaseAngle = Math.Atan2(r3BaseY, r3BaseX);
                    double r3AX = PointMeasureTask.StoredPoint24.x - PointMeasureTask.StoredPoint30.x;
                    double r3AY = PointMeasureTask.StoredPoint24.y - PointMeasureTask.StoredPoint30.y;
                    double r3AAngle = Math.Atan2(r3AY, r3AX) - r3BaseAngle;
                    r3StationA = Math.Cos(r3AAngle) * Math.Sqrt(r3AY * r3AY + r3AX * r3AX);
                    double r3BX = PointMeasureTask.StoredPoint25.x - PointMeasureTask.StoredPoint30.x;
                    double r3BY = PointMeasureTask.StoredPoint25.y - PointMeasureTask.StoredPoint30.y;
                    double r3BAngle = Math.Atan2(r3BY, r3BX) - r3BaseAngle;
                    r3StationB = Math.Cos(r3BAngle) * Math.Sqrt(r3BY * r3BY + r3BX * r3BX);
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        double r3B1X = PointMeasureTask.StoredPoint26.x - PointMeasureTask.StoredPoint30.x;
                        double r3B1Y = PointMeasureTask.StoredPoint26.y - PointMeasureTask.StoredPoint30.y;
                        double r3B1Angle = Math.Atan2(r3B1Y, r3B1X) - r3BaseAngle;
                        r3StationB1 = Math.Cos(r3B1Angle) * Math.Sqrt(r3B1Y * r3B1Y + r3B1X * r3B1X);
                    }
                    double r3GX = PointMeasureTask.StoredPoint29.x - PointMeasureTask.StoredPoint30.x;
                    double r3GY = PointMeasureTask.StoredPoint29.y - PointMeasureTask.StoredPoint30.y;
                    double r3GAngle = Math.Atan2(r3GY, r3GX) - r3BaseAngle;
                    r3StationG = Math.Cos(r3GAngle) * Math.Sqrt(r3GY * r3GY + r3GX * r3GX);
                    double r3DX = PointMeasureTask.StoredPoint27.x - PointMeasureTask.StoredPoint30.x;
                    double r3DY = PointMeasureTask.StoredPoint27.y - PointMeasureTask.StoredPoint30.y;
                    double r3DAngle = Math.Atan2(r3DY, r3DX) - r3BaseAngle;
                    r3StationD = Math.Cos(r3DAngle) * Math.Sqrt(r3DY * r3DY + r3DX * r3DX);
                    double r3FX = PointMeasureTask.StoredPoint28.x - PointMeasureTask.StoredPoint30.x;
                    double r3FY = PointMeasureTask.StoredPoint28.y - PointMeasureTask.StoredPoint30.y;
                    double r3FAngle = Math.Atan2(r3FY, r3FX) - r3BaseAngle;
                    r3StationF = Math.Cos(r3FAngle) * Math.Sqrt(r3FY * r3FY + r3FX * r3FX);
                }
                double r3AbSd = 0.0;
                double r3BgSd = 0.0;
                double r3DgSd = 0.0;
                double r3DfSd = 0.0;
                double r3FgSd = 0.0;
                double r3Ab1Sd = 0.0;
                double r3Bb1Sd = 0.0;
                double r3BaVertical = 0.0;
                double r3BgVertical = 0.0;
                double r3FdVertical = 0.0;
                double r3FgVertical = 0.0;
                double r3B1AboveA = 0.0;
                double r3BAboveB1 = 0.0;
                // A second IsLaserPointerOn test, matching the one above, so slope distances are
                // only taken from stations that were actually computed.
                if (!PointMeasureTask.IsLaserPointerOn)
                {
                    r3AbSd = this.SlopeDistance(r3StationA, r3StationB, PointMeasureTask.StoredPoint24.z, PointMeasureTask.StoredPoint25.z);
                    r3BgSd = this.SlopeDistance(r3StationB, r3StationG, PointMeasureTask.StoredPoint25.z, PointMeasureTask.StoredPoint29.z);
                    r3DgSd = this.SlopeDistance(r3StationD, r3StationG, PointMeasureTask.StoredPoint27.z, PointMeasureTask.StoredPoint29.z);
                    r3DfSd = this.SlopeDistance(r3StationD, r3StationF, PointMeasureTask.StoredPoint27.z, PointMeasureTask.StoredPoint28.z);
                    r3FgSd = this.SlopeDistance(r3StationF, r3StationG, PointMeasureTask.StoredPoint28.z, PointMeasureTask.StoredPoint29.z);
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        r3Ab1Sd = this.SlopeDistance(r3StationA, r3StationB1, PointMeasureTask.StoredPoint24.z, PointMeasureTask.StoredPoint26.z);
                        r3Bb1Sd = this.SlopeDistance(r3StationB1, r3StationB, PointMeasureTask.StoredPoint26.z, PointMeasureTask.StoredPoint25.z);
                    }
                    r3BaVertical = this.VerticalDifference(PointMeasureTask.StoredPoint24.z, PointMeasureTask.StoredPoint25.z);
                    r3BgVertical = this.VerticalDifference(PointMeasureTask.StoredPoint25.z, PointMeasureTask.StoredPoint29.z);
                    r3FdVertical = this.VerticalDifference(PointMeasureTask.StoredPoint28.z, PointMeasureTask.StoredPoint27.z);
                    r3FgVertical = this.VerticalDifference(PointMeasureTask.StoredPoint28.z, PointMeasureTask.StoredPoint29.z);
                    if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                    {
                        // The reversed argument order again has no effect on the absolute result.
                        r3B1AboveA = this.VerticalDifference(PointMeasureTask.StoredPoint26.z, PointMeasureTask.StoredPoint24.z);
                        r3BAboveB1 = this.VerticalDifference(PointMeasureTask.StoredPoint25.z, PointMeasureTask.StoredPoint26.z);
                    }
                }
                // R3 rows are always added once StoredPoint31 is set, in the same row order as R2.
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab_Sd_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3AbSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ba_vertical_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3BaVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_Sd_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3BgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bg_vertical_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3BgVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_dg_Sd_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3DgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_df_Sd_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3DfSd);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_Sd_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3FgSd);
                panel.AddControl(label);
                panel.AddControl(value);
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_ab1_Sd_R3;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3Ab1Sd);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_bb1_Sd_R3;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3Bb1Sd);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fd_vertical_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3FdVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                label = UIFactory.CreateStaticTextControl();
                value = UIFactory.CreateStaticTextControl();
                label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_fg_vertical_R3;
                label.IsMultiLine = true;
                value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3FgVertical);
                panel.AddControl(label);
                panel.AddControl(value);
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b1_above_a_R3;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3B1AboveA);
                    panel.AddControl(label);
                    panel.AddControl(value);
                    label = UIFactory.CreateStaticTextControl();
                    value = UIFactory.CreateStaticTextControl();
                    label.StaticTextLabel = Brimeto.SCS900.Resources.SCS900Strings.Lbl_Excavator_Review_b_above_b1_R3;
                    label.IsMultiLine = true;
                    value.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Default3NoUnitNumber).ToString(r3BAboveB1);
                    panel.AddControl(label);
                    panel.AddControl(value);
                }
            }
            // The panel is reported as built whichever flags or point sets were present.
            return true;
        }

        /// <summary>
        /// Gives the straight-line distance in the station and height plane, rounded to three
        /// decimals. Example: stations 2 and 5 with heights 1 and 5 give sqrt(9 + 16) = 5.000.
        /// Sideways offset from the axis was already dropped when the stations were computed, so
        /// this is not the full three-dimensional distance.
        /// </summary>
        private double SlopeDistance(double fromStation, double toStation, double fromHeight, double toHeight)
        {
            // The sign of the station gap does not matter because it is squared, so the argument
            // order does not matter either.
            double horizontal = toStation - fromStation;
            // Math.Round with a digit count uses the .NET default midpoint-to-even rule, so a
            // value exactly halfway rounds to the even third decimal. Perpendiculars multiplied
            // from these results inherit the rounding.
            return Math.Round(Math.Sqrt(horizontal * horizontal + (toHeight - fromHeight) * (toHeight - fromHeight)), 3);
        }

        /// <summary>
        /// Returns the absolute difference of two values, unrounded. It gives 0.0 for equal inputs
        /// and the same result for either argument order.
        /// </summary>
        private double VerticalDifference(double from, double to)
        {
            double difference = to - from;
            // Flips negative gaps so every vertical result is non-negative. This is what keeps the
            // slopes fed to Atan2 within [0, π/2].
            if (difference < 0.0)
                difference *= -1.0;
            return difference;
        }

        /// <summary>
        /// The body is identical to VerticalDifference. Callers pass station pairs here and z
        /// values there, and the result likewise keeps Atan2 inputs non-negative.
        /// </summary>
        private double HorizontalDifference(double from, double to)
        {
            double difference = to - from;
            if (difference < 0.0)
                difference *= -1.0;
            return difference;
        }

        /// <summary>
        /// Running the task takes no action. It returns true without reading or changing anything,
        /// so all work happens in OnCreatePanel.
        /// </summary>
        protected override bool OnAction()
        {
            return true;
        }
    }
}
