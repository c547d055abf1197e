/*
 * Stores one string, saveString, in a single Google Play Games saved game and reads it back.
 * SaveToCloud and LoadFromCloud both open the same save name and resolve conflicts by longest
 * playtime. The shared m_saving flag tells SavedGameOpened whether to commit saveString as UTF-8
 * bytes or to read the bytes back. A successful read passes through ProcessCloudData, FromBytes
 * and MergeWith, which replaces saveString and hands it to
 * PlayMan.perform.OnSucessfullyLoadedData. Each call casts Social.Active to PlayGamesPlatform, so
 * that platform must already be active.
 */
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GPG_CloudSaveSystem
{
    
    /// <summary>
    /// Instance creates this on first access and returns the same object after that.
    /// </summary>
    private static GPG_CloudSaveSystem _instance;

   
    /// <summary>
    /// SavedGameOpened reads this flag to choose between commit (true) and read (false).
    /// </summary>
    private bool m_saving;
    // Time.realtimeSinceStartup at the last save; the time played since is added to the saved game's.
    private float m_playedSince;
    private static string m_saveName = "game_save_name";
    /// <summary>
    /// Holds the whole payload: SaveToCloud commits it as it is, and a non-empty loaded string
    /// replaces it.
    /// </summary>
    public string saveString = string.Empty;
    public static GPG_CloudSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                
                _instance = new GPG_CloudSaveSystem();
            }
            return _instance;
        }
    }
    private bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    void ProcessCloudData(byte[] cloudData)
    {
        if (cloudData == null)
        {
            Debug.Log("No data saved to the cloud yet...");
            return;
        }

        Debug.Log("Decoding cloud data from bytes.");
        string stringData = FromBytes(cloudData);

        Debug.Log("Merging with existing game progress.");
        MergeWith(stringData);
        
    }

    public void LoadFromCloud()
    {
        Debug.Log("Loading game progress from the cloud.");
        // The flag is set here and set again in the callback, so the branch taken in
        // SavedGameOpened matches this request even if SaveToCloud ran while the open was pending.
        m_saving = false;

        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
            m_saveName,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) => { m_saving = false; SavedGameOpened(status, game); });
    }
    public void SaveToCloud()
    {
        // Without sign-in nothing is opened; only a log line is written.
        if (Authenticated)
        {
            Debug.Log("Saving progress to the cloud... filename: " + m_saveName);
            m_saving = true;

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                m_saveName,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                (status, game) => { m_saving = true; SavedGameOpened(status, game); });
        }
        else
        {
            
            Debug.Log("Not authenticated!");
        }
    }

    private void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (m_saving)
            {
                // save
                byte[] data = ToBytes();

                var builder = new SavedGameMetadataUpdate.Builder();
                // Adds the seconds since the last save to the save's stored playtime: a stored 10
                // minutes, with realtimeSinceStartup at 300 and m_playedSince at 120, gives 13
                // minutes. m_playedSince starts at 0, so the first save in a session counts all
                // the time since startup.
                var updatedMetadata = builder.WithUpdatedPlayedTime(game.TotalTimePlayed + TimeSpan.FromSeconds(Time.realtimeSinceStartup - m_playedSince)).Build();
                // Moves the baseline so that the next save adds only the time played after this
                // one.
                m_playedSince = Time.realtimeSinceStartup;
                
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(
                    game,
                    updatedMetadata,
                    data,
                    SavedGameWritten);
            }
            else
            {
                // load
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(
                    game,
                    SavedGameLoaded);
            }            
        }
        else
        {
            Debug.LogWarning("Error opening game: " + status);
            
        }
    }

    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);
            ProcessCloudData(data);
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Game " + game.Description + " written");
        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
        }
    }

    void MergeWith(string other)
    {
        // An empty loaded string leaves saveString and the game state unchanged.
        if (other != string.Empty)
        {
            saveString = other;
            Debug.Log("Loaded From Cloud! ");
            PlayMan.perform.OnSucessfullyLoadedData(saveString);
        }
        else
        {
            Debug.Log("Loaded save string doesn't have any content");
        }

    }

    byte[] ToBytes()
    {
        // convert current game progress to bytes
        byte[] gameSaveString = Encoding.UTF8.GetBytes(saveString);

        Debug.Log("*Data Saved To Cloud* ");
        return gameSaveString;
    }

    string FromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);

    }

    //These Methods are used to show the save UI
    public void showUI()
    {
        Debug.Log("(viking) Show Ui)");
        ShowSaveSystemUI(Social.localUser, (status, game) => { });
    }

    private void ShowSaveSystemUI(
       ILocalUser user,
       System.Action<SelectUIStatus, ISavedGameMetadata> callback)
    {
        // The picker shows up to three saves and lets the user create or delete them.
        uint maxShowing = 3;
        bool creationEnabled = true;
        bool deletionEnabled = true;

        var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (savedGameClient != null)
        {
            savedGameClient.ShowSelectSavedGameUI(user.userName + "'s saves",
                maxShowing,
                creationEnabled,
                deletionEnabled,
                (status, saveGame) =>
                {
                    // Any result other than a picked save calls PlayMan.perform.loadgame() and
                    // skips the callback; showUI passes a callback that does nothing.
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        PlayMan.perform.loadgame();
                        return;
                    }

                    if (callback != null)
                    {
                        callback(status, saveGame);
                    }
                });
        }
        else
        {
            UnityEngine.Debug.LogError("Save Game client is null...");
        }
    }
}
