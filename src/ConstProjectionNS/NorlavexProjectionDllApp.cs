/*
 * Wraps a native application object held as a raw pointer and forwards each call to NativeMethods
 * with that pointer as the first argument. The list-based overloads create a CStringArrayWrapper,
 * pass it to the matching wrapper-based overload so the native side can fill it, and then copy
 * each entry's text into the caller's list. The swigCMemOwn flag decides whether Dispose deletes
 * the native object. GetApp returns a wrapper that does not own its object, and
 * CreateProjectionEngine returns an engine wrapper that does own its object.
 */
using System;
using System.Text;

namespace ConstProjectionNS {

public class NorlavexProjectionDllApp : IDisposable {
  /// <summary>
  /// Native object address passed to every NativeMethods call; it becomes IntPtr.Zero after Dispose
  /// or when the wrapper is built as a null pointer.
  /// </summary>
  private IntPtr swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; it is false for GetApp results,
  /// CreateNullPointer results and after GiveUpPointerOwnership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Appends without clearing, so entries already in zoneGroups stay ahead of the new ones; an
  /// empty native result leaves the list unchanged.
  /// </summary>
  public void GetZoneGroupNames(System.Collections.Generic.List<string> zoneGroups) {
    CStringArrayWrapper csAryWrap = new CStringArrayWrapper();
    GetZoneGroupNames(csAryWrap);

    // GetCount is re-read on each pass, and index i runs from 0 to count-1, keeping native order.
    for (int i = 0; i < csAryWrap.GetCount(); ++i)
      zoneGroups.Add(csAryWrap.GetAt(i).GetText());
  }

  /// <summary>
  /// zoneGroupName goes to the native call unchanged, and only the zones it returns are appended.
  /// </summary>
  public void GetZoneNames(string zoneGroupName, System.Collections.Generic.List<string> zoneNames) {
    CStringArrayWrapper csAryWrap = new CStringArrayWrapper();
    GetZoneNames(zoneGroupName, csAryWrap);

    for (int i = 0; i < csAryWrap.GetCount(); ++i)
      zoneNames.Add(csAryWrap.GetAt(i).GetText());
  }

  public void GetSiteNames(System.Collections.Generic.List<string> siteNames) {
    CStringArrayWrapper csAryWrap = new CStringArrayWrapper();
    GetSiteNames(csAryWrap);

    for (int i = 0; i < csAryWrap.GetCount(); ++i)
      siteNames.Add(csAryWrap.GetAt(i).GetText());
  }

  public void GetGeoidNames(System.Collections.Generic.List<string> geoidNames) {
    CStringArrayWrapper csAryWrap = new CStringArrayWrapper();
    GetGeoidNames(csAryWrap);

    for (int i = 0; i < csAryWrap.GetCount(); ++i)
      geoidNames.Add(csAryWrap.GetAt(i).GetText());
  }

  public void GetDatumNames(System.Collections.Generic.List<string> datumNames) {
    CStringArrayWrapper csAryWrap = new CStringArrayWrapper();
    GetDatumNames(csAryWrap);

    for (int i = 0; i < csAryWrap.GetCount(); ++i)
      datumNames.Add(csAryWrap.GetAt(i).GetText());
  }

  /// <summary>
  /// Names and file names are copied in two separate loops, so the output lists share an index only
  /// if the native side filled both arrays with the same count.
  /// </summary>
  public void GetAllGgfFiles(System.Collections.Generic.List<string> gridNames, System.Collections.Generic.List<string> gridFileNames) {
    CStringArrayWrapper csAryWrapNames = new CStringArrayWrapper();
    CStringArrayWrapper csAryWrapFiles = new CStringArrayWrapper();
    GetAllGgfFiles(csAryWrapNames, csAryWrapFiles);
    
    for (int i = 0; i < csAryWrapNames.GetCount(); ++i) {
      gridNames.Add(csAryWrapNames.GetAt(i).GetText());
    }
    for (int i = 0; i < csAryWrapFiles.GetCount(); ++i) {
      gridFileNames.Add(csAryWrapFiles.GetAt(i).GetText());
    }
  }

  public void GetGgfFiles(string sPath, System.Collections.Generic.List<string> gridNames, System.Collections.Generic.List<string> gridFileNames) {
    CStringArrayWrapper csAryWrapNames = new CStringArrayWrapper();
    CStringArrayWrapper csAryWrapFiles = new CStringArrayWrapper();
    GetGgfFiles(sPath, csAryWrapNames, csAryWrapFiles);
    
    for (int i = 0; i < csAryWrapNames.GetCount(); ++i) {
      gridNames.Add(csAryWrapNames.GetAt(i).GetText());
    }
    for (int i = 0; i < csAryWrapFiles.GetCount(); ++i) {
      gridFileNames.Add(csAryWrapFiles.GetAt(i).GetText());
    }
  }

