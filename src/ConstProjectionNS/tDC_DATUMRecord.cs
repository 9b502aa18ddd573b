/*
 * Gives managed code a handle on one native datum record. Every property getter and setter calls
 * NativeMethods directly on the held pointer, so the values live only on the native side and
 * nothing is kept here. There are three ways to get a record. The parameterless constructor
 * allocates one and owns it. The pointer constructor wraps an existing record with a caller-chosen
 * ownership flag. CreateNullPointer makes an empty one. Dispose, whether called directly or from
 * the finalizer, frees only a record the wrapper owns.
 */
namespace ConstProjectionNS {
using System;

public class tDC_DATUMRecord : tDC_BaseRecord {
  /// <summary>
  /// Pointer this class uses for its own property calls, kept apart from the pointer handed to the
  /// base; Dispose sets it to IntPtr.Zero.
  /// </summary>
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public static tDC_DATUMRecord CreateNullPointer() {
    return new tDC_DATUMRecord(IntPtr.Zero, false);
  }

  /// <summary>
  /// The base receives the result of the upcast call on cPtr, while this class keeps cPtr itself
  /// for its own property calls.
  /// </summary>
  public tDC_DATUMRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_DATUMRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_DATUMRecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_DATUMRecord() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete call and the pointer is zeroed after it. A second
  /// Dispose, such as the finalizer after an explicit call, then finds IntPtr.Zero and deletes
  /// nothing.
  /// </summary>
  public override void Dispose() {
    if(swigCPtr != IntPtr.Zero && swigCMemOwn) {
      swigCMemOwn = false;
      NativeMethods.delete_tDC_DATUMRecord(swigCPtr);
    }
    swigCPtr = IntPtr.Zero;
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_DATUMRecord() : this(NativeMethods.new_tDC_DATUMRecord(), true) {
  }

  /// <summary>
  /// Stored natively as an int; the cast back accepts any int, even one with no named eDatumType
  /// member.
  /// </summary>
  public eDatumType eType {
    set {
      NativeMethods.tDC_DATUMRecord_eType_set(swigCPtr, (int)value);
    } 
    get {
      return (eDatumType)NativeMethods.tDC_DATUMRecord_eType_get(swigCPtr);
    } 
  }

  public double dRadius {
    set {
      NativeMethods.tDC_DATUMRecord_dRadius_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dRadius_get(swigCPtr);
    } 
  }

  public double dFlattening {
    set {
      NativeMethods.tDC_DATUMRecord_dFlattening_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dFlattening_get(swigCPtr);
    } 
  }

  public double dRotationX {
    set {
      NativeMethods.tDC_DATUMRecord_dRotationX_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dRotationX_get(swigCPtr);
    } 
  }

  public double dRotationY {
    set {
      NativeMethods.tDC_DATUMRecord_dRotationY_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dRotationY_get(swigCPtr);
    } 
  }

  public double dRotationZ {
    set {
      NativeMethods.tDC_DATUMRecord_dRotationZ_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dRotationZ_get(swigCPtr);
    } 
  }

  public double dTranslationX {
    set {
      NativeMethods.tDC_DATUMRecord_dTranslationX_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dTranslationX_get(swigCPtr);
    } 
  }

  public double dTranslationY {
    set {
      NativeMethods.tDC_DATUMRecord_dTranslationY_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dTranslationY_get(swigCPtr);
    } 
  }

  public double dTranslationZ {
    set {
      NativeMethods.tDC_DATUMRecord_dTranslationZ_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dTranslationZ_get(swigCPtr);
    } 
  }

  public double dScaleFactorPPM {
    set {
      NativeMethods.tDC_DATUMRecord_dScaleFactorPPM_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_DATUMRecord_dScaleFactorPPM_get(swigCPtr);
    } 
  }

}

}
