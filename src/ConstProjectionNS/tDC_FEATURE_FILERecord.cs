/*
 * Wraps one native feature file record: two string fields exposed as CStringWrapper, a stored flag
 * and an int checksum, all read and written through NativeMethods on the held pointer. String
 * getters build a fresh wrapper on each call rather than caching one.
 */
namespace ConstProjectionNS {
using System;

public class tDC_FEATURE_FILERecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_FEATURE_FILERecord CreateNullPointer() {
    return new tDC_FEATURE_FILERecord(IntPtr.Zero, false);
  }

  public tDC_FEATURE_FILERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_FEATURE_FILERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_FEATURE_FILERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_FEATURE_FILERecord() {
    Dispose();
  }

  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_FEATURE_FILERecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  /// <summary>
  /// Allocates a new native record and takes ownership of it, so Dispose or the finalizer deletes
  /// it.
  /// </summary>
  public tDC_FEATURE_FILERecord() : this(NativeMethods.new_tDC_FEATURE_FILERecord(), true) {
  }

  public CStringWrapper strFileName {
    set {
      NativeMethods.tDC_FEATURE_FILERecord_strFileName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      // A zero pointer from the native call yields null. Otherwise a new wrapper is built with
      // ownership false, so two reads give two distinct wrapper objects.
      IntPtr cPtr = NativeMethods.tDC_FEATURE_FILERecord_strFileName_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public bool bStored {
    set {
      NativeMethods.tDC_FEATURE_FILERecord_bStored_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_FEATURE_FILERecord_bStored_get(swigCPtr);
    } 
  }

  public int iCheckSum {
    set {
      NativeMethods.tDC_FEATURE_FILERecord_iCheckSum_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_FEATURE_FILERecord_iCheckSum_get(swigCPtr);
    } 
  }

  public CStringWrapper strInternalName {
    set {
      NativeMethods.tDC_FEATURE_FILERecord_strInternalName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_FEATURE_FILERecord_strInternalName_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

}

}
