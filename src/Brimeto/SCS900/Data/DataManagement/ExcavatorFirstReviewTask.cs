/*
 * Builds a read-only review panel of excavator dimensions from points measured earlier in the
 * workflow. OnCreatePanel reads the shared static points of PointMeasureTask and the
 * MeasureupSettings indicators, and projects each point onto the heading from StoredPoint02 to
 * StoredPoint03. From those positions and the raw heights it derives lengths in the vertical plane
 * through that heading, absolute height differences and perpendicular offsets, using the private
 * helpers. Each value is shown as a label control followed by a value control, formatted by the
 * round double formatter and added to the panel in a fixed order. The indicators decide which
 * points are read and which rows appear, and OnAction does no work.
 */
using System;
using System.Xml;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A workflow panel task that keeps no fields of its own, so every value shown is recomputed
    /// from the shared points each time the panel is created.
    /// </summary>
    internal class ExcavatorFirstReviewTask : WorkflowPanelTask
    {
        #region Private Methods

        /// <summary>
        /// toPoint_x - fromPoint_x 
        /// toPoint_y - fromPoint_y
        /// </summary>
        private double ComputeDistance(double fromPoint_x, double toPoint_x, double fromPoint_y, double toPoint_y)
        {
            // Returns the straight-line length between two points given as an x pair and then a y
            // pair, rounded to three decimals. Both x values come first and then both y values,
            // not one point followed by the other. Every caller in this file passes along-heading
            // projections as x and z heights as y, so the result is a length in the vertical plane
            // through the heading, and any sideways offset from that plane is dropped.
            double distance;
            double x = toPoint_x - fromPoint_x;
            double y = toPoint_y - fromPoint_y;

            // Example: x from 0 to 3 and y from 0 to 4 give sqrt(9 + 16) = 5. Swapping from and to
            // gives the same result, because each difference is squared.
            distance = (Math.Sqrt((x * x) + (y * y)));
            // Math.Round with a digit count uses its default midpoint rule, which rounds halves to
            // the nearest even digit, so 1.41421 becomes 1.414. Later code that multiplies this
            // length by a sine works on the rounded value.
            return Math.Round(distance, 3);
        }

        /// <summary>
        /// Returns the absolute difference between two heights, with no rounding. Both branches
        /// return the same variable, and the only change is a sign flip when the difference is
        /// negative.
        /// </summary>
        private double ComputeHeightDifference(double fromPoint_z, double toPoint_z)
        {
            double dz;
            dz = toPoint_z - fromPoint_z;

            // Example: from 5.2 to 3.0 gives -2.2, which is negated to 2.2, while from 3.0 to 5.2
            // gives 2.2 directly. A NaN input makes this comparison false, so NaN comes back
            // unchanged.
            if (dz < 0)
            {
                dz = dz * -1;
            }
            else
            {
                return (dz);
            }

            return (dz);
        }

        /// <summary>
        /// Returns the same absolute difference as ComputeHeightDifference, applied here to
        /// along-heading projections: from 4.0 to 1.5 gives -2.5, which is negated to 2.5. Unlike
        /// ComputeDistance it does not round, so any of its results that are displayed depend on
        /// the formatter alone for their decimals.
        /// </summary>
        private double ComputeDistancediff(double fromPoint_x, double toPoint_x)
        {
            double dx;
            dx = toPoint_x - fromPoint_x;

            if (dx < 0)
            {
                dx = dx * -1;
            }
            else
            {
                return (dx);
            }

            return (dx);
        }

        /// <summary>
        /// Produces an element named by tag that holds a child element of the same name with the
        /// value as text, so the tag appears twice, nested. value.ToString() uses the current
        /// culture, so the decimal separator follows the thread's culture settings.
        /// </summary>
        private void WriteEncodedDistanceMeasurement(XmlWriter writer, string tag, double value)
        {
            writer.WriteStartElement(tag);
            writer.WriteElementString(tag, value.ToString());
            writer.WriteEndElement();
        }

        #endregion Methods



        #region WorkflowProTask Overrides

        /// <summary>
        /// The task title, taken from the localized resource strings.
        /// </summary>
        public override NLSmartString TaskName
        {
            get
            {
                return SCS900Strings.Lbl_Excavator_Review;
            }
        }

        /// <summary>
        /// Passes the workflow arguments straight to the base task; the class sets up no state of
        /// its own.
        /// </summary>
        public ExcavatorFirstReviewTask(IWorkflowArgs args)
            : base(args)
        {
        }

        /// <summary>
        /// Computes every review value and adds it to the panel as a label/value pair, then returns
        /// true. Controls appear in the order of the AddControl calls. The rows added inside the
        /// calculation block for Current_or_NextGen_system equal to 1 are therefore placed before
        /// all the rows of the display section at the end of the method.
        /// </summary>
        protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
        {
            // The values declared here are assigned only inside conditional blocks. Each one
            // starts at 0.0 so it is definitely assigned. Where its block is skipped, the value is
            // also not displayed, because each display uses the same check as its calculation.
            double dist_B_Boom = 0.0;
            double perpendicular_bg_to_LaserCatcher = 0.0;
            double lenght_l_to_b = 0.0;
            double perpendicular_bg_to_StickSensor = 0.0;
            // The four sensor lengths are filled only when Current_or_NextGen_system is 1.
            double boomSensor_A_Length = 0.0;
            double boomSensor_B_Length = 0.0;
            double stickSensor_B_Length = 0.0;
            double bucketSensor_D_Length = 0.0;
            // ab1_to_Sd, bb1_to_Sd and the two b1 heights are filled only when the VA boom
            // indicator is 0.
            double ab1_to_Sd = 0.0;
            double bb1_to_Sd = 0.0;
            double vertical_b1_above_a = 0.0;
            double vertical_b_above_b1 = 0.0;
            // This height is filled only when the VA boom indicator is 1.
            double vertical_Atrack_above_A1 = 0.0;

            // Reference direction of the machine
            double theta = Math.Atan2((PointMeasureTask.StoredPoint03.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint03.x - PointMeasureTask.StoredPoint02.x));

            // Control points: BoomPoint A
            double startAngle_Boom = Math.Atan2((PointMeasureTask.CheckPointSixteen.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointSixteen.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // theta is the heading from StoredPoint02 to StoredPoint03, and each startAngle is the
            // direction from StoredPoint02 to a point minus theta. The horizontal distance from
            // StoredPoint02 times the cosine of that angle gives the point's signed position along
            // the heading. Example: StoredPoint02 at (0, 0) and StoredPoint03 at (10, 0) give
            // theta 0. A point at (3, 4) has angle 0.927, cosine 0.6 and distance 5, so its
            // position is 3, and (-3, 4) gives -3. Heights play no part in it.
            double dist_A_Boom = Math.Cos(startAngle_Boom) * Math.Sqrt(((PointMeasureTask.CheckPointSixteen.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointSixteen.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointSixteen.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointSixteen.x - PointMeasureTask.StoredPoint02.x)));

            // Control points: StickPoint A
            double startAngle_Stick = Math.Atan2((PointMeasureTask.CheckPointSeventeen.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointSeventeen.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The same projection for CheckPointSeventeen. dist_A_Sd is the common end of most of
            // the later horizontal differences and lengths, including every perpendicular-offset
            // calculation.
            double dist_A_Sd = Math.Cos(startAngle_Stick) * Math.Sqrt(((PointMeasureTask.CheckPointSeventeen.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointSeventeen.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointSeventeen.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointSeventeen.x - PointMeasureTask.StoredPoint02.x)));

            // With the VA boom indicator at 0, CheckPointEighteen is projected into dist_B_Boom;
            // otherwise dist_B_Boom keeps 0.0. An indicator value other than 0 or 1 skips this
            // block and also every block that checks for 1.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                double startAngle_BoomSensorB = Math.Atan2((PointMeasureTask.CheckPointEighteen.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointEighteen.x - PointMeasureTask.StoredPoint02.x)) - theta;
                dist_B_Boom = Math.Cos(startAngle_BoomSensorB) * Math.Sqrt(((PointMeasureTask.CheckPointEighteen.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointEighteen.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointEighteen.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointEighteen.x - PointMeasureTask.StoredPoint02.x)));
            }

            // Control points: BucketPoint B
            double startAngle_BucketSensorB = Math.Atan2((PointMeasureTask.CheckPointTwentyOne.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointTwentyOne.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The projection of CheckPointTwentyOne. dist_B_Sg is the far end of the bg length and
            // of the stick angle used in both perpendicular calculations.
            double dist_B_Sg = Math.Cos(startAngle_BucketSensorB) * Math.Sqrt(((PointMeasureTask.CheckPointTwentyOne.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointTwentyOne.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointTwentyOne.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointTwentyOne.x - PointMeasureTask.StoredPoint02.x)));

            // Control points: StickPoint B
            double startAngle_StickSensorB = Math.Atan2((PointMeasureTask.CheckPointNineteen.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointNineteen.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The projection of CheckPointNineteen, used for the dg and df lengths and for the
            // bucket sensor D length.
            double dist_B_Sd = Math.Cos(startAngle_StickSensorB) * Math.Sqrt(((PointMeasureTask.CheckPointNineteen.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointNineteen.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointNineteen.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointNineteen.x - PointMeasureTask.StoredPoint02.x)));

            // Control points: BucketPoint A
            double startAngle_Bucket = Math.Atan2((PointMeasureTask.CheckPointTwenty.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointTwenty.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The projection of CheckPointTwenty, used in the df, fh and fg lengths.
            double dist_A_Sg = Math.Cos(startAngle_Bucket) * Math.Sqrt(((PointMeasureTask.CheckPointTwenty.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointTwenty.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointTwenty.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointTwenty.x - PointMeasureTask.StoredPoint02.x)));

            // Control points: BucketPoint D
            double startAngle_BucketSensorD = Math.Atan2((PointMeasureTask.CheckPointTwentyTwo.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointTwentyTwo.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The projection of CheckPointTwentyTwo, used in the fh and gh lengths.
            double dist_D_Sg = Math.Cos(startAngle_BucketSensorD) * Math.Sqrt(((PointMeasureTask.CheckPointTwentyTwo.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointTwentyTwo.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointTwentyTwo.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointTwentyTwo.x - PointMeasureTask.StoredPoint02.x)));

            // Control points: BucketPoint E
            double startAngle_BucketSensorF = Math.Atan2((PointMeasureTask.CheckPointTwentyThree.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.CheckPointTwentyThree.x - PointMeasureTask.StoredPoint02.x)) - theta;
            // The projection of CheckPointTwentyThree, used only for the gj length.
            double dist_E_Sg = Math.Cos(startAngle_BucketSensorF) * Math.Sqrt(((PointMeasureTask.CheckPointTwentyThree.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.CheckPointTwentyThree.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.CheckPointTwentyThree.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.CheckPointTwentyThree.x - PointMeasureTask.StoredPoint02.x)));

            // This whole block runs only when the indicator is 0. Otherwise the two catcher values
            // stay 0.0, and they are displayed only under the same check further down.
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                // Laser catcher
                double startAngle_LaserCatcher = Math.Atan2((PointMeasureTask.StoredPoint09.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint09.x - PointMeasureTask.StoredPoint02.x)) - theta;
                // StoredPoint09 is projected the same way as the check points. It is read only
                // while the laser catcher indicator is 0.
                double dist_LaserCatcher = Math.Cos(startAngle_LaserCatcher) * Math.Sqrt(((PointMeasureTask.StoredPoint09.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint09.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint09.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint09.x - PointMeasureTask.StoredPoint02.x)));

                // The horizontal leg from CheckPointSeventeen to the catcher, as a size only:
                // dist_A_Sd 2.0 and dist_LaserCatcher 3.5 give 1.5, and so do 3.5 and 2.0.
                double horizontal_B_to_Catcher = ComputeDistancediff(dist_A_Sd, dist_LaserCatcher);
                // The vertical leg uses the raw z heights of CheckPointSeventeen and
                // StoredPoint09, again as a size only.
                double vertical_B_to_Catcher = ComputeHeightDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint09.z);
                // Both legs come from ComputeDistancediff and ComputeHeightDifference, which never
                // return a negative, so Atan2 here always gives an angle from 0 to pi/2 whatever side
                // the catcher is on.
                double Catcher_angle = Math.Atan2(vertical_B_to_Catcher, horizontal_B_to_Catcher);

                // The stick angle is built the same way, for the line from CheckPointSeventeen to
                // CheckPointTwentyOne, and so it also lies from 0 to pi/2.
                double horizontal_B_to_G = ComputeDistancediff(dist_A_Sd, dist_B_Sg);
                double vertical_B_to_G = ComputeHeightDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                double Stick_angle = Math.Atan2(vertical_B_to_G, horizontal_B_to_G);

                double Bucket_delta_angle = 0.0;

                // The branch compares the distances along the heading of the stick point and the
                // catcher.
                if (dist_A_Sd - dist_LaserCatcher < 0)
                {
                    // Example: Catcher_angle 0.5 and Stick_angle 0.3 give 0.2 here, while the
                    // other branch would give pi - 0.8 = 2.3416. Each input angle lies from 0 to
                    // pi/2, so both forms give an angle from 0 to pi.
                    Bucket_delta_angle = Math.Abs(Catcher_angle - Stick_angle);
                }
                else
                {
                    // When the stick point lies ahead of the catcher, this branch uses pi
                    // minus the sum of the two angles, instead of their difference.
                    Bucket_delta_angle = Math.PI - (Math.Abs(Catcher_angle + Stick_angle));
                }

                // The length between the catcher and CheckPointSeventeen in the heading plane,
                // already rounded to three decimals before the sine is applied.
                double length_B_to_Catcher = ComputeDistance(dist_LaserCatcher, dist_A_Sd, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
                // The offset is the length times the sine of the angle between the two lines.
                // Example: a length of 2.0 and a delta of 0.2 give 2.0 × 0.1987 = 0.397.
                perpendicular_bg_to_LaserCatcher = length_B_to_Catcher * Math.Sin(Bucket_delta_angle);
                // Should the angle be negative, Sin is negative too.
                // Only the size of the offset is kept.
                if (perpendicular_bg_to_LaserCatcher < 0) perpendicular_bg_to_LaserCatcher = perpendicular_bg_to_LaserCatcher * (-1);

                // This is the same call as length_B_to_Catcher above, so the two values are always
                // equal.
                lenght_l_to_b = ComputeDistance(dist_LaserCatcher, dist_A_Sd, PointMeasureTask.StoredPoint09.z, PointMeasureTask.CheckPointSeventeen.z);
            }
            // With Current_or_NextGen_system at 1, the sensor points StoredPoint05 to
            // StoredPoint07 are read and the sensor values computed. With any other value those
            // results stay 0.0 and their rows are not shown, because the display blocks further
            // down check the same value.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                double startAngle_BoomSensor = Math.Atan2((PointMeasureTask.StoredPoint05.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint05.x - PointMeasureTask.StoredPoint02.x)) - theta;
                // The projection of StoredPoint05 into dist_Boom_A.
                double dist_Boom_A = Math.Cos(startAngle_BoomSensor) * Math.Sqrt(((PointMeasureTask.StoredPoint05.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint05.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint05.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint05.x - PointMeasureTask.StoredPoint02.x)));


                double startAngle_BoomSensor_B = Math.Atan2((PointMeasureTask.StoredPoint06.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint06.x - PointMeasureTask.StoredPoint02.x)) - theta;
                // The projection of StoredPoint06 into dist_Boom_B. It is the far end of the boom
                // sensor angle and of the stick sensor length.
                double dist_Boom_B = Math.Cos(startAngle_BoomSensor_B) * Math.Sqrt(((PointMeasureTask.StoredPoint06.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint06.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint06.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint06.x - PointMeasureTask.StoredPoint02.x)));

                double startAngle_StickSensor = Math.Atan2((PointMeasureTask.StoredPoint07.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint07.x - PointMeasureTask.StoredPoint02.x)) - theta;
                // The projection of StoredPoint07 into dist_Stick_B, used only for the bucket
                // sensor D length.
                double dist_Stick_B = Math.Cos(startAngle_StickSensor) * Math.Sqrt(((PointMeasureTask.StoredPoint07.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint07.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint07.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint07.x - PointMeasureTask.StoredPoint02.x)));

                double horizontal_B_to_BoomB = ComputeDistancediff(dist_A_Sd, dist_Boom_B);
                double vertical_B_to_BoomB = ComputeHeightDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint06.z);
                // The slope of the line from CheckPointSeventeen to StoredPoint06, from 0 to pi/2
                // because both legs are sizes only.
                double BoomSensor_angle = Math.Atan2(vertical_B_to_BoomB, horizontal_B_to_BoomB);

                // These repeat the stick angle of the catcher block. They are recomputed here
                // because that block may have been skipped, and locals in separate blocks do not
                // clash.
                double horizontal_B_to_G = ComputeDistancediff(dist_A_Sd, dist_B_Sg);
                double vertical_B_to_G = ComputeHeightDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
                double Stick_angle = Math.Atan2(vertical_B_to_G, horizontal_B_to_G);

                double delta_angle = 0.0;
                // As on the catcher branch, the difference along the heading picks the formula.
                if (dist_A_Sd - dist_Boom_B < 0)
                {
                    // Example: BoomSensor_angle 0.7 and Stick_angle 0.4 give 0.3 here, while the
                    // other branch would give pi - 1.1 = 2.0416.
                    delta_angle = Math.Abs(BoomSensor_angle - Stick_angle);
                }
                else
                {
                    // This is the same pi-minus-sum form as the catcher branch, applied to the boom
                    // sensor B angle and the stick angle.
                    delta_angle = Math.PI - (Math.Abs(BoomSensor_angle + Stick_angle));
                }

                // The length from StoredPoint06 to CheckPointSeventeen. stickSensor_B_Length below
                // is computed with the same arguments, so the two hold equal values.
                double length_B_to_BoomB = ComputeDistance(dist_Boom_B, dist_A_Sd, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                perpendicular_bg_to_StickSensor = length_B_to_BoomB * Math.Sin(delta_angle);
                // Only the size of the result is kept.
                if (perpendicular_bg_to_StickSensor < 0) perpendicular_bg_to_StickSensor = perpendicular_bg_to_StickSensor * (-1);

                // Each sensor length pairs a sensor point with a check point: StoredPoint05 with
                // CheckPointSixteen and then CheckPointSeventeen, StoredPoint06 with
                // CheckPointSeventeen, and StoredPoint07 with CheckPointNineteen.
                boomSensor_A_Length = ComputeDistance(dist_Boom_A, dist_A_Boom, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSixteen.z);
                boomSensor_B_Length = ComputeDistance(dist_Boom_A, dist_A_Sd, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointSeventeen.z);
                stickSensor_B_Length = ComputeDistance(dist_Boom_B, dist_A_Sd, PointMeasureTask.StoredPoint06.z, PointMeasureTask.CheckPointSeventeen.z);
                bucketSensor_D_Length = ComputeDistance(dist_Stick_B, dist_B_Sd, PointMeasureTask.StoredPoint07.z, PointMeasureTask.CheckPointNineteen.z);

                // This stays 0.0 unless the VA boom block below runs, and it is displayed only
                // inside that block.
                double vaBoomSensor_B1_Length = 0.0;

                // This is the same condition as the dist_B_Boom block further up, so dist_B_Boom has
                // already been computed when this block uses it.
                if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
                {
                    // StoredPoint08 is read only when the next-gen indicator is 1 and the VA boom
                    // indicator is 0.
                    double startAngle_VAboomSensor = Math.Atan2((PointMeasureTask.StoredPoint08.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint08.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    double dist_VAboomSensor = Math.Cos(startAngle_VAboomSensor) * Math.Sqrt(((PointMeasureTask.StoredPoint08.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint08.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint08.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint08.x - PointMeasureTask.StoredPoint02.x)));
                    // length_B1_to_VAboom further down is computed with the same arguments, so it
                    // holds this same value.
                    vaBoomSensor_B1_Length = ComputeDistance(dist_VAboomSensor, dist_B_Boom, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);

                    double horizontal_B1_to_VAboom = ComputeDistancediff(dist_B_Boom, dist_VAboomSensor);
                    double vertical_B1_to_VAboom = ComputeHeightDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint08.z);
                    // The slope of the line from CheckPointEighteen to StoredPoint08.
                    double VAboom_angle = Math.Atan2(vertical_B1_to_VAboom, horizontal_B1_to_VAboom);

                    double horizontal_A_to_B1 = ComputeDistancediff(dist_A_Boom, dist_B_Boom);
                    double vertical_A_to_B1 = ComputeHeightDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                    // The slope from CheckPointSixteen to CheckPointEighteen. The perpendicular
                    // below uses the gap between the two slopes. Example: slopes 0.9 and 0.6 give
                    // 0.3, and a length of 1.5 gives 1.5 × sin 0.3 = 0.443.
                    double Boom_angle = Math.Atan2(vertical_A_to_B1, horizontal_A_to_B1);

                    double VAboom_delta_angle = Math.Abs(VAboom_angle - Boom_angle);
                    double length_B1_to_VAboom = ComputeDistance(dist_VAboomSensor, dist_B_Boom, PointMeasureTask.StoredPoint08.z, PointMeasureTask.CheckPointEighteen.z);
                    // This offset is not made non-negative, unlike the catcher and stick sensor
                    // ones above. It stays non-negative here only because the delta is an absolute
                    // value, and Sin is non-negative for angles from 0 to pi.
                    double perpendicular_ab1_to_VAboomSensor = length_B1_to_VAboom * Math.Sin(VAboom_delta_angle);

                    double horizontal_B1_to_BoomSensor = ComputeDistancediff(dist_B_Boom, dist_Boom_A);
                    double vertical_B1_to_BoomSensor = ComputeHeightDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.StoredPoint05.z);
                    // The slope of the line from CheckPointEighteen to StoredPoint05.
                    double BoomSensor_B1_angle = Math.Atan2(vertical_B1_to_BoomSensor, horizontal_B1_to_BoomSensor);

                    double horizontal_B1_to_B = ComputeDistancediff(dist_B_Boom, dist_A_Sd);
                    double vertical_B1_to_B = ComputeHeightDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                    // The slope of the line from CheckPointEighteen to CheckPointSeventeen,
                    // compared with the boom sensor slope just above.
                    double B1_to_B_angle = Math.Atan2(vertical_B1_to_B, horizontal_B1_to_B);

                    double BoomSensor_delta_angle = Math.Abs(BoomSensor_B1_angle - B1_to_B_angle);
                    double length_B1_to_BoomSensor = ComputeDistance(dist_Boom_A, dist_B_Boom, PointMeasureTask.StoredPoint05.z, PointMeasureTask.CheckPointEighteen.z);
                    // The same reasoning as for the VA boom offset above applies: both angles lie
                    // from 0 to pi/2, so their absolute difference keeps Sin non-negative.
                    double perpendicular_bb1_to_BoomSensor = length_B1_to_BoomSensor * Math.Sin(BoomSensor_delta_angle);

                    // These three rows are added while the values are still being computed, so
                    // they sit on the panel ahead of every row in the display section at the end
                    // of the method.
                    var labelLineAB1VAboomSensor = UIFactory.CreateStaticTextControl();
                    var labelLineAB1VAboomSensorVal = UIFactory.CreateStaticTextControl();

                    labelLineAB1VAboomSensor.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineAB1_to_VAboomSensor;
                    labelLineAB1VAboomSensor.IsMultiLine = true;
                    // The round formatter is fetched from the Formatters instance for each value.
                    // How many decimals appear is decided by that formatter, not by this method.
                    labelLineAB1VAboomSensorVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(perpendicular_ab1_to_VAboomSensor);

                    panel.AddControl(labelLineAB1VAboomSensor);
                    panel.AddControl(labelLineAB1VAboomSensorVal);

                    var labelLineBB1BoomSensor = UIFactory.CreateStaticTextControl();
                    var labelLineBB1BoomSensorVal = UIFactory.CreateStaticTextControl();

                    labelLineBB1BoomSensor.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBB1_to_BoomSensor;
                    labelLineBB1BoomSensor.IsMultiLine = true;
                    labelLineBB1BoomSensorVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(perpendicular_bb1_to_BoomSensor);

                    panel.AddControl(labelLineBB1BoomSensor);
                    panel.AddControl(labelLineBB1BoomSensorVal);

                    var labelVAboomSensorB1 = UIFactory.CreateStaticTextControl();
                    var labelVAboomSensorB1Val = UIFactory.CreateStaticTextControl();

                    labelVAboomSensorB1.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_VAboomsensor_B1_Length;
                    labelVAboomSensorB1.IsMultiLine = true;
                    labelVAboomSensorB1Val.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vaBoomSensor_B1_Length);

                    panel.AddControl(labelVAboomSensorB1);
                    panel.AddControl(labelVAboomSensorB1Val);
                }

                // This block needs all three conditions: the next-gen indicator at 1 from the
                // enclosing block, the automation indicator at 0 and the VA boom indicator at 1.
                // It reads StoredPoint10 to StoredPoint14 and adds ten rows, again ahead of the
                // display section.
                if (MeasureupSettings.Excavator_Automation_Indicator.IntValue == 0 && MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
                {
                    double startAngle_A1 = Math.Atan2((PointMeasureTask.StoredPoint10.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint10.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    // The projection of StoredPoint10 into dist_A1, used only for the horizontal A
                    // to A1 row.
                    double dist_A1 = Math.Cos(startAngle_A1) * Math.Sqrt(((PointMeasureTask.StoredPoint10.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint10.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint10.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint10.x - PointMeasureTask.StoredPoint02.x)));

                    double startAngle_A3 = Math.Atan2((PointMeasureTask.StoredPoint11.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint11.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    // The projection of StoredPoint11 into dist_A3, the shared end of the A3
                    // lengths.
                    double dist_A3 = Math.Cos(startAngle_A3) * Math.Sqrt(((PointMeasureTask.StoredPoint11.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint11.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint11.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint11.x - PointMeasureTask.StoredPoint02.x)));

                    double startAngle_R = Math.Atan2((PointMeasureTask.StoredPoint13.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint13.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    // The projection of StoredPoint13 into dist_R.
                    double dist_R = Math.Cos(startAngle_R) * Math.Sqrt(((PointMeasureTask.StoredPoint13.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint13.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint13.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint13.x - PointMeasureTask.StoredPoint02.x)));

                    double startAngle_S = Math.Atan2((PointMeasureTask.StoredPoint14.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint14.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    // The projection of StoredPoint14 into dist_S.
                    double dist_S = Math.Cos(startAngle_S) * Math.Sqrt(((PointMeasureTask.StoredPoint14.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint14.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint14.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint14.x - PointMeasureTask.StoredPoint02.x)));

                    double startAngle_C = Math.Atan2((PointMeasureTask.StoredPoint12.y - PointMeasureTask.StoredPoint02.y), (PointMeasureTask.StoredPoint12.x - PointMeasureTask.StoredPoint02.x)) - theta;
                    // The projection of StoredPoint12 into dist_C, used for the C to D and C to G
                    // lengths.
                    double dist_C = Math.Cos(startAngle_C) * Math.Sqrt(((PointMeasureTask.StoredPoint12.y - PointMeasureTask.StoredPoint02.y) * (PointMeasureTask.StoredPoint12.y - PointMeasureTask.StoredPoint02.y)) + ((PointMeasureTask.StoredPoint12.x - PointMeasureTask.StoredPoint02.x) * (PointMeasureTask.StoredPoint12.x - PointMeasureTask.StoredPoint02.x)));

                    // horizontal_A_to_A1 and vertical_A_to_A1 are unrounded sizes, while the
                    // lengths from ComputeDistance that follow are rounded to three decimals
                    // before the formatter sees them.
                    double horizontal_A_to_A1 = ComputeDistancediff(dist_A_Boom, dist_A1);
                    double vertical_A_to_A1 = ComputeHeightDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint10.z);
                    double lenght_A_to_A3 = ComputeDistance(dist_A_Boom, dist_A3, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint11.z);
                    double lenght_A3_to_R = ComputeDistance(dist_A3, dist_R, PointMeasureTask.StoredPoint11.z, PointMeasureTask.StoredPoint13.z);
                    double lenght_A3_to_B = ComputeDistance(dist_A3, dist_A_Sd, PointMeasureTask.StoredPoint11.z, PointMeasureTask.CheckPointSeventeen.z);
                    double lenght_B_to_S = ComputeDistance(dist_A_Sd, dist_S, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.StoredPoint14.z);
                    double lenght_R_to_B = ComputeDistance(dist_R, dist_A_Sd, PointMeasureTask.StoredPoint13.z, PointMeasureTask.CheckPointSeventeen.z);
                    double lenght_C_to_D = ComputeDistance(dist_C, dist_B_Sd, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointNineteen.z);
                    double lenght_S_to_G = ComputeDistance(dist_S, dist_B_Sg, PointMeasureTask.StoredPoint14.z, PointMeasureTask.CheckPointTwentyOne.z);
                    double lenght_C_to_G = ComputeDistance(dist_C, dist_B_Sg, PointMeasureTask.StoredPoint12.z, PointMeasureTask.CheckPointTwentyOne.z);

                    // Each row is a label control that holds the localized text, followed by a
                    // value control that holds the formatted number. The label is added first so
                    // the pair stays together on the panel.
                    var labelHorizontalAA1 = UIFactory.CreateStaticTextControl();
                    var labelHorizontalAA1Val = UIFactory.CreateStaticTextControl();

                    labelHorizontalAA1.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Horizontal_Lenght_A_to_A1;
                    labelHorizontalAA1.IsMultiLine = true;
                    labelHorizontalAA1Val.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(horizontal_A_to_A1);

                    panel.AddControl(labelHorizontalAA1);
                    panel.AddControl(labelHorizontalAA1Val);

                    var labelVerticalAA1 = UIFactory.CreateStaticTextControl();
                    var labelVerticalAA1Val = UIFactory.CreateStaticTextControl();

                    labelVerticalAA1.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Vertical_Lenght_A_to_A1;
                    labelVerticalAA1.IsMultiLine = true;
                    labelVerticalAA1Val.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_A_to_A1);

                    panel.AddControl(labelVerticalAA1);
                    panel.AddControl(labelVerticalAA1Val);

                    var labelLengthAA3 = UIFactory.CreateStaticTextControl();
                    var labelLengthAA3Val = UIFactory.CreateStaticTextControl();

                    labelLengthAA3.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_A_to_A3;
                    labelLengthAA3.IsMultiLine = true;
                    labelLengthAA3Val.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_A_to_A3);

                    panel.AddControl(labelLengthAA3);
                    panel.AddControl(labelLengthAA3Val);

                    var labelLengthA3R = UIFactory.CreateStaticTextControl();
                    var labelLengthA3RVal = UIFactory.CreateStaticTextControl();

                    labelLengthA3R.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_R;
                    labelLengthA3R.IsMultiLine = true;
                    labelLengthA3RVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_A3_to_R);

                    panel.AddControl(labelLengthA3R);
                    panel.AddControl(labelLengthA3RVal);

                    var labelLengthA3B = UIFactory.CreateStaticTextControl();
                    var labelLengthA3BVal = UIFactory.CreateStaticTextControl();

                    labelLengthA3B.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_A3_to_B;
                    labelLengthA3B.IsMultiLine = true;
                    labelLengthA3BVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_A3_to_B);

                    panel.AddControl(labelLengthA3B);
                    panel.AddControl(labelLengthA3BVal);

                    var labelLengthBS = UIFactory.CreateStaticTextControl();
                    var labelLengthBSVal = UIFactory.CreateStaticTextControl();

                    labelLengthBS.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_B_to_S;
                    labelLengthBS.IsMultiLine = true;
                    labelLengthBSVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_B_to_S);

                    panel.AddControl(labelLengthBS);
                    panel.AddControl(labelLengthBSVal);

                    var labelLengthRB = UIFactory.CreateStaticTextControl();
                    var labelLengthRBVal = UIFactory.CreateStaticTextControl();

                    labelLengthRB.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_R_to_B;
                    labelLengthRB.IsMultiLine = true;
                    labelLengthRBVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_R_to_B);

                    panel.AddControl(labelLengthRB);
                    panel.AddControl(labelLengthRBVal);

                    var labelLengthCD = UIFactory.CreateStaticTextControl();
                    var labelLengthCDVal = UIFactory.CreateStaticTextControl();

                    labelLengthCD.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_D;
                    labelLengthCD.IsMultiLine = true;
                    labelLengthCDVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_C_to_D);

                    panel.AddControl(labelLengthCD);
                    panel.AddControl(labelLengthCDVal);

                    var labelLengthSG = UIFactory.CreateStaticTextControl();
                    var labelLengthSGVal = UIFactory.CreateStaticTextControl();

                    labelLengthSG.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_S_to_G;
                    labelLengthSG.IsMultiLine = true;
                    labelLengthSGVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_S_to_G);

                    panel.AddControl(labelLengthSG);
                    panel.AddControl(labelLengthSGVal);

                    var labelLengthCG = UIFactory.CreateStaticTextControl();
                    var labelLengthCGVal = UIFactory.CreateStaticTextControl();

                    labelLengthCG.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_C_to_G;
                    labelLengthCG.IsMultiLine = true;
                    labelLengthCGVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_C_to_G);

                    panel.AddControl(labelLengthCG);
                    panel.AddControl(labelLengthCGVal);
                }
            }

            // These lengths are computed whatever the settings are, and every one is displayed.
            // Example: dist_A_Boom 1.0 and dist_A_Sd 4.0, with heights 2.0 and 6.0, give sqrt(9 +
            // 16) = 5.0 for length_ab_sd.
            double length_ab_sd = ComputeDistance(dist_A_Boom, dist_A_Sd, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double length_bg_sd = ComputeDistance(dist_A_Sd, dist_B_Sg, PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            // dg and df start at CheckPointNineteen. fh, gh, gj and fg connect the bucket points
            // CheckPointTwenty to CheckPointTwentyThree.
            double length_dg_sd = ComputeDistance(dist_B_Sd, dist_B_Sg, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double length_df_sd = ComputeDistance(dist_B_Sd, dist_A_Sg, PointMeasureTask.CheckPointNineteen.z, PointMeasureTask.CheckPointTwenty.z);
            double length_fh_sd = ComputeDistance(dist_A_Sg, dist_D_Sg, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double length_gh_sd = ComputeDistance(dist_B_Sg, dist_D_Sg, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyTwo.z);
            double length_gj_sd = ComputeDistance(dist_B_Sg, dist_E_Sg, PointMeasureTask.CheckPointTwentyOne.z, PointMeasureTask.CheckPointTwentyThree.z);
            double length_fg_sd = ComputeDistance(dist_A_Sg, dist_B_Sg, PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);

            // This uses the same condition as the dist_B_Boom block at the top. When the indicator
            // is not 0, dist_B_Boom stays 0.0, so this block must not run.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                // ab1_to_Sd spans CheckPointSixteen to CheckPointEighteen and bb1_to_Sd spans
                // CheckPointEighteen to CheckPointSeventeen, both in the heading plane.
                ab1_to_Sd = ComputeDistance(dist_A_Boom, dist_B_Boom, PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                bb1_to_Sd = ComputeDistance(dist_B_Boom, dist_A_Sd, PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
                // ComputeHeightDifference returns the size only, so both heights come out the same
                // whichever of the two points is higher.
                vertical_b1_above_a = ComputeHeightDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointEighteen.z);
                vertical_b_above_b1 = ComputeHeightDifference(PointMeasureTask.CheckPointEighteen.z, PointMeasureTask.CheckPointSeventeen.z);
            }

            // These four heights are always computed and always displayed, each as a size only.
            double vertical_ba = ComputeHeightDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.CheckPointSeventeen.z);
            double vertical_bg = ComputeHeightDifference(PointMeasureTask.CheckPointSeventeen.z, PointMeasureTask.CheckPointTwentyOne.z);
            double vertical_fd = ComputeHeightDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointNineteen.z);
            double vertical_fg = ComputeHeightDifference(PointMeasureTask.CheckPointTwenty.z, PointMeasureTask.CheckPointTwentyOne.z);

            // Point 15 is read only with the VA boom indicator at 1. The label that shows it further
            // down uses the same check.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
            {
                vertical_Atrack_above_A1 = ComputeHeightDifference(PointMeasureTask.CheckPointSixteen.z, PointMeasureTask.StoredPoint15.z);
            }

            // Four rows for the VA boom indicator at 0. They follow any rows already added in the
            // next-gen block.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 0)
            {
                var labelAB1Sd = UIFactory.CreateStaticTextControl();
                var labelAB1SdVal = UIFactory.CreateStaticTextControl();
                //Labels
                labelAB1Sd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_ab1_Sd;
                labelAB1Sd.IsMultiLine = true;

                labelAB1SdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(ab1_to_Sd);

                panel.AddControl(labelAB1Sd);
                panel.AddControl(labelAB1SdVal);

                var labelBB1Sd = UIFactory.CreateStaticTextControl();
                var labelBB1SdVal = UIFactory.CreateStaticTextControl();

                //Labels
                labelBB1Sd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_bb1_Sd;
                labelBB1Sd.IsMultiLine = true;
                labelBB1SdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(bb1_to_Sd);

                panel.AddControl(labelBB1Sd);
                panel.AddControl(labelBB1SdVal);


                var above_b1_to_b = UIFactory.CreateStaticTextControl();
                var above_b1_to_bVal = UIFactory.CreateStaticTextControl();

                above_b1_to_b.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_b_above_b1;
                above_b1_to_b.IsMultiLine = true;

                // This row shows the height from CheckPointEighteen to CheckPointSeventeen, and it
                // is listed before the row for CheckPointSixteen to CheckPointEighteen.
                above_b1_to_bVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_b_above_b1);

                panel.AddControl(above_b1_to_b);
                panel.AddControl(above_b1_to_bVal);


                var above_a_to_b1 = UIFactory.CreateStaticTextControl();
                var above_a_to_b1Val = UIFactory.CreateStaticTextControl();

                above_a_to_b1.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_b1_above_a;
                above_a_to_b1.IsMultiLine = true;

                above_a_to_b1Val.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_b1_above_a);

                panel.AddControl(above_a_to_b1);
                panel.AddControl(above_a_to_b1Val);
            }

            // The catcher rows are shown under the same check as the block that computes them, so
            // they never display the 0.0 starting values.
            if (MeasureupSettings.Excavator_Laser_Catcher_indicator.IntValue == 0)
            {
                {
                    //PREPERNDICULAR LENGTH TO LASER CATCHER
                    var labelLengthBGLaserCatcher = UIFactory.CreateStaticTextControl();
                    var labelLengthBGLaserCatcherVal = UIFactory.CreateStaticTextControl();

                    labelLengthBGLaserCatcher.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_Laser_Catcher;
                    labelLengthBGLaserCatcher.IsMultiLine = true;
                    labelLengthBGLaserCatcherVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(perpendicular_bg_to_LaserCatcher);

                    panel.AddControl(labelLengthBGLaserCatcher);
                    panel.AddControl(labelLengthBGLaserCatcherVal);

                    var labelLengthLToB = UIFactory.CreateStaticTextControl();
                    var labelLengthLToBVal = UIFactory.CreateStaticTextControl();

                    labelLengthLToB.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Lenght_L_to_B;
                    labelLengthLToB.IsMultiLine = true;
                    // The L to B row shows the straight length in the heading plane between
                    // StoredPoint09 and CheckPointSeventeen.
                    labelLengthLToBVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(lenght_l_to_b);

                    panel.AddControl(labelLengthLToB);
                    panel.AddControl(labelLengthLToBVal);
                }
            }
            // Shown only with the VA boom indicator at 1, the same check that reads StoredPoint15.
            // The value is the size of the height difference from CheckPointSixteen to
            // StoredPoint15.
            if (MeasureupSettings.Excavator_VAboom_indicator.IntValue == 1)
            {
                var labelLengthATrack = UIFactory.CreateStaticTextControl();
                var labelLengthATrackVal = UIFactory.CreateStaticTextControl();

                labelLengthATrack.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_ATrack_vertical;
                labelLengthATrack.IsMultiLine = true;
                labelLengthATrackVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_Atrack_above_A1);

                panel.AddControl(labelLengthATrack);
                panel.AddControl(labelLengthATrackVal);
            }
            // From here the ab length and the ba height are shown in every configuration, after
            // all the conditional rows above.
            var labelABSd = UIFactory.CreateStaticTextControl();
            var labelABSdVal = UIFactory.CreateStaticTextControl();

            labelABSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_ab_Sd;
            labelABSd.IsMultiLine = true;
            labelABSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_ab_sd);

            panel.AddControl(labelABSd);
            panel.AddControl(labelABSdVal);

            var labelBAVertical = UIFactory.CreateStaticTextControl();
            var labelBAVerticalVal = UIFactory.CreateStaticTextControl();

            labelBAVertical.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_ba_vertical;
            labelBAVertical.IsMultiLine = true;
            labelBAVerticalVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_ba);

            panel.AddControl(labelBAVertical);
            panel.AddControl(labelBAVerticalVal);

            // The two boom sensor rows appear only when the next-gen indicator is 1. Otherwise the
            // panel goes straight from the ba row to the bg row.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                var labelBoomSensor_A_Length = UIFactory.CreateStaticTextControl();
                var labelBoomSensor_A_LengthVal = UIFactory.CreateStaticTextControl();
                //Labels
                labelBoomSensor_A_Length.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_BoomSensor_A_Length;
                labelBoomSensor_A_Length.IsMultiLine = true;
                labelBoomSensor_A_LengthVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(boomSensor_A_Length);
                panel.AddControl(labelBoomSensor_A_Length);
                panel.AddControl(labelBoomSensor_A_LengthVal);
                var labelBoomSensor_B_Length = UIFactory.CreateStaticTextControl();
                var labelBoomSensor_B_LengthVal = UIFactory.CreateStaticTextControl();
                //Labels
                labelBoomSensor_B_Length.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_BoomSensor_B_Length;
                labelBoomSensor_B_Length.IsMultiLine = true;
                labelBoomSensor_B_LengthVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(boomSensor_B_Length);
                panel.AddControl(labelBoomSensor_B_Length);
                panel.AddControl(labelBoomSensor_B_LengthVal);
            }
            // The bg length row is always shown, between the boom sensor rows and the stick sensor
            // rows.
            var labelBGSd = UIFactory.CreateStaticTextControl();
            var labelBGSdVal = UIFactory.CreateStaticTextControl();

            labelBGSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_bg_Sd;
            labelBGSd.IsMultiLine = true;
            labelBGSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_bg_sd);

            panel.AddControl(labelBGSd);
            panel.AddControl(labelBGSdVal);

            // The stick sensor length and the perpendicular from the stick line to StoredPoint06
            // are shown under the same next-gen check that computed them.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                //StickSensor_B_Length
                var labelStickSensorBLength = UIFactory.CreateStaticTextControl();
                var labelStickSensorBLengthVal = UIFactory.CreateStaticTextControl();

                labelStickSensorBLength.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_StickSensor_B_Length;
                labelStickSensorBLength.IsMultiLine = true;
                labelStickSensorBLengthVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(stickSensor_B_Length);

                panel.AddControl(labelStickSensorBLength);
                panel.AddControl(labelStickSensorBLengthVal);

                var labelPerpendicularBGToStickSensor = UIFactory.CreateStaticTextControl();
                var labelPerpendicularBGToStickSensorVal = UIFactory.CreateStaticTextControl();

                labelPerpendicularBGToStickSensor.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_Perpendicular_Length_LineBG_to_StickSensor;
                labelPerpendicularBGToStickSensor.IsMultiLine = true;
                labelPerpendicularBGToStickSensorVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(perpendicular_bg_to_StickSensor);

                panel.AddControl(labelPerpendicularBGToStickSensor);
                panel.AddControl(labelPerpendicularBGToStickSensorVal);
            }

            // The rows from here to the end are always shown, except the bucket sensor D row,
            // which has its own check.
            var labelbgVERTICAL = UIFactory.CreateStaticTextControl();
            var labelbgVERTICALVal = UIFactory.CreateStaticTextControl();

            labelbgVERTICAL.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_bg_vertical;
            labelbgVERTICAL.IsMultiLine = true;
            labelbgVERTICALVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_bg);

            panel.AddControl(labelbgVERTICAL);
            panel.AddControl(labelbgVERTICALVal);

            // The dg length runs from CheckPointNineteen to CheckPointTwentyOne.
            var labeldgSd = UIFactory.CreateStaticTextControl();
            var labeldgSdVal = UIFactory.CreateStaticTextControl();

            labeldgSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_dg_Sd;
            labeldgSd.IsMultiLine = true;
            labeldgSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_dg_sd);

            panel.AddControl(labeldgSd);
            panel.AddControl(labeldgSdVal);

            // The df length runs from CheckPointNineteen to CheckPointTwenty.
            var labelDFSd = UIFactory.CreateStaticTextControl();
            var labelDFSdVal = UIFactory.CreateStaticTextControl();

            labelDFSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_df_Sd;
            labelDFSd.IsMultiLine = true;
            labelDFSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_df_sd);

            panel.AddControl(labelDFSd);
            panel.AddControl(labelDFSdVal);

            // The fh length runs from CheckPointTwenty to CheckPointTwentyTwo.
            var labelFHSd = UIFactory.CreateStaticTextControl();
            var labelFHSdVal = UIFactory.CreateStaticTextControl();

            labelFHSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_fh_Sd;
            labelFHSd.IsMultiLine = true;
            labelFHSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_fh_sd);

            panel.AddControl(labelFHSd);
            panel.AddControl(labelFHSdVal);

            // The gh length runs from CheckPointTwentyOne to CheckPointTwentyTwo.
            var labelGHSd = UIFactory.CreateStaticTextControl();
            var labelGHSdVal = UIFactory.CreateStaticTextControl();

            labelGHSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_gh_Sd;
            labelGHSd.IsMultiLine = true;
            labelGHSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_gh_sd);

            panel.AddControl(labelGHSd);
            panel.AddControl(labelGHSdVal);

            // The fg length runs from CheckPointTwenty to CheckPointTwentyOne.
            var labelFGSd = UIFactory.CreateStaticTextControl();
            var labelFGSdVal = UIFactory.CreateStaticTextControl();

            labelFGSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_fg_Sd;
            labelFGSd.IsMultiLine = true;
            labelFGSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_fg_sd);

            panel.AddControl(labelFGSd);
            panel.AddControl(labelFGSdVal);

            // The bucket sensor D length from StoredPoint07 to CheckPointNineteen, shown only when
            // the next-gen indicator is 1.
            if (MeasureupSettings.Current_or_NextGen_system.IntValue == 1)
            {
                //BucketSensor_D_Length
                var labelBucketSensor_D_Length = UIFactory.CreateStaticTextControl();
                var BucketSensor_D_LengthValue = UIFactory.CreateStaticTextControl();
                //Labels
                labelBucketSensor_D_Length.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_BucketSensor_D_Length;
                labelBucketSensor_D_Length.IsMultiLine = true;
                BucketSensor_D_LengthValue.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(bucketSensor_D_Length);
                panel.AddControl(labelBucketSensor_D_Length);
                panel.AddControl(BucketSensor_D_LengthValue);
            }

            // The fg height is a size only, taken from the z values of CheckPointTwenty and
            // CheckPointTwentyOne.
            var labelFGVertical = UIFactory.CreateStaticTextControl();
            var labelFGVerticalVal = UIFactory.CreateStaticTextControl();

            labelFGVertical.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_fg_vertical;
            labelFGVertical.IsMultiLine = true;
            labelFGVerticalVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_fg);

            panel.AddControl(labelFGVertical);
            panel.AddControl(labelFGVerticalVal);

            // The gj length is the only value here that uses CheckPointTwentyThree.
            var labelgjSd = UIFactory.CreateStaticTextControl();
            var labelgjSdVal = UIFactory.CreateStaticTextControl();

            labelgjSd.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_gj_Sd;
            labelgjSd.IsMultiLine = true;
            labelgjSdVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(length_gj_sd);

            panel.AddControl(labelgjSd);
            panel.AddControl(labelgjSdVal);

            // The fd height row is added last, so it sits at the bottom of the panel in every
            // configuration.
            var labelFDVertical = UIFactory.CreateStaticTextControl();
            var labelFDVerticalVal = UIFactory.CreateStaticTextControl();

            labelFDVertical.StaticTextLabel = SCS900Strings.Lbl_Excavator_Review_fd_vertical;
            labelFDVertical.IsMultiLine = true;
            labelFDVerticalVal.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.eRoundFormat).ToString(vertical_fd);

            panel.AddControl(labelFDVertical);
            panel.AddControl(labelFDVerticalVal);

            // No path in this method returns false.
            return true;
        }

        /// <summary>
        /// Running the task's action does no work and reports success with true.
        /// </summary>
        protected override bool OnAction()
        {
            return true;
        }
        #endregion WorkflowProTask Overrides
    }
}
