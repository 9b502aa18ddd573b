/*
 * Defines a workflow with a single panel task that lets the user pick a remote site and download
 * it into the project. When the panel is built, the task lays out a header row, a synchronize-type
 * combo that shows or hides the design-name combo, and a site combo. It then checks a remote
 * status string and can refuse to open. On action in Site mode, it creates the site locally, saves
 * the site's unit settings and downloads the document's files. When a new site is being
 * downloaded, it sets the flag that IsDownloadAllowed reports.
 */
using System;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.Settings;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.Notelib;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Verity
{
	public class VerityWorkflow : PanelBasedWorkflow
	{

		public VerityWorkflow(IWorkflowArgs args)
		  : base(args)
		{
			// The same task instance is both the initial and the final task, so the workflow has
			// exactly one panel.
			SiteDownloadTask panelTask = new SiteDownloadTask(Args);

			AddInitialTask(panelTask);

			SetFinalTask(panelTask);
		}

		public override NLSmartString WorkflowName
		{
			get
			{
				return SCS900Strings.Task_DownloadSite;
			}
		}

		/// <summary>
		/// Left empty so the right function key does nothing in this workflow.
		/// </summary>
		protected override void OnRightfunctionKey(Object sender, EventArgs args)
		{
		}
	}
}

internal partial class SiteDownloadTask : WorkflowPanelTask
{
	private IGCCompoundControl m_Row2CompoundControl;

	private IGCStaticTextControl m_Row2Label;
	private IGCBitmapButtonControl m_Row2_Detailbtn;
	/// <summary>
	/// Set to true only at the end of OnAction when a new site was being downloaded;
	/// IsDownloadAllowed reads it.
	/// </summary>
	private bool m_shouldBackToParentWorkflow = false;

	private IGCComboBoxControl m_synchronize_type;
	private IGCComboBoxControl m_Site_unit;
	private IGCComboBoxControl m_Design_name;

	public SiteDownloadTask(IWorkflowArgs args)
: base(args)
	{
	}

	public override NLSmartString TaskName
	{
		get
		{
			// hidden panel title
			return NLSmartString.Empty;
		}
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel,
											 IGCUIFactory UIFactory)
	{
		panel.ShouldHideTitle = true;

		IGCExpandablePanel subPanel = panel;

		m_Row2CompoundControl = UIFactory.CreateCompoundControl();
		m_Row2CompoundControl.ShouldShowDivider = true;
		m_Row2Label = UIFactory.CreateStaticTextControl();
		m_Row2Label.StaticText = SCS900Strings.Task_DownloadSite;
		m_Row2Label.TextFontType = UIFontType.SmallTitle;

		m_Row2_Detailbtn = UIFactory.CreateBitmapButtonControl(UIBitmapButton.Disclosure);
		m_Row2_Detailbtn.Click += on_Row2_DetailBtn_click;
		m_Row2_Detailbtn.HasBorder = false;

		m_Row2CompoundControl.AddLeftControl(m_Row2Label);
		m_Row2CompoundControl.AddRightControl(m_Row2_Detailbtn);
		panel.AddControl(m_Row2CompoundControl);

		m_synchronize_type = UIFactory.CreateComboBoxControl();
		m_synchronize_type.LabelText = SCS900Strings.Lbl_Synchronize;
		m_synchronize_type.AddItem(SCS900Strings.Lbl_Site);
		m_synchronize_type.AddItem(SCS900Strings.Lbl_DesignName);
		// Index 0 is Site and index 1 is Design Name, matching the order of the AddItem calls
		// above. Only Design Name shows the design combo, and the panel is refreshed so the layout
		// picks up the visibility change.
		m_synchronize_type.OnSelectedItemChanged += (o, e) =>
		{
			switch (this.m_synchronize_type.SelectedIndex)
			{
				//Site
				case 0:
					this.m_Design_name.VisibleInLayout = false;
					break;
				//Design Name
				case 1:
					this.m_Design_name.VisibleInLayout = true;
					break;
				default:
					break;
			}
			base.RefreshPanelDisplay();
		};
		subPanel.AddControl(m_synchronize_type);


		m_Site_unit = UIFactory.CreateComboBoxControl();
		m_Site_unit.LabelText = SCS900Strings.Lbl_Site;
		// The handler is empty, so changing the site selection has no effect until OnAction reads
		// SelectedItem.
		m_Site_unit.OnSelectedItemChanged += (o, e) =>
		{
		};
		panel.AddControl(this.m_Site_unit);

		this.m_Design_name = UIFactory.CreateComboBoxControl();
		this.m_Design_name.VisibleInLayout = false;
		this.m_Design_name.LabelText = SCS900Strings.Lbl_DesignName;
		panel.AddControl(this.m_Design_name);
		// This runs after m_Design_name exists because the selection handler dereferences it if
		// setting the index raises the event.
		this.m_synchronize_type.SelectedIndex = 0;

		// The fetched status is compared against values produced by StringXorCodec. A null status,
		// or a match with the first value, skips both messages. One value only shows an
		// informational message and the panel still opens. Another value shows an error and
		// returns false, so LoadVerityInfo is not called.
		string status = RemoteDocumentClient.FetchStringField(StringXorCodec.ApplyXor("", 60559));
		if (status != null && status != StringXorCodec.ApplyXor("", 59958))
		{
			if (status == StringXorCodec.ApplyXor("", 59305))
			{
				base.ShowInfoMessage(NLSmartString.FromFixedText("No data found in current site. Or the database file does not exist"));
			}
			else if (status == StringXorCodec.ApplyXor("", 62823))
			{
				base.ShowErrorMessage(NLSmartString.FromFixedText("This site has already been downloaded to the Controller (Read Only Mode)."));
				return false;
			}
		}
		LoadVerityInfo();
		return true;
	}

