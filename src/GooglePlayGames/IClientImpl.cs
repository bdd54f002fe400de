/*
 * Declares the platform-specific client operations. These are creating a token client, with a
 * reset flag, and setting where popups appear for a native API client pointer. The interface also
 * fetches player stats asynchronously through a status-code callback and builds a native platform
 * configuration from a client configuration.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        void GetPlayerStats(IntPtr apiClientPtr,
                            Action<CommonStatusCodes, PlayerStats> callback);

        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);
    }
}
