// Stand-in for the games server (games.example and www.games.example), which can't be had here: a small HTTP
// server on loopback, to be set as HttpClient's proxy. It answers each GET with the file under its folder for the
// request's host and path (the query ignored), and 404 otherwise. Its folder www/ holds the ad config, the games
// list and a blank placeholder image.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GamesServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly string root;

	/// <summary>Serves the files under root, one folder a host, until disposed.</summary>
	public GamesServer(string root)
	{
		this.root = root;
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>The address to give HttpClient as its proxy.</summary>
	public Uri Address
	{
		get { return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port); }
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return; // stopped
			}
			_ = Task.Run(() => Answer(client));
		}
	}

	// A proxy request's line is "GET http://host/path?query HTTP/1.1".
	void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			byte[] body = null;
			if (request.Length == 3 && request[0] == "GET" && Uri.TryCreate(request[1], UriKind.Absolute, out Uri uri))
			{
				string file = Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
				if (File.Exists(file))
					body = File.ReadAllBytes(file);
			}
			string status = body == null ? "404 Not Found" : "200 OK";
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + (body == null ? 0 : body.Length) + "\r\nConnection: close\r\n\r\n"));
			if (body != null)
				stream.Write(body);
		}
	}

	public void Dispose()
	{
		listener.Stop();
	}
}
