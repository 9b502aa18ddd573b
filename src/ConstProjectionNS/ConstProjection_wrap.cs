/*
 * Managed wrappers for five native record structs, each reached only through NativeMethods. Every
 * class keeps a raw pointer to its own native record and hands the base tDC_BaseRecord a
 * separately upcast pointer. Each property getter and setter forwards straight to a native
 * accessor, so no field value is held on the managed side. The inherited swigCMemOwn flag decides
 * cleanup: objects built with the parameterless constructor own their record and delete it on
 * Dispose or finalization, while wrappers around a borrowed pointer only clear their own pointer.
 * String fields are exposed as CStringWrapper objects created without ownership.
 */
using System;

namespace ConstProjectionNS
{
    public class tDC_ROAD_VASYMPARABRecord : tDC_BaseRecord
    {
        /// <summary>
        /// Pointer typed as this derived record, which is kept apart from the upcast pointer given
        /// to the base class in the constructor.
        /// </summary>
        private IntPtr swigCPtr;

      /// <summary>
      /// True after Dispose or for an object from CreateNullPointer; the property accessors do not
      /// test this and pass the zero pointer on to native code.
      /// </summary>
      public bool IsNullPointer ()
      {
          return swigCPtr == IntPtr.Zero;
      }

      /// <summary>
      /// A non-owning wrapper around a zero pointer, usable as a sentinel where null is not wanted.
      /// </summary>
      public static tDC_ROAD_VASYMPARABRecord CreateNullPointer ()
      {
          return new tDC_ROAD_VASYMPARABRecord (IntPtr.Zero, false);
      }
        /// <summary>
        /// The pointer is converted for the base part before the derived pointer is stored;
        /// cMemoryOwn decides whether Dispose will delete the native record.
        /// </summary>
        public tDC_ROAD_VASYMPARABRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_VASYMPARABRecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        /// <summary>
        /// Yields a zero pointer for a null wrapper, so the result can be passed directly to native
        /// calls.
        /// </summary>
        public static IntPtr getCPtr(tDC_ROAD_VASYMPARABRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        /// <summary>
        /// Routes finalization through Dispose so an owned native record is still deleted if
        /// Dispose was never called.
        /// </summary>
        ~tDC_ROAD_VASYMPARABRecord() {
            Dispose();
        }

        /// <summary>
        /// Clearing swigCMemOwn before the delete and zeroing the pointer afterward make a second
        /// call, such as the finalizer after an explicit Dispose, skip the native delete.
        /// </summary>
        public override void Dispose() {
            if(swigCPtr != IntPtr.Zero) {
                if(swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_ROAD_VASYMPARABRecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            // Suppresses finalization once cleanup has run; the base class then releases its own
            // part.
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        /// <summary>
        /// Allocates a fresh native record and passes true, so this object owns it and must be
        /// disposed or finalized to free it.
        /// </summary>
        public tDC_ROAD_VASYMPARABRecord() : this(NativeMethods.new_tDC_ROAD_VASYMPARABRecord(), true) {
        }

        /// <summary>
        /// Reads and writes go directly to native memory on every access; two reads may differ if
        /// native code changes the record in between.
        /// </summary>
        public double dStation {
            set {
                NativeMethods.tDC_ROAD_VASYMPARABRecord_dStation_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_ROAD_VASYMPARABRecord_dStation_get(swigCPtr);
            } 
        }

        public double dElevation {
            set {
                NativeMethods.tDC_ROAD_VASYMPARABRecord_dElevation_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_ROAD_VASYMPARABRecord_dElevation_get(swigCPtr);
            } 
        }

        public double dInLength {
            set {
                NativeMethods.tDC_ROAD_VASYMPARABRecord_dInLength_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_ROAD_VASYMPARABRecord_dInLength_get(swigCPtr);
            } 
        }

        public double dOutLength {
            set {
                NativeMethods.tDC_ROAD_VASYMPARABRecord_dOutLength_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_ROAD_VASYMPARABRecord_dOutLength_get(swigCPtr);
            } 
        }
    }

    /// <summary>
    /// Same pointer, ownership and disposal pattern as the road record, with setters and getters
    /// for projection type, origin, scale and two orientation values.
    /// </summary>
    public class tDC_PROJECTIONRecord : tDC_BaseRecord
    {
        private IntPtr swigCPtr;

      public bool IsNullPointer ()
      {
          return swigCPtr == IntPtr.Zero;
      }

      public static tDC_PROJECTIONRecord CreateNullPointer ()
      {
          return new tDC_PROJECTIONRecord (IntPtr.Zero, false);
      }
        /// <summary>
        /// The upcast for this type happens here, before the derived pointer is kept for the
        /// property accessors.
        /// </summary>
        public tDC_PROJECTIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_PROJECTIONRecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_PROJECTIONRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_PROJECTIONRecord() {
            Dispose();
        }

        /// <summary>
        /// The flag is cleared before the delete so a repeated Dispose or a later finalizer does
        /// not delete the same native record twice.
        /// </summary>
        public override void Dispose() {
            if(swigCPtr != IntPtr.Zero) {
                if(swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_PROJECTIONRecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_PROJECTIONRecord() : this(NativeMethods.new_tDC_PROJECTIONRecord(), true) {
        }

        /// <summary>
        /// The enum crosses to native code as an int and is cast back on read, so a stored number
        /// with no named member comes back as an unnamed enum value.
        /// </summary>
        public eDcProjectionType eProjType {
            set {
                NativeMethods.tDC_PROJECTIONRecord_eProjType_set(swigCPtr, (int)value);
            } 
            get {
                return (eDcProjectionType)NativeMethods.tDC_PROJECTIONRecord_eProjType_get(swigCPtr);
            } 
        }

        public double dLat {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dLat_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dLat_get(swigCPtr);
            } 
        }

        public double dLong {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dLong_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dLong_get(swigCPtr);
            } 
        }

        public double dOriginHeight {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOriginHeight_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOriginHeight_get(swigCPtr);
            } 
        }

        public double dOriginNorth {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOriginNorth_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOriginNorth_get(swigCPtr);
            } 
        }

        public double dOriginEast {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOriginEast_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOriginEast_get(swigCPtr);
            } 
        }

        public double dOriginElevation {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOriginElevation_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOriginElevation_get(swigCPtr);
            } 
        }

        public double dScaleFactor {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dScaleFactor_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dScaleFactor_get(swigCPtr);
            } 
        }

