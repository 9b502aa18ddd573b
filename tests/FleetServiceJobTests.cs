/*
 * Exercises the fleet service's REST client, the device heartbeat and the issue upload against a
 * FleetService started on a free loopback port, and checks what that service keeps on disk. Each
 * test either registers devices and writes host settings before a session starts, or builds a
 * store or client directly. Helpers build the URL, the settings, an issue and photo files. The
 * kept events, issue JSON and attachments are then read back from the service's folder. Issue
 * logins use the URL with the token segment replaced by the organization, and the heartbeat uses
 * the URL as it stands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brimeto.Notelib;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Data.JobData;
using Brimeto.SCS900.Data.JobData.IssueReports;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Framework.Logger;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The fleet service's jobs (the device heartbeat that the start starts, check-report issues with
/// their photos, the REST client) against the stand-in service, started on a free port; then the
/// rules and error paths of the client and the heartbeat.
/// </summary>
public class FleetServiceJobTests
{
	private const string Org = "acme";
	private const string User = "crew-device";
	private const string Password = "s3cret";
	/// <summary>
	/// Folder the service keeps its assets, events and issues under; a new GUID per test instance
	/// keeps the tests' files apart.
	/// </summary>
	private readonly string m_Kept = Path.Combine(Path.GetTempPath(), "dm-fleet-" + Guid.NewGuid().ToString("N"));
	private readonly string m_Device = Environment.MachineName;
	private readonly int m_Port;

	public FleetServiceJobTests()
	{
		// Binding to port 0 lets the operating system pick a free port, and stopping the probe
		// leaves that port for the service to bind in StartService.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		m_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
	}

	/// <summary>The service's URL as the settings give it: the organization's token in it.</summary>
	private string Url
	{
		get { return "http://127.0.0.1:" + m_Port + "/" + ObservationToken + "/tam/api/"; }
	}

	private const string ObservationToken = Brimeto.SCS900.Framework.WorkflowArgs.ObservationSimplified.CstmSrvrOrgToken;

	private FleetService StartService()
	{
		// The service is disposed by each test's using block, so it accepts connections only
		// inside that block; code outside it sees a refused connection.
		FleetService service = new FleetService(m_Kept, Org, User, Password);
		service.Start(m_Port);
		return service;
	}

	/// <summary>The fleet knows the device.</summary>
	private void Register(string device)
	{
		// A device counts as registered when an empty file named after it exists under the kept
		// assets folder.
		Directory.CreateDirectory(Path.Combine(m_Kept, "assets"));
		File.WriteAllText(Path.Combine(m_Kept, "assets", device), string.Empty);
	}

	/// <summary>A start whose settings point the heartbeat at the service.</summary>
	private Session WithSettings(string position = "47.5 8.25 420")
	{
		Session session = new Session();
		Directory.CreateDirectory(session.DataFolder);
		// Each argument is one key=value line of the settings file. The position holds latitude,
		// longitude and height in degrees and metres: the first test expects 47.5 to arrive as
		// 47.5·π/180 ≈ 0.829 radians.
		session.WriteFile("host.settings", "TccArgs.ServerURL=" + Url, "TccArgs.Org=" + Org, "TccArgs.UserName=" + User,
			"TccArgs.Password=" + Password, "TccArgs.Position=" + position);
		return session;
	}

	/// <summary>The events of the code that the service kept.</summary>
	private List<JObject> Kept(int eventCode)
	{
		// Reads every kept event file in file-name order, flattens each file's "events" array and
		// keeps those with the given code. A missing folder gives an empty list rather than an
		// exception. In these tests code 1 entries carry the location and code 5 entries the
		// configuration.
		string events = Path.Combine(m_Kept, "events");
		return Directory.Exists(events)
			? Directory.GetFiles(events).OrderBy(f => f).SelectMany(f => JObject.Parse(File.ReadAllText(f))["events"]).Cast<JObject>().Where(e => (int)e["eventCode"] == eventCode).ToList()
			: new List<JObject>();
	}

	private static void WaitFor(Func<bool> condition)
	{
		// Polls every 50 ms and fails the test through the assertion once 30 seconds pass without
		// the condition holding.
		DateTime until = DateTime.Now.AddSeconds(30);
		while (!condition())
		{
			Assert.True(DateTime.Now < until, "timed out");
			Thread.Sleep(50);
		}
	}

	private static IEventServicesClient Heartbeat
	{
		// Resolved from the running application's service container, so it is read inside a
		// session's Run action.
		get { return GCDocumentManager.Instance.Application.ServiceContainer.Resolve<IEventServicesClient>(); }
	}

	private static TAMIssueItem Issue(string subject, params string[] photos)
	{
		// The dates carry milliseconds because the update date is later compared exactly with the
		// one read back. The location holds latitude 0.829 and longitude 0.144, which the service
		// keeps in longitude, latitude, height order.
		return new TAMIssueItem
		{
			CreatedByDeviceIdVal = Environment.MachineName, CreatedByCrewNameVal = "crew 1", CreatorVal = User, UpdaterVal = User,
			CreationDateVal = new DateTime(2024, 5, 1, 10, 30, 15, 250, DateTimeKind.Local), UpdateDateVal = new DateTime(2024, 5, 2, 8, 0, 5, 125, DateTimeKind.Local),
			ProjectID = Guid.NewGuid(), ObjectID = Guid.NewGuid(), SyncID = Guid.NewGuid(), LocationLat = 0.829, LocationLong = 0.144, LocationHeight = 420.5,
			SubjectVal = subject, ContentVal = "cut 0.12 m over tolerance", SeverityVal = "High", StatusVal = "Open", Photos = photos, TagsVal = new[] { "ramp" }
		};
	}

	private TAMIssueDataStore IssueStore()
	{
		TAMIssueDataStore issues = new TAMIssueDataStore(new FakeLogger(), Org, "", "");
		// Issue logins take the URL with the token segment swapped for the organization, unlike
		// the event store's login.
		issues.LoginToServer(User, Password, Url.Replace(ObservationToken, Org), new NLManualResetEvent(false));
		return issues;
	}

	private string Photo(string name, byte[] bytes)
	{
		// Photos go to a sibling "-media" folder, outside the service's kept folder, so the test
		// can tell the service's stored copies from the source files.
		string file = Path.Combine(m_Kept + "-media", name);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, bytes);
		return file;
	}

	[Fact]
	public void TheHeartbeatOfTheStartPostsTheLocationAndTheConfiguration()
	{
		Register(m_Device);
		using (StartService())
			WithSettings().Run(() => { WaitFor(() => Kept(1).Count > 0 && Kept(5).Count > 0); Thread.Sleep(1000); }, "quit");

		// At once, and once more for the configuration's wake; the next only in a minute.
		Assert.InRange(Kept(1).Count, 1, 2);

		JObject location = Kept(1)[0];
		Assert.Equal(m_Device, (string)location["fromId"]);
		// Compared to 12 decimal places, so degrees are converted to radians exactly and not
		// rounded to fewer digits.
		Assert.Equal(47.5 * Math.PI / 180, (double)location["loc"]["lat"], 12);
		Assert.Equal(8.25 * Math.PI / 180, (double)location["loc"]["lon"], 12);
		Assert.Equal(m_Device, (string)location["sensor"]["serialNumber"]);
		JObject configuration = Kept(5)[0];
		Assert.Equal(m_Device, (string)configuration["fromId"]);
		Assert.Equal(Environment.OSVersion.Version.ToString(), (string)configuration["operatingSystem"]["version"]);
		Assert.Equal("DataManagement Console", (string)configuration["software"][0]["name"]);
	}

	[Fact]
	public void TheClientLogsInFindsTheDeviceAndPostsAnEventInItsSession()
	{
		Register(m_Device);
		new Session().Run("quit");
		using (StartService())
		{
			TAMEventDataStore store = new TAMEventDataStore(new FakeLogger());
			store.LoginToServer(User, Password, Org, Url, new NLManualResetEvent(false));
			Assert.Equal(m_Device, store.GetAssetMatchingUniqueId(m_Device).AssetUniqueId);
			Assert.Null(store.GetAssetMatchingUniqueId("other-" + m_Device));
			EventDesignTask design = new EventDesignTask { StartTime = new DateTime(2024, 5, 1, 7, 0, 0, DateTimeKind.Utc), Designs = new[] { "Ramp", "Ramp 2" } };
			// Thai culture uses the Buddhist calendar by default, so a culture-dependent date
			// format would write the year 2024 as 2567. The expected "2024-05-01 07:00:00.000Z"
			// shows the start time is written in UTC with an invariant format.
			Session.InCulture("th-TH", () => Assert.True(store.UploadConfiguration(new NLManualResetEvent(false),
				new EventConfigurationUpdate { AssetOrDeviceId = m_Device, ObservedTime = DateTime.Now, DesignTask = design })));
			store.Logout();
			Assert.False(store.IsLoggedIntoServer);
		}

		// Single also asserts that exactly one configuration event was kept.
		JToken task = Kept(5).Single()["tasks"][0]["task"];
		Assert.Equal("2024-05-01 07:00:00.000Z", (string)task["start"]);
		Assert.Equal(new[] { "Ramp", "Ramp 2" }, task["designs"].Select(d => (string)d["name"]));
	}

	[Fact]
	public void AnIssueWithAPhotoIsUploadedAndFoundByItsSyncId()
	{
		// These bytes must come back byte for byte from the kept attachment, so any text handling
		// of the upload would make the comparison fail.
		byte[] bytes = { 0xFF, 0xD8, 0x0D, 0x0A, 0x0D, 0x0A, 0x41, 0x42, 0x00, 0xFF, 0xD9 };
		string photo = Photo("crack.jpg", bytes);
		new Session().Run("quit");
		using (StartService())
		{
			TAMIssueDataStore issues = IssueStore();
			TAMIssueItem issue = Issue("Crack at the ramp", "crack.jpg");
			// Both ids start empty and are filled in through the ref parameters by the uploads.
			Guid issueId = Guid.Empty, photoId = Guid.Empty;
			Assert.True(issues.UploadIssue(issue, ref issueId));
			Assert.True(issues.UploadAttachment(issueId, photo, ref photoId));

			DateTime updated;
			// Looking an issue up by its sync id returns the service's id and the update date,
			// which must match the local update date including its milliseconds.
			Assert.Equal(issueId, issues.QueryForIssueId(issue.SyncID, out updated));
			Assert.Equal(issue.UpdateDateVal, updated);
			AttachmentFileInfo kept = Assert.Single(issues.QueryForIssuePhotos(issueId));
			Assert.Equal(photoId.ToString(), kept.ID);
			Assert.Equal("crack.jpg", kept.FileName);
			Assert.Equal(bytes.Length, kept.FileSize);
			Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(m_Kept, "issues", issueId.ToString(), "attachments", photoId.ToString(), "crack.jpg")));
			JObject posted = JObject.Parse(File.ReadAllText(Path.Combine(m_Kept, "issues", issueId.ToString(), "issue.json")));
			Assert.Equal("Crack at the ramp", (string)posted["subject"]);
			Assert.Equal(m_Device, (string)posted["deviceId"]);
			Assert.Equal(new[] { "ramp" }, posted["tags"].Select(t => (string)t));
			// The geometry lists longitude first: 0.144, then latitude 0.829, then height 420.5.
			Assert.Equal(new[] { 0.144, 0.829, 420.5 }, posted["geometry"]["coordinates"].Select(c => (double)c));
		}
	}

	/// <summary>The typed lines that mark an issue with its photo (a path, or empty) at the shot and save its point under the name.</summary>
	private static string[] MarkIssue(string text, string photo, string shot, string name)
	{
		return new[] { "MarkIssueWorkflow", text, photo, shot, "1 " + name, "" };
	}

	[Fact]
	public void APointSavedWithAnIssueAndAPhotoFromTheStartUploadsBothAndTheIssueIsFoundByItsId()
	{
		byte[] bytes = { 0xFF, 0xD8, 0x0D, 0x0A, 0x41, 0x00, 0xFF, 0xD9 };
		string photo = Photo("crack.jpg", bytes);
		Session session = WithSettings();
		using (StartService())
		{
			// The job is opened before the typed lines run; "ok" answers the message shown after
			// saving, and "quit" ends the session.
			session.Run(() => PointJobTests.OpenJob(session), MarkIssue("Crack at the ramp", photo, "1000 2000 50.5", "C1").Concat(new[] { "ok", "quit" }).ToArray());

			// The saved point carries the issue report whose sync id links it to the issue kept on
			// the service.
			JOB_ISSUE_REPORT report = (JOB_ISSUE_REPORT)SCS900ShapeObjectDB.Instance.GetPointByName("C1")[PointAttributes.IssueReport];
			TAMIssueDataStore issues = IssueStore();
			DateTime updated;
			Guid issueId = issues.QueryForIssueId(report.syncId, out updated);
			AttachmentFileInfo kept = Assert.Single(issues.QueryForIssuePhotos(issueId));
			Assert.Equal("crack.jpg", kept.FileName);
			Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(m_Kept, "issues", issueId.ToString(), "attachments", kept.ID, "crack.jpg")));
			JObject posted = JObject.Parse(File.ReadAllText(Path.Combine(m_Kept, "issues", issueId.ToString(), "issue.json")));
			// The text typed for the marked issue arrives as the issue's content, whereas the
			// direct upload above set the subject.
			Assert.Equal("Crack at the ramp", (string)posted["content"]);
			Assert.Equal(m_Device, (string)posted["deviceId"]);
		}
		Assert.Contains("message: Msg_ReportsUploadedOK", session.Output);
	}

	[Fact]
	public void WithTheServiceDownTheSaveOffersARetryAndTheWaitingIssueGoesOnceWithTheNext()
	{
		Session session = WithSettings();
		// The service is not started here, so the save fails. "yes" retries and fails again, and
		// "no" gives up.
		session.Run(() => PointJobTests.OpenJob(session), MarkIssue("Crack", "", "1000 2000 50", "C1").Concat(new[] { "yes", "no", "quit" }).ToArray());
		string failed = "message: Upload failed.\nErr_IssueUploadFailedFormat(Err_UnrecognizedAppErrorCode)\nbuttons: yes, no";
		// Removing carriage returns makes the expected text match on any line-ending convention;
		// splitting on it and subtracting one counts how often it appears, here twice (first try
		// and one retry).
		Assert.Equal(2, session.Output.Replace("\r", "").Split(new[] { failed }, StringSplitOptions.None).Length - 1);
		// The point is saved even though its issue could not be uploaded.
		Assert.NotNull(SCS900ShapeObjectDB.Instance.GetPointByName("C1"));

		using (StartService())
			session.Run(() => PointJobTests.OpenJob(session),
				MarkIssue("Gap", "", "1010 2000 50", "C2").Concat(new[] { "ok" }).Concat(MarkIssue("Step", "", "1020 2000 50", "C3")).Concat(new[] { "ok", "quit" }).ToArray());
		Assert.Contains("wait: Wait_UploadingIssuesWithCounterFormat(2, 2)", session.Output);
		// Exactly three issue folders, one per content, show the waiting issue was sent only once.
		Assert.Equal(new[] { "Crack", "Gap", "Step" }, Directory.GetDirectories(Path.Combine(m_Kept, "issues"))
			.Select(d => (string)JObject.Parse(File.ReadAllText(Path.Combine(d, "issue.json")))["content"]).OrderBy(c => c));
	}

	[Fact]
	public void WithTheServiceDownTheHeartbeatGivesTheCodesErrorAndSendsWhenItIsBack()
	{
		Register(m_Device);
		Session session = WithSettings();
		session.Run(() =>
		{
			IEventServicesClient heartbeat = Heartbeat;
			// With no service listening, the heartbeat is expected to stop after two failed
			// attempts and sleep.
			WaitFor(() => heartbeat.SuccessiveFailedAttemptsCount == 2 && heartbeat.Status == EventServiceStatuses.Sleeping);
			Assert.StartsWith("Err_UnexpectedWebErrorFormat(", heartbeat.LastError.ToString());
			using (StartService())
			{
				// Updating the design configuration after the service is up is expected to lead to
				// an upload, and success resets the failure count to zero.
				heartbeat.UpdateDesignTaskConfiguration(new EventDesignTask { Designs = new[] { "Ramp" } });
				WaitFor(() => heartbeat.SuccessiveFailedAttemptsCount == 0);
			}
		}, "quit");

		// The failure is also written to EventServices.log in the session's data folder.
		Assert.Contains("Synchronization failed: Err_UnexpectedWebErrorFormat(", File.ReadAllText(Path.Combine(session.DataFolder, "EventServices.log")));
		// Only the configuration sent once the service was back is kept, and it includes both the
		// design and the operating system version.
		JObject configuration = Kept(5).Single();
		Assert.Equal("Ramp", (string)configuration["tasks"][0]["task"]["designs"][0]["name"]);
		Assert.Equal(Environment.OSVersion.Version.ToString(), (string)configuration["operatingSystem"]["version"]);
	}

	[Fact]
	public void LoginIsRefusedForWrongOrMissingCredentials()
	{
		new Session().Run("quit");
		using (StartService())
		{
			TAMEventDataStore store = new TAMEventDataStore(new FakeLogger());
			// A wrong password and an unknown organization give the same server-side error code,
			// while an empty organization gives the local credentials error.
			Assert.Equal(TAMErrorCodes.ServerCredentialsBad, Assert.Throws<TAMException>(() => store.LoginToServer(User, "wrong", Org, Url, new NLManualResetEvent(false))).ErrorCode);
			Assert.Equal(TAMErrorCodes.ServerCredentialsBad, Assert.Throws<TAMException>(() => store.LoginToServer(User, Password, "other", Url, new NLManualResetEvent(false))).ErrorCode);
			Assert.Equal(TAMErrorCodes.LocalCredentialsMissing, Assert.Throws<TAMException>(() => store.LoginToServer(User, Password, "", Url, new NLManualResetEvent(false))).ErrorCode);
			TAMIssueDataStore issues = new TAMIssueDataStore(new FakeLogger(), Org, "", "");
			Assert.Equal(TAMErrorCodes.ServerCredentialsBad, Assert.Throws<TAMException>(() => issues.LoginToServer(User, "wrong", Url.Replace(ObservationToken, Org), new NLManualResetEvent(false))).ErrorCode);

			// The heartbeat's own login, from the settings (none here).
			TAMEventDataStore heartbeat = new TAMEventDataStore(new FakeLogger());
			Assert.False(heartbeat.UploadConfiguration(new NLManualResetEvent(false), new EventConfigurationUpdate { AssetOrDeviceId = m_Device, ObservedTime = DateTime.Now }));
			Assert.Equal("Err_CredentialsToServerWereBad", heartbeat.LastError.ToString());
		}
		// No refused or failed login left a configuration event behind.
		Assert.Empty(Kept(5));
	}

	[Fact]
	public void TheHeartbeatOfADeviceTheFleetDoesNotKnowIsRefused()
	{
		// Only a different device is registered, so the fleet has no asset for this machine.
		Register("other-" + m_Device);
		WithSettings().Run("quit");
		using (StartService())
		{
			TAMEventDataStore store = new TAMEventDataStore(new FakeLogger());
			EventLocationUpdate update = new EventLocationUpdate { AssetOrDeviceId = m_Device, Position = EventServicePosition.CreatePostion(DateTime.Now, 0.8, 0.1, 400).Value };
			Assert.False(store.UploadLocation(new NLManualResetEvent(false), update));
			// The error names the device id that could not be found.
			Assert.Equal("Err_HBCouldNotFindAssetFormat(" + m_Device + ")", store.LastError.ToString());
			// After the refusal the store is no longer logged in.
			Assert.False(store.IsLoggedIntoServer);
		}
		Assert.Empty(Kept(1));
	}

	[Fact]
	public void TheServicesRefusalsAndAnUnreachableServiceCarryTheirStatus()
	{
		new Session().Run("quit");
		string url = Url.Replace(ObservationToken, Org);
		// Before the service starts, the login fails at connection level: the status is
		// ConnectFailure and there is no HTTP code.
		TAMWebException down = Assert.Throws<TAMWebException>(() => new TAMIssueDataStore(new FakeLogger(), Org, "", "").LoginToServer(User, Password, url, new NLManualResetEvent(false)));
		Assert.Equal(TAMErrorCodes.UnexpectedWebError, down.ErrorCode);
		Assert.Equal(WebExceptionStatus.ConnectFailure, down.Status);
		Assert.Null(down.HttpCode);
		using (StartService())
		{
			// For an unknown issue id, the service's 404 and its response body reach the caller in
			// the exception.
			TAMWebException unknown = Assert.Throws<TAMWebException>(() => IssueStore().QueryForIssuePhotos(Guid.NewGuid()));
			Assert.True(unknown.IsHttpException(HttpStatusCode.NotFound));
			Assert.Equal("no such issue", unknown.Response);

			// A session lasts from the login to the logout: the client's cookie carries it.
			using (TamApiClient client = new TamApiClient(new FakeLogger(), url, new NLManualResetEvent(false)))
			{
				VerbSelection assets = VerbSelection.ForVerb(TAMVerbs.Assets);
				Assert.True(Assert.Throws<TAMWebException>(() => client.GetAll<TAMAsset>(assets)).IsHttpException(HttpStatusCode.Unauthorized));
				Assert.True(client.Login(User, Password, Org));
				// Logged in, the request succeeds, and the list is empty because this test
				// registered no device.
				Assert.Empty(client.GetAll<TAMAsset>(assets));
				client.Logout();
				Assert.True(Assert.Throws<TAMWebException>(() => client.GetAll<TAMAsset>(assets)).IsHttpException(HttpStatusCode.Unauthorized));
			}
		}
	}

	[Fact]
	public void TheIssuesLoginPutsTheOrganizationInPlaceOfTheUrlsSegment()
	{
		new Session().Run("quit");
		using (StartService())
		{
			TAMIssueDataStore issues = new TAMIssueDataStore(new FakeLogger(), Org, "", "");
			// The URL's token segment is replaced here by text containing a slash, and the login
			// still succeeds because the store puts the organization in that place.
			issues.LoginToServer(User, Password, Url.Replace(ObservationToken, "t/weh"), new NLManualResetEvent(false));
			Assert.True(issues.IsLoggedIntoServer);
		}
	}

	/// <summary>A store that keeps the configurations uploaded and runs an action during the first upload.</summary>
	private class UploadingStore : IEventDataStore
	{
		/// <summary>
		/// Locked on each access because the client uploads from its own thread while the test
		/// reads the list.
		/// </summary>
		public readonly List<EventConfigurationUpdate> Uploaded = new List<EventConfigurationUpdate>();
		public Action DuringFirstUpload;
		public string Organization { get; set; }
		public string ServerId { get; set; }
		public bool IsLoggedIn { get { return true; } }
		public bool IsLoggedIntoServer { get { return true; } }
		public bool IsInOfflineMode { get { return false; } }
		public NLSmartString LastError { get { return null; } }
		public void LoginToServer(string userName, string password, string organization, string serverURL, NLManualResetEvent cancelEvent) { }
		public void Logout() { }
		public bool UploadLocation(NLManualResetEvent cancelEvent, EventLocationUpdate updateInfo) { return true; }
		public bool UploadConfiguration(NLManualResetEvent cancelEvent, EventConfigurationUpdate updateInfo)
		{
			lock (Uploaded)
				Uploaded.Add(updateInfo);
			// The action is taken and cleared before it runs, so it runs for the first upload
			// only, even if it causes another upload.
			Action action = DuringFirstUpload;
			DuringFirstUpload = null;
			if (action != null)
				action();
			return true;
		}
	}

	[Fact]
	public void ADesignUpdatedWhileTheConfigurationIsUploadingIsSentNext()
	{
		UploadingStore store = new UploadingStore();
		EventServicesClient client = new EventServicesClient();
		client.Initialize(store, new FakeLogger(), m_Device, "", "", "", 60);
		// Setting an operating system configuration gives the client something to upload, so the
		// first upload happens before any design exists.
		client.UpdateOSConfiguration(new EventOSInfo { OSName = "Unix", OSVersion = "1" });
		store.DuringFirstUpload = () => client.UpdateDesignTaskConfiguration(new EventDesignTask { Designs = new[] { "Ramp" } });
		client.Start();
		try
		{
			WaitFor(() => { lock (store.Uploaded) return store.Uploaded.Any(u => u.DesignTask != null); });
		}
		finally
		{
			// Stopped in finally so the client's background work ends even when the wait times
			// out.
			client.Stop();
		}
		// The upload that follows the first one carries the design set while the first was in
		// progress.
		Assert.Equal(new[] { "Ramp" }, store.Uploaded.Last().DesignTask.Value.Designs);
	}

	[Fact]
	public void TheClientReadsBackTheMissingNumberItWritesAndNamesAColorByItsValue()
	{
		new Session().Run("quit");
		using (TamApiClient client = new TamApiClient(new FakeLogger(), Url, new NLManualResetEvent(false)))
		{
			// NaN is serialized and read back as the library's missing-value constant, for both
			// double and float.
			Assert.Equal(NLConstants.MissingDoubleValue, client.Deserialize<double>(client.Serialize(double.NaN)));
			Assert.Equal((float)NLConstants.MissingDoubleValue, client.Deserialize<float>(client.Serialize(float.NaN)));
			// A color equal to a named color is written as its upper-case name in quotes: RGB 0,
			// 0, 255 becomes "BLUE".
			Assert.Equal("\"BLUE\"", client.Serialize(System.Drawing.Color.FromArgb(0, 0, 255)));
		}
	}

	[Fact]
	public void AnUpdatedIssueKeepsItsIdAndCountsAsSentOnceItHasAPhoto()
	{
		string photo = Photo("ramp.png", new byte[] { 0x89, 0x50, 0x4E, 0x47 });
		new Session().Run("quit");
		using (StartService())
		{
			TAMIssueDataStore issues = IssueStore();
			TAMIssueItem issue = Issue("Ramp too steep");
			Guid issueId = Guid.Empty, photoId = Guid.Empty;
			Assert.True(issues.UploadIssue(issue, ref issueId));
			Guid created = issueId;
			issue.SubjectVal = "Ramp too steep, checked";
			// Without a photo the re-upload returns false; once a photo is attached, the same
			// upload returns true and keeps the first id.
			Assert.False(issues.UploadIssue(issue, ref issueId));
			Assert.True(issues.UploadAttachment(issueId, photo, ref photoId));
			Assert.True(issues.UploadIssue(issue, ref issueId));
			Assert.Equal(created, issueId);

			JObject kept = JObject.Parse(File.ReadAllText(Path.Combine(m_Kept, "issues", issueId.ToString(), "issue.json")));
			Assert.Equal("Ramp too steep, checked", (string)kept["subject"]);
			// Three uploads of the same issue leave it at version 3.
			Assert.Equal(3, (int)kept["version"]);
			DateTime updated;
			// An unknown sync id gives Guid.Empty, and attaching to Guid.Empty fails instead of
			// throwing.
			Assert.Equal(Guid.Empty, issues.QueryForIssueId(Guid.NewGuid(), out updated));
			Assert.False(issues.UploadAttachment(Guid.Empty, photo, ref photoId));
		}
	}

	[Fact]
	public void APositionWithoutAFixIsNoPosition()
	{
		// A zero latitude, a zero longitude or a missing height means no fix, so no position is
		// created.
		Assert.Null(EventServicePosition.CreatePostion(DateTime.Now, 0.0, 0.1, 400));
		Assert.Null(EventServicePosition.CreatePostion(DateTime.Now, 0.8, 0.0, 400));
		Assert.Null(EventServicePosition.CreatePostion(DateTime.Now, 0.8, 0.1, NLConstants.MissingDoubleValue));
		DateTime local = new DateTime(2024, 5, 1, 9, 0, 0, DateTimeKind.Local);
		// The measured time is kept in UTC: a local 09:00 becomes its ToUniversalTime value.
		Assert.Equal(local.ToUniversalTime(), EventServicePosition.CreatePostion(local, 0.8, 0.1, 400).Value.MeasuredTimeInUTC);
	}
}
