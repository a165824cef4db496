// Stand-in for the game's server, on the loopback URL it is given. It answers each signed JSON POST
// with {"result": the request's body}, adding a new transaction_id when start_transaction is true,
// and refuses with 403 a request whose signature does not match its body.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LitJson;

public class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string secret;

	/// <summary>
	/// Answers "non-premium" as the transaction id when set.
	/// </summary>
	public bool nonPremium;

	public GameServer(string url, string secret)
	{
		this.secret = secret;
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>
	/// A URL on a free loopback port.
	/// </summary>
	public static string LoopbackUrl()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{ context = await listener.GetContextAsync(); }
			catch (Exception) when (!listener.IsListening)
			{ return; }

			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string answer;
			if (context.Request.Headers[SessionManager.SignatureHeader] != SessionManager.Sign(body, secret))
			{
				context.Response.StatusCode = 403;
				answer = "{\"error\":\"signature does not match the body\"}";
			}
			else
			{
				JsonData result = JsonMapper.ToObject(body);
				if (result.ContainsKey("start_transaction") && (bool)result["start_transaction"])
				{ result["transaction_id"] = nonPremium ? "non-premium" : Guid.NewGuid().ToString(); }
				answer = "{\"result\":" + result.ToJson() + "}";
			}

			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Close();
	}
}
