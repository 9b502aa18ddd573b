/*
 * Test panel task that fills a 100-row DataTable in its constructor. When the panel is created, it
 * binds that table to a data grid with two text columns and a check box column. Validation and the
 * action step always succeed.
 */
using System;
using System.Data;
using Brimeto.Notelib;
using Brimeto.Notelib.Graphics;
using Brimeto.SCS900.Framework.Workflow;
using Brimeto.SCS900.Resources;
using Brimeto.SCS900.UI;

internal class TestDataGridTask : WorkflowPanelTask {
    private DataTable testData;
    private IGCDataGrid dataGrid;

    public override NLSmartString TaskName {
        get {
            return SCS900Strings.Task_TestDataGrid;
        }
    }

    public TestDataGridTask(IWorkflowArgs args)
        : base(args) {
        FillTestData(100);
    }

    /// <summary>
    /// Needs testData to hold at least four columns; the constructor ensures this by calling
    /// FillTestData before any panel exists.
    /// </summary>
    protected override bool OnCreatePanel(IGCExpandablePanel panel, IGCUIFactory UIFactory) {
        this.dataGrid = UIFactory.CreateDataGrid();
        string firstColumn = this.testData.Columns[0].ColumnName;
        string secondColumn = this.testData.Columns[1].ColumnName;
        string thirdColumn = this.testData.Columns[2].ColumnName;
        string fourthColumn = this.testData.Columns[3].ColumnName;
        this.dataGrid.AddTextColumn(NLSmartString.FromFixedText(firstColumn), firstColumn);
        this.dataGrid.AddTextColumn(NLSmartString.FromFixedText(secondColumn), secondColumn);
        // The check box column takes its header from the third column's name and binds to the
        // fourth column, which holds CheckBoxState values.
        this.dataGrid.AddCheckBoxColumn(NLSmartString.FromFixedText(thirdColumn), fourthColumn, fourthColumn);
        this.dataGrid.DataSource = this.testData;
        panel.AddControl(this.dataGrid);
        return true;
    }

    protected override bool OnValidateData(out NLSmartString errorMsg) {
        errorMsg = null;
        return true;
    }

    protected override bool OnAction() {
        return true;
    }

    private void FillTestData(int rowCount) {
        this.testData = new DataTable("TestGrid");
        this.testData.Columns.Add("Column 1", Type.GetType("System.Double"));
        this.testData.Columns.Add("Column 2", Type.GetType("System.String"));
        this.testData.Columns.Add("Column 3", Type.GetType("System.String"));
        this.testData.Columns.Add("Column 4", typeof(CheckBoxState));
        for (int row = 0; row < rowCount; row++) {
            // Every fifth row, starting at row 0, is SetupDefaults and unchecked, and all other
            // rows are DataManagement and checked. Row 5 gives remainder 0 and is unchecked, while
            // row 7 gives 2 and is checked, so 20 of the 100 rows are unchecked.
            int remainder = row % 5;
            string category;
            switch (remainder) {
                case 0:
                    category = "SetupDefaults";
                    break;
                case 1:
                    category = "DataManagement";
                    break;
                default:
                    category = "DataManagement";
                    break;
            }
            this.testData.Rows.Add(
                new object[] {
                    row,
                    string.Format("{0}", row),
                    category,
                    category.Equals("DataManagement") ? CheckBoxState.CheckBoxChecked : CheckBoxState.CheckBoxUnchecked
                });
        }
    }
}
