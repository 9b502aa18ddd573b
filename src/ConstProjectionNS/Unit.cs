/*
 * Holds unit-setting enumerations and the record type codes. tOrder, tAngle, tDirection, tLength,
 * tTemperature and tPressure number their members from 1, so a default or zeroed field holds 0,
 * which matches no named member. tSCTypeCode gives every record an explicit number with gaps, so
 * its members can be reordered freely but never renumbered.
 */
namespace ConstProjectionNS
{
    #region enum decl
         /// <summary>
         /// Coordinate order: 1 puts north before east, 2 puts east before north, with elevation
         /// last in both.
         /// </summary>
         public enum tOrder
         {
             eN_E_Elev = 1,
             eE_N_Elev = 2
         }



         /// <summary>
         /// Angle units; 4 still measures in degrees and differs from 1 only in being shown as
         /// quadrant bearings.
         /// </summary>
         public enum tAngle
        {
            eDegrees = 1,
            eGons = 2,
            eMils = 3,
            eDegreesDisplayedAsQuadrantBearings = 4
        }

        /// <summary>
        /// Side choice, with 1 for right and 2 for left.
        /// </summary>
        public enum tDirection
        {
            eRight = 1,
            eLeft = 2
        }

        /// <summary>
        /// Length units; 2 and 3 keep eFeet and eUSFeet apart, so a switch over lengths must handle
        /// both feet members.
        /// </summary>
        public enum tLength
        {
            eMeters = 1,
            eFeet = 2,
            eUSFeet = 3
        }

        public enum tTemperature
        {
            eCelsius = 1,
            eFahrenheit = 2
        }

        public enum tPressure
        {
            eMmHg = 1,
            eInchMg = 2,
            eMBar = 3
        }

        /// <summary>
        /// Matches the typecode enum in DCDefs.h.
        ///   Recommend that we keep in sync if possible, as this makes for easy casts.
        /// </summary>
        public enum tSCTypeCode
        {
            /// <summary>
            /// Changing any number here breaks casts to and from the native type codes. The first
            /// ten codes run 0 to 9.
            /// </summary>
            eHDRRecord = 0,
            eINSTRRecord = 1,
            eSTNRecord = 2,
            eTRGETRecord = 3,
            eCOLRecord = 4,
            eATMOSRecord = 5,
            eSCALERecord = 6,
            eBKBRecord = 7,
            ePOSRecord = 8,
            eOBSRecord = 9,
            /// <summary>
            /// Codes resume at 36 after 9, leaving 10 to 35 unnamed; casting such a number gives an
            /// unnamed enum value rather than an error.
            /// </summary>
            eJOBRecord = 36,
            eREDRecord = 37,
            eSETRecord = 38,
            eNOTERecord = 39,
            /// <summary>
            /// eOLDGPS_POSITIONRecord (76) and eGPS_POSITIONRecord (222) are separate codes, so a
            /// match on one does not catch the other.
            /// </summary>
            eOLDGPS_POSITIONRecord = 76,
            eRoadHeaderRecord = 80,
            eRoadHorizontalHeaderRecord = 81,
            /// <summary>
            /// Road codes are split up: 80 and 81 here, then 108 to 117, 148 to 150, 331, and 399
            /// onward, so no single number range covers them.
            /// </summary>
            eRoadHorizontalPointRecord = 108,
            eRoadHorizontalStraightRecord = 109,
            eRoadHorizontalArcRLRecord = 110,
            eRoadHorizontalSpiralRecord = 111,
            eRoadVerticalHeaderRecord = 112,
            eRoadVerticalArcRecord = 113,
            eRoadVerticalParabolicRecord = 114,
            eRoadVerticalPointRecord = 115,
            eRoadCrossSectionRecordOld = 116,
            eRoadTemplateHeaderRecord = 117,
            eRoadApplySuperelevationRecord = 148, /* OBSOLETE AS FROM 6.00 REPLACED BY eExtendedStakeOutRoadDesignRecord */
            eRoadDefineSuperelevationRecord = 149, /* OBSOLETE AS FROM 6.00 REPLACED BY eExtendedStakeOutRoadDesignRecord */
            eRoadTemplateElementRecord = 150, /* OBSOLETE AS FROM 6.00 REPLACED BY eExtendedStakeOutRoadDesignRecord */
            ePROJECTION_ELLIPSOIDRecord = 152,
            eDATUMRecord = 153,
            eHORIZONTAL_ADJUSTRecord = 180,
            eVERTICAL_ADJUST_V3Record = 181,
            eGPS_V3_POSITIONRecord = 182,
            eGPS_REFERENCERecord = 183,  /* OBSOLETE AS FROM 7.00 REPLACED BY eEXTENDEDGPS_REFERENCERecord */
            eGPS_POS_VECTORRecord = 184,
            eEQUIP_V3Record = 185,
            eSURVEYRecord = 186,
            eGPS_ANTENNA_HEIGHTRecord = 187,
            /// <summary>
            /// QC codes are spread out: QC1 has three codes (188, 218 and 438), QC2 is 189 and QC3
            /// is 216.
            /// </summary>
            eQC1_V3Record = 188,
            eQC2Record = 189,
            eQC3Record = 216,
            eEQUIPMENTRecord = 217,
            eQC1Record = 218, /* OBSOLETE AS FROM 3.00 REPLACED BY eQC1_V3Record */
            eVERTICAL_ADJUSTRecord = 219,
            ePROJECTIONRecord = 220,
            eLOCAL_ELLIPSOIDRecord = 221,
            eGPS_POSITIONRecord = 222,
            eGPS_VECTORRecord = 223, /* OBSOLETE AS FROM 5.00 REPLACED BY eGPS_V3_POSITIONRecord */
            eLOCAL_POSITIONRecord = 224,
            eGRID_POSITIONRecord = 225,
            eGROUND_VECTORRecord = 252,
            eINITIALISATIONRecord = 253,
            ePOST_PROCESSRecord = 254,
            eRTK_REFERENCERecord   = 255,  /* OBSOLETE AS FROM 4.00 REPLACED BY eGPS_POS_VECTORRecord  */
            /// <summary>
            /// 256 is the first code above 255, so from here on a type code no longer fits in one
            /// byte.
            /// </summary>
            eDATUMGridRecord = 256,
            eINSTR75Record = 257,
            eTARGET77Record = 259,
            eCOGO_SETTINGSRecord = 260,
            eOBS79Record = 261,    /* OBSOLETE AS FROM 7.99 USE eGROUND_OBSERVATIONRecord  */

