using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// A surface offset type as the settings panels list it.
	/// </summary>
	public class SurfaceOffsetTextType : NLEnumFormatWrapper<SurfaceOffsetType>
	{
		/// <summary>
		/// The types in the order the panels list them.
		/// </summary>
		public static readonly SurfaceOffsetTextType[] SurfaceOffsetTypes =
		{
			new SurfaceOffsetTextType(SurfaceOffsetType.Vertical),
			new SurfaceOffsetTextType(SurfaceOffsetType.Perpendicular)
		};

		public SurfaceOffsetTextType(SurfaceOffsetType value) : base(value)
		{
		}

		protected override NLSmartString GetName(SurfaceOffsetType value)
		{
			return value == SurfaceOffsetType.Vertical ? SCS900Strings.Value_Vertical : SCS900Strings.Value_Perpendicular;
		}
	}
}
