// Stand-in for Unity's Social API and Play Games: a sign-in stand-in that signs in a local player and keeps what is reported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The player signed in to the games service.
	/// </summary>
	public class LocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName { get; internal set; } = "";

		/// <summary>
		/// Signs in the local player and calls back with true at once.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			userName = "Player";
			callback?.Invoke(true);
		}
	}

	/// <summary>
	/// The games service: achievements and leaderboards. A report needs a signed-in player,
	/// else it fails; the best value per id is kept.
	/// </summary>
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		/// <summary>
		/// Achievement id to progress (100 = unlocked).
		/// </summary>
		public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		/// <summary>
		/// Leaderboard id to best score.
		/// </summary>
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static LocalUser localUser => user;

		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Progress[id] = Progress.TryGetValue(id, out double old) ? Math.Max(old, progress) : progress;
			}
			callback?.Invoke(user.authenticated);
		}

		public static void ReportScore(long score, string id, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Scores[id] = Scores.TryGetValue(id, out long old) ? Math.Max(old, score) : score;
			}
			callback?.Invoke(user.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Console.Out.WriteLine("Leaderboards: " + Scores.Count);
			foreach (KeyValuePair<string, long> pair in Scores)
			{
				Console.Out.WriteLine("  " + pair.Key + ": " + pair.Value);
			}
		}

		public static void ShowAchievementsUI()
		{
			Console.Out.WriteLine("Achievements: " + Progress.Count);
			foreach (KeyValuePair<string, double> pair in Progress)
			{
				Console.Out.WriteLine("  " + pair.Key + ": " + pair.Value + "%");
			}
		}

		/// <summary>
		/// Signs out and forgets every report (for tests).
		/// </summary>
		internal static void Reset()
		{
			user.authenticated = false;
			user.userName = "";
			Progress.Clear();
			Scores.Clear();
		}
	}
}

namespace GooglePlayGames
{
	/// <summary>
	/// Play Games as the social platform; Activate only marks it active.
	/// </summary>
	public class PlayGamesPlatform
	{
		public static bool active { get; private set; }

		public static void Activate()
		{
			active = true;
		}
	}
}
