// Stand-in for the game's server: an HTTP server on 127.0.0.1 that answers the client's API paths in
// the client's wire format (see NwRequestBase): a POST of form fields with the hkey headers; the reply
// is a MsgPack map {"data": ...} shaped as the command's NwParseBase.Result<OutParam>, with the headers
// "result" (0, or the NetworkError code) and "hash" (HMAC-SHA256 of the body with the user's token, or
// the fixed key before there is one). It keeps the plain state the client reads back (user id,
// password, token and session from entry/token/login, name, tutorial progress, the partner picked,
// units and decks) and answers everything else with a success whose fields are all present and plain.
// It holds no game rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using MsgPack;

public partial class GameServer : IDisposable
{
	/// <summary>A user of the server, as its replies need it.</summary>
	public partial class User
	{
		public string Id;
		public string Password;
		public string Token;
		public string SessionId;
		public string Name = "";
		public int TutorialProgress;
		public int DataVersion = 1;
		public int SelectedDeck;
		public string TransferId = "";
		public bool PolicyAccepted;
		public List<NwDataPlayerUnit> Units = new List<NwDataPlayerUnit>();
		public List<NwDataPlayerDeck> Decks = new List<NwDataPlayerDeck>();
	}

	/// <summary>What a handler gets: the user (null before entry), the form and the headers.</summary>
	public class Request
	{
		public User User;
		public NameValueCollection Form;
		public NameValueCollection Headers;

		public string Str(string name) { return Form[name] ?? ""; }
		public int Int(string name) { int v; return int.TryParse(Form[name], out v) ? v : 0; }

		/// <summary>An array field sent as name[0], name[1]…</summary>
		public string[] Array(string name)
		{
			var list = new List<string>();
			for (int i = 0; Form[name + "[" + i + "]"] != null; i++)
				list.Add(Form[name + "[" + i + "]"]);
			return list.ToArray();
		}
	}

	/// <summary>An error the client shows: the result code and its message.</summary>
	public class Failure : Exception
	{
		public readonly int Code;

		public Failure(int code, string message) : base(message)
		{
			Code = code;
		}
	}

	readonly HttpListener m_listener = new HttpListener();
	readonly Dictionary<string, Func<Request, object>> m_handlers = new Dictionary<string, Func<Request, object>>();
	readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
	readonly NwEncryptBase m_encrypt = new NwEncryptBase();
	readonly object m_lock = new object();
	int m_nextUserId = 1000001;

	/// <summary>Where the users are kept across runs (none: only while the server runs).</summary>
	public string DataFile { get; set; }

	public int Port { get; private set; }
	public string FixedHashKey { get; private set; }

	/// <summary>host:port, as the client's setting GAME_SERVER names it.</summary>
	public string Host
	{
		get { return "127.0.0.1:" + Port; }
	}

	public IEnumerable<User> Users
	{
		get { lock (m_lock) return m_users.Values.ToList(); }
	}

	/// <summary>A server on this port (0: a free one), signing with the client config's fixed key.</summary>
	public GameServer(int port = 0)
	{
		FixedHashKey = new NwConfig().FixedHashKey;
		Port = port != 0 ? port : FreePort();
		m_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		AddHandlers();
	}

	static int FreePort()
	{
		var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		int port = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		return port;
	}

	public void Start()
	{
		if (DataFile != null && File.Exists(DataFile))
			foreach (User user in JsonSerializer.Deserialize<List<User>>(File.ReadAllText(DataFile), s_json))
			{
				m_users[user.Id] = user;
				m_nextUserId = Math.Max(m_nextUserId, Helpers.Any(h => h.Id == user.Id) ? 0 : int.Parse(user.Id) + 1);
			}
		m_listener.Start();
		new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
	}

	public void Dispose()
	{
		m_listener.Close();
	}

