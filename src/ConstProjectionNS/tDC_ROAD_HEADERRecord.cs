/*
 * Exposes a native record whose one field here is a road name string, read and written through
 * NativeMethods on the stored pointer. Disposal deletes the native record only when this instance
 * owns it, then clears the pointer and calls the base Dispose.
 */
#pragma warning disable 1591

namespace ConstProjectionNS {
using System;

public class tDC_ROAD_HEADERRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
  public static tDC_ROAD_HEADERRecord CreateNullPointer() { return new tDC_ROAD_HEADERRecord(IntPtr.Zero, false); }

  public tDC_ROAD_HEADERRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_HEADERRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_HEADERRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_HEADERRecord() {
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_ROAD_HEADERRecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }
  public tDC_ROAD_HEADERRecord() : this(NativeMethods.new_tDC_ROAD_HEADERRecord(), true) {
  }

  public CStringWrapper sRoadName {
    set {
      NativeMethods.tDC_ROAD_HEADERRecord_sRoadName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_ROAD_HEADERRecord_sRoadName_get(swigCPtr);
      // The getter wraps the native string without taking ownership of it. It returns null when
      // native code hands back a zero pointer.
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

}

}
#pragma warning restore 1591
