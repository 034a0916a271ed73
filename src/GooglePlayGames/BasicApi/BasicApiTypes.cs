/*
 * Declares Play Games value types and contracts: data source choices, popup gravity, leaderboard
 * options, video capture states, event visibility, an events client, match and invitation
 * delegates, and nearby-connection listeners. Several enums start at 1 or -1 rather than 0, which
 * decides what an uninitialized value holds.
 */
namespace GooglePlayGames.BasicApi {
    public enum DataSource {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }

    /// <summary>
    /// Explicit values match the constants of Android's Gravity class rather than running from 0.
    /// </summary>
    public enum Gravity {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    /// <summary>
    /// Starts at 1, so Social is 2 and default(LeaderboardCollection), 0, names no member.
    /// </summary>
    public enum LeaderboardCollection {
        Public = 1,
        Social,
    }

    public enum LeaderboardStart {
        TopScores = 1,
        PlayerCentered,
    }

    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly,
        AllTime,
    }

    /// <summary>
    /// File is 0, so an unset VideoCaptureMode reads as File rather than Unknown.
    /// </summary>
    public enum VideoCaptureMode {
        Unknown = -1,
        File,
        Stream,
    }

    /// <summary>
    /// Shown is pinned to 1, leaving 0 unnamed. Started, Stopped and Dismissed follow as 2, 3 and
    /// 4.
    /// </summary>
    public enum VideoCaptureOverlayState {
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed,
    }

    /// <summary>
    /// With Unknown at -1, SD is 0, HD is 1, XHD is 2 and FullHD is 3.
    /// </summary>
    public enum VideoQualityLevel {
        Unknown = -1,
        SD,
        HD,
        XHD,
        FullHD,
    }
}

namespace GooglePlayGames.BasicApi.Events {
    public enum EventVisibility {
        Hidden = 1,
        Revealed,
    }

    public interface IEventsClient {
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, System.Collections.Generic.List<IEvent>> callback);
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);
        /// <summary>
        /// Steps are a uint, so an increment can never be negative.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer {
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Nearby {
    public interface IDiscoveryListener {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);
        void OnEndpointLost(string lostEndpointId);
    }

    public interface IMessageListener {
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

    public enum InitializationStatus {
        Success,
        VersionUpdateRequired,
        InternalError,
    }
}
