/*
 * Exposes a native record through a managed class. Each property reads or writes one field of the
 * native struct by a NativeMethods call on the stored pointer, so nothing is cached on the managed
 * side. An instance either owns its native memory, when made by the parameterless constructor, or
 * only borrows it, when built with cMemoryOwn false. Dispose, called directly or from the
 * finalizer, deletes the native record only in the owned case and then hands over to the base
 * record's Dispose.
 */
#pragma warning disable 1591

namespace ConstProjectionNS {
using System;

public class tDC_GROUNDVECTORRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
  public static tDC_GROUNDVECTORRecord CreateNullPointer() { return new tDC_GROUNDVECTORRecord(IntPtr.Zero, false); }

  /// <summary>
  /// The base record gets the pointer converted by the upcast call, while this class keeps the
  /// unconverted pointer for its own field accessors.
  /// </summary>
  public tDC_GROUNDVECTORRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_GROUNDVECTORRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_GROUNDVECTORRecord obj) {
    // A null reference maps to IntPtr.Zero, so callers can pass a missing record on to native
    // calls without checking it first.
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_GROUNDVECTORRecord() {
    Dispose();
  }

  public override void Dispose() {
    // The ownership flag is cleared before the delete call and the pointer is zeroed afterwards,
    // so a second Dispose call skips the native delete.
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_GROUNDVECTORRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }
  /// <summary>
  /// This allocates a fresh native record and takes ownership of it, so Dispose will delete it.
  /// </summary>
  public tDC_GROUNDVECTORRecord() : this(NativeMethods.new_tDC_GROUNDVECTORRecord(), true) {
  }

  public CStringWrapper sPointName {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_sPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_GROUNDVECTORRecord_sPointName_get(swigCPtr);
      // The wrapper is made with ownership false, which leaves the string to the native record. A
      // zero pointer from native code comes back as null.
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

  public CStringWrapper sRefPointName {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_sRefPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_GROUNDVECTORRecord_sRefPointName_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

  public double dAzimuth {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_dAzimuth_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GROUNDVECTORRecord_dAzimuth_get(swigCPtr);
      return ret;
    } 
  }

  public double HorizontalDistance {
    set {
      // The managed name differs from the native field it reads and writes, dHd.
      NativeMethods.tDC_GROUNDVECTORRecord_dHd_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GROUNDVECTORRecord_dHd_get(swigCPtr);
      return ret;
    } 
  }

  public double VerticalDistance {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_dVd_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GROUNDVECTORRecord_dVd_get(swigCPtr);
      return ret;
    } 
  }

  public CStringWrapper sFeatureCode {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_GROUNDVECTORRecord_sFeatureCode_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

  public int iGpsMethod {
    set {
      NativeMethods.tDC_GROUNDVECTORRecord_iGpsMethod_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_GROUNDVECTORRecord_iGpsMethod_get(swigCPtr);
      return ret;
    } 
  }

  public eDcPointClass eClassification {
    set {
      // The enum crosses to native code as its int value and is cast back on read. A native number
      // with no matching eDcPointClass member therefore comes back as an unnamed enum value and
      // does not throw.
      NativeMethods.tDC_GROUNDVECTORRecord_eClassification_set(swigCPtr, (int)value);
    } 
    get {
      eDcPointClass ret = (eDcPointClass)NativeMethods.tDC_GROUNDVECTORRecord_eClassification_get(swigCPtr);
      return ret;
    } 
  }

}

}
#pragma warning restore 1591
