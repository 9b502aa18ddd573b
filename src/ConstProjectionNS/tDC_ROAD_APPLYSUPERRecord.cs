/*
 * Wraps one native road record with a station, left and right int options with matching grade and
 * widen values, and an int pivot. Every property forwards directly to NativeMethods on the held
 * pointer. The int options and pivot pass through as plain ints with no enum or range check here.
 */
namespace ConstProjectionNS {
using System;

public class tDC_ROAD_APPLYSUPERRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_ROAD_APPLYSUPERRecord CreateNullPointer() {
    return new tDC_ROAD_APPLYSUPERRecord(IntPtr.Zero, false);
  }

  /// <summary>
  /// cMemoryOwn decides whether Dispose will delete the native record: pass true only when this
  /// wrapper should free it, and false when another owner keeps it alive.
  /// </summary>
  public tDC_ROAD_APPLYSUPERRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_APPLYSUPERRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_APPLYSUPERRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_APPLYSUPERRecord() {
    Dispose();
  }

  /// <summary>
  /// Trace for an owned record: the first call sees a nonzero pointer with ownership true, so it
  /// clears ownership, deletes, zeroes the pointer and calls base.Dispose. A later call sees
  /// IntPtr.Zero, skips the delete and still calls base.Dispose.
  /// </summary>
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_ROAD_APPLYSUPERRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ROAD_APPLYSUPERRecord() : this(NativeMethods.new_tDC_ROAD_APPLYSUPERRecord(), true) {
  }

  public double dStation {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_dStation_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_dStation_get(swigCPtr);
    } 
  }

  public int iLeftOption {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_iLeftOption_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_iLeftOption_get(swigCPtr);
    } 
  }

  public double dLeftGrade {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_dLeftGrade_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_dLeftGrade_get(swigCPtr);
    } 
  }

  public int iRightOption {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_iRightOption_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_iRightOption_get(swigCPtr);
    } 
  }

  public double dRightGrade {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_dRightGrade_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_dRightGrade_get(swigCPtr);
    } 
  }

  public double dLeftWiden {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_dLeftWiden_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_dLeftWiden_get(swigCPtr);
    } 
  }

  public double dRightWiden {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_dRightWiden_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_dRightWiden_get(swigCPtr);
    } 
  }

  public int iPivot {
    set {
      NativeMethods.tDC_ROAD_APPLYSUPERRecord_iPivot_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ROAD_APPLYSUPERRecord_iPivot_get(swigCPtr);
    } 
  }
}
}
