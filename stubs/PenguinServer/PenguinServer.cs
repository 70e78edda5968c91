// Stand-in for the game's social server (socialPenguin/v1, the three POSTs of GRPenguinServer), on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Answers GRPenguinServer at http://localhost:&lt;port&gt;/_ah/api/socialPenguin/v1/ (the client's
/// testUrl, port 8888). "login" keeps the player's Facebook token, "submitPlayerData" keeps the
/// player's record by its playerId, and "friendlyPenguins" (checked by the md5 of userid +
/// friendList + token, as GRHash gives it) answers {"items":[...]} with the kept records of the
/// listed friends. Records are kept in memory until Start is called again. A refused call gets
/// 200 OK with an "error" object, which the client takes as a failure.
/// </summary>
public static class PenguinServer
{
	public const int defaultPort = 8888;
	const string root = "/_ah/api/socialPenguin/v1/";

	static HttpListener _listener;
	static Thread _thread;
	static object _lock = new object();
	static Dictionary<string, string> _tokens = new Dictionary<string, string>();
	static Dictionary<string, string> _records = new Dictionary<string, string>();

	/// <summary>
	/// Serves until the process is stopped; the first argument is the port.
	/// </summary>
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : defaultPort;
		Start(port);
		Console.WriteLine("Penguin server stand-in listening on http://localhost:" + port + root);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Starts listening on a background thread with no players kept.
	/// </summary>
	public static void Start(int port)
	{
		lock (_lock)
		{
			_tokens.Clear();
			_records.Clear();
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		_listener = listener;
		_thread = new Thread(delegate() { Serve(listener); });
		_thread.IsBackground = true;
		_thread.Start();
	}

	public static void Stop()
	{
		if (_listener == null) return;
		_listener.Close();
		_thread.Join();
		_listener = null;
	}

	static void Serve(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string reply;
			HttpListenerRequest request = context.Request;
			if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.StartsWith(root))
			{
				context.Response.StatusCode = 404;
				reply = Error(404, "Not found: " + request.HttpMethod + " " + request.Url.AbsolutePath);
			}
			else
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					reply = Answer(request.Url.AbsolutePath.Substring(root.Length), reader.ReadToEnd());
				}
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	static string Answer(string call, string body)
	{
		JsonElement json;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(body))
			{
				json = document.RootElement.Clone();
			}
		}
		catch (JsonException)
		{
			return Error(400, "The body is not JSON");
		}
		if (json.ValueKind != JsonValueKind.Object) return Error(400, "The body is not a JSON object");

		lock (_lock)
		{
			if (call == "login") return Login(json);
			if (call == "friendlyPenguins") return FriendlyPenguins(json);
			if (call == "submitPlayerData") return SubmitPlayerData(json);
		}
		return Error(404, "Unknown call: " + call);
	}

	static string Login(JsonElement json)
	{
		string userid = Text(json, "userid");
		string token = Text(json, "fbToken");
		if (string.IsNullOrEmpty(userid) || string.IsNullOrEmpty(token)) return Error(400, "userid and fbToken are needed");

		_tokens[userid] = token;
		return "{}";
	}

	static string FriendlyPenguins(JsonElement json)
	{
		string userid = Text(json, "userid");
		string friendList = Text(json, "friendList");
		string token;
		if (userid == null || friendList == null) return Error(400, "userid and friendList are needed");
		if (!_tokens.TryGetValue(userid, out token)) return Error(401, "Not logged in: " + userid);

		string cs = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(userid + friendList + token))).ToLowerInvariant();
		if (cs != Text(json, "cs")) return Error(401, "Wrong checksum");

		StringBuilder items = new StringBuilder("{\"items\":[");
		string[] ids = friendList.Split(',');
		bool first = true;
		for (int i = 0; i < ids.Length; i++)
		{
			string record;
			if (ids[i] == userid || !_records.TryGetValue(ids[i], out record)) continue;

			if (!first) items.Append(",");
			items.Append(record);
			first = false;
		}
		return items.Append("]}").ToString();
	}

	/// <summary>
	/// The record is kept as sent (SocialUser.ToJson), replacing the player's earlier one.
	/// </summary>
	static string SubmitPlayerData(JsonElement json)
	{
		string playerId = Text(json, "playerId");
		if (string.IsNullOrEmpty(playerId)) return Error(400, "playerId is needed");

		_records[playerId] = json.GetRawText();
		return "{}";
	}

	/// <summary>
	/// The string value of a property, or null when it is missing or not a string.
	/// </summary>
	static string Text(JsonElement json, string name)
	{
		JsonElement value;
		if (!json.TryGetProperty(name, out value) || value.ValueKind != JsonValueKind.String) return null;
		return value.GetString();
	}

	static string Error(int code, string message)
	{
		return "{\"error\":{\"code\":" + code + ",\"message\":" + JsonSerializer.Serialize(message) + "}}";
	}
}
