// Stand-in for the App42 cloud SDK and its leaderboard server, not the SDK: no server is reached.
// Scores are kept and ranked in a file in Application.persistentDataPath, and each answer comes on
// a later frame through the engine stand-in's frame loop, as a network answer would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public interface App42CallBack
	{
		void OnSuccess(object response);
		void OnException(Exception e);
	}

	public class ServiceAPI
	{
		public ServiceAPI(string apiKey, string secretKey) { }
		public ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.user
{
	/// <summary>The game uses this namespace by a using only.</summary>
	class UserService { }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
	public class Game
	{
		readonly string name;
		readonly IList<Score> scores;
		internal Game(string name, IList<Score> scores) { this.name = name; this.scores = scores; }
		public string GetName() => name;
		public string GetDescription() => "";
		public IList<Score> GetScoreList() => scores;

		public class Score
		{
			internal string id, user, game, rank = "";
			internal double value;
			public string GetScoreId() => id;
			public string GetUserName() => user;
			public double GetValue() => value;
			public string GetRank() => rank;
		}
	}

	public class ScoreBoardService
	{
		static string File => Path.Combine(Application.persistentDataPath, "scores.txt");

		static List<Game.Score> Read()
		{
			if (!System.IO.File.Exists(File))
				return new List<Game.Score>();
			return System.IO.File.ReadAllLines(File).Select(l => l.Split('\t'))
				.Select(f => new Game.Score { id = f[0], game = f[1], user = f[2], value = double.Parse(f[3]) }).ToList();
		}

		static void Write(List<Game.Score> scores)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, scores.Select(s => string.Join("\t", s.id, s.game, s.user, s.value)));
		}

		/// <summary>Each user's best score in the game, highest first, with its rank.</summary>
		static List<Game.Score> Board(string gameName)
		{
			var best = Read().Where(s => s.game == gameName).GroupBy(s => s.user).Select(g => g.OrderByDescending(s => s.value).First());
			return best.OrderByDescending(s => s.value).Select((s, i) => { s.rank = (i + 1).ToString(); return s; }).ToList();
		}

		/// <summary>Answers on the next frame; no score found is answered as the server's "not found".</summary>
		static void Answer(string gameName, IEnumerable<Game.Score> found, App42CallBack callBack, string missing)
		{
			var scores = found.ToList();
			Engine.Later(() =>
			{
				if (scores.Count == 0)
					callBack.OnException(new Exception("App42 not found: " + missing));
				else
					callBack.OnSuccess(new Game(gameName, scores));
			});
		}

		public void SaveUserScore(string gameName, string userName, double score, App42CallBack callBack)
		{
			var all = Read();
			var saved = new Game.Score { id = Guid.NewGuid().ToString("N"), game = gameName, user = userName, value = score };
			all.Add(saved);
			Write(all);
			Answer(gameName, new[] { saved }, callBack, userName);
		}

		public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
		{
			Answer(gameName, Board(gameName).Where(s => s.user == userName), callBack, "user " + userName);
		}

		public void GetTopNRankings(string gameName, int max, App42CallBack callBack)
		{
			Answer(gameName, Board(gameName).Take(max), callBack, "scores of " + gameName);
		}

		public void EditScoreValueById(string scoreId, double value, App42CallBack callBack)
		{
			var all = Read();
			var edited = all.Where(s => s.id == scoreId).ToList();
			edited.ForEach(s => s.value = value);
			Write(all);
			Answer(edited.FirstOrDefault()?.game, edited, callBack, "score " + scoreId);
		}
	}
}
