/*
 * Wraps a native grid-position record so managed code can read and write its point ID, northing,
 * easting, elevation, description, survey-method number and classification. Each property accessor
 * forwards straight to a NativeMethods get or set call on the held pointer, and keeps no managed
 * copy of the value. The wrapper either owns its native record, when made by the parameterless
 * constructor, or refers to one passed in with ownership false. Dispose, called directly or from
 * the finalizer, frees the record only in the owning case.
 */
using System;

namespace ConstProjectionNS {
using System;

public class tDC_GRID_POSITIONRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  /// <summary>
  /// Keeps the derived-type pointer here and hands the base an upcast pointer with the same
  /// ownership flag, so both levels refer to one native object.
  /// </summary>
  public tDC_GRID_POSITIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_GRID_POSITIONRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }
  
	public bool IsNullPointer()
	{
		return swigCPtr == IntPtr.Zero;
	}

	public static tDC_GRID_POSITIONRecord CreateNullPointer()
	{
		return new tDC_GRID_POSITIONRecord(IntPtr.Zero, false);
	}

  public static IntPtr getCPtr(tDC_GRID_POSITIONRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_GRID_POSITIONRecord() {
    Dispose();
  }
  
  public override void Dispose() {
    // Clearing the inherited ownership flag before deleting, and zeroing the pointer afterwards,
    // makes a second Dispose call, such as one from the finalizer, skip the native delete.
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_GRID_POSITIONRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_GRID_POSITIONRecord() : this(NativeMethods.new_tDC_GRID_POSITIONRecord(), true) {
  }

  public CStringWrapper sPointID {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_sPointID_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_GRID_POSITIONRecord_sPointID_get(swigCPtr);
      // A zero native pointer is returned as null, and any other pointer is wrapped with the
      // ownership flag false.
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }
  
  public double dNorthing {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_dNorthing_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GRID_POSITIONRecord_dNorthing_get(swigCPtr);
      return ret;
    } 
  }
  
  public double dEasting {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_dEasting_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GRID_POSITIONRecord_dEasting_get(swigCPtr);
      return ret;
    } 
  }
  
  public double dElevation {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_dElevation_set(swigCPtr, value);
    } 
    get {
      double ret = NativeMethods.tDC_GRID_POSITIONRecord_dElevation_get(swigCPtr);
      return ret;
    } 
  }

  public CStringWrapper sDescription {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_sDescription_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_GRID_POSITIONRecord_sDescription_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }
  
  public int iSurveyMethod {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_iSurveyMethod_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_GRID_POSITIONRecord_iSurveyMethod_get(swigCPtr);
      return ret;
    } 
  }

  public eDcPointClass eClassification {
    set {
      NativeMethods.tDC_GRID_POSITIONRecord_eClassification_set(swigCPtr, (int)value);
    } 
    get {
      eDcPointClass ret = (eDcPointClass)NativeMethods.tDC_GRID_POSITIONRecord_eClassification_get(swigCPtr);
      return ret;
    } 
  }

}

}
