// Stand-in for the Unity engine's Social API (sign-in, achievements, leaderboards): the user signs in at once, reports are logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: sign-in requested, signed in");
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
		}

		static readonly LocalUser s_User = new LocalUser();
		static readonly Dictionary<string, Achievement> s_Achievements = new Dictionary<string, Achievement>();

		public static ILocalUser localUser { get { return s_User; } }

		// Answers the achievements reported so far.
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Debug.Log("Social: load achievements");
			if (callback != null) callback(new List<IAchievement>(s_Achievements.Values).ToArray());
		}

		/// <summary>
		/// The callback always gets true here, while in Unity it tells whether the platform
		/// accepted the report.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: report progress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			Achievement a;
			if (!s_Achievements.TryGetValue(achievementID, out a)) s_Achievements[achievementID] = a = new Achievement { id = achievementID };
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			if (callback != null) callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social: report score " + score + " to " + board);
			if (callback != null) callback(true);
		}

		/// <summary>
		/// These only log, while Unity opens the platform's achievements or leaderboard screen.
		/// </summary>
		public static void ShowAchievementsUI() { Debug.Log("Social: show achievements"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social: show leaderboard"); }
	}
}