	private void on_Row2_DetailBtn_click(Object sender, EventArgs args)
	{
		// Opens a separate WT_VERITY workflow on top of this one when the disclosure button is
		// clicked.
		IWorkflow workflow = (IWorkflow)WorkflowManager.Instance.CreateWorkflow(WORKFLOW_TYPE.WT_VERITY); base.ExecuteWorkflow(workflow);
	}

	#region	Validate data

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		// SelectedIndex is -1 when no site is chosen, which is the only case that fails
		// validation.
		switch (this.m_Site_unit.SelectedIndex)
		{
			case -1:
				errorMsg = NLSmartString.FromFixedText("You must select a site");
				return false;
			default:
				errorMsg = NLSmartString.Empty;
				return true;
		}
	}

	#endregion

	#region	OnAction
	protected override Boolean OnAction()
	{
		// Every step below applies only to Site mode (index 0); any other synchronize type returns
		// true at once.
		if (this.m_synchronize_type.SelectedIndex != 0)
			return true;
		// The selected site name keys the local site creation and every remote call that follows.
		string name = m_Site_unit.SelectedItem.ToString();

		SCS900Project cProjObj = SCS900Project.GetProject(AllSiteSettings.ProjectPath);
		string sitePath = cProjObj.CreateSite(name);

		UnitSettings args = RemoteDocumentClient.GetDocumentDetails(name);
		if (args != null)
		{
			// The six unit and format settings are copied from UnitSettings in a fixed order. They
			// are saved only when the remote details are found.
			Param[] site_params = new Param[6];
			site_params[0] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.Name, WorkflowArgs.OpenWOWorkflowArgs.SurveyUnit.Settings, (int)args.SurveyUnitSystem);
			site_params[1] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.Name, WorkflowArgs.OpenWOWorkflowArgs.AngleUnit.Settings, (int)args.AngleUnitSystem);
			site_params[2] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder.Name, WorkflowArgs.OpenWOWorkflowArgs.CoordinateOrder.Settings, (int)args.CoordinateOrderSetting);
			site_params[3] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.GridCoord.Name, WorkflowArgs.OpenWOWorkflowArgs.GridCoord.Settings, (int)args.GridCoordinateSetting);
			site_params[4] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.Name, WorkflowArgs.OpenWOWorkflowArgs.AzimuthFormat.Settings, (int)args.AzimuthFormatSetting);
			site_params[5] = new IntParam(WorkflowArgs.OpenWOWorkflowArgs.StationFormat.Name, WorkflowArgs.OpenWOWorkflowArgs.StationFormat.Settings, (int)args.StationFormatSetting);

			SiteSettings.SaveSiteSettings(name, site_params);
		}

		// If no document is found, the method returns false even though the local site was already
		// created.
		ViewSettings document = RemoteDocumentClient.FindDocument(name);
		if (document == null)
			return false;

		// Each optional download is gated by its own ViewSettings value; DownloadAllDocumentFiles
		// below runs regardless of these checks.
		if (document.IsLocked)
			RemoteDocumentClient.DownloadPrimaryFile(name, sitePath);

		if (document.Height > 0)
			RemoteDocumentClient.DownloadSecondaryFile(name, sitePath);

		if (document.Width > 0)
			RemoteDocumentClient.DownloadArchiveFile(name, sitePath);

		if (document.Scale > 0)
			RemoteDocumentClient.DownloadPreviewFile(name, sitePath);

		if (document.IsVisible)
			RemoteDocumentClient.DownloadSourceFile(name, sitePath);

		RemoteDocumentClient.DownloadAllDocumentFiles(name, sitePath);

		// Only the new-site path continues, to reset the creation and download flags and record
		// the selected site.
		if (WorkflowArgs.OpenWOWorkflowArgs.IsDownloadingNewSite.BoolValue == false)
			return true;

		m_shouldBackToParentWorkflow = true;
		base.ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite);
		base.ResetParamValue(WorkflowArgs.OpenWOWorkflowArgs.IsDownloadingNewSite);

		NLSmartString selectedSite = m_Site_unit.SelectedItem.ToSmartString();
		// SelectedSite is written only when it differs from the chosen site.
		if (WorkflowArgs.OpenWOWorkflowArgs.SelectedSite.Value.Equals(selectedSite) == false)
			base.SetParamValue(WorkflowArgs.OpenWOWorkflowArgs.SelectedSite, selectedSite);

		return true;
	}

	internal bool IsDownloadAllowed()
	{
		// Returns true only after OnAction finished the new-site path and IsCreatingNewSite now
		// reads false.
		return m_shouldBackToParentWorkflow
				  && !WorkflowArgs.OpenWOWorkflowArgs.IsCreatingNewSite.BoolValue;
	}

	#endregion OnAction
}
