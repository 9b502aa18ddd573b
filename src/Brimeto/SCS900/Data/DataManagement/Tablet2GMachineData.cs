/*
 * Enumerates machine types, concrete paver makers and paver measure-up types; each enum starts at
 * zero with default numbering.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public enum MachineType
    {
        ConcretePaver,
        PlacerSpreader,
        Excavator,
        CurbAndGutter,
        Dozer
    }

    public enum ConcretePaverManufacturer
    {
        Gomaco,
        GuntertAndZimmerman,
        Wirtgen
    }

    public enum MeasureupType
    {
        ConcretePaver6Pt,
        ConcretePaver8Pt
    }
}
