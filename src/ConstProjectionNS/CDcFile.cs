/*
 * Wraps a native DC file object that is reached through a pointer. Each method passes that
 * pointer, plus the pointer of its string or record argument, to the matching NativeMethods call
 * and returns the native result unchanged. The parameterless constructor makes a new native object
 * that the wrapper owns, while the pointer constructor wraps an existing one. Dispose can run
 * directly or from the finalizer, and it zeroes the pointer, so the native delete happens at most
 * once.
 */
using System;

namespace ConstProjectionNS {

/// <summary>
/// Managed handle over a native DC (data collector) file. Create starts a new file and Open
/// appends to an existing one; each Write...Record call writes one record at the end of the file
/// and answers whether it was written. swigCMemOwn decides whether Dispose frees the native object.
/// </summary>
public class CDcFile : IDisposable {
  private IntPtr swigCPtr;
  protected bool swigCMemOwn;

  public CDcFile(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  /// <summary>
  /// A null wrapper gives IntPtr.Zero, so passing null reaches native code as a null pointer
  /// instead of throwing a NullReferenceException here.
  /// </summary>
  public static IntPtr getCPtr(CDcFile obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  /// <summary>
  /// Runs the same Dispose, so a wrapper that was never disposed still frees an owned native object
  /// when it is collected.
  /// </summary>
  ~CDcFile() {
    Dispose();
  }

  public virtual void Dispose() {
    // After the first Dispose the pointer is zero, so later calls skip the delete. Clearing
    // swigCMemOwn before the delete also keeps it from running a second time.
    if(swigCPtr != IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.delete_CDcFile(swigCPtr);
      }
      swigCPtr = IntPtr.Zero;
    }
    // Runs even when there was nothing to free, so an explicitly disposed wrapper is not finalized
    // afterwards.
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Passes true for cMemoryOwn, so the native object made here is deleted by Dispose.
  /// </summary>
  public CDcFile() : this(NativeMethods.new_CDcFile(), true) {
  }

  public bool Create(CStringWrapper fileName) {
    return NativeMethods.CDcFile_Create(swigCPtr, CStringWrapper.getCPtr(fileName));
  }

  public bool Open(CStringWrapper fileName) {
    return NativeMethods.CDcFile_Open(swigCPtr, CStringWrapper.getCPtr(fileName));
  }

  public void Close() {
    NativeMethods.CDcFile_Close(swigCPtr);
  }

  public bool WriteHeaderRecord(tDC_HDRRecord record) {
    return NativeMethods.CDcFile_WriteHeaderRecord(swigCPtr, tDC_HDRRecord.getCPtr(record));
  }

  public bool WriteJobRecord(tDC_JOBRecord record) {
    return NativeMethods.CDcFile_WriteJobRecord(swigCPtr, tDC_JOBRecord.getCPtr(record));
  }

  public bool WriteCOGOSettingsRecord(tDC_COGOSETTINGSRecord record) {
    return NativeMethods.CDcFile_WriteCOGOSettingsRecord(swigCPtr, tDC_COGOSETTINGSRecord.getCPtr(record));
  }

  public bool WriteNoteRecord(tDC_NOTERecord record) {
    return NativeMethods.CDcFile_WriteNoteRecord(swigCPtr, tDC_NOTERecord.getCPtr(record));
  }

  public bool WriteLocEllipsoidRecord(tDC_LOCAL_ELLIPSOIDRecord record) {
    return NativeMethods.CDcFile_WriteLocEllipsoidRecord(swigCPtr, tDC_LOCAL_ELLIPSOIDRecord.getCPtr(record));
  }

  public bool WriteProjectionRecord(tDC_PROJECTIONRecord record) {
    return NativeMethods.CDcFile_WriteProjectionRecord(swigCPtr, tDC_PROJECTIONRecord.getCPtr(record));
  }

  public bool WriteCoordSystemRecord(tDC_COORDINATE_SYSTEMRecord record) {
    return NativeMethods.CDcFile_WriteCoordSystemRecord(swigCPtr, tDC_COORDINATE_SYSTEMRecord.getCPtr(record));
  }

  public bool WritePositionRecord(tDC_GRID_POSITIONRecord record) {
    return NativeMethods.CDcFile_WritePositionRecord(swigCPtr, tDC_GRID_POSITIONRecord.getCPtr(record));
  }

  public bool WriteStationRecord(tDC_E0STNRecord record) {
    return NativeMethods.CDcFile_WriteStationRecord(swigCPtr, tDC_E0STNRecord.getCPtr(record));
  }

  public bool WriteBacksightRecord(tDC_E1BKBRecord record) {
    return NativeMethods.CDcFile_WriteBacksightRecord(swigCPtr, tDC_E1BKBRecord.getCPtr(record));
  }

  public bool WriteTargetRecord(tDC_TARGETRecord record) {
    return NativeMethods.CDcFile_WriteTargetRecord(swigCPtr, tDC_TARGETRecord.getCPtr(record));
  }

  public bool WriteObservationRecord(tDC_D9OBSERVATIONRecord record) {
    return NativeMethods.CDcFile_WriteObservationRecord(swigCPtr, tDC_D9OBSERVATIONRecord.getCPtr(record));
  }

  public bool WriteMeanTuredAngleRecord(tDC_MEAN_TURNED_ANGLERecord record) {
    return NativeMethods.CDcFile_WriteMeanTuredAngleRecord(swigCPtr, tDC_MEAN_TURNED_ANGLERecord.getCPtr(record));
  }

  public bool WriteGpsAntHeightRecord(tDC_GPS_ANTHEIGHTRecord record) {
    return NativeMethods.CDcFile_WriteGpsAntHeightRecord(swigCPtr, tDC_GPS_ANTHEIGHTRecord.getCPtr(record));
  }

  public bool WriteDatumShiftRecord(tDC_E5DatumShiftRecord record) {
    return NativeMethods.CDcFile_WriteDatumShiftRecord(swigCPtr, tDC_E5DatumShiftRecord.getCPtr(record));
  }

}

}
