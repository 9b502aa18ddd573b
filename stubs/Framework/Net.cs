// Stand-ins for the host's Notelib web and threading helpers that the module's REST client and event
// client use: the web request and response (handing on to System.Net), the in-memory body buffer, the
// wait handles, the tick count and the reading of UTC ISO 8601 dates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Brimeto.Notelib
{
	/// <summary>An event that threads wait on.</summary>
	public abstract class NLEventWaitHandle
	{
		private readonly EventWaitHandle m_Handle;

		protected NLEventWaitHandle(bool initialState, EventResetMode mode)
		{
			m_Handle = new EventWaitHandle(initialState, mode);
		}

		internal WaitHandle Handle
		{
			get { return m_Handle; }
		}

		public bool Set()
		{
			return m_Handle.Set();
		}

		public bool Reset()
		{
			return m_Handle.Reset();
		}

		/// <summary>
		/// Waits until one of the events is set or the time (milliseconds) is up: the index of the
		/// event, or WaitHandle.WaitTimeout.
		/// </summary>
		public static int WaitAny(NLEventWaitHandle[] events, int millisecondsTimeout)
		{
			return WaitHandle.WaitAny(Array.ConvertAll(events, e => e.Handle), millisecondsTimeout);
		}
	}

	public class NLManualResetEvent : NLEventWaitHandle
	{
		public NLManualResetEvent(bool initialState) : base(initialState, EventResetMode.ManualReset)
		{
		}
	}

	public class NLAutoResetEvent : NLEventWaitHandle
	{
		public NLAutoResetEvent(bool initialState) : base(initialState, EventResetMode.AutoReset)
		{
		}
	}

	/// <summary>A buffer in memory, used as a stream (here it grows as it is written).</summary>
	public class NLMemoryMappedFile : MemoryStream
	{
		public static NLMemoryMappedFile CreateInMemoryMap(string name, long capacity)
		{
			return new NLMemoryMappedFile();
		}
	}

	public static partial class NLHelpers
	{
		/// <summary>Milliseconds since the system started, wrapping round as an unsigned count.</summary>
		public static uint SafeGetTickCount()
		{
			return unchecked((uint)Environment.TickCount);
		}

		/// <summary>A UTC date and time as ISO 8601 writes it (with "T" or a space between date and time).</summary>
		public static DateTime ConvertFromUTC8601Date(string text)
		{
			return DateTime.Parse(text.Trim().Replace(' ', 'T'), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}
	}

	/// <summary>
	/// A web request: its method, content type and body (the stream's content), sent by Start, which
	/// waits for the answer or the cancel event.
	/// </summary>
	public class NLWebRequest
	{
		private readonly HttpWebRequest m_Request;
		private readonly Stream m_Body;

		private NLWebRequest(HttpWebRequest request, Stream body)
		{
			m_Request = request;
			m_Body = body;
		}

		public static NLWebRequest CreateRequest(Uri address, string method, string contentType, Stream body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
			request.Method = method;
			if (!string.IsNullOrEmpty(contentType))
				request.ContentType = contentType;
			return new NLWebRequest(request, body);
		}

		public string Method
		{
			get { return m_Request.Method; }
		}

		public Uri Address
		{
			get { return m_Request.RequestUri; }
		}

		public string UserAgent
		{
			get { return m_Request.UserAgent; }
			set { m_Request.UserAgent = value; }
		}

		/// <summary>The cookies sent with the request ("name=value", as the Cookie header holds them).</summary>
		public string CookieToSend { get; set; }

		/// <summary>The cookies that the answer set (its Set-Cookie headers, joined by commas), or null.</summary>
		public string CookieReceived { get; private set; }

		/// <summary>Why Start gave no answer; null when it was cancelled.</summary>
		public Exception Exception { get; private set; }

		/// <summary>Sends the request and waits for the answer: null when it failed (see Exception) or the event was set first.</summary>
		public NLWebResponse Start(NLManualResetEvent cancelEvent)
		{
			try
			{
				if (CookieToSend != null)
					m_Request.Headers[HttpRequestHeader.Cookie] = CookieToSend;
				if (m_Request.Method != "GET" && m_Body != null && m_Body.Length > 0)
				{
					m_Request.ContentLength = m_Body.Length;
					m_Body.Position = 0;
					using (Stream stream = m_Request.GetRequestStream())
						m_Body.CopyTo(stream);
				}
				IAsyncResult pending = m_Request.BeginGetResponse(null, null);
				if (WaitHandle.WaitAny(new[] { pending.AsyncWaitHandle, cancelEvent.Handle }) == 1)
				{
					m_Request.Abort();
					return null;
				}
				using (HttpWebResponse response = (HttpWebResponse)m_Request.EndGetResponse(pending))
				using (MemoryStream content = new MemoryStream())
				{
					response.GetResponseStream().CopyTo(content);
					CookieReceived = response.Headers[HttpResponseHeader.SetCookie];
					return new NLWebResponse(content.ToArray(), response.ContentType);
				}
			}
			catch (WebException e)
			{
				Exception = e;
				return null;
			}
		}
	}

	/// <summary>The answer to a web request: its body, as JSON text or as the files of a multipart answer.</summary>
	public class NLWebResponse
	{
		/// <summary>A file of an answer: its name and content.</summary>
		public struct FILE_DATA
		{
			public string FileName;
			public byte[] Data;
		}

		private readonly byte[] m_Content;
		private readonly string m_ContentType;

		public NLWebResponse(byte[] content, string contentType)
		{
			m_Content = content;
			m_ContentType = contentType ?? string.Empty;
		}

		public string GetAsJson()
		{
			return Encoding.UTF8.GetString(m_Content);
		}

		/// <summary>
		/// The files of a multipart answer (each part's file name from its Content-Disposition), or
		/// the whole body as one file.
		/// </summary>
		public FILE_DATA[] GetFileData()
		{
			int at = m_ContentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0)
				return new[] { new FILE_DATA { Data = m_Content } };
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + m_ContentType.Substring(at + 9).Trim('"'));
			List<FILE_DATA> files = new List<FILE_DATA>();
			int start = IndexOf(m_Content, delimiter, 0);
			while (start >= 0)
			{
				int headers = start + delimiter.Length + 2;
				int next = IndexOf(m_Content, delimiter, headers);
				int body = IndexOf(m_Content, Encoding.ASCII.GetBytes("\r\n\r\n"), headers);
				if (next < 0 || body < 0 || body > next)
					break;
				string header = Encoding.UTF8.GetString(m_Content, headers, body - headers);
				int name = header.IndexOf("filename=\"", StringComparison.OrdinalIgnoreCase);
				FILE_DATA file = new FILE_DATA { FileName = name < 0 ? null : header.Substring(name + 10, header.IndexOf('"', name + 10) - name - 10) };
				file.Data = new byte[next - 2 - (body + 4)];
				Array.Copy(m_Content, body + 4, file.Data, 0, file.Data.Length);
				files.Add(file);
				start = next;
			}
			return files.ToArray();
		}

		private static int IndexOf(byte[] data, byte[] pattern, int from)
		{
			for (int i = from; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
					j++;
				if (j == pattern.Length)
					return i;
			}
			return -1;
		}
	}
}
