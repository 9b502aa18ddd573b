using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Brimeto.SCS900.Base;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.VclData;
using Brimeto.SCS900.Data.DxfData;

using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    #region DB Extensions

    /// <summary>
    /// Extends the SCS900 Framework shape object database (IShapeObjectDB) with
    /// additional functionality required by the SCS900 core software
    /// </summary>
    public partial class SCS900ShapeObjectDB : IShapeObjectDB
    {
        #region Public Methods

        /// <summary>
        /// Retrieves the earliest created road with the given name from the job database
        /// </summary>
        /// <param name="name">Name of the road</param>
        /// <returns>Road if found, else Null</returns>
        public IGCPolyline GetRoadByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (IGCPolyline polyline in this.store.Polylines)
            {
                if (polyline.Type == PolylineType.Road)
                {
                    if (string.Compare(polyline.ToString(), name, true) == 0)
                        return polyline;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the earliest created line with the given name from the job database
        /// </summary>
        /// <param name="name">Name of the line</param>
        /// <returns>Line if found, else Null</returns>
        public IGCPolyline GetLineByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            object description;
            foreach (IGCPolyline polyline in this.store.Polylines)
            {
                if ((!(polyline is GCJobPolyline)))
                    continue;

                description = polyline[PolylineAttributes.Description];
                if ((description != null))
                {
                    if ((name.Equals(description as string, System.StringComparison.InvariantCultureIgnoreCase)))
                        return polyline;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if the specified name is a valid SCS900 point name
        /// </summary>
        /// <param name="name">Name to validate</param>
        /// <param name="allowStkPtNames">Determins if stakeable point names are allowed</param>
        /// <returns>True = Valid, false = Invalid</returns>
        /// <remarks>
        /// Empty names are invalid.
        /// Max point name length: When allowStkPtNames = false, 15 characters.
        /// When allowStkPtNames = true, 16 characters
        /// </remarks>
        public bool IsValidPointName(string name, bool allowStkPtNames)
        {
            // Check length limit
            if (name.Length > STAKEABLE_POINT_NAME_LENGTH + 1)
                return false;

            if (name.Length <= 0)
                return false;

            // Check point name length
            if (allowStkPtNames == false)
            {
                // Without stakeable point names the shorter name limit
                // needs to be enforced
                if (name.Length > STAKEABLE_POINT_NAME_LENGTH)
                    return false;
            }

            char[] nameAsCharArray = name.ToCharArray();
            char c;
            for (int i = 0; (i <= (nameAsCharArray.Length - 1)); i++)
            {
                c = nameAsCharArray[i];

                if ((char.IsLetterOrDigit(c) == true))
                    continue;
                else if ((System.Array.IndexOf(SCS900ShapeObjectDB.invalidPointChars, c) != -1))
                    continue;
                // Stakeable point names may also contain the separator character
                else if ((allowStkPtNames == true) && (c == SCS900ShapeObjectDB.defaultSeparator))
                    continue;
                else
                    return false;
            }

            return true;
        }

        private bool HasValidNameCharacters(string name, int maxLength, char[] allowedChars)
        {
            if (name.Length > maxLength)
            {
                return false;
            }
            if (name.Length <= 0)
            {
                return false;
            }
            char ch;
            char[] nameChars = name.ToCharArray();
            for (int index = 0; index <= nameChars.Length - 1; index++)
            {
                ch = nameChars[index];
                if (char.IsLetter(ch) || char.IsNumber(ch))
                {
                    continue;
                }
                else if (System.Array.IndexOf(allowedChars, ch) != -1)
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if a name is a valid SCS900 road alignment name (based on a 17 character limit)
        /// </summary>
        /// <param name="name">Name to validate</param>
        /// <returns>True = Valid, false = Invalid</returns>
        public bool IsValidRoadAlignmentName(string name)
        {
            return HasValidNameCharacters(name, ALIGNMENT_NAME_LENGTH, invalidRoadChars);
        }

        /// <summary>
        /// Determines if a name is a valid SCS900 road alignment name (based on a 16 character limit)
        /// </summary>
        /// <param name="name">Name to validate</param>
        /// <returns>True = Valid, false = Invalid</returns>
        public bool IsValidRoadName(string name)
        {
            return HasValidNameCharacters(name, ROAD_NAME_LENGTH, invalidRoadChars);
        }

        /// <summary>
        /// Retrieves the next available line name starting at the name specified
        /// </summary>
        /// <param name="startAt">Name to start at (eg: 2, Road 2, 1B12, etc.)</param>
        /// <returns>Next avaiable point name</returns>
        /// <remarks>User visible line names are stored in the job database as part of a GCJobPolyline's description</remarks>
        public string GetNextAvailableLineName(string startAt)
        {
            startAt = (startAt == null ? "" : startAt);

            string nextAvailableLineName = startAt;

            if (nextAvailableLineName.Length == 0)
            {
                // Check the database for the highest/last numbered line
                IGCPolyline lastPolyline = GetLastStoredJobPolyline();
                IGCPolyline evaluatedPolyline = lastPolyline;
                if ((evaluatedPolyline != null))
                {
                    // Always use the most recently created line name regardless of its type
                    if ((evaluatedPolyline[PolylineAttributes.Description] != null))
                    {
                        nextAvailableLineName = evaluatedPolyline[PolylineAttributes.Description]
                            .ToString();
                    }
                }
            }

            // If no name retrieved from database then use default
            if ((nextAvailableLineName.Length == 0))
                nextAvailableLineName = FirstDefaultLineName;

            while ((GetLineByName(nextAvailableLineName) != null))
            {
                nextAvailableLineName = IncrementNameSuffix(nextAvailableLineName, FirstDefaultLineName, 16);
            }

            return nextAvailableLineName;
        }

        /// <summary>
        /// Retrieves the next available point name starting at the name specified
        /// </summary>
        /// <param name="startAt">Name to start at (eg: 2, point 2, 1B12, etc.)</param>
        /// <returns>Next avaiable point name</returns>
        /// <remarks>User visible point names are part of a point's attributes in the job database</remarks>
        public string GetNextAvailablePointName(string startAt)
        {
            startAt = (startAt == null ? "" : startAt);

            string nextAvailablePointName = startAt;

            // If start point name is not specified then check the database for 
            // the highest/last numbered point and use it as the start point name
            if ((nextAvailablePointName.Length == 0))
            {
                IGCPoint lastPoint = this.store.LastPoint();
                IGCPoint evaluatedPoint = lastPoint;

                if ((evaluatedPoint != null))
                {
                    if ((evaluatedPoint[PointAttributes.Name] != null))
                    {
                        nextAvailablePointName = evaluatedPoint[PointAttributes.Name].ToString();
                    }
                }
            }

            // If no name retrieved from database then use default
            if (nextAvailablePointName.Length == 0)
                nextAvailablePointName = FirstDefaultPointName;

            while ((GetPointByName(nextAvailablePointName) != null))
            {
                nextAvailablePointName = IncrementNameSuffix(nextAvailablePointName, FirstDefaultPointName, 16);
            }

            return nextAvailablePointName;
        }

        /// <summary>
        /// Given a point name it will return that name incremented by one
        /// </summary>
        /// <param name="start">Starting point name</param>
        /// <returns>Point name incremented by one</returns>
        public string IncrementPointName(string start)
        {
            return IncrementNameSuffix(start, FirstDefaultPointName, 16);
        }

        /// <summary>
        /// Retrieves the next available DXF arc name starting at the name specified
        /// </summary>
        /// <param name="startAt">Name to start at (eg: 2, arc 2, 1B12, etc.)</param>
        /// <returns>Next available DXF arc name</returns>
        /// <remarks>User visible DXF arc name are part of an arc's attributes in the database</remarks>
        public string GetNextAvailableDxfArcName(string startAt)
        {
            string nextAvailableArcName = startAt;
            if (((string.IsNullOrEmpty(nextAvailableArcName)) == true))
            {
                nextAvailableArcName = FirstDefaultArcName;
            }

            while ((DoesDxfArcNameExist(nextAvailableArcName) == true))
            {
                nextAvailableArcName = IncrementNameSuffix(nextAvailableArcName, FirstDefaultArcName, 16);
            }

            return nextAvailableArcName;
        }

        /// <summary>
        /// Retrieves the next available DXF circle name starting at the name specified
        /// </summary>
        /// <param name="startAt">Name to start at (eg: 2, circle 2, 1B12, etc.)</param>
        /// <returns>Next available DXF circle name</returns>
        /// <remarks>User visible DXF circle name are part of an circle's attributes in the database</remarks>
        public string GetNextAvailableDxfCircleName(string startAt)
        {
            string nextAvailableCircleName = startAt;
            if (((string.IsNullOrEmpty(nextAvailableCircleName)) == true))
            {
                nextAvailableCircleName = FirstDefaultCircleName;
            }

            while ((DoesDxfCircleNameExist(nextAvailableCircleName) == true))
            {
                nextAvailableCircleName = IncrementNameSuffix(nextAvailableCircleName, FirstDefaultCircleName, 16);
            }

            return nextAvailableCircleName;
        }

        /// <summary>
        /// Determines if an arc with a specific name exists in the open DXF file or not
        /// </summary>
        /// <param name="sName">Arc name</param>
        /// <returns>True = Exists, false = doesn't exist</returns>
        public bool DoesDxfArcNameExist(string sName)
        {
            if ((dxfArcDocument == null))
            {
                return false;
            }
            else
            {
                foreach (string name in dxfArcDocument.GetArcNames())
                {
                    if ((sName.Equals(name, System.StringComparison.InvariantCultureIgnoreCase) == true))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Determines if a circle with a specific name exists in the open DXF file or not
        /// </summary>
        /// <param name="sName">Circle name</param>
        /// <returns>True = Exists, false = doesn't exist</returns>
        public bool DoesDxfCircleNameExist(string sName)
        {
            if ((dxfCircleDocument == null))
            {
                return false;
            }
            else
            {
                foreach (string name in dxfCircleDocument.GetCircleNames())
                {
                    if ((sName.Equals(name, System.StringComparison.InvariantCultureIgnoreCase) == true))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Increments the numeric portion at the end of a name by 1
        /// </summary>
        /// <param name="name">Name to increment</param>
        /// <param name="defaultName">Default name to return if the current name is NULL or an empty string</param>
        /// <param name="maxLength">Maximum length of the resulting name</param>
        /// <returns>The name with the numeric portion of the name incremented by 1</returns>
        private string IncrementNameSuffix(string name, string defaultName, int maxLength)
        {
            if (string.IsNullOrEmpty(name))
                return defaultName;

            int digitStart = name.Length - 1;
            if (!char.IsDigit(name[digitStart]))
            {
                // No numeric part yet, so start one
                name = name + StringXorCodec.ApplyXor("", 63083);
                digitStart++;
            }
            else
            {
                // Find the start of the numeric part of the name
                while (digitStart >= 0 && char.IsDigit(name[digitStart]))
                    digitStart--;

                digitStart++;
            }

            ulong n;
            try
            {
                n = UInt64.Parse(name.Substring(digitStart));
            }
            catch (Exception)
            {
                n = 0;
            }

            string pre = name.Substring(0, digitStart);
            string numPart;

            // Wrap around if incrementing would cause a numeric overflow
            if ((n == UInt64.MaxValue))
                n = 1;
            else
                n++;

            int digitCount = name.Length - digitStart;
            numPart = n.ToString(StringXorCodec.ApplyXor("", 60223));

            if ((numPart.Length > maxLength))
            {
                numPart = StringXorCodec.ApplyXor("", 59904);
            }

            if ((pre.Length + numPart.Length > maxLength))
            {
                // If we have gone beyond the max name length then truncate the prefix
                // by the amount needed
                pre = pre.Substring(0, maxLength - numPart.Length);
            }

            return (pre + numPart);
        }

        /// <summary>
        /// Sets the specified attribute on the specified line to the specified object value
        /// </summary>
        /// <param name="lineObj">Polyline to modify</param>
        /// <param name="attribute">Attribute to set</param>
        /// <param name="attrObj">New attribute value</param>
        /// <returns>True = Success, false = Failure</returns>
        /// <remarks>This method was created to ensure the staked line data map is always up to date</remarks>
        public bool SetPolylineAttributeValue(IGCPolyline lineObj, ShapeAttribute attribute, object attrObj)
        {
            if (lineObj == null)
                return false;
            if (attribute.ClassType != attrObj.GetType())
                return false;

            if ((lineObj.OwnerDocument.SetAttributeValue(lineObj, attribute, attrObj) == false))
                return false;

            GCJobPolyline gcLineObj = lineObj as GCJobPolyline;

            if (gcLineObj != null)
            {
                if (this.store.JobPolyline == null)
                {
                    if ((gcLineObj[PolylineAttributes.DataGroup] as jobDataGroup?) == jobDataGroup.StakedLines)
                        this.store.JobPolyline = gcLineObj;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the specified attribute on the specified shape object to the specified value
        /// </summary>
        /// <param name="shapeObj">Shape object to modify</param>
        /// <param name="attribute">Attribute to set</param>
        /// <param name="attrObj">New attribute value</param>
        /// <returns>True = Success, false = Failure</returns>
        public bool SetAttributeValue(IGCShapeObject shapeObj, ShapeAttribute attribute, object attrObj)
        {
            if ((shapeObj == null))
                return false;
            if ((attribute.ClassType != attrObj.GetType()))
                return false;

            return shapeObj.OwnerDocument.SetAttributeValue(shapeObj, attribute, attrObj);
        }

        /// <summary>
        /// Creates an attribute map containing all attributes the specified shape object has values for
        /// </summary>
        /// <param name="shapeObj">Shape object</param>
        /// <returns>Attribute map</returns>
        public IShapeAttributeMap CreateAttributeMap(IGCShapeObject shapeObj)
        {
            if ((shapeObj == null))
                return null;

            return shapeObj.OwnerDocument.CreateAttributeMap(shapeObj);
        }

        /// <summary>
        /// Sets the attributes on the specified shape object to the values found in the specified attribute map
        /// </summary>
        /// <param name="shapeObj">Sape object</param>
        /// <param name="attrMap">Table of attribute, value pairs</param>
        /// <returns>True = Success, false = Failure</returns>
        public bool SetAttributeValues(IGCShapeObject shapeObj, IShapeAttributeMap attrMap)
        {
            if ((shapeObj == null))
                return false;

            return shapeObj.OwnerDocument.SetAttributeValues(shapeObj, attrMap);
        }

        /// <summary>
        /// Removes the specified attrbiute from the specified shape object
        /// </summary>
        /// <param name="shapeObj">Shape object</param>
        /// <param name="attribute">Attribute to remove</param>
        /// <returns>True = Success, false = Failure</returns>
        public bool RemoveAttribute(IGCShapeObject shapeObj, ShapeAttribute attribute)
        {
            if ((shapeObj == null))
                return false;

            return shapeObj.OwnerDocument.RemoveAttribute(shapeObj, attribute);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the point objects defined in this database inside the specified extent.
        /// </summary>
        /// <param name="extent">Extent to enumerate</param>
        /// <returns>An IEnumerable that can be used to iterate through the points included in the specified extent.</returns>
        public IEnumerable<IGCPoint> GetPoints(NLExtents extent)
        {
            return GetPoints(extent, (uint)PointType.AllPoints);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the point objects defined in the job database filtered by the given shape type flags
        /// and within the specified extent
        /// </summary>
        /// <param name="extent">Extent to return points for</param>
        /// <param name="dwFilter">Shape type flags with no more than one of the flags set.
        /// Use of multiple flags will cause unpredictable results.</param>
        /// <returns>An enumerator that can be used to iterate through the specified point objects inside the specified extent.</returns>
        public IEnumerable<IGCPoint> GetPoints(NLExtents extent, uint dwFilter)
        {
            foreach (IGCPoint point in this.store.AllPoints)
            {
                if (((point.CheckPointType(dwFilter)) == false))
                {
                    continue;
                }

                if (extent.PointInExtents(point.Location))
                {
                    yield return point;
                }
            }
        }

        #endregion
    }

    #endregion
}
