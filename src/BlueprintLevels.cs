using System.Collections.Generic;
using System.Linq;

/// <summary>Config/blueprintLevels: per building level its visual level, profit multiplier and platinum flag.</summary>
public class BlueprintLevels
{
    private List<BlueprintLevel> levels;

    public BlueprintLevels()
    {
        levels = TSVParser.parser.parseResource("blueprintLevels").Skip(1).Select(r => new BlueprintLevel {
            level = int.Parse(r[0]),
            visualLevel = int.Parse(r[1]),
            ProfitMultiplier = double.Parse(r[2]),
            platinum = bool.Parse(r[3])
        }).ToList();
        for (int i = 0; i < levels.Count; i++)
            levels[i].previousVisualLevel = levels[i > 0 ? i - 1 : 0].visualLevel;
    }

    /// <summary>The row of that level; below the first, the first; above the last, the last.</summary>
    public BlueprintLevel CurrentLevel(int level)
    {
        return levels.TakeWhile(l => l.level <= level).LastOr(() => levels[0]);
    }
}

public class BlueprintLevel
{
    public int level, visualLevel, previousVisualLevel;
    public double ProfitMultiplier;
    public bool platinum;

    public bool isPlatinumLevel() => platinum;
    public int CurrentVisualLevel() => visualLevel;
    public int PreviousVisualLevel() => previousVisualLevel;
}
