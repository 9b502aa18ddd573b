/*
 * Wraps a native tDC_ROAD_VALIGNRecord, keeping its own pointer while the base class gets the
 * pointer converted by NativeMethods.bc_tDC_ROAD_VALIGNRecord. Both double properties read and
 * write native memory on each access, with no managed copy.
 */
using System;

namespace ConstProjectionNS {

public class tDC_ROAD_VALIGNRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;
  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_ROAD_VALIGNRecord CreateNullPointer() {
    return new tDC_ROAD_VALIGNRecord(System.IntPtr.Zero, false);
  }

  /// <summary>
  /// The base receives the converted pointer, while this class keeps the raw cPtr for its own
  /// native calls.
  /// </summary>
  public tDC_ROAD_VALIGNRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.bc_tDC_ROAD_VALIGNRecord(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_ROAD_VALIGNRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ROAD_VALIGNRecord() {
    Dispose();
  }

  public override void Dispose() {
    if(swigCPtr != System.IntPtr.Zero) {
      // swigCMemOwn is the inherited flag; clearing it before the delete means base.Dispose is
      // reached with ownership already false.
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.__Delete_tDC_ROAD_VALIGNRecord(swigCPtr);
      }
      swigCPtr = System.IntPtr.Zero;
    }
    System.GC.SuppressFinalize(this);
    base.Dispose();
  }
  /// <summary>
  /// Allocates a fresh native record and owns it, so Dispose deletes it.
  /// </summary>
  public tDC_ROAD_VALIGNRecord() : this(NativeMethods.__new_tDC_ROAD_VALIGNRecord(), true) {
  }

  public double dStartStation {
    set {
      NativeMethods.__set_tDC_ROAD_VALIGNRecord_dStartStation(swigCPtr, value);
    } 
    get {
      return NativeMethods.__get_tDC_ROAD_VALIGNRecord_dStartStation(swigCPtr);
    } 
  }
  
  public double dStartElevation {
    set {
      NativeMethods.__set_tDC_ROAD_VALIGNRecord_dStartElevation(swigCPtr, value);
    } 
    get {
      return NativeMethods.__get_tDC_ROAD_VALIGNRecord_dStartElevation(swigCPtr);
    } 
  }
  
}

}
