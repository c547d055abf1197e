using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using ObvaTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayServicesTests : TestBase
{
    static void Load()
    {
        SceneManager.LoadScene("menu");
        Host.Step(1);
    }

    // M10: a request while signed out only signs in; a goal report near the load waits, then reaches
    // the board and the achievements up to its count; "leader" and "achive" show them.
    [Fact]
    public void GoalReportsReachTheBoardAndAchievementsByThreshold()
    {
        Load();
        PlayMan.perform.playgames("leader");
        Assert.True(PlayMan.perform.Authenticated);
        Assert.DoesNotContain("Leaderboards:", Output);
        PlayMan.perform.PlayGamesUtility(PlayMan.ReportGoals, 30);
        Host.Step(5);
        Assert.Contains("Added To Buffer!", Output);
        Assert.DoesNotContain("ledearboard score", Output);
        Host.Step(2);
        PlayMan.perform.playgames("leader");
        PlayMan.perform.playgames("achive");
        Assert.Contains("Leaderboard YOUR_GC_LEADERBOARD_GOALS_ID = 30", Output);
        Assert.Contains("Achievements: 3", Output);
        Assert.Contains("Achievement YOUR_GC_ACHIEVEMENT_GOAL_25_ID = 100%", Output);
        Assert.DoesNotContain("GOAL_50_ID", Output);
    }

    // M10: on Android the profile saved to the cloud comes back into "GameData" and its car is taken.
    [Fact]
    public void CloudSaveThenLoadBringsTheProfileBack()
    {
        Application.platform = RuntimePlatform.Android;
        string profile = "Pro,4,0,0,0,0,0,0,0";
        PlayerPrefs.SetString("GameData", AesEncryptor.Encrypt(profile));
        Load();
        Host.Step(12);
        Assert.Contains("Loaded save string doesn't have any content", Output);
        PlayMan.perform.playgames("save");
        PlayerPrefs.SetString("GameData", AesEncryptor.Encrypt("Nobbie,1,0,0,0,0,0,0,0"));
        NetworkManager.Instance.ReLoadGame();
        PlayGamesPlatform.SelectUIAnswer = SelectUIStatus.UserClosedUI;
        PlayMan.perform.playgames("load");
        Assert.Equal(profile, AesEncryptor.Decrypt(PlayerPrefs.GetString("GameData")));
        Assert.Equal(4, NetworkManager.Instance.tmpSelectedCar);
    }

    // M10 rule: each save adds the time played since the last, so conflicts can keep the longest play.
    [Fact]
    public void CloudSaveAddsThePlayedTime()
    {
        Application.platform = RuntimePlatform.Android;
        Load();
        Host.Step(12);
        PlayMan.perform.playgames("save");
        TimeSpan first = PlayedTime();
        Host.Step(10);
        PlayMan.perform.playgames("save");
        Assert.Equal(10, (PlayedTime() - first).TotalSeconds, 1);
    }

    static TimeSpan PlayedTime()
    {
        TimeSpan played = TimeSpan.Zero;
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("game_save_name", DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => played = game.TotalTimePlayed);
        return played;
    }
}
