/*
 * Wraps a native record derived from tDC_BaseRecord, holding names, mean values, error values and
 * counts. Each property forwards directly to NativeMethods on the derived pointer, so nothing is
 * stored on the managed side. String fields pass through CStringWrapper: setters hand over the
 * wrapper's pointer, and getters return a non-owning wrapper, or null when the native pointer is
 * zero. Disposal deletes through the derived delete, then calls base.Dispose with ownership
 * already cleared.
 */
namespace ConstProjectionNS {
using System;

public class tDC_MEAN_TURNED_ANGLERecord : tDC_BaseRecord {
  private IntPtr swigCPtr;

  public bool IsNullPointer() {
    return (swigCPtr == System.IntPtr.Zero);
  }

  public static tDC_MEAN_TURNED_ANGLERecord CreateNullPointer() {
    return new tDC_MEAN_TURNED_ANGLERecord(IntPtr.Zero, false);
  }

  /// <summary>
  /// The base class gets the upcast pointer, while swigCPtr keeps the derived one needed by the
  /// property calls.
  /// </summary>
  public tDC_MEAN_TURNED_ANGLERecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_MEAN_TURNED_ANGLERecord_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = cPtr;
  }

  public static IntPtr getCPtr(tDC_MEAN_TURNED_ANGLERecord obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  ~tDC_MEAN_TURNED_ANGLERecord() {
    Dispose();
  }

  /// <summary>
  /// Zeroing swigCPtr makes repeat calls harmless, and clearing swigCMemOwn first stops
  /// base.Dispose from seeing ownership.
  /// </summary>
  public override void Dispose() {
    if (swigCPtr != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_tDC_MEAN_TURNED_ANGLERecord(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
    base.Dispose();
  }

  public tDC_MEAN_TURNED_ANGLERecord() : this(NativeMethods.new_tDC_MEAN_TURNED_ANGLERecord(), true) {
  }

  /// <summary>
  /// A null value is passed to the native setter as IntPtr.Zero through CStringWrapper.getCPtr.
  /// </summary>
  public CStringWrapper sPointName {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sPointName_get(swigCPtr);
      // The returned wrapper does not own the native string, so disposing it leaves the record
      // intact.
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  /// <summary>
  /// Works the same way as sPointName: the setter sends the wrapper's pointer, and the getter gives
  /// null or a non-owning wrapper.
  /// </summary>
  public CStringWrapper sFeatureCode {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sFeatureCode_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  /// <summary>
  /// Follows the same null and ownership rules as the other string properties.
  /// </summary>
  public CStringWrapper sBacksightPointName {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sBacksightPointName_set(swigCPtr, CStringWrapper.getCPtr(value));
    } 
    get {
      IntPtr cPtr = NativeMethods.tDC_MEAN_TURNED_ANGLERecord_sBacksightPointName_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
    }
  }

  /// <summary>
  /// Each read is a fresh native call, so values written from elsewhere are seen at once.
  /// </summary>
  public double dMeanHA {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanHA_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanHA_get(swigCPtr);
    } 
  }

  public double dMeanVA {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanVA_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanVA_get(swigCPtr);
    } 
  }

  public double dMeanSD {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanSD_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dMeanSD_get(swigCPtr);
    } 
  }

  /// <summary>
  /// The error values are stored independently and are not derived from the mean values here.
  /// </summary>
  public double dHAerror {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dHAerror_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dHAerror_get(swigCPtr);
    } 
  }

  public double dVAerror {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dVAerror_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dVAerror_get(swigCPtr);
    } 
  }

  public double dSDerror {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dSDerror_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_dSDerror_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Ints are passed through unchanged, and nothing here checks the range of the counts.
  /// </summary>
  public int iNumOfAngles {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_iNumOfAngles_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_iNumOfAngles_get(swigCPtr);
    } 
  }

  /// <summary>
  /// This count is stored separately from iNumOfAngles, and nothing here ties the two together.
  /// </summary>
  public int iNumOfDistances {
    set {
      NativeMethods.tDC_MEAN_TURNED_ANGLERecord_iNumOfDistances_set(swigCPtr, value);
    } 
    get {
      return NativeMethods.tDC_MEAN_TURNED_ANGLERecord_iNumOfDistances_get(swigCPtr);
    } 
  }

}

}
