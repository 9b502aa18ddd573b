using System.Drawing;
using Brimeto.Notelib;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>
	/// Arguments of a workflow that shows a diagram: its title and picture.
	/// </summary>
	public class ShowDiagramWorkflowArgs : BaseWorkflowArgs
	{
		public NLSmartString WorkflowTitle
		{
			get => (NLSmartString)GetData(nameof(WorkflowTitle));
			set => SetData(nameof(WorkflowTitle), value);
		}

		public Bitmap WorkflowBitmap
		{
			get => (Bitmap)GetData(nameof(WorkflowBitmap));
			set => SetData(nameof(WorkflowBitmap), value);
		}
	}
}
