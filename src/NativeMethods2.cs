/*
 * Declares the P/Invoke entry points into the ConstMapUnmanagedLib native library and sets up how
 * that library raises managed exceptions. Each native object type follows one handle protocol. A
 * CSharp_new_ call returns an IntPtr, every call on that object takes it as its first argument,
 * and the matching CSharp_delete_ call takes it last. Before any member is first used, the static
 * field initialiser creates an ExceptionRegistry, whose static constructor hands six
 * exception-throwing delegates to the native library.
 */
using System;
using System.Runtime.InteropServices;

internal class NativeMethods2
{
    /// <summary>
    /// No declaration sets CallingConvention or CharSet, so calls use the platform default
    /// convention (stdcall on 32-bit Windows); string parameters therefore each carry
    /// MarshalAs(LPWStr), without which the default CharSet would pass them as ANSI strings.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_CStringWrapper__SWIG_0")]
    public static extern IntPtr CSharp_new_CStringWrapper__SWIG_0();

    /// <summary>
    /// The [In] LPWStr text reaches native code as a null-terminated UTF-16 pointer that is valid
    /// only for the duration of the call.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_CStringWrapper__SWIG_1")]
    public static extern IntPtr CSharp_new_CStringWrapper__SWIG_1([MarshalAs(UnmanagedType.LPWStr), In] string text);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_CStringWrapper")]
    public static extern void CSharp_delete_CStringWrapper(IntPtr handle);

