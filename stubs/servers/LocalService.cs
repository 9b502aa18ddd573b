// The listener that the local service stand-ins (DocumentService, FleetService) share: an
// HttpListener on 127.0.0.1 at the port given, answering each request on its own thread until it is
// disposed; a request that throws is answered 500 with the exception's message.
using System;
using System.Net;
using System.Text;
using System.Threading;

public abstract class LocalService : IDisposable
{
	private readonly HttpListener m_Listener = new HttpListener();

	/// <summary>Serves on the port until the end of standard input.</summary>
	protected static int Serve(LocalService service, string port)
	{
		using (service)
		{
			service.Start(int.Parse(port));
			Console.WriteLine("listening on http://127.0.0.1:{0}/ (end of input stops)", port);
			while (Console.ReadLine() != null)
			{
			}
		}
		return 0;
	}

	/// <summary>Starts answering requests on the port.</summary>
	public void Start(int port)
	{
		m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
		m_Listener.Start();
		new Thread(Listen) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		m_Listener.Close();
	}

	protected abstract void Answer(HttpListenerRequest request, HttpListenerResponse response);

	private void Listen()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = m_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context.Request, context.Response);
			}
			catch (Exception e)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(e.Message);
				context.Response.StatusCode = 500;
				context.Response.ContentType = "text/plain";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}
	}
}
