/*
 * Declares the per-platform hooks the Play Games client relies on: building a platform
 * configuration and a token client, loading player stats through a native API client pointer, and
 * placing popups by Gravity.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
    using GooglePlayGames.Native.PInvoke;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(System.IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);
    }
}