  /// <summary>
  /// A null wrapper maps to IntPtr.Zero, so callers can pass null where a native null is meant.
  /// </summary>
  public static IntPtr getCPtr(NorlavexProjectionDllApp obj) {
    return (obj == null) ? IntPtr.Zero : obj.swigCPtr;
  }

  public bool IsNullPointer() {
    return swigCPtr == IntPtr.Zero;
  }

  public bool IsPointerOwner() {
    return swigCMemOwn;
  }

  /// <summary>
  /// After this call, Dispose only zeroes the pointer and never deletes, so the native object must
  /// be freed by whatever took ownership.
  /// </summary>
  public void GiveUpPointerOwnership() {
    swigCMemOwn = false;
  }

  /// <summary>
  /// Gives a wrapper for which IsNullPointer is true; methods called on it pass IntPtr.Zero to the
  /// native side.
  /// </summary>
  public static NorlavexProjectionDllApp CreateNullPointer() {
    return new NorlavexProjectionDllApp(System.IntPtr.Zero, false);
  }

  public NorlavexProjectionDllApp(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = cPtr;
  }

  protected NorlavexProjectionDllApp()
    : this(IntPtr.Zero, false) {
  }

  /// <summary>
  /// The finalizer reuses Dispose, so the native object is deleted here only if it is still owned
  /// and not yet disposed.
  /// </summary>
  ~NorlavexProjectionDllApp() {
    this.Dispose();
  }

  /// <summary>
  /// The flag is cleared before the delete and the pointer is zeroed afterwards, so a second
  /// Dispose or a later finalizer run does nothing. SuppressFinalize runs on every call.
  /// </summary>
  public virtual void Dispose() {
    if(swigCPtr != System.IntPtr.Zero) {
      if(swigCMemOwn) {
        swigCMemOwn = false;
        NativeMethods.__Delete_NorlavexProjectionDllApp(swigCPtr);
      }
      swigCPtr = System.IntPtr.Zero;
    }
    System.GC.SuppressFinalize(this);
  }
  static public NorlavexProjectionDllApp GetApp() {
    // Null is returned when the native side has no app; otherwise the wrapper is non-owning, so
    // disposing it leaves the native app alive.
    IntPtr cPtr = NativeMethods.__Get_theApp();
    return (cPtr == System.IntPtr.Zero) ? null : new NorlavexProjectionDllApp(cPtr, false);
  }
  public bool InitializeNorlavexProjectionDll(bool bUseCsdFile, System.String pCsdFileName) {
    return NativeMethods.__InitializeNorlavexProjectionDll(swigCPtr, bUseCsdFile, pCsdFileName);
  }

  public bool GetUsingGeodataDirectoryOverride() {
    return NativeMethods.__GetUsingGeodataDirectoryOverride(swigCPtr);
  }

  public virtual bool InitInstance() {
    return NativeMethods.__InitInstance(swigCPtr);
  }

  public virtual int ExitInstance() {
    return NativeMethods.__ExitInstance(swigCPtr);
  }

  public void SetGeodataDirectoryOverride(System.String pGeodataPath) {
    NativeMethods.__SetGeodataDirectoryOverride(swigCPtr, pGeodataPath);
  }

  /// <summary>
  /// The native call fills the StringBuilder, with dwSize passed alongside it, and the uint result
  /// comes straight back from native.
  /// </summary>
  public uint GetDatabaseFileName(StringBuilder pCsdFileName, uint dwSize) {
    return NativeMethods.__GetDatabaseFileName(swigCPtr, pCsdFileName, dwSize);
  }

  public void UnInitializeNorlavexProjectionDll() {
    NativeMethods.__UnInitializeNorlavexProjectionDll(swigCPtr);
  }

  public bool GetUseCsdFile() {
    return NativeMethods.__GetUseCsdFile(swigCPtr);
  }

  public NorlavexProjectionError GetLastDllError(out int HR) {
    // The native int result is cast to NorlavexProjectionError without range checking; HR receives
    // a second value through the out parameter.
    return(NorlavexProjectionError)NativeMethods.__GetLastDllError(swigCPtr, out HR);
  }

  /// <summary>
  /// Unlike the list overloads, this fills the caller's wrappers directly and copies nothing into
  /// managed lists.
  /// </summary>
  public void FindGeoidInGgfFiles(System.String strGeoidName, CStringArrayWrapper ptrDataGridNames, CStringArrayWrapper ptrDataGridFiles) {
    NativeMethods.__FindGeoidInGgfFiles(swigCPtr, strGeoidName, CStringArrayWrapper.getCPtr(ptrDataGridNames), CStringArrayWrapper.getCPtr(ptrDataGridFiles));
  }

