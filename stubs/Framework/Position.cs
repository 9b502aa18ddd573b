// Stand-in for the host's position types (Brimeto.SCS900.Framework.Position): the measure modes a
// workflow is started for, and the total-station target (prism) types.
namespace Brimeto.SCS900.Framework.Position
{
	public enum MEASUREMODE
	{
		MODE_STANDARD_WALK = 1,
		MODE_CONTINUOUSWALK_AVERAGE,
		MODE_INSTANT_VEHICLE,
		MM_WALKING = MODE_STANDARD_WALK,
		MM_VEHICLE = MODE_CONTINUOUSWALK_AVERAGE,
		MM_CG_DYNAMIC_VEHICLE = MODE_INSTANT_VEHICLE,
		Static_GPS,
		Walking_GPS,
		Driving_GPS,
		DrivingManual_GPS,
		Occupation
	}

	public enum PrismTypes
	{
		Prism,
		CUSTOMPRISM
	}
}
