using System.Collections.Generic;
using System.Linq;
using Big;
using UniRx;
using Zenject;

/// <summary>
/// The player's game. A new game has one BuildingState per building and one CharacterState per
/// character, at level 0, and one LotState per building category, holding that category's first
/// building and not yet active.
/// </summary>
public class PlayerData
{
    // A purchase: set only by the store after a real payment.
    public ReactiveProperty<bool> IAPBetterCarnivalBoosters = new ReactiveProperty<bool>(false);
    public ReactiveProperty<int> LifetimeCarnivals = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> CarnivalsUntilPrestige = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> TutorialStep = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> UnopenedSuitcases = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> LifetimeSuitcases = new ReactiveProperty<int>(0);
    public ReactiveProperty<bool> HasOpenedCraftAwayFromXPromo = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> HasOpenedFarmAwayFromXPromo = new ReactiveProperty<bool>(false);
    public ReactiveProperty<BigDouble> Gold = new ReactiveProperty<BigDouble>(0);
    public ReactiveProperty<int> Gems = new ReactiveProperty<int>(0);
    public List<BuildingState> BuildingStates;
    public List<LotState> LotStates;
    public List<CharacterState> CharacterStates;

    [Inject]
    void Init(Economies economies)
    {
        BuildingStates = economies.Buildings.Select(b => new BuildingState { Building = b }).ToList();
        CharacterStates = economies.CharacterDatas.Select(c => new CharacterState { data = c }).ToList();
        LotStates = economies.Buildings.GroupBy(b => b.category).Select(c => new LotState(c.First())).ToList();
    }
}

public class BaseData
{
    public ReactiveProperty<int> SessionNumber = new ReactiveProperty<int>(0);
    public ReactiveCollection<AdWatch> AdsWatched = new ReactiveCollection<AdWatch>();
    public long TicksPlayedBefore;
}

public class AdWatch
{
    public AdPlacement placement;
    public long time;
}
