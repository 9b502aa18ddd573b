/*
 * Models a design surface made of two planar faces that meet along a main-slope breakline from an
 * origin point, and answers design-elevation and cut/fill queries against it. The public
 * constructor builds four points from a direction and slopes: the origin, a secondary point one
 * unit along the direction, and one point one unit to each side carrying a cross-slope. Each query
 * picks a face by which side of the origin→secondary line the query point lies on, then evaluates
 * that face with ThreePointPlane's static helpers. Init, called after the offset setters, may
 * precompute an offset copy of the surface that all later queries and GetBreakline hand off to.
 */
using System;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// Definition of sloping plane. 
    /// </summary>
    public class SlopingPlane : IPlane {
        private double surfaceOffsetValue;
        private SurfaceOffsetType surfaceOffsetType;
        private NLLocation originPoint;
        private NLLocation secondaryPoint;
        private NLLocation thirdPoint;
        private NLLocation crossSlopePoint;
        /// <summary>
        /// Offset copy of this surface built by Init. While non-null, ComputeCutFill,
        /// GetDesignElevation and GetBreakline all forward to it. It is only ever assigned, never
        /// reset to null.
        /// </summary>
        private SlopingPlane crossSlopeCalcPlane;
        public PLANETYPE planeType { get; set; }

        /// <summary>
        /// Get origin point location.
        /// </summary>
        public NLLocation GetOriginPoint () {
            return originPoint;
        }

        /// <summary>
        /// Get secondary point (on main-slope breakline) location.
        /// </summary>
        public NLLocation GetSecondaryPoint () {
            return secondaryPoint;
        }

        /// <summary>
        /// Constructor for sloping plane.
        /// </summary>
        /// <param name="originPoint">Origin point location.</param>
        /// <param name="direction">Major-slope direction.</param>
        /// <param name="mainSlope">Major-slope (0.01 = 1%).</param>
        /// <param name="crossSlopeLeft">Cross-slope on the left.</param>
        /// <param name="crossSlopeRight">Cross-slope on the right.</param>
        public SlopingPlane (NLLocation originPoint, double direction, double mainSlope, double crossSlopeLeft, double crossSlopeRight) {
            planeType = PLANETYPE.PLANE_ELEDIR;

            this.originPoint = originPoint;
            double dir = direction;

            C3DMatrix m = new C3DMatrix();
            double dangle = -Math.PI / 2.0;

            m.SetRotation(dir);
            // Secondary point is one horizontal unit along the direction. For example, origin
            // (0,0,10), direction 0 and mainSlope 0.02 give (1,0,10), and then (1,0,10.02) once
            // the slope is applied below.
            double px = originPoint.x + 1.0 * Math.Cos(dir);
            double py = originPoint.y + 1.0 * Math.Sin(dir);
            double pz = originPoint.z;
            this.secondaryPoint = new NLLocation(px, py, pz);
            // vectors on main-slope breakline
            this.thirdPoint = secondaryPoint - originPoint;
            this.crossSlopePoint = secondaryPoint - originPoint;
            pz = originPoint.z + 1.0 * mainSlope;
            this.secondaryPoint = new NLLocation(this.secondaryPoint.x, this.secondaryPoint.y, pz);
            // The difference vector is horizontal and one unit long, so len is 1. It rescales the
            // rotated unit vectors so the side points sit one unit from the origin.
            double len = this.thirdPoint.Length;

            this.thirdPoint = this.thirdPoint.GetNormal();
            this.crossSlopePoint = this.crossSlopePoint.GetNormal();

            // vectors on cross-slope breakline
            m.SetRotation(dangle);
            this.thirdPoint = m * this.thirdPoint;
            this.thirdPoint *= len;

            m.SetRotation(Math.PI / 2.0);
            this.crossSlopePoint = m * this.crossSlopePoint;
            this.crossSlopePoint *= len;

            this.thirdPoint = originPoint + this.thirdPoint;
            this.crossSlopePoint = originPoint + this.crossSlopePoint;

            // Each side point rises by its cross-slope times its horizontal distance. thirdPoint
            // takes crossSlopeLeft and crossSlopePoint takes crossSlopeRight.
            pz = this.thirdPoint.z + len * crossSlopeLeft;
            this.thirdPoint = new NLLocation(this.thirdPoint.x, this.thirdPoint.y, pz);
            pz = this.crossSlopePoint.z + len * crossSlopeRight;
            this.crossSlopePoint = new NLLocation(this.crossSlopePoint.x, this.crossSlopePoint.y, pz);
        }

        /// <summary>
        /// Builds the offset copy from four ready-made points. planeType is left at its default,
        /// and Init passes a zero offset with type NONE because the offset is already built into
        /// the points.
        /// </summary>
        private SlopingPlane(NLLocation originPoint, NLLocation secondaryPoint, NLLocation thirdPoint, NLLocation crossSlopePoint, double surfaceOffsetValue, SurfaceOffsetType surfaceOffsetType) {
            this.originPoint = originPoint;
            this.secondaryPoint = secondaryPoint;
            this.thirdPoint = thirdPoint;
            this.crossSlopePoint = crossSlopePoint;
            this.surfaceOffsetValue = surfaceOffsetValue;
            this.surfaceOffsetType = surfaceOffsetType;
        }

        /// <summary>
        /// Enable cross-slope calculation.
        /// </summary>
        public void Init() {
            // Only a vertical offset gets precomputed. For other types, ThreePointPlane adds the
            // offset value straight to the elevation. A zero offset leaves the two faces
            // unchanged, so it is skipped too.
            if (surfaceOffsetType == SurfaceOffsetType.SURFACE_OFFSET_VERTICAL) {
                if (!NLMath.IsZeroDistance(surfaceOffsetValue)) {
                    NLLocation nlMiddlePointMainSlope, nlEndPointMainSlope, vertical;
                    // Each face triangle is shifted along its own upward normal by the offset.
                    // Faces with different slopes move in different directions, so the breakline
                    // where they meet has to be found again.
                    if (ConvertOffsetPoint(originPoint, secondaryPoint, crossSlopePoint, surfaceOffsetValue, out nlMiddlePointMainSlope, out nlEndPointMainSlope, out vertical)) {
                        NLLocation nlMiddlePointCrossSlope, nlEndPointCrossSlope, c;
                        if (ConvertOffsetPoint(originPoint, secondaryPoint, thirdPoint, surfaceOffsetValue, out nlMiddlePointCrossSlope, out nlEndPointCrossSlope, out c)) {
                            NLLocation p1 = null, p2 = null;
                            if (VclDocument.GetPlaneIntersectionLine(nlMiddlePointMainSlope, nlEndPointMainSlope, vertical, nlMiddlePointCrossSlope, nlEndPointCrossSlope, c, ref p1, ref p2)) {
                                // The intersection of the two shifted faces becomes the new
                                // breakline (p1, p2). The shifted side points become its third and
                                // cross-slope points. If any step fails, the field stays as it
                                // was.
                                crossSlopeCalcPlane = new SlopingPlane(p1, p2, c, vertical, 0.0, SurfaceOffsetType.SURFACE_OFFSET_NONE);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compute cut/fill for SlopingPlane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        public double  ComputeCutFill(NLLocation location) {
	        if(crossSlopeCalcPlane != null) {
		        return crossSlopeCalcPlane.ComputeCutFill(location);
            }

	        double err = 0.0;
	        // The origin→secondary line splits the surface into two faces. Only SAME_SIDE uses the
	        // crossSlopePoint face, and every other result, including any on-line case, uses the
	        // thirdPoint face.
	        NLMath.SideType side = NLMath.GetSideOfLine(location, originPoint, secondaryPoint);
            switch (side) {
                case NLMath.SideType.SAME_SIDE:
                    err = ThreePointPlane.ComputeElevationErrorUsingThreePointPlane(location, originPoint, secondaryPoint, this.crossSlopePoint, this.surfaceOffsetType, this.surfaceOffsetValue);
                    break;
                default:
                    err = ThreePointPlane.ComputeElevationErrorUsingThreePointPlane(location, originPoint, secondaryPoint, this.thirdPoint, this.surfaceOffsetType, this.surfaceOffsetValue);
                    break;
            }

            return err;
        }

        /// <summary>
        /// Compute design elevation for SlopingPlane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <returns>Design elevation</returns>
        public double GetDesignElevation (NLLocation location) {
            if(crossSlopeCalcPlane != null) {
                return crossSlopeCalcPlane.GetDesignElevation(location);
            }

            // Same face selection as ComputeCutFill, but the result is the design elevation, not
            // the difference from location.z.
            double err = 0.0;
            NLMath.SideType side = NLMath.GetSideOfLine(location, originPoint, secondaryPoint);
            switch (side) {
                case NLMath.SideType.SAME_SIDE:
                    err = ThreePointPlane.ComputeElevationUsingThreePointPlane(location, originPoint, secondaryPoint, this.crossSlopePoint, this.surfaceOffsetType, this.surfaceOffsetValue);
                    break;
                default:
                    err = ThreePointPlane.ComputeElevationUsingThreePointPlane(location, originPoint, secondaryPoint, this.thirdPoint, this.surfaceOffsetType, this.surfaceOffsetValue);
                    break;
             }

            return err;
        }

        /// <summary>
        /// Get breakline
        /// </summary>
        public void GetBreakline(out NLLocation point1, out NLLocation point2) {
            if(crossSlopeCalcPlane != null) {
                crossSlopeCalcPlane.GetBreakline(out point1, out point2);
                return;
            }

            // Breakline ends are re-evaluated through GetDesignElevation so they include any
            // surface offset, not just the stored z values.
            double z = GetDesignElevation(originPoint);
            double z2 = GetDesignElevation(secondaryPoint);

            point1 = new NLLocation(originPoint.x, originPoint.y, z);
            point2 = new NLLocation(secondaryPoint.x, secondaryPoint.y, z2);
        }

        private bool ConvertOffsetPoint(NLLocation p1, NLLocation p2, NLLocation p3, double val, out NLLocation nlNewP1, out NLLocation nlNewP2, out NLLocation nlNewP3) {
            nlNewP3 = null;
            nlNewP2 = nlNewP3;
            nlNewP1 = nlNewP2;
            // Points that coincide in plan are nudged 0.0000001 in x so the cross product below
            // does not collapse to zero.
            if (p1.IsEqual2d(p2)) {
                p1 = new NLLocation(p1.x + 0.0000001, p1.y, p1.z);
            }

            if (p1.IsEqual2d(p3)) {
                p3 = new NLLocation(p3.x + 0.0000001, p3.y, p3.z);
            }

            if (p2.IsEqual2d(p3)) {
                p2 = new NLLocation(p2.x + 0.0000001, p2.y, p2.z);
            }

            NLLocation edge1 = p1 - p3;
            NLLocation edge2 = p2 - p3;
            // The normal is flipped to point upward, so a positive val always raises the face
            // whatever the point order.
            NLLocation normal = NLMath.CrossProduct3D(edge2, edge1);
            if (normal.z < 0.0) {
                normal *= -1.0;
            }

            if (normal.Length > 0.00000001) {
                normal = normal.GetNormal();
            }


            // Collinear input leaves a near-zero normal. In that case the method returns false and
            // all three outputs are null.
            if (normal.Length <= 0.00000001) {
                return false;
            }

            // Each point moves by val along the unit normal. For a flat triangle the normal is
            // (0,0,1), so val 0.5 raises every point by 0.5.
            nlNewP1 = p1 + normal * val;
            nlNewP2 = p2 + normal * val;
            nlNewP3 = p3 + normal * val;
            return true;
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
    }
}
