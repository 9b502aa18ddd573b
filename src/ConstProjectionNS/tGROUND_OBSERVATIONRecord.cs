/*
 * Wraps one native ground observation record. It holds source and target point IDs and a
 * description as CStringWrapper, slope distance, vertical angle and azimuth as doubles, an int
 * survey method and an eDcPointClass classification. Properties read and write the native fields
 * through NativeMethods on the held pointer. String getters create a new wrapper with ownership
 * false on each call, and the enum crosses the boundary as an int.
 */
namespace ConstProjectionNS {
using System;

public class tGROUND_OBSERVATIONRecord : tDC_BaseRecord {
  /// <summary>
  /// Separate from the pointer the base holds, which is the upcast result; every property here uses
  /// this one.
  /// </summary>
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tGROUND_OBSERVATIONRecord CreateNullPointer() {
    return new tGROUND_OBSERVATIONRecord(IntPtr.Zero, false);
  }

  public tGROUND_OBSERVATIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tGROUND_OBSERVATIONRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tGROUND_OBSERVATIONRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tGROUND_OBSERVATIONRecord() {
    Dispose();
  }

  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tGROUND_OBSERVATIONRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tGROUND_OBSERVATIONRecord() : this(NativeMethods.new_tGROUND_OBSERVATIONRecord(), true) {
  }

  public CStringWrapper sSourcePointID {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_sSourcePointID_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      // Returns null when the native getter gives a zero pointer, so callers must check before
      // use.
      IntPtr cPtr = NativeMethods.tGROUND_OBSERVATIONRecord_sSourcePointID_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public CStringWrapper sTargetPointID {
    set {
      // getCPtr on the value supplies the raw pointer passed to the native setter; the managed
      // wrapper itself is not stored here.
      NativeMethods.tGROUND_OBSERVATIONRecord_sTargetPointID_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tGROUND_OBSERVATIONRecord_sTargetPointID_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public double dSlopeDistance {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_dSlopeDistance_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tGROUND_OBSERVATIONRecord_dSlopeDistance_get(swigCPtr);
    } 
  }

  public double dVAngle {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_dVAngle_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tGROUND_OBSERVATIONRecord_dVAngle_get(swigCPtr);
    } 
  }

  public double dAzimuth {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_dAzimuth_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tGROUND_OBSERVATIONRecord_dAzimuth_get(swigCPtr);
    } 
  }

  public CStringWrapper sDescription {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_sDescription_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tGROUND_OBSERVATIONRecord_sDescription_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public int iSurveyMethod {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_iSurveyMethod_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tGROUND_OBSERVATIONRecord_iSurveyMethod_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Set casts to int and get casts back, so an int with no named eDcPointClass member comes back
  /// as that raw value.
  /// </summary>
  public eDcPointClass eClassification {
    set {
      NativeMethods.tGROUND_OBSERVATIONRecord_eClassification_set(swigCPtr, (int)value);
    } 
    get {
      return (eDcPointClass)NativeMethods.tGROUND_OBSERVATIONRecord_eClassification_get(swigCPtr);
    } 
  }

}

}
