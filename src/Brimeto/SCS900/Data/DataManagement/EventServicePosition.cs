/*
 * Immutable timestamped geographic position. Its private constructor forces callers through
 * CreatePostion, which returns null rather than a position when any coordinate is a missing value
 * or when latitude or longitude is exactly zero.
 */
using System;
using Brimeto.SCS900.Resources.Strings;
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
    public struct EventServicePosition
    {
        public readonly DateTime MeasuredTimeInUTC;
        public readonly double Latitude;
        public readonly double Longitude;
        public readonly double Altitude;

        private EventServicePosition(DateTime measuredTime, double latitude, double longitude, double height)
        {
            // ToUniversalTime converts Local times and treats Unspecified ones as local; a Utc
            // time is kept unchanged.
            this.MeasuredTimeInUTC = measuredTime.ToUniversalTime();
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Altitude = height;
        }

        public static EventServicePosition? CreatePostion(DateTime measuredTime, double latitude,
                                                     double longitude, double height)
        {
            if (NLConstants.AreAnyMissingValue(latitude, longitude, height))
                return null;

            // Only an exact zero is rejected: latitude 0 with longitude 12.5 yields null.
            if (latitude == 0 || longitude == 0)
                return null;

            return new EventServicePosition(measuredTime, latitude, longitude, height);
        }
    }
}
