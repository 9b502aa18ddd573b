namespace SCS900SurfaceUnmanaged
{
    #region Zip
    /// <summary>
    /// Result codes from the native zip routines. The base type is uint because zr_BUGMASK
    /// (0xFF000000) does not fit in a signed int.
    /// </summary>
    public enum NativeZipResult : uint
    {
        zr_OK = 0,          /* success */
        /// <summary>
        /// A success code, so success checks must accept both zr_OK and zr_RECENT, not only zero.
        /// </summary>
        zr_RECENT = 1, // success, but you might want to reopen the archive and try again (due to files which were added/deleted but not yet written)
        /// <summary>
        /// Generic errors sit in the second byte. A result belongs to this group when (code &amp;
        /// zr_GENMASK) != 0. For example, zr_NOTFOUND gives 0x500 &amp; 0xFF00 = 0x500.
        /// </summary>
        zr_GENMASK = 0xFF00,// mask for generic errors FF00
        zr_NODUPH = 0x100,/* couldn't duplicate handle? */
        zr_NOFILE = 0x200,/* couldn't create/open file? */
        zr_NOALLOC = 0x300,/* failed to allocate memory? */
        zr_WRITE = 0x400,/* IO/disk error - e.g. disk is full (typically out of disk quota) */
        zr_NOTFOUND = 0x500,/* file certainly not found, or entry certainly not found, or destination file (on unzip) isn't present */
        zr_MORE = 0x600,/* file found but with problems (eg, more than one of the desired files). Still, the file was opened. */
        zr_CORRUPT = 0x700,/* archive corrupt? */
        zr_READ = 0x800,/* IO/disk error, or truncated compressed stream (on unzip) */
        /// <summary>
        /// Caller errors sit in the third byte. Test them with (code &amp; zr_CALLERMASK) != 0. For
        /// example, zr_MEMSIZE gives 0x30000 &amp; 0xFF0000 = 0x30000.
        /// </summary>
        zr_CALLERMASK = 0xFF0000, // mask for caller errors FF0000
        zr_ARGS = 0x10000,// invalid args? (wrong memory size, e.g. ZIPENTRY on windows 9x when built with VC6; or other invalid arguments to a function)
        zr_NOTMMAP = 0x20000,// tried to ZipGetMemory, but that only works on mmap zipfiles, which yours wasn't
        zr_MEMSIZE = 0x30000,/* attempt to unzip into a memory buffer that was too small */
        zr_FAILED = 0x40000,// file found but contained bad date. e.g. it was corrupt and decryptable but couldn't be decompressed
        zr_ENDED = 0x50000,// the zipfile has been closed, either by ZipClose or because an error occurred
        zr_MISSIZE = 0x60000,// indicates that your file was read, but that its size wasn't what we expected.
        zr_PARTIALUNZ = 0x70000,// indicates that the file was partially unzipped before an error occurred
        zr_ZMODE = 0x80000,// tried to ZipGetMemory on a handle open for write, or tried to write to a handle opened for read
        /// <summary>
        /// Internal errors sit in the top byte. Test them with (code &amp; zr_BUGMASK) != 0. The
        /// groups do not overlap, so a new code must stay inside its own group's byte.
        /// </summary>
        zr_BUGMASK = 0xFF000000,// mask for internal errors FF000000
        zr_NOTINITED = 0x1000000,// haven't yet initialized with ZipOpenReader|Writer|Handle
        zr_SEEK = 0x2000000,// trying to seek in an unseekable file
        zr_NOCHANGE = 0x4000000,// changed its mind on storage, but not allowed
        /// <summary>
        /// This value lies inside zr_BUGMASK, like the other codes from zr_NOTINITED onward.
        /// </summary>
        zr_FLATE = 0x5000000,// an internal error in the de/inflation code
    }
    #endregion
}
