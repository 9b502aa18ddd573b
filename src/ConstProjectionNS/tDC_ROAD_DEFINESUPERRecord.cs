/*
 * Exposes a native record with start and end station doubles, reached through its own handle plus
 * the base-class handle from the upcast call. Both properties read and write the native fields
 * directly on every access, and nothing is cached on the managed side.
 */
namespace ConstProjectionNS {
  using System;

  public class tDC_ROAD_DEFINESUPERRecord : tDC_BaseRecord {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer() {
      return (this.swigCPtr == global::System.IntPtr.Zero);
    }

    /// <summary>
    /// Builds a zero-pointer, non-owning instance, for which IsNullPointer returns true and Dispose
    /// does no native delete.
    /// </summary>
    public static tDC_ROAD_DEFINESUPERRecord CreateNullPointer() {
      return new tDC_ROAD_DEFINESUPERRecord(global::System.IntPtr.Zero,false);
    }

    public tDC_ROAD_DEFINESUPERRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_DEFINESUPERRecord_SWIGUpcast(cPtr), cMemoryOwn) {
      this.swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr(tDC_ROAD_DEFINESUPERRecord obj) {
      return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_ROAD_DEFINESUPERRecord() {
      Dispose();
    }

    /// <summary>
    /// Deletes through the derived handle when owned, then clears ownership before base.Dispose
    /// runs, so this class never deletes the same record twice.
    /// </summary>
    public override void Dispose() {
      if (swigCPtr != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_ROAD_DEFINESUPERRecord(swigCPtr);
        }
      }
      swigCPtr = global::System.IntPtr.Zero;
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }

    public tDC_ROAD_DEFINESUPERRecord() : this(NativeMethods.new_tDC_ROAD_DEFINESUPERRecord(), true) {
    }

    /// <summary>
    /// Calls on a disposed or null-pointer instance pass IntPtr.Zero to the native accessor.
    /// </summary>
    public double dStartStation { set { NativeMethods.tDC_ROAD_DEFINESUPERRecord_dStartStation_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_DEFINESUPERRecord_dStartStation_get(swigCPtr); } }
    public double dEndStation { set { NativeMethods.tDC_ROAD_DEFINESUPERRecord_dEndStation_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_DEFINESUPERRecord_dEndStation_get(swigCPtr); } }
  }
}
