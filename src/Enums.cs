/// <summary>
/// Declares shared enumerations for the game's income and XP sources, menus and popups, news
/// events, player goals, rewards, suitcases, sync and tutorials, with no behaviour of their own.
/// Every enum here except NewsEventType numbers its members implicitly from 0 by position.
/// Inserting, removing or reordering a member therefore changes the integer value of every member
/// after it, which matters wherever these values are stored or compared as numbers.
/// </summary>
public enum IncomeType {
    DEBUG,
    SUITCASE,
    GIFT,
    IAP,
    UPGRADE,
    TUTORIAL,
    GAMEPLAY,
    ADS,
    SHARE,
    DAILY,
}

/// <summary>
/// Positions fix the values here. For example, None is 0, AdFailed is 11 and TaxBreaks is 13.
/// </summary>
public enum Menu {
    None,
    StructureSelect,
    Construct,
    Power,
    ReplaceStructures,
    Population,
    CrossPromo,
    TownUpgrades,
    AdSkipped,
    AdNotAvailable,
    AdNoNetwork,
    AdFailed,
    /// <summary>
    /// Holds value 12. Removing it would make TaxBreaks 12 instead of 13 and shift every later
    /// entry down by one.
    /// </summary>
    GenericError_OBSOLETE,
    TaxBreaks,
    TaxBreaksSuccessfull,
    Carnival,
    LoveInfo,
    IAPShop,
    BlueprintOffers,
    SuitcasePurchase,
    BundleOffer,
    CarnivalEvent,
    ReviewPopup,
    ThankYouPopup,
    CarnivalSuccessfull,
    NotEnoughGems,
    SuitcaseInfo,
    SuitcaseOpening,
    WelcomeBackPopup,
    BlockingPopUp,
    FacebookConnect,
    PlayerGoals,
    TutorialConstructMilestone,
    TutorialPowerMilestone,
    TutorialLoveUpgrade,
    TutorialFirstShortage,
    TutorialFirstBriefcase,
    TutorialFinished,
    MailboxPopup,
    BriefcasePopup,
    CollectionView,
    StructureVisualUpgrade,
    NewStructureView,
    AndroidQuitPopup,
    EmptySequencePopup,
    CloudSyncPopup,
    GemBoosterShop_OBSOLETE,
    SettingsPopup,
    TutorialOverlay,
    BundlePopup,
    GemPurchaseThankYouPopup,
    NewsEventsPopup,
    MenuSelector,
    VIPCollection,
    NewUpdate,
    PrestigeNewCity,
    PrestigeEpicLocation,
    DailyRewardsPopup,
    PiggyBankPopup,
    DailyRewardIAP,
    FarmGranted,
    AdFailedVintra,
    CraftVipGranted,
}

public enum NewsEventType {
    /// <summary>
    /// Any (-2) and None (-1) sit below the real events, which start at 0 with
    /// DoubleSuitcaseFromAd.
    /// </summary>
    Any = -2,
    None = -1,
    DoubleSuitcaseFromAd = 0,
    RareBlueprints,
    LegendaryBlueprints,
    GemPackDeals,
    UFOs,
    ExtraXpFromSwipesEtc,
    GemBoosterDeals,
    DailyTriple,
    Moose,
    Police,
    TopUpDeliveries,
    BonusBuilding,
    /// <summary>
    /// Follows the last event, so its value is 12, the number of events from 0 through
    /// BonusBuilding. A new event placed above it keeps that count right.
    /// </summary>
    NumEvents,
}

public enum PlayerGoalTaskType {
    /// <summary>
    /// None (0) and Never (1) are separate values.
    /// </summary>
    None,
    Never,
    Profits,
    Build,
    BestConstructionMilestone,
    BestPowerMilestone,
    Taxbreaks,
    PowerUnlocks,
    ShortageCleared,
    CoinUpgrade,
    Carnival,
    Facebook,
    SuitcaseOpen,
    ReplaceBuilding,
    LoveUpgrade,
    LoveUntilPrestige,
    LovePrestigeMenu,
    LovePrestige,
    VipMenu,
    VipUnlock,
    Skip,
}

public enum PlayerXpSource {
    PowerMilestone,
    ConstructMilestone,
    CoinUpgrade,
    LoveUpgrade,
    GemBooster,
    AdWatched,
    SuitcasePurchaseCoins,
    SuitcasePurchaseGems,
    SuitcaseOpened,
    StructureReplaced,
    ProfitsCollected,
    FriendInvited,
    Custom,
}

public enum RewardType {
    BlueprintCommon,
    BlueprintRare,
    BlueprintLegendary,
    FirstBlueprintCommon,
    FirstBlueprintRare,
    FirstBlueprintLegendary,
    addToGems,
    multiplyLove,
    multiplyCoins,
    addToExp,
    addToHours,
    addToDays,
    multiplyGlobal,
    addToSuitcases,
    addToSilverSuitcases,
    addToGoldenSuitcases,
    deliveriesMultiplier,
    addToCarnivalRewards,
    suitcaseFromAdChanceTo,
    UniqueBlueprintLegendary,
    multiplyCoinRate,
    addToKeys,
    addToDiamondSuitcases,
    openBlueprintToGold,
    openAllDailyRewards,
}

public enum SuitcaseSource {
    Ads,
    Collects,
    Prestiges,
    Gift,
}

public enum SyncSource {
    LOCAL,
    CLOUD,
}

public enum TimeSyncStatus {
    NotSynced,
    Synced,
}

public enum TutorialSetActiveOp {
    Equals,
    GreaterOrEq,
    Greater,
}

public enum UpgradeType {
    Coins,
    Love,
}

public enum VPCHALLENGE {
    Correct,
    Incorrect,
    Available,
    NotAvailable,
}

public enum VPCINIT {
    Success,
    Failed,
}
