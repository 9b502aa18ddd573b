/*
 * Managed wrappers around native record structures, each keeping a pointer to its native object
 * and reading or writing fields through NativeMethods calls. The three classes share one pattern.
 * The pointer constructor hands an upcast pointer to tDC_BaseRecord, and the parameterless
 * constructor allocates a new native record that the wrapper owns. Dispose deletes the native
 * record only when the wrapper owns it, then clears the pointer and chains to the base. Every
 * property passes swigCPtr straight to a native accessor, with no check for a zero pointer after
 * Dispose or on an instance from CreateNullPointer.
 */
namespace ConstProjectionNS
{
	using System;

	public class tDC_VERTICAL_ADJUSTRecord : tDC_BaseRecord
	{
		/// <summary>
		/// Points at this derived record; the base class keeps its own upcast pointer.
		/// </summary>
		private IntPtr swigCPtr;

		public bool IsNullPointer()
		{
			return swigCPtr == IntPtr.Zero;
		}

		/// <summary>
		/// Gives a zero pointer that is not owned: IsNullPointer returns true and Dispose deletes
		/// nothing.
		/// </summary>
		public static tDC_VERTICAL_ADJUSTRecord CreateNullPointer()
		{
			return new tDC_VERTICAL_ADJUSTRecord(IntPtr.Zero, false);
		}

		/// <summary>
		/// When cMemoryOwn is true, this wrapper deletes the native record in Dispose; when it is
		/// false, someone else must free it.
		/// </summary>
		public tDC_VERTICAL_ADJUSTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_VERTICAL_ADJUSTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			swigCPtr = cPtr;
		}

		/// <summary>
		/// A null wrapper maps to a zero pointer, so callers can pass an absent record to native
		/// calls without a null check.
		/// </summary>
		public static IntPtr getCPtr(tDC_VERTICAL_ADJUSTRecord obj)
		{
			if (obj == null)
			{
				return IntPtr.Zero;
			}
			return obj.swigCPtr;
		}

		/// <summary>
		/// If Dispose was never called, the finalizer frees an owned native record.
		/// </summary>
		~tDC_VERTICAL_ADJUSTRecord()
		{
			Dispose();
		}

		public override void Dispose()
		{
			// Ownership is cleared before the delete, and the pointer is zeroed afterwards, so a
			// second Dispose deletes nothing.
			if (swigCPtr != IntPtr.Zero && swigCMemOwn)
			{
				tDC_VERTICAL_ADJUSTRecord obj = this;
				bool temp_bool = false;
				obj.swigCMemOwn = temp_bool;
				NativeMethods.delete_tDC_VERTICAL_ADJUSTRecord(swigCPtr);
			}
			swigCPtr = IntPtr.Zero;
			// After an explicit Dispose, this stops the finalizer from running Dispose again.
			GC.SuppressFinalize(this);
			base.Dispose();
		}

	/// <summary>
	/// Allocates a fresh native record that this wrapper owns.
	/// </summary>
	public tDC_VERTICAL_ADJUSTRecord() : this(NativeMethods.new_tDC_VERTICAL_ADJUSTRecord(), true)
	{
	}

