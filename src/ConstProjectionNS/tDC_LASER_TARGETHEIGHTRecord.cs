/*
 * Wraps a native record derived from tDC_BaseRecord. The constructor hands the upcast pointer to
 * the base class and keeps the derived pointer for this class's own native calls. Dispose deletes
 * the native object through the derived delete and then runs base.Dispose.
 */
namespace ConstProjectionNS {
using System;

public class tDC_LASER_TARGETHEIGHTRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return (swigCPtr == System.IntPtr.Zero);
  }

  public static tDC_LASER_TARGETHEIGHTRecord CreateNullPointer() {
    return new tDC_LASER_TARGETHEIGHTRecord(IntPtr.Zero, false);
  }

  /// <summary>
  /// The base class receives the upcast pointer and the ownership flag, and swigCMemOwn is
  /// inherited from it.
  /// </summary>
  public tDC_LASER_TARGETHEIGHTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LASER_TARGETHEIGHTRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_LASER_TARGETHEIGHTRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_LASER_TARGETHEIGHTRecord() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before base.Dispose runs, so the base sees swigCMemOwn as false.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_LASER_TARGETHEIGHTRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_LASER_TARGETHEIGHTRecord() : this(NativeMethods.new_tDC_LASER_TARGETHEIGHTRecord(), true) {
  }

  /// <summary>
  /// Read and written straight through the native pointer on every access.
  /// </summary>
  public double dHeightOfTarget {
    set {
      NativeMethods.tDC_LASER_TARGETHEIGHTRecord_dHeightOfTarget_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LASER_TARGETHEIGHTRecord_dHeightOfTarget_get(swigCPtr);
    } 
  }

}

}
