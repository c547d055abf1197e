// Stands in for the Play Games plug-in's saved-games API: each saved game is a file named after it under
// Application.persistentDataPath/SavedGames, so a save and a later load meet, across restarts too; its
// played time is kept in SavedGames/PlayedTime. One store, so no conflicts arise.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }

    public interface ISavedGameMetadata
    {
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            TimeSpan? playedTime;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    /// <summary>The saved-games client; it needs a signed-in user, and its callbacks run at once.</summary>
    class SavedGameStore : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Path;
            public string Description { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }

        static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedGames"); }
        }

        readonly ILocalUser user;

        public SavedGameStore(ILocalUser user)
        {
            this.user = user;
        }

        bool SignedIn
        {
            get { return user.authenticated; }
        }

        static string PlayedTimePath(string path)
        {
            return Path.Combine(Folder, "PlayedTime", Path.GetFileName(path));
        }

        static Metadata Open(string path)
        {
            string played = PlayedTimePath(path);
            return new Metadata { Path = path, Description = System.IO.Path.GetFileName(path),
                TotalTimePlayed = File.Exists(played) ? TimeSpan.FromTicks(long.Parse(File.ReadAllText(played))) : TimeSpan.Zero };
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and the conflict strategy are ignored in this stub, and any file
            // name is accepted, unlike the plug-in, which answers BadInputError for a name it does
            // not allow.
            if (!SignedIn)
                callback(SavedGameRequestStatus.AuthenticationError, null);
            else
                callback(SavedGameRequestStatus.Success, Open(Path.Combine(Folder, filename)));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // Neither sign-in nor an open saved game is checked in this stub; the plug-in answers
            // BadInputError for metadata that is not open.
            Metadata game = (Metadata)metadata;
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(game.Path, updatedBinaryData);
            if (updateForMetadata.UpdatedPlayedTime.HasValue)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PlayedTimePath(game.Path)));
                File.WriteAllText(PlayedTimePath(game.Path), updateForMetadata.UpdatedPlayedTime.Value.Ticks.ToString());
            }
            callback(SavedGameRequestStatus.Success, game);
        }

        /// <summary>A saved game never written reads as no bytes.</summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = ((Metadata)metadata).Path;
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        /// <summary>Answers with the host's SelectUIAnswer; a selection is the newest saved game.</summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Debug.Log(uiTitle);
            // The display limit and the create and delete flags are ignored and no UI is shown,
            // unlike the plug-in, which lets the player pick among the saved games.
            if (!SignedIn)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            Metadata newest = null;
            if (Directory.Exists(Folder))
            {
                foreach (string path in Directory.GetFiles(Folder))
                {
                    if (newest == null || File.GetLastWriteTimeUtc(path) > File.GetLastWriteTimeUtc(newest.Path))
                        newest = Open(path);
                }
            }
            SelectUIStatus answer = PlayGamesPlatform.SelectUIAnswer;
            callback(answer, answer == SelectUIStatus.SavedGameSelected ? newest : null);
        }
    }
}
