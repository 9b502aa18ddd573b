/*
 * Lists every point of the current job with description and formatted coordinates, and lets the
 * user pick one to be stored as InternalPoint. OnCreatePanel sets the columns and does the first
 * load, sorted ascending by text, under a wait message. Each header click reruns PopulateListBox
 * with a comparer chosen from the column and from the type of m_SortComparer, so repeated clicks
 * toggle the direction. On validation, OfficeTempControlPoint wrappers are unwrapped, so the
 * underlying point is what gets stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
   class PointSelectionTask : ListSelectionTask
   {
      #region Constructor(s)

      public PointSelectionTask(IWorkflowArgs args) : base(args)
      {
         SetActionButtonText(SCS900Strings.Btn_Select);
      }

      #endregion


      #region Public Properties

      /// <summary>
      /// Uses the stake point name when one was stored as an NLSmartString, and the generic point
      /// label otherwise.
      /// </summary>
      public override NLSmartString TaskName
      {
         get
         {
            NLSmartString pointName = Args.GetData(WorkflowArgs.DataItemKeys.StakePointName) as NLSmartString;
            if (null != pointName)
               return pointName;
            return SCS900Strings.Item_Point;
         }
      }
      #endregion


      #region Protected Methods

      protected override bool OnAction()
      {
         SetIntParamValue(SelectObjectsWorkflowArgs.LastObjectType, 0);
         return true;
      }

      protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory)
      {
         // A CoordinateOrder of 1 swaps the easting and northing headers, giving Name, Code,
         // Northing, Easting, Elevation; PopulateListBox swaps the cell values the same way, so
         // each header stays over its data.
         bool flip = OpenWOWorkflowArgs.CoordinateOrder.IntValue == 1;
         ListBox = UIFactory.CreateListBoxControl() as IGCListBoxControl;
          ListBox.ColumnHeaders = new List<INLFormattableSmartString>(new NLSmartString[] { SCS900Strings.Column_PointName, SCS900Strings.Column_PointCode,
            flip ? SCS900Strings.Lbl_Northing : SCS900Strings.Lbl_Easting,  flip ? SCS900Strings.Lbl_Easting : SCS900Strings.Lbl_Northing , SCS900Strings.Lbl_Elevation});
          // A stored shape that is not a point is dropped here, so no row is preselected for it.
          IGCShapeObject selectedPoint = GetData(WorkflowArgs.DataItemKeys.InternalPoint) as IGCShapeObject;

          if (null != selectedPoint && !(selectedPoint is IGCPoint))
              selectedPoint = null;

          // The first load is run as a command with a wait message; the non-null command is what
          // lets PopulateListBox pump UI messages while it fills.
          PerformCommandAction(delegate(WorkflowCommand cmd)
         {
            PopulateListBox(cmd, new AscendingTextComparer<IGCPoint>(),selectedPoint);
         }, SCS900Strings.Wait_Loading, true);

         ListBox.ViewableRowCount = 10;
         ListBox.ColumnClick += new ColumnClickEventHandler(OnColumnClick);
         panel.AddControl(ListBox);            
         return true;
      }

      /// <summary>
      /// Clears and refills the whole list in the order set by sortAttribute, and reselects the row
      /// whose text matches selectedPoint.
      /// </summary>
      private void PopulateListBox(WorkflowCommand cmd, IComparer<IGCPoint> sortAttribute, IGCShapeObject selectedPoint)
      {
         bool flip = OpenWOWorkflowArgs.CoordinateOrder.IntValue == 1;            
         ListBox.BeginUpdate();
         ListBox.RemoveAll();

         // Remembered so that OnColumnClick can check its type and toggle the sort direction.
         m_SortComparer = sortAttribute;

         // Unboxing to UInt32 throws if JobID is missing or holds another type.
         UInt32 jobId = (UInt32)Args.GetData(WorkflowArgs.DataItemKeys.JobID);

         // The conversion may wrap points as OfficeTempControlPoint, which is why OnValidateData
         // unwraps them.
         List<IGCPoint> allPoints = SCS900ShapeObjectDB.Instance.GetAllPoints(new NLExtents(), jobId).ToList().ConvertAll(OfficeTempControlPoint.ConverterPointToOfficeTempPointIfNeeded);
         // Sorting happens before rows are added, so each row index equals the list index that
         // SelectedIndex is set from.
         allPoints.Sort(m_SortComparer);

         for (Int32 count = 0; count < allPoints.Count; count++)
         {
            IGCPoint pt = allPoints[count];

            NLSmartString descString = NLSmartString.FromFixedText((String)pt[PointAttributes.Description]);
            NLSmartString eastingString = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Easting).ToString(pt.Location.x);
            NLSmartString northingString = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Northing).ToString(pt.Location.y);
            NLSmartString elevString = Formatters.Instance.GetDoubleFormatter(DoubleFormatTypes.Elevation).ToString(pt.Location.z);

            ListBox.AddRow(pt, descString,flip?northingString:eastingString, flip ? eastingString : northingString, elevString);

            if (selectedPoint != null)
            {
               // Matching is done by ToString text rather than by reference; if several points
               // give the same text, the last one wins.
               if (pt.ToString().CompareTo(selectedPoint.ToString()) == 0)
                  ListBox.SelectedIndex = count;
            }

            // Messages are pumped at rows 0, 100, 200 and so on, but only during the first load;
            // re-sorts from header clicks pass a null command and fill without pumping.
            if (count % 100 == 0)
            {
               if (null != cmd)
                  System.Windows.Forms.Application.DoEvents();
            }
         }
         ListBox.EndUpdate();
         RefreshPanelDisplay();
         GC.Collect();
      }

      /// <summary>
      /// Column 0 toggles between ascending and descending text order. Column 1 toggles the
      /// description order: the first click sorts ascending, the next descending, and a third goes
      /// ascending again, since DescendingPointDescriptionComparer is not a
      /// PointDescriptionComparer. Any other column sorts ascending by text.
      /// </summary>
      private void OnColumnClick(object sender, ColumnClickEventArgs e)
      {
         IComparer<IGCPoint> sortAttribute = new AscendingTextComparer<IGCPoint>();
         if (e.Column == 0)
         {
            if (m_SortComparer is AscendingTextComparer<IGCPoint>)
            {
               sortAttribute = new DescendingTextComparer<IGCPoint>();
            }
         }
         if (e.Column == 1)
         {
            if (m_SortComparer is PointDescriptionComparer)
            {
               sortAttribute = new DescendingPointDescriptionComparer();
            }
            else
            {
               sortAttribute = new PointDescriptionComparer();
            }
         }
         // Passing the current selection keeps the same point selected after the re-sort.
         PopulateListBox(null, sortAttribute, ListBox.SelectedItem as IGCShapeObject);
      }

      /// <summary>
      /// An empty list clears InternalPoint and is accepted. A missing selection, or a selection
      /// that is not a point, blocks the step. An OfficeTempControlPoint is replaced by its wrapped
      /// Point before it is stored.
      /// </summary>
      protected override bool OnValidateData(out NLSmartString errorMsg)
      {
         errorMsg = null;
         for (Int32 i = 0; i < 1; i++)
         {
            if (ListBox.RowCount == 0)
            {
               SetData(WorkflowArgs.DataItemKeys.InternalPoint, null);
               return true;
            }

            if (null == ListBox.SelectedItem)
               return false;
            IGCPoint selectedPoint;
            OfficeTempControlPoint selectedOfficeTempPoint = ListBox.SelectedItem as OfficeTempControlPoint;
            if (null != selectedOfficeTempPoint)
            {
               selectedPoint = selectedOfficeTempPoint.Point;
            }
            else if (ListBox.SelectedItem is IGCPoint)
            {
               selectedPoint = (IGCPoint)ListBox.SelectedItem;
            }
            else
               return false;
            SetData(WorkflowArgs.DataItemKeys.InternalPoint, selectedPoint);
            return true;
         }

         return true;
      }

      #endregion


      #region Private Fields

      /// <summary>
      /// Null until the first load; it is set on every call to PopulateListBox.
      /// </summary>
      private IComparer<IGCPoint> m_SortComparer;

      #endregion
   }
   
}