    /// <summary>
    /// Returns a raw pointer rather than a string, so the caller must turn it into a managed string
    /// itself.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_CStringWrapper_GetText")]
    public static extern IntPtr CSharp_CStringWrapper_GetText(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_CStringWrapper_SetText")]
    public static extern void CSharp_CStringWrapper_SetText(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string text);

    /// <summary>
    /// A NativeTriVertices handle carries a vertex list that GetSize, SetSize and AddVertex act on;
    /// AddVertex takes one x, y, z triple per call.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeTriVertices")]
    public static extern IntPtr CSharp_new_NativeTriVertices();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeTriVertices")]
    public static extern void CSharp_delete_NativeTriVertices(IntPtr handle);

    /// <summary>
    /// GetSize returns a signed int count, and SetSize takes the new size together with a separate
    /// growBy step.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTriVertices_GetSize")]
    public static extern int CSharp_NativeTriVertices_GetSize(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTriVertices_SetSize")]
    public static extern void CSharp_NativeTriVertices_SetSize(IntPtr handle, int newSize, int growBy);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTriVertices_AddVertex")]
    public static extern void CSharp_NativeTriVertices_AddVertex(IntPtr handle, double x, double y, double z);

    /// <summary>
    /// Unlike the other constructors, this one takes arguments: a file name, a layer, a document
    /// unit code and a 16-bit options word. The handle it returns is the first argument of every
    /// NativeTMSurfaceTP call below.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeTMSurfaceTP")]
    public static extern IntPtr CSharp_new_NativeTMSurfaceTP([MarshalAs(UnmanagedType.LPWStr), In] string fileName, int layer, int docUnit, ushort options);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeTMSurfaceTP")]
    public static extern void CSharp_delete_NativeTMSurfaceTP(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_SetDocUnit")]
    public static extern void CSharp_NativeTMSurfaceTP_SetDocUnit(IntPtr handle, int docUnit);

    /// <summary>
    /// bool parameters and results use the default marshalling, a 4-byte Win32 BOOL, in which any
    /// nonzero value reads as true.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_SetBoundary")]
    public static extern bool CSharp_NativeTMSurfaceTP_SetBoundary(IntPtr handle, IntPtr boundary, bool include);

    /// <summary>
    /// MergeSurface, SetBoundary and CreateFromLayer each take a second native handle besides the
    /// surface's own, so that object has to remain undeleted for the call.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_MergeSurface")]
    public static extern bool CSharp_NativeTMSurfaceTP_MergeSurface(IntPtr handle, int layer, IntPtr surface);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_CreateFromLayer")]
    public static extern bool CSharp_NativeTMSurfaceTP_CreateFromLayer(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string layerName, IntPtr vertices);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_ExportToTTM")]
    public static extern bool CSharp_NativeTMSurfaceTP_ExportToTTM(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string fileName);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_GetLayer")]
    public static extern int CSharp_NativeTMSurfaceTP_GetLayer(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_TriangulateSurface")]
    public static extern bool CSharp_NativeTMSurfaceTP_TriangulateSurface(IntPtr handle, bool force);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_IsTriangulated")]
    public static extern bool CSharp_NativeTMSurfaceTP_IsTriangulated(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_AddVertex")]
    public static extern bool CSharp_NativeTMSurfaceTP_AddVertex(IntPtr handle, double x, double y, double z);

    /// <summary>
    /// A break line is passed as its two 3D end points, (x1, y1, z1) and (x2, y2, z2), as six
    /// separate doubles.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_AddBreakLine")]
    public static extern bool CSharp_NativeTMSurfaceTP_AddBreakLine(IntPtr handle, double x1, double y1, double z1, double x2, double y2, double z2);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_CreateSurface")]
    public static extern bool CSharp_NativeTMSurfaceTP_CreateSurface(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTMSurfaceTP_Reset")]
    public static extern void CSharp_NativeTMSurfaceTP_Reset(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeToolPakCOM")]
    public static extern IntPtr CSharp_new_NativeToolPakCOM();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeToolPakCOM")]
    public static extern void CSharp_delete_NativeToolPakCOM(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeToolPakCOM_Initialize")]
    public static extern bool CSharp_NativeToolPakCOM_Initialize(IntPtr handle, int option1, int option2);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeToolPakCOM_IsInit")]
    public static extern bool CSharp_NativeToolPakCOM_IsInit(IntPtr handle);

    /// <summary>
    /// UseUserUnit has no handle parameter, so it cannot target one particular NativeToolPakCOM
    /// instance.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeToolPakCOM_UseUserUnit")]
    public static extern void CSharp_NativeToolPakCOM_UseUserUnit(int unit);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeToolPakCOM_OutputPRO")]
    public static extern void CSharp_NativeToolPakCOM_OutputPRO(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string fileName);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeToolPakCOM_SaveNewDesign")]
    public static extern bool CSharp_NativeToolPakCOM_SaveNewDesign(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string sourceFile, [MarshalAs(UnmanagedType.LPWStr), In] string targetFile);

    /// <summary>
    /// Returns a raw pointer to the folder text, which the caller must convert to a string itself.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_GetWindowTempFolder")]
    public static extern IntPtr CSharp_GetWindowTempFolder();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeEarthReporter")]
    public static extern IntPtr CSharp_new_NativeEarthReporter();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeEarthReporter")]
    public static extern void CSharp_delete_NativeEarthReporter(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_Init")]
    public static extern void CSharp_NativeEarthReporter_Init(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string path);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_Destroy")]
    public static extern void CSharp_NativeEarthReporter_Destroy(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_SetDesignTinFile")]
    public static extern bool CSharp_NativeEarthReporter_SetDesignTinFile(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string fileName);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_SetRoadTMContext")]
    public static extern void CSharp_NativeEarthReporter_SetRoadTMContext(IntPtr handle, int context);

    /// <summary>
    /// The four report calls share one shape. Each passes the reporter handle plus IntPtr points
    /// and data, and receives cut, fill and area as out doubles and a count as an out uint.
    /// ToElevation adds a fixed elevation, and ToDesignWithOffset adds an offset, ahead of those
    /// outputs.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_GetEarthReportStockpile")]
    public static extern bool CSharp_NativeEarthReporter_GetEarthReportStockpile(IntPtr handle, IntPtr points, out double cut, out double fill, out double area, out uint count, IntPtr data);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_GetEarthReportToElevation")]
    public static extern bool CSharp_NativeEarthReporter_GetEarthReportToElevation(IntPtr handle, double elevation, IntPtr points, out double cut, out double fill, out double area, out uint count, IntPtr data);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_GetEarthReportToDesign")]
    public static extern bool CSharp_NativeEarthReporter_GetEarthReportToDesign(IntPtr handle, IntPtr points, out double cut, out double fill, out double area, out uint count, IntPtr data);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeEarthReporter_GetEarthReportToDesignWithOffset")]
    public static extern bool CSharp_NativeEarthReporter_GetEarthReportToDesignWithOffset(IntPtr handle, IntPtr points, double offset, out double cut, out double fill, out double area, out uint count, IntPtr data);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeTinFile")]
    public static extern IntPtr CSharp_new_NativeTinFile();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeTinFile")]
    public static extern void CSharp_delete_NativeTinFile(IntPtr handle);

    /// <summary>
    /// readOnly and loadAll are passed as 4-byte BOOLs; IsOpen and CloseFile act on the open state
    /// held by the same handle.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_Open")]
    public static extern bool CSharp_NativeTinFile_Open(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string fileName, bool readOnly, bool loadAll);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetVertexCount")]
    public static extern uint CSharp_NativeTinFile_GetVertexCount(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetTriangleCount")]
    public static extern uint CSharp_NativeTinFile_GetTriangleCount(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetEdgeListCount")]
    public static extern uint CSharp_NativeTinFile_GetEdgeListCount(IntPtr handle);

    /// <summary>
    /// Indices are uint and the counts come back as uint, so a read loop runs from 0 to the
    /// matching Get...Count() result minus one.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetEdgeTriangle")]
    public static extern bool CSharp_NativeTinFile_GetEdgeTriangle(IntPtr handle, uint index, out uint triangle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetVertex")]
    public static extern bool CSharp_NativeTinFile_GetVertex(IntPtr handle, uint index, out double x, out double y, out double z);

    /// <summary>
    /// Returns a triangle's three vertex indices and its three neighbour indices through six out
    /// uints.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetTriangle")]
    public static extern bool CSharp_NativeTinFile_GetTriangle(IntPtr handle, uint index, out uint vertex1, out uint vertex2, out uint vertex3, out uint neighbour1, out uint neighbour2, out uint neighbour3);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetSeedPoint")]
    public static extern bool CSharp_NativeTinFile_GetSeedPoint(IntPtr handle, uint index, out double x, out double y, out uint triangle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_IsWithinBoundary")]
    public static extern bool CSharp_NativeTinFile_IsWithinBoundary(IntPtr handle, double x, double y);

    /// <summary>
    /// Fetches the bounding box (minimum and maximum x, y and z) and the vertex, triangle and edge
    /// counts in one call, as nine out values.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetHeaderInfo")]
    public static extern void CSharp_NativeTinFile_GetHeaderInfo(IntPtr handle, out double minX, out double minY, out double minZ, out double maxX, out double maxY, out double maxZ, out uint vertexCount, out uint triangleCount, out uint edgeCount);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_IsOpen")]
    public static extern bool CSharp_NativeTinFile_IsOpen(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_CloseFile")]
    public static extern void CSharp_NativeTinFile_CloseFile(IntPtr handle);

    /// <summary>
    /// Units come back as a raw byte code, not as an enum.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetVertexUnits")]
    public static extern byte CSharp_NativeTinFile_GetVertexUnits(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetMinElevation")]
    public static extern void CSharp_NativeTinFile_GetMinElevation(IntPtr handle, out double elevation);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetMaxElevation")]
    public static extern void CSharp_NativeTinFile_GetMaxElevation(IntPtr handle, out double elevation);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTinFile_GetXIsNorthing")]
    public static extern bool CSharp_NativeTinFile_GetXIsNorthing(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeZipFile")]
    public static extern IntPtr CSharp_new_NativeZipFile();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeZipFile")]
    public static extern void CSharp_delete_NativeZipFile(IntPtr handle);

    /// <summary>
    /// All four strings are marshalled as UTF-16; AddFile and CloseZip return int codes rather than
    /// bool.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeZipFile_CreateZip")]
    public static extern bool CSharp_NativeZipFile_CreateZip(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string zipFileName, [MarshalAs(UnmanagedType.LPWStr), In] string baseFolder, [MarshalAs(UnmanagedType.LPWStr), In] string password, [MarshalAs(UnmanagedType.LPWStr), In] string comment);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeZipFile_AddFile")]
    public static extern int CSharp_NativeZipFile_AddFile(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr), In] string fileName, [MarshalAs(UnmanagedType.LPWStr), In] string entryName);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeZipFile_CloseZip")]
    public static extern int CSharp_NativeZipFile_CloseZip(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_new_NativeTTMContourGen")]
    public static extern IntPtr CSharp_new_NativeTTMContourGen();

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_delete_NativeTTMContourGen")]
    public static extern void CSharp_delete_NativeTTMContourGen(IntPtr handle);

    /// <summary>
    /// OpenTTM takes a second native handle, tinFile, besides the generator's own.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_OpenTTM")]
    public static extern bool CSharp_NativeTTMContourGen_OpenTTM(IntPtr handle, IntPtr tinFile);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GenerateContoursByDistance")]
    public static extern bool CSharp_NativeTTMContourGen_GenerateContoursByDistance(IntPtr handle, double interval, byte options);

    /// <summary>
    /// count is a byte, so at most 255 contours can be requested; an int has to be range-checked
    /// before casting, since an unchecked cast wraps, e.g. 300 becomes 44.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GenerateContoursByCount")]
    public static extern bool CSharp_NativeTTMContourGen_GenerateContoursByCount(IntPtr handle, byte count, byte options);

    /// <summary>
    /// Results are read back by index: GetContourLineCount lines, each with
    /// GetContourLineVertexCount(line) vertices, and each vertex an x, y pair with no z. Edge lines
    /// use the same scheme through the GetEdgeLine calls.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetContourLineCount")]
    public static extern int CSharp_NativeTTMContourGen_GetContourLineCount(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetContourLineVertexCount")]
    public static extern int CSharp_NativeTTMContourGen_GetContourLineVertexCount(IntPtr handle, int line);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetContourLineVertex")]
    public static extern bool CSharp_NativeTTMContourGen_GetContourLineVertex(IntPtr handle, int line, int vertex, out double x, out double y);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetEdgeLineCount")]
    public static extern int CSharp_NativeTTMContourGen_GetEdgeLineCount(IntPtr handle);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetEdgeLineVertexCount")]
    public static extern int CSharp_NativeTTMContourGen_GetEdgeLineVertexCount(IntPtr handle, int line);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetEdgeLineVertex")]
    public static extern bool CSharp_NativeTTMContourGen_GetEdgeLineVertex(IntPtr handle, int line, int vertex, out double x, out double y);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_Reset")]
    public static extern void CSharp_NativeTTMContourGen_Reset(IntPtr handle);

    /// <summary>
    /// Minimum and maximum elevation come back through out parameters, while HasValidElev is a
    /// separate boolean query on the same handle.
    /// </summary>
    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetMinElev")]
    public static extern void CSharp_NativeTTMContourGen_GetMinElev(IntPtr handle, out double elevation);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_GetMaxElev")]
    public static extern void CSharp_NativeTTMContourGen_GetMaxElev(IntPtr handle, out double elevation);

    [DllImport("ConstMapUnmanagedLib", EntryPoint = "CSharp_NativeTTMContourGen_HasValidElev")]
    public static extern bool CSharp_NativeTTMContourGen_HasValidElev(IntPtr handle);

    /// <summary>
    /// Initialising this field constructs an ExceptionRegistry, which runs that class's static
    /// constructor and so registers the callbacks; the instance itself is never read in this class.
    /// </summary>
    private static ExceptionRegistry exceptionRegistry = new ExceptionRegistry();

    /// <summary>
    /// An explicit static constructor makes initialisation run before the first call to any
    /// member, extern methods included.
    /// </summary>
    static NativeMethods2()
    {
    }

    /// <summary>
    /// Holds the six delegates that native code calls to raise managed exceptions, and registers
    /// them once, from its static constructor.
    /// </summary>
    private class ExceptionRegistry
    {
        /// <summary>
        /// The six callbacks are passed in a fixed order: application, out of memory, index out of
        /// range, divide by zero, argument out of range, null reference. Swapping two arguments
        /// would make native errors surface as the wrong exception type.
        /// </summary>
        [DllImport("ConstMapUnmanagedLib", EntryPoint = "SWIGRegisterExceptionCallbacks_SCS900SurfaceUnmanagedLib")]
        public static extern void SWIGRegisterExceptionCallbacks_SCS900SurfaceUnmanagedLib(NativeMethods2.ExceptionRegistry.ExceptionCallback applicationCallback, NativeMethods2.ExceptionRegistry.ExceptionCallback outOfMemoryCallback, NativeMethods2.ExceptionRegistry.ExceptionCallback indexOutOfRangeCallback, NativeMethods2.ExceptionRegistry.ExceptionCallback divideByZeroCallback, NativeMethods2.ExceptionRegistry.ExceptionCallback argumentOutOfRangeCallback, NativeMethods2.ExceptionRegistry.ExceptionCallback nullReferenceCallback);

        /// <summary>
        /// The application-error callback raises System.SystemException carrying the native
        /// message.
        /// </summary>
        private static void ThrowApplicationException(string message)
        {
            throw new SystemException(message);
        }

        private static void ThrowOutOfMemoryException(string message)
        {
            throw new OutOfMemoryException(message);
        }

        private static void ThrowIndexOutOfRangeException(string message)
        {
            throw new IndexOutOfRangeException(message);
        }

        private static void ThrowDivideByZeroException(string message)
        {
            throw new DivideByZeroException(message);
        }

        private static void ThrowArgumentOutOfRangeException(string message)
        {
            throw new ArgumentOutOfRangeException(message);
        }

        private static void ThrowNullReferenceException(string message)
        {
            throw new NullReferenceException(message);
        }

        /// <summary>
        /// Each method is stored in a static delegate field before registration, so the delegates
        /// handed to native code stay reachable for the life of the AppDomain. A delegate created
        /// inline in the call could be garbage-collected while native code still held its function
        /// pointer.
        /// </summary>
        static ExceptionRegistry()
        {
            applicationCallback = ThrowApplicationException;
            outOfMemoryCallback = ThrowOutOfMemoryException;
            indexOutOfRangeCallback = ThrowIndexOutOfRangeException;
            divideByZeroCallback = ThrowDivideByZeroException;
            argumentOutOfRangeCallback = ThrowArgumentOutOfRangeException;
            nullReferenceCallback = ThrowNullReferenceException;
            // A static constructor runs at most once, so registration happens a single time per
            // AppDomain.
            SWIGRegisterExceptionCallbacks_SCS900SurfaceUnmanagedLib(applicationCallback, outOfMemoryCallback, indexOutOfRangeCallback, divideByZeroCallback, argumentOutOfRangeCallback, nullReferenceCallback);
        }

        private static NativeMethods2.ExceptionRegistry.ExceptionCallback applicationCallback;
        private static NativeMethods2.ExceptionRegistry.ExceptionCallback outOfMemoryCallback;
        private static NativeMethods2.ExceptionRegistry.ExceptionCallback indexOutOfRangeCallback;
        private static NativeMethods2.ExceptionRegistry.ExceptionCallback divideByZeroCallback;
        private static NativeMethods2.ExceptionRegistry.ExceptionCallback argumentOutOfRangeCallback;
        private static NativeMethods2.ExceptionRegistry.ExceptionCallback nullReferenceCallback;
        /// <summary>
        /// Each callback receives one string; with no MarshalAs on the parameter, it is marshalled
        /// by default as an ANSI string.
        /// </summary>
        public delegate void ExceptionCallback(string message);
    }
}
