/*
 * Wraps a native coordinate-system record so managed code can read and write its coordinate option
 * and its system, zone and datum names. Each instance keeps this type's own pointer, while the
 * base class receives an upcast pointer to the same object. A flag inherited from the base decides
 * whether Dispose deletes the native record. Every property reads or writes the native field
 * directly through NativeMethods, so nothing is cached on the managed side.
 */
namespace ConstProjectionNS {
    using System;

    public class tDC_COORDINATE_SYSTEMRecord : tDC_BaseRecord {
        private IntPtr swigCPtr;

        public bool IsNullPointer() {
            return swigCPtr == IntPtr.Zero;
        }

        public static tDC_COORDINATE_SYSTEMRecord CreateNullPointer() {
            return new tDC_COORDINATE_SYSTEMRecord(IntPtr.Zero, false);
        }

        /// <summary>
        /// The base class gets the pointer converted by the upcast call, while swigCPtr keeps the
        /// original for this type's own accessors.
        /// </summary>
        public tDC_COORDINATE_SYSTEMRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_COORDINATE_SYSTEMRecordSWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_COORDINATE_SYSTEMRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_COORDINATE_SYSTEMRecord() {
            Dispose();
        }

        public override void Dispose() {
            // Native memory is deleted only when a pointer is held and this wrapper owns it. The
            // flag is cleared before the delete, so a later pass cannot delete the record a second
            // time.
            if (swigCPtr != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_COORDINATE_SYSTEMRecord(this.swigCPtr);
                }
            }
            this.swigCPtr = IntPtr.Zero;
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_COORDINATE_SYSTEMRecord() : this(NativeMethods.new_tDC_COORDINATE_SYSTEMRecord(), true) {
        }

        public eDcCoordSystemOption eCoordOption {
            set {
                // The enum crosses as an int, and a native value with no matching member still
                // casts without error.
                NativeMethods.tDC_COORDINATE_SYSTEMRecord_eCoordOption_set(swigCPtr, (int)value);
            }
            get {
                return (eDcCoordSystemOption)NativeMethods.tDC_COORDINATE_SYSTEMRecord_eCoordOption_get(swigCPtr);
            }
        }

        public CStringWrapper sSystemName {
            set {
                NativeMethods.tDC_COORDINATE_SYSTEMRecord_sSystemName_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_COORDINATE_SYSTEMRecord_sSystemName_get(swigCPtr);
                // A zero native pointer becomes null. Otherwise the wrapper is built without
                // ownership.
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public CStringWrapper sZoneName {
            set {
                NativeMethods.tDC_COORDINATE_SYSTEMRecord_sZoneName_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_COORDINATE_SYSTEMRecord_sZoneName_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public CStringWrapper sDatumName {
            set {
                NativeMethods.tDC_COORDINATE_SYSTEMRecord_sDatumName_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_COORDINATE_SYSTEMRecord_sDatumName_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }
    }
}
