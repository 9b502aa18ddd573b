using System;

namespace ConstProjectionNS
{
    /// <summary>
    /// Enumerates projection types
    /// </summary>
    [Flags]
    public enum eDcCoordSystemOption
    {
        /// <summary>
        /// No projection
        /// </summary>
        csNone = 1,  
        /// <summary>
        /// Scale only
        /// </summary>
        csScaleOnly = 2,
        /// <summary>
        /// User defined
        /// </summary>
        csKeyedIn = 3,
        /// <summary>
        /// Chosen from the library
        /// </summary>
        csChosenFromLibrary = 4
    }

    /// <summary>
    /// Point Classification
    /// </summary>
    public enum eDcPointClass
    {
        /// <summary>
        /// Unknown
        /// </summary>
        pcUnknown = ((int)'0'),
        /// <summary>
        /// Design
        /// </summary>
        pcNormal = ((int)'1'),
        /// <summary>
        /// Control
        /// </summary>
        pcControl = ((int)'2'),
        /// <summary>
        /// AsBuilt
        /// </summary>
        pcAsBuilt = ((int)'3'),
        /// <summary>
        /// Check
        /// </summary>
        pcCheck = ((int)'4'),
        /// <summary>
        /// BackSight
        /// </summary>
        pcBacksight = ((int)'5'),
        /// <summary>
        /// Deleted Design
        /// </summary>
        pcDeletedNormal = ((int)'6'),
        /// <summary>
        /// Deleted Control
        /// </summary>
        pcDeletedControl = ((int)'7'),
        /// <summary>
        /// Deleted AsBuilt
        /// </summary>
        pcDeletedAsBuilt = ((int)'8'),
        /// <summary>
        /// Deleted Check
        /// </summary>
        pcDeletedCheck = ((int)'9'),
        /// <summary>
        /// Deleted BackSight
        /// </summary>
        pcDeletedBackSight = ((int)':'),
        /// <summary>
        /// Global (control list) point, grid position, epoch known
        /// </summary>
        Global_point_grid_epoch_known = ((int)';'),
        /// <summary>
        /// Local point, grid position, epoch known
        /// </summary>
        Local_point_grid_epoch_known = ((int)'<'),
        /// <summary>
        /// Control point, grid position, epoch missing
        /// </summary>
        Control_point_grid_epoch_missing = ((int)'='),
    }

    /// <summary>
    /// Enumerates projection types
    /// </summary>
    public enum eDcProjectionType
    {
        /// <summary>
        /// No projection
        /// </summary>
        pjNoProjection = ((int)'1'),
        /// <summary>
        /// Plane Projection
        /// </summary>
        pjPlane = ((int)'2'),
        /// <summary>
        /// Transverse Mercator
        /// </summary>
        pjTransverseMercator = ((int)'3'),
        /// <summary>
        /// Mercator
        /// </summary>
        pjMercator = ((int)'4'),
        /// <summary>
        /// Lambert Conical Projection
        /// </summary>
        pjLambertConic1 = ((int)'5'),
        /// <summary>
        /// Lambert Tangential
        /// </summary>
        pjLambertConic2 = ((int)'6'),
        /// <summary>
        /// New Zealand Map Grid
        /// </summary>
        pjNewZealandMapGrid = ((int)'7'),
        /// <summary>
        /// Rectangular Skew Orthomorphic 
        /// </summary>
        pjRSO = ((int)'8'),
        /// <summary>
        /// Cassini-Soldner (GB, Ireland, Africa)
        /// </summary>
        pjCassiniSoldner = ((int)'9'),
        /// <summary>
        /// Oblique Stereographic (Old)
        /// </summary>
        pjObliqueStereographic = ((int)':'),
        /// <summary>
        /// Oblique Stereographic (Old)
        /// </summary>
        pjRDStereographic = ((int)';'),
        /// <summary>
        /// Universal Polar Stereographic (North)
        /// </summary>
        pjUPSNorth = ((int)'<'),
        /// <summary>
        /// Universal Polar Stereographic (South)
        /// </summary>
        pjUPSSouth = ((int)'='),
        /// <summary>
        /// No projection grid, only scale
        /// </summary>
        pjScaleOnly = ((int)'>'),
        /// <summary>
        /// Oblique Mercator
        /// </summary>
        pjObliqueMercatorAngle = ((int)'?'),
        /// <summary>
        /// Oblique Conformal (Cylindrical)
        /// </summary>
        pjObliqueConformalCylindrical = ((int)'@'),
        /// <summary>
        /// Polar Stereographic
        /// </summary>
        pjPolarStereographic = ((int)'A'),
        /// <summary>
        /// Albers Equal Area Conic
        /// </summary>
        pjAlbersEqualAreaConic = ((int)'B'),
        /// <summary>
        /// Krovak
        /// </summary>
        pjKrovak = ((int)'C'),
        /// <summary>
        /// UK National Grid
        /// </summary>
        pjUKNationalGrid = ((int)'D'),
        /// <summary>
        /// Denmark
        /// </summary>
        pjDenmark = ((int)'E'),
        /// <summary>
        /// HungarianEOV
        /// </summary>
        pjHungarianEOV = ((int)'F'),
        /// <summary>
        /// Stereographic Double (POSLAN)
        /// </summary>
        pjStereographicDouble = ((int)'G'),
    }

    /// <summary>
    /// Enumeration of origin center options
    /// </summary>
    public enum eOriginCenter
    {
        /// <summary>
        /// Origin Center
        /// </summary>
        ocEquator = ((int)'1'),
        /// <summary>
        /// Grid Center
        /// </summary>
        ocProjectionCenter = ((int)'2')
    }

    /// <summary>
    /// Enumeration of projection areas
    /// </summary>
    public enum eProjectionArea
    {
        /// <summary>
        /// No area
        /// </summary>
        paNone = ((int)'1'),
        /// <summary>
        /// Zeeland
        /// </summary>
        paZeeland = ((int)'2'),
        /// <summary>
        /// Jutland
        /// </summary>
        paJutland = ((int)'3'),
        /// <summary>
        /// Bornholm
        /// </summary>
        paBornholm = ((int)'4')
    }

    /// <summary>
    ///  Enumeration of adjustment options
    /// </summary>
    public enum eVerticalAdjustment
    {
        /// <summary>
        /// Inclined plane
        /// </summary>
        vaInclinedPlane = ((int)'1'),
        /// <summary>
        /// Geoid Model
        /// </summary>
        vaGeoidModel = ((int)'2'),
        /// <summary>
        /// Both
        /// </summary>
        vaBoth =  ((int)'3')
    };
}
