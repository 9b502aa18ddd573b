using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// The stakeout settings: stake marking (tolerance, elevation reference, stake length, cut/fill
	/// interval, stake spacing), the surface offset (signed, below is negative), and the line
	/// stakeout parameters (offsets, elevation method, stationing, nodes).
	/// </summary>
	public class StakeoutSettingArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(StakeoutSettingArgs) + ".";

		/// <summary>Where the stake is marked; the values are the positions in the panel's list.</summary>
		public enum StakeMarkingTypes
		{
			StandardType,
			OnTop,
			MeasuredPoint
		}

		/// <summary>Where a staked line takes its elevation; the values index stakeLineElevationMethods.</summary>
		public enum StakeLineElevations
		{
			FromLine,
			Surface,
			SurfaceAlongLine,
			UserEntered,
			Tilted
		}

		/// <summary>A line elevation method as the panel lists it.</summary>
		public class StakeLineElevationMethod : NLEnumFormatWrapper<StakeLineElevations>
		{
			public StakeLineElevationMethod(StakeLineElevations value) : base(value)
			{
			}

			protected override NLSmartString GetName(StakeLineElevations value)
			{
				return NLSmartString.FromFixedText(value.ToString());
			}
		}

		public static readonly StakeLineElevationMethod[] stakeLineElevationMethods =
		{
			new StakeLineElevationMethod(StakeLineElevations.FromLine),
			new StakeLineElevationMethod(StakeLineElevations.Surface),
			new StakeLineElevationMethod(StakeLineElevations.SurfaceAlongLine),
			new StakeLineElevationMethod(StakeLineElevations.UserEntered),
			new StakeLineElevationMethod(StakeLineElevations.Tilted)
		};

		public static readonly Param HorizontalTolerance = new Param(Name + nameof(HorizontalTolerance), 0.05, m_dbleFormatter);
		public static readonly Param StakePlacement = new Param(Name + nameof(StakePlacement), (int)StakeMarkingTypes.StandardType);
		public static readonly Param HasBeenShown = new Param(Name + nameof(HasBeenShown), 0);
		public static readonly Param WorkingStakeLength = new Param(Name + nameof(WorkingStakeLength), 1.0, m_dbleFormatter);
		public static readonly Param CutFillInterval = new Param(Name + nameof(CutFillInterval), 0.1, m_dbleFormatter);
		public static readonly Param BottomOfStake = new Param(Name + nameof(BottomOfStake), 0.0, m_dbleFormatter);
		public static readonly Param TopOfStake = new Param(Name + nameof(TopOfStake), 0.0, m_dbleFormatter);
		public static readonly Param ShowStakeMarkingDiagramIndex = new Param(Name + nameof(ShowStakeMarkingDiagramIndex), 0);

		public static readonly Param SurfaceOffset = new Param(Name + nameof(SurfaceOffset), 0.0, m_dbleFormatter);
		public static readonly Param SurfaceOffsetType = new Param(Name + nameof(SurfaceOffsetType), 0);

		public static readonly Param LineHOffset = new Param(Name + nameof(LineHOffset), 0.0, m_dbleFormatter);
		public static readonly Param LineVOffset = new Param(Name + nameof(LineVOffset), 0.0, m_dbleFormatter);
		public static readonly Param LineIsLeft = new Param(Name + nameof(LineIsLeft), 0);
		public static readonly Param LineIsBelow = new Param(Name + nameof(LineIsBelow), 0);
		public static readonly Param StakeLineElevation = new Param(Name + nameof(StakeLineElevation), (int)StakeLineElevations.FromLine);
		public static readonly Param UserEnteredLineElev = new Param(Name + nameof(UserEnteredLineElev), 0.0, m_dbleFormatter);
		public static readonly Param LineStartStation = new Param(Name + nameof(LineStartStation), 0.0, m_dbleFormatter);
		public static readonly Param StationInterval = new Param(Name + nameof(StationInterval), 10.0, m_dbleFormatter);

		/// <summary>0: no, 1: to the next station, 2: to the previous station.</summary>
		public static readonly Param StationAdvanceMethod = new Param(Name + nameof(StationAdvanceMethod), 0);

		/// <summary>1: nodes are made at the line's tangent points.</summary>
		public static readonly Param LineGenerateTangents = new Param(Name + nameof(LineGenerateTangents), 0);
	}
}