            eGROUND_OBSERVATIONRecord = 288,
            eVERTICAL_ADJUSTV650Record = 289,
            eSURVEY_EVENTRecord = 290,  
            eROAD_HALIGNRecord = 292,  /* OBSOLETE AS FROM 7.99 USE eExtendedStakeOutRoadDesignRecord  */
            eLASER_OBSRecord = 293,   /* OBSOLETE AS FROM 7.99 USE eLASER_TargetRecord */
            eLASER_HeightRecord = 294,/* OBSOLETE AS FROM 7.99 USE eLASER_TargetRecord eLASER_BaseRecord */
            eFEATURERecord = 295,
            /// <summary>
            /// Attribute codes jump from 297 to 324, leaving the numbers between them unnamed.
            /// </summary>
            eATTRIB_REALRecord = 296,
            eATTRIB_STRINGRecord = 297,
            eATTRIB_DATERecord = 324,
            eATTRIB_TIMERecord = 325,
            eATTRIB_MENURecord = 326,
            eLASER_BaseRecord = 327,
            eLASER_TargetRecord = 328,
            eFEATURE_FILERecord = 329,
            eATTRIB_FILERecord = 330,
            eRoadTemplateBatterRecord = 331,  /* OBSOLETE AS FROM 6.00 REPLACED BY eExtendedStakeOutRoadDesignRecord */
            /// <summary>
            /// Design codes run point, linear, DTM, slope, road from 360. Delta codes follow from
            /// 365 in the same order, with point split into grid and polar deltas, and road deltas
            /// sit apart at 396.
            /// </summary>
            eStakeOutPointDesignRecord = 360,
            eStakeOutLinearDesignRecord = 361,
            eStakeOutDTMDesignRecord = 362,
            eStakeOutSlopeDesignRecord = 363,
            eStakeOutRoadDesignRecord = 364, /* OBSOLETE AS FROM 7.99 USE eExtendedStakeOutRoadDesignRecord */
            eStakeOutPointGridDeltasRecord = 365,
            eStakeOutPointPolarDeltasRecord = 366,
            eStakeOutLinearDeltasRecord = 367,
            eStakeOutDTMDeltasRecord = 368,
            eStakeOutSlopeDeltasRecord = 369,
            eStakeOutRoadDeltasRecord = 396, /* OBSOLETE AS FROM 7.99 USE eExtendedStakeOutRoadDeltasRecord  */
            eGpsCALIBRecord = 397,   /* OBSOLETE AS FROM 4.00 NOT USED ANYMORE */
            eResectionPointRecord = 398,
            eRoadHorizontalArcALRecord = 399,
            eRoadHorizontalArcRARecord = 400,
            eRoadTemplateDistanceDeltaRecord = 401,
            eLONGFeatureCode = 402,
            eMatchedObservationsRecord = 403,  /* OBSOLETE AS FROM 4.00 */
            eRoadVAsymmetricParabolicRecord = 404,
            eRoadApplyTemplateRecord = 405,
            eTraverseOrientationRecord = 432,
            eTraversePointRecord = 433,
            eCloseAdjustmentResultsRecord = 434,
            eTraverseOptionsRecord = 435,
            eMeanTurnedAngleRecord1 = 436,
            eMeanTurnedAngleRecord2 = 437,
            eQC1_V75Record = 438,
            eInstrumentPrecisionsRecord = 439,
            eCoordSystemRecord = 440,
            /* NEW 6.00 */   
            eExtendedStakeOutRoadDesignRecord = 441,
            /* NEW 6.50 */   
            eExtendedPROJECTIONRecord = 468,
            eStakeOutRoadTemplateDeltaRecord = 469,
            eATMOSv75Record = 470,
            eExtendedStakeOutRoadDeltasRecord = 471,
            eExtendedCOGO_SETTINGSRecord = 472,
            eLocalSiteRecord = 473,
            /* NEW 6.73 */   
            eLineRecord = 474,
            eCircularCurveRecord = 475,
            /// <summary>
            /// 476 is the highest record code; eNullRecord, listed after it, takes 477.
            /// </summary>
            eProjectionShiftGridRecord = 476,
    
        /* Last entry */
            eNullRecord = 477
            
        
        };

      #endregion  
}
