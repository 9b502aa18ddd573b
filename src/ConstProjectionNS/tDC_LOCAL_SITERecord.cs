/*
 * Wraps one native local site record of six doubles: projection latitude, longitude and height, a
 * scale factor, and false northing and easting offsets. Each property passes straight through to
 * NativeMethods on the held pointer. Setting a value therefore changes the native record at once,
 * and nothing is cached or validated here.
 */
namespace ConstProjectionNS {
using System;

public class tDC_LOCAL_SITERecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  /// <summary>
  /// Yields a wrapper with a zero pointer that owns nothing; IsNullPointer returns true for it, and
  /// its Dispose frees nothing.
  /// </summary>
  public static tDC_LOCAL_SITERecord CreateNullPointer() {
    return new tDC_LOCAL_SITERecord(IntPtr.Zero, false);
  }

  public tDC_LOCAL_SITERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LOCAL_SITERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_LOCAL_SITERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose when the collector finalizes an instance that was never disposed explicitly;
  /// after an explicit Dispose, GC.SuppressFinalize stops this from running.
  /// </summary>
  ~tDC_LOCAL_SITERecord() {
    Dispose();
  }

  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_LOCAL_SITERecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_LOCAL_SITERecord() : this(NativeMethods.new_tDC_LOCAL_SITERecord(), true) {
  }

  public double dProjLatitude {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dProjLatitude_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dProjLatitude_get(swigCPtr);
    } 
  }

  public double dProjLongitude {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dProjLongitude_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dProjLongitude_get(swigCPtr);
    } 
  }

  public double dProjHeight {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dProjHeight_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dProjHeight_get(swigCPtr);
    } 
  }

  public double dScaleFactor {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dScaleFactor_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dScaleFactor_get(swigCPtr);
    } 
  }

  public double dFalseNorthingOffset {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dFalseNorthingOffset_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dFalseNorthingOffset_get(swigCPtr);
    } 
  }

  public double dFalseEastingOffset {
    set {
      NativeMethods.tDC_LOCAL_SITERecord_dFalseEastingOffset_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_LOCAL_SITERecord_dFalseEastingOffset_get(swigCPtr);
    } 
  }

}

}
