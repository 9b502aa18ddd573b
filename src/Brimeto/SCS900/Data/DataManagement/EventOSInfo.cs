/*
 * Holds operating system and firmware names and versions as strings with value equality: two
 * values match only when all four strings compare equal by ordinal comparison, and null matches
 * only null.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
	public struct EventOSInfo
	{
		public string OSName;

		public string OSVersion;

		public string FirmwareManufacturer;

		public string FirmwareVersion;

		public static bool operator ==(EventOSInfo c1, EventOSInfo c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator !=(EventOSInfo c1, EventOSInfo c2)
		{
			return !c1.Equals(c2);
		}

		public bool Equals(EventOSInfo other)
		{
			return object.Equals(other, this);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (GetType() != obj.GetType())
			{
				return false;
			}
			EventOSInfo eventOSInfo = (EventOSInfo)obj;
			if (eventOSInfo.OSName == OSName && eventOSInfo.OSVersion == OSVersion && eventOSInfo.FirmwareManufacturer == FirmwareManufacturer)
			{
				return eventOSInfo.FirmwareVersion == FirmwareVersion;
			}
			return false;
		}

		public override int GetHashCode()
		{
			if (OSName == null && OSVersion == null && FirmwareManufacturer == null && FirmwareVersion == null)
			{
				return 0;
			}
			// The hash uses only the first non-null field, in the order OSName, OSVersion,
			// FirmwareManufacturer, FirmwareVersion; equal values share that field, so they hash
			// alike.
			if (OSName != null)
			{
				return OSName.GetHashCode();
			}
			if (OSVersion != null)
			{
				return OSVersion.GetHashCode();
			}
			if (FirmwareManufacturer != null)
			{
				return FirmwareManufacturer.GetHashCode();
			}
			return FirmwareVersion.GetHashCode();
		}
	}
}
