/*
 * Interface whose loadPlayerStats takes an API client and a force-reload flag and returns a
 * pending player-stats result.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats {
		PendingResult < Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject > loadPlayerStats (GoogleApiClient apiClient, bool forceReload);
    }
}
