using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;


namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A derived design surface class that is backed by a VCL file pointed to by m_FileName.
    /// </summary>
    class VclDesignSurface : BaseDesignSurface
    {
        private const double InvalidGrade = -9.99e+27;

        private VclDocument m_VclDocument = null;

        public VclDesignSurface() : base() { }

        /// <summary>
        /// open the file based on the named filename.
        ///<param name="fileName">Input - file name to open.</param>
        ///<param name="internalObject">Input - the object that contains the design surface file to open.</param>
        ///<returns>true if file was opened, false otherwise</returns>
        ///</summary>
        public override bool OpenDesignSurfaceFile(string fileName, object internalObject)
        {
            this.Close();

            string extension = Path.GetExtension(fileName).ToLower(CultureInfo.InvariantCulture);
            if (extension != VclDocument.VclFileExtension)
            {
                return false;
            }

            if (!GCDocumentManager.Instance.IsVclSupportEnabled)
            {
                if (!GCDocumentManager.Instance.IsBNABuild)
                {
                    return false;
                }
            }

            // if we don't have the road module licensed, return false, because it needs the road module to proceed
            if (!GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Roading))
            {
                return false;
            }

            m_VclDocument = internalObject as VclDocument;

            m_FileName = fileName;

            return true;
        }

        /// <summary>close active design surface</summary>
        public override void Close()
        {
            m_FileName = "";
            if (m_VclDocument != null)
            {
                m_VclDocument = null;
            }
        }

        /// <summary>Returns true if a file has been loaded</summary>
        public override bool IsLoaded()
        {
            return (m_VclDocument != null);
        }

        /// <summary>
        /// Returns the contour interval based on the min/max elevation of a surface.
        /// </summary>
        public override double GetMinimumContourInterval()
        {
            double dMaxElev = 0.0;
            double dMinElev = 0.0;

            if (m_VclDocument != null)
            {
                m_VclDocument.GetMinMaxElev(ref dMinElev, ref dMaxElev);
            }

            return GetContourMinInterval(dMaxElev, dMinElev);
        }

        /// <summary>
        /// determine the thickness to the surface from the current path.
        ///<param name="location">Input- the location to find the grade for</param>
        ///<param name="offsetType">Input- the offset type (cut or fill)</param>
        ///<param name="grade">Output- the thickness to the surface</param>
        ///<returns>true if thickness retrieved, false otherwise</returns>
        ///</summary>
        public override bool GetThicknessToSurface(NLLocation location, SurfaceOffsetType offsetType, ref double grade)
        {
            grade = InvalidGrade;

            return false;
        }


        /// <summary>
        /// determine the grade from the surface for the specified location, offset type and distance..
        ///<param name="location">Input- the location to find the grade for</param>
        ///<param name="offsetType">Input- the offset type (cut or fill)</param>
        ///<param name="dOffset">Input- the distance offset</param>
        ///<param name="grade">Output- the grade value</param>
        ///<returns>true if grade retrieved, false otherwise</returns>
        ///</summary>
        public override bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade)
        {
            if (HasDesignSurface() == false) return false;

            if (NLConstants.IsMissingValue(dOffset)) dOffset = 0.0; // just to be safe
            if ((m_VclDocument != null) && 
                (m_VclDocument.GetGradeFromSurface(location, out grade)))
            {
                if ((NLConstants.IsMissingValue(grade) == false))
                {
                    grade += dOffset; // dOffset includes elevation
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the list of contour polylines for the surface.
        /// </summary>
        /// <param name="contours">the built list of polylines.</param>
        public override void GenerateSurfaceInPlanView(List<Brimeto.SCS900.Framework.Map.IMapPolyLine> contours)
        {
            if (HasDesignSurface() == false) return;

            if (m_VclDocument == null)
                return;

            DocumentContourGen og = new DocumentContourGen();

            og.GenerateContoursByDistance((double)MapOptionArgs.IntervalDesignContours.DoubleValue, 3);

            og.SetDocument(m_VclDocument);

            og.GetEdgeLines(contours);

            og.GetContours(contours);

            og.Reset();
        }

        /// <summary>
        /// Get the internal tin object.
        /// </summary>
        /// <returns>tin object</returns>
        public override object GetInternalTinObject()
        {
            if (m_VclDocument != null) return m_VclDocument.GetInternalObject();

            return null;
        }

        /// <summary>Returns true if road</summary>
        public override bool IsRoad()
        {
            return (m_VclDocument != null && m_VclDocument.IsRoad());
        }

        /// <summary>Returns true if TTM</summary>
        public override bool IsTTM()
        {
            return false;
        }

        public override bool GetDesignExtents(out NLExtents extent)
        {
            extent = null;
            return false;
        }

        public override bool GetDesignBoundary(List<NLLocation> boundary)
        {
            return false;
        }
    }
}
