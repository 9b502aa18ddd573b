/*
 * Wraps a native road template element record: each property forwards to a NativeMethods accessor
 * using swigCPtr. Booleans and doubles pass through unchanged, and the feature code comes back as
 * a CStringWrapper. Ownership decides whether Dispose deletes the native record.
 */
using System;

namespace ConstProjectionNS
{
  public class tDC_ROAD_TEMPELEMENTDDRecord : tDC_BaseRecord
  {
    private IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return this.swigCPtr == IntPtr.Zero;
    }

    public static tDC_ROAD_TEMPELEMENTDDRecord CreateNullPointer()
    {
      return new tDC_ROAD_TEMPELEMENTDDRecord(IntPtr.Zero, false);
    }

    /// <summary>
    /// SWIGUpcast supplies the pointer the base record works with; swigCPtr keeps cPtr, and
    /// cMemoryOwn says whether this object frees it.
    /// </summary>
    public tDC_ROAD_TEMPELEMENTDDRecord(IntPtr cPtr, bool cMemoryOwn)
      : base(NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_SWIGUpcast(cPtr), cMemoryOwn)
    {
      this.swigCPtr = cPtr;
    }

    public static IntPtr getCPtr(tDC_ROAD_TEMPELEMENTDDRecord obj)
    {
      return obj == null ? IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_ROAD_TEMPELEMENTDDRecord()
    {
      this.Dispose();
    }

    public override void Dispose()
    {
      if (this.swigCPtr != IntPtr.Zero)
      {
        // Only owned records are deleted; the flag is reset before the call so the finalizer or a
        // second Dispose skips deletion.
        if (this.swigCMemOwn)
        {
          this.swigCMemOwn = false;
          NativeMethods.delete_tDC_ROAD_TEMPELEMENTDDRecord(this.swigCPtr);
        }
      }
      // The pointer is zeroed even when not owned, so IsNullPointer becomes true after any
      // Dispose.
      this.swigCPtr = IntPtr.Zero;
      GC.SuppressFinalize((object) this);
      base.Dispose();
    }

    /// <summary>
    /// Allocates a native record and owns it.
    /// </summary>
    public tDC_ROAD_TEMPELEMENTDDRecord()
      : this(NativeMethods.new_tDC_ROAD_TEMPELEMENTDDRecord(), true)
    {
    }

    public double dHorizontalDistance
    {
      set
      {
        NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_dHorizontalDistance_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_dHorizontalDistance_get(this.swigCPtr);
      }
    }

    public double dHeightDiff
    {
      set
      {
        NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_dHeightDiff_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_dHeightDiff_get(this.swigCPtr);
      }
    }

    public bool bApplySuperelevation
    {
      set
      {
        NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_bApplySuperelevation_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_bApplySuperelevation_get(this.swigCPtr);
      }
    }

    public bool bApplyWidening
    {
      set
      {
        NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_bApplyWidening_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_bApplyWidening_get(this.swigCPtr);
      }
    }

    public CStringWrapper sFeatureCode
    {
      set
      {
        NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_sFeatureCode_set(this.swigCPtr, CStringWrapper.getCPtr(value));
      }
      get
      {
        // Returns a fresh wrapper with ownership false for each read, or null when the native
        // field pointer is zero.
        IntPtr num = NativeMethods.tDC_ROAD_TEMPELEMENTDDRecord_sFeatureCode_get(this.swigCPtr);
        return !(num == IntPtr.Zero) ? new CStringWrapper(num, false) : (CStringWrapper) null;
      }
    }
  }
}
