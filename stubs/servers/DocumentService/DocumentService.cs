// Stand-in for the document web service that the module's RemoteDocumentClient calls: an HttpListener
// on 127.0.0.1 at the port given, serving the documents (sites) kept in the folder given, for one user.
//
//     mono DocumentService.exe <port> <folder> <user> <password>
//
// Each subfolder of the folder is a document, named by the folder's name. In it, a file's extension
// says what it is: .ndwg the plan, .rvt the model, .pdf the plan's PDF, .ifc2x3 and .ifc4 the model as
// IFC; details.json the document's unit settings (as the client reads them); entries/<code>/ an entry,
// with the files "active", "first" and "last".
// POST /oauth/token takes username and password (form-encoded) and gives a bearer token (refused with
// 401 for other credentials); the listings, the details and the files of /verity/api/ and
// /api/documents/ ask for the token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

public sealed class DocumentService : LocalService
{
	private readonly string m_Folder;
	private readonly string m_User;
	private readonly string m_Password;
	private readonly Dictionary<string, DateTime> m_Tokens = new Dictionary<string, DateTime>();

	public DocumentService(string folder, string user, string password)
	{
		m_Folder = folder;
		m_User = user;
		m_Password = password;
	}

	public static int Main(string[] args)
	{
		if (args.Length != 4)
		{
			Console.Error.WriteLine("usage: DocumentService.exe <port> <folder> <user> <password>");
			return 2;
		}
		return Serve(new DocumentService(args[1], args[2], args[3]), args[0]);
	}

	protected override void Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(Uri.UnescapeDataString).ToArray();
		if (request.HttpMethod == "POST" && path.Length == 2 && Is(path, "oauth", "token"))
		{
			IssueToken(request, response);
			return;
		}
		if (request.HttpMethod != "GET")
		{
			Send(response, 405, "method not allowed");
			return;
		}
		if (path.Length == 4 && Is(path, "verity", "api", "userprofiles"))
		{
			if (path[3] == m_User)
				Send(response, 200, new JObject { { "userName", m_User } }.ToString());
			else
				Send(response, 404, "no such user");
			return;
		}
		if (!IsAuthorized(request))
		{
			Send(response, 401, "unauthorized");
			return;
		}
		bool entries = path.Length >= 4 && Is(path, "api", "documents") && path[3] == "entries";
		if (entries && path.Length == 6)
		{
			string entry = Document(path[2]) == null ? null : Path.Combine(m_Folder, path[2], "entries", path[4]);
			bool known = entry != null && Directory.Exists(entry) && Path.GetFileName(entry) == path[4] && s_EntryFiles.Contains(path[5]);
			SendFile(response, known ? Path.Combine(entry, path[5]) : null);
			return;
		}

