/*
 * Wraps a native TIN file object through a pointer and forwards every query to a matching
 * NativeMethods2 entry point. Counts, vertices, triangles, edges, seed points and header values
 * come back through return values and out parameters. The expected order is Open, then the
 * queries, then CloseFile, with IsOpen reporting the state. The wrapper itself tracks only the
 * pointer and whether it owns it, and GiveUpPointerOwnership lets Dispose leave the native object
 * alone.
 */
using System;

namespace SCS900SurfaceUnmanaged
{
  public class NativeTinFile : IDisposable
  {
    private IntPtr swigCPtr;

    /// <summary>
    /// True when Dispose must delete the native object; the constructor sets it, and
    /// GiveUpPointerOwnership or the first owning Dispose clears it.
    /// </summary>
    protected bool swigCMemOwn;

    public bool IsNullPointer()
    {
      return swigCPtr == IntPtr.Zero;
    }

    public bool IsPointerOwner()
    {
      return swigCMemOwn;
    }

    /// <summary>
    /// After this call Dispose only forgets the pointer, so whoever now holds the native object
    /// must delete it.
    /// </summary>
    public void GiveUpPointerOwnership()
    {
      swigCMemOwn = false;
    }

    public static NativeTinFile CreateNullPointer()
    {
      return new NativeTinFile( IntPtr.Zero, false );
    }

    public NativeTinFile( IntPtr cPtr, bool cMemoryOwn )
    {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = cPtr;
    }

    public static IntPtr getCPtr( NativeTinFile obj )
    {
      return ( obj != null ) ? obj.swigCPtr : IntPtr.Zero;
    }

    ~NativeTinFile()
    {
      Dispose();
    }

    /// <summary>
    /// Deletes the native object only if this wrapper owns it, then zeroes the pointer so later
    /// calls, including the finalizer's, do nothing; derived overrides of this virtual method
    /// depend on it running to release the object.
    /// </summary>
    public virtual void Dispose()
    {
      if ( swigCPtr != IntPtr.Zero )
      {
        if ( swigCMemOwn )
        {
          swigCMemOwn = false;
          NativeMethods2.CSharp_delete_NativeTinFile( swigCPtr );
        }
        swigCPtr = IntPtr.Zero;
      }
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// The parameterless constructor creates a fresh native object and takes ownership of it.
    /// </summary>
    public NativeTinFile()
      : this( NativeMethods2.CSharp_new_NativeTinFile(), true )
    {
    }

    public bool Open( string fileName, bool bXIsNorthing, bool bOpenReadOnly )
    {
      // Returns the native result of opening fileName, with the bXIsNorthing and bOpenReadOnly
      // flags handed over unchanged.
      return NativeMethods2.CSharp_NativeTinFile_Open( swigCPtr, fileName, bXIsNorthing, bOpenReadOnly );
    }

    public UInt32 GetVertexCount()
    {
      return NativeMethods2.CSharp_NativeTinFile_GetVertexCount( swigCPtr );
    }

    public UInt32 GetTriangleCount()
    {
      return NativeMethods2.CSharp_NativeTinFile_GetTriangleCount( swigCPtr );
    }

    public UInt32 GetEdgeListCount()
    {
      return NativeMethods2.CSharp_NativeTinFile_GetEdgeListCount( swigCPtr );
    }

    public bool GetEdgeTriangle( UInt32 index, out UInt32 triangleIndex )
    {
      return NativeMethods2.CSharp_NativeTinFile_GetEdgeTriangle( swigCPtr, index, out triangleIndex );
    }

    /// <summary>
    /// The indexed getters share one pattern: the bool result comes straight from the native call,
    /// and the out parameters carry the values it wrote.
    /// </summary>
    public bool GetVertex( UInt32 index, out double north, out double east, out double elev )
    {
      return NativeMethods2.CSharp_NativeTinFile_GetVertex( swigCPtr, index, out north, out east, out elev );
    }

    public bool GetTriangle( UInt32 index, out UInt32 vertices1, out UInt32 vertices2, out UInt32 vertices3, out UInt32 neighbors1, out UInt32 neighbors2, out UInt32 neighbors3 )
    {
      return NativeMethods2.CSharp_NativeTinFile_GetTriangle( swigCPtr, index, out vertices1, out vertices2, out vertices3, out neighbors1, out neighbors2, out neighbors3 );
    }

    public bool GetSeedPoint( UInt32 index, out double north, out double east, out UInt32 triangleIndex )
    {
      return NativeMethods2.CSharp_NativeTinFile_GetSeedPoint( swigCPtr, index, out north, out east, out triangleIndex );
    }

    public bool IsWithinBoundary( double north, double east )
    {
      return NativeMethods2.CSharp_NativeTinFile_IsWithinBoundary( swigCPtr, north, east );
    }

    public void GetHeaderInfo( out double eastOffset, out double northOffset, out double eastMin, out double eastMax, out double northMin, out double northMax, out uint vertexCount, out uint seedCount, out uint edgelistCount )
    {
      // Unlike the indexed getters, this returns no status, so the out values are only whatever
      // the native call sets.
      NativeMethods2.CSharp_NativeTinFile_GetHeaderInfo( swigCPtr, out eastOffset, out northOffset, out eastMin, out eastMax, out northMin, out northMax, out vertexCount, out seedCount, out edgelistCount );
    }

    public bool IsOpen()
    {
      return NativeMethods2.CSharp_NativeTinFile_IsOpen( swigCPtr );
    }

    public void CloseFile()
    {
      NativeMethods2.CSharp_NativeTinFile_CloseFile( swigCPtr );
    }

    public byte GetVertexUnits()
    {
      return NativeMethods2.CSharp_NativeTinFile_GetVertexUnits( swigCPtr );
    }

    public void GetMinElevation( out double elev )
    {
      // The minimum and maximum elevation also come back through out parameters with no status
      // result.
      NativeMethods2.CSharp_NativeTinFile_GetMinElevation( swigCPtr, out elev );
    }

    public void GetMaxElevation( out double elev )
    {
      NativeMethods2.CSharp_NativeTinFile_GetMaxElevation( swigCPtr, out elev );
    }

    public bool GetXIsNorthing()
    {
      return NativeMethods2.CSharp_NativeTinFile_GetXIsNorthing( swigCPtr );
    }
  }
}
