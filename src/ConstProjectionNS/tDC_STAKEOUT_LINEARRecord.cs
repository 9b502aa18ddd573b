/*
 * Exposes a native record with two string fields and three doubles: a station plus horizontal and
 * vertical offsets. Every property passes straight through to NativeMethods on the stored pointer.
 * Each instance holds two pointers: this class keeps its own, and the base record holds the upcast
 * one.
 */
#pragma warning disable 1591

namespace ConstProjectionNS {
using System;

public class tDC_STAKEOUT_LINEARRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
  public static tDC_STAKEOUT_LINEARRecord CreateNullPointer() { return new tDC_STAKEOUT_LINEARRecord(IntPtr.Zero, false); }

  /// <summary>
  /// Both constructors pass ownership on to the base record. The one with no parameters always
  /// claims ownership, while this one claims it only when the caller asks.
  /// </summary>
  public tDC_STAKEOUT_LINEARRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_STAKEOUT_LINEARRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_STAKEOUT_LINEARRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_STAKEOUT_LINEARRecord() {
    Dispose();
  }

  /// <summary>
  /// The native record is deleted only if it is owned, and the pointer is always cleared. The base
  /// Dispose then runs for its upcast pointer.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_STAKEOUT_LINEARRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }
  public tDC_STAKEOUT_LINEARRecord() : this(NativeMethods.new_tDC_STAKEOUT_LINEARRecord(), true) {
  }

  public CStringWrapper sEntityName {
    set {
      NativeMethods.tDC_STAKEOUT_LINEARRecord_sEntityName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_STAKEOUT_LINEARRecord_sEntityName_get(swigCPtr);
      // If the native string pointer is zero, the getter returns null. Otherwise it returns an
      // unowned wrapper over memory that belongs to this record.
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

  public CStringWrapper sStakeMethod {
    set {
      NativeMethods.tDC_STAKEOUT_LINEARRecord_sStakeMethod_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_STAKEOUT_LINEARRecord_sStakeMethod_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

  public double dStation {
    set {
      // Numeric fields are written and read by value, with no range check on the managed side.
      NativeMethods.tDC_STAKEOUT_LINEARRecord_dStation_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_STAKEOUT_LINEARRecord_dStation_get(swigCPtr);
      return ret;
    } 
  }

  public double dHorizontalOffset {
    set {
      NativeMethods.tDC_STAKEOUT_LINEARRecord_dHorizontalOffset_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_STAKEOUT_LINEARRecord_dHorizontalOffset_get(swigCPtr);
      return ret;
    } 
  }

  public double dVerticalOffset {
    set {
      NativeMethods.tDC_STAKEOUT_LINEARRecord_dVerticalOffset_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_STAKEOUT_LINEARRecord_dVerticalOffset_get(swigCPtr);
      return ret;
    } 
  }

}

}
#pragma warning restore 1591
