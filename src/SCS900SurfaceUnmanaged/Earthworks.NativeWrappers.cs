/*
 * Wraps a native earthworks reporter, and each method forwards to a NativeMethods2 entry point
 * with the stored pointer, returning its result unchanged. The volume queries take a boundary as
 * NativeTriVertices. They return fill, cut and area through out parameters along with an error
 * code, and pass a cancel handle straight through. The ownership flag decides whether Dispose or
 * the finalizer deletes the native object. GiveUpPointerOwnership hands that duty elsewhere.
 */
namespace SCS900SurfaceUnmanaged {
using System;

public class NativeEarthReporter : global::System.IDisposable {
  protected bool swigCMemOwn;
  private global::System.IntPtr swigCPtr;

  public bool IsNullPointer() { return swigCPtr == global::System.IntPtr.Zero; }
  public bool IsPointerOwner() { return swigCMemOwn; }
  /// <summary>
  /// After this, Dispose only clears the pointer and leaves the native object to whoever now owns
  /// it.
  /// </summary>
  public void GiveUpPointerOwnership() { swigCMemOwn = false; }
  /// <summary>
  /// Makes a non-owning wrapper with a zero pointer, for which IsNullPointer returns true and
  /// Dispose deletes nothing.
  /// </summary>
  public static NativeEarthReporter CreateNullPointer() { return new NativeEarthReporter(global::System.IntPtr.Zero, false);  }

  public NativeEarthReporter(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(NativeEarthReporter obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

  ~NativeEarthReporter() {
    Dispose();
  }

  public virtual void Dispose() {
    // Repeated calls do no further native work, because the pointer is zeroed after the first and
    // later calls go straight to SuppressFinalize.
    if(swigCPtr != global::System.IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeEarthReporter(swigCPtr);
      }
      swigCPtr = global::System.IntPtr.Zero;
    }
    global::System.GC.SuppressFinalize(this);
  }


  public NativeEarthReporter() : this(NativeMethods2.CSharp_new_NativeEarthReporter(), true ) {
  }


  public void Init(string spjFileName) {
    NativeMethods2.CSharp_NativeEarthReporter_Init(swigCPtr, spjFileName);
  }


  /// <summary>
  /// Forwards only to the native Destroy call; the wrapper keeps its pointer and ownership, so
  /// Dispose still deletes an owned object afterwards.
  /// </summary>
  public void Destroy() {
    NativeMethods2.CSharp_NativeEarthReporter_Destroy(swigCPtr);
  }


  public bool SetDesignTinFile(string ttmFileName) {
    bool ret = NativeMethods2.CSharp_NativeEarthReporter_SetDesignTinFile(swigCPtr, ttmFileName);
    return ret;
  }


  public void SetRoadTMContext(int iContext) {
    NativeMethods2.CSharp_NativeEarthReporter_SetRoadTMContext(swigCPtr, iContext);
  }


  /// <summary>
  /// Returns the native success flag; the out values and iError come from the native side, and
  /// hCancelEvent is passed on unchanged.
  /// </summary>
  public bool GetEarthReportStockpile(NativeTriVertices boundaryLine, out double dFill, out double dCut, out double dArea, out uint iError, global::System.IntPtr hCancelEvent) {
    bool ret = NativeMethods2.CSharp_NativeEarthReporter_GetEarthReportStockpile(swigCPtr, NativeTriVertices.getCPtr(boundaryLine), out dFill, out dCut, out dArea, out iError, hCancelEvent);
    return ret;
  }

  /// <summary>
  /// Gives the same outputs as the stockpile report, with dElevation passed as an extra input ahead
  /// of the boundary.
  /// </summary>
  public bool GetEarthReportToElevation(double dElevation, NativeTriVertices boundaryLine, out double dFill, out double dCut, out double dArea, out uint iError, global::System.IntPtr hCancelEvent) {
    bool ret = NativeMethods2.CSharp_NativeEarthReporter_GetEarthReportToElevation(swigCPtr, dElevation, NativeTriVertices.getCPtr(boundaryLine), out dFill, out dCut, out dArea, out iError, hCancelEvent);
    return ret;
  }

  public bool GetEarthReportToDesign(NativeTriVertices boundaryLine, out double dFill, out double dCut, out double dArea, out uint iError, global::System.IntPtr hCancelEvent) {
    bool ret = NativeMethods2.CSharp_NativeEarthReporter_GetEarthReportToDesign(swigCPtr, NativeTriVertices.getCPtr(boundaryLine), out dFill, out dCut, out dArea, out iError, hCancelEvent);
    return ret;
  }

  /// <summary>
  /// Works like GetEarthReportToDesign but also sends dDesignVOffset, which here follows the
  /// boundary rather than preceding it.
  /// </summary>
  public bool GetEarthReportToDesignWithOffset(NativeTriVertices boundaryLine, double dDesignVOffset, out double dFill, out double dCut, out double dArea, out uint iError, global::System.IntPtr hCancelEvent) {
    bool ret = NativeMethods2.CSharp_NativeEarthReporter_GetEarthReportToDesignWithOffset(swigCPtr, NativeTriVertices.getCPtr(boundaryLine), dDesignVOffset, out dFill, out dCut, out dArea, out iError, hCancelEvent);
    return ret;
  }
}
}
