/*
 * Wraps a native string object by pointer and tracks whether the wrapper owns it. The string
 * constructors create a native object and own it, while wrappers built from an existing pointer
 * own it only when told to; GiveUpPointerOwnership leaves freeing to someone else. Dispose, also
 * run by the finalizer, deletes the native object only when it is owned and then zeroes the
 * pointer, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace SCS900SurfaceUnmanaged
{
    public class CStringWrapper : IDisposable
    {
        private IntPtr swigCPtr;
        protected bool swigCMemOwn;

        public bool IsNullPointer()
        {
            return swigCPtr == IntPtr.Zero;
        }

        public bool IsPointerOwner()
        {
            return swigCMemOwn;
        }

        public void GiveUpPointerOwnership()
        {
            swigCMemOwn = false;
        }

        public static CStringWrapper CreateNullPointer()
        {
            return new CStringWrapper(IntPtr.Zero, false);
        }

        public CStringWrapper(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(CStringWrapper obj)
        {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~CStringWrapper()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            if (swigCPtr != IntPtr.Zero)
            {
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                    NativeMethods2.CSharp_delete_CStringWrapper(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }

        public CStringWrapper() : this(NativeMethods2.CSharp_new_CStringWrapper__SWIG_0(), true)
        {
        }

        public CStringWrapper(string text) : this(NativeMethods2.CSharp_new_CStringWrapper__SWIG_1(text), true)
        {
        }

        public string GetText()
        {
            // The native text is copied into a new managed string, read as UTF-16 up to its first
            // null character.
            return Marshal.PtrToStringUni(NativeMethods2.CSharp_CStringWrapper_GetText(swigCPtr));
        }

        public void SetText(string text)
        {
            NativeMethods2.CSharp_CStringWrapper_SetText(swigCPtr, text);
        }
    }
}
