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

