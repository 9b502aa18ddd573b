/*
 * Holds an immutable description of one design folder: the folder name, the chosen design file,
 * its design type, and whether more than one candidate design file was counted. The constructor
 * sets all values, and the properties only read them.
 */
namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900Design
    {
        private readonly string _folder;
        private readonly string _filename;
        private readonly DesignType _designType;
        private readonly bool _multiDesignFiles;

        public string Folder => _folder;

        public string Filename => _filename;

        public DesignType DesignType => _designType;

        public bool MultiDesignFiles => _multiDesignFiles;

        /// <summary>
        /// The filename may be null when no recognised design file was found.
        /// </summary>
        public SCS900Design(string folder, string filename, DesignType designType, bool bMultiDesignFiles)
        {
            _folder = folder;
            _filename = filename;
            _designType = designType;
            _multiDesignFiles = bMultiDesignFiles;
        }
    }
}
