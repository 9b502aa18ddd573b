/*
 * Wraps a native tDC_ROAD_VPARABRecord. The base class gets the pointer converted by
 * NativeMethods.bc_tDC_ROAD_VPARABRecord, and this class keeps the raw one for the dStation,
 * dElevation and dLength properties, which read and write native memory directly on each access.
 */
using System;

namespace ConstProjectionNS {

public class tDC_ROAD_VPARABRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_ROAD_VPARABRecord CreateNullPointer() {
    return new tDC_ROAD_VPARABRecord(System.IntPtr.Zero, false);
  }

  /// <summary>
  /// Base and subclass hold two pointers derived from the same cPtr; only this class's raw pointer
  /// is used by the property accessors.
  /// </summary>
  public tDC_ROAD_VPARABRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.bc_tDC_ROAD_VPARABRecord(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_VPARABRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_VPARABRecord() {
    Dispose();
  }

  /// <summary>
  /// Deletes through this class's own native delete, clears the shared ownership flag, then calls
  /// base.Dispose with that flag already false; a repeat call finds a zero pointer and skips the
  /// delete.
  /// </summary>
  public override void Dispose() {
    if(swigCPtr != System.IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.__Delete_tDC_ROAD_VPARABRecord(swigCPtr);
      }
      swigCPtr = System.IntPtr.Zero;
    }
    System.GC.SuppressFinalize(this);
    base.Dispose();
  }
  /// <summary>
  /// The parameterless constructor allocates a new native record and marks it owned.
  /// </summary>
  public tDC_ROAD_VPARABRecord() : this(NativeMethods.__new_tDC_ROAD_VPARABRecord(), true) {
  }

  public double dStation {
    set {
      NativeMethods.__set_tDC_ROAD_VPARABRecord_dStation(swigCPtr, value);
    } 
    get {
      return NativeMethods.__get_tDC_ROAD_VPARABRecord_dStation(swigCPtr);
    } 
  }
  
  public double dElevation {
    set {
      NativeMethods.__set_tDC_ROAD_VPARABRecord_dElevation(swigCPtr, value);
    } 
    get {
      return NativeMethods.__get_tDC_ROAD_VPARABRecord_dElevation(swigCPtr);
    } 
  }
  
  /// <summary>
  /// Like the other properties, after Dispose this passes IntPtr.Zero to the native accessor.
  /// </summary>
  public double dLength {
    set {
      NativeMethods.__set_tDC_ROAD_VPARABRecord_dLength(swigCPtr, value);
    } 
    get {
      return NativeMethods.__get_tDC_ROAD_VPARABRecord_dLength(swigCPtr);
    } 
  }
  
}

}
