using System;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The store's services: per-level leaderboards (Level.leaderboard_id), the leaderboard and achievement screens.
/// </summary>
public class StoreController : MonoBehaviour
{
    public static StoreController sc;

    // False while a rank is being fetched; LevelOverlay.Close sets it, so a late answer is dropped.
    public bool got_rank;

    private void Awake()
    {
        sc = this;
        Social.localUser.Authenticate(success => print("Store sign-in: " + success));
    }

    /// <summary>
    /// Fills "#rank" and "Top N%" (the share of players ranked at or above the player) from the level's
    /// leaderboard; times are reported in milliseconds, so lower is better. "-" when the player has no score.
    /// </summary>
    public void GetRank(Level level, TextMeshProUGUI rank, TextMeshProUGUI percentage)
    {
        got_rank = false;
        Social.LoadScores(level.leaderboard_id, scores =>
        {
            if (got_rank)
            {
                return;
            }
            got_rank = true;

            IScore mine = Array.Find(scores, s => s.userID == Social.localUser.id);
            if (mine == null)
            {
                rank.text = "-";
                percentage.text = "-";
                return;
            }
            rank.text = "#" + mine.rank;
            percentage.text = "Top " + (int)Math.Ceiling(100.0 * mine.rank / scores.Length) + "%";
        });
    }

    /// <summary>
    /// Unity's Social API opens the leaderboard screen without picking a board; the board is printed.
    /// </summary>
    public void OpenLeaderBoard(Level level)
    {
        print("Opening leaderboard " + level.leaderboard_id);
        Social.ShowLeaderboardUI();
    }

    public void OpenLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void OpenAcheievementUI()
    {
        Social.ShowAchievementsUI();
    }
}
