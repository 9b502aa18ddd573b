using System;
using System.Runtime.InteropServices;

namespace ConstProjectionNS
{

	/// <summary>Private class for Laser observation data</summary>
	/// <exclude/>
	public class tDC_LASER_OBSERVATIONRecord : tDC_BaseRecord
	{
		private IntPtr bme;
		
		/// <exclude/>
		/// <summary>Test for pointer to 0</summary>
		/// <returns>True if the pointer is null</returns>
		public bool IsNullPointer()
		{
			return bme == IntPtr.Zero;
		}
		/// <exclude/>
		/// <summary>Null pointer (testing)</summary>
		/// <returns>a tDC_LASER_OBSERVATIONRecord with a Null pointer</returns>
		public static tDC_LASER_OBSERVATIONRecord CreateNullPointer() 
		{
			// The wrapper does not own the zero pointer, so Dispose never calls the native delete
			// for it. Any property access would pass zero to native code.
			return new tDC_LASER_OBSERVATIONRecord(IntPtr.Zero, false);
		}
		
		/// <exclude/>
		/// <summary>Constructor</summary>
		/// <param name="cPtr">The pointer to the private data</param>
		/// <param name="cMemoryOwn">True if caller deletes it</param>
		/// <returns>An instance of a tDC_LASER_OBSERVATIONRecord</returns>
		public tDC_LASER_OBSERVATIONRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LASER_OBSERVATIONRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			bme = cPtr;
		}

		/// <exclude/>
		/// <summary>Access to pointer</summary>
		/// <param name="obj">The desired object</param>
		/// <returns>The pointer to the object</returns>
		public static IntPtr getCPtr(tDC_LASER_OBSERVATIONRecord obj)
		{
				// A null wrapper maps to a zero pointer, so callers can pass an optional record
				// straight through.
				return (obj == null) ? IntPtr.Zero : obj.bme;
		}

		/// <exclude/>
		/// <summary>Destructor</summary>
		~tDC_LASER_OBSERVATIONRecord() 
		{
			Dispose();
		}

