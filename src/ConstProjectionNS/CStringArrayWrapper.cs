/*
 * Wraps a native string array behind an IntPtr handle and forwards every array operation to
 * NativeMethods with that handle. An instance either creates and owns a new native array through
 * the parameterless constructor, or wraps an existing pointer with a caller-chosen ownership flag.
 * Only an owning instance deletes the native array, and it does so once, through Dispose or the
 * finalizer. Elements cross the boundary as CStringWrapper handles.
 */
namespace ConstProjectionNS {
  using System;

  public class CStringArrayWrapper : global::System.IDisposable {
    private global::System.IntPtr swigCPtr;
    /// <summary>
    /// True when Dispose must call the native delete. After GiveUpPointerOwnership, the native
    /// array outlives this wrapper and must be freed elsewhere.
    /// </summary>
    protected bool swigCMemOwn;

    public bool IsNullPointer() {
      return (this.swigCPtr == global::System.IntPtr.Zero);
    }

    public bool IsPointerOwner() {
      return swigCMemOwn;
    }

    public void GiveUpPointerOwnership() {
      swigCMemOwn = false;
    }

    public static CStringArrayWrapper CreateNullPointer() {
      return new CStringArrayWrapper(global::System.IntPtr.Zero,false);
    }

    public CStringArrayWrapper(global::System.IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = cPtr;
    }

    public static global::System.IntPtr getCPtr(CStringArrayWrapper obj) {
      // A null wrapper maps to IntPtr.Zero, so null can be passed wherever a native pointer is
      // expected.
      return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
    }

    ~CStringArrayWrapper() {
      Dispose();
    }

    /// <summary>
    /// Repeat calls are harmless. The flag is cleared before the delete, and the pointer is zeroed
    /// afterwards, so a second call, including the finalizer's, skips the delete.
    /// </summary>
    public virtual void Dispose() {
      if(swigCPtr != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_CStringArrayWrapper(swigCPtr);
        }
      }
      swigCPtr = global::System.IntPtr.Zero;
      global::System.GC.SuppressFinalize(this);
    }

    public void FreeExtra() {
      NativeMethods.CStringArrayWrapper_FreeExtra(swigCPtr);
    }

    public void RemoveAll() {
      NativeMethods.CStringArrayWrapper_RemoveAll(swigCPtr);
    }

    public void SetSize(int nNewSize, int nGrowBy) {
      NativeMethods.CStringArrayWrapper_SetSize(swigCPtr, nNewSize, nGrowBy);
    }

    public int GetCount() {
      int ret = NativeMethods.CStringArrayWrapper_GetCount(swigCPtr);
      return ret;
    }

    public int GetSize() {
      int ret = NativeMethods.CStringArrayWrapper_GetSize(swigCPtr);
      return ret;
    }

    public void SetAtGrow(int nIndex, CStringWrapper newElement) {
      NativeMethods.CStringArrayWrapper_SetAtGrow(swigCPtr, nIndex, CStringWrapper.getCPtr(newElement));
    }

    public void SetAt(int nIndex, CStringWrapper newElement) {
      NativeMethods.CStringArrayWrapper_SetAt(swigCPtr, nIndex, CStringWrapper.getCPtr(newElement));
    }

    public CStringWrapper GetAt(int nIndex) {
      // The returned wrapper is marked as owner, so disposing or finalizing it calls the native
      // delete on the pointer that GetAt returned.
      CStringWrapper ret = new CStringWrapper(NativeMethods.CStringArrayWrapper_GetAt(swigCPtr, nIndex), true);
      return ret;
    }

    public bool IsEmpty() {
      bool ret = NativeMethods.CStringArrayWrapper_IsEmpty(swigCPtr);
      return ret;
    }

    public CStringArrayWrapper() : this(NativeMethods.new_CStringArrayWrapper(), true) {
    }

  }

}
