using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>The rover's benchmark correction: the offsets (north, east, elevation) measured on a known point.</summary>
	public class BenchMyRoverArgs : MeasurementSettingBaseArgs
	{
		private const string Name = nameof(BenchMyRoverArgs) + ".";

		public static readonly Param DeltaNorthing = new Param(Name + nameof(DeltaNorthing), NLConstants.MissingDoubleValue, m_dbleFormatter);
		public static readonly Param DeltaEasting = new Param(Name + nameof(DeltaEasting), NLConstants.MissingDoubleValue, m_dbleFormatter);
		public static readonly Param DeltaElevation = new Param(Name + nameof(DeltaElevation), NLConstants.MissingDoubleValue, m_dbleFormatter);

		/// <summary>True when all three offsets were measured.</summary>
		public static bool HasValidDeltas()
		{
			return !NLConstants.AreAnyMissingValue(new[] { DeltaNorthing.DoubleValue, DeltaEasting.DoubleValue, DeltaElevation.DoubleValue });
		}
	}
}
