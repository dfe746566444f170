/*
 * Submits the saved death and victory totals to two leaderboards and opens the leaderboard screen,
 * but only when the local user is signed in; otherwise the button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class GooglePlayManager : MonoBehaviour
{
    public void OnclickLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(SaveManger.instance.TotalDeath, "LEADERBOARD_MOST_DEATHS_ID", (bool success) => { });
            Social.ReportScore(SaveManger.instance.TotalVictories, "LEADERBOARD_MOST_VICTORIES_ID", (bool success) => { });
            Social.ShowLeaderboardUI();
        }
    }
}