	void Listen()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Serve(context));
		}
	}

	void Serve(HttpListenerContext context)
	{
		try
		{
			string path = context.Request.Url.AbsolutePath;
			if (path.StartsWith("/assetbundle/"))
			{
				// A bundle's contents are art, which is not here: every bundle is there, empty.
				Reply(context, 200, new byte[0], null);
				return;
			}
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			var request = new Request { Form = HttpUtility.ParseQueryString(body), Headers = context.Request.Headers };
			string key = FixedHashKey;
			int result = 0;
			object data;
			lock (m_lock)
			{
				request.User = Find(context.Request.Headers["uid"]);
				Func<Request, object> handler;
				if (!m_handlers.TryGetValue(path.TrimEnd('/'), out handler))
				{
					Reply(context, 404, new byte[0], null);
					return;
				}
				try
				{
					string apiName = context.Request.Url.AbsolutePath;
					string signKey = request.User == null || string.IsNullOrEmpty(request.User.Token) ? FixedHashKey : request.User.Token;
					string sent = context.Request.Headers["hash"];
					if (sent != RequestHash(request, apiName, signKey) && sent != RequestHash(request, apiName, FixedHashKey))
						throw new Failure(10098, "request hash mismatch");
					data = handler(request);
				}
				catch (Failure failure)
				{
					result = failure.Code;
					data = failure.Message;
				}
				if (request.User != null && !string.IsNullOrEmpty(request.User.Token) && !FixedKeyPaths.Contains(path.TrimEnd('/')))
					key = request.User.Token;
				if (DataFile != null)
					File.WriteAllText(DataFile, JsonSerializer.Serialize(m_users.Values.ToList(), s_json));
			}
			byte[] bytes = new ObjectPacker().Pack(Wrap(data));
			Reply(context, 200, bytes, new Dictionary<string, string> { { "result", result.ToString() }, { "hash", Hash(bytes, key) } });
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("GameServer: " + e);
			Reply(context, 500, new byte[0], null);
		}
	}

	static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>Commands the client signs and checks with the fixed key.</summary>
	static readonly HashSet<string> FixedKeyPaths = new HashSet<string> { "/boot", "/entry", "/token", "/transfer" };

	static void Reply(HttpListenerContext context, int status, byte[] body, Dictionary<string, string> headers)
	{
		context.Response.StatusCode = status;
		if (headers != null)
			foreach (var h in headers)
				context.Response.Headers[h.Key] = h.Value;
		context.Response.ContentType = "application/x-msgpack";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	/// <summary>{"data": payload}, as NwParseBase.Result reads it.</summary>
	static object Wrap(object data)
	{
		Type type = typeof(NwParseBase.Result<>).MakeGenericType(data == null ? typeof(string) : data.GetType());
		object result = RuntimeHelpers.GetUninitializedObject(type);
		type.GetField("data").SetValue(result, data);
		return result;
	}

	/// <summary>Lower-case hex HMAC-SHA256, as NwCmdBase makes it.</summary>
	public static string Hash(byte[] bytes, string key)
	{
		using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
			return string.Concat(hmac.ComputeHash(bytes).Select(b => b.ToString("x2")));
	}

	/// <summary>
	/// The request's signature as NwCmdBase makes it: HMAC-SHA256 over "name=value&…" for the hkeys (header
	/// values), then the form fields, then the array fields (name[0]…), in the order the hkeys header lists
	/// them, followed by the API name.
	/// </summary>
	public static string RequestHash(Request request, string apiName, string key)
	{
		var parts = new List<string>();
		var arrays = new List<string>();
		foreach (string name in (request.Headers["hkeys"] ?? "").Split(','))
		{
			if (request.Form[name] != null)
				parts.Add(Encode(name) + "=" + EncodeUtf8(request.Form[name]));
			else if (request.Form[name + "[0]"] != null)
				for (int i = 0; request.Form[name + "[" + i + "]"] != null; i++)
					arrays.Add(Encode(name + "[" + i + "]") + "=" + EncodeUtf8(request.Form[name + "[" + i + "]"]));
			else if (request.Headers[name] != null)
				parts.Add(name + "=" + Encode(request.Headers[name]));
		}
		parts.AddRange(arrays);
		return Hash(Encoding.UTF8.GetBytes(string.Join("&", parts) + apiName), key);
	}

	const string Unreserved = "-_.~abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

	/// <summary>RFC 3986: unreserved characters kept, every other character %XX of its code.</summary>
	static string Encode(string text)
	{
		var sb = new StringBuilder();
		foreach (char ch in text ?? "")
			sb.Append(Unreserved.IndexOf(ch) >= 0 ? ch.ToString() : "%" + ((int)ch).ToString("X2"));
		return sb.ToString();
	}

	/// <summary>UTF-8 URL encoding (space as +), its escapes upper-cased, then Encode on the rest.</summary>
	static string EncodeUtf8(string text)
	{
		string escaped = HttpUtility.UrlEncode(text, Encoding.UTF8);
		var sb = new StringBuilder();
		for (int i = 0; i < escaped.Length; i++)
		{
			if (escaped[i] == '%')
			{
				sb.Append('%').Append(escaped.Substring(i + 1, 2).ToUpperInvariant());
				i += 2;
			}
			else if (escaped[i] == '+')
				sb.Append('+');
			else
				sb.Append(Encode(escaped[i].ToString()));
		}
		return sb.ToString();
	}

	User Find(string userId)
	{
		User user;
		return userId != null && m_users.TryGetValue(userId, out user) ? user : null;
	}

	User Require(Request request)
	{
		if (request.User == null)
			throw new Failure(10099, "unknown user");
		return request.User;
	}

	static string Random16()
	{
		return Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
	}

	/// <summary>A reply of this type with every field present: numbers 0, strings "", arrays empty, objects filled the same way.</summary>
	public static T Blank<T>()
	{
		return (T)Blank(typeof(T), 0);
	}

	static object Blank(Type type, int depth)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return System.Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsValueType)
			return Activator.CreateInstance(type);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (depth > 5)
			return null;
		object value = RuntimeHelpers.GetUninitializedObject(type);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			f.SetValue(value, Blank(f.FieldType, depth + 1));
		return value;
	}
}
