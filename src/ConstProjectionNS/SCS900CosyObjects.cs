using System;

namespace ConstProjectionNS
{
	/// <summary>
	/// Wraps a native base record; swigCMemOwn decides whether Dispose frees the native object or
	/// only drops the pointer.
	/// </summary>
	public class tDC_BaseRecord : IDisposable
	{
		private IntPtr swigCPtr;
		protected bool swigCMemOwn;

		/// <summary>
		/// Check to see if the wrapper object is NULL
		/// </summary>
		/// <returns>True if the wrapper object is NULL</returns>
		public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
		/// <summary>
		/// Check to see if the wrapper object owns the underlying C++ memory
		/// </summary>
		/// <returns>True if the wrapper object owns the underlying C++ memory</returns>
		public bool IsPointerOwner() { return swigCMemOwn; }
		/// <summary>
		/// Force the wrapper object to release ownership of underlying C++ memory
		/// </summary>
		public void GiveUpPointerOwnership() { swigCMemOwn = false; }

		/// <summary>
		/// Returns a wrapper object that wraps a null pointer.
		/// </summary>
		/// <returns>A wrapper object that wraps a null pointer.</returns>
		public static tDC_BaseRecord CreateNullPointer() { return new tDC_BaseRecord( IntPtr.Zero, false ); }

		/// <summary>
		/// Construct a wrapper object for the C++ pointer
		/// </summary>
		/// <param name="cPtr">The C++ pointer</param>
		/// <param name="cMemoryOwn">Whether the wrapper object owns the  underlying C++ memory</param>
		public tDC_BaseRecord(IntPtr cPtr, bool cMemoryOwn) 
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = cPtr;
		}

		/// <summary>
		/// Get the underlying C++ pointer of a wrapper object
		/// </summary>
		/// <param name="obj">The wrapper object</param>
		/// <returns>The underlying C++ pointer</returns>
		public static IntPtr getCPtr(tDC_BaseRecord obj) { return (obj == null) ? IntPtr.Zero : obj.swigCPtr; }

		/// <summary>
		/// The finalizer runs the same Dispose path, so an owned record that is never disposed is
		/// still freed when collected.
		/// </summary>
		~tDC_BaseRecord()
		{
			Dispose();
		}

