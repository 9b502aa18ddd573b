using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// Definition of three point plane. 
    /// Three point plane is defined by three points
    /// </summary>
    public class ThreePointPlane : IPlane {
        private double surfaceOffsetValue;
        private SurfaceOffsetType surfaceOffsetType;
        private NLLocation originPoint;
        private NLLocation secondaryPoint;
        private NLLocation thirdPoint;
        public PLANETYPE planeType { get; set; }

        /// <summary>
        /// Constructor for three point plane.
        /// </summary>
        public ThreePointPlane(NLLocation pointA, NLLocation pointB, NLLocation pointC) {
            planeType = PLANETYPE.PLANE_3PT;

            originPoint = pointA;
            secondaryPoint = pointB;
            thirdPoint = pointC;
        }

        /// <summary>
        /// Initalization. Reserved for future use.
        /// </summary>
        public void Init () {
        }

        /// <summary>
        /// Compute cut/fill for ThreePointPlane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <returns>Cut/fill amount.</returns>
        public double ComputeCutFill(NLLocation location) {
            // queryLocation.z minus the design elevation, so a positive value means cut and a
            // negative value means fill.
            return ThreePointPlane.ComputeElevationErrorUsingThreePointPlane(location, originPoint, secondaryPoint, thirdPoint, surfaceOffsetType, surfaceOffsetValue);
        }

        /// <summary>
        /// Compute design elevation for ThreePointPlane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <returns>Design elevation.</returns>
        public double GetDesignElevation(NLLocation location) {
            return ThreePointPlane.ComputeElevationUsingThreePointPlane(location, originPoint, secondaryPoint, thirdPoint, surfaceOffsetType, surfaceOffsetValue);
        }

        /// <summary>
        /// Set surface offset value.
        /// </summary>
        /// <param name="dOffset">Surface offset value.</param>
        public void SetOffsetValue(double dOffset) {
            surfaceOffsetValue = dOffset;
        }

        /// <summary>
        /// Set surface offset type.
        /// </summary>
        /// <param name="type">Surface offset type.</param>
        public void SetOffsetType(SurfaceOffsetType type) {
            surfaceOffsetType = type;
        }

        /// <summary>
        /// Compute elevation-error using three point plane.
        /// </summary>
        /// <param name="queryLocation">Location of query point.</param>
        /// <param name="defPoint1">First defining point for the plane.</param>
        /// <param name="defPoint2">Second defining point for the plane.</param>
        /// <param name="defPoint3">Third defining point for the plane.</param>
        /// <param name="offsetType">Surface off set type.</param>
        /// <param name="offsetValue">Surface off set value.</param>
        /// <returns>Elevation error.</returns>
        public static double ComputeElevationErrorUsingThreePointPlane(NLLocation queryLocation, NLLocation defPoint1, NLLocation defPoint2, NLLocation defPoint3, SurfaceOffsetType offsetType, double offsetValue) {
            double d = ThreePointPlane.ComputeElevationWithOffset(queryLocation, defPoint1, defPoint2, defPoint3, offsetType, offsetValue);
            return queryLocation.z - d;
        }

        /// <summary>
        /// Compute elevation using three point plane.
        /// </summary>
        /// <param name="queryLocation">Location of query point.</param>
        /// <param name="defPoint1">First defining point for the plane.</param>
        /// <param name="defPoint2">Second defining point for the plane.</param>
        /// <param name="defPoint3">Third defining point for the plane.</param>
        /// <param name="offsetType">Surface off set type.</param>
        /// <param name="offsetValue">Surface off set value.</param>
        /// <returns>Elavation.</returns>
        public static double ComputeElevationUsingThreePointPlane(NLLocation queryLocation, NLLocation defPoint1, NLLocation defPoint2, NLLocation defPoint3, SurfaceOffsetType offsetType, double offsetValue) {
            return ThreePointPlane.ComputeElevationWithOffset(queryLocation, defPoint1, defPoint2, defPoint3, offsetType, offsetValue);
        }

        /// <summary>
        /// Compute elevation on three point plane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <param name="defPoint1">First defining point for the plane.</param>
        /// <param name="defPoint2">Second defining point for the plane.</param>
        /// <param name="defPoint3">Third defining point for the plane.</param>
        /// <param name="offsetType">Surface off set type.</param>
        /// <param name="offsetValue">Surface off set value.</param>
        public static double ComputeElevationWithOffset(NLLocation location, NLLocation defPoint1, NLLocation defPoint2, NLLocation defPoint3, SurfaceOffsetType offsetType, double offsetValue) {
            double result = location.z;
            // This value is treated as "no elevation" and returned unchanged, so it never turns
            // into a cut or fill figure.
            if (result == NLConstants.MissingDoubleValue) {
                return NLConstants.MissingDoubleValue;
            }

            NLLocation point1 = defPoint1;
            NLLocation point2 = defPoint2;
            NLLocation point3 = defPoint3;
            // Points that coincide in plan are nudged 0.0001 in x so the cross product does not
            // collapse to zero.
            if (point1.IsEqual2d(point2)) {
                point1 = new NLLocation(point1.x + 0.0001, point1.y, point1.z);
            }

            if (point1.IsEqual2d(point3)) {
                point3 = new NLLocation(point3.x + 0.0001, point3.y, point3.z);
            }

            if (point2.IsEqual2d(point3)) {
                point2 = new NLLocation(point2.x + 0.0001, point2.y, point2.z);
            }

            NLLocation edge1 = point1 - point3;
            NLLocation edge2 = point2 - point3;
            NLLocation normal = Brimeto.Notelib.NLMath.CrossProduct3D(edge2, edge1);
            // The upward normal keeps a positive offsetValue moving the surface up.
            if (normal.z < 0.0) {
                normal *= -1.0;
            }

            if (normal.Length > 0.00000001) {
                normal = normal.GetNormal();
            }

            result = point3.z;
            // Solves n·(p − point3) = 0 for z. For example, points (0,0,0), (1,0,0) and (0,1,1)
            // give the plane z = y, so location (0.5, 0.5) yields 0.5. For a vertical plane
            // (normal.z ≈ 0), point3.z is returned.
            if (System.Math.Abs(normal.z) > 0.00000001) {
                result += (-normal.x * (location.x - point3.x) - normal.y * (location.y - point3.y)) / normal.z;
            }

            // With a degenerate normal or any non-vertical offset type, the offset is simply added
            // to the elevation.
            if (!(normal.Length > 0.00000001) || offsetType != SurfaceOffsetType.SURFACE_OFFSET_VERTICAL) {
                return result + offsetValue;
            }

            // A vertical-type offset is applied perpendicular to the surface, and the result is
            // then re-solved with no offset. On a slope this raises z by offset / normal.z. For
            // example, offset 0.2 with normal.z 0.8 gives 0.25.
            NLLocation offsetPoint1 = point1 + normal * offsetValue;
            NLLocation offsetPoint2 = point2 + normal * offsetValue;
            NLLocation offsetPoint3 = point3 + normal * offsetValue;
            result = ThreePointPlane.ComputeElevationWithOffset(location, offsetPoint1, offsetPoint2, offsetPoint3, SurfaceOffsetType.SURFACE_OFFSET_NONE, 0.0);
            return result;
        }
    }
}
