/*
 * Shows a single panel that asks the user to pick one entry from a list of labels and writes the
 * pick back into the shared SelectChoicesArgs. The workflow constructor registers one
 * SelectChoicesRadioButtonsTask as both its initial and final task, so the whole workflow is that
 * one step. The task builds its controls in OnCreatePanel and reads them in OnValidateData, which
 * therefore needs the panel to exist first. The args object supplies the title, prompt, choices
 * and error text, and it receives the selected index and label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Brimeto.SCS900.UI;

using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Framework.WorkflowArgs;

using Brimeto.Notelib;
using Brimeto.SCS900.Resources;

namespace Brimeto.SCS900.Data.DataManagement
{
  internal class SelectChoicesRadioButtonsTask : WorkflowPanelTask
  {
    protected IGCStaticTextControl StaticTextControl;

    protected IGCRadioButtonGroupControl RadioButtonGroup;

    public override NLSmartString TaskName
    {
      get
      {
        return ( (SelectChoicesArgs)base.Args ).WorkflowTitle;
      }
    }

    /// <summary>
    /// Holds the labels in the order the radio buttons were added, so a button index maps straight
    /// to its label; it grows on every OnCreatePanel call.
    /// </summary>
    protected List<NLSmartString> ChoiceLabels = new List<NLSmartString>();

    public SelectChoicesRadioButtonsTask( IWorkflowArgs args )
      : base( args )
    {
    }

    /// <summary>
    /// Adds the prompt above the buttons only when SelectTextLabel has text, then adds one radio
    /// button per choice; an empty SelectChoices list gives an empty group with nothing to select.
    /// </summary>
    protected override bool OnCreatePanel( IGCExpandablePanel panel, IGCUIFactory uiFactory )
    {
      // Create the control order
      SelectChoicesArgs args = (SelectChoicesArgs)base.Args;
      NLSmartString label = args.SelectTextLabel;

      if ( !NLSmartString.IsNullOrEmpty( label ) )
      {
        StaticTextControl = uiFactory.CreateStaticTextControl();
        StaticTextControl.HasBorder = false;
        StaticTextControl.StaticText = label;
        StaticTextControl.IsMultiLine = true;
        panel.AddControl( StaticTextControl );
      }

      RadioButtonGroup = uiFactory.CreateRadioButtonGroupControl();

      // Copy the list of NLSmartStrings and add them to the Control
      List<NLSmartString> choices = args.SelectChoices;
      foreach ( NLSmartString choice in choices )
      {
        RadioButtonGroup.AddRadioButton( choice );
        ChoiceLabels.Add( choice ); // Keep track of the names to store back in the Args.
      }

      panel.AddControl( RadioButtonGroup );

      return true;
    }

    protected override bool OnValidateData( out NLSmartString errorMsg )
    {
      // The null check comes first so that SelectedIndex is only used once a button is picked, and
      // the generic message covers the case where no button is chosen.
      if ( RadioButtonGroup.SelectedItem == null )
      {
        errorMsg = SCS900Strings.Err_SelectOneChoice;
        return false;
      }
      SelectChoicesArgs args = (SelectChoicesArgs)base.Args;
      // Validate the selection
      Func<object, bool> validateTask = base.Args.GetExternalTask( WORKFLOW_EXTERNAL_TASK_TYPE.VALIDATE_MAIN_TASK );
      if ( validateTask != null )
      {
        if ( !validateTask( RadioButtonGroup.SelectedIndex ) )
        {
          errorMsg = args.SelectError;
          return false;
        }
      }

      // Both results are written only after every check passes, so a rejected selection leaves the
      // args unchanged; picking the third button, for example, stores index 2 and ChoiceLabels[2].
      args.SelectedChoiceIndex = RadioButtonGroup.SelectedIndex;

      args.SelectedChoiceName = ChoiceLabels[ RadioButtonGroup.SelectedIndex ];

      errorMsg = null;
      return true;
    }

    protected override bool OnAction()
    {
      return true;
    }
  }
}

namespace Brimeto.SCS900.Data.DataManagement
{
  /// <summary>
  /// This workflow asks the user for a selection choice from a list.  
  /// </summary>
  /// <seealso cref="Brimeto.SCS900.Framework.WorkflowArgs.SelectChoicesArgs"/>
  public class SelectChoicesRadioButtonsWorkflow : DataPanelBasedWorkflow
  {
    public override NLSmartString WorkflowName
    {
      get
      {
        return ((SelectChoicesArgs)Args).WorkflowTitle;
      }
    }

    public SelectChoicesRadioButtonsWorkflow( IWorkflowArgs args )
      : base( args )
    {
      // Add Selection task
      SelectChoicesRadioButtonsTask selectTask = new SelectChoicesRadioButtonsTask( Args );
      // Using the same task as both initial and final means that finishing this one panel ends the
      // workflow.
      this.AddInitialTask( selectTask );
      this.SetFinalTask( selectTask );
    }
  }
}
