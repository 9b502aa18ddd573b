using System.Collections.Generic;
using Brimeto.Notelib;

internal partial class SiteDownloadTask
{
	/// <summary>
	/// Lists the sites that the document service holds for the user.
	/// </summary>
	private void LoadVerityInfo()
	{
		List<string> sites;
		RemoteDocumentClient.TryListDocumentIds(out sites);
		foreach (string site in sites)
			m_Site_unit.AddItem(NLSmartString.FromFixedText(site));
	}
}
