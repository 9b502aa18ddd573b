using Brimeto.Notelib;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
    /// <summary>
    /// Arguments of the workflows that save a point or a line: the names, code and type last used,
    /// kept by the host.
    /// </summary>
    public class SaveObjectWorkflowArgs : BaseWorkflowArgs
    {
        private const string Name = nameof(SaveObjectWorkflowArgs) + ".";

        public static readonly Param LastLineName = new Param(Name + nameof(LastLineName), string.Empty);
        public static readonly Param IsSurfaceLine = new Param(Name + nameof(IsSurfaceLine), false);
        public static readonly Param CloseOnCompletion = new Param(Name + nameof(CloseOnCompletion), false);
        public static readonly Param LineDataGroup = new Param(Name + nameof(LineDataGroup), (int)jobDataGroup.NonSurface);
        public static readonly Param LinePointSubType = new Param(Name + nameof(LinePointSubType), (int)jobPointSubType.Curve);

        public static readonly StringParam LastPointName = new StringParam(Name + nameof(LastPointName), string.Empty);
        public static readonly StringParam LastLinePointName = new StringParam(Name + nameof(LastLinePointName), string.Empty);
        public static readonly Param LastPointCode = new Param(Name + nameof(LastPointCode), string.Empty);
        public static readonly Param LastPointType = new Param(Name + nameof(LastPointType), (int)jobPointRecType.NORMAL);
        /// <summary>The vertical offset added to a measured point's elevation, or the elevation it takes (LastPointOffsetOption 0 or 1).</summary>
        public static readonly Param LastPointOffset = new Param(Name + nameof(LastPointOffset), 0.0, MeasurementSettingBaseArgs.m_dbleFormatter);
        public static readonly Param LastPointOffsetOption = new Param(Name + nameof(LastPointOffsetOption), 0);
        public static readonly Param ShowEveryTimePoint = new Param(Name + nameof(ShowEveryTimePoint), true);

        /// <summary>The types a measured point is saved as: the first for staked points, the second for points measured on a line.</summary>
        public static readonly PointType[] m_pointTypes = { new PointType(jobPointRecType.NORMAL), new PointType(jobPointRecType.MAP) };

        /// <summary>The key of the name of the point that the edit workflow edits.</summary>
        public const string SelectedPointName = "SelectedPointName";

        /// <summary>The feature code of the check-report issue that the point is saved with.</summary>
        public FxlCodeAttribute IssueFXL
        {
            get { return (FxlCodeAttribute)GetData(nameof(IssueFXL)); }
            set { SetData(nameof(IssueFXL), value); }
        }
    }

    /// <summary>A point type as the save-point panel offers it.</summary>
    public class PointType : NLEnumFormatWrapper<jobPointRecType>
    {
        public PointType(jobPointRecType value)
            : base(value)
        {
        }

        protected override NLSmartString GetName(jobPointRecType value)
        {
            return NLSmartString.FromFixedText(value.ToString());
        }
    }
}
