/*
 * Tests that drive a Session through the login-settings and site-download workflows against a
 * DocumentService started in-process. Each test instance gets its own served folder and user name,
 * so facts never share files or a user. StartService must come after the Serve calls it depends on
 * and is disposed by the test's using block. Login builds the typed lines that store URL, user and
 * password, and each test appends the workflow lines it needs before asserting on Session.Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// The document service's jobs (download a site, its login settings) against the stand-in
/// service, started on a free port with a user of its own (the client keeps a user's token).
/// </summary>
public class DocumentServiceJobTests
{
	/// <summary>
	/// Unique per instance; xUnit builds a new instance for each fact, so every test serves from an
	/// empty folder of its own.
	/// </summary>
	private readonly string m_Served = Path.Combine(Path.GetTempPath(), "dm-served-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// A fresh user per test; the last fact derives a second user from it by prefixing "other-".
	/// </summary>
	private readonly string m_User = "user-" + Guid.NewGuid().ToString("N");

	/// <summary>Starts the stand-in service for the user and password; its URL is typed into the settings.</summary>
	private DocumentService StartService(string password, out string url)
	{
		// Binding to port 0 makes the system choose a free port, which is read back and released
		// so that LocalService.Start can bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		DocumentService service = new DocumentService(m_Served, m_User, password);
		service.Start(port);
		// No trailing slash here, although the listener's prefix has one.
		url = "http://127.0.0.1:" + port;
		return service;
	}

	/// <summary>A file of a document (site) that the service holds.</summary>
	private string Serve(string path, string text)
	{
		// A relative path such as "Bridge/drawing.pdf" becomes a site folder "Bridge" holding the
		// file; the folder is created first so the write cannot fail for a missing directory.
		string file = Path.Combine(m_Served, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
		return file;
	}

	private string[] Login(string url, string password)
	{
		// The workflow name, then the numbered fields URL (1), user (2) and password (3); the
		// empty line accepts the panel.
		return new[] { "VeritySettingsWorkflow", "1 " + url, "2 " + m_User, "3 " + password, "" };
	}

	[Fact]
	public void LoginSettingsAreKeptAfterARestart()
	{
		// Port 8 has no service; this fact only checks that the typed settings persist.
		Session session = new Session().Run(Login("http://127.0.0.1:8", "pw").Concat(new[] { "quit" }).ToArray());

		Assert.Contains("accepted", session.Output);
		// Output accumulates across runs, so only the text after this offset belongs to the
		// restart; "pw" is shown masked as "**".
		int firstStart = session.Output.Length;
		session.Run("WT_VERITY", "cancel", "quit");
		string restarted = session.Output.Substring(firstStart);
		Assert.Contains("edit URL: http://127.0.0.1:8", restarted);
		Assert.Contains("edit Lbl_InternetServerUserName: " + m_User, restarted);
		Assert.Contains("edit Lbl_Password: **", restarted);
	}

	[Fact]
	public void DownloadPutsTheSitesFilesIntoTheSiteFolder()
	{
		Serve("Anchorage/drawing.pdf", "%PDF anchorage");
		Serve("Bank/drawing.pdf", "%PDF bank");
		Serve("Bridge/drawing.ndwg", "plan");
		Serve("Bridge/drawing.pdf", "%PDF plan");
		string url;
		using (StartService("s3cret", out url))
		{
			Session session = new Session().Run(Login(url, "s3cret").Concat(new[] { "VerityWorkflow", "4 Bridge", "", "quit" }).ToArray());

			string site = Path.Combine(session.DataFolder, "Bridge");
			Assert.Equal("plan", File.ReadAllText(Path.Combine(site, "Bridge.ndwg")));
			Assert.Equal("%PDF plan", File.ReadAllText(Path.Combine(site, "Bridge.pdf")));
			// Two files: the site's drawing and PDF, both renamed after the site; the other served
			// sites are not fetched.
			Assert.Equal(2, Directory.GetFiles(site).Length);
			Assert.False(Directory.Exists(Path.Combine(session.DataFolder, "Bank")));
		}
	}

	[Fact]
	public void WrongCredentialsListNoSiteAndGiveTheCodesError()
	{
		Serve("Bridge/drawing.ndwg", "plan");
		string url;
		using (StartService("s3cret", out url))
		{
			Session session = new Session().Run(Login(url, "wrong").Concat(new[] { "VerityWorkflow", "4 Bridge", "", "cancel", "quit" }).ToArray());

			Assert.Contains("Error: You must select a site", session.Output);
			Assert.DoesNotContain("1. Bridge", session.Output);
			Assert.False(Directory.Exists(Path.Combine(session.DataFolder, "Bridge")));
		}
	}

	[Fact]
	public void WithTheServiceDownTheDownloadGivesTheCodesError()
	{
		string url;
		// Started and closed at once, so the URL points at a port with no listener.
		StartService("s3cret", out url).Dispose();
		Session session = new Session().Run(Login(url, "s3cret").Concat(new[] { "VerityWorkflow", "", "cancel", "quit" }).ToArray());

		Assert.Contains("Error: You must select a site", session.Output);
		Assert.DoesNotContain("Error: Connection refused", session.Output);
	}

	[Fact]
	public void DownloadBringsTheModelTheIfcTheEntriesAndTheSitesUnits()
	{
		Serve("Dam/dam.rvt", "model");
		Serve("Dam/dam.ifc2x3", "ifc 2x3");
		Serve("Dam/dam.ifc4", "ifc 4");
		Serve("Dam/details.json", "{ \"SurveyUnitSystem\": 2, \"AngleUnitSystem\": 1, \"StationFormatSetting\": 1, \"CoordinateOrderSetting\": 1, \"GridCoordinateSetting\": 0, \"AzimuthFormatSetting\": 1 }");
		Serve("Dam/entries/E1/active", "e1 active");
		Serve("Dam/entries/E1/first", "e1 first");
		Serve("Dam/entries/E1/last", "e1 last");
		Serve("Dam/entries/E2/last", "e2 last");
		string url;
		using (StartService("s3cret", out url))
		{
			Session session = new Session().Run(Login(url, "s3cret").Concat(new[] { "VerityWorkflow", "4 Dam", "", "quit" }).ToArray());

			string site = Path.Combine(session.DataFolder, "Dam");
			// The three served model files are reduced to Dam.ifc (holding the ifc4 text) and
			// Dam.rvt, beside the site settings made from details.json.
			Assert.Equal(new[] { "Dam.ifc", "Dam.rvt", "Site.settings" }, Directory.GetFiles(site).Select(Path.GetFileName).OrderBy(n => n));
			Assert.Equal("ifc 4", File.ReadAllText(Path.Combine(site, "Dam.ifc")));
			Assert.Equal("e1 active", File.ReadAllText(Path.Combine(site, "entries", "E1", "E1.active")));
			Assert.Equal("e1 first", File.ReadAllText(Path.Combine(site, "entries", "E1", "E1.first")));
			// An entry's "last" file is saved with the .rvt extension.
			Assert.Equal("e1 last", File.ReadAllText(Path.Combine(site, "entries", "E1", "E1.rvt")));
			Assert.Equal(new[] { "E2.rvt" }, Directory.GetFiles(Path.Combine(site, "entries", "E2")).Select(Path.GetFileName));
			string[] kept = File.ReadAllLines(Path.Combine(site, "Site.settings"));
			Assert.Contains("OpenWOWorkflowArgs.SurveyUnit=2", kept);
			Assert.Contains("OpenWOWorkflowArgs.AngleUnit=1", kept);
			Assert.Contains("OpenWOWorkflowArgs.StationFormat=1", kept);
			// The units read from details.json are stored with the site only, never in the host
			// settings.
			Assert.DoesNotContain(File.ReadAllLines(Path.Combine(session.DataFolder, "host.settings")), line => line.StartsWith("OpenWOWorkflowArgs."));
		}
	}

	[Fact]
	public void TheServiceIsAskedAgainForAnotherUser()
	{
		Serve("Bridge/drawing.ndwg", "plan");
		string url;
		using (StartService("s3cret", out url))
		{
			Session session = new Session().Run(Login(url, "s3cret").Concat(new[] { "VerityWorkflow", "cancel",
				"VeritySettingsWorkflow", "2 other-" + m_User, "", "VerityWorkflow", "4 Bridge", "", "cancel", "quit" }).ToArray());

			string output = session.Output;
			// The inner IndexOf finds the first download panel and the outer one, starting a
			// character later, the second; asOther is the text from the second panel, shown after
			// the user was changed.
			string asOther = output.Substring(output.IndexOf("== Task_DownloadSite", output.IndexOf("== Task_DownloadSite") + 1));
			Assert.Contains("1. Bridge", output.Substring(0, output.Length - asOther.Length));
			Assert.DoesNotContain("1. Bridge", asOther);
			Assert.Contains("Error: You must select a site", asOther);
		}
	}
}
