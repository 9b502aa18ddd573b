/*
 * Exposes a native attribute record that holds a name string and a double value. The record's own
 * handle is kept alongside the base-class handle produced by the upcast call. Property reads and
 * writes go straight to NativeMethods. An owning instance deletes the native record in Dispose
 * before handing off to the base class.
 */
namespace ConstProjectionNS {
  using System;

  public class tDC_ATTRIBUTE_NUMBERRecord : tDC_BaseRecord {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer() {
      return (this.swigCPtr == global::System.IntPtr.Zero);
    }

    public static tDC_ATTRIBUTE_NUMBERRecord CreateNullPointer() {
      return new tDC_ATTRIBUTE_NUMBERRecord(global::System.IntPtr.Zero,false);
    }

    /// <summary>
    /// The base receives the pointer returned by the upcast call, while this class keeps cPtr for
    /// its own native calls.
    /// </summary>
    public tDC_ATTRIBUTE_NUMBERRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ATTRIBUTE_NUMBERRecord_SWIGUpcast(cPtr), cMemoryOwn) {
      this.swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr(tDC_ATTRIBUTE_NUMBERRecord obj) {
      return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_ATTRIBUTE_NUMBERRecord() {
      Dispose();
    }

    public override void Dispose() {
      if (swigCPtr != global::System.IntPtr.Zero) {
        // swigCMemOwn is the inherited flag. Clearing it before base.Dispose means the base sees
        // no ownership left after the native delete here.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_ATTRIBUTE_NUMBERRecord(swigCPtr);
        }
      }
      swigCPtr = global::System.IntPtr.Zero;
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }

    public tDC_ATTRIBUTE_NUMBERRecord() : this(NativeMethods.new_tDC_ATTRIBUTE_NUMBERRecord(), true) {
    }

    /// <summary>
    /// The getter wraps the returned pointer without ownership, so disposing that wrapper leaves
    /// the string to this record. A zero pointer yields null.
    /// </summary>
    public CStringWrapper sAttributeName { set { NativeMethods.tDC_ATTRIBUTE_NUMBERRecord_sAttributeName_set(swigCPtr, CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_ATTRIBUTE_NUMBERRecord_sAttributeName_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false); } }
    public double dValue { set { NativeMethods.tDC_ATTRIBUTE_NUMBERRecord_dValue_set(swigCPtr, value); } get { return NativeMethods.tDC_ATTRIBUTE_NUMBERRecord_dValue_get(swigCPtr); } }
  }
}
