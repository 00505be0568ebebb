// Stand-in for the game's settings server: a small HTTP server on 127.0.0.1 that serves a
// settings JSON file, read afresh on every request so that an edit shows at the next poll, and
// answers the connectivity check. While the file is missing it answers 404 to both, as if the
// server and the connection were down.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class SettingsServer : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly string settingsFile;
	private readonly string root;

	public SettingsServer(string settingsFile)
	{
		this.settingsFile = settingsFile;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(root);
		listener.Start();
		Task.Run(Serve);
	}

	public string SettingsUrl { get { return root + "fish/settings.json"; } }
	public string CheckUrl { get { return root; } }

	private async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath;
			string body = !File.Exists(settingsFile) ? null : path == "/fish/settings.json" ? File.ReadAllText(settingsFile) : path == "/" ? "OK" : null;
			context.Response.StatusCode = body == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not Found");
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
