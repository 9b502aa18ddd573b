using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement {
    /// <summary>
    /// Definition of level plane. 
    /// Level plane is defined by simple elevation
    /// </summary>
    public class LevelPlane : IPlane {
        private double elevation;
        private double offsetDistance;
        public PLANETYPE planeType { get; set; }
        private SurfaceOffsetType offsetType;

        /// <summary>
        /// Constructor for level plane
        /// </summary>
        /// <param name="dElevation">Plane elevation</param>
        public LevelPlane(double dElevation) {
            planeType = PLANETYPE.PLANE_ELEDIF;
            elevation = dElevation;
        }

        /// <summary>
        /// Initialization. Reserved for future use.
        /// </summary>
        public void Init () {
        }

        /// <summary>
        /// Compute cut/fill for LevelPlane.
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <returns>Cut/fill amount.</returns>
        public double ComputeCutFill(NLLocation location) {
            // A positive result means the measured point is above the design surface plus offset
            // (cut), and a negative one means fill. The offset is always added as a plain vertical
            // shift here.
            return location.z - (elevation + offsetDistance);
        }

        /// <summary>
        /// Compute design elevation for LevelPlane
        /// </summary>
        /// <param name="location">Location of query point.</param>
        /// <returns>Design elevation.</returns>
        public double GetDesignElevation(NLLocation location) {
            // The query location is never used, so every point gets the same elevation. For
            // example, elevation 100.0 with offset 0.2 gives 100.2.
            return elevation + offsetDistance;
        }

        /// <summary>
        /// Set surface offset value.
        /// </summary>
        /// <param name="dOffset">Surface offset value.</param>
        public void SetOffsetValue(double dOffset) {
            offsetDistance = dOffset;
        }

        /// <summary>
        /// Set surface offset type.
        /// </summary>
        /// <param name="type">Surface offset type.</param>
        public void SetOffsetType(SurfaceOffsetType type) {
            offsetType = type;
        }
    }
}
