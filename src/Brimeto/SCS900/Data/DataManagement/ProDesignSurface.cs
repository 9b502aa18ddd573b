using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Brimeto.Notelib;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.ProData;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A derived design surface class that is backed by a a pro file pointed to by m_FileName.
    /// </summary>
    class ProDesignSurface : BaseDesignSurface
    {
        private const double InvalidGrade = -9.99e+27;

        private ProDocument m_ProDocument = null;

        public ProDesignSurface() : base() { }

        /// <summary>
        /// open the file based on the named filename.
        ///<param name="fileName">Input - file name to open.</param>
        ///<param name="internalObject">Input - the object that contains the design surface file to open.</param>
        ///<returns>true if Sxx was opened, false otherwise</returns>
        ///</summary>
        public override bool OpenDesignSurfaceFile(string fileName, object internalObject)
        {
            this.Close();

            string extension = Path.GetExtension(fileName).ToLower(CultureInfo.InvariantCulture);
            if (extension != ProDocument.ProFileExtension)
            {
                return false;
            }

            // if we don't have the road module licensed, return false, because it needs the road module.
            if (GCDocumentManager.Instance.Application.VerifyLicensedForModule(SCS900AppModules.Roading) == false)
            {
                return false;
            }

            m_ProDocument = internalObject as ProDocument;

            m_FileName = fileName;

            return true;
        }

        /// <summary>close active design surface</summary>
        public override void Close()
        {
            m_FileName = "";
            if (m_ProDocument != null)
            {
                m_ProDocument = null;
            }
        }

        /// <summary>Returns true if a file has been loaded</summary>
        public override bool IsLoaded()
        {
            return (m_ProDocument != null);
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
        ///<param name="dOffset">Input- the horiz distance offset offset</param>
        ///<param name="grade">Output- the grade value</param>
        ///<returns>true if grade retrieved, false otherwise</returns>
        ///</summary>
        public override bool GetGradeFromSurface(NLLocation location, SurfaceOffsetType offsetType, double dOffset, ref double grade)
        {
            if (HasDesignSurface() == false) return false;

            if (NLConstants.IsMissingValue(dOffset)) dOffset = 0.0; // just to be safe
            if ((m_ProDocument != null) &&
                (m_ProDocument.GetGradeFromSurface(location, dOffset, offsetType, out grade)))
            {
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
          // no pro file support
        }

        /// <summary>
        /// Get the internal tin object.
        /// </summary>
        /// <returns>tin object</returns>
        public override object GetInternalTinObject()
        {
            // can't return internal object. If it's GetFileData that's used to tin the new design surface will have no roadstyles.

            return null;
        }

        /// <summary>Returns true if road</summary>
        public override bool IsRoad()
        {
            if (m_ProDocument != null)
            {
                return (true);
            }

            return false;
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

        /// <summary>
        /// Returns the contour interval based on the min/max elevation of a surface.
        /// </summary>
        public override double GetMinimumContourInterval()
        {
            return InvalidGrade;
        }
    }
}
