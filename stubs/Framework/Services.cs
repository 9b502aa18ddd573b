// Stand-in for the host's connected-services settings (Brimeto.SCS900.Framework.WorkflowArgs.TccArgs):
// the id the device gives the web services, here the machine's name; the fleet service's login and
// URL, and the position the device reports, kept in host.settings ("TccArgs.<name>=<value>").
using System;
using Brimeto.SCS900.Framework.Application;
using Brimeto.SCS900.Framework.Workflow;

namespace Brimeto.SCS900.Framework.WorkflowArgs
{
	public static class TccArgs
	{
		private const string Name = nameof(TccArgs) + ".";

		public static string GetDeviceId(IApplication application)
		{
			return Environment.MachineName;
		}

		/// <summary>The organization the device belongs to on the fleet service.</summary>
		public static readonly Param Org = new Param(Name + nameof(Org), string.Empty);

		/// <summary>The name the device logs in to the fleet service with.</summary>
		public static readonly Param UserName = new Param(Name + nameof(UserName), string.Empty);

		public static readonly Param Password = new Param(Name + nameof(Password), string.Empty);

		/// <summary>
		/// The fleet service's URL (ending in "/"; an organization token in it is replaced by the
		/// organization). It stands for the placeholder host of TAMEventDataStore.SERVICE_URL_*.
		/// </summary>
		public static readonly Param ServerURL = new Param(Name + nameof(ServerURL), string.Empty);

		/// <summary>
		/// The position the device reports ("latitude longitude height", degrees and metres), where a
		/// GNSS receiver would give it: none is connected here.
		/// </summary>
		public static readonly Param Position = new Param(Name + nameof(Position), string.Empty);

		public static string GetTAMUserName(IApplication application)
		{
			return UserName.StringValue;
		}
	}

	/// <summary>Tokens of the fleet service's URLs.</summary>
	public static class ObservationSimplified
	{
		/// <summary>Stands for the organization in a URL (as in TAMEventDataStore.SERVICE_URL_*).</summary>
		public const string CstmSrvrOrgToken = "<org>";
	}
}
