// Stand-in for the host's connected-services settings (Brimeto.SCS900.Framework.WorkflowArgs.TccArgs):
// the id the device gives the web services, here the machine's name.
using System;
using Brimeto.SCS900.Framework.Application;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	public static class TccArgs
	{
		public static string GetDeviceId(IApplication application)
		{
			return Environment.MachineName;
		}
	}
}
