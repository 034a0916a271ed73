/*
 * Defines Chartboost click errors, level types and status bar behaviour.
 */
namespace ChartboostSDK {
    public enum CBClickError {
        UriInvalid,
        UriUnrecognized,
        AgeGateFailure,
        Internal,
    }

    public enum CBLevelType {
        /// <summary>
        /// Numbering starts at 1, so CURRENT_AREA is 2, OTHER_NONSEQUENTIAL is 5, and 0 names no
        /// member.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA,
        CHARACTER_LEVEL,
        OTHER_SEQUENTIAL,
        OTHER_NONSEQUENTIAL,
    }

    public enum CBStatusBarBehavior {
        Ignore,
        RespectButtons,
        Respect,
    }
}
