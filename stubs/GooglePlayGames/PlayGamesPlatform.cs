// Stands in for the Play Games plug-in's PlayGamesPlatform: a social platform whose sign-in succeeds and
// which keeps scores and achievements as the default platform does, plus the saved-games client.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        /// <summary>Host-facing: what the player does in the saved-game selection UI.</summary>
        public static SelectUIStatus SelectUIAnswer = SelectUIStatus.SavedGameSelected;

        public static bool DebugLogEnabled { get; set; }

        readonly ISavedGameClient savedGame;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            savedGame = configuration.SavedGamesEnabled ? new SavedGameStore(localUser) : null;
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); }
        }

        /// <summary>Null when the configuration did not enable saved games.</summary>
        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }
    }
}
