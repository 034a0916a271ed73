/*
 * Tunable constants for carnivals and tax breaks, reached by the services through injection.
 */
using System.Collections.Generic;

public class GameSettings
{
    public float CarnivalDuration = 30f;
    public float CarnivalMaxTapsMultiplier = 0.8f;
    public float CarnivalMaxTapsPerSecondsPerPlot = 5f;
    // Tax breaks, in seconds.
    public float TaxbreakDuration = 4 * 3600;
    public float TaxbreakExtendTime = 4 * 3600;
    /// <summary>
    /// A 43200 s cap means a start plus two extensions reaches exactly 12 hours, and a third
    /// extension leaves the timer at 43200.
    /// </summary>
    public float TaxbreakMaxDuration = 12 * 3600;
    public float NewsEventTaxbreakMaxDuration = 24 * 3600;
    public float TaxbreakProfitMultiplier = 2f;
    // Both lists in ascending TriggerPoint.
    public List<CarnivalBooster> DefaultCarnivalBoosters = new List<CarnivalBooster> {
        new CarnivalBooster { Type = CarnivalBoosterType.Multiplier, TriggerPoint = 0.25f, Amount = 2 },
        new CarnivalBooster { Type = CarnivalBoosterType.Gems, TriggerPoint = 0.5f, Amount = 5 },
        new CarnivalBooster { Type = CarnivalBoosterType.Multiplier, TriggerPoint = 0.75f, Amount = 3 },
        new CarnivalBooster { Type = CarnivalBoosterType.Gems, TriggerPoint = 1f, Amount = 10 },
    };
    /// <summary>
    /// Compared with the default set, these boosters trigger at lower points and give larger
    /// amounts.
    /// </summary>
    public List<CarnivalBooster> BetterCarnivalBoosters = new List<CarnivalBooster> {
        new CarnivalBooster { Type = CarnivalBoosterType.Multiplier, TriggerPoint = 0.2f, Amount = 3 },
        new CarnivalBooster { Type = CarnivalBoosterType.Gems, TriggerPoint = 0.4f, Amount = 10 },
        new CarnivalBooster { Type = CarnivalBoosterType.Multiplier, TriggerPoint = 0.6f, Amount = 5 },
        new CarnivalBooster { Type = CarnivalBoosterType.Gems, TriggerPoint = 0.8f, Amount = 20 },
    };
}
