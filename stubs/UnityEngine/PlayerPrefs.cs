// Stand-in for the Unity engine: PlayerPrefs kept in PlayerPrefs.txt, and WWW making its GET at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if(prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if(File.Exists("PlayerPrefs.txt"))
						foreach(string line in File.ReadAllLines("PlayerPrefs.txt"))
						{
							string[] p = line.Split('\t');
							prefs[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[1] == "float" ? float.Parse(p[2]) : p[2];
						}
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T otherwise) => Prefs.TryGetValue(key, out object v) && v is T t ? t : otherwise;

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key) => Get(key, 0);
		public static float GetFloat(string key) => Get(key, 0f);
		public static string GetString(string key) => Get(key, "");
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void DeleteAll() => prefs = new Dictionary<string, object>();

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> p in Prefs)
				lines.Add(p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Value);
			File.WriteAllLines("PlayerPrefs.txt", lines);
		}
	}

	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text, error;

		public WWW(string url)
		{
			try
			{
				// The request runs to completion inside the constructor, blocking the frame for up
				// to the ten-second timeout, unlike Unity's WWW, which downloads in the background
				// and is usually yielded until done.
				HttpResponseMessage answer = client.GetAsync(url).Result;
				text = answer.Content.ReadAsStringAsync().Result;
				if(!answer.IsSuccessStatusCode)
					error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch(Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
		}

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
