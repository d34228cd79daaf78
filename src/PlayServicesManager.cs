using UnityEngine;

/// <summary>
/// Achievements and leaderboards through Social. Reports are only sent while the player is
/// signed in.
/// </summary>
public class PlayServicesManager
{
	public static void UnlockAchievement(string achievementId)
	{
		if (!Social.localUser.authenticated)
			return;
		Social.ReportProgress(achievementId, 100.0, (bool success) => {
			Debug.Log("Achievement " + achievementId + " unlocked: " + success);
		});
	}

	public static void SubmitScore(int score, string leaderboardId)
	{
		if (!Social.localUser.authenticated)
			return;
		Social.ReportScore(score, leaderboardId, (bool success) => {
			Debug.Log("Score " + score + " sent to " + leaderboardId + ": " + success);
		});
	}

	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public static void ShowAchievement()
	{
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// The same check and achievement as the store's gun purchase: guns 2 to 10 owned (gun 1 is
	/// always owned).
	/// </summary>
	public static void AllGunsUnlockedAchievementCheck()
	{
		for (int id = 2; id <= 10; id++)
		{
			if (!PreferenceManager.getIsGunUnLocked(id))
				return;
		}
		UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
	}
}
