/*
 * Wraps a native record through a pointer and exposes its start station, start azimuth, start
 * northing, start easting and station interval as double properties. Every get and set forwards to
 * NativeMethods, so no value is cached on the managed side. The record keeps its own pointer and
 * hands the base class the pointer passed through NativeMethods.bbx. The ownership flag decides
 * whether Dispose releases the native memory.
 */
namespace ConstProjectionNS
{
  public class tDC_ROAD_HALIGNRecord : tDC_BaseRecord
  {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return swigCPtr == global::System.IntPtr.Zero;
    }

    public static tDC_ROAD_HALIGNRecord CreateNullPointer()
    {
      return new tDC_ROAD_HALIGNRecord( global::System.IntPtr.Zero, false );
    }

    /// <summary>
    /// cMemoryOwn tells Dispose whether this wrapper must release the native record;
    /// CreateNullPointer passes a zero pointer and false, which gives a wrapper that owns nothing.
    /// </summary>
    public tDC_ROAD_HALIGNRecord( global::System.IntPtr cPtr, bool cMemoryOwn )
      : base( NativeMethods.bbx( cPtr ), cMemoryOwn )
    {
      swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr( tDC_ROAD_HALIGNRecord obj )
    {
      return ( obj != null ) ? obj.swigCPtr : global::System.IntPtr.Zero;
    }

    ~tDC_ROAD_HALIGNRecord()
    {
      Dispose();
    }

    /// <summary>
    /// The flag is cleared before the native call and the pointer is zeroed after it, so a second
    /// Dispose, including the one from the finalizer, skips the release; base.Dispose still runs
    /// every time.
    /// </summary>
    public override void Dispose()
    {
      if ( swigCPtr != global::System.IntPtr.Zero )
      {
        if ( swigCMemOwn )
        {
          swigCMemOwn = false;
          NativeMethods.vx( swigCPtr );
        }
        swigCPtr = global::System.IntPtr.Zero;
      }
      global::System.GC.SuppressFinalize( this );
      base.Dispose();
    }

    /// <summary>
    /// A wrapper built this way owns the new native record and releases it in Dispose.
    /// </summary>
    public tDC_ROAD_HALIGNRecord()
      : this( NativeMethods.vm(), true )
    {
    }

    public double dStartStation
    {
      get
      {
        return NativeMethods.vo( swigCPtr );
      }
      set
      {
        NativeMethods.vn( swigCPtr, value );
      }
    }

    public double dStartAzimuth
    {
      get
      {
        return NativeMethods.vq( swigCPtr );
      }
      set
      {
        NativeMethods.vp( swigCPtr, value );
      }
    }

    public double dStartNorthing
    {
      get
      {
        return NativeMethods.vs( swigCPtr );
      }
      set
      {
        NativeMethods.vr( swigCPtr, value );
      }
    }

    public double dStartEasting
    {
      get
      {
        return NativeMethods.vu( swigCPtr );
      }
      set
      {
        NativeMethods.vt( swigCPtr, value );
      }
    }

    public double dStationInterval
    {
      get
      {
        return NativeMethods.vw( swigCPtr );
      }
      set
      {
        NativeMethods.vv( swigCPtr, value );
      }
    }
  }
}
