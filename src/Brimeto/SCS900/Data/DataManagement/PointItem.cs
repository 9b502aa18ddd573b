/*
 * Wraps a job point record as a read-only display row in which every property reads the record on
 * demand, except the antenna or target height, which the constructor fixes once from the raw
 * survey data. PointType sorts the point into a filter category, PointName marks editable control
 * points, and y, x and z map to northing, easting and elevation. Change notification goes through
 * a hand-written event over a private delegate.
 */
using System;
using System.Linq;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class PointItem : IPointItem, INotifyPropertyChanged
    {
        #region ViewModel Properties

        /// <summary>
        /// Backing delegate for PropertyChanged; it is null until the first handler is added.
        /// </summary>
        private PropertyChangedEventHandler _handler;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _handler += value;
            }
            remove
            {
                _handler -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this item as sender, and only when at least one handler is
        /// subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (_handler != null)
            {
                _handler(this, new PropertyChangedEventArgs(propertyName));
            }

        }

        #endregion

        /// <summary>
        /// The checks run in priority order: a control point is reported as ControlPoints even if
        /// it is also a stakeout point, and only points that are neither reach the data-group
        /// tests.
        /// </summary>
        public PointTypeFilter PointType
        {
            get
            {
                if (pointRecord.IsControlPoint())
                {
                    return PointTypeFilter.ControlPoints;
                }
                if (pointRecord.IsStakeoutPoint())
                {
                    return PointTypeFilter.StakeoutPoints;
                }

                object groupObj = pointRecord[PointAttributes.DataGroup];
                // A missing DataGroup attribute leaves group at 0, which is then compared like a
                // stored value; any group matching neither pair below falls through to Design.
                jobDataGroup group = 0;
                if (groupObj != null)
                {
                    group = (jobDataGroup)groupObj;
                }

                if (group == jobDataGroup.eDataGroupBase || group == jobDataGroup.eDataGroupFieldbook)
                {
                    return PointTypeFilter.FieldbookPoints;
                }

                if (group == jobDataGroup.eDataGroupGridCoordinates || group == jobDataGroup.eDataGroupCogo)
                {
                    return PointTypeFilter.CoordinateGeometry;
                }

                return PointTypeFilter.Design;
            }
        }

        public string PointName
        {
			get
			{
                // Only control points in an existing, writable document get the prefix, so CP1
                // shows as " * CP1"; a name already containing " * " is returned as is, so the
                // marker is never doubled.
                if (pointRecord.IsControlPoint() && pointRecord.OwnerDocument != null && !pointRecord.OwnerDocument.IsReadOnly())
                {
                    if (!pointRecord.Name.Contains(" * "))
                    {
                        return " * " + pointRecord.Name;
                    }

                }

                return pointRecord.Name;
			}
        }

        public string PointCode
        {
            get
            {
                return pointRecord[PointAttributes.Description] as string;
            }
        }

        public double Northing
        {
            get
            {
                return pointRecord.Location.y;
            }
        }

        public double Easting
        {
            get
            {
                return pointRecord.Location.x;
            }
        }

        public double Elevation
        {
            get
            {
                return pointRecord.Location.z;
            }
        }

        public double AntTargetHeight
        {
            get
            {
                return m_iAntTargetHeight;
            }
        }

        public IGCPoint pointRecord { get; private set; }

        public PointItem(IGCPoint point)
        {
            pointRecord = point;

            // Control and stakeout points keep MissingDoubleValue. For other points the
            // total-station target height wins, GPS antenna height is read only when there is no
            // total-station data, and with neither the value stays missing.
            double heightVal = NLConstants.MissingDoubleValue;
            if (!point.IsControlPoint())
            {
                if (!point.IsStakeoutPoint())
                {
                    object rawDataObj = point[PointAttributes.TsRawData];
                    if (rawDataObj != null)
                    {
                        JOB_TS_RAW_DATA rawData = (JOB_TS_RAW_DATA)rawDataObj;
                        heightVal = rawData.dTargetHeight;
                    }
                    else
                    {
                        rawDataObj = point[PointAttributes.GpsRawData];
                        if (rawDataObj != null)
                        {
                            JOB_GPS_RAW_DATA rawData = (JOB_GPS_RAW_DATA)rawDataObj;
                            heightVal = rawData.dAntennaHeight;
                        }
                    }
                }
            }

            m_iAntTargetHeight = heightVal;
        }

        /// <summary>
        /// Set only in the constructor, so AntTargetHeight does not follow later edits to the
        /// record's raw data.
        /// </summary>
        private double m_iAntTargetHeight;
    }
}