	/// <summary>
	/// Stored natively as an int and cast to and from eVerticalAdjustment on each access.
	/// </summary>
	public eVerticalAdjustment eType
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_eType_set(swigCPtr, (int)value);
		}
		get
		{
			eVerticalAdjustment ret = (eVerticalAdjustment)NativeMethods.tDC_VERTICAL_ADJUSTRecord_eType_get(swigCPtr);
			return ret;
		}
	}
	
	public double dOriginNorth
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_dOriginNorth_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_VERTICAL_ADJUSTRecord_dOriginNorth_get(swigCPtr);
			return ret;
		}
	}
	
	public double dOriginEast
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_dOriginEast_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_VERTICAL_ADJUSTRecord_dOriginEast_get(swigCPtr);
			return ret;
		}
	}
	
	public double dConstantAdj
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_dConstantAdj_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_VERTICAL_ADJUSTRecord_dConstantAdj_get(swigCPtr);
			return ret;
		}
	}
	
	public double dSlopeNorth
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_dSlopeNorth_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_VERTICAL_ADJUSTRecord_dSlopeNorth_get(swigCPtr);
			return ret;
		}
	}
	
	public double dSlopeEast
	{
		set
		{
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_dSlopeEast_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_VERTICAL_ADJUSTRecord_dSlopeEast_get(swigCPtr);
			return ret;
		}
	}
	
	public CStringWrapper sGeoidName
	{
		set
		{
			// The native setter receives the wrapper's pointer, not a managed string.
			NativeMethods.tDC_VERTICAL_ADJUSTRecord_sGeoidName_set(swigCPtr, CStringWrapper.getCPtr(value));
		}
		get
		{
			IntPtr cPtr = NativeMethods.tDC_VERTICAL_ADJUSTRecord_sGeoidName_get(swigCPtr);
			// Returns null for a zero pointer; otherwise returns a wrapper that does not own the
			// string, so disposing it leaves the record's string alive.
			return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
		}
	}

	}

	/// <summary>
	/// Follows the same ownership and Dispose pattern as tDC_VERTICAL_ADJUSTRecord, for a record of
	/// cut and fill batter settings.
	/// </summary>
	public class tDC_ROAD_TEMPBATTERRecord : tDC_BaseRecord
	{
		private IntPtr swigCPtr;

		public bool IsNullPointer()
		{
			return swigCPtr == IntPtr.Zero;
		}

		public static tDC_ROAD_TEMPBATTERRecord CreateNullPointer()
		{
			return new tDC_ROAD_TEMPBATTERRecord(IntPtr.Zero, false);
		}

		public tDC_ROAD_TEMPBATTERRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_ROAD_TEMPBATTERRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			swigCPtr = cPtr;
		}

		public static IntPtr getCPtr(tDC_ROAD_TEMPBATTERRecord obj)
		{
			if (obj == null)
			{
				return IntPtr.Zero;
			}
			return obj.swigCPtr;
		}

		~tDC_ROAD_TEMPBATTERRecord()
		{
			Dispose();
		}

		public override void Dispose()
		{
			if (swigCPtr != IntPtr.Zero && swigCMemOwn)
			{
				tDC_ROAD_TEMPBATTERRecord obj = this;
				bool temp_bool = false;
				obj.swigCMemOwn = temp_bool;
				NativeMethods.delete_tDC_ROAD_TEMPBATTERRecord(swigCPtr);
			}
			swigCPtr = IntPtr.Zero;
			GC.SuppressFinalize(this);
			base.Dispose();
		}

	public tDC_ROAD_TEMPBATTERRecord() : this(NativeMethods.new_tDC_ROAD_TEMPBATTERRecord(), true)
	{
	}

	/// <summary>
	/// Passed through as a raw int, with no range check on the managed side.
	/// </summary>
	public int iCutOption
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_iCutOption_set(swigCPtr, value);
		}
		get
		{
			int ret = NativeMethods.tDC_ROAD_TEMPBATTERRecord_iCutOption_get(swigCPtr);
			return ret;
		}
	}
	
	public double dCutBatter
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_dCutBatter_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_ROAD_TEMPBATTERRecord_dCutBatter_get(swigCPtr);
			return ret;
		}
	}
	
	public int iFillOption
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_iFillOption_set(swigCPtr, value);
		}
		get
		{
			int ret = NativeMethods.tDC_ROAD_TEMPBATTERRecord_iFillOption_get(swigCPtr);
			return ret;
		}
	}
	
	public double dFillBatter
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_dFillBatter_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_ROAD_TEMPBATTERRecord_dFillBatter_get(swigCPtr);
			return ret;
		}
	}
	
	public double dDitchOffset
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_dDitchOffset_set(swigCPtr, value);
		}
		get
		{
			double ret = NativeMethods.tDC_ROAD_TEMPBATTERRecord_dDitchOffset_get(swigCPtr);
			return ret;
		}
	}
	
	public CStringWrapper sFeatureCode
	{
		set
		{
			NativeMethods.tDC_ROAD_TEMPBATTERRecord_sFeatureCode_set(swigCPtr, CStringWrapper.getCPtr(value));
		}
		get
		{
			IntPtr cPtr = NativeMethods.tDC_ROAD_TEMPBATTERRecord_sFeatureCode_get(swigCPtr);
			// Like sGeoidName, this returns a non-owning wrapper, or null when the native pointer
			// is zero.
			return (cPtr == IntPtr.Zero) ? null : new CStringWrapper(cPtr, false);
		}
	}

	}

	/// <summary>
	/// Follows the same pointer and ownership pattern, with a single height field.
	/// </summary>
	public class tDC_LASER_HEIGHTRecord : tDC_BaseRecord
	{
		private IntPtr swigCPtr;

		public bool IsNullPointer()
		{
			return swigCPtr == IntPtr.Zero;
		}

		public static tDC_LASER_HEIGHTRecord CreateNullPointer()
		{
			return new tDC_LASER_HEIGHTRecord(IntPtr.Zero, false);
		}

		public tDC_LASER_HEIGHTRecord(IntPtr cPtr, bool cMemoryOwn) : base(NativeMethods.tDC_LASER_HEIGHTRecord_SWIGUpcast(cPtr), cMemoryOwn)
		{
			swigCPtr = cPtr;
		}

		public static IntPtr getCPtr(tDC_LASER_HEIGHTRecord obj)
		{
			if (obj == null)
			{
				return IntPtr.Zero;
			}
			return obj.swigCPtr;
		}

		~tDC_LASER_HEIGHTRecord()
		{
			Dispose();
		}

		public override void Dispose()
		{
			if (swigCPtr != IntPtr.Zero && swigCMemOwn)
			{
				tDC_LASER_HEIGHTRecord obj = this;
				bool temp_bool = false;
				obj.swigCMemOwn = temp_bool;
				NativeMethods.delete_tDC_LASER_HEIGHTRecord(swigCPtr);
			}
			swigCPtr = IntPtr.Zero;
			GC.SuppressFinalize(this);
			base.Dispose();
		}

		public tDC_LASER_HEIGHTRecord() : this(NativeMethods.new_tDC_LASER_HEIGHTRecord(), true)
		{
		}

		public double dLaserHeight
		{
			set
			{
				// Written straight to the native record on each set, with nothing cached in
				// managed code.
				NativeMethods.tDC_LASER_HEIGHTRecord_dLaserHeight_set(swigCPtr, value);
			}
			get
			{
				double ret = NativeMethods.tDC_LASER_HEIGHTRecord_dLaserHeight_get(swigCPtr);
				return ret;
			}
		}

	}
}
