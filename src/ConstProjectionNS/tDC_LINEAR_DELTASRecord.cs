/*
 * Exposes four double fields of a native record as properties, each get and set forwarding to a
 * native call on the held pointer.
 */
using System;

namespace ConstProjectionNS {
public class tDC_LINEAR_DELTASRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  /// <summary>
  /// Wraps a zero pointer without ownership, so IsNullPointer reports true and Dispose does
  /// nothing.
  /// </summary>
  public static tDC_LINEAR_DELTASRecord CreateNullPointer() {
    return new tDC_LINEAR_DELTASRecord(IntPtr.Zero, false);
  }

  /// <summary>
  /// The base receives the pointer after a native conversion, while this class keeps the raw
  /// pointer for its own property calls.
  /// </summary>
  public tDC_LINEAR_DELTASRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.bdw(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_LINEAR_DELTASRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_LINEAR_DELTASRecord() {
    Dispose();
  }

  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        // Clearing the flag before the native call ensures that call runs at most once; zeroing
        // the pointer afterwards makes later Dispose calls do nothing.
        swigCMemOwn = false;
        NativeMethods.arx(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
      base.Dispose();
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Owns the newly obtained native pointer, so Dispose passes it to the release call.
  /// </summary>
  public tDC_LINEAR_DELTASRecord() : this(NativeMethods.aro(), true) {
  }

  public double dStation {
    set {
      NativeMethods.arp(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.arq(swigCPtr);
      return ret;
    } 
  }

  public double dHorizontalDistance {
    set {
      NativeMethods.arr(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.ars(swigCPtr);
      return ret;
    } 
  }

  public double dVerticalDistance {
    set {
      NativeMethods.art(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.aru(swigCPtr);
      return ret;
    } 
  }

  public double dGrade {
    set {
      NativeMethods.arv(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.arw(swigCPtr);
      return ret;
    } 
  }

}

}
