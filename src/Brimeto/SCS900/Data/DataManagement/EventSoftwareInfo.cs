/*
 * Holds a software manufacturer, name and version with value equality. The == operator and
 * Equals(EventSoftwareInfo) box both values and go through the Equals(object) override, which
 * compares the three strings ordinally, with null matching only null.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public struct EventSoftwareInfo
    {
        public string Manufacturer;

        public string Name;

        public string Version;

        public static bool operator ==(EventSoftwareInfo c1, EventSoftwareInfo c2)
        {
            return c1.Equals(c2);
        }

        public static bool operator !=(EventSoftwareInfo c1, EventSoftwareInfo c2)
        {
            return !c1.Equals(c2);
        }

        public bool Equals(EventSoftwareInfo other)
        {
            return object.Equals(other, this);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            // An object of any other type, including another boxed struct, never equals this
            // value, so the cast below cannot fail.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            EventSoftwareInfo eventSoftwareInfo = (EventSoftwareInfo)obj;
            if (eventSoftwareInfo.Name == Name && eventSoftwareInfo.Version == Version)
            {
                return eventSoftwareInfo.Manufacturer == Manufacturer;
            }
            return false;
        }

        public override int GetHashCode()
        {
            if (Name == null && Version == null && Manufacturer == null)
            {
                return 0;
            }
            // The hash is taken from the first non-null of Name, Version and Manufacturer; when
            // all three are null, the check above returns 0.
            if (Name != null)
            {
                return Name.GetHashCode();
            }
            if (Version != null)
            {
                return Version.GetHashCode();
            }
            return Manufacturer.GetHashCode();
        }
    }
}
