/*
 * Exposes a native GPS quality-control record: a minimum satellite count, an error scale and six
 * covariance terms, each read and written straight through NativeMethods. The default constructor
 * allocates a new native record and owns it. The pointer constructor wraps an existing record with
 * whatever ownership it is given. Pointer handling and disposal follow the same pattern as the
 * other record wrappers.
 */
namespace ConstProjectionNS {
    using System;

    public class tDC_GPS_QC2Record : tDC_BaseRecord {
        private IntPtr swigCPtr;

        public bool IsNullPointer() {
            return swigCPtr == IntPtr.Zero;
        }

        /// <summary>
        /// Yields a wrapper with a zero pointer and no ownership. IsNullPointer reports true for
        /// it, and Dispose performs no native delete.
        /// </summary>
        public static tDC_GPS_QC2Record CreateNullPointer() {
            return new tDC_GPS_QC2Record(IntPtr.Zero, false);
        }

        public tDC_GPS_QC2Record(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_GPS_QC2RecordSWIGUpcast(cPtr), cMemoryOwn) {
            this.swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_GPS_QC2Record obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_GPS_QC2Record() {
            Dispose();
        }

        /// <summary>
        /// A second explicit call finds swigCPtr already zero and skips the delete, but it still
        /// reaches base.Dispose.
        /// </summary>
        public override void Dispose() {
            if (swigCPtr != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_GPS_QC2Record(this.swigCPtr);
                }
            }
            this.swigCPtr = IntPtr.Zero;
            // Once the native side has been handled here, the finalizer no longer needs to run.
            // Without this call, the finalizer would call Dispose again.
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_GPS_QC2Record() : this(NativeMethods.new_tDC_GPS_QC2Record(), true) {
        }

        public int iMinNumOfSats {
            set {
                NativeMethods.tDC_GPS_QC2Record_iMinNumOfSats_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_iMinNumOfSats_get(swigCPtr);
            }
        }

        public double dErrorScale {
            set {
                NativeMethods.tDC_GPS_QC2Record_dErrorScale_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dErrorScale_get(swigCPtr);
            }
        }

        /// <summary>
        /// The C# names differ from the native accessors: CovarianceXX maps to dXX, and the next
        /// five map in the same way to dXY, dXZ, dYY, dYZ and dZZ. Only these six terms are
        /// exposed, with no YX, ZX or ZY properties.
        /// </summary>
        public double CovarianceXX {
            set {
                NativeMethods.tDC_GPS_QC2Record_dXX_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dXX_get(swigCPtr);
            }
        }

        public double CovarianceXY {
            set {
                NativeMethods.tDC_GPS_QC2Record_dXY_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dXY_get(swigCPtr);
            }
        }

        public double CovarianceXZ {
            set {
                NativeMethods.tDC_GPS_QC2Record_dXZ_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dXZ_get(swigCPtr);
            }
        }

        public double CovarianceYY {
            set {
                NativeMethods.tDC_GPS_QC2Record_dYY_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dYY_get(swigCPtr);
            }
        }

        public double CovarianceYZ {
            set {
                NativeMethods.tDC_GPS_QC2Record_dYZ_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dYZ_get(swigCPtr);
            }
        }

        public double CovarianceZZ {
            set {
                NativeMethods.tDC_GPS_QC2Record_dZZ_set(swigCPtr, value);
            }
            get {
                return NativeMethods.tDC_GPS_QC2Record_dZZ_get(swigCPtr);
            }
        }
    }
}
