/*
 * Wraps a native contour generator behind an owned or borrowed handle and forwards every call to
 * NativeMethods2. The parameterless constructor creates a native generator and owns it. OpenTTM
 * attaches a TIN file through its handle. The two Generate methods produce contour lines either at
 * a distance interval or as an interval count, each with a bold increment. Results are read by
 * index: a line count, then a vertex count per line, then each vertex as an east/north pair
 * through out parameters. Edge lines are read the same way. Disposal follows the same owner-only
 * delete pattern as the other native wrappers.
 */
using System;

namespace SCS900SurfaceUnmanaged
{
public class NativeTTMContourGen : IDisposable {
  /// <summary>
  /// IntPtr.Zero means no native object, either from CreateNullPointer or after Dispose.
  /// </summary>
  private IntPtr swigCPtr;
  /// <summary>
  /// Dispose deletes the native generator only while this is true; GiveUpPointerOwnership clears
  /// it.
  /// </summary>
  protected bool swigCMemOwn;

  public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }

  public bool IsPointerOwner() { return swigCMemOwn; }

  public void GiveUpPointerOwnership() { swigCMemOwn = false; }

  public static NativeTTMContourGen CreateNullPointer() { return new NativeTTMContourGen(IntPtr.Zero, false); }

  public NativeTTMContourGen(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// Returns IntPtr.Zero for a null wrapper, so it can be passed to native calls.
  /// </summary>
  public static IntPtr getCPtr(NativeTTMContourGen obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~NativeTTMContourGen() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before the delete and the pointer is zeroed afterwards, so repeated or
  /// finalizer-driven calls free nothing twice.
  /// </summary>
  public virtual void Dispose() {
    if(swigCPtr != IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeTTMContourGen(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
  }

  public NativeTTMContourGen() : this(NativeMethods2.CSharp_new_NativeTTMContourGen(), true) {
  }

  /// <summary>
  /// The file is passed by its native handle only, so a null NativeTinFile sends IntPtr.Zero.
  /// </summary>
  public bool OpenTTM(NativeTinFile tinFile) {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_OpenTTM(swigCPtr, NativeTinFile.getCPtr(tinFile));
    return ret;
  }

  public bool GenerateContoursByDistance(double dDistInterval, byte cBoldInc) {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_GenerateContoursByDistance(swigCPtr, dDistInterval, cBoldInc);
    return ret;
  }

  public bool GenerateContoursByCount(byte nIntervalCount, byte cBoldInc) {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_GenerateContoursByCount(swigCPtr, nIntervalCount, cBoldInc);
    return ret;
  }

  public int GetContourLineCount() {
    int ret = NativeMethods2.CSharp_NativeTTMContourGen_GetContourLineCount(swigCPtr);
    return ret;
  }

  public int GetContourLineVertexCount(int contourLineIndex) {
    int ret = NativeMethods2.CSharp_NativeTTMContourGen_GetContourLineVertexCount(swigCPtr, contourLineIndex);
    return ret;
  }

  /// <summary>
  /// Indices go straight to native code with no range check here; the bool result reports whether
  /// the vertex was read.
  /// </summary>
  public bool GetContourLineVertex(int contourLineIndex, int vertexIndex, out double pointEast, out double pointNorth) {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_GetContourLineVertex(swigCPtr, contourLineIndex, vertexIndex, out pointEast, out pointNorth);
    return ret;
  }

  public int GetEdgeLineCount() {
    int ret = NativeMethods2.CSharp_NativeTTMContourGen_GetEdgeLineCount(swigCPtr);
    return ret;
  }

  public int GetEdgeLineVertexCount(int edgeLineIndex) {
    int ret = NativeMethods2.CSharp_NativeTTMContourGen_GetEdgeLineVertexCount(swigCPtr, edgeLineIndex);
    return ret;
  }

  public bool GetEdgeLineVertex(int edgeLineIndex, int vertexIndex, out double pointEast, out double pointNorth) {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_GetEdgeLineVertex(swigCPtr, edgeLineIndex, vertexIndex, out pointEast, out pointNorth);
    return ret;
  }

  public void Reset() {
    NativeMethods2.CSharp_NativeTTMContourGen_Reset(swigCPtr);
  }

  /// <summary>
  /// Minimum and maximum elevation come back through out parameters with no success flag;
  /// HasValidElev is the separate query for their validity.
  /// </summary>
  public void GetMinElev(out double dMinElev) {
    NativeMethods2.CSharp_NativeTTMContourGen_GetMinElev(swigCPtr, out dMinElev);
  }

  public void GetMaxElev(out double dMaxElev) {
    NativeMethods2.CSharp_NativeTTMContourGen_GetMaxElev(swigCPtr, out dMaxElev);
  }

  public bool HasValidElev() {
    bool ret = NativeMethods2.CSharp_NativeTTMContourGen_HasValidElev(swigCPtr);
    return ret;
  }
}

}
