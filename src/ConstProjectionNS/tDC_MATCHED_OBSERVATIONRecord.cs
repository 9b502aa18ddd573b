/*
 * Wraps a native matched-observation record. It holds station and target names, two horizontal
 * angles, two vertical angles, two slope distances, a feature code and a point classification. The
 * paired values are separate native fields with suffixes 1 and 2, and nothing here combines or
 * compares them. Strings cross as CStringWrapper pointers, the classification as an int and the
 * measurements as doubles. Each goes through its own NativeMethods accessor with no managed copy.
 */
namespace ConstProjectionNS {
    using System;

    public class tDC_MATCHED_OBSERVATIONRecord : tDC_BaseRecord {
        private IntPtr swigCPtr;

        /// <summary>
        /// Reports true both for wrappers made by CreateNullPointer and for any wrapper after
        /// Dispose, because Dispose zeroes swigCPtr.
        /// </summary>
        public bool IsNullPointer() {
            return swigCPtr == IntPtr.Zero;
        }

        public static tDC_MATCHED_OBSERVATIONRecord CreateNullPointer() {
            return new tDC_MATCHED_OBSERVATIONRecord(IntPtr.Zero, false);
        }

        public tDC_MATCHED_OBSERVATIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_MATCHED_OBSERVATIONRecordSWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = cPtr;
        }

        /// <summary>
        /// It is static so it can take null and return IntPtr.Zero, the same way the string setters
        /// below use CStringWrapper.getCPtr.
        /// </summary>
        public static IntPtr getCPtr(tDC_MATCHED_OBSERVATIONRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_MATCHED_OBSERVATIONRecord() {
            Dispose();
        }

        public override void Dispose() {
            if (swigCPtr != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_MATCHED_OBSERVATIONRecord(this.swigCPtr);
                }
            }
            // The pointer is zeroed even when this wrapper did not own it, so a borrowed record is
            // forgotten rather than deleted.
            this.swigCPtr = IntPtr.Zero;
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        /// <summary>
        /// Allocates a fresh native record and takes ownership of it, so Dispose, or the finalizer
        /// if Dispose is never called, deletes it.
        /// </summary>
        public tDC_MATCHED_OBSERVATIONRecord() : this(NativeMethods.new_tDC_MATCHED_OBSERVATIONRecord(), true) {
        }

        public CStringWrapper strStationName {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_strStationName_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_MATCHED_OBSERVATIONRecord_strStationName_get(swigCPtr);
                // Each get creates a new wrapper that does not own the string, so two reads give
                // distinct wrapper objects.
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public CStringWrapper strTargetPoint {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_strTargetPoint_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_MATCHED_OBSERVATIONRecord_strTargetPoint_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        /// <summary>
        /// Each value in a pair has its own native setter and getter. A pair is written in two
        /// separate calls, with no managed check that both have been set.
        /// </summary>
        public double dHorizontalAngle1 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dHorizontalAngle1_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dHorizontalAngle1_get(swigCPtr);
            }
        }

        public double dHorizontalAngle2 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dHorizontalAngle2_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dHorizontalAngle2_get(swigCPtr);
            }
        }

        public double dVerticalAngle1 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dVerticalAngle1_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dVerticalAngle1_get(swigCPtr);
            }
        }

        public double dVerticalAngle2 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dVerticalAngle2_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dVerticalAngle2_get(swigCPtr);
            }
        }

        public double dSlopeDistance1 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dSlopeDistance1_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dSlopeDistance1_get(swigCPtr);
            }
        }

        public double dSlopeDistance2 {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dSlopeDistance2_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_MATCHED_OBSERVATIONRecord_dSlopeDistance2_get(swigCPtr);
            }
        }

        public CStringWrapper sFeatureCode {
            set {
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_MATCHED_OBSERVATIONRecord_sFeatureCode_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public eDcPointClass eClassification {
            set {
                // The classification crosses as its int value. An int read back with no matching
                // eDcPointClass member still becomes an unnamed enum value rather than an error.
                NativeMethods.tDC_MATCHED_OBSERVATIONRecord_eClassification_set(swigCPtr, (int)value);
            }
            get {
                return (eDcPointClass)NativeMethods.tDC_MATCHED_OBSERVATIONRecord_eClassification_get(swigCPtr);
            }
        }
    }
}
