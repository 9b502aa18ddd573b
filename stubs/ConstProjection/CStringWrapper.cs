// Stand-in for the host's string wrapper Brimeto.SCS900.Base.CStringWrapper, which the records in
// src/ConstProjectionNS/DataCreatorRecords.cs hand out for their string fields: a handle on the
// same native string as ConstProjectionNS.CStringWrapper, which it extends.
namespace Brimeto.SCS900.Base
{
	public class CStringWrapper : ConstProjectionNS.CStringWrapper
	{
		public CStringWrapper(System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
		{
		}
	}
}

// src/ConstProjectionNS/tDC_E0STNRecord.cs imports the module's SCS900SurfaceUnmanaged namespace
// and takes no type from it; this declares it while src/SCS900SurfaceUnmanaged is out of the build.
namespace SCS900SurfaceUnmanaged { }
