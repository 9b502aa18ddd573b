/*
 * Wraps a native laser base record that has a single string field, the base point. It uses the
 * same ownership and disposal pattern as the other record wrappers.
 */
namespace ConstProjectionNS {
    using System;

    public class tDC_LASER_BASERecord : tDC_BaseRecord {
        private IntPtr swigCPtr;

        public bool IsNullPointer() {
            return swigCPtr == IntPtr.Zero;
        }

        public static tDC_LASER_BASERecord CreateNullPointer() {
            return new tDC_LASER_BASERecord(IntPtr.Zero, false);
        }

        /// <summary>
        /// CreateNullPointer also comes through here, so the upcast function is called with
        /// IntPtr.Zero in that case.
        /// </summary>
        public tDC_LASER_BASERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LASER_BASERecordSWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_LASER_BASERecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_LASER_BASERecord() {
            Dispose();
        }

        public override void Dispose() {
            if (swigCPtr != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_LASER_BASERecord(this.swigCPtr);
                }
            }
            this.swigCPtr = IntPtr.Zero;
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_LASER_BASERecord() : this(NativeMethods.new_tDC_LASER_BASERecord(), true) {
        }

        public CStringWrapper strBasePoint {
            set {
                // A null wrapper is sent as IntPtr.Zero, because getCPtr maps null to zero.
                NativeMethods.tDC_LASER_BASERecord_strBasePoint_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_LASER_BASERecord_strBasePoint_get(swigCPtr);
                // A zero result gives null, so callers must check it before use. A nonzero result
                // is wrapped without taking ownership.
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }
    }
}
