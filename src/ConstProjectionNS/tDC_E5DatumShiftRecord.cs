/*
 * Gives managed access to a native record of six double values and one int, reading and writing
 * each field in native memory on every access. Ownership is fixed at construction: the
 * parameterless constructor allocates a native object and owns it, while the pointer constructor
 * takes an existing one and owns it only if told to. Dispose, called directly or from the
 * finalizer, deletes the native object only when it is owned and then hands on to the base class.
 */
namespace ConstProjectionNS {

using System;

public class tDC_E5DatumShiftRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  /// <summary>
  /// The base class is given the upcast pointer while this class stores the original, so the two
  /// levels hold separate pointers to one native object.
  /// </summary>
  public tDC_E5DatumShiftRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_E5DatumShiftRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_E5DatumShiftRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_E5DatumShiftRecord() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn before the delete and zeroing swigCPtr after it means a second call, such
  /// as the finalizer after an explicit Dispose, does nothing native.
  /// </summary>
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_E5DatumShiftRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  /// <summary>
  /// Passing true makes this instance responsible for deleting the newly allocated native object.
  /// </summary>
  public tDC_E5DatumShiftRecord() : this(NativeMethods.new_tDC_E5DatumShiftRecord(), true) {
  }

  public double dDeltaNorthing {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dDeltaNorthing_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dDeltaNorthing_get(swigCPtr);
    } 
  }

  public double dDeltaEasting {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dDeltaEasting_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dDeltaEasting_get(swigCPtr);
    } 
  }

  public double dDeltaElevation {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dDeltaElevation_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dDeltaElevation_get(swigCPtr);
    } 
  }

  public double dSigmaNorth {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dSigmaNorth_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dSigmaNorth_get(swigCPtr);
    } 
  }

  public double dSigmaEast {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dSigmaEast_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dSigmaEast_get(swigCPtr);
    } 
  }

  public double dSigmaUp {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_dSigmaUp_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_dSigmaUp_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Unlike the other six fields this one is an int, passed through unchanged to and from native
  /// memory.
  /// </summary>
  public int iEpoch {
    set {
      NativeMethods.tDC_E5DatumShiftRecord_iEpoch_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_E5DatumShiftRecord_iEpoch_get(swigCPtr);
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
	public static tDC_E5DatumShiftRecord CreateNullPointer()
	{
		// Being unowned with a zero pointer, the result never deletes anything on Dispose, and
		// IsNullPointer reports true.
		return new tDC_E5DatumShiftRecord(IntPtr.Zero, false);
	}
}

}
