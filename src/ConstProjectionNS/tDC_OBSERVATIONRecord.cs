/*
 * Wraps a native observation record for a single station-to-target measurement. It holds station
 * and target point names, a slope distance, a zenith angle, a horizontal angle, a feature code and
 * a point type. It shares the construction, null-pointer and disposal pattern of the other record
 * wrappers. Each property passes straight through to a NativeMethods getter or setter on swigCPtr.
 */
namespace ConstProjectionNS {
    using System;

    public class tDC_OBSERVATIONRecord : tDC_BaseRecord {
        private IntPtr swigCPtr;

        public bool IsNullPointer() {
            return swigCPtr == IntPtr.Zero;
        }

        public static tDC_OBSERVATIONRecord CreateNullPointer() {
            return new tDC_OBSERVATIONRecord(IntPtr.Zero, false);
        }

        /// <summary>
        /// When cMemoryOwn is false, the record is owned elsewhere, and Dispose only drops the
        /// pointer without deleting anything.
        /// </summary>
        public tDC_OBSERVATIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_OBSERVATIONRecordSWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_OBSERVATIONRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        /// <summary>
        /// Runs only if Dispose was not called first, because Dispose suppresses finalization.
        /// </summary>
        ~tDC_OBSERVATIONRecord() {
            Dispose();
        }

        public override void Dispose() {
            if (swigCPtr != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_OBSERVATIONRecord(this.swigCPtr);
                }
            }
            this.swigCPtr = IntPtr.Zero;
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_OBSERVATIONRecord() : this(NativeMethods.new_tDC_OBSERVATIONRecord(), true) {
        }

        public CStringWrapper sStationPoint {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_sStationPoint_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_OBSERVATIONRecord_sStationPoint_get(swigCPtr);
                // A zero pointer from the native getter becomes null instead of a wrapper over
                // zero.
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public CStringWrapper sTargetPoint {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_sTargetPoint_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_OBSERVATIONRecord_sTargetPoint_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        public double dSlopeDistance {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_dSlopeDistance_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_OBSERVATIONRecord_dSlopeDistance_get(swigCPtr);
            }
        }

        /// <summary>
        /// The value is passed to and from native code as a double, with no unit conversion or
        /// range check on the managed side.
        /// </summary>
        public double dZenith {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_dZenith_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_OBSERVATIONRecord_dZenith_get(swigCPtr);
            }
        }

        public double dHAngle {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_dHAngle_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_OBSERVATIONRecord_dHAngle_get(swigCPtr);
            }
        }

        public CStringWrapper sFeatureCode {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
            }
            get {
                IntPtr cPtr = NativeMethods.tDC_OBSERVATIONRecord_sFeatureCode_get(swigCPtr);
                return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            }
        }

        /// <summary>
        /// Uses the same eDcPointClass enum as the matched-observation classification, cast to and
        /// from int in the same way.
        /// </summary>
        public eDcPointClass ePointType {
            set {
                NativeMethods.tDC_OBSERVATIONRecord_ePointType_set(swigCPtr, (int)value);
            }
            get {
                return (eDcPointClass)NativeMethods.tDC_OBSERVATIONRecord_ePointType_get(swigCPtr);
            }
        }
    }
}
