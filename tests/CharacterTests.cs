/*
 * Checks how the levels of characters in player data feed the multipliers, cost factors and
 * cooldown cuts the character runner exposes. It also checks how filter cells parse into
 * predicates over upgrade types, active elements and building states. The first fact changes
 * levels through player data and reads the runner's reactive values, which follow each change. The
 * second calls only the static parse methods, so the scene the constructor boots goes unused
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Big;
using UniRx;
using Xunit;
using Zenject;

public class CharacterTests : EngineTest
{
    readonly DiContainer game;
    public CharacterTests() => game = Scene.Boot().Container;

    /// <summary>
    /// Returns the value the source hands over while Subscribe runs, or NaN if none arrives then,
    /// so it suits only sources that give their current value at once.
    /// </summary>
    static float Latest(IObservable<BigDouble> source)
    {
        float value = float.NaN;
        source.Subscribe(v => value = v.ToFloat());
        return value;
    }

    [Fact]
    public void LevelsUpdateTheMultipliersTheirBoostersTarget()
    {
        var runner = game.Resolve<CharacterRunner>();
        var player = game.Resolve<PlayerData>();
        // Sets the level of the one character with that id; Single throws if the id matches none
        // or several, and the building lookup below works the same way.
        Action<int, int> level = (id, l) => player.CharacterStates.Single(c => c.data.id == id).Level.Value = l;
        Func<string, BuildingState> building = id => player.BuildingStates.Single(b => b.Building.id == id);
        // Held as reactive properties so the later asserts see these multipliers after each level
        // change.
        var lemonadeCoins = runner.AggregateBuildingMultiplier(building("Bsns_Lemonade_"), CharacterBoosterType.multiplyCoins).ToReadOnlyReactiveProperty();
        var farmCoins = runner.AggregateBuildingMultiplier(building("Bsns_Farm_"), CharacterBoosterType.multiplyCoins).ToReadOnlyReactiveProperty();
        Assert.Equal(1f, lemonadeCoins.Value.ToFloat());
        Assert.Equal(0, runner.ActiveElementCooldownMinus(ActiveElementType.Moose).Value);

        // Levelling characters 1, 2, 3 and 34 to 1 gives lemonade a coin multiplier of 6 and the
        // farm 3; these four are the only characters this test changes.
        foreach (var id in new[] { 1, 2, 3, 34 }) level(id, 1);
        Assert.Equal(6f, lemonadeCoins.Value.ToFloat());
        Assert.Equal(3f, farmCoins.Value.ToFloat());
        level(1, 2);
        Assert.Equal(7.5f, lemonadeCoins.Value.ToFloat());
        Assert.Equal(225, runner.CharacterUpgradeCosts[1].Value.ToInt());
        Assert.Equal(0.85f, runner.CoinUpgradeCostMultiplier.Value.ToFloat(), 4);
        Assert.Equal(0.8f, runner.LoveUpgradeCostMultiplier.Value.ToFloat(), 4);
        Assert.Equal(1.2f, runner.XpMultiplier.Value, 4);
        // Love boosts reach the bakery at 1.5 but not lemonade, and nothing here removes shortage
        // for lemonade, so those two read the neutral 1.
        Assert.Equal(1.5f, Latest(runner.AggregateBuildingMultiplier(building("Bsns_Bakery_"), CharacterBoosterType.multiplyLove)));
        Assert.Equal(1f, Latest(runner.AggregateBuildingMultiplier(building("Bsns_Lemonade_"), CharacterBoosterType.multiplyLove)));
        Assert.Equal(1f, Latest(runner.AggregateBuildingMultiplier(building("Bsns_Lemonade_"), CharacterBoosterType.removeShortage)));
        // Both arrays follow the declaration order of ActiveElementType.
        Assert.Equal(new[] { 2f, 1f, 1f }, Enum.GetValues(typeof(ActiveElementType)).Cast<ActiveElementType>().Select(e => runner.ActiveElementMultiplier(e).Value.ToFloat()));
        Assert.Equal(new[] { 15, 10, 10 }, Enum.GetValues(typeof(ActiveElementType)).Cast<ActiveElementType>().Select(e => runner.ActiveElementCooldownMinus(e).Value));
        // Moose had a cut of 0 before any levelling, so the 10 left after character 2 drops to 0
        // comes from characters 1, 3 and 34, and character 2 was what gave Moose its ×2.
        level(2, 0);
        Assert.Equal(10, runner.ActiveElementCooldownMinus(ActiveElementType.Moose).Value);
        Assert.Equal(1f, runner.ActiveElementMultiplier(ActiveElementType.Moose).Value.ToFloat());
    }

    /// <summary>
    /// Turns a filter cell into the parsed list the CharacterRunner parse methods take;
    /// Reward.parseFilters below takes the cell text itself.
    /// </summary>
    static List<RawFilter> Filters(string cell) => RawFilter.parse(cell);

    [Fact]
    public void FiltersMatchTheirValueAndTogether()
    {
        // An empty cell or a key these parsers don't read, such as kind, matches everything, while
        // a read key with a value outside its enum throws.
        var coins = CharacterRunner.parseUpgradeFilters(Filters("type:Coins"));
        Assert.True(coins(UpgradeType.Coins));
        Assert.False(coins(UpgradeType.Love));
        Assert.True(CharacterRunner.parseUpgradeFilters(Filters("")).Invoke(UpgradeType.Love));
        Assert.True(CharacterRunner.parseUpgradeFilters(Filters("kind:Coins")).Invoke(UpgradeType.Love));
        Assert.ThrowsAny<ArgumentException>(() => CharacterRunner.parseUpgradeFilters(Filters("type:Gold")));

        var moose = CharacterRunner.parseActiveElementFilters(Filters("element:Moose"));
        Assert.True(moose(ActiveElementType.Moose));
        Assert.False(moose(ActiveElementType.UFO));
        // Filters joined by | must all match, so Moose together with UFO matches nothing.
        Assert.False(CharacterRunner.parseActiveElementFilters(Filters("element:Moose|element:UFO")).Invoke(ActiveElementType.UFO));
        Assert.True(CharacterRunner.parseActiveElementFilters(Filters("colour:red")).Invoke(ActiveElementType.UFO));
        Assert.ThrowsAny<ArgumentException>(() => CharacterRunner.parseActiveElementFilters(Filters("element:Dragon")));

        // Builds a building state carrying only the id, category and rarity that the reward
        // filters test.
        Func<string, int, Rarity, BuildingState> state = (id, category, rarity) => new BuildingState { Building = new Building { id = id, category = category, Rarity = rarity } };
        // The same rule holds for rewards: category 1 and rarity Rare must both hold.
        var rareShop = Reward.parseFilters("category:1|rarity:Rare");
        Assert.True(rareShop(state("a", 1, Rarity.Rare)));
        Assert.False(rareShop(state("a", 1, Rarity.Common)));
        Assert.False(rareShop(state("a", 2, Rarity.Rare)));
        Assert.True(Reward.parseFilters("id:a")(state("a", 2, Rarity.Rare)));
        Assert.False(Reward.parseFilters("id:a")(state("b", 2, Rarity.Rare)));
        Assert.True(Reward.parseFilters("")(state("b", 2, Rarity.Rare)));
        Assert.True(Reward.parseFilters("colour:red")(state("b", 2, Rarity.Rare)));
        Assert.ThrowsAny<ArgumentException>(() => Reward.parseFilters("rarity:Shiny"));
    }
}
