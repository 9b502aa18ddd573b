/* Stand-in for the one entry of the native projection library ConstProjectionLib that stays native:
   the SWIG exception-callback registration that the static initialiser of NativeMethods calls by
   DllImport (src/ConstProjectionNS/NativeMethods.cs). The rest of the library is managed
   (stubs/ConstProjection/NativeMethods.cs) and raises its errors as managed exceptions, so the
   callbacks are kept and never called. Built by DataManagement.csproj as libConstProjectionLib.so. */

typedef void (*ExceptionCallback)(const unsigned short *message);

static ExceptionCallback callbacks[6];

void SWIGRegisterExceptionCallbacks_ConstProjectionLib(ExceptionCallback systemCallback,
	ExceptionCallback outOfMemoryCallback, ExceptionCallback indexOutOfRangeCallback,
	ExceptionCallback divideByZeroCallback, ExceptionCallback argumentOutOfRangeCallback,
	ExceptionCallback nullReferenceCallback)
{
	callbacks[0] = systemCallback;
	callbacks[1] = outOfMemoryCallback;
	callbacks[2] = indexOutOfRangeCallback;
	callbacks[3] = divideByZeroCallback;
	callbacks[4] = argumentOutOfRangeCallback;
	callbacks[5] = nullReferenceCallback;
}
