/*
 * Turns Config/characters rows into characters and their boosters. CharacterData receives the rows
 * grouped by character id, takes the cost columns from the first row and builds one
 * CharacterBoosterData per row. The levels live in CharacterState, and CharacterBooster with
 * TargetedCharacterBooster link a booster to a character and to a target test. RawFilter and
 * Reward turn "key:value|key:value" cells into tests on a BuildingState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Big;
using UniRx;
using UnityEngine;

/// <summary>A character of Config/characters: one row per booster, the cost columns repeated on each.</summary>
public class CharacterData
{
    public int id;
    public List<CharacterBoosterData> boosterDatas;
    private double cost, costGrowth;

    /// <summary>
    /// The columns are 0 id, 1 cost, 2 cost growth, 3 booster type, 4 filters, 5 value and 6
    /// per-level step. A group from GroupBy always has at least one row, so First() has a row to
    /// read.
    /// </summary>
    public CharacterData(IGrouping<int, string[]> rows)
    {
        id = rows.Key;
        cost = double.Parse(rows.First()[1]);
        costGrowth = double.Parse(rows.First()[2]);
        boosterDatas = rows.Select(r => new CharacterBoosterData(r)).ToList();
    }

    public BigDouble upgradeCost(int level)
    {
        // Cost grows geometrically: with cost 100 and growth 1.5, level 0 costs 100 and level 2
        // costs 100 * 2.25 = 225. The power is computed in double before the result becomes a
        // BigDouble.
        return cost * Math.Pow(costGrowth, level);
    }
}

public class CharacterBoosterData
{
    public CharacterBoosterType type;
    public List<RawFilter> filtersRaw;
    private double value, perLevel;

    public CharacterBoosterData(string[] row)
    {
        // Enum.Parse is case-sensitive and throws unless column 3 holds an exact
        // CharacterBoosterType name.
        type = (CharacterBoosterType)Enum.Parse(typeof(CharacterBoosterType), row[3]);
        filtersRaw = RawFilter.parse(row.Length > 4 ? row[4] : "");
        value = double.Parse(row[5]);
        perLevel = double.Parse(row[6]);
    }

    /// <summary>At level 0 (not hired) the neutral value: 0 for a cooldown minus, which adds up, else 1.</summary>
    public BigDouble currentMultiplier(int level)
    {
        if (level == 0) return type == CharacterBoosterType.minusActiveElementCooldown ? 0 : 1;
        // Level 1 gives value, and each further level adds perLevel. With value 2 and perLevel
        // 0.5, level 3 gives 2 + 0.5 * 2 = 3.
        return value + perLevel * (level - 1);
    }
}

public class CharacterState
{
    public CharacterData data;
    public ReactiveProperty<int> Level = new ReactiveProperty<int>(0);
}

public class CharacterBooster
{
    public CharacterBoosterData Data;
    public CharacterState Character;
    public ReadOnlyReactiveProperty<BigDouble> CurrentMultiplier;
}

public class TargetedCharacterBooster<T>
{
    public CharacterBooster Booster;
    public Func<T, bool> AppliesToTarget;
}

public enum CharacterBoosterType
{
    multiplyCoins,
    multiplyCoinsWhilePlaying,
    multiplyCoinsWhileOffline,
    multiplyLove,
    minusProductionTime,
    removeShortage,
    minusUpgradesPrice,
    minusActiveElementCooldown,
    multiplyActiveReward,
    xpMultiplier,
}

public enum ActiveElementType
{
    Moose,
    Police,
    UFO,
}

public class CharacterRetirement
{
}

public class RawFilter
{
    public string key;
    public string value;

    /// <summary>"key:value|key:value" to its filters; an empty cell gives none.</summary>
    public static List<RawFilter> parse(string cell)
    {
        // Empty segments are dropped, so "" or "a:1||" yields no empty filters. A segment without
        // a colon gets an empty value, and "id:a:b" keeps only "a" as its value.
        return cell.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(f => f.Split(':'))
            .Select(kv => new RawFilter { key = kv[0], value = kv.Length > 1 ? kv[1] : "" })
            .ToList();
    }

    public override string ToString()
    {
        return key + ":" + value;
    }
}

public static class Reward
{
    /// <summary>"key:value|key:value" on a building's id, category or rarity, ANDed; an unknown key is logged and passes all.</summary>
    public static Func<BuildingState, bool> parseFilters(string filters)
    {
        // The seed accepts every building, so an empty filter string matches all buildings. Each
        // filter wraps the previous ones, and they are tested in list order, stopping at the first
        // that fails.
        return RawFilter.parse(filters).Select(parseFilter)
            .Aggregate((Func<BuildingState, bool>)(bs => true), (a, f) => bs => a(bs) && f(bs));
    }

    static Func<BuildingState, bool> parseFilter(RawFilter raw)
    {
        switch (raw.key)
        {
            case "id": return bs => bs.Building.id == raw.value;
            case "category":
                // The category and rarity are parsed once, when the filters are parsed, so a bad
                // value throws then rather than when a building is tested.
                int category = int.Parse(raw.value);
                return bs => bs.Building.category == category;
            case "rarity":
                var rarity = (Rarity)Enum.Parse(typeof(Rarity), raw.value);
                return bs => bs.Building.Rarity == rarity;
            default:
                Debug.LogError("Invalid building filter for reward: " + raw);
                return bs => true;
        }
    }
}
