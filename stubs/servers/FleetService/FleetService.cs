// Stand-in for the fleet web service that the module's REST client (TamApiClient) calls: an
// HttpListener on 127.0.0.1 at the port given, for one organization and its one user, keeping what is
// posted to it in the folder given.
//
//     mono FleetService.exe <port> <folder> <organization> <user> <password>
//
// A request is told by the last part of its path (the client names its verbs "TAMVerbs.<verb>"), so
// the URL may have any path before it. "TAMVerbs.Login" (POST userName, password, orgName) opens a
// session, a cookie (refused with 401 for other credentials); "Logout" ends it; the version
// ("TAMVerbs.About") needs none; everything else asks for the session's cookie.
// In the folder: assets/<unique id> the fleet's devices (a file each, holding the asset's id, or empty:
// then the asset's id is the unique id), filtered by Filter_UniqueID; events/ each event package
// posted, as posted; issues/<id>/issue.json each issue (what was posted, with its id and version),
// found by id or by a "$filter" of the form "<field> = '<value>'"; issues/<id>/attachments/<id>/ each
// file attached to an issue, with attachment.json. "TAMVerbs.SyncThumbs" gives the attachments of the
// ids asked for as PNG thumbnails ("size" pixels at most, 96 unless asked), a part each of a
// multipart answer. The client's multipart posts carry no boundary (its boundary text is hidden): the
// file part runs from its headers to the two value parts (its file name and name) that follow it, each
// after a blank line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed class FleetService : LocalService
{
	private const string SessionCookie = "tamsession";
	private readonly string m_Folder;
	private readonly string m_Organization;
	private readonly string m_User;
	private readonly string m_Password;
	private readonly HashSet<string> m_Sessions = new HashSet<string>();
	private int m_Packages;

	public FleetService(string folder, string organization, string user, string password)
	{
		m_Folder = folder;
		m_Organization = organization;
		m_User = user;
		m_Password = password;
	}

	public static int Main(string[] args)
	{
		if (args.Length != 5)
		{
			Console.Error.WriteLine("usage: FleetService.exe <port> <folder> <organization> <user> <password>");
			return 2;
		}
		return Serve(new FleetService(args[1], args[2], args[3], args[4]), args[0]);
	}

	protected override void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
		string verb = path.Length > 0 ? path[path.Length - 1] : string.Empty;
		string id = null;
		Guid guid;
		if (path.Length > 1 && Guid.TryParse(verb, out guid))
		{
			id = verb;
			verb = path[path.Length - 2];
		}
		Match related = Regex.Match(verb, @"^TAMVerbs\.Issues\(([^)]+)\)\[TAMVerbs\.Attachments\]$");
		string method = request.HttpMethod;
		byte[] body;
		using (MemoryStream content = new MemoryStream())
		{
			request.InputStream.CopyTo(content);
			body = content.ToArray();
		}

		if (method == "POST" && verb == "TAMVerbs.Login")
			Login(Parse(body), response);
		else if (method == "GET" && verb == "TAMVerbs.About")
			Send(response, 200, new JObject { { "supportedTTHHVersion", typeof(FleetService).Assembly.GetName().Version.ToString() } });
		else if (!IsInSession(request))
			Send(response, 401, "no session");
		else if (verb == "Logout")
		{
			lock (m_Sessions)
				m_Sessions.Remove(request.Cookies[SessionCookie].Value);
			Send(response, 200, new JObject { { "success", true } });
		}
		else if (method == "POST" && verb == "TAMVerbs.Events")
			KeepEvents(body, response);
		else if (method == "GET" && verb == "TAMVerbs.Assets")
			SendListing(response, Assets(request.QueryString["Filter_UniqueID"]), request);
		else if (verb == "TAMVerbs.Issues" && id == null && method == "POST")
			Send(response, 200, KeepIssue(Guid.NewGuid().ToString(), Parse(body)));
		else if (verb == "TAMVerbs.Issues" && id != null && (method == "PUT" || method == "GET"))
		{
			JObject issue = Issue(id);
			if (issue == null)
				Send(response, 404, "no such issue");
			else
				Send(response, 200, method == "PUT" ? KeepIssue(id, Parse(body)) : issue);
		}
		else if (verb == "TAMVerbs.Issues" && method == "GET")
			SendListing(response, Issues(request.QueryString["$filter"]), request);
		else if (related.Success && Issue(related.Groups[1].Value) == null)
			Send(response, 404, "no such issue");
		else if (related.Success && method == "POST")
			Send(response, 200, KeepAttachment(related.Groups[1].Value, body));
		else if (related.Success && method == "GET")
			SendListing(response, Attachments(related.Groups[1].Value).Select(a => a.Item1), request);
		else if (method == "GET" && verb == "TAMVerbs.SyncThumbs")
			SendThumbnails(response, (request.QueryString["id"] ?? string.Empty).Split(','), request.QueryString["size"]);
		else
			Send(response, 404, "not found");
	}

	private void Login(JObject login, HttpListenerResponse response)
	{
		if ((string)login["userName"] != m_User || (string)login["password"] != m_Password || (string)login["orgName"] != m_Organization)
		{
			Send(response, 401, new JObject { { "success", false } });
			return;
		}
		string token = Guid.NewGuid().ToString("N");
		lock (m_Sessions)
			m_Sessions.Add(token);
		response.AppendHeader("Set-Cookie", SessionCookie + "=" + token + "; Path=/");
		Send(response, 200, new JObject { { "success", true } });
	}

	private bool IsInSession(HttpListenerRequest request)
	{
		Cookie cookie = request.Cookies[SessionCookie];
		lock (m_Sessions)
			return cookie != null && m_Sessions.Contains(cookie.Value);
	}

	/// <summary>Keeps the package as posted, and tells how many events it held.</summary>
	private void KeepEvents(byte[] body, HttpListenerResponse response)
	{
		JObject package = Parse(body);
		int count = package["events"] is JArray ? ((JArray)package["events"]).Count : 0;
		string folder = Directory.CreateDirectory(Path.Combine(m_Folder, "events")).FullName;
		string name = string.Format("{0:yyyyMMddHHmmssfff}-{1}.json", DateTime.UtcNow, Interlocked.Increment(ref m_Packages));
		File.WriteAllBytes(Path.Combine(folder, name), body);
		Send(response, 200, new JObject { { "responseString", string.Format("OK: {0} event(s) kept", count) } });
	}

	/// <summary>The fleet's devices (all, or those of the unique ids in the filter) as assets.</summary>
	private IEnumerable<JObject> Assets(string filter)
	{
		string folder = Path.Combine(m_Folder, "assets");
		HashSet<string> wanted = filter == null ? null : new HashSet<string>(JArray.Parse(filter).Select(f => (string)f["UniqueID"]));
		if (!Directory.Exists(folder))
			yield break;
		foreach (string file in Directory.GetFiles(folder).OrderBy(f => f))
		{
			string uniqueId = Path.GetFileName(file);
			string assetId = File.ReadAllText(file).Trim();
			if (wanted == null || wanted.Contains(uniqueId))
				yield return new JObject { { "assetId", assetId.Length > 0 ? assetId : uniqueId } };
		}
	}

	/// <summary>Keeps what was posted of the issue (over what it held), its version counted; gives the issue.</summary>
	private JObject KeepIssue(string id, JObject posted)
	{
		JObject issue = Issue(id) ?? new JObject { { "id", id }, { "version", 0 } };
		issue.Merge(posted, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
		issue.Remove("attachments");
		issue.Remove("attachmentCount");
		issue["id"] = id;
		issue["version"] = (int)issue["version"] + 1;
		string folder = Directory.CreateDirectory(Path.Combine(m_Folder, "issues", id)).FullName;
		File.WriteAllText(Path.Combine(folder, "issue.json"), issue.ToString(Formatting.None));
		return Issue(id);
	}

	/// <summary>The issue of the id with its attachments (their ids and count), or null.</summary>
	private JObject Issue(string id)
	{
		Guid guid;
		string file = Guid.TryParse(id, out guid) ? Path.Combine(m_Folder, "issues", guid.ToString(), "issue.json") : null;
		if (file == null || !File.Exists(file))
			return null;
		JObject issue = Parse(File.ReadAllBytes(file));
		List<string> attachments = Attachments(guid.ToString()).Select(a => (string)a.Item1["id"]).ToList();
		issue["attachments"] = string.Join(",", attachments);
		issue["attachmentCount"] = attachments.Count;
		return issue;
	}

	/// <summary>The issues whose field holds the value of the filter ("field = 'value'"), or all.</summary>
	private IEnumerable<JObject> Issues(string filter)
	{
		Match match = Regex.Match(filter ?? string.Empty, @"^\s*(\w+)\s*=\s*'(.*)'\s*$");
		if (filter != null && !match.Success)
			throw new ArgumentException("filter not understood: " + filter);
		string folder = Path.Combine(m_Folder, "issues");
		IEnumerable<JObject> issues = Directory.Exists(folder) ? Directory.GetDirectories(folder).OrderBy(d => d).Select(d => Issue(Path.GetFileName(d))).Where(i => i != null) : Enumerable.Empty<JObject>();
		return filter == null ? issues : issues.Where(i => (string)i[match.Groups[1].Value] == match.Groups[2].Value);
	}

	/// <summary>Keeps the file of the post under the issue; gives the attachment.</summary>
	private JObject KeepAttachment(string issueId, byte[] body)
	{
		string postedName;
		byte[] data = ReadFilePart(body, out postedName);
		string id = Guid.NewGuid().ToString();
		string name = Path.GetFileName(postedName.Replace('\\', '/'));
		string folder = Directory.CreateDirectory(Path.Combine(m_Folder, "issues", Guid.Parse(issueId).ToString(), "attachments", id)).FullName;
		File.WriteAllBytes(Path.Combine(folder, name), data);
		JObject attachment = new JObject
		{
			{ "id", id }, { "filename", postedName }, { "displayName", Path.GetFileNameWithoutExtension(name) },
			{ "type", Path.GetExtension(name).TrimStart('.') }, { "size", data.Length }, { "version", 1 }
		};
		File.WriteAllText(Path.Combine(folder, "attachment.json"), attachment.ToString(Formatting.None));
		return attachment;
	}

	/// <summary>The attachments of the issue, each with its file.</summary>
	private IEnumerable<Tuple<JObject, string>> Attachments(string issueId)
	{
		string folder = Path.Combine(m_Folder, "issues", issueId, "attachments");
		if (!Directory.Exists(folder))
			yield break;
		foreach (string attachment in Directory.GetDirectories(folder).OrderBy(d => d))
		{
			string description = Path.Combine(attachment, "attachment.json");
			if (File.Exists(description))
				yield return Tuple.Create(Parse(File.ReadAllBytes(description)), Directory.GetFiles(attachment).First(f => f != description));
		}
	}

	/// <summary>The file of a post as the client frames it: its headers, a blank line, the file, then its two value parts.</summary>
	private static byte[] ReadFilePart(byte[] body, out string fileName)
	{
		string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
		int headers = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
		Match name = Regex.Match(headers < 0 ? string.Empty : text.Substring(0, headers), "filename=\"([^\"]*)\"");
		if (!name.Success)
			throw new ArgumentException("no file posted");
		fileName = name.Groups[1].Value;
		int end = text.EndsWith("\r\n", StringComparison.Ordinal) ? text.Length - 2 : text.Length;
		Match part;
		for (int values = 0; values < 2 && (part = Regex.Match(text.Substring(0, end), "\r\n\r\n[^\r\n]*\\z", RegexOptions.RightToLeft)).Success && part.Index > headers; values++)
			end = part.Index;
		byte[] data = new byte[end - headers - 4];
		Array.Copy(body, headers + 4, data, 0, data.Length);
		return data;
	}

	/// <summary>A multipart answer of the attachments' thumbnails (those that are images).</summary>
	private void SendThumbnails(HttpListenerResponse response, string[] ids, string size)
	{
		int pixels = size == null ? 96 : int.Parse(size);
		string folder = Path.Combine(m_Folder, "issues");
		string boundary = Guid.NewGuid().ToString("N");
		MemoryStream answer = new MemoryStream();
		foreach (string id in ids.Where(i => i.Length > 0))
		{
			Tuple<JObject, string> attachment = (Directory.Exists(folder) ? Directory.GetDirectories(folder) : new string[0])
				.SelectMany(issue => Attachments(Path.GetFileName(issue))).FirstOrDefault(a => (string)a.Item1["id"] == id);
			byte[] thumbnail = attachment == null ? null : Thumbnail(attachment.Item2, pixels);
			if (thumbnail == null)
				continue;
			byte[] header = Encoding.ASCII.GetBytes(string.Format("--{0}\r\nContent-Type: image/png\r\nContent-Disposition: attachment; filename=\"{1}.png\"\r\n\r\n", boundary, id));
			answer.Write(header, 0, header.Length);
			answer.Write(thumbnail, 0, thumbnail.Length);
			answer.Write(new byte[] { 13, 10 }, 0, 2);
		}
		byte[] last = Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
		answer.Write(last, 0, last.Length);
		Send(response, 200, answer.ToArray(), "multipart/mixed; boundary=" + boundary);
	}

	/// <summary>The image of the file, at most the pixels on its longer side, as PNG; null when it is no image.</summary>
	private static byte[] Thumbnail(string file, int pixels)
	{
		try
		{
			using (Image image = Image.FromFile(file))
			{
				double scale = Math.Min(1.0, (double)pixels / Math.Max(image.Width, image.Height));
				using (Bitmap small = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))))
				using (MemoryStream png = new MemoryStream())
				{
					small.Save(png, ImageFormat.Png);
					return png.ToArray();
				}
			}
		}
		catch (Exception e) when (e is OutOfMemoryException || e is ArgumentException)
		{
			return null;
		}
	}

	/// <summary>A page of the rows ("take" from "skip"), with the number of all.</summary>
	private static void SendListing(HttpListenerResponse response, IEnumerable<JObject> rows, HttpListenerRequest request)
	{
		List<JObject> all = rows.ToList();
		int skip = int.Parse(request.QueryString["skip"] ?? "0");
		int take = int.Parse(request.QueryString["take"] ?? all.Count.ToString());
		Send(response, 200, new JObject { { "total", all.Count }, { "rows", new JArray(all.Skip(skip).Take(take)) } });
	}

	private static JObject Parse(byte[] body)
	{
		using (JsonTextReader reader = new JsonTextReader(new StreamReader(new MemoryStream(body), Encoding.UTF8)) { DateParseHandling = DateParseHandling.None })
			return JObject.Load(reader);
	}

	private static void Send(HttpListenerResponse response, int status, JObject json)
	{
		Send(response, status, Encoding.UTF8.GetBytes(json.ToString(Formatting.None)), "application/json");
	}

	private static void Send(HttpListenerResponse response, int status, string text)
	{
		Send(response, status, Encoding.UTF8.GetBytes(text), "text/plain");
	}

	private static void Send(HttpListenerResponse response, int status, byte[] bytes, string contentType)
	{
		response.StatusCode = status;
		response.ContentType = contentType;
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}
}
