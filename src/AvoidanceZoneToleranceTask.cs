/*
 * Lets the user edit the avoidance-zone tolerance of the current feature's plan map in a single
 * panel. Building the panel suspends the map's avoidance zone and shows an editable text control
 * filled with the stored tolerance and its unit. On validation the text is parsed and the map must
 * first build warning zones with that value. Only if it succeeds is the tolerance stored as a
 * parameter and applied to the map; otherwise the error message is returned.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Map;

class AvoidanceZoneToleranceTask : WorkflowPanelTask
{
    private IGCEditableTextControl m_tolerance;

    public AvoidanceZoneToleranceTask(IWorkflowArgs args)
        : base(args)
    { }

    public override NLSmartString TaskName
    {
        get { return SCS900Strings.Title_AvoidanceZoneSettings; }
    }

    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        IFeature feature = (IFeature)this.Args.GetData(BaseWorkflowArgs.Feature_Data);

        IGCAlignmentBasedMap map = feature.MapManager.GetPlanMap();
        // The avoidance zone is suspended as soon as the panel is built, and nothing in this class
        // lifts the suspension.
        map.SuspendAvoidanceZone = true;

        m_tolerance = UIFactory.CreateEditableTextControl(true);
        m_tolerance.LabelText = SCS900Strings.Lbl_AvoidanceZoneTolerance;
        m_tolerance.ValueWidthType = UIControlWidthType.Constant;
        m_tolerance.ValueText = AvoidanceZoneSettingsArgs.Tolerance.ValueWithUnit;

        panel.AddControl(m_tolerance);

        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg)
    {
        errorMsg = NLSmartString.Empty;

        // The entered text is parsed with the same settings formatter whose value fills the
        // control in OnCreatePanel.
        double tol = AvoidanceZoneSettingsArgs.m_formatter.FromString(m_tolerance.ValueText.ToString());

        IFeature feature = (IFeature)this.Args.GetData(BaseWorkflowArgs.Feature_Data);
        
        IGCAlignmentBasedMap map = feature.MapManager.GetPlanMap();
        // Building the warning zones acts as the check. A rejected tolerance returns false before
        // SetDoubleParamValue runs, so the stored parameter and the map tolerance keep their old
        // values.
        if (!map.CreateWarningZones(tol))
        {
            errorMsg = SCS900Strings.Warning_ZoneToleranceInvalid;
            return false;
        }

        SetDoubleParamValue(AvoidanceZoneSettingsArgs.Tolerance, tol);

        // The map is updated only after the parameter is stored, so both hold the same tolerance.
        map.UpdateAvoidanceZoneTolerance(tol);

        return true;
    }

    protected override bool OnAction()
    {
        return true;
    }
}
