/*
 * Internal platform hooks the play-games client relies on: fetching player stats through a native
 * client pointer, setting popup gravity, creating a token client, and building a platform
 * configuration from the client configuration.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.OurUtils;
using Types = GooglePlayGames.Native.Cwrapper.Types;
using Status = GooglePlayGames.Native.Cwrapper.CommonErrorStatus;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        /// <summary>
        /// The stats arrive asynchronously through the callback together with a status code, not as
        /// a return value.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            System.Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        TokenClient CreateTokenClient(bool reset);

        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);
    }
}
