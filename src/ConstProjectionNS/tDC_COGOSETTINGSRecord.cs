/*
 * Wraps a native settings record whose two integer fields are read and written through
 * NativeMethods on every access, with nothing cached on the managed side. The base class receives
 * the pointer returned by bdj, and amr allocates a new record when no pointer is given.
 */
namespace ConstProjectionNS {

public class tDC_COGOSETTINGSRecord : tDC_BaseRecord {
  private global::System.IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == global::System.IntPtr.Zero;
  }

  public static tDC_COGOSETTINGSRecord CreateNullPointer() {
    return new tDC_COGOSETTINGSRecord(global::System.IntPtr.Zero, false);
  }

  /// <summary>
  /// Passing true for cMemoryOwn makes Dispose release the record through amw.
  /// </summary>
  public tDC_COGOSETTINGSRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.bdj(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_COGOSETTINGSRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_COGOSETTINGSRecord() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before amw, so the native free runs at most once even when both Dispose
  /// and the finalizer run.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        global::System.IntPtr ptr = swigCPtr;
        NativeMethods.amw(ptr);
      }
    }
    swigCPtr = global::System.IntPtr.Zero;
    global::System.GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_COGOSETTINGSRecord() : this(NativeMethods.amr(), true) {
  }

  public int iAzimuthDirection {
    set {
      NativeMethods.ams(swigCPtr, value);
    }
    get {
      return NativeMethods.amt(swigCPtr);
    }
  }

  public int iGridOrientation {
    set {
      NativeMethods.amu(swigCPtr, value);
    }
    get {
      return NativeMethods.amv(swigCPtr);
    }
  }

}

}
