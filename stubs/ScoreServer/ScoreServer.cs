// Stand-in for the game's score server: the four pages that the scripts ask for, scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class ScoreServer
{
	const string secretKey = "YOUR_SECRET_KEY";
	static Dictionary<string, (int score, string name)> scores = new Dictionary<string, (int, string)>();

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while(true)
				Answer(listener.GetContext());
		}) { IsBackground = true }.Start();
	}

	static bool Signed(string hash, params string[] values) => hash == Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(string.Concat(values) + secretKey)));

	static void Answer(HttpListenerContext context)
	{
		var q = context.Request.QueryString;
		string answer = null;
		lock(scores)
			switch(context.Request.Url.AbsolutePath)
			{
				case "/addscore.php":
					if(Signed(q["hash"], q["email"], q["name"], q["score"]))
					{
						scores[q["email"]] = (Math.Max(int.Parse(q["score"]), scores.GetValueOrDefault(q["email"]).score), q["name"]);
						answer = "";
					}
					break;
				case "/display.php":
					answer = string.Concat(scores.Values.OrderByDescending(s => s.score).Take(10).Select((s, i) => (i + 1) + ". " + s.name + ": " + s.score + "\n"));
					break;
				case "/rank.php":
					if(Signed(q["hash"], q["score"]))
						answer = "" + (1 + scores.Values.Count(s => s.score > int.Parse(q["score"])));
					break;
				case "/getscore.php":
					if(Signed(q["hash"], q["email"]))
						answer = scores.TryGetValue(q["email"], out var s) ? s.score + ":" + s.name : "0";
					break;
			}
		context.Response.StatusCode = answer == null ? 403 : 200;
		byte[] body = Encoding.UTF8.GetBytes(answer ?? "Forbidden");
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}
}
