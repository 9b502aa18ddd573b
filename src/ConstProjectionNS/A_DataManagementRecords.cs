/*
 * Wraps three native record structures in managed classes. Each class holds a raw pointer to its
 * native object and forwards every property read and write to a NativeMethods entry point. Each
 * constructor passes an upcast form of the same pointer to tDC_BaseRecord and keeps the original
 * pointer for this class's own accessors. The ownership flag decides whether Dispose frees the
 * native object. Dispose runs either explicitly or from the finalizer and then chains to the base
 * Dispose.
 */
namespace ConstProjectionNS {
using System;

public class tDC_HDRRecord : tDC_BaseRecord {
  /// <summary>
  /// Pointer typed for this class; it is IntPtr.Zero for a null wrapper or after Dispose, and every
  /// accessor passes it straight to native code.
  /// </summary>
  private IntPtr swigCPtr;

  /// <summary>
  /// Hides the base check and tests only this class's pointer, so it also returns true once Dispose
  /// has cleared it.
  /// </summary>
  public new bool IsNullPointer ()
  { return swigCPtr == IntPtr.Zero; }

  /// <summary>
  /// Builds a wrapper around IntPtr.Zero with no ownership, so its Dispose never calls the native
  /// delete.
  /// </summary>
  public static
         new tDC_HDRRecord CreateNullPointer ()
  { return new tDC_HDRRecord (IntPtr.Zero, false); }

  /// <summary>
  /// Pass cMemoryOwn as true only when this wrapper must free the native record; pass false for a
  /// pointer that is owned elsewhere.
  /// </summary>
  public tDC_HDRRecord (
                        IntPtr cPtr,
                        bool cMemoryOwn) :
                        base (NativeMethods.tDC_HDRRecord_SWIGUpcast(cPtr), cMemoryOwn)
  { swigCPtr = cPtr; }

  /// <summary>
  /// Maps a null wrapper to IntPtr.Zero so callers can hand null straight to native setters.
  /// </summary>
  public new static IntPtr getCPtr (
        tDC_HDRRecord obj)
  { return
    obj == null
      ? IntPtr.Zero
      : obj.swigCPtr; }

  /// <summary>
  /// Lets the garbage collector free an owned native record when the caller never disposes it.
  /// </summary>
  ~tDC_HDRRecord (
                  )
  { Dispose(); }

