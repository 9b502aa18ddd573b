/*
 * Wraps a native station record through a pointer and exposes station name, height, scale factor
 * and scale type as properties that read and write the native fields directly. The pointer
 * constructor upcasts the pointer for the base record and keeps the derived pointer for its own
 * calls. The parameterless constructor creates a native record and takes ownership of it. Dispose
 * deletes the native record only when this wrapper owns it, zeroes the pointer and then lets the
 * base dispose.
 */
using System;
using SCS900SurfaceUnmanaged;

namespace ConstProjectionNS
{
    public class tDC_E0STNRecord : tDC_BaseRecord
    {
        private IntPtr swigCPtr;

        public bool IsNullPointer()
        {
            return swigCPtr == IntPtr.Zero;
        }

        public static tDC_E0STNRecord CreateNullPointer()
        {
            return new tDC_E0STNRecord(IntPtr.Zero, false);
        }

        /// <summary>
        /// cMemoryOwn decides whether Dispose frees the native record; pass false for a record
        /// owned elsewhere.
        /// </summary>
        public tDC_E0STNRecord(IntPtr cPtr, bool cMemoryOwn)
            : base(NativeMethods.CSharp_tDC_E0STNRecord_SWIGUpcast(cPtr), cMemoryOwn)
        {
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_E0STNRecord obj)
        {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_E0STNRecord()
        {
            Dispose();
        }

        public override void Dispose()
        {
            if (swigCPtr != IntPtr.Zero)
            {
                // swigCMemOwn comes from the base; clearing it before the delete keeps a second
                // Dispose from freeing the record again.
                if (swigCMemOwn)
                {
                    swigCMemOwn = false;
                    NativeMethods.CSharp_delete_tDC_E0STNRecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_E0STNRecord() : this(NativeMethods.CSharp_new_tDC_E0STNRecord(), true)
        {
        }

        public CStringWrapper sStationName
        {
            get
            {
                IntPtr cPtr = NativeMethods.CSharp_tDC_E0STNRecord_sStationName_get(swigCPtr);
                // The name wrapper does not own its pointer, so disposing it leaves the record's
                // string in place; a zero pointer yields null.
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
            set
            {
                NativeMethods.CSharp_tDC_E0STNRecord_sStationName_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
        }

        public double dStationHeight
        {
            get
            {
                return NativeMethods.CSharp_tDC_E0STNRecord_dStationHeight_get(swigCPtr);
            }
            set
            {
                NativeMethods.CSharp_tDC_E0STNRecord_dStationHeight_set(swigCPtr, value);
            }
        }

        public double dScaleFactor
        {
            get
            {
                return NativeMethods.CSharp_tDC_E0STNRecord_dScaleFactor_get(swigCPtr);
            }
            set
            {
                NativeMethods.CSharp_tDC_E0STNRecord_dScaleFactor_set(swigCPtr, value);
            }
        }

        public int nScaleType
        {
            get
            {
                return NativeMethods.CSharp_tDC_E0STNRecord_nScaleType_get(swigCPtr);
            }
            set
            {
                NativeMethods.CSharp_tDC_E0STNRecord_nScaleType_set(swigCPtr, value);
            }
        }
    }
}
