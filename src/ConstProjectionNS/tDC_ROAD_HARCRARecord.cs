/*
 * Exposes a native record holding two doubles, an angle and a radius. Each property reads or
 * writes the native field directly through NativeMethods on the stored pointer. The native record
 * is deleted on disposal only by an instance that owns it, which means one made by the
 * parameterless constructor or passed cMemoryOwn true.
 */
#pragma warning disable 1591

namespace ConstProjectionNS {
using System;

public class tDC_ROAD_HARCRARecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
  /// <summary>
  /// This gives an unowned wrapper around a zero pointer. IsNullPointer reports it as true, and
  /// Dispose skips the delete for it.
  /// </summary>
  public static tDC_ROAD_HARCRARecord CreateNullPointer() { return new tDC_ROAD_HARCRARecord(IntPtr.Zero, false); }

  public tDC_ROAD_HARCRARecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HARCRARecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HARCRARecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HARCRARecord() {
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_ROAD_HARCRARecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }
  public tDC_ROAD_HARCRARecord() : this(NativeMethods.new_tDC_ROAD_HARCRARecord(), true) {
  }

  public double dAngle {
    set {
      NativeMethods.tDC_ROAD_HARCRARecord_dAngle_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCRARecord_dAngle_get(swigCPtr);
      return ret;
    } 
  }

  public double dRadius {
    set {
      NativeMethods.tDC_ROAD_HARCRARecord_dRadius_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_ROAD_HARCRARecord_dRadius_get(swigCPtr);
      return ret;
    } 
  }

}

}
#pragma warning restore 1591
