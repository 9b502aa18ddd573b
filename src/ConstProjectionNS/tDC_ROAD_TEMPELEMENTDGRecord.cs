/*
 * Managed wrapper around a native road template element record. It holds a native pointer, hands
 * an upcast pointer to tDC_BaseRecord, and forwards every property read and write to NativeMethods
 * calls on that pointer. Ownership decides whether disposing deletes the native object.
 */
using System;

namespace ConstProjectionNS {
  public class tDC_ROAD_TEMPELEMENTDGRecord : tDC_BaseRecord {
    private IntPtr swigCPtr;

    public bool IsNullPointer() {
        return swigCPtr == IntPtr.Zero;
    }

    /// <summary>
    /// Returns a wrapper with a zero pointer that owns nothing; IsNullPointer reports true for it,
    /// and disposing it deletes nothing.
    /// </summary>
    public static tDC_ROAD_TEMPELEMENTDGRecord CreateNullPointer() {
        return new tDC_ROAD_TEMPELEMENTDGRecord(IntPtr.Zero, false);
    }

    public tDC_ROAD_TEMPELEMENTDGRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = cPtr;
    }

    /// <summary>
    /// Returns the raw pointer for passing to native calls, with a null wrapper mapped to
    /// IntPtr.Zero.
    /// </summary>
    public static IntPtr getCPtr(tDC_ROAD_TEMPELEMENTDGRecord obj) {
      return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_ROAD_TEMPELEMENTDGRecord() {
      Dispose();
    }

    /// <summary>
    /// Deletes the native record only when this wrapper owns it. The inherited ownership flag is
    /// cleared before the delete and the pointer is zeroed afterwards, so a second Dispose,
    /// including one from the finalizer, deletes nothing. The base record is disposed last.
    /// </summary>
    public override void Dispose() {
      if(swigCPtr != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_ROAD_TEMPELEMENTDGRecord(swigCPtr);
        }
        swigCPtr = IntPtr.Zero;
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }

    /// <summary>
    /// Creates a new native record and takes ownership of it, so Dispose will delete it.
    /// </summary>
    public tDC_ROAD_TEMPELEMENTDGRecord() : this(NativeMethods.new_tDC_ROAD_TEMPELEMENTDGRecord(), true) {
    }

    public int iOption {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_iOption_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_iOption_get(swigCPtr);
      } 
    }

    public double dGrade {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dGrade_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dGrade_get(swigCPtr);
      } 
    }

    public double dHorizontalDistance {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dHorizontalDistance_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dHorizontalDistance_get(swigCPtr);
      } 
    }

    public double dVerticalDistance {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dVerticalDistance_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dVerticalDistance_get(swigCPtr);
      } 
    }

    public double dOffset {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dOffset_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dOffset_get(swigCPtr);
      } 
    }

    public double dHeightDiff {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dHeightDiff_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_dHeightDiff_get(swigCPtr);
      } 
    }

    public bool bApplySuperelevation {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_bApplySuperelevation_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_bApplySuperelevation_get(swigCPtr);
      } 
    }

    public bool bApplyWidening {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_bApplyWidening_set(swigCPtr, value);
      } 
      get {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_bApplyWidening_get(swigCPtr);
      } 
    }

    public CStringWrapper sFeatureCode {
      set {
        NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
      } 
      get {
        // A zero native pointer yields null; otherwise the string wrapper is created without
        // ownership, so disposing it does not delete the native string.
        IntPtr cPtr = NativeMethods.tDC_ROAD_TEMPELEMENTDGRecord_sFeatureCode_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
      } 
    }

  }

}
