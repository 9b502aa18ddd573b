/*
 * Wraps a native TEMPLATE_WIDTH object held through an IntPtr; each property get or set is a
 * NativeMethods call on that pointer, with nothing cached. The ownership flag decides whether
 * Dispose, which the finalizer also calls, frees the native object or only forgets the pointer.
 */
namespace ConstProjectionNS {
using System;

public class TEMPLATE_WIDTH : IDisposable {
  private IntPtr swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object.
  /// </summary>
  protected bool swigCMemOwn;

  public bool IsNullPointer() {
    return (swigCPtr == System.IntPtr.Zero);
  }

  public bool IsPointerOwner() {
    return swigCMemOwn;
  }

  /// <summary>
  /// After this call, Dispose only clears the pointer and leaves the native object alive.
  /// </summary>
  public void GiveUpPointerOwnership() {
    swigCMemOwn = false;
  }

  public static TEMPLATE_WIDTH CreateNullPointer() {
    return new TEMPLATE_WIDTH(IntPtr.Zero, false);
  }

  public TEMPLATE_WIDTH(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// A null wrapper maps to IntPtr.Zero, so callers can pass null.
  /// </summary>
  public static IntPtr getCPtr(TEMPLATE_WIDTH obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~TEMPLATE_WIDTH() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before the delete and the pointer is zeroed afterwards, so a second
  /// Dispose call deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_TEMPLATE_WIDTH(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
  }

  public CStringWrapper sTemplateName {
    set {
      NativeMethods.TEMPLATE_WIDTH_sTemplateName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.TEMPLATE_WIDTH_sTemplateName_get(swigCPtr);
      // The wrapper returned is non-owning, so disposing it does not free the native string.
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  public double dWidthOfFirstSegment {
    set {
      NativeMethods.TEMPLATE_WIDTH_dWidthOfFirstSegment_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.TEMPLATE_WIDTH_dWidthOfFirstSegment_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Allocates a new native object that this wrapper owns.
  /// </summary>
  public TEMPLATE_WIDTH() : this(NativeMethods.new_TEMPLATE_WIDTH(), true) {
  }

}

}
