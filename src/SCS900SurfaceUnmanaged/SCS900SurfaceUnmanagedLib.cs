/*
 * Returns the temp folder as a native string that the returned wrapper owns and frees on Dispose.
 */
namespace SCS900SurfaceUnmanaged
{
    public class SCS900SurfaceUnmanagedLib
    {
        public static CStringWrapper GetWindowTempFolder()
        {
            return new CStringWrapper(NativeMethods2.CSharp_GetWindowTempFolder(), true);
        }
    }
}
