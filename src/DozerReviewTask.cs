/*
 * Builds a display-only review panel that shows the x, y and z values of eight checkpoints held as
 * static members of PointMeasureTask. OnCreatePanel repeats one pattern eight times. Each pass
 * creates a labeled multi-line text control and three value controls, formats the three
 * coordinates through the shared double formatter, and adds the four controls to the panel. The
 * checkpoint values are read only once, when the panel is created, so the panel shows whatever
 * those checkpoints hold at that moment. OnAction does no work and reports success.
 */
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Framework.Workflow;

/// <summary>
/// Represents the dozer review workflow panel task.

/// </summary>
internal class DozerReviewTask : WorkflowPanelTask
{
    /// <summary>
    /// Gets the task name.

    /// </summary>
    /// <value>The name of the task.</value>
    public override NLSmartString TaskName
    {
        // The getter reads the string resource on every call; the task keeps no copy of it.
        get { return SCS900Strings.Lbl_Excavator_Review; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DozerReviewTask"/> class

    /// </summary>
    /// <param name="args">The workflow arguments.</param>
    public DozerReviewTask(IWorkflowArgs args)
        : base(args)
    {
    }

    /// <summary>
    /// Called when [create panel].

    /// </summary>
    /// <param name="panel">The panel.</param>
    /// <param name="UIFactory">The UI factory.</param>
    /// <returns></returns>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
    {
        // In each group the first control carries only the label, and the next three carry the
        // numbers, one coordinate each, with no label of their own.
        IGCStaticTextControl arField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl arFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl arFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl arFieldZ = UIFactory.CreateStaticTextControl();
        // The label comes from a shared string resource. The task name above still uses the
        // excavator review string.
        arField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_AR_x_y_z;
        // Multi-line is set only on the label control of each group; the x, y and z controls keep
        // whatever the factory gives them.
        arField.IsMultiLine = true;

        // A formatter is fetched from the Formatters singleton for every coordinate, twenty-four
        // lookups in all. Every call asks for FormattedNumberOnly, so all values on the panel
        // follow one formatting rule. The AR group reads CheckPointEleven.
        arFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEleven.x);
        arFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEleven.y);
        arFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEleven.z);

        // Controls go to the panel label first, then x, y and z. Every group keeps this order, so
        // each value control is added directly after its label and its sibling coordinates.
        panel.AddControl(arField);
        panel.AddControl(arFieldX);
        panel.AddControl(arFieldY);
        panel.AddControl(arFieldZ);

        // The R groups do not use checkpoints in numeric order: AR above reads Eleven, while BR,
        // CR and DR read Eight, Nine and Ten.
        IGCStaticTextControl brField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl brFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl brFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl brFieldZ = UIFactory.CreateStaticTextControl();
        brField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_BR_x_y_z;
        brField.IsMultiLine = true;

        // The BR values come from CheckPointEight, read once here; later changes to that
        // checkpoint are not pushed into these controls by this method.
        brFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEight.x);
        brFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEight.y);
        brFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointEight.z);

        panel.AddControl(brField);
        panel.AddControl(brFieldX);
        panel.AddControl(brFieldY);
        panel.AddControl(brFieldZ);

        // The CR group follows the same four-control pattern as the groups above.
        IGCStaticTextControl crField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl crFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl crFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl crFieldZ = UIFactory.CreateStaticTextControl();
        crField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_CR_x_y_z;
        crField.IsMultiLine = true;

        // The CR values come from CheckPointNine.
        crFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointNine.x);
        crFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointNine.y);
        crFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointNine.z);

        panel.AddControl(crField);
        panel.AddControl(crFieldX);
        panel.AddControl(crFieldY);
        panel.AddControl(crFieldZ);

        // The DR group follows the same four-control pattern.
        IGCStaticTextControl drField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl drFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl drFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl drFieldZ = UIFactory.CreateStaticTextControl();
        drField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_DR_x_y_z;
        drField.IsMultiLine = true;

        // The DR values come from CheckPointTen, which closes the R groups at Eight through
        // Eleven.
        drFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTen.x);
        drFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTen.y);
        drFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTen.z);

        panel.AddControl(drField);
        panel.AddControl(drFieldX);
        panel.AddControl(drFieldY);
        panel.AddControl(drFieldZ);

        // The L groups use the same shifted pattern as the R groups: AL reads Fifteen, while BL,
        // CL and DL read Twelve, Thirteen and Fourteen.
        IGCStaticTextControl alField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl alFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl alFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl alFieldZ = UIFactory.CreateStaticTextControl();
        alField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_AL_x_y_z;
        alField.IsMultiLine = true;

        // The AL values come from CheckPointFifteen, the highest checkpoint number shown on this
        // panel.
        alFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFifteen.x);
        alFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFifteen.y);
        alFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFifteen.z);

        panel.AddControl(alField);
        panel.AddControl(alFieldX);
        panel.AddControl(alFieldY);
        panel.AddControl(alFieldZ);

        // The BL group follows the same four-control pattern.
        IGCStaticTextControl blField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl blFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl blFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl blFieldZ = UIFactory.CreateStaticTextControl();
        blField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_BL_x_y_z;
        blField.IsMultiLine = true;

        // The BL values come from CheckPointTwelve.
        blFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTwelve.x);
        blFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTwelve.y);
        blFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointTwelve.z);

        panel.AddControl(blField);
        panel.AddControl(blFieldX);
        panel.AddControl(blFieldY);
        panel.AddControl(blFieldZ);

        // The CL group follows the same four-control pattern.
        IGCStaticTextControl clField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl clFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl clFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl clFieldZ = UIFactory.CreateStaticTextControl();
        clField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_CL_x_y_z;
        clField.IsMultiLine = true;

        // The CL values come from CheckPointThirteen.
        clFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointThirteen.x);
        clFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointThirteen.y);
        clFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointThirteen.z);

        panel.AddControl(clField);
        panel.AddControl(clFieldX);
        panel.AddControl(clFieldY);
        panel.AddControl(clFieldZ);

        // This is the last group. After its four controls are added, the panel holds thirty-two
        // controls from this method, four for each of the eight groups.
        IGCStaticTextControl dlField = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl dlFieldX = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl dlFieldY = UIFactory.CreateStaticTextControl();
        IGCStaticTextControl dlFieldZ = UIFactory.CreateStaticTextControl();
        dlField.StaticTextLabel = SCS900Strings.Lbl_Label_Dozer_DL_x_y_z;
        dlField.IsMultiLine = true;

        // The DL values come from CheckPointFourteen, completing the L groups at Twelve through
        // Fifteen.
        dlFieldX.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFourteen.x);
        dlFieldY.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFourteen.y);
        dlFieldZ.StaticText = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.FormattedNumberOnly).ToString(PointMeasureTask.CheckPointFourteen.z);

        panel.AddControl(dlField);
        panel.AddControl(dlFieldX);
        panel.AddControl(dlFieldY);
        panel.AddControl(dlFieldZ);

        // No path in this method returns false; every branch-free run ends here with success.
        return true;
    }

    /// <summary>
    /// Called when [action].

    /// </summary>
    /// <returns></returns>
    protected override bool OnAction()
    {
        // Returns true without doing anything. The panel holds only static text, so there is no
        // user input for this step to process.
        return true;
    }
}
