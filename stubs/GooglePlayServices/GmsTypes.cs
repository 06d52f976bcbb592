/*
 * Stand-in for the Google Play services Java bindings (not rebuilt): the types that the game's
 * Com.Google.Android.Gms files name. Nothing calls their members.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R> where R : Result
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public Common.Api.Status getStatus() => new Common.Api.Status();

        public PlayerStats getPlayerStats() => new PlayerStats();
    }
}
