/*
 * Wraps a native menu-attribute record, exposing two string fields and an integer index through
 * native get and set calls. The native pointer is kept here while the base receives an upcast
 * copy, and Dispose, which the finalizer also runs, frees the record only when this wrapper owns
 * it, then hands cleanup to the base.
 */
namespace ConstProjectionNS {
using System;

public class tDC_ATTRIBUTE_MENURecord : tDC_BaseRecord {
  /// <summary>
  /// Hides the base pointer; every accessor here passes this record-typed pointer to native code.
  /// </summary>
  private new IntPtr swigCPtr;

  public new static IntPtr getCPtr(tDC_ATTRIBUTE_MENURecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  public tDC_ATTRIBUTE_MENURecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ATTRIBUTE_MENURecord_SWIGSmartPtrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public new bool IsNullPointer () {
    return swigCPtr == IntPtr.Zero;
  }

  public new static tDC_ATTRIBUTE_MENURecord CreateNullPointer () {
    return new tDC_ATTRIBUTE_MENURecord(IntPtr.Zero, false);
  }
  
  ~tDC_ATTRIBUTE_MENURecord() {
    Dispose();
  }

  public override void Dispose() {
    // Ownership is cleared before deleting, so a repeated Dispose, such as one from the finalizer,
    // never frees the record twice.
    if (swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_ATTRIBUTE_MENURecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_ATTRIBUTE_MENURecord() : this(NativeMethods.new_tDC_ATTRIBUTE_MENURecord(), true) {
  }

  public CStringWrapper @sAttributeName {
    set {
      NativeMethods.tDC_ATTRIBUTE_MENURecord_sAttributeName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_ATTRIBUTE_MENURecord_sAttributeName_get(swigCPtr);
      // The returned wrapper is non-owning, so disposing it leaves the string inside this record
      // alive.
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  public CStringWrapper @sMenuItem {
    set {
      NativeMethods.tDC_ATTRIBUTE_MENURecord_sMenuItem_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_ATTRIBUTE_MENURecord_sMenuItem_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  public int @iIndex {
    set {
      NativeMethods.tDC_ATTRIBUTE_MENURecord_iIndex_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_ATTRIBUTE_MENURecord_iIndex_get(swigCPtr);
    }
  }

}

}
