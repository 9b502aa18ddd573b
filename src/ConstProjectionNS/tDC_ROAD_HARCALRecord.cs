/*
 * Wraps a native record derived from tDC_BaseRecord with an angle, a length and a side flag. The
 * constructor hands the upcast pointer to the base and keeps the derived pointer for its property
 * calls. Every getter and setter forwards unchanged to NativeMethods. Dispose deletes through the
 * derived delete when owned, then calls base.Dispose with ownership already cleared.
 */
namespace ConstProjectionNS {
using System;

public class tDC_ROAD_HARCALRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return (swigCPtr == System.IntPtr.Zero);
  }

  public static tDC_ROAD_HARCALRecord CreateNullPointer() {
    return new tDC_ROAD_HARCALRecord(IntPtr.Zero, false);
  }

  public tDC_ROAD_HARCALRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HARCALRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HARCALRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HARCALRecord() {
    Dispose();
  }

  /// <summary>
  /// The native object is freed at most once because the flag and pointer are cleared.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_ROAD_HARCALRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ROAD_HARCALRecord() : this(NativeMethods.new_tDC_ROAD_HARCALRecord(), true) {
  }

  /// <summary>
  /// The getter returns the native value with no conversion applied.
  /// </summary>
  public double dAngle {
    set {
      NativeMethods.tDC_ROAD_HARCALRecord_dAngle_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCALRecord_dAngle_get(swigCPtr);
      return ret;
    } 
  }

  public double dLength {
    set {
      NativeMethods.tDC_ROAD_HARCALRecord_dLength_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCALRecord_dLength_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The bool is passed to and from the native call directly.
  /// </summary>
  public bool bRight {
    set {
      NativeMethods.tDC_ROAD_HARCALRecord_bRight_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_HARCALRecord_bRight_get(swigCPtr);
    } 
  }

}

}
