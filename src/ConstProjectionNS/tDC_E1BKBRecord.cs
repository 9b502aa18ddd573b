/*
 * Wraps a native record with two string fields and three double fields; each getter and setter
 * calls NativeMethods with the stored pointer, so nothing is cached on the managed side. The
 * default constructor creates and owns the native object, while the pointer constructor can borrow
 * one, and Dispose frees it only when owned.
 */
namespace ConstProjectionNS {

using System;

public class tDC_E1BKBRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  /// <summary>
  /// The base class gets the upcast pointer and this class keeps the original one, so each level
  /// reaches the same native object through its own pointer.
  /// </summary>
  public tDC_E1BKBRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_E1BKBRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_E1BKBRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_E1BKBRecord() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the pointer is zeroed afterwards, so a repeated
  /// Dispose or a later finalizer run never deletes twice.
  /// </summary>
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_E1BKBRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_E1BKBRecord() : this(NativeMethods.new_tDC_E1BKBRecord(), true) {
  }

  public CStringWrapper sStationName {
    set {
      NativeMethods.tDC_E1BKBRecord_sStationName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_E1BKBRecord_sStationName_get(swigCPtr);
      // The wrapper is made with cMemoryOwn false, so disposing it does not free the native
      // string; a zero pointer gives null.
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public CStringWrapper sBacksightName {
    set {
      NativeMethods.tDC_E1BKBRecord_sBacksightName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_E1BKBRecord_sBacksightName_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    } 
  }

  public double dAzimuth {
    set {
      NativeMethods.tDC_E1BKBRecord_dAzimuth_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E1BKBRecord_dAzimuth_get(swigCPtr);
    } 
  }

  public double dF1Reading {
    set {
      NativeMethods.tDC_E1BKBRecord_dF1Reading_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E1BKBRecord_dF1Reading_get(swigCPtr);
    } 
  }

  public double dF2Reading {
    set {
      NativeMethods.tDC_E1BKBRecord_dF2Reading_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E1BKBRecord_dF2Reading_get(swigCPtr);
    } 
  }

	/// <summary>
	/// Returns true if the swigCPtr is pointed at null.
	/// Pulling from the method itself permits this to be implemented in a manner that is agnostic to runtime errors in the underlying C++ code
	/// </summary>
	public bool IsNullPointer()
	{
		return swigCPtr == IntPtr.Zero;
	}

	/// <summary>
	/// Creates a null pointer for this class
	/// </summary>
	public static tDC_E1BKBRecord CreateNullPointer()
	{
		// With a zero pointer and no ownership, Dispose skips the native delete and IsNullPointer
		// returns true.
		return new tDC_E1BKBRecord(IntPtr.Zero, false);
	}
}

}