		/// <exclude/>
		/// <summary>Dispose (releases own data, then base.Dispose())</summary>
		public override void Dispose()
		{
			// Ownership is cleared before the native delete, so a second call from the finalizer
			// after an explicit Dispose skips the delete and the record is never freed twice.
			if (bme != IntPtr.Zero)
			{
				if (swigCMemOwn) 
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_LASER_OBSERVATIONRecord(bme);
				}
				// The pointer is zeroed even when this wrapper did not own it, so later property
				// calls pass a zero pointer instead of one to memory someone else may already have
				// freed.
				bme = IntPtr.Zero;
			}
			// The finalizer calls this same method, so an explicit Dispose also removes the
			// pending finalizer run. Calling it again from the finalizer itself does no harm.
			GC.SuppressFinalize(this);
			// base.Dispose runs last and sees swigCMemOwn already false, since the flag is shared
			// with the base. The base's upcast pointer refers to the same native object this
			// method has just deleted.
			base.Dispose();
		}
		
		/// <exclude/>
		/// <summary>Default constructor</summary>
		/// <returns>A tDC_LASER_OBSERVATIONRecord</returns>
		public tDC_LASER_OBSERVATIONRecord() : this(NativeMethods.new_tDC_LASER_OBSERVATIONRecord(), true) 
		{
		}

		/// <exclude/>
		/// <summary>Observed point name</summary>
		/// <value>point name</value>
		public CStringWrapper strPointName 
		{
			set 
			{
				// A null value is passed as a zero pointer. What the native setter does with zero
				// is up to it.
				NativeMethods.tDC_LASER_OBSERVATIONRecord_strPointName_set(bme, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_LASER_OBSERVATIONRecord_strPointName_get(bme);
				// The returned wrapper does not own the string, which belongs to the record.
				// Disposing it frees nothing, and it must not be used after the record is deleted.
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>Observed azimuth</summary>
		/// <value>Azimuth</value>
		public double dAzimuth 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_dAzimuth_set(bme, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_LASER_OBSERVATIONRecord_dAzimuth_get(bme);
			}
		}

		/// <exclude/>
		/// <summary>Observed zenith</summary>
		/// <value>Zenith</value>
		public double dZenith 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_dZenith_set(bme, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_LASER_OBSERVATIONRecord_dZenith_get(bme);
			}
		}

		/// <exclude/>
		/// <summary>Distance observation</summary>
		/// <value>Distance</value>
		public double dSlopeDistance 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_dSlopeDistance_set(bme, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_LASER_OBSERVATIONRecord_dSlopeDistance_get(bme);
			}
		}

		/// <exclude/>
		/// <summary>Mangetic declination</summary>
		/// <value>Mangetic Decl</value>
		public double dMangeticDeclination 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_dMangeticDeclination_set(bme, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_LASER_OBSERVATIONRecord_dMangeticDeclination_get(bme);
			}
		}

		/// <exclude/>
		/// <summary>Feature code</summary>
		/// <value>string</value>
		public CStringWrapper strFeatureCode 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_strFeatureCode_set(bme, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_LASER_OBSERVATIONRecord_strFeatureCode_get(bme);
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>GPS method</summary>
		/// <value>GPS method</value>
		public int iGpsMethod 
		{
			set 
			{
				NativeMethods.tDC_LASER_OBSERVATIONRecord_iGpsMethod_set(bme, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_LASER_OBSERVATIONRecord_iGpsMethod_get(bme);
			}
		}

		/// <exclude/>
		/// <summary>Raw, fix or control</summary>
		/// <value>see descriptions</value>
		public eDcPointClass eClassification 
		{
			set 
			{
				// The enum is sent as its underlying int value.
				NativeMethods.tDC_LASER_OBSERVATIONRecord_eClassification_set(bme, (int)value);
			} 
			
			get 
			{
				// The cast is unchecked. An integer from native code with no matching
				// eDcPointClass member still comes through as that number.
				return (eDcPointClass)NativeMethods.tDC_LASER_OBSERVATIONRecord_eClassification_get(bme);
			}
		}
	}


	/// <summary>horizontal fine adjust data</summary>
	/// <exclude/>
	public class tDC_HORIZONTAL_ADJUSTRecord : tDC_BaseRecord
	{
		private IntPtr bmf;
		
		/// <exclude/>
		/// <summary>Test for pointer to 0</summary>
		/// <returns>True if the pointer is null</returns>
		public bool IsNullPointer()
		{
			return bmf == IntPtr.Zero;
		}
		/// <exclude/>
		/// <summary>Null pointer (testing)</summary>
		/// <returns>a tDC_HORIZONTAL_ADJUSTRecord with a Null pointer</returns>
		public static tDC_HORIZONTAL_ADJUSTRecord CreateNullPointer() 
		{
			return new tDC_HORIZONTAL_ADJUSTRecord(IntPtr.Zero, false);
		}
		
		/// <exclude/>
		/// <summary>Constructor</summary>
		/// <param name="cPtr">The pointer to the private data</param>
		/// <param name="cMemoryOwn">True if caller deletes it</param>
		/// <returns>An instance of a tDC_HORIZONTAL_ADJUSTRecord</returns>
		public tDC_HORIZONTAL_ADJUSTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			bmf = cPtr;
		}

		/// <exclude/>
		/// <summary>Access to pointer</summary>
		/// <param name="obj">The desired object</param>
		/// <returns>The pointer to the object</returns>
		public static IntPtr getCPtr(tDC_HORIZONTAL_ADJUSTRecord obj)
		{
				return (obj == null) ? IntPtr.Zero : obj.bmf;
		}

		/// <exclude/>
		/// <summary>Destructor</summary>
		~tDC_HORIZONTAL_ADJUSTRecord() 
		{
			Dispose();
		}

		/// <exclude/>
		/// <summary>Dispose (releases own data, then base.Dispose())</summary>
		public override void Dispose()
		{
			if (bmf != IntPtr.Zero)
			{
				if (swigCMemOwn) 
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_HORIZONTAL_ADJUSTRecord(bmf);
				}
				bmf = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
			base.Dispose();
		}
		
		/// <exclude/>
		/// <summary>Default constructor</summary>
		/// <returns>A tDC_HORIZONTAL_ADJUSTRecord</returns>
		public tDC_HORIZONTAL_ADJUSTRecord() : this(NativeMethods.new_tDC_HORIZONTAL_ADJUSTRecord(), true) 
		{
		}

		/// <exclude/>
		/// <summary>Northing of pivot</summary>
		/// <value>Northing</value>
		public double dOriginNorth 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dOriginNorth_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dOriginNorth_get(bmf);
			}
		}

		/// <exclude/>
		/// <summary>Easting of pivot</summary>
		/// <value>Easting</value>
		public double dOriginEast 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dOriginEast_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dOriginEast_get(bmf);
			}
		}

		/// <exclude/>
		/// <summary>North Translation</summary>
		/// <value>Value</value>
		public double dTranslationNorth 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dTranslationNorth_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dTranslationNorth_get(bmf);
			}
		}

		/// <exclude/>
		/// <summary>East Translation</summary>
		/// <value>Value</value>
		public double dTranslationEast 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dTranslationEast_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dTranslationEast_get(bmf);
			}
		}

		/// <exclude/>
		/// <summary>Rotation</summary>
		/// <value>Value</value>
		public double dRotation 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dRotation_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dRotation_get(bmf);
			}
		}

		/// <exclude/>
		/// <summary>Scale</summary>
		/// <value>Value</value>
		public double dScaleFactor 
		{
			set 
			{
				NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dScaleFactor_set(bmf, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_HORIZONTAL_ADJUSTRecord_dScaleFactor_get(bmf);
			}
		}
	}


	/// <summary>Private class for equipment data</summary>
	/// <exclude/>
	public class tDC_GPS_EQUIPMENTRecord : tDC_BaseRecord
	{
		private IntPtr bmg;
		
		/// <exclude/>
		/// <summary>Test for pointer to 0</summary>
		/// <returns>True if the pointer is null</returns>
		public bool IsNullPointer()
		{
			return bmg == IntPtr.Zero;
		}
		/// <exclude/>
		/// <summary>Null pointer (testing)</summary>
		/// <returns>a tDC_GPS_EQUIPMENTRecord with a Null pointer</returns>
		public static tDC_GPS_EQUIPMENTRecord CreateNullPointer() 
		{
			return new tDC_GPS_EQUIPMENTRecord(IntPtr.Zero, false);
		}
		
		/// <exclude/>
		/// <summary>Constructor</summary>
		/// <param name="cPtr">The pointer to the private data</param>
		/// <param name="cMemoryOwn">True if caller deletes it</param>
		/// <returns>An instance of a tDC_GPS_EQUIPMENTRecord</returns>
		public tDC_GPS_EQUIPMENTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_GPS_EQUIPMENTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			bmg = cPtr;
		}

		/// <exclude/>
		/// <summary>Access to pointer</summary>
		/// <param name="obj">The desired object</param>
		/// <returns>The pointer to the object</returns>
		public static IntPtr getCPtr(tDC_GPS_EQUIPMENTRecord obj)
		{
				return (obj == null) ? IntPtr.Zero : obj.bmg;
		}

		/// <exclude/>
		/// <summary>Destructor</summary>
		~tDC_GPS_EQUIPMENTRecord() 
		{
			Dispose();
		}

		/// <exclude/>
		/// <summary>Dispose (releases own data, then base.Dispose())</summary>
		public override void Dispose()
		{
			if (bmg != IntPtr.Zero)
			{
				if (swigCMemOwn) 
				{
					swigCMemOwn = false;
					NativeMethods.delete_tDC_GPS_EQUIPMENTRecord(bmg);
				}
				bmg = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
			base.Dispose();
		}
		
		/// <exclude/>
		/// <summary>Default constructor</summary>
		/// <returns>A tDC_GPS_EQUIPMENTRecord</returns>
		public tDC_GPS_EQUIPMENTRecord() : this(NativeMethods.new_tDC_GPS_EQUIPMENTRecord(), true) 
		{
		}

		/// <exclude/>
		/// <summary>GPS type</summary>
		/// <value>GPS type</value>
		public CStringWrapper sRxType 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_sRxType_set(bmg, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_EQUIPMENTRecord_sRxType_get(bmg);
				// The receiver strings returned here are borrowed from the record and are not
				// owned by the wrapper.
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>SerialNum GPS</summary>
		/// <value>SN</value>
		public CStringWrapper sRxSerialNumber 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_sRxSerialNumber_set(bmg, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_EQUIPMENTRecord_sRxSerialNumber_get(bmg);
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>Antenna</summary>
		/// <value>Antenna index</value>
		public int iAntNumber 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_iAntNumber_set(bmg, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_GPS_EQUIPMENTRecord_iAntNumber_get(bmg);
			}
		}

		/// <exclude/>
		/// <summary>Another antenna data</summary>
		/// <value>Antenna index</value>
		public int iAntIndex 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_iAntIndex_set(bmg, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_GPS_EQUIPMENTRecord_iAntIndex_get(bmg);
			}
		}

		/// <exclude/>
		/// <summary>Antenna name</summary>
		/// <value>Name</value>
		public CStringWrapper strAntName 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_strAntName_set(bmg, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_EQUIPMENTRecord_strAntName_get(bmg);
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>Antenna serial number</summary>
		/// <value>SN</value>
		public CStringWrapper strAntSerialNum 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_strAntSerialNum_set(bmg, CStringWrapper.getCPtr(value));
			} 
			
			get 
			{
				IntPtr cPtr = NativeMethods.tDC_GPS_EQUIPMENTRecord_strAntSerialNum_get(bmg);
				return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
			}
		}

		/// <exclude/>
		/// <summary>Tape adjustment</summary>
		/// <value>distance</value>
		public double dTapeAdjust 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_dTapeAdjust_set(bmg, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_GPS_EQUIPMENTRecord_dTapeAdjust_get(bmg);
			}
		}

		/// <exclude/>
		/// <summary>Horizontal offset</summary>
		/// <value>distance</value>
		public double dHorizOffset 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_dHorizOffset_set(bmg, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_GPS_EQUIPMENTRecord_dHorizOffset_get(bmg);
			}
		}

		/// <exclude/>
		/// <summary>Vertical offset</summary>
		/// <value>distance</value>
		public double dVertOffset 
		{
			set 
			{
				NativeMethods.tDC_GPS_EQUIPMENTRecord_dVertOffset_set(bmg, value);
			} 
			
			get 
			{
				return NativeMethods.tDC_GPS_EQUIPMENTRecord_dVertOffset_get(bmg);
			}
		}
	}

	/// <summary>Wrapper class providing access to C string values with Get and Set accessors.</summary>
	/// <exclude/>
	public class CStringWrapper : IDisposable {
		private IntPtr bmh;
		/// <exclude/>
		/// <summary>Pointer ownership</summary>
		protected bool swigCMemOwn;

		/// <exclude/>
		/// <summary>The actual C++ data</summary>
		/// <value>text</value>
		public string Text {
			get {
				return GetText();
			}
			set {
				SetText(value);
			}
		}

		/// <exclude/>
		/// <summary>Test for pointer to 0</summary>
		/// <returns>True if the pointer is null</returns>
		public bool IsNullPointer()
		{
			return bmh == IntPtr.Zero;
		}
		/// <exclude/>
		/// <summary>Ownership test</summary>
		/// <returns>True if caller deletes this</returns>
		public bool IsPointerOwner()
		{
			return swigCMemOwn;
		}
		/// <exclude/>
		/// <summary>Giving up ownership</summary>
		public void GiveUpPointerOwnership()
		{
			swigCMemOwn = false;
		}
		/// <exclude/>
		/// <summary>Null pointer (testing)</summary>
		/// <returns>a CStringWrapper with a Null pointer</returns>
		public static CStringWrapper CreateNullPointer() 
		{
			return new CStringWrapper(IntPtr.Zero, false);
		}
		
		/// <exclude/>
		/// <summary>Constructor</summary>
		/// <param name="cPtr">The pointer to the private data</param>
		/// <param name="cMemoryOwn">True if caller deletes it</param>
		/// <returns>An instance of a CStringWrapper</returns>
		public CStringWrapper(IntPtr cPtr, bool cMemoryOwn) 
		{
			swigCMemOwn = cMemoryOwn;
			bmh = cPtr;
		}

		/// <exclude/>
		/// <summary>Access to pointer</summary>
		/// <param name="obj">The desired object</param>
		/// <returns>The pointer to the object</returns>
		public static IntPtr getCPtr(CStringWrapper obj)
		{
				return (obj == null) ? IntPtr.Zero : obj.bmh;
		}

		/// <exclude/>
		/// <summary>Destructor</summary>
		~CStringWrapper() 
		{
			Dispose();
		}

		/// <exclude/>
		/// <summary>Dispose</summary>
		public virtual void Dispose() 
		{
			if (bmh != IntPtr.Zero)
			{
				if (swigCMemOwn) 
				{
					swigCMemOwn = false;
					NativeMethods.delete_CStringWrapper(bmh);
				}
				bmh = IntPtr.Zero;
			}
			GC.SuppressFinalize(this);
		}
		
		/// <exclude/>
		/// <summary>Default constructor</summary>
		/// <returns>A CStringWrapper</returns>
		public CStringWrapper() : this(NativeMethods.new_CStringWrapper(), true) 
		{
		}

		/// <exclude/>
		/// <summary>Constructor with initial text</summary>
		/// <param name="text">Initial string</param>
		/// <returns>A CStringWrapper</returns>
		public CStringWrapper(string text) : this(NativeMethods.new_CStringWrapper__SWIG_1(text), true)
		{
		}

		/// <exclude/>
		/// <summary>Retrieve text of string</summary>
		/// <returns>text</returns>
		public string GetText() 
		{
			// The native buffer is read as UTF-16 up to its terminating zero. A zero pointer from
			// native code gives null rather than an empty string.
			return Marshal.PtrToStringUni(NativeMethods.CStringWrapper_GetText(bmh));
		}

		/// <exclude/>
		/// <summary>Inject text into string</summary>
		/// <param name="text">Text to install into string</param>
		public void SetText(string text) 
		{
			// This writes into the native string in place. Record getters hand out borrowed
			// wrappers, so this changes the record's own field.
			NativeMethods.CStringWrapper_SetText(bmh, text);
		}
	}
}
