/*
 * Drives the replace-structures menu in a booted scene. Opening the menu activates its object.
 * Each lot pushed to BuildingToBeReplaced fills the replacing container with that lot's building
 * and the inventory with the other buildings of its category.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zenject;

public class ReplaceMenuTests : EngineTest
{
    [Fact]
    public void TheMenuListsTheLotsBuildingAndItsCategory()
    {
        DiContainer game = Scene.Boot().Container;
        var ui = game.Resolve<UIState>();
        var player = game.Resolve<PlayerData>();
        // FindObjectsOfTypeAll also finds the menu while its object is inactive.
        var menu = Resources.FindObjectsOfTypeAll<StructureSelectMenuManager>()[0];
        Assert.False(menu.gameObject.activeSelf);
        ui.MenuOpen.Value = Menu.ReplaceStructures;
        Assert.True(menu.gameObject.activeSelf);
        // The Bakery is left locked, which its StructureCardLocked prefab shows below.
        foreach (var id in new[] { "Bsns_Lemonade_", "Bsns_Diner_", "Bsns_Cinema_" })
            player.BuildingStates.Find(b => b.Building.id == id).Level.Value = 1;
        // Each card becomes its prefab name without "(Clone)", a space and its building id.
        System.Func<GameObject, string[]> cards = container => container.GetComponentsInChildren<CardManager>()
            .Select(c => c.name.Replace("(Clone)", "") + " " + c.State.Building.id).ToArray();

        // Engine.Step after each push lets the menu rebuild before the cards are read.
        ui.BuildingToBeReplaced.OnNext(player.LotStates[0]);
        Engine.Step();
        Assert.Equal(new[] { "CardCommon Bsns_Lemonade_" }, cards(menu.ReplacingCardContainer));
        Assert.Equal(new[] { "StructureCardCommon Bsns_Diner_", "StructureCardLegendary Bsns_Cinema_", "StructureCardLocked Bsns_Bakery_" }, cards(menu.BusinessInventory));
        Assert.All(menu.BusinessInventory.GetComponentsInChildren<CardManager>(), c => Assert.Same(player.LotStates[0], c.Lot));
        // Two of the three alternatives are unlocked: Diner and Cinema, not Bakery.
        Assert.Equal("2/3 unlocked", menu.UnlockedAmount.text);

        ui.BuildingToBeReplaced.OnNext(player.LotStates[1]);
        Engine.Step();
        Assert.Equal(new[] { "CardLocked Bsns_Farm_" }, cards(menu.ReplacingCardContainer));
        Assert.Equal(new[] { "StructureCardLocked Bsns_Mill_" }, cards(menu.BusinessInventory));
        Assert.Equal("0/1 unlocked", menu.UnlockedAmount.text);

        // Changing the lot's building swaps Farm and Mill between the two containers.
        player.LotStates[1].Building.Value = player.BuildingStates.Find(b => b.Building.id == "Bsns_Mill_").Building;
        Engine.Step();
        Assert.Equal(new[] { "CardLocked Bsns_Mill_" }, cards(menu.ReplacingCardContainer));
        Assert.Equal(new[] { "StructureCardLocked Bsns_Farm_" }, cards(menu.BusinessInventory));
        ui.CloseMenus("test");
        Assert.False(menu.gameObject.activeSelf);
    }
}
