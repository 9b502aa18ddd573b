namespace ConstProjectionNS {

using System;

public class tDC_D9OBSERVATIONRecord : tDC_OBSERVATIONRecord {
  private IntPtr swigCPtr;

  /// <summary>
  /// The upcast pointer goes to tDC_OBSERVATIONRecord while this class keeps the derived pointer
  /// for its own native calls.
  /// </summary>
  public tDC_D9OBSERVATIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_D9OBSERVATIONRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_D9OBSERVATIONRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_D9OBSERVATIONRecord() {
    Dispose();
  }

  public override void Dispose() {
    // Clearing ownership before deleting ensures the native record is freed at most once across
    // Dispose and the finalizer.
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_D9OBSERVATIONRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    // Finalization is suppressed only after the native delete, so an exception from the delete
    // leaves the finalizer still scheduled.
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_D9OBSERVATIONRecord() : this(NativeMethods.new_tDC_D9OBSERVATIONRecord(), true) {
  }

  public double dSlopeDistanceError {
    set {
      NativeMethods.tDC_D9OBSERVATIONRecord_dSlopeDistanceError_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_D9OBSERVATIONRecord_dSlopeDistanceError_get(swigCPtr);
    } 
  }

  public double dZenithError {
    set {
      NativeMethods.tDC_D9OBSERVATIONRecord_dZenithError_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_D9OBSERVATIONRecord_dZenithError_get(swigCPtr);
    } 
  }

  public double dHAngleError {
    set {
      NativeMethods.tDC_D9OBSERVATIONRecord_dHAngleError_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_D9OBSERVATIONRecord_dHAngleError_get(swigCPtr);
    } 
  }

	/// <summary>
	/// Returns true if the swigCPtr is pointed at null.
	/// Pulling from the method itself permits this to be implemented in a manner that is agnostic to runtime errors in the underlying C++ code
	/// </summary>
	public bool IsNullPointer()
	{
		// This is true for wrappers made by CreateNullPointer and for any disposed wrapper.
		return swigCPtr == IntPtr.Zero;
	}

	/// <summary>
	/// Creates a null pointer for this class
	/// </summary>
	public static tDC_D9OBSERVATIONRecord CreateNullPointer()
	{
		// The wrapper owns nothing, so disposing it never reaches the native delete.
		return new tDC_D9OBSERVATIONRecord(IntPtr.Zero, false);
	}
}

}
