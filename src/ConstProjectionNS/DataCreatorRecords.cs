/*
 * Managed wrappers over native road and point record structs, each holding a pointer into native
 * memory. Every field is read or written through NativeMethods on each property access, with no
 * managed copy. Each class hands an upcast form of its pointer to tDC_BaseRecord, and the
 * inherited swigCMemOwn flag decides whether Dispose frees the native struct. A record made by the
 * parameterless constructor owns its struct; one built from an existing pointer owns it only when
 * cMemoryOwn is true. After Dispose the pointer is zero, so any later property access passes a
 * zero pointer to native code.
 */
using System;
using Brimeto.SCS900.Base;
namespace ConstProjectionNS
{
public class tDC_ROAD_VARCRecord : tDC_BaseRecord {
  /// <summary>
  /// Pointer to the native struct of this derived type. The field accessors use this one, while the
  /// base holds the upcast pointer.
  /// </summary>
  private global::System.IntPtr swigCPtr;
  public bool IsNullPointer() => swigCPtr == global::System.IntPtr.Zero;
  /// <summary>
  /// Builds a wrapper around no struct that does not own it, so IsNullPointer returns true and
  /// Dispose deletes nothing here.
  /// </summary>
  public static tDC_ROAD_VARCRecord CreateNullPointer() => new tDC_ROAD_VARCRecord(global::System.IntPtr.Zero, false);
  
  /// <summary>
  /// The base receives the pointer after the native upcast call, while this type keeps the
  /// original.
  /// </summary>
  public tDC_ROAD_VARCRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_VARCRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  /// <summary>
  /// Yields the raw pointer to pass into native calls; a null wrapper maps to IntPtr.Zero.
  /// </summary>
  public static global::System.IntPtr getCPtr(tDC_ROAD_VARCRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

    /// <summary>
    /// The finalizer reuses Dispose, which suppresses further finalization once it has run.
    /// </summary>
    ~tDC_ROAD_VARCRecord() {
      Dispose();
    }
    public override void Dispose() {
      if (swigCPtr != IntPtr.Zero) {
        // The flag is cleared before the delete, so a second Dispose or the finalizer cannot free
        // the same struct twice.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_ROAD_VARCRecord(swigCPtr);
        }
      }
      swigCPtr = IntPtr.Zero;
      // The pointer is zeroed and finalization suppressed whether or not this wrapper owned the
      // struct, and base.Dispose runs last.
      System.GC.SuppressFinalize(this);
      base.Dispose();
    }
    /// <summary>
    /// Allocates a fresh native record and takes ownership, so Dispose or the finalizer deletes it.
    /// </summary>
    public tDC_ROAD_VARCRecord() : this(NativeMethods.new_tDC_ROAD_VARCRecord(), true) {
    }

    /// <summary>
    /// Each accessor is a native call on swigCPtr with no cached value, so a read returns whatever
    /// the native struct currently holds.
    /// </summary>
    public double dStation { set { NativeMethods.tDC_ROAD_VARCRecord_dStation_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_VARCRecord_dStation_get(swigCPtr); } }
    public double dElevation { set { NativeMethods.tDC_ROAD_VARCRecord_dElevation_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_VARCRecord_dElevation_get(swigCPtr); } }
    public double dRadius { set { NativeMethods.tDC_ROAD_VARCRecord_dRadius_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_VARCRecord_dRadius_get(swigCPtr); } }
}

/// <summary>
/// Same wrapper pattern as the record above, for a station plus a template type and name for each
/// of the left and right sides.
/// </summary>
public class tDC_ROAD_TEMPLATERecord : tDC_BaseRecord {
  private global::System.IntPtr swigCPtr;
  public bool IsNullPointer() => swigCPtr == global::System.IntPtr.Zero;
  public static tDC_ROAD_TEMPLATERecord CreateNullPointer() => new tDC_ROAD_TEMPLATERecord(global::System.IntPtr.Zero, false);
  
  public tDC_ROAD_TEMPLATERecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_TEMPLATERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_ROAD_TEMPLATERecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

