/*
 * Managed handles around native records: each holds an IntPtr and a flag that says whether this
 * object must release it. Dispose, and the finalizer through it, passes the pointer to the native
 * release call only when it is both non-zero and owned, then zeroes it, so repeated calls do
 * nothing. Properties forward reads and writes through NativeMethods using the stored pointer.
 */
using System;

namespace ConstProjectionNS
{
	public class TEMPLATE_GRADE : IDisposable
	{
		private IntPtr swigCPtr;

		protected bool swigCMemOwn;

		public bool IsNullPointer()
		{
			return swigCPtr == IntPtr.Zero;
		}

		public bool IsPointerOwner()
		{
			return swigCMemOwn;
		}

		/// <summary>
		/// After this call, Dispose only zeroes the pointer and skips the native call.
		/// </summary>
		public void GiveUpPointerOwnership()
		{
			swigCMemOwn = false;
		}

		public static TEMPLATE_GRADE CreateNullPointer()
		{
			return new TEMPLATE_GRADE(IntPtr.Zero, cMemoryOwn: false);
		}

		public TEMPLATE_GRADE(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwn = cMemoryOwn;
			swigCPtr = cPtr;
		}

		/// <summary>
		/// A null wrapper maps to IntPtr.Zero, so callers can pass it without checking it first.
		/// </summary>
		public static IntPtr getCPtr(TEMPLATE_GRADE obj)
		{
			if (obj != null)
			{
				return obj.swigCPtr;
			}
			return IntPtr.Zero;
		}

		~TEMPLATE_GRADE()
		{
			Dispose();
		}

		public virtual void Dispose()
		{
			if (swigCPtr != IntPtr.Zero && swigCMemOwn)
			{
				swigCMemOwn = false;
				NativeMethods.se(swigCPtr);
			}
			swigCPtr = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		public CStringWrapper sTemplateName
		{
			get
			{
				IntPtr cPtr = NativeMethods.rz(swigCPtr);
				if (cPtr == IntPtr.Zero)
				{
					return null;
				}
				// The returned wrapper does not own its pointer, so disposing it leaves the native
				// string alone.
				return new CStringWrapper(cPtr, cMemoryOwn: false);
			}
			set
			{
				NativeMethods.ry(swigCPtr, CStringWrapper.getCPtr(value));
			}
		}

		public double dGradeOfFirstSegment
		{
			get
			{
				return NativeMethods.sc(swigCPtr);
			}
			set
			{
				NativeMethods.sa(swigCPtr, value);
			}
		}

		public TEMPLATE_GRADE()
			: this(NativeMethods.sd(), cMemoryOwn: true)
		{
		}
	}

	public class tDC_ROAD_HSPIRALRecord : tDC_BaseRecord
	{
		private IntPtr swigCPtr;

		public bool IsNullPointer()
		{
			return swigCPtr == IntPtr.Zero;
		}

		public static tDC_ROAD_HSPIRALRecord CreateNullPointer()
		{
			return new tDC_ROAD_HSPIRALRecord(IntPtr.Zero, cMemoryOwn: false);
		}

		/// <summary>
		/// The base class is built from the pointer that NativeMethods.bce returns for cPtr, while
		/// this class keeps the unchanged cPtr for its own calls.
		/// </summary>
		public tDC_ROAD_HSPIRALRecord(IntPtr cPtr, bool cMemoryOwn)
			: base(NativeMethods.bce(cPtr), cMemoryOwn)
		{
			swigCPtr = cPtr;
		}

		public static IntPtr getCPtr(tDC_ROAD_HSPIRALRecord obj)
		{
			if (obj != null)
			{
				return obj.swigCPtr;
			}
			return IntPtr.Zero;
		}

		~tDC_ROAD_HSPIRALRecord()
		{
			Dispose();
		}

		public override void Dispose()
		{
			if (swigCPtr != IntPtr.Zero && swigCMemOwn)
			{
				swigCMemOwn = false;
				NativeMethods.xj(swigCPtr);
			}
			swigCPtr = IntPtr.Zero;
			GC.SuppressFinalize(this);
			base.Dispose();
		}

		public tDC_ROAD_HSPIRALRecord()
			: this(NativeMethods.xe(), cMemoryOwn: true)
		{
		}

		public double dSpiralLength
		{
			get
			{
				return NativeMethods.xg(swigCPtr);
			}
			set
			{
				NativeMethods.xf(swigCPtr, value);
			}
		}

		public double dRadius
		{
			get
			{
				return NativeMethods.xi(swigCPtr);
			}
			set
			{
				NativeMethods.xh(swigCPtr, value);
			}
		}
	}
}
