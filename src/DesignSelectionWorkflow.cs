/*
 * Builds a design picker for the selected site and records the choice in the workflow args.
 * OnCreatePanel fills the combo box in this order: a new-design entry, a no-design entry, recently
 * used designs that still exist, and then the site's remaining design folders. It preselects the
 * stored design if that design is still present. OnValidateData writes the pick into
 * SelectedDesign and sets ResetSurfaceOffset whenever the design is cleared or changed.
 * IsNewDesignSelected reads the index saved by the last panel build or validation.
 */
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.FeatureSet;
using Brimeto.SCS900.Framework.Map;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class DesignSelectionWorkflow : WorkflowStep
{
	static DesignSelectionWorkflow()
	{
	}
	public DesignSelectionWorkflow(IWorkflowArgs args)
		: base(args)
	{
	}

	/// <summary>
	/// Starts at -1 and m_newDesignIndex starts at 0, so IsNewDesignSelected returns false until
	/// the panel has been built.
	/// </summary>
	private int m_selectedIndex = -1;

	private int m_newDesignIndex;

	private int m_noDesignIndex;

	private IGCComboBoxControl m_txtDesignName;

	private SCS900Design[] m_designFiles;

	/// <summary>
	/// Casts whatever is stored under Feature_Data to IFeature, so an entry of any other type
	/// throws InvalidCastException.
	/// </summary>
	private IGCMapManager Manager
	{
		get
		{
			IFeature feature = (IFeature)Args.GetData(BaseWorkflowArgs.Feature_Data);
			return feature.MapManager;
		}
	}

	public override NLSmartString TaskName
	{
		get
		{
			// OnValidateData stores Empty for both the new-design and the no-design choices, so a
			// valid but empty value is summarised as no design needed.
			if (OpenWOWorkflowArgs.SelectedDesign.IsValid && OpenWOWorkflowArgs.SelectedDesign.Value.IsEmpty())
			{
				return SCS900Strings.ValueLabelWithValueFormat(SCS900Strings.Lbl_DesignName, SCS900Strings.Value_NoDesignNeeded);
			}
			return base.GetDefaultSettingTaskName(SCS900Strings.Lbl_DesignName, OpenWOWorkflowArgs.SelectedDesign);
		}
	}

	protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
	{
		NLSmartString value = null;
		if (OpenWOWorkflowArgs.HideCancelButton.BoolValue)
		{
			this.ShowCancelButton(false);
		}
		this.m_txtDesignName = UIFactory.CreateComboBoxControl();
		this.m_txtDesignName.FavoriteEnabled = true;
		this.m_txtDesignName.LinkEnabled = true;
		this.m_txtDesignName.WidthType = UIControlWidthType.Wide;
		this.m_txtDesignName.LabelText = SCS900Strings.Lbl_DesignName;
		panel.AddControl(this.m_txtDesignName);
		// These two fixed entries are added first, and the indices AddItem returns are kept for
		// comparison with SelectedIndex later.
		this.m_newDesignIndex = this.m_txtDesignName.AddItem(SCS900Strings.MoreSuffixFormat(SCS900Strings.Item_NewDesign), true, true);
		this.m_noDesignIndex = this.m_txtDesignName.AddItem(SCS900Strings.Value_NoDesignNeeded, true, false);
		value = null;
		// The list depends on SelectedSite, so the site must already be set when this panel is
		// built.
		this.m_designFiles = SCS900Project.GetProject(this.Project).GetDesigns(OpenWOWorkflowArgs.SelectedSite.StringValue);
		if (this.m_designFiles.Length > 0)
		{
			List<string> designFolders = new List<string>();
			for (int i = 0; i < this.m_designFiles.Length; i++)
			{
				designFolders.Add(this.m_designFiles[i].Folder);
			}
			// The stored design is preselected only if its folder is still among the site's
			// designs.
			if (OpenWOWorkflowArgs.SelectedDesign.IsValid && !string.IsNullOrEmpty(OpenWOWorkflowArgs.SelectedDesign.StringValue) && designFolders.Contains(OpenWOWorkflowArgs.SelectedDesign.Value.ToString()))
			{
				value = OpenWOWorkflowArgs.SelectedDesign.Value;
			}
			// Each recent design that still exists is moved out of designFolders and added ahead
			// of the rest, so it is listed once. A recent design that no longer exists is reset.
			if (OpenWOWorkflowArgs.OldSelectedDesigns.Count > 0)
			{
				for (int j = 0; j < 3; j++)
				{
					StringParam oldDesign = OpenWOWorkflowArgs.OldSelectedDesigns[j];
					if (oldDesign != null)
					{
						if (oldDesign.IsValid)
						{
							if (designFolders.Contains(oldDesign.StringValue))
							{
								designFolders.Remove(oldDesign.StringValue);
								this.m_txtDesignName.AddItem(oldDesign.Value, true, false);
							}
							else
							{
								base.ResetParamValue(oldDesign);
							}
						}
					}
				}
			}
			for (int k = 0; k < designFolders.Count; k++)
			{
				this.m_txtDesignName.AddItem(NLSmartString.FromFixedText(designFolders[k]));
			}
			// Auto-accept is turned off when there are designs to choose from but none is stored,
			// so the user has to pick one.
			if (this.Args.AutoAccept && designFolders.Count > 0 && !OpenWOWorkflowArgs.SelectedDesign.IsValid)
			{
				this.Args.AutoAccept = false;
			}
		}
		// Without a matching stored design, for example when the site has no designs, the
		// no-design entry is selected.
		if (value != null)
		{
			this.m_txtDesignName.SelectedItem = value;
		}
		else
		{
			this.m_txtDesignName.SelectedIndex = this.m_noDesignIndex;
		}
		// The index is captured here so IsNewDesignSelected works before OnValidateData has run.
		this.m_selectedIndex = this.m_txtDesignName.SelectedIndex;
		return true;
	}

	protected override bool OnValidateData(out NLSmartString errorMsg)
	{
		errorMsg = null;
		this.m_selectedIndex = this.m_txtDesignName.SelectedIndex;
		// Both special entries clear the design and always force a surface-offset reset.
		if (this.m_selectedIndex == this.m_newDesignIndex || this.m_selectedIndex == this.m_noDesignIndex)
		{
			base.SetParamValue(OpenWOWorkflowArgs.SelectedDesign, NLSmartString.Empty);
			base.SetBoolParamValue(OpenWOWorkflowArgs.ResetSurfaceOffset, true);
			return true;
		}
		// For a real design, the offset is reset only when the pick differs from the stored value.
		if (OpenWOWorkflowArgs.SelectedDesign.Value != this.m_txtDesignName.SelectedItem.ToSmartString())
		{
			base.SetBoolParamValue(OpenWOWorkflowArgs.ResetSurfaceOffset, true);
		}
		base.SetParamValue(OpenWOWorkflowArgs.SelectedDesign, this.m_txtDesignName.SelectedItem.ToSmartString());
		return true;
	}

	protected override bool OnAction()
	{
		return true;
	}

	internal bool IsNewDesignSelected()
	{
		return this.m_newDesignIndex == this.m_selectedIndex;
	}

	internal bool IsNewDesignNotSelected()
	{
		return !this.IsNewDesignSelected();
	}
}
