/*
 * Managed proxy for a native round record, built in the SWIG style. It keeps its own native
 * pointer while handing an upcast pointer to tDC_BaseRecord. Every property getter and setter
 * forwards that pointer to a NativeMethods accessor. Native memory is freed only through Dispose,
 * which the finalizer also calls, and only when this wrapper owns it.
 */
namespace ConstProjectionNS {
    using System;
    
    public class tDC_E3ROUNDSRecord : tDC_BaseRecord {
        /// <summary>
        /// Pointer to the native object as this derived type; Zero marks a null or already disposed
        /// wrapper.
        /// </summary>
        private global::System.IntPtr swigCPtr;
        
        public bool IsNullPointer() {
            return (this.swigCPtr == global::System.IntPtr.Zero);
        }
        
        /// <summary>
        /// Ownership is false, so disposing this wrapper never reaches the native delete call.
        /// </summary>
        public static tDC_E3ROUNDSRecord CreateNullPointer() {
            return new tDC_E3ROUNDSRecord(global::System.IntPtr.Zero, false);
        }
        
        /// <summary>
        /// The base class receives the upcast pointer and the ownership flag, which it keeps as
        /// swigCMemOwn.
        /// </summary>
        public tDC_E3ROUNDSRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : 
                base(NativeMethods.tDC_E3ROUNDSRecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }
        
        public static global::System.IntPtr getCPtr(tDC_E3ROUNDSRecord obj) {
            // A null wrapper maps to a Zero pointer, so native setters receive a null pointer
            // rather than an exception.
            return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
        }
        
        ~tDC_E3ROUNDSRecord() {
            Dispose();
        }
        
        public override void Dispose() {
            if ((swigCPtr != global::System.IntPtr.Zero)) {
                // The flag is cleared before the delete, and the pointer is zeroed after it, so a
                // second Dispose, for example from the finalizer, does not delete the same object
                // twice.
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_E3ROUNDSRecord(swigCPtr);
                }
                swigCPtr = global::System.IntPtr.Zero;
            }
            // Finalization is suppressed before the base class releases its own part.
            global::System.GC.SuppressFinalize(this);
            base.Dispose();
        }
        
        /// <summary>
        /// Allocates a fresh native record that this wrapper owns and will delete on Dispose.
        /// </summary>
        public tDC_E3ROUNDSRecord() : 
                this(NativeMethods.new_tDC_E3ROUNDSRecord(), true) {
        }
        
        public int nRoundNum {
            set {
                NativeMethods.tDC_E3ROUNDSRecord_nRoundNum_set(swigCPtr, value);
            } 
            get {
                int ret = NativeMethods.tDC_E3ROUNDSRecord_nRoundNum_get(swigCPtr);
                return ret;
            } 
        }

        public CStringWrapper sPointName {
            set {
                NativeMethods.tDC_E3ROUNDSRecord_sPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
            } 
            get {
                global::System.IntPtr cPtr = NativeMethods.tDC_E3ROUNDSRecord_sPointName_get(swigCPtr);
                // The returned wrapper gets ownership false because the string lives inside the
                // record; a Zero pointer gives null.
                return (cPtr == global::System.IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            } 
        }
        
        /// <summary>
        /// Reads and writes the native field named dHA.
        /// </summary>
        public double HorizontalAdjustment {
            set {
                NativeMethods.tDC_E3ROUNDSRecord_dHA_set(swigCPtr, value);
            } 
            get {
                double ret = NativeMethods.tDC_E3ROUNDSRecord_dHA_get(swigCPtr);
                return ret;
            } 
        }

        public double VerticalAdjustment {
            set {
                NativeMethods.tDC_E3ROUNDSRecord_dVA_set(swigCPtr, value);
            } 
            get {
                double ret = NativeMethods.tDC_E3ROUNDSRecord_dVA_get(swigCPtr);
                return ret;
            } 
        }
        
        public double StandardDeviation {
            set {
                NativeMethods.tDC_E3ROUNDSRecord_dSD_set(swigCPtr, value);
            } 
            get {
                double ret = NativeMethods.tDC_E3ROUNDSRecord_dSD_get(swigCPtr);
                return ret;
            } 
        }
    }    
    
}
