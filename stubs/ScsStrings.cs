// Stand-in for the host's ScsStrings resources (Brimeto.SCS900.Resources.Strings), compiled into the
// module: that namespace can't sit in Framework.dll beside its class Brimeto.SCS900.Resources.Strings.
// Each text is its member's name, as with SCS900Strings.
namespace Brimeto.SCS900.Resources.Strings
{
	public static class ScsStrings
	{
		public static string TAMMobileClientFaultMsg
		{
			get { return nameof(TAMMobileClientFaultMsg); }
		}
	}
}