  public void GetAllGgfFiles(CStringArrayWrapper ptrDataGridNames, CStringArrayWrapper ptrDataGridFiles) {
    NativeMethods.__GetAllGgfFiles(swigCPtr, CStringArrayWrapper.getCPtr(ptrDataGridNames), CStringArrayWrapper.getCPtr(ptrDataGridFiles));
  }

  public void GetGgfFiles(System.String strPathName, CStringArrayWrapper ptrDataGridNames, CStringArrayWrapper ptrDataGridFiles) {
    NativeMethods.__GetGgfFiles(swigCPtr, strPathName, CStringArrayWrapper.getCPtr(ptrDataGridNames), CStringArrayWrapper.getCPtr(ptrDataGridFiles));
  }

  public void GetZoneGroupNames(CStringArrayWrapper ptrZoneGroups) {
    NativeMethods.__GetZoneGroupNames(swigCPtr, CStringArrayWrapper.getCPtr(ptrZoneGroups));
  }

  public void GetZoneNames(System.String pZoneGroupName, CStringArrayWrapper ptrZones) {
    NativeMethods.__GetZoneNames(swigCPtr, pZoneGroupName, CStringArrayWrapper.getCPtr(ptrZones));
  }

  public void GetSiteNames(CStringArrayWrapper ptrSites) {
    NativeMethods.__GetSiteNames(swigCPtr, CStringArrayWrapper.getCPtr(ptrSites));
  }

  public void GetGeoidNames(CStringArrayWrapper ptrGeoid) {
    NativeMethods.__GetGeoidNames(swigCPtr, CStringArrayWrapper.getCPtr(ptrGeoid));
  }

  public void GetDatumNames(CStringArrayWrapper ptrDatums) {
    NativeMethods.__GetDatumNames(swigCPtr, CStringArrayWrapper.getCPtr(ptrDatums));
  }

  public uint GetSelectedZoneDatumName(System.String pZoneGroupName, System.String pZoneName, StringBuilder pDatumName, uint dwSize){
    return NativeMethods.__GetSelectedZoneDatumName(swigCPtr, pZoneGroupName, pZoneName, pDatumName, dwSize);
  }

  public uint GetSelectedZoneGeoidName(System.String pZoneGroupName, System.String pZoneName, StringBuilder pGeoidName, uint dwSize) {
    return NativeMethods.__GetSelectedZoneGeoidName(swigCPtr, pZoneGroupName, pZoneName, pGeoidName, dwSize);
  }

  public uint GetSelectedSiteGeoidName(System.String pSiteName, StringBuilder pGeoidName, uint dwSize) {
    return NativeMethods.__GetSelectedSiteGeoidName(swigCPtr, pSiteName, pGeoidName, dwSize);
  }

  public NorlavexProjectionError GetLastProjectionError(NorlavexProjectionDllEngine ptEngine, out int HR) {
    // A null engine is passed to the native side as IntPtr.Zero through
    // NorlavexProjectionDllEngine.getCPtr.
    return(NorlavexProjectionError)NativeMethods.__GetLastProjectionError(swigCPtr, NorlavexProjectionDllEngine.getCPtr(ptEngine), out HR);
  }

  public uint GetErrorString(NorlavexProjectionError eProjectionError, int HR, StringBuilder pErrorString, uint dwSize) {
    // The enum goes to the native side as its int value.
    return NativeMethods.__GetErrorString(swigCPtr, (int)eProjectionError, HR, pErrorString, dwSize);
  }

  public uint GetMissingFilesString(NorlavexProjectionError eErrorCode, int HR, StringBuilder pErrorString, uint dwSize) {
    return NativeMethods.__GetMissingFilesString(swigCPtr, (int)eErrorCode, HR, pErrorString, dwSize);
  }

  public  NorlavexProjectionDllEngine CreateProjectionEngine(TDSPROJECTION_COORDSYSTEM_STRUCT coordSysStruct) {
    // The engine wrapper is created as owning (true), so disposing it deletes the native engine; a
    // zero pointer yields null instead.
    IntPtr cPtr = NativeMethods.__CreateProjectionEngine(swigCPtr, coordSysStruct);
    return (cPtr == System.IntPtr.Zero) ? null : new NorlavexProjectionDllEngine(cPtr, true);
  }

  public NorlavexDCToCFGResult ConvertDCToCFG(System.String strDCFilename, System.String strCFGFilename) {
    // The native int result is cast to NorlavexDCToCFGResult unchecked.
    return(NorlavexDCToCFGResult)NativeMethods.__ConvertDCToCFG(swigCPtr, strDCFilename, strCFGFilename);
  }

}

}
