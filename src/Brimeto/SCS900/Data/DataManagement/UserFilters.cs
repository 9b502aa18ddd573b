/*
 * Chooses between issues created by me or by anyone; CreatedByMe is zero and so the default.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public enum UserFilters
    {
        CreatedByMe = 0,
        CreatedByAnyone = 1
    }
}
