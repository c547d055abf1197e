/*
 * Keeps one persistent object that links the game to the platform's social services, through Play
 * Games on Android and the Social API on every platform. Awake picks the leaderboard and
 * achievement ids for the platform. On Android, Start waits until a sign-in succeeds and then
 * loads the cloud save. PlayGamesUtility is the entry point for reports: it holds back calls made
 * in the first five seconds of a level, then sends a score or achievement unlocks chosen by report
 * kind and value. Sign-in starts from goal reports and from playgames requests made while signed
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;


public class PlayMan : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; each new instance replaces and destroys the earlier one.
    /// </summary>
    public static PlayMan _instance = null;

    private GoogleMobileAds.Api.InterstitialAd interstitial;
    public static PlayMan perform
    {
        get
        {
            // AddComponent runs Awake at once, and Awake assigns _instance, so the getter returns
            // the new component.
            if (_instance == null)
            {
                GameObject pgmObj = new GameObject("PlaygamesManager");
                pgmObj.AddComponent<PlayMan>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Counts reports that got past the startup delay; it is only logged.
    /// </summary>
    public int Counter;
    /// <summary>
    /// Set only by the Authenticate callbacks in PlayGamesUtility and playgames; LoadWhenSignedIn
    /// waits on it.
    /// </summary>
    public bool Authenticated;
    public bool Android;
    /// <summary>
    /// Ids are filled in by Awake for the current platform and passed to Social on each report.
    /// </summary>
    public string Leaderboard_goals_Id = string.Empty;
    public string Leaderboard_mvp_Id = string.Empty;

    public string Achivement_goal_1_Id = string.Empty;
    public string Achivement_goal_10_Id = string.Empty;
    public string Achivement_goal_25_Id = string.Empty;
    public string Achivement_goal_50_Id = string.Empty;
    public string Achivement_goal_100_Id = string.Empty;
    public string Achivement_goal_250_Id = string.Empty;
    public string Achivement_goal_500_Id = string.Empty;
    public string Achivement_goal_1000_Id = string.Empty;
    public string Achivement_goal_2500_Id = string.Empty;

    public string Achivement_mvp_1_Id = string.Empty;
    public string Achivement_mvp_25_Id = string.Empty;
    public string Achivement_mvp_50_Id = string.Empty;
    public string Achivement_mvp_100_Id = string.Empty;
    public string Achivement_mvp_500_Id = string.Empty;

    public string Achivement_car_1_Id = string.Empty;
    public string Achivement_car_last_Id = string.Empty;
    public string Achivement_car_all_Id = string.Empty;
    bool logged;

    //Reports
    public const string ReportGoals = "start";
    /// <summary>
    /// These report kinds are passed as the id to PlayGamesUtility, and ReportGoals is its default.
    /// </summary>
    public const string ReportCars = "reportcar";
    public const string ReportMostMvp = "reportplayedmatch";
    public const string ReportMvp = "reportmvp";

    void Awake()
    {
        print("Player server \t" + gameObject.name);
        if (_instance != null)
        {
            // The older component and its object are removed, so the newest PlayMan wins.
            Destroy(_instance.gameObject);
            Destroy(_instance);
        }
        _instance = this;
        if (Application.platform == RuntimePlatform.Android)
        {
            // The saved-games configuration is registered before any sign-in or Activate call.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            CustomLog(" #################", 1);
            PlayGamesPlatform.InitializeInstance(config);
            Android = true;
            Leaderboard_goals_Id = "YOUR_GPGS_LEADERBOARD_GOALS_ID";
            Leaderboard_mvp_Id = "YOUR_GPGS_LEADERBOARD_MVP_ID";
            Achivement_goal_1_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_1_ID";
            Achivement_goal_10_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_10_ID";
            Achivement_goal_25_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_25_ID";
            Achivement_goal_50_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_50_ID";
            Achivement_goal_100_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_100_ID";
            Achivement_goal_250_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_250_ID";
            Achivement_goal_500_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_500_ID";
            Achivement_goal_1000_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_1000_ID";
            Achivement_goal_2500_Id = "YOUR_GPGS_ACHIEVEMENT_GOAL_2500_ID";
            // This branch assigns nothing to Achivement_mvp_50_Id, so on Android it keeps its
            // empty default.
            Achivement_mvp_1_Id = "YOUR_GPGS_ACHIEVEMENT_MVP_1_ID";
            Achivement_mvp_25_Id = "YOUR_GPGS_ACHIEVEMENT_MVP_25_ID";
            Achivement_mvp_100_Id = "YOUR_GPGS_ACHIEVEMENT_MVP_100_ID";
            Achivement_mvp_500_Id = "YOUR_GPGS_ACHIEVEMENT_MVP_500_ID";
            Achivement_car_1_Id = "YOUR_GPGS_ACHIEVEMENT_CAR_1_ID";
            Achivement_car_last_Id = "YOUR_GPGS_ACHIEVEMENT_CAR_LAST_ID";
            Achivement_car_all_Id = "YOUR_GPGS_ACHIEVEMENT_CAR_ALL_ID";
        }
        else
        {
            Leaderboard_goals_Id = "YOUR_GC_LEADERBOARD_GOALS_ID";
            Leaderboard_mvp_Id = "YOUR_GC_LEADERBOARD_MVP_ID";
            Achivement_goal_1_Id = "YOUR_GC_ACHIEVEMENT_GOAL_1_ID";
            Achivement_goal_10_Id = "YOUR_GC_ACHIEVEMENT_GOAL_10_ID";
            Achivement_goal_25_Id = "YOUR_GC_ACHIEVEMENT_GOAL_25_ID";
            Achivement_goal_50_Id = "YOUR_GC_ACHIEVEMENT_GOAL_50_ID";
            Achivement_goal_100_Id = "YOUR_GC_ACHIEVEMENT_GOAL_100_ID";
            Achivement_goal_250_Id = "YOUR_GC_ACHIEVEMENT_GOAL_250_ID";
            Achivement_goal_500_Id = "YOUR_GC_ACHIEVEMENT_GOAL_500_ID";
            Achivement_goal_1000_Id = "YOUR_GC_ACHIEVEMENT_GOAL_1000_ID";
            Achivement_goal_2500_Id = "YOUR_GC_ACHIEVEMENT_GOAL_2500_ID";

            Achivement_mvp_1_Id = "YOUR_GC_ACHIEVEMENT_MVP_1_ID";
            Achivement_mvp_25_Id = "YOUR_GC_ACHIEVEMENT_MVP_25_ID";
            Achivement_mvp_50_Id = "null";
            Achivement_mvp_100_Id = "YOUR_GC_ACHIEVEMENT_MVP_100_ID";
            Achivement_mvp_500_Id = "YOUR_GC_ACHIEVEMENT_MVP_500_ID";


            Achivement_car_1_Id = "YOUR_GC_ACHIEVEMENT_CAR_1_ID";
            Achivement_car_last_Id = "YOUR_GC_ACHIEVEMENT_CAR_LAST_ID";
            Achivement_car_all_Id = "YOUR_GC_ACHIEVEMENT_CAR_ALL_ID";
        }
    }

    void Start()
    {
        // Keeps this object alive across scene loads, so _instance stays valid.
        DontDestroyOnLoad(this.gameObject);
        if (Android)
        {
            StartCoroutine(LoadWhenSignedIn());
        }
    }

    IEnumerator LoadWhenSignedIn()
    {
        CustomLog("START ME", 1);
        // Nothing in this coroutine starts sign-in, so loadgame runs only after a report or a
        // playgames call authenticates successfully.
        yield return new WaitForSeconds(5);
        CustomLog("WAIT FOR AUTHENTICATION", 1);
        yield return new WaitUntil(() => Authenticated);
        CustomLog("CALL LOADGAME", 1);
        loadgame();
    }

    IEnumerator RequestBuffer(string id, int score, int total)
    {
        // After three seconds the report goes back through PlayGamesUtility, which may buffer it
        // again; in the editor it is only logged, so it never reaches the service.
        yield return new WaitForSeconds(3);
        if (Application.isEditor)
        {
            CustomLog("Item  Reported: " + id + "  score " + score + " At " + Time.timeSinceLevelLoad + "  Applied", 1);
        }
        else
        {
            CustomLog("Item  Reported: " + id + "  score " + score + " At " + Time.timeSinceLevelLoad + "  Applied", 1);
            PlayGamesUtility(id, score, total);
        }
    }

    public void PlayGamesUtility(string id = ReportGoals, int Score = 0, int total = 0)
    {
        // Outside the first scene, or while in a room, a report from a signed-out user is dropped;
        // in the first scene outside a room it goes on and may start sign-in.
        if (Application.loadedLevel != 0 && !Social.localUser.authenticated)
        {
            return;
        }
        if (PhotonNetwork.inRoom && !Social.localUser.authenticated)
        {
            return;
        }
        // Early calls keep being retried: one made at 1 s runs again at 4 s, is still under 5 s
        // and is buffered again, then goes through at about 7 s.
        if (Time.timeSinceLevelLoad < 5 || Application.isEditor)
        {
            CustomLog("PGU " + id + " score" + Score + " At" + Time.timeSinceLevelLoad + "Added To Buffer!", 2);
            StartCoroutine(RequestBuffer(id, Score, total));
        }
        else
        {
            Counter++;
            CustomLog(Counter + "", 1);
            if (id == ReportGoals)
            {
                if (Android)
                {
                    // On Android, Play Games is activated as the Social platform on every goal
                    // report before signing in.
                    PlayGamesPlatform.DebugLogEnabled = true;
                    PlayGamesPlatform.Activate();
                }

                // Authenticate answers through a callback, so the authenticated check below may
                // still see the state from before this sign-in.
                Social.localUser.Authenticate((bool success) =>
                {
					if (success)
                    {
						CustomLog("Authentication Success!!", 1);
						Authenticated = true;
					}
					else
                    {
						Authenticated = false;
						CustomLog("Authentication Failed!!", 2);
					}
                });
                int goals = Score;


                if (Social.localUser.authenticated)
                {
                    if (Score > 0)
                    { 
						// The leaderboard receives the goal count passed in this call.
						Social.ReportScore(goals, Leaderboard_goals_Id, (bool success) =>
					     {
							// CustomLog always returns true. logged only lets the conditional stand
							// as a statement.
							logged = success ? CustomLog("ledearboard score :: " + goals, 1) : CustomLog("ledearboard score  failed", 2);
						});


						// Every goal achievement up to the count is reported at 100 percent: 30
						// goals unlock the 1, 10 and 25 goal achievements.
						if (goals >= 1)
						{
							Social.ReportProgress(Achivement_goal_1_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score First", 1) : CustomLog("score First failed", 2);
							});
						}

						if (goals >= 10)
						{
							Social.ReportProgress(Achivement_goal_10_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 10", 1) : CustomLog("score 10 failed", 2);
							});
						}

						if (goals >= 25)
						{
							Social.ReportProgress(Achivement_goal_25_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 25", 1) : CustomLog("score 25 failed", 2);
							});
						}

						if (goals >= 50)
						{
							Social.ReportProgress(Achivement_goal_50_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 50", 1) : CustomLog("score 50 failed", 2);
							});
						}

						if (goals >= 100)
						{
							Social.ReportProgress(Achivement_goal_100_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 100", 1) : CustomLog("score 100 failed", 2);
							});
						}

						if (goals >= 250)
						{
							Social.ReportProgress(Achivement_goal_250_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 250", 1) : CustomLog("score 250 failed", 2);
							});
						}

						if (goals >= 500)
						{
							Social.ReportProgress(Achivement_goal_500_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 500", 1) : CustomLog("score 500 failed", 2);
							});
						}

						if (goals >= 1000)
						{
							Social.ReportProgress(Achivement_goal_1000_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 1000", 1) : CustomLog("score 1000 failed", 2);
							});
						}
						if (goals >= 2500)
						{
							Social.ReportProgress(Achivement_goal_2500_Id, 100.0f, (bool success) =>
							{
								logged = success ? CustomLog("score 2500", 1) : CustomLog("score 2500 failed", 2);
							});
						}
                    }
				}
			}
			else if (id == ReportMvp)
			{

				// Score 0 unlocks the first MVP achievement. The higher thresholds use >=, so 60
				// reports the 25 and 50 ones but not the first.
				if (Score == 0)
				{
					Social.ReportProgress(Achivement_mvp_1_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("best player award", 1) : CustomLog("best player award failed!", 2);
					});
				}
				if (Score >= 25)
				{
					Social.ReportProgress(Achivement_mvp_25_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("best player award", 1) : CustomLog("best player award failed!", 2);
					});
				}
				if (Score >= 50)
				{
					Social.ReportProgress(Achivement_mvp_50_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("best player award", 1) : CustomLog("best player award failed!", 2);
					});
				}
				if (Score >= 100)
				{
					Social.ReportProgress(Achivement_mvp_100_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("best player award", 1) : CustomLog("best player award failed!", 2);
					});
				}
				if (Score >= 500)
				{
					Social.ReportProgress(Achivement_mvp_500_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("best player award", 1) : CustomLog("best player award failed!", 2);
					});
				}
			}
			else if (id == ReportMostMvp)
			{
				// This kind sends a leaderboard score and no achievement.
				Social.ReportScore(Score, Leaderboard_mvp_Id, (bool success) =>
				{
					logged = success ? CustomLog("ledearboard score :: " + Score, 1) : CustomLog("ledearboard score  failed", 2);
				});
			}
			else if (id == ReportCars)
			{

				// Example: Score 5 with total 5 unlocks the first-car and all-cars achievements;
				// the last-car one needs Score to be exactly 100.
				if (Score >0)
				{
					Social.ReportProgress(Achivement_car_1_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("Buy A Car", 1) : CustomLog("Buy A Car Error!", 2);
					});
				}
				if (Score == 100)
				{
					Social.ReportProgress(Achivement_car_last_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("Buy A last Car", 1) : CustomLog("Buy A last Car Error", 2);
					});
				}

				// Score > 1 keeps a total of 1 from unlocking the all-cars achievement.
				if (Score == total && Score>1)
				{
					Social.ReportProgress(Achivement_car_all_Id, 100.0f, (bool success) =>
					{
						logged = success ? CustomLog("Buy A last Car", 1) : CustomLog("Buy A last Car Error", 2);
					});
				}
			}
		}
	}



	public  void playgames (string request) {
		print ("Viking " + AndroidHelper.GetCurrentApplicationSignature ());
		if (Social.localUser.authenticated)
		{
			// Accepted requests are "leader", "achive", "save" and "load"; any other string does
			// nothing.
			if (request == "leader")
			{
				Social.ShowLeaderboardUI ();
			}
			else if (request == "achive")
			{
				Social.ShowAchievementsUI ();
			}
			else if (request == "save")
			{
				savegame ();
			}
			else if (request == "load")
			{
                GPG_CloudSaveSystem.Instance.showUI();
			}
		}
		else
		{
			// While signed out, every request only starts sign-in and is not repeated after it
			// succeeds.
			Social.localUser.Authenticate((bool success) =>
            {
				if (success)
                {
					CustomLog("Authentication Success!!", 1);
					Authenticated = true;
				}
                else
                {
					Authenticated = false;
					CustomLog("Authentication Failed!!", 2);
				}
			});
		}
	}

	/// <summary>
	/// Type 1 logs normally, type 2 logs an error, and any other type prints nothing.
	/// </summary>
	bool CustomLog(string log, int type = 1)
    {

		if (type == 1)
        {
			Debug.Log("(Viking) " + log);
		}
        else if (type == 2)
        {
			Debug.LogError("(Viking) " + log);
		}
		return true;
	}


    public void savegame()
    {
		if (Android)
        {
			// Uploads the stored "GameData" string, or an encrypted default record when none is
			// stored.
			GPG_CloudSaveSystem.Instance.saveString = PlayerPrefs.GetString("GameData", ObvaTro.AesEncryptor.Encrypt("Nobbie,0,0,0,0,0,0,0,0"));
			GPG_CloudSaveSystem.Instance.SaveToCloud();
		}

	}


public void loadgame()
    {
		// Inside a room the local data is uploaded instead of downloaded; a cloud load happens
		// only on Android outside a room.
		if (PhotonNetwork.inRoom)
        {
			GPG_CloudSaveSystem.Instance.saveString = PlayerPrefs.GetString("GameData", ObvaTro.AesEncryptor.Encrypt("Nobbie,0,0,0,0,0,0,0,0"));
			GPG_CloudSaveSystem.Instance.SaveToCloud ();
		}
        else if (Android)
        {
			GPG_CloudSaveSystem.Instance.LoadFromCloud ();
		}
	}

	public  void OnSucessfullyLoadedData(string CloudData)
	{
		// Overwrites the local "GameData" with the given cloud string before calling ReLoadGame on
		// NetworkManager.
		PlayerPrefs.SetString("GameData", CloudData);
        NetworkManager.Instance.ReLoadGame();
	}
}
