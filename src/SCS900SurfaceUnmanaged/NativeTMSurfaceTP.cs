/*
 * Holds a handle to a native surface object and forwards each call to NativeMethods2, passing that
 * handle. A wrapper either owns the native object or only borrows it. Only an owner deletes the
 * object in Dispose, which the finalizer also calls. The public name/colour/view constructor
 * creates a native object and owns it. The IntPtr constructor wraps an existing pointer with
 * whatever ownership it is given.
 */
using System;

namespace SCS900SurfaceUnmanaged
{
public class NativeTMSurfaceTP : IDisposable {
  /// <summary>
  /// IntPtr.Zero marks a null wrapper, from CreateNullPointer, the protected constructor or a
  /// completed Dispose.
  /// </summary>
  private IntPtr swigCPtr;
  /// <summary>
  /// Only when true does Dispose delete the native object.
  /// </summary>
  protected bool swigCMemOwn;

  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }

  public bool IsPointerOwner() { return swigCMemOwn; }

  /// <summary>
  /// After this, Dispose only forgets the pointer, and whoever took ownership must free the native
  /// object.
  /// </summary>
  public void GiveUpPointerOwnership() { swigCMemOwn = false; }

  public static NativeTMSurfaceTP CreateNullPointer() { return new NativeTMSurfaceTP(IntPtr.Zero, false); }

  public NativeTMSurfaceTP(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// A null wrapper maps to IntPtr.Zero, so native calls receive a null pointer rather than
  /// throwing here.
  /// </summary>
  public static IntPtr getCPtr(NativeTMSurfaceTP obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }
  
  protected NativeTMSurfaceTP() : this(IntPtr.Zero, false) {
  }

  ~NativeTMSurfaceTP() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the pointer zeroed after it, so a second
  /// Dispose, explicit or from the finalizer, deletes nothing twice.
  /// </summary>
  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeTMSurfaceTP(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
  }

  public NativeTMSurfaceTP(string name, int colorLine, int colorPnt, ushort view) : this(NativeMethods2.CSharp_new_NativeTMSurfaceTP(name, colorLine, colorPnt, view), true) {
  }

  /// <summary>
  /// These forwarding methods pass the handle unchecked, including IntPtr.Zero after Dispose or on
  /// a null wrapper.
  /// </summary>
  public void SetDocUnit(int docUnit) {
    NativeMethods2.CSharp_NativeTMSurfaceTP_SetDocUnit(swigCPtr, docUnit);
  }

  public bool SetBoundary(NativeTriVertices ptBoundaryLine, bool bSavePline) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_SetBoundary(swigCPtr, NativeTriVertices.getCPtr(ptBoundaryLine), bSavePline);
    return ret;
  }

  public bool MergeSurface(int lMergeLayer, CStringWrapper layerName) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_MergeSurface(swigCPtr, lMergeLayer, CStringWrapper.getCPtr(layerName));
    return ret;
  }

  public bool CreateFromLayer(string sLayerName, CStringWrapper newName) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_CreateFromLayer(swigCPtr, sLayerName, CStringWrapper.getCPtr(newName));
    return ret;
  }

  public bool ExportToTTM(string fileName) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_ExportToTTM(swigCPtr, fileName);
    return ret;
  }

  public int GetLayer() {
    int ret = NativeMethods2.CSharp_NativeTMSurfaceTP_GetLayer(swigCPtr);
    return ret;
  }

  public bool TriangulateSurface(bool bUseBoundary) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_TriangulateSurface(swigCPtr, bUseBoundary);
    return ret;
  }

  public bool IsTriangulated() {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_IsTriangulated(swigCPtr);
    return ret;
  }

  public bool AddVertex(double x, double y, double z) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_AddVertex(swigCPtr, x, y, z);
    return ret;
  }

  public bool AddBreakLine(double x, double y, double z, double x1, double y1, double z1) {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_AddBreakLine(swigCPtr, x, y, z, x1, y1, z1);
    return ret;
  }

  public bool CreateSurface() {
    bool ret = NativeMethods2.CSharp_NativeTMSurfaceTP_CreateSurface(swigCPtr);
    return ret;
  }

  public void Reset() {
    NativeMethods2.CSharp_NativeTMSurfaceTP_Reset(swigCPtr);
  }

}

}
