/*
 * Wraps a native road template header record behind a raw pointer, in the SWIG style. Each
 * instance either owns the native object, and deletes it on Dispose or finalization, or only
 * borrows it. The base class gets an upcast pointer, while this class keeps its own pointer for
 * the record's own native calls.
 */
using System;

namespace ConstProjectionNS {
    public class tDC_ROAD_TEMPHEADERRecord : tDC_BaseRecord
    {

        /// <summary>
        /// A zero value means a null record or one that has been disposed.
        /// </summary>
        private global::System.IntPtr swigCPtr;

        public bool IsNullPointer()
        {
            return swigCPtr == System.IntPtr.Zero;
        }

        public static tDC_ROAD_TEMPHEADERRecord CreateNullPointer()
        {
            return new tDC_ROAD_TEMPHEADERRecord(System.IntPtr.Zero, false);
        }

        /// <summary>
        /// The base class stores the upcast pointer, while this field keeps the original one.
        /// </summary>
        public tDC_ROAD_TEMPHEADERRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_TEMPHEADERRecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        public static global::System.IntPtr getCPtr(tDC_ROAD_TEMPHEADERRecord obj) {
            return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_ROAD_TEMPHEADERRecord() {
            Dispose();
        }

        /// <summary>
        /// Ownership is cleared before the delete, so a second Dispose or the finalizer never frees
        /// the object again.
        /// </summary>
        public override void Dispose() {
            if (swigCPtr != global::System.IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_ROAD_TEMPHEADERRecord(swigCPtr);
                }
            }
            swigCPtr = global::System.IntPtr.Zero;
            global::System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_ROAD_TEMPHEADERRecord() : this(NativeMethods.new_tDC_ROAD_TEMPHEADERRecord(), true) {
        }

        public CStringWrapper sTemplateName { 
            set {
                NativeMethods.tDC_ROAD_TEMPHEADERRecord_sTemplateName_set(swigCPtr, CStringWrapper.getCPtr(value));
            } 
            get {
                global::System.IntPtr cPtr = NativeMethods.tDC_ROAD_TEMPHEADERRecord_sTemplateName_get(swigCPtr);
                // The wrapper is created without ownership, so disposing it leaves the record's
                // string in place.
                return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            } 
        }

    }
}
