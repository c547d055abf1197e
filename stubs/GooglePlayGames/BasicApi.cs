// Stands in for the Play Games plug-in's client configuration and data source.
namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public struct PlayGamesClientConfiguration
    {
        public bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = savedGames };
            }
        }
    }
}
