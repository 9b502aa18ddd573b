using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The check line settings: offsets, elevation method, surface offset (signed, below is
	/// negative), stationing and nodes of the line being checked.
	/// </summary>
	public class CheckSettingArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(CheckSettingArgs) + ".";

		/// <summary>Where a checked line takes its elevation; the values index checkLineElevationMethods.</summary>
		public enum CheckLineElevations
		{
			Line,
			Surface,
			Design,
			User,
			None
		}

		/// <summary>A line elevation method as the panel lists it.</summary>
		public class CheckLineElevationMethod : NLEnumFormatWrapper<CheckLineElevations>
		{
			public CheckLineElevationMethod(CheckLineElevations value) : base(value)
			{
			}

			protected override NLSmartString GetName(CheckLineElevations value)
			{
				return NLSmartString.FromFixedText(value.ToString());
			}
		}

		public static readonly CheckLineElevationMethod[] checkLineElevationMethods =
		{
			new CheckLineElevationMethod(CheckLineElevations.Line),
			new CheckLineElevationMethod(CheckLineElevations.Surface),
			new CheckLineElevationMethod(CheckLineElevations.Design),
			new CheckLineElevationMethod(CheckLineElevations.User),
			new CheckLineElevationMethod(CheckLineElevations.None)
		};

		public static readonly Param LineHOffset = new Param(Name + nameof(LineHOffset), 0.0, m_dbleFormatter);
		public static readonly Param LineVOffset = new Param(Name + nameof(LineVOffset), 0.0, m_dbleFormatter);
		public static readonly Param LineIsLeft = new Param(Name + nameof(LineIsLeft), 0);
		public static readonly Param LineIsBelow = new Param(Name + nameof(LineIsBelow), 0);
		public static readonly Param CheckLineElevation = new Param(Name + nameof(CheckLineElevation), (int)CheckLineElevations.Line);
		public static readonly Param UserEnteredLineElev = new Param(Name + nameof(UserEnteredLineElev), 0.0, m_dbleFormatter);
		public static readonly Param SurfaceOffset = new Param(Name + nameof(SurfaceOffset), 0.0, m_dbleFormatter);
		public static readonly Param SurfaceOffsetType = new Param(Name + nameof(SurfaceOffsetType), 0);
		public static readonly Param LineStartStation = new Param(Name + nameof(LineStartStation), 0.0, m_dbleFormatter);
		public static readonly Param StationInterval = new Param(Name + nameof(StationInterval), 10.0, m_dbleFormatter);

		/// <summary>0: no, 1: to the next station, 2: to the previous station.</summary>
		public static readonly Param StationAdvanceMethod = new Param(Name + nameof(StationAdvanceMethod), 0);

		/// <summary>1: nodes are made at the line's tangent points.</summary>
		public static readonly Param LineGenerateTangents = new Param(Name + nameof(LineGenerateTangents), 0);

		/// <summary>
		/// The line being checked has no 3D points until its caller says so.
		/// </summary>
		public CheckSettingArgs()
		{
			SetData("has3DPoints", false);
		}
	}
}
