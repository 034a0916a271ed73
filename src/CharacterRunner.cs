/*
 * Turns static character data and the player's character states into live, level-driven bonus
 * values for the rest of the game. Init runs once after injection. It creates one booster for each
 * booster entry of each character, sorts the boosters into building, upgrade-cost and
 * active-element groups with target predicates, and then combines each group into read-only
 * reactive products or sums. Later level changes flow through these observables without rebuilding
 * anything. Callers should read the properties, or call the lookup and aggregate methods, only
 * after Init has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Big;
using UniRx;
using UnityEngine;
using Zenject;

public class CharacterRunner
{
    #region Injections

    /// <summary>
    /// Supplies CharacterDatas; Zenject fills these fields before invoking the [Inject] Init
    /// method, which depends on both.
    /// </summary>
    [Inject] Economies economies;
    [Inject] PlayerData playerData;

    #endregion

    #region Properties

    // All boosters
    public List<CharacterBooster> CharacterBoosters;

    // Targeted boosters
    public List<TargetedCharacterBooster<BuildingState>> BuildingCharacterBoosters;
    /// <summary>
    /// Only boosters of type minusUpgradesPrice end up here, so consumers filter this list by
    /// target alone.
    /// </summary>
    public List<TargetedCharacterBooster<UpgradeType>> UpgradeCostBoosters;
    public List<TargetedCharacterBooster<ActiveElementType>> ActiveElementBoosters;

    // Active Elements
    public ReadOnlyReactiveProperty<BigDouble> ActiveElementProfitMultiplierMoose;
    public ReadOnlyReactiveProperty<BigDouble> ActiveElementProfitMultiplierPolice;
    public ReadOnlyReactiveProperty<BigDouble> ActiveElementProfitMultiplierUFO;
    public ReadOnlyReactiveProperty<int> ActiveElementCooldownMinusMoose;
    public ReadOnlyReactiveProperty<int> ActiveElementCooldownMinusPolice;
    public ReadOnlyReactiveProperty<int> ActiveElementCooldownMinusUFO;

    // Upgrades
    public ReadOnlyReactiveProperty<BigDouble> CoinUpgradeCostMultiplier;
    public ReadOnlyReactiveProperty<BigDouble> LoveUpgradeCostMultiplier;
    /// <summary>
    /// Keyed by character data id; ToDictionary throws if two character states share an id.
    /// </summary>
    public Dictionary<int, ReadOnlyReactiveProperty<BigDouble>> CharacterUpgradeCosts;

    // Xp
    public ReadOnlyReactiveProperty<float> XpMultiplier;

    #endregion

    #region Subject
    public Subject<CharacterRetirement> CharacterRetirements = new Subject<CharacterRetirement>();
    #endregion

    #region Filters
    /// <summary>
    /// The pass-all filters seed the AND chains in the parse methods, so an empty filter list
    /// yields a predicate that accepts every value.
    /// </summary>
    public static readonly Func<UpgradeType, bool> PASS_ALL_UPGRADES_FILTER = bs => true;
    public static readonly Func<UpgradeType, bool> PASS_NONE_UPGRADES_FILTER = bs => false;

    public static readonly Func<ActiveElementType, bool> PASS_ALL_ACTIVE_FILTER = bs => true;
    public static readonly Func<ActiveElementType, bool> PASS_NONE_ACTIVE_FILTER = bs => false;
    #endregion

    #region Init

    /// <summary>
    /// Every character data is expected to have a matching character state; when none matches, Find
    /// returns null and reading Level on it throws a NullReferenceException. The groups and
    /// aggregates below read CharacterBoosters, so it must be built first.
    /// </summary>
    [Inject]
    void Init()
    {
        // Create all Boosters from CharacterDatas
        CharacterBoosters = (from characterData in economies.CharacterDatas
                            from boosterData in characterData.boosterDatas
                            let characterState = playerData.CharacterStates.Find(cs => cs.data.id == characterData.id)
                            select new CharacterBooster()
                            {
                                Data = boosterData,
                                Character = characterState,
                                CurrentMultiplier = characterState.Level.Select(l => boosterData.currentMultiplier(l)).ToReadOnlyReactiveProperty()
                            }).ToList();

        // Upgrade cost also tracks Level, giving one live cost per character.
        CharacterUpgradeCosts = playerData.CharacterStates
            .ToDictionary(cs => cs.data.id, cs => cs.Level.Select(l => cs.data.upgradeCost(l)).ToReadOnlyReactiveProperty());

        // Building Boosters
        BuildingCharacterBoosters = CharacterBoosters
            .Where(cb => IsBuildingBooster(cb.Data.type))
            .Select(booster =>
            {
                return new TargetedCharacterBooster<BuildingState>()
                {
                    Booster = booster,
                    AppliesToTarget = Reward.parseFilters(string.Join("|", booster.Data.filtersRaw.Select(f => f.ToString()).ToArray()))
                };
            })
            .ToList();

        // Upgrade Cost boosters
        UpgradeCostBoosters = CharacterBoosters
            .Where(cb => cb.Data.type == CharacterBoosterType.minusUpgradesPrice)
            .Select(booster =>
            {
                return new TargetedCharacterBooster<UpgradeType>()
                {
                    Booster = booster,
                    AppliesToTarget = parseUpgradeFilters(booster.Data.filtersRaw)
                };
            })
            .ToList();

        // Active element boosters
        ActiveElementBoosters = CharacterBoosters
            .Where(cb => IsActiveElementBooster(cb.Data.type))
            .Select(booster =>
            {
                return new TargetedCharacterBooster<ActiveElementType>()
                {
                    Booster = booster,
                    AppliesToTarget = parseActiveElementFilters(booster.Data.filtersRaw)
                };
            })
            .ToList();

        // The product of all multiplyActiveReward boosters whose filter accepts Moose, or 1 when
        // none do; the Police and UFO properties follow the same pattern.
        ActiveElementProfitMultiplierMoose = AggregateMultiplier(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.multiplyActiveReward
                && b.AppliesToTarget(ActiveElementType.Moose)).ToReadOnlyReactiveProperty();

        ActiveElementProfitMultiplierPolice = AggregateMultiplier(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.multiplyActiveReward
                && b.AppliesToTarget(ActiveElementType.Police)).ToReadOnlyReactiveProperty();

        ActiveElementProfitMultiplierUFO = AggregateMultiplier(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.multiplyActiveReward
                && b.AppliesToTarget(ActiveElementType.UFO)).ToReadOnlyReactiveProperty();


        // Cooldown reductions are added rather than multiplied, giving 0 when no booster matches,
        // and the sum is converted to int.
        ActiveElementCooldownMinusMoose = AggregateAbsoluteValue(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.minusActiveElementCooldown
                && b.AppliesToTarget(ActiveElementType.Moose)).Select(m => m.ToInt()).ToReadOnlyReactiveProperty();

        ActiveElementCooldownMinusPolice = AggregateAbsoluteValue(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.minusActiveElementCooldown
                && b.AppliesToTarget(ActiveElementType.Police)).Select(m => m.ToInt()).ToReadOnlyReactiveProperty();

        ActiveElementCooldownMinusUFO = AggregateAbsoluteValue(ActiveElementBoosters,
            b => b.Booster.Data.type == CharacterBoosterType.minusActiveElementCooldown
                && b.AppliesToTarget(ActiveElementType.UFO)).Select(m => m.ToInt()).ToReadOnlyReactiveProperty();


        // Upgrade price reducers

        CoinUpgradeCostMultiplier = AggregateMultiplier(UpgradeCostBoosters, b => b.AppliesToTarget(UpgradeType.Coins)).ToReadOnlyReactiveProperty();

        // The upgrade-cost multipliers multiply every minusUpgradesPrice booster that targets
        // Coins or Love.
        LoveUpgradeCostMultiplier = AggregateMultiplier(UpgradeCostBoosters, b => b.AppliesToTarget(UpgradeType.Love)).ToReadOnlyReactiveProperty();

        // XP boosters carry no target, so this filters the full booster list by type alone and
        // converts the product to float.
        XpMultiplier = AggregateMultiplier(CharacterBoosters, b => b.Data.type == CharacterBoosterType.xpMultiplier).Select(m => m.ToFloat()).ToReadOnlyReactiveProperty();

    }

    #endregion

    #region Active Elements

    /// <summary>
    /// Returns one of the three properties built in Init; any other ActiveElementType value throws.
    /// </summary>
    public ReadOnlyReactiveProperty<int> ActiveElementCooldownMinus(ActiveElementType type)
    {
        switch (type)
        {
            case ActiveElementType.Moose: return ActiveElementCooldownMinusMoose;
            case ActiveElementType.Police: return ActiveElementCooldownMinusPolice;
            case ActiveElementType.UFO: return ActiveElementCooldownMinusUFO;
            default: throw new Exception("No multiplier for: " + type);
        }
    }


    /// <summary>
    /// Same mapping as above, but for the profit multipliers; unmapped values throw.
    /// </summary>
    public ReadOnlyReactiveProperty<BigDouble> ActiveElementMultiplier(ActiveElementType type)
    {
        switch (type)
        {
            case ActiveElementType.Moose: return ActiveElementProfitMultiplierMoose;
            case ActiveElementType.Police: return ActiveElementProfitMultiplierPolice;
            case ActiveElementType.UFO: return ActiveElementProfitMultiplierUFO;
            default: throw new Exception("No multiplier for: " + type);
        }
    }

    /// <summary>
    /// Folds the parsed filters into one AND predicate. For example, a single filter element=UFO
    /// becomes bs =&gt; true &amp;&amp; bs == UFO, so only UFO passes.
    /// </summary>
    public static Func<ActiveElementType, bool> parseActiveElementFilters(List<RawFilter> filters)
    {
        return filters.Select(f => parseActiveElementFilter(f))
            .Aggregate(PASS_ALL_ACTIVE_FILTER, (a, f) => bs => a(bs) && f(bs));
    }


    public static Func<ActiveElementType, bool> parseActiveElementFilter(RawFilter raw)
    {
        if (raw.key == "element")
        {
            // Enum.Parse is case-sensitive and throws ArgumentException if the value names no
            // ActiveElementType.
            ActiveElementType type = (ActiveElementType) Enum.Parse(typeof(ActiveElementType), raw.value);
            return upType => upType == type;
        }
        else
        {
            // An unknown key is logged and then treated as pass-all, so it leaves the combined
            // predicate unchanged instead of blocking everything.
            Debug.LogError("Invalid active element filter for reward: " + raw);
            return PASS_ALL_ACTIVE_FILTER;
        }
    }

    #endregion

    #region Upgrades

    /// <summary>
    /// Same AND fold as the active-element version, applied to UpgradeType filters.
    /// </summary>
    public static Func<UpgradeType, bool> parseUpgradeFilters(List<RawFilter> filters)
    {
        return filters.Select(f => parseUpgradeFilter(f))
            .Aggregate(PASS_ALL_UPGRADES_FILTER, (a, f) => bs => a(bs) && f(bs));
    }


    public static Func<UpgradeType, bool> parseUpgradeFilter(RawFilter raw)
    {
        if (raw.key == "type")
        {
            // Throws ArgumentException when the value is not an UpgradeType name.
            UpgradeType type = (UpgradeType)Enum.Parse(typeof(UpgradeType), raw.value);
            return upType => upType == type;
        }
        else
        {
            // An unknown key logs an error and passes all upgrades, so the booster then reduces
            // both Coins and Love costs.
            Debug.LogError("Invalid upgrade filter for reward: " + raw);
            return PASS_ALL_UPGRADES_FILTER;
        }
    }

    #endregion

    #region Generics

    /// <summary>
    /// Builds a fresh combined observable on each call for the given building state and booster
    /// type; nothing is cached.
    /// </summary>
    public IObservable<BigDouble> AggregateBuildingMultiplier(BuildingState state, CharacterBoosterType type)
    {
        return AggregateMultiplier(BuildingCharacterBoosters, boo => boo.Booster.Data.type == type && boo.AppliesToTarget(state));
    }

    /// <summary>
    /// Keeps the CurrentMultiplier streams of the boosters that pass the filter and joins them with
    /// multiplication. With no matches it returns a constant 1, the neutral multiplier, so callers
    /// always get a value.
    /// </summary>
    public IObservable<BigDouble> AggregateMultiplier(IEnumerable<CharacterBooster> boosters, Func<CharacterBooster, bool> filter)
    {
        List<IObservable<BigDouble>> multipliers = boosters
            .Where(boo => filter(boo))
            .Select(booster => booster.CurrentMultiplier.AsObservable())
            .ToList();

        if (multipliers.Count == 0)
        {
            return Observable.Return((BigDouble)1L);
        }

        return RXExt.CombineLatest(multipliers, (a, b) => a * b);
    }

    /// <summary>
    /// Targeted variant of the method above: the filter sees the wrapper with its AppliesToTarget
    /// predicate, while the multiplier is read from the wrapped Booster.
    /// </summary>
    public IObservable<BigDouble> AggregateMultiplier<A>(IEnumerable<TargetedCharacterBooster<A>> boosters, Func<TargetedCharacterBooster<A>, bool> filter)
    {
        List<IObservable<BigDouble>> multipliers = boosters
            .Where(boo => filter(boo))
            .Select(booster => booster.Booster.CurrentMultiplier.AsObservable())
            .ToList();

        if (multipliers.Count == 0)
        {
            return Observable.Return((BigDouble)1L);
        }

        return RXExt.CombineLatest(multipliers, (a, b) => a * b);
    }

    /// <summary>
    /// CurrentMultiplier is used here as an absolute amount to add, so boosters of 2 and 3 give a
    /// total of 5, and an empty selection gives 0, the neutral value for a sum.
    /// </summary>
    public IObservable<BigDouble> AggregateAbsoluteValue<A>(IEnumerable<TargetedCharacterBooster<A>> boosters, Func<TargetedCharacterBooster<A>, bool> filter)
    {
        List<IObservable<BigDouble>> multipliers = boosters
            .Where(boo => filter(boo))
            .Select(booster => booster.Booster.CurrentMultiplier.AsObservable())
            .ToList();

        if (multipliers.Count == 0)
        {
            return Observable.Return((BigDouble)0L);
        }

        return RXExt.CombineLatest(multipliers, (a, b) => a + b);
    }

    #endregion

    #region Statics


    /// <summary>
    /// Selects the boosters that go into BuildingCharacterBoosters and are targeted through
    /// Reward.parseFilters; any type not listed here is left out of that group.
    /// </summary>
    public static bool IsBuildingBooster(CharacterBoosterType type) 
    {
        switch (type)
        {
            case CharacterBoosterType.multiplyCoins:
            case CharacterBoosterType.multiplyCoinsWhilePlaying:
            case CharacterBoosterType.multiplyCoinsWhileOffline:
            case CharacterBoosterType.multiplyLove:
            case CharacterBoosterType.minusProductionTime:
            case CharacterBoosterType.removeShortage:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Only these two types enter ActiveElementBoosters; the profit and cooldown aggregates in Init
    /// then split them apart again by type.
    /// </summary>
    public static bool IsActiveElementBooster(CharacterBoosterType type)
    {
        switch (type)
        {
            case CharacterBoosterType.minusActiveElementCooldown:
            case CharacterBoosterType.multiplyActiveReward:
                return true;
            default:
                return false;
        }
    }
    #endregion
}
