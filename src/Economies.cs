/*
 * Loads the Resources/Config tables once, in the constructor; Rows skips each table's header row.
 * The rows of the characters table are grouped by their id column, so the several rows of one
 * character become one CharacterData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Big;

/// <summary>The game's tables from Resources/Config, each with a header row.</summary>
public class Economies
{
    public List<Building> Buildings;
    public List<BuildingEconomy> BuildingEconomies;
    public List<PlayerGoal> PlayerGoals;
    public List<CharacterData> CharacterDatas;

    public Economies()
    {
        Buildings = Rows("buildings").Select(r => new Building {
            id = r[0],
            category = int.Parse(r[1]),
            economyID = r[2],
            Rarity = (Rarity)Enum.Parse(typeof(Rarity), r[3])
        }).ToList();
        BuildingEconomies = Rows("economies").Select(r => new BuildingEconomy {
            economyID = r[0],
            structureCost = r.asCustom(1, v => (BigDouble)double.Parse(v), _ => 0),
            fullRoundLength = r.asLong(2, _ => TimeSpan.TicksPerSecond)
        }).ToList();
        PlayerGoals = Rows("goals").Select(r => new PlayerGoal { ID = r[0] }).ToList();
        CharacterDatas = Rows("characters").GroupBy(r => int.Parse(r[0])).Select(g => new CharacterData(g)).ToList();
    }

    static IEnumerable<string[]> Rows(string name) => TSVParser.parser.parseResource(name).Skip(1);
}

public class BuildingEconomy
{
    public string economyID;
    public BigDouble structureCost;
    public long fullRoundLength;
}

public class PlayerGoal
{
    public string ID;
}
