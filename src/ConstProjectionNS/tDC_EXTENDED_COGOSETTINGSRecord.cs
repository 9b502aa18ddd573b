/*
 * Wraps one native extended settings record with two ints and a default elevation, each property
 * reading or writing the native field directly through the held pointer. Lifetime follows the same
 * pattern as the other record wrappers: a record made by the parameterless constructor is owned,
 * and it is freed once by Dispose or the finalizer.
 */
namespace ConstProjectionNS {
using System;

public class tDC_EXTENDED_COGOSETTINGSRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_EXTENDED_COGOSETTINGSRecord CreateNullPointer() {
    return new tDC_EXTENDED_COGOSETTINGSRecord(IntPtr.Zero, false);
  }

  public tDC_EXTENDED_COGOSETTINGSRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  /// <summary>
  /// A null argument maps to IntPtr.Zero, so callers can pass a missing record to native code as a
  /// null pointer.
  /// </summary>
  public static IntPtr getCPtr(tDC_EXTENDED_COGOSETTINGSRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_EXTENDED_COGOSETTINGSRecord() {
    Dispose();
  }

  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_EXTENDED_COGOSETTINGSRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_EXTENDED_COGOSETTINGSRecord() : this(NativeMethods.new_tDC_EXTENDED_COGOSETTINGSRecord(), true) {
  }

  /// <summary>
  /// No check of swigCPtr is made, so on a disposed or CreateNullPointer instance every property
  /// passes IntPtr.Zero to the native call.
  /// </summary>
  public int iAzimuthDirection {
    set {
      NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_iAzimuthDirection_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_iAzimuthDirection_get(swigCPtr);
    } 
  }

  public int iGridOrientation {
    set {
      NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_iGridOrientation_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_iGridOrientation_get(swigCPtr);
    } 
  }

  public double dDefaultElevation {
    set {
      NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_dDefaultElevation_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_EXTENDED_COGOSETTINGSRecord_dDefaultElevation_get(swigCPtr);
    } 
  }
}
}