  public override void Dispose ()
  {
    // Clearing the ownership flag before the delete and then zeroing the pointer makes a second
    // call a no-op, so a finalizer run after an explicit Dispose cannot delete the same record
    // twice.
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_HDRRecord (swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    // Once native memory is released, the finalizer has nothing left to do, so it is suppressed.
    GC.SuppressFinalize (this);
    base.Dispose ();
  }

  /// <summary>
  /// Creates a fresh native record and takes ownership of it, so disposing this wrapper deletes it.
  /// </summary>
  public tDC_HDRRecord () : this (NativeMethods.new_tDC_HDRRecord (), true)
  {  }

  /// <summary>
  /// The setter turns a null value into IntPtr.Zero through getCPtr. The getter returns null for a
  /// zero pointer, and otherwise returns a CStringWrapper built with ownership false, so disposing
  /// that wrapper does not free the string.
  /// </summary>
  public CStringWrapper sVersionNumber {
    set { NativeMethods.tDC_HDRRecord_sVersionNumber_set (
          swigCPtr,
          CStringWrapper.getCPtr (value)); }
    get
    {
      IntPtr cPtr =
             NativeMethods.tDC_HDRRecord_sVersionNumber_get (
             swigCPtr);
      return
        (cPtr == IntPtr.Zero)
          ? null
          : new CStringWrapper (cPtr, false);
    }
  }

  public int iSerialNumber {
    set { NativeMethods.tDC_HDRRecord_iSerialNumber_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_HDRRecord_iSerialNumber_get (
               swigCPtr); }
  }

  public CStringWrapper sDate {
    set { NativeMethods.tDC_HDRRecord_sDate_set (
          swigCPtr,
          CStringWrapper.getCPtr (value)); }
    get
    {
      IntPtr cPtr =
             NativeMethods.tDC_HDRRecord_sDate_get (
             swigCPtr);
      return
        (cPtr == IntPtr.Zero)
          ? null
          : new CStringWrapper (cPtr, false);
    }
  }

  /// <summary>
  /// The enum is cast to int on the way in and back on the way out. An int the native side holds
  /// that matches no named member still comes back as an unnamed enum value rather than failing.
  /// </summary>
  public tAngle iAngleUnit {
    set { NativeMethods.tDC_HDRRecord_iAngleUnit_set (
          swigCPtr,
          (int) value); }
    get { return (tAngle) NativeMethods.tDC_HDRRecord_iAngleUnit_get (
                 swigCPtr); }
  }

  public tLength iDistanceUnit {
    set { NativeMethods.tDC_HDRRecord_iDistanceUnit_set (
          swigCPtr,
          (int) value); }
    get { return (tLength) NativeMethods.tDC_HDRRecord_iDistanceUnit_get (
                 swigCPtr); }
  }

  public tPressure iPressureUnit {
    set { NativeMethods.tDC_HDRRecord_iPressureUnit_set (
          swigCPtr,
          (int) value); }
    get { return (tPressure) NativeMethods.tDC_HDRRecord_iPressureUnit_get (
                 swigCPtr); }
  }

  public tTemperature iTemperatureUnit {
    set { NativeMethods.tDC_HDRRecord_iTemperatureUnit_set (
          swigCPtr,
          (int) value); }
    get { return (tTemperature) NativeMethods.tDC_HDRRecord_iTemperatureUnit_get (
                 swigCPtr); }
  }

  public tOrder iCoordPromptOption {
    set { NativeMethods.tDC_HDRRecord_iCoordPromptOption_set (
          swigCPtr,
          (int) value); }
    get { return (tOrder) NativeMethods.tDC_HDRRecord_iCoordPromptOption_get (
                 swigCPtr); }
  }

  public tDirection iAnglesLeftRight {
    set { NativeMethods.tDC_HDRRecord_iAnglesLeftRight_set (
          swigCPtr,
          (int) value); }
    get { return (tDirection) NativeMethods.tDC_HDRRecord_iAnglesLeftRight_get (
                 swigCPtr); }
  }

}

/// <summary>
/// Uses the same pointer, ownership and dispose pattern as the header record, here for a point with
/// latitude, longitude, height and codes.
/// </summary>
public class tDC_GPS_LOCALPOSRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public new bool IsNullPointer ()
  { return swigCPtr == IntPtr.Zero; }

  public static
         new tDC_GPS_LOCALPOSRecord CreateNullPointer ()
  { return new tDC_GPS_LOCALPOSRecord (IntPtr.Zero, false); }

  public tDC_GPS_LOCALPOSRecord (
                                 IntPtr cPtr,
                                 bool cMemoryOwn) :
                                 base (NativeMethods.tDC_GPS_LOCALPOSRecord_SWIGUpcast(cPtr), cMemoryOwn)
  { swigCPtr = cPtr; }

  public new static IntPtr getCPtr (
        tDC_GPS_LOCALPOSRecord obj)
  { return
    obj == null
      ? IntPtr.Zero
      : obj.swigCPtr; }

  ~tDC_GPS_LOCALPOSRecord (
                           )
  { Dispose(); }

  public override void Dispose ()
  {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        // Runs only when this wrapper owns the record; a borrowed pointer is just cleared.
        NativeMethods.delete_tDC_GPS_LOCALPOSRecord (swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize (this);
    base.Dispose ();
  }

  public tDC_GPS_LOCALPOSRecord () : this (NativeMethods.new_tDC_GPS_LOCALPOSRecord (), true)
  {  }

  public CStringWrapper sPointName {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_sPointName_set (
          swigCPtr,
          CStringWrapper.getCPtr (value)); }
    get
    {
      IntPtr cPtr =
             NativeMethods.tDC_GPS_LOCALPOSRecord_sPointName_get (
             swigCPtr);
      return
        (cPtr == IntPtr.Zero)
          ? null
          : new CStringWrapper (cPtr, false);
    }
  }

