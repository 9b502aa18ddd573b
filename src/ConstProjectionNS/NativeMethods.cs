//using System; --Causes conflicts with the Com Interop from other assemblies

namespace ConstProjectionNS
{
  internal partial class NativeMethods
  {
    /// <summary>
    /// Initializing this field runs the ExceptionCallbacks static constructor, which registers the
    /// six callbacks with the native library.
    /// </summary>
    private static ExceptionCallbacks exceptionCallbacks = new ExceptionCallbacks();

    class ExceptionCallbacks
    {
      public delegate void ExceptionCallbackDelegate( string message );

      /// <summary>
      /// The delegates live in static fields so they stay reachable for the life of the process;
      /// the native side holds only function pointers, and a collected delegate would leave it
      /// calling freed code.
      /// </summary>
      static ExceptionCallbackDelegate systemExceptionDelegate = new ExceptionCallbackDelegate( ThrowSystemException );

      static ExceptionCallbackDelegate outOfMemoryDelegate = new ExceptionCallbackDelegate( ThrowOutOfMemoryException );

      static ExceptionCallbackDelegate indexOutOfRangeDelegate = new ExceptionCallbackDelegate( ThrowIndexOutOfRangeException );

      static ExceptionCallbackDelegate divideByZeroDelegate = new ExceptionCallbackDelegate( ThrowDivideByZeroException );

      static ExceptionCallbackDelegate argumentOutOfRangeDelegate = new ExceptionCallbackDelegate( ThrowArgumentOutOfRangeException );

      static ExceptionCallbackDelegate nullReferenceDelegate = new ExceptionCallbackDelegate( ThrowNullReferenceException );

      /// <summary>
      /// The six handlers are passed positionally, so their order here must match the native
      /// function's parameter order.
      /// </summary>
      [global::System.Runtime.InteropServices.DllImport( "ConstProjectionLib", EntryPoint = "SWIGRegisterExceptionCallbacks_ConstProjectionLib" )]
      public static extern void SWIGRegisterExceptionCallbacks_ConstProjectionLib( ExceptionCallbackDelegate systemCallback, ExceptionCallbackDelegate outOfMemoryCallback, ExceptionCallbackDelegate indexOutOfRangeCallback, ExceptionCallbackDelegate divideByZeroCallback, ExceptionCallbackDelegate argumentOutOfRangeCallback, ExceptionCallbackDelegate nullReferenceCallback );

      /// <summary>
      /// Each handler throws the managed exception type that matches its slot and carries the
      /// message it receives, so a native failure reported through that slot becomes a .NET
      /// exception of that type.
      /// </summary>
      static void ThrowSystemException( string message )
      {
        throw new global::System.SystemException( message );
      }

      static void ThrowOutOfMemoryException( string message )
      {
        throw new global::System.OutOfMemoryException( message );
      }

      static void ThrowIndexOutOfRangeException( string message )
      {
        throw new global::System.IndexOutOfRangeException( message );
      }

      static void ThrowDivideByZeroException( string message )
      {
        throw new global::System.DivideByZeroException( message );
      }

      static void ThrowArgumentOutOfRangeException( string message )
      {
        throw new global::System.ArgumentOutOfRangeException( message );
      }

      static void ThrowNullReferenceException( string message )
      {
        throw new global::System.NullReferenceException( message );
      }

      /// <summary>
      /// Static field initializers run before this body, so all six delegates already exist when
      /// they are handed to the native library.
      /// </summary>
      static ExceptionCallbacks()
      {
        SWIGRegisterExceptionCallbacks_ConstProjectionLib( systemExceptionDelegate, outOfMemoryDelegate, indexOutOfRangeDelegate, divideByZeroDelegate, argumentOutOfRangeDelegate, nullReferenceDelegate );
      }
    }
  }
}
