/*
 * Exposes a native datum grid file record with two string fields. It works through a handle kept
 * next to the base-class handle from the upcast call. Getters and setters forward to
 * NativeMethods. Dispose deletes the native record only if this instance owns it, and then
 * base.Dispose runs.
 */
namespace ConstProjectionNS {
  using System;

  public class tDC_DATUM_GRID_FILERecord : tDC_BaseRecord {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer() {
      return (this.swigCPtr == global::System.IntPtr.Zero);
    }

    public static tDC_DATUM_GRID_FILERecord CreateNullPointer() {
      return new tDC_DATUM_GRID_FILERecord(global::System.IntPtr.Zero,false);
    }

    /// <summary>
    /// cMemoryOwn goes to the base, which holds the shared ownership flag that Dispose checks.
    /// </summary>
    public tDC_DATUM_GRID_FILERecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_DATUM_GRID_FILERecord_SWIGUpcast(cPtr), cMemoryOwn) {
      this.swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr(tDC_DATUM_GRID_FILERecord obj) {
      return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_DATUM_GRID_FILERecord() {
      Dispose();
    }

    /// <summary>
    /// Repeat calls are harmless because the first call zeroes the pointer and clears the flag, so
    /// the finalizer's call does no second delete.
    /// </summary>
    public override void Dispose() {
      if (swigCPtr != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_DATUM_GRID_FILERecord(swigCPtr);
        }
      }
      swigCPtr = global::System.IntPtr.Zero;
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }

    public tDC_DATUM_GRID_FILERecord() : this(NativeMethods.new_tDC_DATUM_GRID_FILERecord(), true) {
    }

    /// <summary>
    /// Passing null to the setter sends IntPtr.Zero through CStringWrapper.getCPtr. Reading returns
    /// a non-owning wrapper, or null for a zero pointer.
    /// </summary>
    public CStringWrapper sDatumGridFile { set { NativeMethods.tDC_DATUM_GRID_FILERecord_sDatumGridFile_set(swigCPtr, CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_DATUM_GRID_FILERecord_sDatumGridFile_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false); } }
    public CStringWrapper sSCFilesystemName { set { NativeMethods.tDC_DATUM_GRID_FILERecord_sSCFilesystemName_set(swigCPtr, CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_DATUM_GRID_FILERecord_sSCFilesystemName_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false); } }
  }
}