  /// <summary>
  /// Doubles pass through unchanged; the setter writes directly into the native record, and the
  /// getter reads it back on every access with no managed copy.
  /// </summary>
  public double dLat {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_dLat_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_LOCALPOSRecord_dLat_get (
               swigCPtr); }
  }

  public double dLong {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_dLong_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_LOCALPOSRecord_dLong_get (
               swigCPtr); }
  }

  public double dHeight {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_dHeight_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_LOCALPOSRecord_dHeight_get (
               swigCPtr); }
  }

  /// <summary>
  /// Like the point name, this returns a non-owning wrapper or null when the native pointer is
  /// zero.
  /// </summary>
  public CStringWrapper sFeatureCode {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_sFeatureCode_set (
          swigCPtr,
          CStringWrapper.getCPtr (value)); }
    get
    {
      IntPtr cPtr =
             NativeMethods.tDC_GPS_LOCALPOSRecord_sFeatureCode_get (
             swigCPtr);
      return
        (cPtr == IntPtr.Zero)
          ? null
          : new CStringWrapper (cPtr, false);
    }
  }

  public int iGpsMethod {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_iGpsMethod_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_LOCALPOSRecord_iGpsMethod_get (
               swigCPtr); }
  }

  /// <summary>
  /// The enum is converted with an int cast in both directions, just as the header's unit fields
  /// are.
  /// </summary>
  public eDcPointClass eClassOfPoint {
    set { NativeMethods.tDC_GPS_LOCALPOSRecord_eClassOfPoint_set (
          swigCPtr,
          (int) value); }
    get { return (eDcPointClass) NativeMethods.tDC_GPS_LOCALPOSRecord_eClassOfPoint_get (
                 swigCPtr); }
  }

}

/// <summary>
/// Uses the same wrapper pattern, for a record carrying an antenna height and an integer method
/// code.
/// </summary>
public class tDC_GPS_ANTHEIGHTRecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public new bool IsNullPointer ()
  { return swigCPtr == IntPtr.Zero; }

  public static
         new tDC_GPS_ANTHEIGHTRecord CreateNullPointer ()
  { return new tDC_GPS_ANTHEIGHTRecord (IntPtr.Zero, false); }

  public tDC_GPS_ANTHEIGHTRecord (
                                  IntPtr cPtr,
                                  bool cMemoryOwn) :
                                  base (NativeMethods.tDC_GPS_ANTHEIGHTRecord_SWIGUpcast(cPtr), cMemoryOwn)
  { swigCPtr = cPtr; }

  public new static IntPtr getCPtr (
        tDC_GPS_ANTHEIGHTRecord obj)
  { return
    obj == null
      ? IntPtr.Zero
      : obj.swigCPtr; }

  ~tDC_GPS_ANTHEIGHTRecord (
                            )
  { Dispose(); }

  public override void Dispose ()
  {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        // Reached only for an owned, non-null pointer, and at most once per wrapper because the
        // flag is cleared first.
        NativeMethods.delete_tDC_GPS_ANTHEIGHTRecord (swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize (this);
    base.Dispose ();
  }

  public tDC_GPS_ANTHEIGHTRecord () : this (NativeMethods.new_tDC_GPS_ANTHEIGHTRecord (), true)
  {  }

  public double dAntennaHeight {
    set { NativeMethods.tDC_GPS_ANTHEIGHTRecord_dAntennaHeight_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_ANTHEIGHTRecord_dAntennaHeight_get (
               swigCPtr); }
  }

  /// <summary>
  /// The integer is stored as given, with no range check on the managed side.
  /// </summary>
  public int iMethod {
    set { NativeMethods.tDC_GPS_ANTHEIGHTRecord_iMethod_set (
          swigCPtr,
          value); }
    get { return NativeMethods.tDC_GPS_ANTHEIGHTRecord_iMethod_get (
               swigCPtr); }
  }

}

}
