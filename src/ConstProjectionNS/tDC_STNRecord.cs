/*
 * Wraps a native record through a pointer and exposes its point ID, northing, easting, elevation,
 * theodolite height and description. The numeric properties forward gets and sets to
 * NativeMethods, while the two string properties exchange CStringWrapper pointers. Only a wrapper
 * built with cMemoryOwn true releases the native record, and it does so once.
 */
namespace ConstProjectionNS
{
  public class tDC_STNRecord : tDC_BaseRecord
  {
    private global::System.IntPtr swigCPtr;

    public bool IsNullPointer()
    {
      return swigCPtr == global::System.IntPtr.Zero;
    }

    public static tDC_STNRecord CreateNullPointer()
    {
      return new tDC_STNRecord( global::System.IntPtr.Zero, false );
    }

    public tDC_STNRecord( global::System.IntPtr cPtr, bool cMemoryOwn )
      : base( NativeMethods.bbs( cPtr ), cMemoryOwn )
    {
      swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr( tDC_STNRecord obj )
    {
      return ( obj != null ) ? obj.swigCPtr : global::System.IntPtr.Zero;
    }

    ~tDC_STNRecord()
    {
      Dispose();
    }

    /// <summary>
    /// Clearing the flag before the native call and zeroing the pointer after it keeps repeated
    /// Dispose calls, including the finalizer's, from releasing the record twice.
    /// </summary>
    public override void Dispose()
    {
      if ( swigCPtr != global::System.IntPtr.Zero )
      {
        if ( swigCMemOwn )
        {
          swigCMemOwn = false;
          NativeMethods.ud( swigCPtr );
        }
        swigCPtr = global::System.IntPtr.Zero;
      }
      global::System.GC.SuppressFinalize( this );
      base.Dispose();
    }

    public tDC_STNRecord()
      : this( NativeMethods.tq(), true )
    {
    }

    public CStringWrapper sPointID
    {
      set
      {
        // The setter hands over the native pointer of the given wrapper, not a copy of its text.
        NativeMethods.tr( swigCPtr, CStringWrapper.getCPtr( value ) );
      }
      get
      {
        // A zero pointer becomes null; otherwise the result is a new wrapper created with
        // ownership false, so it is not asked to release that memory.
        global::System.IntPtr ptr = NativeMethods.ts( swigCPtr );
        return ( ptr == global::System.IntPtr.Zero ) ? null : new CStringWrapper( ptr, false );
      }
    }

    public double dNorthing
    {
      get
      {
        return NativeMethods.tu( swigCPtr );
      }
      set
      {
        NativeMethods.tt( swigCPtr, value );
      }
    }

    public double dEasting
    {
      get
      {
        return NativeMethods.tw( swigCPtr );
      }
      set
      {
        NativeMethods.tv( swigCPtr, value );
      }
    }

    public double dElevation
    {
      get
      {
        return NativeMethods.ty( swigCPtr );
      }
      set
      {
        NativeMethods.tx( swigCPtr, value );
      }
    }

    public double dTheodoliteHeight
    {
      get
      {
        return NativeMethods.ua( swigCPtr );
      }
      set
      {
        NativeMethods.tz( swigCPtr, value );
      }
    }

    public CStringWrapper sDescription
    {
      set
      {
        NativeMethods.ub( swigCPtr, CStringWrapper.getCPtr( value ) );
      }
      get
      {
        global::System.IntPtr ptr = NativeMethods.uc( swigCPtr );
        return ( ptr == global::System.IntPtr.Zero ) ? null : new CStringWrapper( ptr, false );
      }
    }
  }
}
