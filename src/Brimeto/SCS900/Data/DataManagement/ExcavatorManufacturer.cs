/*
 * Lists excavator makers; CAT is the only member and the zero default.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public enum ExcavatorManufacturer
    {
        CAT
    }
}
