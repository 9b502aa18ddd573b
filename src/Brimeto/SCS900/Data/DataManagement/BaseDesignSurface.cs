/*
 * Holds the behaviour shared by design surfaces, with the format-specific loading, queries and
 * contouring left to subclasses. The shared code works out a minimum contour interval from an
 * elevation range and the survey unit setting, and it derives a display name from the loaded
 * file's path. A road or measurement setting chooses the offset type and offset for the simple
 * grade query, which then calls the subclass overload. Base versions of the triangle and elevation
 * queries report failure so that subclasses can supply the data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
    public abstract class BaseDesignSurface : INLFormattableSmartString, IDesignSurface, IContourGenerator
    {
        protected const int MIN_CONTOUR_INTERVAL_COUNT = 2;
        /// <summary>
        /// Divisor for the elevation range, so the first interval guess splits the surface into
        /// about twenty bands.
        /// </summary>
        protected const int MAX_CONTOUR_INTERVAL_COUNT = 20;
        protected const double CONTOUR_INTERVAL_METER_BASE = 0.05;
        protected const double CONTOUR_INTERVAL_FEET_BASE = 0.1;
        /// <summary>
        /// Path of the loaded design file, which GetDesignName and GetDesignFilename read.
        /// </summary>
        protected string m_FileName;

        public BaseDesignSurface()
        {
        }

        /// <summary>
        /// Divides the range by twenty, snaps the result to a multiple of the unit base in user
        /// units and returns it in meters. For example, with meters and a 10 m range, 0.5 snaps to
        /// 0.5, but a 0.4 m range gives 0.02, which rounds to 0 and falls back to the 0.05 m base.
        /// </summary>
        protected double GetContourMinInterval(double dMaxElev, double dMinElev)
        {
            SurveyUnits eUnits;

            
            double prct = (dMaxElev - dMinElev) / MAX_CONTOUR_INTERVAL_COUNT;
            double interval = prct;
            eUnits = (SurveyUnits)OpenWOWorkflowArgs.SurveyUnit.IntValue;
            double baseInterval = eUnits == SurveyUnits.Meters ? CONTOUR_INTERVAL_METER_BASE : 
                                                                CONTOUR_INTERVAL_FEET_BASE;
            interval = NLConvert.UserUnitsToMeters(Round4(NLConvert.MetersToUserUnits(interval, eUnits), baseInterval), eUnits);

            // A small or empty range rounds to zero, so the unit base itself is used so that the
            // interval is never zero.
            if (interval == 0.0)
            {
                interval = NLConvert.UserUnitsToMeters(baseInterval, eUnits);
            }
            return interval;
        }

        /// <summary>
        /// Rounds to the nearest whole multiple with Math.Round, whose default sends midpoints to
        /// the even value, and returns 0 when the multiple is 0.
        /// </summary>
        private double Round4(double value, double multiple)
        {
            return multiple == 0 ? 0 : Math.Round(value * (1.0 / multiple)) * multiple;
        }
        public bool HasDesignSurface()
        {
            return IsLoaded();
        }

        public override string ToString()
        {
            return GetDesignName();
        }

        /// <summary>
        /// Returns the name of the folder that holds the design file, not the file name. It returns
        /// an empty string when no surface is loaded.
        /// </summary>
        public string GetDesignName()
        {
            if (HasDesignSurface())
            {
                string[] fileNodes = Path.GetDirectoryName(m_FileName).Split(new char[] { Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar });
                if (fileNodes.Length > 0)
                {
                    return fileNodes[fileNodes.Length - 1];
                }
            }
            return "";
        }

        public string GetDesignFilename()
        {
            return m_FileName;
        }

        public abstract double GetMinimumContourInterval();

        public abstract bool OpenDesignSurfaceFile(string fileName, object internalObject);
        public abstract bool IsLoaded();
        public abstract void Close();
        public abstract bool GetThicknessToSurface(NLLocation location, SurfaceOffsetType offsetType, ref double grade);

        /// <summary>
        /// When a road design is active, the road offset type and subgrade come from the road
        /// stakeout settings. Otherwise they come from the measurement settings.
        /// </summary>
        public bool GetGradeFromSurface(NLLocation location, ref double grade)
        {
            return GetGradeFromSurface(location,
                (SurfaceOffsetType)(SCS900ShapeObjectDB.Instance.IsRoadDesign() ? StakeoutRoadSettingWorkflowArgs.RoadOffsetType.IntValue : MeasurementSettingWorkflowArgs.SurfaceOffsetType.IntValue),
                SCS900ShapeObjectDB.Instance.IsRoadDesign() ? StakeoutRoadSettingWorkflowArgs.RoadSubgrade.DoubleValue : MeasurementSettingWorkflowArgs.SurfaceOffset.DoubleValue, ref grade);
        }

        public NLSmartString ToSmartString()
        {
            return NLSmartString.FromFixedText(ToString());
        }

        public abstract bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade);
        public abstract void GenerateSurfaceInPlanView(List<IMapPolyLine> contours);
        public abstract object GetInternalTinObject();
        public abstract bool IsRoad();
        public abstract bool IsTTM();
        public abstract bool GetDesignExtents(out NLExtents extent);
        public abstract bool GetDesignBoundary(List<NLLocation> boundary);

        /// <summary>
        /// Base version with no triangle data. Callers must check the false return before using the
        /// null outputs.
        /// </summary>
        public virtual bool GetTriangles(out Dictionary<uint, NLLocation> vertexDict, out List<ushort> indices, out NLExtents extents)
        {
            vertexDict = null;
            indices = null;
            extents = null;
            return false;
        }

        /// <summary>
        /// Base version that sets both outputs to the missing value and returns false.
        /// </summary>
        public virtual bool GetMinMaxElev(out double dMinElev, out double dMaxElev)
        {
            dMinElev = NLConstants.MissingDoubleValue;
            dMaxElev = NLConstants.MissingDoubleValue;
            return false;
        }
    }
}
