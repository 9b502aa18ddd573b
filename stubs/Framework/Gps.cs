// Stand-in for the host's GNSS receiver driver (Brimeto.SCS900.Driver.GPS): no receiver is
// connected, so the calls that set up a receiver do nothing.
using Brimeto.SCS900.Framework.Position;

namespace Brimeto.SCS900.Driver.GPS
{
	public class GPSInterface
	{
		public static readonly GPSInterface TheReceivers = new GPSInterface();

		public bool IsReceiverConnected()
		{
			return false;
		}

		public bool IsCurrentReceiverRocky()
		{
			return false;
		}

		public bool IsCurrentReceiverTennisball()
		{
			return false;
		}

		/// <summary>No receiver is connected to take the height.</summary>
		public void SetRoverAntennaHeight(double height, MEASUREMODE measureMode)
		{
		}
	}
}
