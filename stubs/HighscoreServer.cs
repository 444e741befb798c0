// Stand-in for the game's highscore server (not rebuilt): answers HighscoreSaver's four requests
// from what was posted to it, kept in memory. Hand its Handle to WWW.handler. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

public class HighscoreServer
{
	private const string NO_ENTRIES = "{ error: \"No entries found.\" }";
	private const string DAILY_TABLE = "clementinedaily";

	private class Entry { public string name; public int score; public long time; }

	private Dictionary<string, List<Entry>> tables = new Dictionary<string, List<Entry>>();
	private Dictionary<string, int> games = new Dictionary<string, int>();

	public int GamesPlayed(string table) { int n; games.TryGetValue(table, out n); return n; }

	public string Handle(string url)
	{
		Uri uri = new Uri(url);
		Dictionary<string, string> query = uri.Query.TrimStart('?').Split('&').Where(p => p.Contains('='))
			.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
		string table;
		query.TryGetValue("table", out table);
		switch (uri.Segments.Last()) {
			case "savehighscores.php":
				entries(table).Add(new Entry { name = query["name"], score = int.Parse(query["score"]), time = long.Parse(query["time"]) });
				return string.Empty;
			case "gethighscores.php":
				long since = long.Parse(query["time"]);
				List<Entry> found = entries(table).Where(e => e.time >= since).ToList();
				if (found.Count == 0) return NO_ENTRIES;
				Dictionary<string, Dictionary<string, string>> answer = new Dictionary<string, Dictionary<string, string>>();
				foreach (Entry e in found.OrderByDescending(e => e.score).Take(int.Parse(query["limit"])))
					answer["" + answer.Count] = new Dictionary<string, string> {
						{ "name", e.name }, { "score", "" + e.score }, { "time", "" + e.time }, { "percentage", percentage(e, found) } };
				return JsonSerializer.Serialize(answer);
			case "gettrophies.php":
				List<Entry> daily = entries(DAILY_TABLE);
				List<string> mine = daily.Where(e => e.name.StartsWith(query["player"] + "|"))
					.Select(e => percentage(e, daily.Where(o => o.time == e.time).ToList())).ToList();
				return mine.Count == 0 ? NO_ENTRIES : JsonSerializer.Serialize(mine);
			case "updategamestats.php":
				games[table] = GamesPlayed(table) + 1;
				return string.Empty;
		}
		return string.Empty;
	}

	private List<Entry> entries(string table)
	{
		if (!tables.ContainsKey(table)) tables[table] = new List<Entry>();
		return tables[table];
	}

	// The share of the entries scoring at or below this one, as a decimal fraction.
	private static string percentage(Entry e, List<Entry> among)
	{
		return ((double)among.Count(o => o.score <= e.score) / among.Count).ToString("0.####", CultureInfo.InvariantCulture);
	}
}