		string extension;
		if (path.Length == 5 && Is(path, "verity", "api", "users", "current", "documents"))
			Send(response, 200, new JArray(Documents().Select(Describe)).ToString());
		else if (path.Length == 4 && Is(path, "verity", "api", "documents"))
			SendFile(response, Document(path[3]) == null ? null : Path.Combine(Document(path[3]), "details.json"));
		else if (path.Length == 5 && Is(path, "verity", "api", "extended", "plans"))
			SendFile(response, FileOf(Document(path[4]), ".ndwg"));
		else if (path.Length == 6 && Is(path, "verity", "api", "extended", "models") && s_ModelFiles.TryGetValue(path[5], out extension))
			SendFile(response, FileOf(Document(path[4]), extension));
		else if (path.Length == 5 && Is(path, "verity", "api", "plans") && path[4] == "pdf")
			SendFile(response, FileOf(Document(path[3]), ".pdf"));
		else if (entries && path.Length == 4 && Document(path[2]) != null)
			Send(response, 200, new JArray(Entries(Document(path[2]))).ToString());
		else
			Send(response, 404, "not found");
	}

	private static readonly string[] s_EntryFiles = { "active", "first", "last" };
	private static readonly Dictionary<string, string> s_ModelFiles = new Dictionary<string, string>
	{
		{ "model", ".rvt" }, { "ifc2x3", ".ifc2x3" }, { "ifc4", ".ifc4" }
	};

	/// <summary>True when the path starts with the parts.</summary>
	private static bool Is(string[] path, params string[] parts)
	{
		return path.Length >= parts.Length && parts.Select((part, i) => path[i] == part).All(same => same);
	}

	/// <summary>The folder of the document of the id, or null when the folder holds no such document.</summary>
	private string Document(string id)
	{
		return Documents().Contains(id) ? Path.Combine(m_Folder, id) : null;
	}

	private void IssueToken(HttpListenerRequest request, HttpListenerResponse response)
	{
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		Dictionary<string, string> form = body.Split('&').Where(p => p.Contains("="))
			.ToDictionary(p => Uri.UnescapeDataString(p.Substring(0, p.IndexOf('='))), p => Uri.UnescapeDataString(p.Substring(p.IndexOf('=') + 1)));
		string user, password;
		if (!form.TryGetValue("username", out user) || !form.TryGetValue("password", out password) || user != m_User || password != m_Password)
		{
			Send(response, 401, new JObject { { "error", "invalid_grant" } }.ToString());
			return;
		}
		string token = Guid.NewGuid().ToString("N");
		lock (m_Tokens)
			m_Tokens[token] = DateTime.UtcNow.AddHours(1);
		Send(response, 200, new JObject { { "token", token }, { "expires_in", 3600 } }.ToString());
	}

	private bool IsAuthorized(HttpListenerRequest request)
	{
		string header = request.Headers["Authorization"];
		DateTime expires;
		lock (m_Tokens)
			return header != null && header.StartsWith("Bearer ") && m_Tokens.TryGetValue(header.Substring(7), out expires) && expires > DateTime.UtcNow;
	}

	private IEnumerable<string> Documents()
	{
		return Directory.Exists(m_Folder) ? Directory.GetDirectories(m_Folder).Select(Path.GetFileName).OrderBy(n => n) : Enumerable.Empty<string>();
	}

	/// <summary>The document as the listing gives it: what it holds, and the sizes of its files.</summary>
	private JObject Describe(string name)
	{
		string document = Path.Combine(m_Folder, name);
		return new JObject
		{
			{ "Description", name },
			{ "IsLocked", FileOf(document, ".ndwg") != null },
			{ "Width", Size(FileOf(document, ".pdf")) },
			{ "Height", Size(FileOf(document, ".rvt")) },
			{ "Scale", Size(FileOf(document, ".ifc2x3")) },
			{ "IsVisible", FileOf(document, ".ifc4") != null }
		};
	}

	private static IEnumerable<JObject> Entries(string document)
	{
		string entries = Path.Combine(document, "entries");
		if (!Directory.Exists(entries))
			yield break;
		foreach (string entry in Directory.GetDirectories(entries).OrderBy(e => e))
			yield return new JObject
			{
				{ "Code", Path.GetFileName(entry) },
				{ "IsActive", File.Exists(Path.Combine(entry, "active")) },
				{ "FirstIndex", Size(Path.Combine(entry, "first")) },
				{ "LastIndex", Size(Path.Combine(entry, "last")) }
			};
	}

	/// <summary>The document's first file with the extension, or null.</summary>
	private static string FileOf(string document, string extension)
	{
		return document != null && Directory.Exists(document)
			? Directory.GetFiles(document).Where(f => string.Equals(Path.GetExtension(f), extension, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f).FirstOrDefault()
			: null;
	}

	private static long Size(string file)
	{
		return file != null && File.Exists(file) ? new FileInfo(file).Length : 0;
	}

	private static void SendFile(HttpListenerResponse response, string file)
	{
		if (file == null || !File.Exists(file))
		{
			Send(response, 404, "not found");
			return;
		}
		byte[] bytes = File.ReadAllBytes(file);
		response.StatusCode = 200;
		response.ContentType = "application/octet-stream";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	private static void Send(HttpListenerResponse response, int status, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		response.StatusCode = status;
		response.ContentType = text.StartsWith("{") || text.StartsWith("[") ? "application/json" : "text/plain";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}
}
