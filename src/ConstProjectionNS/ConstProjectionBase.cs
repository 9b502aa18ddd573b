/*
 * Wraps native record structures as managed objects, one class per record type. Each wrapper keeps
 * a raw pointer to its native record and passes it to NativeMethods for every field read and
 * write, so no field value is stored on the managed side. A wrapper built with the ownership flag
 * set deletes its native record on Dispose or finalization. One built around a borrowed pointer
 * only drops its reference. All four classes share this construction, pointer and disposal pattern
 * and differ only in their fields.
 */
#pragma warning disable 1591

namespace ConstProjectionNS {
using System;

public class tDC_TARGETRecord : tDC_BaseRecord {
  /// <summary>
  /// Pointer to this record's own native type; the base class receives the upcast pointer instead,
  /// so each level keeps the address it needs.
  /// </summary>
  private IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr.Equals(IntPtr.Zero); }
  /// <summary>
  /// Builds a non-owning wrapper around a zero pointer, which IsNullPointer then reports as null.
  /// </summary>
  public static tDC_TARGETRecord CreateNullPointer() { return new tDC_TARGETRecord(IntPtr.Zero, false); }
  
  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native record; pass false for pointers whose
  /// memory belongs elsewhere.
  /// </summary>
  public tDC_TARGETRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_TARGETRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_TARGETRecord obj) {
    // A null wrapper maps to a zero pointer, so callers can pass an absent record to native code
    // without a null check.
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_TARGETRecord() { 
    // Runs only if Dispose was never called, because Dispose suppresses finalization.
    Dispose();
  }

  public override void Dispose() {
    // A zero pointer makes repeat calls skip native deletion. For example, the first Dispose
    // deletes and zeroes the pointer, and a second call only reaches base.Dispose.
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        // Clearing ownership before the delete means a re-entrant or later call cannot free the
        // same native record twice.
        swigCMemOwn = false;
        NativeMethods.delete_tDC_TARGETRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    // Base.Dispose releases the base-level state after this level's pointer has been cleared.
    base.Dispose();
  }

  /// <summary>
  /// Allocates a fresh native record and owns it, so disposing this wrapper frees that record.
  /// </summary>
  public tDC_TARGETRecord() : this(NativeMethods.new_tDC_TARGETRecord(), true) {
  }

  /// <summary>
  /// Each get and set goes straight to the native record through swigCPtr.
  /// </summary>
  public double dTargetHeight {
    set {
      NativeMethods.tDC_TARGETRecord_dTargetHeight_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_TARGETRecord_dTargetHeight_get(swigCPtr);
      return ret;
    } 
  }

  public double dPrismConstant {
    set {
      NativeMethods.tDC_TARGETRecord_dPrismConstant_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_TARGETRecord_dPrismConstant_get(swigCPtr);
      return ret;
    } 
  }

  public double dPrismOffset {
    set {
      NativeMethods.tDC_TARGETRecord_dPrismOffset_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_TARGETRecord_dPrismOffset_get(swigCPtr);
      return ret;
    } 
  }

}

/// <summary>
/// Holds a northing/easting pair in native memory, with the same ownership and disposal rules as
/// the target record.
/// </summary>
public class tDC_ROAD_HPOINTRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr.Equals(IntPtr.Zero); }
  public static tDC_ROAD_HPOINTRecord CreateNullPointer() { return new tDC_ROAD_HPOINTRecord(IntPtr.Zero, false); }
  
  /// <summary>
  /// The upcast pointer goes to the base while this class keeps the original pointer for its own
  /// field calls.
  /// </summary>
  public tDC_ROAD_HPOINTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HPOINTRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HPOINTRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HPOINTRecord() { 
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        // Deletes only records this wrapper owns; borrowed records are left for their owner to
        // free.
        NativeMethods.delete_tDC_ROAD_HPOINTRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ROAD_HPOINTRecord() : this(NativeMethods.new_tDC_ROAD_HPOINTRecord(), true) {
  }

  public double dNorthing {
    set {
      NativeMethods.tDC_ROAD_HPOINTRecord_dNorthing_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HPOINTRecord_dNorthing_get(swigCPtr);
      return ret;
    } 
  }

  public double dEasting {
    set {
      NativeMethods.tDC_ROAD_HPOINTRecord_dEasting_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HPOINTRecord_dEasting_get(swigCPtr);
      return ret;
    } 
  }

}

/// <summary>
/// Holds an azimuth and distance pair in native memory, with the shared ownership and disposal
/// rules.
/// </summary>
public class tDC_ROAD_HLINERecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr.Equals(IntPtr.Zero); }
  public static tDC_ROAD_HLINERecord CreateNullPointer() { return new tDC_ROAD_HLINERecord(IntPtr.Zero, false); }
  
  public tDC_ROAD_HLINERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HLINERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HLINERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HLINERecord() { 
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_ROAD_HLINERecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  /// <summary>
  /// The new native record is owned here, so it must be disposed or left to finalization to be
  /// freed.
  /// </summary>
  public tDC_ROAD_HLINERecord() : this(NativeMethods.new_tDC_ROAD_HLINERecord(), true) {
  }

  public double dAzimuth {
    set {
      NativeMethods.tDC_ROAD_HLINERecord_dAzimuth_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HLINERecord_dAzimuth_get(swigCPtr);
      return ret;
    } 
  }

  public double dDistance {
    set {
      NativeMethods.tDC_ROAD_HLINERecord_dDistance_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HLINERecord_dDistance_get(swigCPtr);
      return ret;
    } 
  }

}

/// <summary>
/// Holds an arc length and radius pair in native memory, with the same pointer and ownership
/// handling as the other records.
/// </summary>
public class tDC_ROAD_HARCRLRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr.Equals(IntPtr.Zero); }
  public static tDC_ROAD_HARCRLRecord CreateNullPointer() { return new tDC_ROAD_HARCRLRecord(IntPtr.Zero, false); }
  
  public tDC_ROAD_HARCRLRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HARCRLRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HARCRLRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HARCRLRecord() { 
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        // Native deletion happens once, only while the ownership flag is still set.
        NativeMethods.delete_tDC_ROAD_HARCRLRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ROAD_HARCRLRecord() : this(NativeMethods.new_tDC_ROAD_HARCRLRecord(), true) {
  }

  public double dArcLength {
    set {
      NativeMethods.tDC_ROAD_HARCRLRecord_dArcLength_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCRLRecord_dArcLength_get(swigCPtr);
      return ret;
    } 
  }

  public double dRadius {
    set {
      NativeMethods.tDC_ROAD_HARCRLRecord_dRadius_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCRLRecord_dRadius_get(swigCPtr);
      return ret;
    } 
  }

}

}
