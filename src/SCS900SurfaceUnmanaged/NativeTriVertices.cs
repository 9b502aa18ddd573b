/*
 * Holds a native vertex collection behind a handle, with the same rule that only an owning wrapper
 * deletes the native object on Dispose or finalization. Vertex adds and size queries or changes
 * pass the handle straight to NativeMethods2.
 */
using System;

namespace SCS900SurfaceUnmanaged {
public class NativeTriVertices : IDisposable {
  private IntPtr smallSmallTin;
  protected bool swigCMemOwn;

  public bool IsNullPointer() {
    return smallSmallTin == IntPtr.Zero;
  }

  public bool IsPointerOwner() {
    return swigCMemOwn;
  }

  /// <summary>
  /// Once cleared, disposing only drops the handle and leaves the native collection alive.
  /// </summary>
  public void GiveUpPointerOwnership() {
    swigCMemOwn = false;
  }

  public static NativeTriVertices CreateNullPointer() {
    return new NativeTriVertices(IntPtr.Zero, false);
  }

  public NativeTriVertices(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    smallSmallTin = cPtr;
  }

  public static IntPtr getCPtr(NativeTriVertices obj) {
    return (obj == null) ? IntPtr.Zero : obj.smallSmallTin;
  }

  ~NativeTriVertices() {
    Dispose();
  }

  /// <summary>
  /// Zeroing the handle makes any second call skip the delete.
  /// </summary>
  public virtual void Dispose() {
    if(smallSmallTin != IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeTriVertices(smallSmallTin);
      }
      smallSmallTin = IntPtr.Zero;
    }
    System.GC.SuppressFinalize(this);
  }

  public NativeTriVertices() : this(NativeMethods2.CSharp_new_NativeTriVertices(), true) {
  }

  public int GetSize() {
    return NativeMethods2.CSharp_NativeTriVertices_GetSize(smallSmallTin);
  }

  public void SetSize(int newSize, int growBy) {
    NativeMethods2.CSharp_NativeTriVertices_SetSize(smallSmallTin, newSize, growBy);
  }

  /// <summary>
  /// Each call passes the wrapper's handle, so a null wrapper passes a zero pointer.
  /// </summary>
  public void AddVertex(double x, double y, double z) {
    NativeMethods2.CSharp_NativeTriVertices_AddVertex(smallSmallTin, x, y, z);
  }
}
}
