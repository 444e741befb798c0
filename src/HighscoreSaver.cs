/*
 * Sends scores to a web server and reads highscores and trophy values back through Unity
 * coroutines, each started on the caller's MonoBehaviour by a public method. Results return by
 * SendMessage: OnHighscorePosted after a post, OnHighscoreLoaded with a list of Highscore, or
 * OnTrophiesLoaded with a list of floats. Posts carry a SHA1 hash of name, score and a shared key.
 * The daily flag switches requests between two score tables, and dates travel as year, month and
 * day followed by "000000".
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;

using MiniJSON;
using Assets.GalvaTix.scripts;


public static class HighscoreSaver
{
	/// <summary>
	/// Every field stays a string as read from the server; error and empty states appear as one
	/// entry whose name holds a message and whose other fields are empty.
	/// </summary>
	public struct Highscore
	{
		public string percentage;
		public string time;
		public string name;
		public string score;
		
		public Highscore(string name, string score = "", string time = "", string percentage = "")
		{
			this.name = name;
			this.score = score;
			this.time = time;
			this.percentage = percentage;
		}
	}
	
	// constants
	private const string SECRET_KEY = "YOUR_SECRET_KEY";
	private const string ADD_SCORE_URL = "http://www.highscores.example/highscoresaver/savehighscores.php?";
	private const string GET_SCORE_URL = "http://www.highscores.example/highscoresaver/gethighscores.php?";
	private const string GET_TROPHIES_URL = "http://www.highscores.example/highscoresaver/gettrophies.php?";
	private const string SQL_SCORE_TABLE = "clementine";
	private const string SQL_SCORE_TABLE_DAILY = "clementinedaily";
	private const string UPDATE_GAMES_URL = "http://www.highscores.example/highscoresaver/updategamestats.php?";
	
	/// <summary>
	/// Produces 40 lowercase hex characters, two per digest byte, so byte 10 becomes "0a".
	/// </summary>
	static string GetSha1Hash (string input)
	{
		var sha = new SHA1Managed();
		var textData = Encoding.UTF8.GetBytes (input);
		var hash = sha.ComputeHash (textData);
		var hashedValue = new StringBuilder ();
		for(int i = 0; i < hash.Length; i++){
			hashedValue.Append (hash[i].ToString ("x2"));
		}
		return hashedValue.ToString ();
	}

	/// <summary>
	/// With the submission settings key present, no request is made but OnHighscorePosted is still
	/// sent, so callers see the same callback either way.
	/// </summary>
	public static void PostScore(MonoBehaviour script, string name, string score, bool daily)
	{
		if(PlayerPrefs.HasKey(Constants.PLAYER_PREVS_SETTINGS_SUBMISSION))
		{
			script.SendMessage("OnHighscorePosted");
			return;
		}
		script.StartCoroutine(serverPostRequest(name, score, script, daily));
	}
	
	static IEnumerator serverPostRequest(string name, string score, MonoBehaviour script, bool daily)
	{
		// The server can recompute this from name, score and the shared key to check that the pair
		// matches.
		string hash = GetSha1Hash(name + score + SECRET_KEY);
		string table = SQL_SCORE_TABLE;
		DateTime t = DateTime.Now;
		
		if(daily)
		{
			table = SQL_SCORE_TABLE_DAILY;
			// Subtracting the elapsed hours, minutes and seconds lands at the start of today; only
			// the date part reaches the URL.
			t = t.Subtract(new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second));
		}
		else
		{
			// DayOfWeek counts from Sunday as 0, so a Wednesday (3) steps back three days to
			// Sunday and a Sunday stays put.
			t = t.Subtract(TimeSpan.FromDays((int)t.DayOfWeek));
		}
		
		string url = random(ADD_SCORE_URL) + "name=" + WWW.EscapeURL(name) + "&score=" + score
			 + "&hash=" + hash + "&table=" + table + "&time=" + getDateString(t) +"000000";
		WWW hs_post = new WWW(url);
		Debug.Log("Server post request to " + url);
		yield return hs_post;
		// A failed post is only logged; OnHighscorePosted is not sent.
		if (hs_post.error != null)
		{
			Debug.Log("There was an error posting the high score: " + hs_post.error + " | ");
		}
		else if(hs_post.isDone)
		{
			Debug.Log("Done! " + hs_post.text);
			script.SendMessage("OnHighscorePosted");
		}
	}
	
	static IEnumerator serverUpdateRequest(MonoBehaviour script)
	{
		string hash = GetSha1Hash(SECRET_KEY);
		string table = SQL_SCORE_TABLE;
		
		// The table comes from the loaded scene rather than from a parameter.
		if(Application.loadedLevel == Constants.SCENE_DAILY)
		{
			table = SQL_SCORE_TABLE_DAILY;
		}
		
		WWW hs_get = new WWW(random(UPDATE_GAMES_URL) + "table=" + table +"&hash="+hash);
		float timeelapsed = 0.0f;
		// Frame time accumulates toward a 10 second limit before the result is examined.
		while (!hs_get.isDone)
		{
			timeelapsed += Time.deltaTime;
			if(timeelapsed > 10.0f)
				break;
			yield return hs_get;
		}
		if (hs_get.error != null)
		{
			Debug.Log("There was an error getting the high score: " + hs_get.error);
		}
		
		if(hs_get.isDone)
		{
			
		}
	}
	
	/// <summary>
	/// Pads month and day to two digits, so month 3 and day 5 give "03" and "05" after the unpadded
	/// year.
	/// </summary>
	static string getDateString(DateTime t)
	{
		string day;
		string month;
		if(t.Day<10)
			day = "0" + t.Day;
		else
			day = t.Day + "";
		if(t.Month<10)
			month = "0" + t.Month;
		else
			month = t.Month + "";
		return t.Year + month + day;
	}
	
	static IEnumerator serverGetRequest(MonoBehaviour script, TimeSpan time, bool daily)
	{
		List<Highscore> hslist = new List<Highscore>();
		DateTime t = DateTime.Now;
		
		// The cutoff date sent is today minus the requested span, e.g. seven days back for
		// TimeSpan.FromDays(7).
		t = t.Subtract(time);
		
		String table = SQL_SCORE_TABLE;
		if(daily)
		{
			table = SQL_SCORE_TABLE_DAILY;
		}
		string url = random(GET_SCORE_URL) + "table=" + table + "&limit=100000&time=" + getDateString(t)+"000000";
		Debug.Log("request url: "+url);
		WWW hs_get = new WWW(url);
		float timeelapsed = 0.0f;
		while (!hs_get.isDone)
		{
			timeelapsed += Time.deltaTime;
			if(timeelapsed > 10.0f)
				break;
			yield return hs_get;
		}
		// The error entry stays in the list even if later steps add more entries.
		if (!string.IsNullOrEmpty(hs_get.error))
		{
			Debug.Log("There was an error getting the high score: " + hs_get.error);
			hslist.Add(new Highscore("Error connecting to server"));
		}
		
		if(hs_get.isDone)
		{
			
			// The server's no-entries reply is recognised only by this exact text.
			if(hs_get.text == "{ error: \"No entries found.\" }")
			{
				Debug.Log("no entries");
				hslist.Add(new Highscore("No highscores yet"));
			}
			else
			{
				Debug.LogWarning("Received " + hs_get.text);

				if(!hs_get.text.Equals(String.Empty))
				{
					// Expects a JSON object whose values are objects with name, score, time and
					// percentage; prefixing "" turns null values into empty strings.
					var dict = (IDictionary)Json.Deserialize(hs_get.text);
				
					try
					{
					
					foreach(IDictionary value in dict.Values)
					{
						Highscore h = new Highscore(""+value["name"], "" + value["score"], "" + value["time"], "" + value["percentage"]);
						hslist.Add(h);
					}
				}
				catch(Exception e)
				{
					// Entries added before the failure are kept, followed by a placeholder.
					Debug.LogException(e);
					hslist.Add(new Highscore("No highscores yet"));
				}
				}
				else if(string.IsNullOrEmpty(hs_get.error))
				{
					// An empty body with no error is still reported as a connection problem.
					hslist.Add(new Highscore("Error connecting to server"));
				}
			}
			// Sent only when the request completed, so a request that has not finished produces no
			// callback.
			script.SendMessage("OnHighscoreLoaded", hslist);
		}
	}
	
	public static void LoadScores(MonoBehaviour script, TimeSpan time, bool daily = false)
	{
		script.StartCoroutine(serverGetRequest(script, time, daily));
	}
	
	public static void updateGameStats(MonoBehaviour script)
	{
		script.StartCoroutine(serverUpdateRequest(script));
	}
	
	public static void GetTrophies(MonoBehaviour script, string playerId)
	{
		script.StartCoroutine(serverTrophyRequest(script, playerId));
	}
	
	/// <summary>
	/// The reply is a JSON array of numeric strings, parsed with the invariant culture so "1.5"
	/// reads alike under every locale.
	/// </summary>
	static IEnumerator serverTrophyRequest(MonoBehaviour script, string playerId)
	{
		WWW hs_get = new WWW(random(GET_TROPHIES_URL) + "player=" +
			playerId);
		List<float> responseList = new List<float>();
		float timeelapsed = 0.0f;
		while (!hs_get.isDone)
		{
			timeelapsed += Time.deltaTime;
			if(timeelapsed > 10.0f)
				break;
			yield return hs_get;
		}
		if (!string.IsNullOrEmpty(hs_get.error))
		{
			Debug.Log("There was an error getting the high score: " + hs_get.error);
			// -1 marks a connection failure; 0 marks no entries or unreadable data.
			responseList.Add(-1.0f);
		}
		
		if(hs_get.isDone)
		{
			if(hs_get.text == "{ error: \"No entries found.\" }")
			{
				Debug.Log("no entries");
				responseList.Add(0.0f);
			}
			else
			{
				Debug.LogWarning("Received " + hs_get.text);
				if(!hs_get.text.Equals(String.Empty))
				{
					var list = (IList)Json.Deserialize(hs_get.text);
					
					try
					{
					for(int i = 0; i < list.Count; i++)
					{
						responseList.Add(Single.Parse((string)(list[i]), CultureInfo.InvariantCulture));
					}
					}
					catch(Exception e)
					{
						Debug.LogException(e);
						responseList.Add(0.0f);
					}
				}
				else if(string.IsNullOrEmpty(hs_get.error))
				{
					responseList.Add(-1.0f);
				}
				
			}
			script.SendMessage("OnTrophiesLoaded", responseList);
		}
	}
	private static string random(string r)
	{
		// The 12-hour clock time down to microseconds makes consecutive URLs differ; the trailing
		// "&" lets the next parameter follow directly.
		return r + "random=" + DateTime.Now.ToString("hhmmssffffff") + "&";
	}
}
