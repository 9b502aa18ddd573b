/*
 * Wraps a native RTK reference record whose one exposed field is the reference point name, read
 * and written as a CStringWrapper through NativeMethods. Dispose or the finalizer deletes the
 * record only if it was allocated by the parameterless constructor or passed in with ownership
 * true.
 */
using System;

namespace ConstProjectionNS {
using System;

public class tDC_RTK_REFERENCERecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public tDC_RTK_REFERENCERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_RTK_REFERENCERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }
  
	public bool IsNullPointer()
	{
		return swigCPtr == IntPtr.Zero;
	}

	public static tDC_RTK_REFERENCERecord CreateNullPointer()
	{
		return new tDC_RTK_REFERENCERecord(IntPtr.Zero, false);
	}

  /// <summary>
  /// Returns a zero pointer for a null wrapper, so the result can be passed to native calls
  /// directly.
  /// </summary>
  public static IntPtr getCPtr(tDC_RTK_REFERENCERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_RTK_REFERENCERecord() {
    Dispose();
  }
  
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_RTK_REFERENCERecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_RTK_REFERENCERecord() : this(NativeMethods.new_tDC_RTK_REFERENCERecord(), true) {
  }

  public CStringWrapper sRefPointName { 
    set {
      NativeMethods.tDC_RTK_REFERENCERecord_sRefPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_RTK_REFERENCERecord_sRefPointName_get(swigCPtr);
      CStringWrapper ret = (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      return ret;
    } 
  }

}

}
