/*
 * Wraps a native GPS vector record with a raw pointer and an ownership flag: properties read and
 * write native fields through swigCPtr, and Dispose deletes the native record only if this object
 * owns it. X, Y and Z forward to the native dX, dY and dZ accessors.
 */
using System;

namespace ConstProjectionNS
{
  public class tDC_GPS_VECTORRecord : tDC_BaseRecord
  {
    private IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return this.swigCPtr == IntPtr.Zero;
    }

    public static tDC_GPS_VECTORRecord CreateNullPointer()
    {
      return new tDC_GPS_VECTORRecord(IntPtr.Zero, false);
    }

    /// <summary>
    /// The base class receives the pointer converted by SWIGUpcast, while swigCPtr keeps cPtr for
    /// this type's own accessors.
    /// </summary>
    public tDC_GPS_VECTORRecord(IntPtr cPtr, bool cMemoryOwn)
      : base(NativeMethods.tDC_GPS_VECTORRecord_SWIGUpcast(cPtr), cMemoryOwn)
    {
      this.swigCPtr = cPtr;
    }

    /// <summary>
    /// Gives IntPtr.Zero for null, otherwise the record's pointer, which is also zero once the
    /// record is disposed.
    /// </summary>
    public static IntPtr getCPtr(tDC_GPS_VECTORRecord obj)
    {
      return obj == null ? IntPtr.Zero : obj.swigCPtr;
    }

    ~tDC_GPS_VECTORRecord()
    {
      this.Dispose();
    }

    public override void Dispose()
    {
      // With ownership false, for example from CreateNullPointer or a borrowed pointer, the native
      // delete is skipped and only the pointer is cleared.
      if (this.swigCPtr != IntPtr.Zero)
      {
        if (this.swigCMemOwn)
        {
          // Clearing ownership first means a repeated Dispose, such as from the finalizer, cannot
          // delete the record again.
          this.swigCMemOwn = false;
          NativeMethods.delete_tDC_GPS_VECTORRecord(this.swigCPtr);
        }
      }
      this.swigCPtr = IntPtr.Zero;
      GC.SuppressFinalize((object) this);
      base.Dispose();
    }

    /// <summary>
    /// Creates and owns a new native record, which Dispose or the finalizer deletes.
    /// </summary>
    public tDC_GPS_VECTORRecord()
      : this(NativeMethods.new_tDC_GPS_VECTORRecord(), true)
    {
    }

    public CStringWrapper sPointName
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_sPointName_set(this.swigCPtr, CStringWrapper.getCPtr(value));
      }
      get
      {
        // A new wrapper is made on each read and is given false for ownership; a zero pointer from
        // the native side becomes null.
        IntPtr num = NativeMethods.tDC_GPS_VECTORRecord_sPointName_get(this.swigCPtr);
        return !(num == IntPtr.Zero) ? new CStringWrapper(num, false) : (CStringWrapper) null;
      }
    }

    public double X
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_dX_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_dX_get(this.swigCPtr);
      }
    }

    public double Y
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_dY_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_dY_get(this.swigCPtr);
      }
    }

    public double Z
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_dZ_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_dZ_get(this.swigCPtr);
      }
    }

    public CStringWrapper sFeatureCode
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_sFeatureCode_set(this.swigCPtr, CStringWrapper.getCPtr(value));
      }
      get
      {
        IntPtr num = NativeMethods.tDC_GPS_VECTORRecord_sFeatureCode_get(this.swigCPtr);
        return !(num == IntPtr.Zero) ? new CStringWrapper(num, false) : (CStringWrapper) null;
      }
    }

    public int iGpsMethod
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_iGpsMethod_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_iGpsMethod_get(this.swigCPtr);
      }
    }

    public eDcPointClass eClassOfPoint
    {
      set
      {
        // The enum travels as an int with no range check in either direction.
        NativeMethods.tDC_GPS_VECTORRecord_eClassOfPoint_set(this.swigCPtr, (int) value);
      }
      get
      {
        return (eDcPointClass) NativeMethods.tDC_GPS_VECTORRecord_eClassOfPoint_get(this.swigCPtr);
      }
    }

    public double dHorizPrec
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_dHorizPrec_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_dHorizPrec_get(this.swigCPtr);
      }
    }

    public double dVertPrec
    {
      set
      {
        NativeMethods.tDC_GPS_VECTORRecord_dVertPrec_set(this.swigCPtr, value);
      }
      get
      {
        return NativeMethods.tDC_GPS_VECTORRecord_dVertPrec_get(this.swigCPtr);
      }
    }
  }
}
