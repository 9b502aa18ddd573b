using System;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A file attached to an issue on the server: its server id, file name and size.
    /// </summary>
    public class AttachmentFileInfo : IAttachmentProperties
    {
        private readonly Guid m_Id;
        private readonly string m_FileName;
        private readonly double m_FileSize;

        public AttachmentFileInfo(Guid id, string fileName, double fileSize)
        {
            m_Id = id;
            m_FileName = fileName;
            m_FileSize = fileSize;
            DisplayName = fileName;
        }

        public string ID
        {
            get { return m_Id.ToString(); }
        }

        public string FileName
        {
            get { return m_FileName; }
        }

        public string DisplayName { get; set; }

        public double FileSize
        {
            get { return m_FileSize; }
        }
    }
}
