/*
 * Wraps a native record through a pointer and exposes its station and elevation as double
 * properties whose gets and sets go straight to NativeMethods. The same ownership rule as the
 * other record wrappers applies: only a wrapper created with cMemoryOwn true, as the parameterless
 * constructor does, releases the native record when it is disposed or finalized.
 */
namespace ConstProjectionNS
{
  public class tDC_ROAD_VPOINTRecord : tDC_BaseRecord
  {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return swigCPtr == global::System.IntPtr.Zero;
    }

    public static tDC_ROAD_VPOINTRecord CreateNullPointer()
    {
      return new tDC_ROAD_VPOINTRecord( global::System.IntPtr.Zero, false );
    }

    public tDC_ROAD_VPOINTRecord( global::System.IntPtr cPtr, bool cMemoryOwn )
      : base( NativeMethods.bcj( cPtr ), cMemoryOwn )
    {
      swigCPtr = cPtr;
    }

    /// <summary>
    /// Turns a null wrapper into a zero pointer instead of throwing.
    /// </summary>
    public static global::System.IntPtr getCPtr( tDC_ROAD_VPOINTRecord obj )
    {
      return ( obj != null ) ? obj.swigCPtr : global::System.IntPtr.Zero;
    }

    ~tDC_ROAD_VPOINTRecord()
    {
      Dispose();
    }

    public override void Dispose()
    {
      if ( swigCPtr != global::System.IntPtr.Zero )
      {
        if ( swigCMemOwn )
        {
          swigCMemOwn = false;
          NativeMethods.yv( swigCPtr );
        }
        swigCPtr = global::System.IntPtr.Zero;
      }
      global::System.GC.SuppressFinalize( this );
      base.Dispose();
    }

    public tDC_ROAD_VPOINTRecord()
      : this( NativeMethods.yq(), true )
    {
    }

    public double dStation
    {
      get
      {
        return NativeMethods.ys( swigCPtr );
      }
      set
      {
        NativeMethods.yr( swigCPtr, value );
      }
    }

    public double dElevation
    {
      get
      {
        return NativeMethods.yu( swigCPtr );
      }
      set
      {
        NativeMethods.yt( swigCPtr, value );
      }
    }
  }
}
