/*
 * Wraps a native tDC_BKBRecord, exposing its source and target point IDs, azimuth and horizontal
 * circle as properties that read and write the native fields directly. The wrapper keeps its own
 * pointer to the derived native object and passes the upcast pointer to the base wrapper. It frees
 * the native object on Dispose or finalization only when it owns that object.
 */
namespace ConstProjectionNS {
using System;

public class tDC_BKBRecord : tDC_BaseRecord {
  /// <summary>
  /// Holds the pointer to this record as the derived type, hiding the base field; the base keeps
  /// the upcast form.
  /// </summary>
  private new global::System.IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr == global::System.IntPtr.Zero; }
  public static tDC_BKBRecord CreateNullPointer() { return new tDC_BKBRecord(global::System.IntPtr.Zero, false); }

  public tDC_BKBRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_BKBRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_BKBRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }


  ~tDC_BKBRecord() {
    Dispose();
  }

  public override void Dispose() {
    // Clearing ownership before the delete makes a second Dispose skip it.
    if(swigCPtr != global::System.IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_BKBRecord(swigCPtr);
    }
    swigCPtr = global::System.IntPtr.Zero;
    global::System.GC.SuppressFinalize(this);
    base.Dispose();
  }


  public tDC_BKBRecord() : this(NativeMethods.new_tDC_BKBRecord(), true) {
  }

  public CStringWrapper sSourcePointID { 
    get {
      global::System.IntPtr cPtr = NativeMethods.tDC_BKBRecord_sSourcePointID_get(swigCPtr);
      // The returned wrapper does not own the string, so disposing it leaves the record's field
      // intact; a zero native pointer gives null.
      var ret = (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
    set {
      NativeMethods.tDC_BKBRecord_sSourcePointID_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
  }

  public CStringWrapper sTargetPointID { 
    get {
      global::System.IntPtr cPtr = NativeMethods.tDC_BKBRecord_sTargetPointID_get(swigCPtr);
      var ret = (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
    set {
      NativeMethods.tDC_BKBRecord_sTargetPointID_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
  }

  public double dAzimuth { 
    get {
      // Doubles pass through by value with no conversion.
      return NativeMethods.tDC_BKBRecord_dAzimuth_get(swigCPtr);
    } 
    set {
      NativeMethods.tDC_BKBRecord_dAzimuth_set(swigCPtr, value);
    } 
  }

  public double dHorizontalCircle { 
    get {
      return NativeMethods.tDC_BKBRecord_dHorizontalCircle_get(swigCPtr);
    } 
    set {
      NativeMethods.tDC_BKBRecord_dHorizontalCircle_set(swigCPtr, value);
    } 
  }
}
}