    ~tDC_ROAD_TEMPLATERecord() {
      Dispose();
    }
    public override void Dispose() {
      if (swigCPtr != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_ROAD_TEMPLATERecord(swigCPtr);
        }
      }
      swigCPtr = IntPtr.Zero;
      System.GC.SuppressFinalize(this);
      base.Dispose();
    }
    public tDC_ROAD_TEMPLATERecord() : this(NativeMethods.new_tDC_ROAD_TEMPLATERecord(), true) {
    }

    public double dStation { set { NativeMethods.tDC_ROAD_TEMPLATERecord_dStation_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_TEMPLATERecord_dStation_get(swigCPtr); } }
    public int iLeftTemplateType { set { NativeMethods.tDC_ROAD_TEMPLATERecord_iLeftTemplateType_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_TEMPLATERecord_iLeftTemplateType_get(swigCPtr); } }
    /// <summary>
    /// The getter wraps the returned pointer with ownership false and gives null for a zero
    /// pointer. The setter hands native code the pointer taken from the given wrapper.
    /// </summary>
    public CStringWrapper sLeftTemplateName { set { NativeMethods.tDC_ROAD_TEMPLATERecord_sLeftTemplateName_set(swigCPtr, global::Brimeto.SCS900.Base.CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_ROAD_TEMPLATERecord_sLeftTemplateName_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new global::Brimeto.SCS900.Base.CStringWrapper(cPtr, false); } }
    public int iRightTemplateType { set { NativeMethods.tDC_ROAD_TEMPLATERecord_iRightTemplateType_set(swigCPtr, value); } get { return NativeMethods.tDC_ROAD_TEMPLATERecord_iRightTemplateType_get(swigCPtr); } }
    public CStringWrapper sRightTemplateName { set { NativeMethods.tDC_ROAD_TEMPLATERecord_sRightTemplateName_set(swigCPtr, global::Brimeto.SCS900.Base.CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_ROAD_TEMPLATERecord_sRightTemplateName_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new global::Brimeto.SCS900.Base.CStringWrapper(cPtr, false); } }
}

/// <summary>
/// Same pattern, for delta northing, easting and elevation values.
/// </summary>
public class tDC_POINT_DELTASRecord : tDC_BaseRecord {
  private global::System.IntPtr swigCPtr;
  public bool IsNullPointer() => swigCPtr == global::System.IntPtr.Zero;
  public static tDC_POINT_DELTASRecord CreateNullPointer() => new tDC_POINT_DELTASRecord(global::System.IntPtr.Zero, false);
  
  public tDC_POINT_DELTASRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_POINT_DELTASRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_POINT_DELTASRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

    ~tDC_POINT_DELTASRecord() {
      Dispose();
    }
    public override void Dispose() {
      if (swigCPtr != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_POINT_DELTASRecord(swigCPtr);
        }
      }
      swigCPtr = IntPtr.Zero;
      System.GC.SuppressFinalize(this);
      base.Dispose();
    }
    public tDC_POINT_DELTASRecord() : this(NativeMethods.new_tDC_POINT_DELTASRecord(), true) {
    }

    public double dDeltaNorthing { set { NativeMethods.tDC_POINT_DELTASRecord_dDeltaNorthing_set(swigCPtr, value); } get { return NativeMethods.tDC_POINT_DELTASRecord_dDeltaNorthing_get(swigCPtr); } }
    public double dDeltaEasting { set { NativeMethods.tDC_POINT_DELTASRecord_dDeltaEasting_set(swigCPtr, value); } get { return NativeMethods.tDC_POINT_DELTASRecord_dDeltaEasting_get(swigCPtr); } }
    public double dDeltaElevation { set { NativeMethods.tDC_POINT_DELTASRecord_dDeltaElevation_set(swigCPtr, value); } get { return NativeMethods.tDC_POINT_DELTASRecord_dDeltaElevation_get(swigCPtr); } }
}

/// <summary>
/// Same pattern, for a GPS position with name, latitude, longitude, height, feature code, method,
/// point class and precisions.
/// </summary>
public class tDC_GPS_POSITIONRecord : tDC_BaseRecord {
  private global::System.IntPtr swigCPtr;
  public bool IsNullPointer() => swigCPtr == global::System.IntPtr.Zero;
  public static tDC_GPS_POSITIONRecord CreateNullPointer() => new tDC_GPS_POSITIONRecord(global::System.IntPtr.Zero, false);
  
