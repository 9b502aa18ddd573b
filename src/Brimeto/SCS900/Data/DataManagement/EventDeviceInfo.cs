/*
 * Value type that identifies a device by serial number, make and model. Both operators and the
 * typed Equals route to the Equals(Object) override, which compares all three strings, while
 * GetHashCode hashes only the first non-null field.
 */
using System;

namespace Brimeto.SCS900.Data.DataManagement
{
    public struct EventDeviceInfo
    {
        public string SerialNumber;
        public string Make;
        public string Model;

        public static bool operator ==(EventDeviceInfo c1, EventDeviceInfo c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(EventDeviceInfo c1, EventDeviceInfo c2)
        {
            return !c1.Equals(c2);
        }

        public bool Equals(EventDeviceInfo other)
        {
            // Both values are boxed here, so the static Object.Equals reaches the override below.
            return Object.Equals(other, this);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            EventDeviceInfo dci = (EventDeviceInfo)obj;
            return dci.SerialNumber == SerialNumber && dci.Make == Make &&
                   dci.Model == Model;
        }

        public override int GetHashCode()
        {
            if (SerialNumber == null && Make == null && Model == null)
                return 0;

            // Hashing the first non-null field stays consistent with Equals, since equal values
            // share that field; e.g. a null serial number with make "A" hashes "A".
            if (SerialNumber != null)
                return SerialNumber.GetHashCode();

            if (Make != null)
                return Make.GetHashCode();

            return Model.GetHashCode();
        }
    }
}
