/*
 * Wraps a native zip object behind an IntPtr handle and passes that handle to NativeMethods2 for
 * CreateZip, AddFile and CloseZip. The swigCMemOwn flag decides whether Dispose, or the finalizer,
 * deletes the native object or only forgets the handle.
 */
using System;

//----------------------------------------------------------------------------
namespace SCS900SurfaceUnmanaged {
public class NativeZipFile : IDisposable {
  private IntPtr dth;
  protected bool swigCMemOwn;

  public bool IsNullPointer() {
    return (dth == IntPtr.Zero);
  }

  public bool IsPointerOwner() {
    return swigCMemOwn;
  }

  public void GiveUpPointerOwnership() {
    swigCMemOwn = false;
  }

  public static NativeZipFile CreateNullPointer() {
    return new NativeZipFile(IntPtr.Zero, false);
  }

  public NativeZipFile(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    dth = cPtr;
  }

  public static IntPtr getCPtr(NativeZipFile obj) {
    return (obj == null) ? IntPtr.Zero : obj.dth;
  }

  ~NativeZipFile() {
    Dispose();
  }

  public virtual void Dispose() {
    if(dth != IntPtr.Zero) {
      // Ownership is cleared before the native delete, so a second Dispose, or the finalizer after
      // Dispose, finds a zero handle and does nothing. An object that gave up ownership only has
      // its handle zeroed here.
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeZipFile(dth);
      }
      dth = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
  }

  public NativeZipFile() : this(NativeMethods2.CSharp_new_NativeZipFile(), true) {
  }

  public bool CreateZip(string fileName, string devSerialNum, string appVer, string devType) {
    return NativeMethods2.CSharp_NativeZipFile_CreateZip(dth, fileName, devSerialNum, appVer, devType);
  }

  public NativeZipResult AddFile(string dstzn, string fn)
  {
    return (NativeZipResult)NativeMethods2.CSharp_NativeZipFile_AddFile(dth, dstzn, fn);
  }

  public NativeZipResult CloseZip() {
    return (NativeZipResult)NativeMethods2.CSharp_NativeZipFile_CloseZip(dth);
  }

}
}
