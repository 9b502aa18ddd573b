/*
 * Exposes a native job record to managed code as a job identifier string plus six integer
 * settings. These cover point-ID type, elevation inclusion, and the atmospheric,
 * curvature-and-refraction, refraction-constant and sea-level correction values. Every property
 * reads or writes the native record immediately through NativeMethods using the held pointer. The
 * parameterless constructor allocates a record that the wrapper owns, while the pointer
 * constructor can wrap an existing record without ownership. Only owned records are deleted on
 * Dispose.
 */
using System;

namespace ConstProjectionNS {
using System;

public class tDC_JOBRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public tDC_JOBRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_JOBRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }
  
	public bool IsNullPointer()
	{
		return swigCPtr == IntPtr.Zero;
	}

	/// <summary>
	/// Builds a wrapper around a zero pointer without ownership, so IsNullPointer reports true and
	/// this class's Dispose deletes nothing.
	/// </summary>
	public static tDC_JOBRecord CreateNullPointer()
	{
		return new tDC_JOBRecord(IntPtr.Zero, false);
	}

  public static IntPtr getCPtr(tDC_JOBRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_JOBRecord() {
    Dispose();
  }
  
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_JOBRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  /// <summary>
  /// Allocates a new native job record and passes true for ownership, so Dispose or the finalizer
  /// will delete it.
  /// </summary>
  public tDC_JOBRecord() : this(NativeMethods.new_tDC_JOBRecord(), true) {
  }

  public CStringWrapper sJobIdentifier {
    set {
      NativeMethods.tDC_JOBRecord_sJobIdentifier_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_JOBRecord_sJobIdentifier_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }
  
  /// <summary>
  /// The int settings pass through unchanged, with no range checks or mapping on the managed side.
  /// </summary>
  public int iPointIDType {
    set {
      NativeMethods.tDC_JOBRecord_iPointIDType_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iPointIDType_get(swigCPtr);
      return ret;
    } 
  }
  
  public int iIncludeElevation {
    set {
      NativeMethods.tDC_JOBRecord_iIncludeElevation_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iIncludeElevation_get(swigCPtr);
      return ret;
    } 
  }
  
  public int iAtmosCorrection {
    set {
      NativeMethods.tDC_JOBRecord_iAtmosCorrection_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iAtmosCorrection_get(swigCPtr);
      return ret;
    } 
  }
  
  public int iCurveAndRefCorrection {
    set {
      NativeMethods.tDC_JOBRecord_iCurveAndRefCorrection_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iCurveAndRefCorrection_get(swigCPtr);
      return ret;
    } 
  }
  
  public int iRefractionConstant {
    set {
      NativeMethods.tDC_JOBRecord_iRefractionConstant_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iRefractionConstant_get(swigCPtr);
      return ret;
    } 
  }
  
  public int iSeaLevelCorrection {
    set {
      NativeMethods.tDC_JOBRecord_iSeaLevelCorrection_set(swigCPtr, value);
    } 
    get {
      int ret = NativeMethods.tDC_JOBRecord_iSeaLevelCorrection_get(swigCPtr);
      return ret;
    } 
  }
  

}

}
