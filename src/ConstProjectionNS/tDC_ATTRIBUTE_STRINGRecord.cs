/*
 * Wraps a native attribute-string record held through the pointer in swigCPtr, and hands the base
 * class the pointer returned by NativeMethods.bdq. Each property read or write goes straight to
 * native memory through a NativeMethods call. Dispose frees the record with apv only when this
 * object owns it.
 */
namespace ConstProjectionNS {

public class tDC_ATTRIBUTE_STRINGRecord : tDC_BaseRecord {
  private global::System.IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == global::System.IntPtr.Zero;
  }

  public static tDC_ATTRIBUTE_STRINGRecord CreateNullPointer() {
    return new tDC_ATTRIBUTE_STRINGRecord(global::System.IntPtr.Zero, false);
  }

  /// <summary>
  /// cMemoryOwn decides whether Dispose frees the record: the parameterless constructor passes true
  /// for a record from apq, and CreateNullPointer passes false with a zero pointer.
  /// </summary>
  public tDC_ATTRIBUTE_STRINGRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.bdq(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_ATTRIBUTE_STRINGRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_ATTRIBUTE_STRINGRecord() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn and zeroing swigCPtr make repeat calls harmless, so a later finalizer
  /// call never reaches apv again.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        global::System.IntPtr ptr = swigCPtr;
        NativeMethods.apv(ptr);
      }
    }
    swigCPtr = global::System.IntPtr.Zero;
    global::System.GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ATTRIBUTE_STRINGRecord() : this(NativeMethods.apq(), true) {
  }

  public CStringWrapper sAttributeName {
    set {
      NativeMethods.apr(swigCPtr, CStringWrapper.getCPtr(value));
    }
    get {
      global::System.IntPtr cPtr = NativeMethods.aps(swigCPtr);
      // A zero native pointer comes back as null; otherwise the wrapper is built with its
      // ownership flag false.
      return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  public CStringWrapper sString {
    set {
      NativeMethods.apt(swigCPtr, CStringWrapper.getCPtr(value));
    }
    get {
      global::System.IntPtr cPtr = NativeMethods.apu(swigCPtr);
      return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

}

}
