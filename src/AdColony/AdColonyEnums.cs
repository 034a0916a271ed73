/*
 * Defines AdColony SDK option values: audience metadata for education, gender and marital status,
 * plus ad orientation, zone kind and in-app-purchase engagement point. All number their members
 * from 0 by position, so in each metadata enum Unknown is both 0 and the default value.
 */
namespace AdColony {
    public enum AdMetadataEducationLevelType {
        Unknown,
        GradeSchool,
        SomeHighSchool,
        HighSchool,
        SomeCollege,
        AssociateDegree,
        BachelorDegree,
        GraduateDegree,
    }

    public enum AdMetadataGenderType {
        Unknown,
        Male,
        Female,
    }

    public enum AdMetadataMaritalStatusType {
        Unknown,
        Single,
        Married,
    }

    public enum AdOrientationType {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll,
    }

    public enum AdZoneType {
        AdColonyZoneTypeInterstitial,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative,
    }

    public enum AdsIAPEngagementType {
        AdColonyIAPEngagementEndCard,
        AdColonyIAPEngagementOverlay,
    }
}
