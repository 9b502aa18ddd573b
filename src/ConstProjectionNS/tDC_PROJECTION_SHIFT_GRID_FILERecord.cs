/*
 * Wraps a native projection shift-grid-file record and exposes its single string field through
 * native get and set calls. The default constructor allocates and owns a new native record, while
 * the pointer constructor adopts an existing one with the ownership it is given; Dispose frees the
 * record only when it is owned.
 */
namespace ConstProjectionNS {
using System;

public class tDC_PROJECTION_SHIFT_GRID_FILERecord : tDC_BaseRecord {
  private new IntPtr swigCPtr;

  public new static IntPtr getCPtr(tDC_PROJECTION_SHIFT_GRID_FILERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  public tDC_PROJECTION_SHIFT_GRID_FILERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_PROJECTION_SHIFT_GRID_FILERecord_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public new bool IsNullPointer () {
    return swigCPtr == IntPtr.Zero;
  }

  public new static tDC_PROJECTION_SHIFT_GRID_FILERecord CreateNullPointer () {
    // The pointer is zero and not owned, so IsNullPointer reports true and Dispose calls no native
    // delete.
    return new tDC_PROJECTION_SHIFT_GRID_FILERecord(IntPtr.Zero, false);
  }
  
  ~tDC_PROJECTION_SHIFT_GRID_FILERecord() {
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_PROJECTION_SHIFT_GRID_FILERecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_PROJECTION_SHIFT_GRID_FILERecord() : this(NativeMethods.new_tDC_PROJECTION_SHIFT_GRID_FILERecord(), true) {
  }

  public CStringWrapper @sProjectionShiftGridFile {
    set {
      NativeMethods.tDC_PROJECTION_SHIFT_GRID_FILERecord_sProjectionShiftGridFile_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_PROJECTION_SHIFT_GRID_FILERecord_sProjectionShiftGridFile_get(swigCPtr);
      // A zero native result yields null rather than a wrapper around an empty pointer.
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

}

}
