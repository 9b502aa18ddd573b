/*
 * Provides a base workflow panel task whose panel holds a single list box; it turns the user's
 * choice into the InternalPoint workflow data when the step is validated. Subclasses build the
 * panel in OnCreatePanel and must assign ListBox there, because OnValidateData reads it. An empty
 * list clears InternalPoint and is accepted.
 */
using System;
using System.Windows.Forms;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework;
using Brimeto.SCS900.Framework.Converter;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.WorkflowArgs;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;
using WorkflowArgs = Brimeto.SCS900.Framework.WorkflowArgs;

namespace Brimeto.SCS900.Data.DataManagement
{
   abstract class ListSelectionTask : WorkflowPanelTask
   {
      #region Constructor(s)

      public ListSelectionTask(IWorkflowArgs args) : base(args) { }

      #endregion


      #region Protected Members

      /// <summary>
      /// Implementations must set ListBox before validation runs, or OnValidateData dereferences
      /// null.
      /// </summary>
      protected abstract override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory);

      protected override bool OnAction()
      {
         return true;
      }

      protected override bool OnValidateData(out NLSmartString errorMsg)
      {
         errorMsg = null;
         // The one-pass loop acts as a breakable block: an empty list breaks out to the clearing
         // step, while a filled list either rejects a missing selection or stores the chosen item.
         for (Int32 i = 0; i < 1; i++)
         {
            if (ListBox.RowCount == 0)
               break;

            if (null == ListBox.SelectedItem)
               return false;

            SetData(WorkflowArgs.DataItemKeys.InternalPoint, ListBox.SelectedItem);

            return true;
         }

         // Clear the selections
         SetData(WorkflowArgs.DataItemKeys.InternalPoint, null);

         return true;
      }

      #endregion


      #region Protected Fields

      /// <summary>
      /// Assigned by the subclass when it creates the panel.
      /// </summary>
      protected IGCListBoxControl ListBox;

      #endregion
   }

}