        public double dOrientation1 {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOrientation1_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOrientation1_get(swigCPtr);
            } 
        }

        public double dOrientation2 {
            set {
                NativeMethods.tDC_PROJECTIONRecord_dOrientation2_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_PROJECTIONRecord_dOrientation2_get(swigCPtr);
            } 
        }
    }

    /// <summary>
    /// Wraps a native note record whose single field is a string exposed through CStringWrapper.
    /// </summary>
    public class tDC_NOTERecord : tDC_BaseRecord
    {
        private IntPtr swigCPtr;

      public bool IsNullPointer ()
      {
          return swigCPtr == IntPtr.Zero;
      }

      public static tDC_NOTERecord CreateNullPointer ()
      {
          return new tDC_NOTERecord (IntPtr.Zero, false);
      }
        public tDC_NOTERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_NOTERecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_NOTERecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_NOTERecord() {
            Dispose();
        }

        public override void Dispose() {
            if(swigCPtr != IntPtr.Zero) {
                if(swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_NOTERecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_NOTERecord() : this(NativeMethods.new_tDC_NOTERecord(), true) {
        }

        public CStringWrapper sNote {
            set {
                // getCPtr turns a null wrapper into a zero pointer, so assigning null passes zero
                // to the native setter.
                NativeMethods.tDC_NOTERecord_sNote_set(swigCPtr, CStringWrapper.getCPtr(value));
            } 
            get {
			  // Fetches the native string pointer for the note field.
			  IntPtr cPtr = NativeMethods.tDC_NOTERecord_sNote_get(swigCPtr);
			  // Returns null for a zero pointer; otherwise it returns a new wrapper with ownership
			  // false on each read, all over the same native string.
			  return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            } 
        }
    }

    /// <summary>
    /// Wraps a native ellipsoid record holding an earth radius and a flattening value, with the
    /// same lifetime rules as the other records.
    /// </summary>
    public class tDC_LOCAL_ELLIPSOIDRecord : tDC_BaseRecord
    {
        private IntPtr swigCPtr;

      public bool IsNullPointer ()
      {
          return swigCPtr == IntPtr.Zero;
      }

      public static tDC_LOCAL_ELLIPSOIDRecord CreateNullPointer ()
      {
          return new tDC_LOCAL_ELLIPSOIDRecord (IntPtr.Zero, false);
      }
        /// <summary>
        /// The upcast pointer goes to the base and the original pointer is stored for the two
        /// accessors below.
        /// </summary>
        public tDC_LOCAL_ELLIPSOIDRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LOCAL_ELLIPSOIDRecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_LOCAL_ELLIPSOIDRecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_LOCAL_ELLIPSOIDRecord() {
            Dispose();
        }

        /// <summary>
        /// Deletes the native ellipsoid only when this wrapper owns it; a borrowed wrapper just
        /// forgets its pointer.
        /// </summary>
        public override void Dispose() {
            if(swigCPtr != IntPtr.Zero) {
                if(swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_LOCAL_ELLIPSOIDRecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_LOCAL_ELLIPSOIDRecord() : this(NativeMethods.new_tDC_LOCAL_ELLIPSOIDRecord(), true) {
        }

        public double dEarthRadius {
            set {
                NativeMethods.tDC_LOCAL_ELLIPSOIDRecord_dEarthRadius_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_LOCAL_ELLIPSOIDRecord_dEarthRadius_get(swigCPtr);
            } 
        }

        public double dFlattening {
            set {
                NativeMethods.tDC_LOCAL_ELLIPSOIDRecord_dFlattening_set(swigCPtr, value);
            } 
            get {
                return NativeMethods.tDC_LOCAL_ELLIPSOIDRecord_dFlattening_get(swigCPtr);
            } 
        }
    }

    /// <summary>
    /// Wraps a native record holding one feature-name string, following the same ownership pattern
    /// as the note record.
    /// </summary>
    public class tDC_FEATURENAMERecord : tDC_BaseRecord
    {
        private IntPtr swigCPtr;

      public bool IsNullPointer ()
      {
          return swigCPtr == IntPtr.Zero;
      }

      public static tDC_FEATURENAMERecord CreateNullPointer ()
      {
          return new tDC_FEATURENAMERecord (IntPtr.Zero, false);
      }
        public tDC_FEATURENAMERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_FEATURENAMERecord_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = cPtr;
        }

        public static IntPtr getCPtr(tDC_FEATURENAMERecord obj) {
            return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
        }

        ~tDC_FEATURENAMERecord() {
            Dispose();
        }

        /// <summary>
        /// Clearing ownership before the delete keeps repeated disposal from freeing the
        /// feature-name record a second time.
        /// </summary>
        public override void Dispose() {
            if(swigCPtr != IntPtr.Zero) {
                if(swigCMemOwn) {
                    swigCMemOwn = false;
                    NativeMethods.delete_tDC_FEATURENAMERecord(swigCPtr);
                }
                swigCPtr = IntPtr.Zero;
            }
            System.GC.SuppressFinalize(this);
            base.Dispose();
        }

        public tDC_FEATURENAMERecord() : this(NativeMethods.new_tDC_FEATURENAMERecord(), true) {
        }

        public CStringWrapper sFeatureName {
            set {
                // A null value becomes a zero pointer through getCPtr before it reaches the native
                // setter.
                NativeMethods.tDC_FEATURENAMERecord_sFeatureName_set(swigCPtr, CStringWrapper.getCPtr(value));
            } 
            get {
			  // Each read asks native code for the current string pointer rather than reusing an
			  // earlier one.
			  IntPtr cPtr = NativeMethods.tDC_FEATURENAMERecord_sFeatureName_get(swigCPtr);
			  // A zero pointer maps to null; any other pointer is wrapped without ownership, so
			  // each read creates a new wrapper.
			  return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
            } 
        }
    }
}
