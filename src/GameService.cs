/*
 * Keeps one LotEconomyRunner per player lot and adds gold and gems to PlayerData. LotState holds a
 * lot's reactive building and its active flag.
 */
using System.Collections.Generic;
using System.Linq;
using Big;
using UniRx;
using Zenject;

public class GameService
{
    [Inject] private PlayerData playerData;

    public Dictionary<int, LotEconomyRunner> EconomyRunners;

    [Inject]
    void Init(Economies economies)
    {
        // Zenject fills the injected fields before it calls [Inject] methods, so playerData is set
        // here. The runners are keyed 0, 1, 2 and so on in LotStates order.
        EconomyRunners = playerData.LotStates
            .Select((lot, i) => new { i, runner = new LotEconomyRunner(lot, economies) })
            .ToDictionary(e => e.i, e => e.runner);
    }

    public void AddFundsGold(BigDouble amount)
    {
        playerData.Gold.Value += amount;
    }

    public void AddFundsGems(int amount, string source)
    {
        playerData.Gems.Value += amount;
    }
}

public class LotState
{
    public ReactiveProperty<Building> Building;
    public ReactiveProperty<bool> Active = new ReactiveProperty<bool>(false);

    public LotState(Building building)
    {
        Building = new ReactiveProperty<Building>(building);
    }
}

/// <summary>A lot's production: its round length follows the lot's building; each tap that collects profit goes to MoneyCollects.</summary>
public class LotEconomyRunner
{
    public LotState myState;
    public ReactiveProperty<float> fullRoundLength;
    public Subject<BigDouble> MoneyCollects = new Subject<BigDouble>();

    public LotEconomyRunner(LotState lot, Economies economies)
    {
        myState = lot;
        // The round length is recomputed every time the lot's building changes. First throws when
        // no economy row has that building's economyID. The tick count is kept as a float, for
        // example 10000000 for one second.
        fullRoundLength = lot.Building
            .Select(b => (float)economies.BuildingEconomies.First(e => e.economyID == b.economyID).fullRoundLength)
            .ToReactiveProperty();
    }
}
