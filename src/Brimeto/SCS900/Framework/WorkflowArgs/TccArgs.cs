using System;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	/// <summary>The device's connection settings: its id.</summary>
	public class TccArgs : BaseWorkflowArgs
	{
		/// <summary>The id of the device the application runs on: its machine name.</summary>
		public static string GetDeviceId(IApplication application)
		{
			return Environment.MachineName;
		}
	}
}