		public CStringWrapper sDerivationCode 
		{
			set
			{
				// The string is passed as its native pointer; a null wrapper passes IntPtr.Zero.
				NativeMethods.tDC_BaseRecord_sDerivationCode_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_BaseRecord_sDerivationCode_get( swigCPtr );
				// The returned wrapper does not own the string, so disposing it never frees memory
				// held by this record.
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
		/// <summary>
		/// Dispose function
		/// </summary>
		public virtual void Dispose()
		{
			// Ownership is cleared before delete and the pointer zeroed afterwards, so a second
			// Dispose or the finalizer never deletes twice.
			if ( swigCPtr != IntPtr.Zero )
			{
				if ( swigCMemOwn )
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_BaseRecord( swigCPtr );
				}
				swigCPtr = IntPtr.Zero;
			}
			// After an explicit Dispose the finalizer has nothing to do.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Allocates a new native record that this wrapper owns and must free.
		/// </summary>
		public tDC_BaseRecord() : this( NativeMethods.new_tDC_BaseRecord(), true ) { }
	}

	/// <summary>
	/// Wraps a native stakeout point record and keeps its own pointer alongside the upcast pointer
	/// held by the base class.
	/// </summary>
	public class tDC_STAKEOUT_POINTRecord : tDC_BaseRecord
	{
		/// <summary>
		/// Hides the base field; this one holds the derived pointer and the base holds the upcast
		/// one, which can differ.
		/// </summary>
		private IntPtr swigCPtr;

		/// <summary>
		/// Check to see if the wrapper object is NULL
		/// </summary>
		/// <returns>True if the wrapper object is NULL</returns>
		new public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }

		/// <summary>
		/// Returns a wrapper object that wraps a null pointer.
		/// </summary>
		/// <returns>A wrapper object that wraps a null pointer.</returns>
		new public static tDC_STAKEOUT_POINTRecord CreateNullPointer() { return new tDC_STAKEOUT_POINTRecord( IntPtr.Zero, false ); }

		/// <summary>
		/// Construct a wrapper object for the C++ pointer
		/// </summary>
		/// <param name="cPtr">The C++ pointer</param>
		/// <param name="cMemoryOwn">Whether the wrapper object owns the  underlying C++ memory</param>
		public tDC_STAKEOUT_POINTRecord(IntPtr cPtr, bool cMemoryOwn)
			: base(NativeMethods.tDC_STAKEOUT_POINTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			// The base is given the upcast pointer and the same ownership flag; both pointers
			// refer to one native object.
			swigCPtr = cPtr;
		}

		/// <summary>
		/// Get the underlying C++ pointer of a wrapper object
		/// </summary>
		/// <param name="obj">The wrapper object</param>
		/// <returns>The underlying C++ pointer</returns>
		public static IntPtr getCPtr(tDC_STAKEOUT_POINTRecord obj) { return (obj == null) ? IntPtr.Zero : obj.swigCPtr; }

		~tDC_STAKEOUT_POINTRecord()
		{
			Dispose();
		}

		/// <summary>
		/// Dispose function
		/// </summary>
		public override void Dispose()
		{
			// Deletes through the derived pointer first, then clears swigCMemOwn so base.Dispose
			// only zeroes its own pointer and deletes nothing.
			if ( swigCPtr != IntPtr.Zero )
			{
				if ( swigCMemOwn )
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_STAKEOUT_POINTRecord( swigCPtr );
				}
				swigCPtr = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
			// Must come after the derived delete; the ownership flag has already been cleared by
			// then.
			base.Dispose();
		}
		public tDC_STAKEOUT_POINTRecord() : this( NativeMethods.new_tDC_STAKEOUT_POINTRecord(), true ) { }

		public CStringWrapper sEntityName 
		{
			set
			{
				NativeMethods.tDC_STAKEOUT_POINTRecord_sEntityName_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_STAKEOUT_POINTRecord_sEntityName_get( swigCPtr );
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
		public CStringWrapper sStakeMethod 
		{
			set
			{
				NativeMethods.tDC_STAKEOUT_POINTRecord_sStakeMethod_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_STAKEOUT_POINTRecord_sStakeMethod_get( swigCPtr );
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
	}

	/// <summary>
	/// Wraps a native calibration point record with the same two-pointer layout as the stakeout
	/// point wrapper.
	/// </summary>
	public class tDC_GPS_CALIBRATION_POINTRecord : tDC_BaseRecord
	{
		/// <summary>
		/// Derived pointer; the base keeps the upcast pointer to the same native object.
		/// </summary>
		private IntPtr swigCPtr;

		/// <summary>
		/// Check to see if the wrapper object is NULL
		/// </summary>
		/// <returns>True if the wrapper object is NULL</returns>
		new public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }

		/// <summary>
		/// Returns a wrapper object that wraps a null pointer.
		/// </summary>
		/// <returns>A wrapper object that wraps a null pointer.</returns>
		new public static tDC_GPS_CALIBRATION_POINTRecord CreateNullPointer() { return new tDC_GPS_CALIBRATION_POINTRecord( IntPtr.Zero, false ); }

		/// <summary>
		/// Construct a wrapper object for the C++ pointer
		/// </summary>
		/// <param name="cPtr">The C++ pointer</param>
		/// <param name="cMemoryOwn">Whether the wrapper object owns the  underlying C++ memory</param>
		public tDC_GPS_CALIBRATION_POINTRecord(IntPtr cPtr, bool cMemoryOwn)
			: base(NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			swigCPtr = cPtr;
		}

		/// <summary>
		/// Get the underlying C++ pointer of a wrapper object
		/// </summary>
		/// <param name="obj">The wrapper object</param>
		/// <returns>The underlying C++ pointer</returns>
		public static IntPtr getCPtr(tDC_GPS_CALIBRATION_POINTRecord obj) { return (obj == null) ? IntPtr.Zero : obj.swigCPtr; }

		~tDC_GPS_CALIBRATION_POINTRecord()
		{
			Dispose();
		}
		public override void Dispose()
		{
			// Deletes once through the derived pointer, then base.Dispose only clears the upcast
			// pointer because ownership is already false.
			if ( swigCPtr != IntPtr.Zero )
			{
				if ( swigCMemOwn )
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_GPS_CALIBRATION_POINTRecord( swigCPtr );
				}
				swigCPtr = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
			base.Dispose();
		}
		public tDC_GPS_CALIBRATION_POINTRecord() : this( NativeMethods.new_tDC_GPS_CALIBRATION_POINTRecord(), true ) { }

		public CStringWrapper sGPSPointName 
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_sGPSPointName_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_sGPSPointName_get( swigCPtr );
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
		public CStringWrapper sNEZPointName 
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_sNEZPointName_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_sNEZPointName_get( swigCPtr );
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
		public int iDimension 
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_iDimension_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_iDimension_get( swigCPtr );
			}
		}
		
		public double dHorizontalResidual
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_dHorizontalResidual_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_dHorizontalResidual_get( swigCPtr );
			}
		}
		
