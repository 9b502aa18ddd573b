/*
 * Exposes an attachment's id, file name, numeric size and editable display name.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public interface IAttachmentProperties
    {
        string ID { get; }
        string FileName { get; }
        string DisplayName { get; set; }
        double FileSize { get; }        
    }
}
