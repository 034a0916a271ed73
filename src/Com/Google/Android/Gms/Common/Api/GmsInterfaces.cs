/*
 * Declares Google Play services style interfaces: a result that exposes a Status, a callback typed
 * to such results, and a stats API that returns a pending player-stats result.
 */
namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }

    /// <summary>
    /// The R : Result constraint means any result passed to onResult exposes getStatus.
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        void onResult(R result);
    }
}

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
        PlayerStats getPlayerStats();
    }
}
