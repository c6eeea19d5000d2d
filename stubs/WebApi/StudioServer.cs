// Stand-in for the studio's web API (the GameAnywhere/api/*.php addresses the scripts call: AdAnywhere ads,
// TrackAnywhere tracking, GameAnywhere leaderboards): a plain in-process HttpListener server on 127.0.0.1.
// It serves ad ids, ad definitions and blank placeholder PNG images, takes tracking events and hands out
// unique ids, and keeps leaderboards (seeded from WebApi/leaderboards.json), scores and player names.
// Every answer is computed from what it holds and what it is sent. Started by the host and by tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class StudioServer
{
	public class Board
	{
		public int id, decimals;
		public string shortName, description, unitSingle, unitPlural, format;
		public List<Row> rows = new List<Row>();
	}

	public class Row { public string deviceID; public int score; }

	/// <summary>An ad; format is an AA_AdFormat value, and its image is width x height.</summary>
	public class Ad
	{
		public int id, format, width, height;
		public string linkURL;
		public string ImagePath { get { return "/GameAnywhere/ads/AA_Ad" + id + ".png"; } }
	}

	public class TrackedEvent
	{
		public int eventID, uniqueID, eventValue, appID;
		public DateTime time;  // UTC: when it came, or the timestamp a past event carries
		public bool past;      // sent through TA_TrackPastEvent.php
	}

	/// <summary>Held data; lock on Lock to read it while the server runs.</summary>
	public static readonly object Lock = new object();
	public static List<Board> Boards;
	public static Dictionary<string, string> Names;   // device id -> player name
	public static List<Ad> Ads;
	public static List<TrackedEvent> Events;
	public static List<string> Requests;              // every path and query received, in order
	public static int LastUniqueID;                    // the last id TA_TrackGetID.php handed out

	/// <summary>"http://127.0.0.1:PORT" of the last Start.</summary>
	public static string Address { get; private set; }

	static HttpListener listener;
	static readonly Dictionary<int, int> adTurn = new Dictionary<int, int>();

	/// <summary>Starts listening (a free port when 0) and returns the base address. The data is read from
	/// WebApi/leaderboards.json on the first start and kept across Stop/Start; Reset reads it anew.</summary>
	public static string Start(int port = 0)
	{
		Stop();
		if (Boards == null) Reset();
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Address = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(Address + "/");
		listener.Start();
		HttpListener own = listener;
		new Thread(() => Serve(own)) { IsBackground = true, Name = "StudioServer" }.Start();
		return Address;
	}

	public static void Stop()
	{
		if (listener == null) return;
		listener.Close();
		listener = null;
	}

	/// <summary>Reads the boards, rows and names from the data file and the default ads; clears the records.</summary>
	public static void Reset()
	{
		lock (Lock)
		{
			Boards = new List<Board>();
			Names = new Dictionary<string, string>();
			Events = new List<TrackedEvent>();
			Requests = new List<string>();
			LastUniqueID = 0;
			adTurn.Clear();
			Ads = new List<Ad>
			{
				new Ad { id = 101, format = 1, width = 300, height = 250, linkURL = "http://www.gamestudio.example/StudioAds/ad101" },
				new Ad { id = 102, format = 2, width = 320, height = 50, linkURL = "http://www.gamestudio.example/StudioAds/ad102" },
				new Ad { id = 103, format = 3, width = 960, height = 640, linkURL = "http://www.gamestudio.example/StudioAds/ad103" },
				new Ad { id = 104, format = 4, width = 640, height = 960, linkURL = "http://www.gamestudio.example/StudioAds/ad104" },
			};
			JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WebApi", "leaderboards.json")));
			foreach (JObject b in data["leaderboards"])
			{
				var board = new Board
				{
					id = (int)b["id"], shortName = (string)b["shortName"], description = (string)b["description"],
					unitSingle = (string)b["unitSingle"], unitPlural = (string)b["unitPlural"],
					format = (string)b["format"], decimals = (int)b["decimals"]
				};
				foreach (JObject r in b["scores"])
				{
					board.rows.Add(new Row { deviceID = (string)r["deviceID"], score = (int)r["score"] });
					if (r["name"] != null) Names[(string)r["deviceID"]] = (string)r["name"];
				}
				Boards.Add(board);
			}
		}
	}

	/// <summary>Puts a device's score on a board, keeping its best (for the host and tests; no script submits).</summary>
	public static void SubmitScore(int leaderboardID, string deviceID, int score)
	{
		lock (Lock)
		{
			Board board = Boards.Find(b => b.id == leaderboardID);
			Row row = board.rows.Find(r => r.deviceID == deviceID);
			if (row == null) board.rows.Add(new Row { deviceID = deviceID, score = score });
			else row.score = Math.Max(row.score, score);
		}
	}

	static void Serve(HttpListener own)
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = own.GetContext(); }
			catch (Exception) { return; }  // closed
			try
			{
				int status = 200;
				string type = "text/plain";
				byte[] body;
				lock (Lock) body = Answer(ctx.Request.RawUrl, ref status, ref type);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception) { ctx.Response.Abort(); }
		}
	}

	static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

	static string Json(object o) { return JsonConvert.SerializeObject(o); }

	static int Int(string s) { int i; int.TryParse(s, out i); return i; }

	static byte[] Answer(string rawUrl, ref int status, ref string type)
	{
		Requests.Add(rawUrl);
		int q = rawUrl.IndexOf('?');
		string path = q < 0 ? rawUrl : rawUrl.Substring(0, q);
		var query = HttpUtility.ParseQueryString(q < 0 ? "" : rawUrl.Substring(q + 1));
		string file = path.Substring(path.LastIndexOf('/') + 1);

		switch (file)
		{
			case "AA_AdServe.php":
			{
				// A bare ad id of the asked format, taking turns among them; 0 when there is none.
				int format = Int(query["formatID"]);
				List<Ad> ads = Ads.FindAll(a => a.format == format);
				if (ads.Count == 0) return Text("0");
				int turn;
				adTurn.TryGetValue(format, out turn);
				adTurn[format] = turn + 1;
				return Text(ads[turn % ads.Count].id.ToString());
			}
			case "AA_GetAd.php":
			{
				Ad ad = Ads.Find(a => a.id == Int(query["adID"]));
				type = "application/json";
				if (ad == null) return Text(Json(new Dictionary<string, string> { { "error", "No such ad." } }));
				return Text(Json(new Dictionary<string, string>
				{
					{ "id", ad.id.ToString() }, { "imageURL", Address + ad.ImagePath }, { "linkURL", ad.linkURL }
				}));
			}
			case "TA_TrackGetID.php":
				type = "application/json";
				LastUniqueID++;
				return Text(Json(new Dictionary<string, string> { { "uniqueID", LastUniqueID.ToString() } }));
			case "TA_TrackEvent.php":
			case "TA_TrackPastEvent.php":
			{
				bool past = file == "TA_TrackPastEvent.php";
				int eventID;
				DateTime time = DateTime.UtcNow;
				if (!int.TryParse(query["eventID"], out eventID) || eventID <= 0
					|| (past && !DateTime.TryParseExact(query["timestamp"], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture,
						System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out time)))
				{
					status = 400;
					return Text("Bad event.");
				}
				Events.Add(new TrackedEvent
				{
					eventID = eventID, uniqueID = Int(query["uniqueID"]), eventValue = Int(query["eventValue"]),
					appID = Int(query["appID"]), time = time, past = past
				});
				type = "application/json";
				return Text(Json(new Dictionary<string, string> { { "success", "1" } }));
			}
			case "GA_GetLeaderboards.php":
			{
				var list = new List<Dictionary<string, string>>();
				foreach (Board b in Boards)
					list.Add(new Dictionary<string, string>
					{
						{ "id", b.id.ToString() }, { "shortName", b.shortName }, { "description", b.description },
						{ "unitSingle", b.unitSingle }, { "unitPlural", b.unitPlural }, { "format", b.format },
						{ "decimals", b.decimals.ToString() }
					});
				type = "application/json";
				return Text(Json(new Dictionary<string, object> { { "leaderboards", list } }));
			}
			case "GA_GetScores.php":
				type = "application/json";
				return Text(Json(Scores(Int(query["leaderboardID"]), query["deviceID"] ?? "", query["mode"] == "1")));
			case "GA_SetAnonymousName.php":
				type = "application/json";
				return Text(Json(SetName(query["deviceID"] ?? "", (query["name"] ?? "").Trim())));
			default:
			{
				Ad ad = Ads.Find(a => a.ImagePath == path);
				if (ad != null)
				{
					type = "image/png";
					return BlankPng(ad.width, ad.height);
				}
				status = 404;
				return Text("Not found: " + path);
			}
		}
	}

	/// <summary>Top 10 rows (mode 1), or (mode 0) ten rows around the device's own row, the Top 10 when it has
	/// none. Rank: 1 + the number of higher scores; the device's own row is marked.</summary>
	static Dictionary<string, object> Scores(int leaderboardID, string deviceID, bool topTen)
	{
		Board board = Boards.Find(b => b.id == leaderboardID);
		if (board == null) return new Dictionary<string, object> { { "error", "No such leaderboard." } };
		List<Row> rows = board.rows.OrderByDescending(r => r.score).ToList();  // ties keep the order they came in
		int own = rows.FindIndex(r => r.deviceID == deviceID);
		int start = topTen || own < 0 ? 0 : Math.Max(0, Math.Min(own - 4, rows.Count - 10));
		var list = new List<Dictionary<string, string>>();
		for (int i = start; i < rows.Count && i < start + 10; i++)
		{
			Row r = rows[i];
			string name;
			if (!Names.TryGetValue(r.deviceID, out name)) name = "Player " + r.deviceID;
			list.Add(new Dictionary<string, string>
			{
				{ "rank", (1 + rows.FindAll(o => o.score > r.score).Count).ToString() }, { "name", name },
				{ "score", r.score.ToString() }, { "isOwnScore", r.deviceID == deviceID ? "1" : "0" }
			});
		}
		return new Dictionary<string, object> { { "scores", list } };
	}

	static Dictionary<string, string> SetName(string deviceID, string name)
	{
		if (deviceID == "") return new Dictionary<string, string> { { "error", "No device id." } };
		if (name == "") return new Dictionary<string, string> { { "error", "Please enter a name." } };
		if (name.Length > 24) return new Dictionary<string, string> { { "error", "That name is too long." } };
		foreach (var pair in Names)
			if (pair.Key != deviceID && string.Equals(pair.Value, name, StringComparison.OrdinalIgnoreCase))
				return new Dictionary<string, string> { { "error", "That name is already taken." } };
		Names[deviceID] = name;
		return new Dictionary<string, string> { { "name", name } };
	}

	/// <summary>A blank (white, 8-bit grey) PNG of the given size.</summary>
	static byte[] BlankPng(int width, int height)
	{
		var raw = new byte[(width + 1) * height];
		for (int y = 0; y < height; y++)
			for (int x = 1; x <= width; x++) raw[y * (width + 1) + x] = 255;  // each row: filter 0, then pixels
		var packed = new MemoryStream();
		using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);

		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		var header = new byte[13];
		BigEndian(header, 0, width);
		BigEndian(header, 4, height);
		header[8] = 8;  // bit depth; colour type 0 (grey), compression, filter, interlace all 0
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", packed.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void BigEndian(byte[] b, int at, int v)
	{
		b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
	}

	static void Chunk(Stream s, string kind, byte[] data)
	{
		var b = new byte[12 + data.Length];
		BigEndian(b, 0, data.Length);
		Encoding.ASCII.GetBytes(kind, 0, 4, b, 4);
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++)
		{
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		BigEndian(b, 8 + data.Length, (int)~crc);
		s.Write(b, 0, b.Length);
	}
}
