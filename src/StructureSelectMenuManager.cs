/*
 * Runs the replace-structure menu, which is visible only while the open menu is ReplaceStructures.
 * It shows one card for the building on the lot being replaced, and lists the player's other
 * buildings of the same category. Both views rebuild from one building stream, so a new lot or
 * building re-creates every card. The sorted list also feeds the label of unlocked versus total
 * cards.
 */
using System;
using Big;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

public class StructureSelectMenuManager : MonoBehaviour
{
  [Inject]
  UIState uiState;
  [Inject]
  LocalizationService localization;
  [Inject]
  PlayerData playerData;
  [Inject]
  GameInstantiator instantiator;
  [Inject]
  GameService gameService;
  [Inject]
  Economies economies;

  public GameObject BusinessInventory;
  public Text UnlockedAmount;
  public GameObject ReplacingCardContainer;

  [Inject]
  private void Init()
  {
    var replacingLot = uiState.BuildingToBeReplaced.ToReadOnlyReactiveProperty();
    // Switch follows only the latest lot's Building property, so changes on a previously selected
    // lot stop reaching the menu.
    var building = uiState.BuildingToBeReplaced.Select(s => s.Building.AsObservable()).Switch();

    uiState.MenuOpen
      .Select(m => m == Menu.ReplaceStructures)
      .SubscribeToActive(this.gameObject)
      .AddTo(this);

    building
      .Select(b => playerData.BuildingStates.Find(bs => bs.Building == b))
      .Subscribe(bs =>
    {
      // The old card is destroyed first so the container holds a single card for the current
      // building.
      ReplacingCardContainer.DestroyAndNotifyChildren();
      var path = CardPath(bs);
      var obj = instantiator.Instantiate(path);
      obj.transform.SetParent(ReplacingCardContainer.transform, false);
      var manager = obj.GetComponent<CardManager>();
      manager.Init(bs);
    }).AddTo(this);

    var businessBuildingStates = building
      .Select(existingBuilding =>
      playerData.BuildingStates
        .Where(b => b.Building.category == existingBuilding.category && b.Building.id != existingBuilding.id)
        .OrderBy(c => orderCards(c)).ToList())
      .ToReadOnlyReactiveProperty();

    businessBuildingStates.Subscribe(cards =>
    {
      BusinessInventory.DestroyAndNotifyChildren();
      // replacingLot.Value is read at rebuild time, so every card is initialised with the current
      // lot.
      cards.ForEach(b => InitSingle(b, replacingLot.Value));
    }).AddTo(this);

    businessBuildingStates.Select(cards => localization.Text("Cards.Unlocked.Amount", cards.Count(c => c.Level.Value > 0), cards.Count())).SubscribeToText(UnlockedAmount).AddTo(this);
  }

  BigDouble orderCards(BuildingState s)
  {
    // First throws if no economy matches the building's economyID.
    var buildingEconomy = economies.BuildingEconomies.First(e => e.economyID == s.Building.economyID);
    // Locked cards (level 0) get a different multiplier on the structure cost than unlocked ones,
    // and the product is the sort key.
    var levelModifier = s.Level.Value == 0 ? BigDouble.create(1d, 1000L) : BigDouble.create(1d, 1L);
    return levelModifier * (buildingEconomy.structureCost);
  }

  public static string CardPath(BuildingState state)
  {
    // Level 0 always maps to the Locked prefab, whatever the building's rarity. InitSingle uses
    // the same rule with a different prefab prefix.
    var rarity = state.Level.Value != 0 ? state.Building.Rarity.ToString() : "Locked";
    return $"StructuresUI/Card{rarity}";
  }

  private void InitSingle(BuildingState state, LotState lotState)
  {
    var rarity = state.Level.Value != 0 ? state.Building.Rarity.ToString() : "Locked";
    var path = $"StructuresUI/StructureCard{rarity}";
    var obj = instantiator.Instantiate(path);
    obj.transform.SetParent(BusinessInventory.transform, false);
    var manager = obj.GetComponent<ICardManager>();
    manager.Init(state, lotState);
  }
}