  public tDC_GPS_POSITIONRecord(global::System.IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_GPS_POSITIONRecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static global::System.IntPtr getCPtr(tDC_GPS_POSITIONRecord obj) {
    return (obj == null) ? global::System.IntPtr.Zero : obj.swigCPtr;
  }

    ~tDC_GPS_POSITIONRecord() {
      Dispose();
    }
    /// <summary>
    /// As in the other records, the native struct is deleted only when this wrapper owns it.
    /// </summary>
    public override void Dispose() {
      if (swigCPtr != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeMethods.delete_tDC_GPS_POSITIONRecord(swigCPtr);
        }
      }
      swigCPtr = IntPtr.Zero;
      System.GC.SuppressFinalize(this);
      base.Dispose();
    }
    public tDC_GPS_POSITIONRecord() : this(NativeMethods.new_tDC_GPS_POSITIONRecord(), true) {
    }

    /// <summary>
    /// Like the template names, this returns a non-owning CStringWrapper, or null for a zero
    /// pointer.
    /// </summary>
    public CStringWrapper sPointName { set { NativeMethods.tDC_GPS_POSITIONRecord_sPointName_set(swigCPtr, global::Brimeto.SCS900.Base.CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_GPS_POSITIONRecord_sPointName_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new global::Brimeto.SCS900.Base.CStringWrapper(cPtr, false); } }
    public double dLat { set { NativeMethods.tDC_GPS_POSITIONRecord_dLat_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_dLat_get(swigCPtr); } }
    public double dLong { set { NativeMethods.tDC_GPS_POSITIONRecord_dLong_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_dLong_get(swigCPtr); } }
    public double dHeight { set { NativeMethods.tDC_GPS_POSITIONRecord_dHeight_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_dHeight_get(swigCPtr); } }
    public CStringWrapper sFeatureCode { set { NativeMethods.tDC_GPS_POSITIONRecord_sFeatureCode_set(swigCPtr, global::Brimeto.SCS900.Base.CStringWrapper.getCPtr(value)); } get { global::System.IntPtr cPtr = NativeMethods.tDC_GPS_POSITIONRecord_sFeatureCode_get(swigCPtr); return (cPtr == global::System.IntPtr.Zero) ? null : new global::Brimeto.SCS900.Base.CStringWrapper(cPtr, false); } }
    /// <summary>
    /// The method is a raw int, with no enum or range check in either direction.
    /// </summary>
    public int iGpsMethod { set { NativeMethods.tDC_GPS_POSITIONRecord_iGpsMethod_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_iGpsMethod_get(swigCPtr); } }
    /// <summary>
    /// The enum crosses the native boundary as an int, and the cast back does not check the value.
    /// An int with no named member still comes back as an eDcPointClass.
    /// </summary>
    public global::ConstProjectionNS.eDcPointClass eClassOfPoint { set { NativeMethods.tDC_GPS_POSITIONRecord_eClassOfPoint_set(swigCPtr, (int)value); } get { return (global::ConstProjectionNS.eDcPointClass)NativeMethods.tDC_GPS_POSITIONRecord_eClassOfPoint_get(swigCPtr); } }
    public double dHorizPrec { set { NativeMethods.tDC_GPS_POSITIONRecord_dHorizPrec_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_dHorizPrec_get(swigCPtr); } }
    public double dVertPrec { set { NativeMethods.tDC_GPS_POSITIONRecord_dVertPrec_set(swigCPtr, value); } get { return NativeMethods.tDC_GPS_POSITIONRecord_dVertPrec_get(swigCPtr); } }
  }
}
