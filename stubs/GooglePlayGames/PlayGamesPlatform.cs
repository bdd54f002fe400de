// Stand-in for the Play Games plug-in's sign-in and saved games. Sign-in succeeds only when
// PlayGamesPlatform.Account names an account (set from the PLAY_GAMES_ACCOUNT environment
// variable, or by a test); saved games are byte files per account under the data folder. Answers
// come a frame later, as the service's do.
using System;
using System.IO;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        /// <summary>The account that signs in; null or empty: sign-in is refused.</summary>
        public static string Account { get; set; } = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build())); }
        }

        readonly LocalUser user = new LocalUser();
        readonly SavedGameClient savedGames;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            savedGames = configuration.SavedGamesEnabled ? new SavedGameClient(user) : null;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(configuration); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }
        public ISavedGameClient SavedGame { get { return savedGames; } }

        internal class LocalUser : ILocalUser
        {
            internal string account;
            public bool authenticated { get { return account != null; } }

            public void Authenticate(Action<bool> callback)
            {
                account = string.IsNullOrEmpty(Account) ? null : Account;
                if (DebugLogEnabled) Debug.Log("PlayGames: sign-in " + (authenticated ? "as " + account : "refused"));
                var result = authenticated;
                EngineHost.Later(() => callback(result));
            }
        }

        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get; set; }
            public double PlayedMinutes { get; set; }
            public TimeSpan TotalTimePlayed { get { return TimeSpan.FromMinutes(PlayedMinutes); } }
        }

        class SavedGameClient : ISavedGameClient
        {
            readonly LocalUser user;
            internal SavedGameClient(LocalUser user) { this.user = user; }

            string PathOf(string filename)
            {
                return Path.Combine(Application.persistentDataPath, "PlayGames", user.account, filename);
            }

            /// <summary>
            /// source and resolutionStrategy are ignored in this stub, which keeps one file per
            /// name and never meets a conflict; the plug-in applies the strategy to choose between
            /// conflicting saves.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!user.authenticated)
                {
                    EngineHost.Later(() => callback(SavedGameRequestStatus.AuthenticationError, null));
                    return;
                }
                var path = PathOf(filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!File.Exists(path + ".bin")) File.WriteAllBytes(path + ".bin", new byte[0]);
                var metadata = File.Exists(path + ".json") ? JsonSerializer.Deserialize<Metadata>(File.ReadAllText(path + ".json")) : new Metadata { Filename = filename };
                metadata.IsOpen = true;
                EngineHost.Later(() => callback(SavedGameRequestStatus.Success, metadata));
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                var status = !user.authenticated ? SavedGameRequestStatus.AuthenticationError : !metadata.IsOpen ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
                var data = status == SavedGameRequestStatus.Success ? File.ReadAllBytes(PathOf(metadata.Filename) + ".bin") : null;
                EngineHost.Later(() => completedCallback(status, data));
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!user.authenticated || !metadata.IsOpen)
                {
                    EngineHost.Later(() => callback(user.authenticated ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.AuthenticationError, null));
                    return;
                }
                var saved = (Metadata)metadata;
                saved.IsOpen = false;
                if (updateForMetadata.UpdatedDescription != null) saved.Description = updateForMetadata.UpdatedDescription;
                if (updateForMetadata.UpdatedPlayedTime.HasValue) saved.PlayedMinutes = updateForMetadata.UpdatedPlayedTime.Value.TotalMinutes;
                var path = PathOf(saved.Filename);
                File.WriteAllBytes(path + ".bin", updatedBinaryData);
                File.WriteAllText(path + ".json", JsonSerializer.Serialize(saved));
                EngineHost.Later(() => callback(SavedGameRequestStatus.Success, saved));
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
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

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { SavedGamesEnabled = savedGames }; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only three statuses exist in this stub; the plug-in's enum also has TimeoutError (-1) and
    /// InternalError (-2).
    /// </summary>
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

    /// <summary>
    /// Only UseLongestPlaytime exists here; the plug-in also offers strategies such as
    /// UseMostRecentlySaved and UseManual.
    /// </summary>
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    /// <summary>
    /// The plug-in's interface also has Description, CoverImageURL and LastModifiedTimestamp; this
    /// stub exposes only these three members.
    /// </summary>
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime }; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
