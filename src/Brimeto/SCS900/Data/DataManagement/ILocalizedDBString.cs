/*
 * Pairs a string as stored in the database with its localized form.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface ILocalizedDBString
    {
        string DatabaseString { get; }
        string LocalizedString { get; }
    }
}
