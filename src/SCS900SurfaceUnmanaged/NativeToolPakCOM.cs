/*
 * Wraps a native object handle so managed code can create it, run its initialize, unit, output and
 * save routines through NativeMethods2, and release it. The handle and an ownership flag decide
 * what Dispose and the finalizer do: only an owning wrapper deletes the native object, and the
 * handle is zeroed afterwards, so later Dispose calls do nothing. The parameterless constructor
 * always owns what it creates.
 */
using System;

namespace SCS900SurfaceUnmanaged {
public class NativeToolPakCOM : IDisposable {
  private IntPtr smallSmallTin;
  protected bool swigCMemOwn;

  public bool IsNullPointer() {
    return smallSmallTin == IntPtr.Zero;
  }

  public bool IsPointerOwner() {
    return swigCMemOwn;
  }

  /// <summary>
  /// After this call, Dispose only zeroes the handle and never deletes, so the native object must
  /// be freed by whoever took it.
  /// </summary>
  public void GiveUpPointerOwnership() {
    swigCMemOwn = false;
  }

  public static NativeToolPakCOM CreateNullPointer() {
    return new NativeToolPakCOM(IntPtr.Zero, false);
  }

  public NativeToolPakCOM(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    smallSmallTin = cPtr;
  }

  public static IntPtr getCPtr(NativeToolPakCOM obj) {
    // A null wrapper maps to a zero pointer for native calls.
    return (obj == null) ? IntPtr.Zero : obj.smallSmallTin;
  }

  ~NativeToolPakCOM() {
    Dispose();
  }

  public virtual void Dispose() {
    if(smallSmallTin != IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods2.CSharp_delete_NativeToolPakCOM(smallSmallTin);
      }
      smallSmallTin = IntPtr.Zero;
    }
    System.GC.SuppressFinalize(this);
  }

  public NativeToolPakCOM() : this(NativeMethods2.CSharp_new_NativeToolPakCOM(), true) {
  }

  public bool Initialize(int dMemSize, int iPreviousId) {
    return NativeMethods2.CSharp_NativeToolPakCOM_Initialize(smallSmallTin, dMemSize, iPreviousId);
  }

  public bool IsInit() {
    return NativeMethods2.CSharp_NativeToolPakCOM_IsInit(smallSmallTin);
  }

  /// <summary>
  /// Static and takes no handle, so it needs no instance.
  /// </summary>
  public static void UseUserUnit(int unit) {
    NativeMethods2.CSharp_NativeToolPakCOM_UseUserUnit(unit);
  }

  public void OutputPRO(string outputFile) {
    NativeMethods2.CSharp_NativeToolPakCOM_OutputPRO(smallSmallTin, outputFile);
  }

  public bool SaveNewDesign(string sDirectoryPath, string sDesign) {
    return NativeMethods2.CSharp_NativeToolPakCOM_SaveNewDesign(smallSmallTin, sDirectoryPath, sDesign);
  }
}
}