		public double dVerticalResidual
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_dVerticalResidual_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_dVerticalResidual_get( swigCPtr );
			}
		}
		
		public double d3DResidual
		{
			set
			{
				NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_d3DResidual_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.tDC_GPS_CALIBRATION_POINTRecord_d3DResidual_get( swigCPtr );
			}
		}
	}

	/// <summary>
	/// Wraps a native road header; ownership rules match tDC_BaseRecord but this type stands alone.
	/// </summary>
	public class ROAD_HEADER : IDisposable
	{
		private IntPtr swigCPtr;
		protected bool swigCMemOwn;

		/// <summary>
		/// Check to see if the wrapper object is NULL
		/// </summary>
		/// <returns>True if the wrapper object is NULL</returns>
		public bool IsNullPointer() { return swigCPtr == IntPtr.Zero; }
		/// <summary>
		/// Check to see if the wrapper object owns the underlying C++ memory
		/// </summary>
		/// <returns>True if the wrapper object owns the underlying C++ memory</returns>
		public bool IsPointerOwner() { return swigCMemOwn; }
		/// <summary>
		/// Force the wrapper object to release ownership of underlying C++ memory
		/// </summary>
		public void GiveUpPointerOwnership() { swigCMemOwn = false; }

		/// <summary>
		/// Returns a wrapper object that wraps a null pointer.
		/// </summary>
		/// <returns>A wrapper object that wraps a null pointer.</returns>
		public static ROAD_HEADER CreateNullPointer() { return new ROAD_HEADER( IntPtr.Zero, false ); }

		/// <summary>
		/// Construct a wrapper object for the C++ pointer
		/// </summary>
		/// <param name="cPtr">The C++ pointer</param>
		/// <param name="cMemoryOwn">Whether the wrapper object owns the  underlying C++ memory</param>
		public ROAD_HEADER(IntPtr cPtr, bool cMemoryOwn) 
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = cPtr;
		}

		/// <summary>
		/// Get the underlying C++ pointer of a wrapper object
		/// </summary>
		/// <param name="obj">The wrapper object</param>
		/// <returns>The underlying C++ pointer</returns>
		public static IntPtr getCPtr(ROAD_HEADER obj) { return (obj == null) ? IntPtr.Zero : obj.swigCPtr; }

		~ROAD_HEADER()
		{
			Dispose();
		}

		public CStringWrapper sRoadName 
		{
			set
			{
				NativeMethods.ROAD_HEADER_sRoadName_set( swigCPtr, CStringWrapper.getCPtr(value) );
			} 
			get 
			{
				IntPtr cPtr = NativeMethods.ROAD_HEADER_sRoadName_get( swigCPtr );
				// Non-owning wrapper; valid only while this header's native memory lives.
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}
		
		public double dStartStation
		{
			set
			{
				NativeMethods.ROAD_HEADER_dStartStation_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.ROAD_HEADER_dStartStation_get( swigCPtr );
			}
		}
		
		public double dStartNorthing
		{
			set
			{
				NativeMethods.ROAD_HEADER_dStartNorthing_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.ROAD_HEADER_dStartNorthing_get( swigCPtr );
			}
		}
		
		public double dStartEasting
		{
			set
			{
				NativeMethods.ROAD_HEADER_dStartEasting_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.ROAD_HEADER_dStartEasting_get( swigCPtr );
			}
		}
		
		public double dstartElevation
		{
			set
			{
				NativeMethods.ROAD_HEADER_dstartElevation_set( swigCPtr, value );
			} 
			get 
			{
				return NativeMethods.ROAD_HEADER_dstartElevation_get( swigCPtr );
			}
		}

		/// <summary>
		/// Dispose function
		/// </summary>
		public virtual void Dispose()
		{
			// Clearing ownership before delete and zeroing the pointer make repeat calls and the
			// finalizer harmless.
			if ( swigCPtr != IntPtr.Zero )
			{
				if ( swigCMemOwn )
				{
					swigCMemOwn = false;
					NativeMethods.delete_ROAD_HEADER( swigCPtr );
				}
				swigCPtr = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Allocates a native header this wrapper owns.
		/// </summary>
		public ROAD_HEADER() : this( NativeMethods.new_ROAD_HEADER(), true ) { }
		
	}

}
