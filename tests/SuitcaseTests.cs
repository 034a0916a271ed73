/*
 * Covers the suitcase HUD, found-suitcase notices, the info menu and the upgrade sequence in a
 * booted scene, all driven through the SuitcaseRunner's subjects. The constructor steps the engine
 * once after boot, before any test reads the scene.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

public class SuitcaseTests : EngineTest
{
    readonly DiContainer game;
    readonly SuitcaseRunner runner;
    readonly UIState ui;
    public SuitcaseTests()
    {
        game = Scene.Boot().Container;
        runner = game.Resolve<SuitcaseRunner>();
        ui = game.Resolve<UIState>();
        Engine.Step();
    }

    /// <summary>
    /// Searches all loaded objects, inactive ones included, and throws IndexOutOfRangeException if
    /// none exists.
    /// </summary>
    static T Find<T>() where T : Object => Resources.FindObjectsOfTypeAll<T>()[0];

    [Fact]
    public void OpenButtonAndBadgeFollowUnopenedSuitcases()
    {
        var player = game.Resolve<PlayerData>();
        var hud = Find<SuitcaseManager>();
        var button = hud.GetComponentInChildren<Button>();
        var badge = Find<SuitcaseBadgeManager>().gameObject;
        // With no suitcases the button is disabled, the badge hidden and Open opens nothing.
        Assert.False(button.interactable);
        Assert.False(badge.activeSelf);
        hud.Open();
        Assert.Equal(Menu.None, ui.MenuOpen.Value);

        runner.SuitcasesFound.OnNext(SuitcaseSource.Ads);
        runner.SuitcasesFound.OnNext(SuitcaseSource.Gift);
        Assert.True(button.interactable);
        Assert.True(badge.activeSelf);
        // The badge counts unopened suitcases: two found, so "2".
        Assert.Equal("2", badge.GetComponentInChildren<Text>().text);
        // The first Open shows the first-briefcase tutorial. The second starts the opening
        // sequence, raises the lifetime count to 2 and leaves no unopened suitcases.
        hud.Open();
        Assert.Equal(Menu.TutorialFirstBriefcase, ui.MenuOpen.Value);
        hud.Open();
        Assert.Equal(Menu.SuitcaseOpening, ui.MenuOpen.Value);
        Assert.Equal(2, player.LifetimeSuitcases.Value);
        Assert.False(button.interactable);
        Assert.False(badge.activeSelf);
    }

    [Fact]
    public void AFoundSuitcasePostsItsNoticeAndFliesToTheHudASecondLater()
    {
        var notices = new List<string>();
        ui.Notifications.Subscribe(notices.Add);
        var slerps = Find<SlerpManager>();
        runner.SuitcasesFound.OnNext(SuitcaseSource.Collects);
        // The notice and the particle come about a second later: nothing at 0.9 s, both by 1.1 s.
        Engine.Run(0.9f);
        Assert.Empty(notices);
        Assert.Equal(0, slerps.Pool.transform.childCount);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "You found a suitcase while collecting!" }, notices);
        var particle = slerps.Pool.transform.GetChild(0);
        Assert.True(particle.gameObject.activeSelf);
        // After slerps.time more, the particle sits on the HUD target.
        Engine.Run(slerps.time);
        Assert.Equal(slerps.Target.position, particle.position);
    }

    [Fact]
    public void InfoCallsOpenTheInfoMenu()
    {
        var info = Find<SuitcaseInfoManager>();
        // Both entry points open the info menu here.
        info.OpenNext();
        Assert.Equal(Menu.SuitcaseInfo, ui.MenuOpen.Value);
        ui.CloseMenus("test");
        info.OpenInfoOrOpeningSequence();
        Assert.Equal(Menu.SuitcaseInfo, ui.MenuOpen.Value);
    }

    [Fact]
    public void AnUpgradeShowsItsSequenceUntilComplete()
    {
        var sequence = Find<StructureUpgradeSequenceManager>();
        var bakery = game.Resolve<PlayerData>().BuildingStates.Find(b => b.Building.id == "Bsns_Bakery_");
        // At level 6 the upgrade is ignored and the sequence stays hidden.
        bakery.Level.Value = 6;
        runner.BuildingUpgradeFound.OnNext(new BuildingUpgrade { BuildingState = bakery });
        Assert.False(sequence.gameObject.activeSelf);

        // At level 3 the sequence opens with the Lvl1 and Lvl2 models and the upgrade texts.
        bakery.Level.Value = 3;
        runner.BuildingUpgradeFound.OnNext(new BuildingUpgrade { BuildingState = bakery });
        Assert.True(sequence.gameObject.activeSelf);
        Assert.True(ui.ShowingSequence.Value);
        Assert.Equal("Bsns_Bakery_Lvl1(Clone)", sequence.OldBuildingNode.transform.GetChild(0).name);
        Assert.Equal("Bsns_Bakery_Lvl2(Clone)", sequence.NewBuildingNode.transform.GetChild(0).name);
        Assert.Equal("Bakery upgraded!", sequence.BusinessUpgradedText.text);
        Assert.Equal("Profits x3", sequence.UpgradeValue.text);

        // SequenceComplete takes effect after one step: the sequence hides, the flag clears and
        // both model nodes are emptied.
        sequence.SequenceComplete();
        Engine.Step();
        Assert.False(sequence.gameObject.activeSelf);
        Assert.False(ui.ShowingSequence.Value);
        Assert.Equal(0, sequence.OldBuildingNode.transform.childCount + sequence.NewBuildingNode.transform.childCount);
        // The colour icon path includes the level; the grayscale locked icon always uses Lvl1.
        Assert.Equal("StructuresUI/StructureIcons/Category1/Bsns_Bakery_/Bsns_Bakery_Lvl2", StructureUpgradeSequenceManager.IconPath(bakery.Building, 2));
        Assert.Equal("StructuresUI/StructureIconsGrayscale/Category1/Bsns_Bakery_/Bsns_Bakery_Lvl1", StructureUpgradeSequenceManager.IconPathLocked(bakery.Building));
    }
}
