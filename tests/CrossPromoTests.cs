/*
 * Tests the cross-promotion flow on a booted scene. Promo actions pushed into the plugin's action
 * stream grant a character or a building once the target app is installed and no menu is open, and
 * only once. Remote promo bundles read from a local temp folder fill two UI containers. The
 * constructor keeps the container, UI state and player data that every test shares. Promo feeds a
 * promo action and Frames advances the clock by whole frames, so each assertion depends on how
 * many frames have run since the last one.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Zenject;

/// <summary>
/// Each fake prefab written by the bundle test holds just this type's name; its injected
/// Localization shows which service each instantiated asset received.
/// </summary>
public class PromoText : MonoBehaviour
{
    [Inject] public LocalizationService Localization;
}

public class CrossPromoTests : EngineTest
{
    readonly DiContainer game;
    readonly UIState ui;
    readonly PlayerData player;
    public CrossPromoTests()
    {
        game = Scene.Boot().Container;
        ui = game.Resolve<UIState>();
        player = game.Resolve<PlayerData>();
    }

    /// <summary>
    /// Pushes a promo action for the given target app through the plugin's static subject.
    /// </summary>
    static void Promo(string target) => XPromoPlugin.XPromoActions.OnNext(new XPromoAction { target = target });
    /// <summary>
    /// Runs whole frames of game time; Frames(70) advances 70 × FrameTime.
    /// </summary>
    static void Frames(int frames) => Engine.Run(frames * Engine.FrameTime);

    [Fact]
    public void TheVipCharacterIsGrantedOnceWhenNoMenuIsOpen()
    {
        // Looked up first so its Level can be watched going from 0 to 1.
        var vip = player.CharacterStates.Find(c => c.data.id == CraftAwayVipGranter.CharacterId);
        // The app is not installed yet, so 70 frames later no grant menu has opened.
        Promo("CA");
        Frames(70);
        Assert.Equal(Menu.None, ui.MenuOpen.Value);
        // The app is installed while another menu is open, so the grant waits and SuitcaseInfo
        // stays up.
        XPromoPlugin.InstalledApps.Add("CA");
        ui.MenuOpen.Value = Menu.SuitcaseInfo;
        Frames(70);
        Assert.Equal(Menu.SuitcaseInfo, ui.MenuOpen.Value);
        ui.CloseMenus("test");
        // Once menus close, the grant menu appears between 55 and 65 frames later.
        Frames(55);
        Assert.Equal(Menu.None, ui.MenuOpen.Value);
        Frames(10);
        Assert.Equal(Menu.CraftVipGranted, ui.MenuOpen.Value);
        // The level rises when the grant menu closes, not when it opens.
        Assert.Equal(0, vip.Level.Value);
        ui.CloseMenus("test");
        Assert.Equal(1, vip.Level.Value);
        // Waiting again shows no second grant.
        Frames(70);
        Assert.Equal(Menu.None, ui.MenuOpen.Value);
        Assert.Equal(1, vip.Level.Value);

        // A second granter, bound through a child container to player data without the VIP
        // character, must ignore the promo and leave the opened flag false.
        var noVip = new PlayerData();
        game.Inject(noVip);
        noVip.CharacterStates.Remove(noVip.CharacterStates.Find(c => c.data.id == CraftAwayVipGranter.CharacterId));
        var child = new DiContainer(game);
        child.Bind<PlayerData>().FromInstance(noVip);
        child.Inject(new GameObject().AddComponent<CraftAwayVipGranter>());
        Promo("CA");
        Assert.False(noVip.HasOpenedCraftAwayFromXPromo.Value);
    }

    [Fact]
    public void TheFarmIsGrantedAtMostOnceAndShownAsFound()
    {
        // The app is installed before the promo, so only the delay holds back the grant.
        var farm = player.BuildingStates.Find(b => b.Building.id == "Bsns_Farm_");
        XPromoPlugin.InstalledApps.Add("FA");
        Promo("FA");
        // The grant lands between 55 and 65 frames.
        Frames(55);
        Assert.Equal(0, farm.Level.Value);
        Frames(10);
        Assert.Equal(1, farm.Level.Value);
        Assert.Equal(Menu.FarmGranted, ui.MenuOpen.Value);
        // ShowFarmFound hands the farm to the new-building runner and switches to the structure
        // view.
        Object.FindObjectOfType<FarmBuildingGranter>().ShowFarmFound();
        Assert.Same(farm, game.Resolve<NewBuildingFoundRunner>().NewBuildingFound.Value);
        Assert.Equal(Menu.NewStructureView, ui.MenuOpen.Value);
        // The level is reset to 0 and the clock runs on; a level still at 0 shows the grant is not
        // repeated.
        farm.Level.Value = 0;
        ui.CloseMenus("test");
        Frames(70);
        Assert.Equal(0, farm.Level.Value);
        Assert.Equal(Menu.None, ui.MenuOpen.Value);
    }

    [Fact]
    public void APromoBundleFillsBothContainersWithItsOwnTexts()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Writes one bundle folder. Each asset file holds the text PromoText. Any non-null texts
        // value writes the same tab-separated table, a header row plus one key.
        void Bundle(string name, string texts, params string[] assets)
        {
            Directory.CreateDirectory(Path.Combine(folder, name));
            foreach (var asset in assets) File.WriteAllText(Path.Combine(folder, name, asset + ".prefab"), "PromoText");
            if (texts != null) File.WriteAllText(Path.Combine(folder, name, "texts.txt"), "key\ttext\npromo.title\tOur farm game!\n");
        }
        // plain has both assets and no texts file, texts adds texts.txt, and broken lacks content;
        // no missing folder is ever written.
        Bundle("plain", null, "button", "content");
        Bundle("texts", "", "button", "content");
        Bundle("broken", null, "button");
        var service = game.Resolve<XPromoService>();
        var buttons = game.ResolveId<RectTransform>("CrossPromoButtonContainer");
        var popups = game.ResolveId<RectTransform>("CrossPromoPopupContainer");
        // Each bundle is loaded with the temp folder as its base URL and the promo's required
        // asset list.
        System.Func<string, RemoteXPromo> add = name => service.Add(new RemoteBundleData { bundleName = name, baseUrl = folder, requiredAssets = RemoteXPromo.RequiredFields });

        // Without texts.txt, the content gets the game's own LocalizationService.
        Assert.True(add("plain").IsAvailable.Value);
        Assert.Equal("button(Clone)", buttons.GetChild(0).name);
        Assert.Equal("content(Clone)", popups.GetChild(0).name);
        Assert.Same(game.Resolve<LocalizationService>(), popups.GetChild(0).GetComponent<PromoText>().Localization);

        // With texts.txt, the button and the content share one service that knows the bundle's key
        // and still answers the game's keys.
        add("texts");
        var localization = popups.GetChild(1).GetComponent<PromoText>().Localization;
        Assert.Same(localization, buttons.GetChild(1).GetComponent<PromoText>().Localization);
        Assert.Equal("Our farm game!", localization.Text("promo.title"));
        Assert.Equal("Farm", localization.Text("businessName.Bsns_Farm_"));

        // A bundle lacking an asset or a folder is unavailable and adds no button, so two buttons
        // remain.
        Assert.False(add("broken").IsAvailable.Value);
        Assert.False(add("missing").IsAvailable.Value);
        Assert.Equal(2, buttons.childCount);
    }
}
