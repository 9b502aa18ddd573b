/*
 * Wraps one native projection record: the object holds a raw pointer, and each property forwards
 * to a NativeMethods getter or setter for the matching native field. Dispose, called directly or
 * by the finalizer, deletes the record only when this object owns it, then zeroes the pointer.
 * Enums pass as ints and strings as CStringWrapper objects.
 */
using System;

namespace ConstProjectionNS
{
  public class tDC_EXTENDED_PROJECTIONRecord : tDC_BaseRecord
  {
    /// <summary>
    /// Pointer to the native record as this type; the base class is handed a separately upcast
    /// pointer, and this one is zeroed by Dispose.
    /// </summary>
    private IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return this.swigCPtr == IntPtr.Zero;
    }

    public static tDC_EXTENDED_PROJECTIONRecord CreateNullPointer()
    {
      return new tDC_EXTENDED_PROJECTIONRecord(IntPtr.Zero, false);
    }

    /// <summary>
    /// SWIGUpcast converts cPtr into the pointer the base record type works with, while this class
    /// keeps the original for its own accessors; cMemoryOwn true means this object deletes the
    /// record.
    /// </summary>
    public tDC_EXTENDED_PROJECTIONRecord(IntPtr cPtr, bool cMemoryOwn)
      : base(NativeMethods.tDC_EXTENDED_PROJECTIONRecord_SWIGUpcast(cPtr), cMemoryOwn)
    {
      this.swigCPtr = cPtr;
    }

    /// <summary>
    /// Gives IntPtr.Zero for a null record, so callers can pass one to native code without a null
    /// check.
    /// </summary>
    public static IntPtr getCPtr(tDC_EXTENDED_PROJECTIONRecord obj)
    {
      return obj == null ? IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_EXTENDED_PROJECTIONRecord()
    {
      this.Dispose();
    }

    public override void Dispose()
    {
      // Deletion needs both a live pointer and ownership; a record built on a borrowed pointer is
      // only detached, never deleted here.
      if (this.swigCPtr != IntPtr.Zero)
      {
        if (this.swigCMemOwn)
        {
          // The flag is cleared before the native delete so a second Dispose, including one from
          // the finalizer, cannot free the record twice.
          this.swigCMemOwn = false;
          NativeMethods.delete_tDC_EXTENDED_PROJECTIONRecord(this.swigCPtr);
        }
      }
      // Zeroing the pointer makes later Dispose calls skip deletion and makes IsNullPointer report
      // true.
      this.swigCPtr = IntPtr.Zero;
      // The finalizer would only repeat this work, so it is suppressed once cleanup has run.
      GC.SuppressFinalize((object) this);
      base.Dispose();
    }

    /// <summary>
    /// Allocates a fresh native record and takes ownership of it, so Dispose or the finalizer
    /// deletes it.
    /// </summary>
    public tDC_EXTENDED_PROJECTIONRecord()
      : this(NativeMethods.new_tDC_EXTENDED_PROJECTIONRecord(), true)
    {
    }

    public eDcProjectionType eProjType
    {
      set
      {
        // Sent as its int value and cast back on get without a range check, so any int the native
        // field holds comes back even if it names no eDcProjectionType member.
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eProjType_set(this.swigCPtr, (int) value);
      }
      get
      {
        return (eDcProjectionType) NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eProjType_get(this.swigCPtr);
      }
    }

    public double dLatitude
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dLatitude_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dLatitude_get(this.swigCPtr);
      }
    }

    public double dLongitude
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dLongitude_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dLongitude_get(this.swigCPtr);
      }
    }

    public double dOriginHeight
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginHeight_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginHeight_get(this.swigCPtr);
      }
    }

    public double dOriginNorth
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginNorth_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginNorth_get(this.swigCPtr);
      }
    }

    public double dOriginEast
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginEast_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginEast_get(this.swigCPtr);
      }
    }

    public double dOriginElev
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginElev_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOriginElev_get(this.swigCPtr);
      }
    }

    public double dScaleFactor
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dScaleFactor_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dScaleFactor_get(this.swigCPtr);
      }
    }

    public double dOrientation1
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOrientation1_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOrientation1_get(this.swigCPtr);
      }
    }

    public double dOrientation2
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOrientation2_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_dOrientation2_get(this.swigCPtr);
      }
    }

    public eOriginCenter eCenter
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eCenter_set(this.swigCPtr, (int) value);
      }
      get
      {
        return (eOriginCenter) NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eCenter_get(this.swigCPtr);
      }
    }

    public eAzimuthFormat eFormat
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eFormat_set(this.swigCPtr, (int) value);
      }
      get
      {
        return (eAzimuthFormat) NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eFormat_get(this.swigCPtr);
      }
    }

    public int Rectify
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_Rectify_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_EXTENDED_PROJECTIONRecord_Rectify_get(this.swigCPtr);
      }
    }

    public eProjectionArea eProjArea
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eProjArea_set(this.swigCPtr, (int) value);
      }
      get
      {
        return (eProjectionArea) NativeMethods.tDC_EXTENDED_PROJECTIONRecord_eProjArea_get(this.swigCPtr);
      }
    }

    public CStringWrapper sFile1
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_sFile1_set(this.swigCPtr, CStringWrapper.getCPtr(value));
      }
      get
      {
        // Each get builds a new wrapper around the string pointer inside the native record,
        // passing false for ownership, and returns null when the native side gives back
        // IntPtr.Zero.
        IntPtr num = NativeMethods.tDC_EXTENDED_PROJECTIONRecord_sFile1_get(this.swigCPtr);
        return !(num == IntPtr.Zero) ? new CStringWrapper(num, false) : (CStringWrapper) null;
      }
    }

    public CStringWrapper sFile2
    {
      set
      {
        NativeMethods.tDC_EXTENDED_PROJECTIONRecord_sFile2_set(this.swigCPtr, CStringWrapper.getCPtr(value));
      }
      get
      {
        // Same rule as sFile1: a fresh wrapper per read with ownership false, or null for a zero
        // pointer.
        IntPtr num = NativeMethods.tDC_EXTENDED_PROJECTIONRecord_sFile2_get(this.swigCPtr);
        return !(num == IntPtr.Zero) ? new CStringWrapper(num, false) : (CStringWrapper) null;
      }
    }
  }
}
