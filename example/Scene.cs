/*
 * Builds the game's scene by hand and reads back what it shows. A Root object holds a Canvas with
 * the HUD, the popups and the menus. Their managers get their fields set, and private serialized
 * fields go through Wire. Everything is wired before context.Run, which runs GameInstaller's
 * bindings and injects the scene's objects. Screen then walks the active objects from each scene
 * root and writes them as indented text, with each Text component's string.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The host's part: builds the scene's objects with their fields wired, as a loaded scene holds
/// them, runs its SceneContext with GameInstaller, and reads back what the screen shows.
/// </summary>
public static class Scene
{
    public static SceneContext Boot()
    {
        // Root is handed to the installer under the id "Root", so the services' subscriptions are
        // tied to this object.
        var root = new GameObject("Root");
        var canvas = Child(root, "Canvas");
        Child(canvas, "TouchDetector").AddComponent<TouchDetectorManager>();

        var hud = Child(canvas, "Hud");
        // The suitcase manager's button, count text and badge are private fields, so they are set
        // by reflection through Wire.
        var suitcases = Child(hud, "Suitcases").AddComponent<SuitcaseManager>();
        var badge = Child(suitcases.gameObject, "Badge");
        badge.AddComponent<SuitcaseBadgeManager>();
        Wire(suitcases, "OpenSuitcaseButton", Child(suitcases.gameObject, "OpenButton").AddComponent<Button>());
        Wire(suitcases, "SuitcaseAmountBadgeText", Child(badge, "Count").AddComponent<Text>());
        Wire(suitcases, "SuitcaseAmountBadgeGameObject", badge);
        // The slerp manager draws from the particle pool and aims at the suitcase manager's
        // transform and its Animator. It uses a camera that stays outside Root.
        var slerps = Child(hud, "Slerps").AddComponent<SlerpManager>();
        slerps.Pool = Child(hud, "Particles").AddComponent<DorritoLib.Core.PoolManager>();
        slerps.Target = suitcases.transform;
        slerps.TargetAnimator = suitcases.gameObject.AddComponent<Animator>();
        slerps.UiCamera = new GameObject("UiCamera").AddComponent<Camera>();
        var found = Child(hud, "SuitcaseFound").AddComponent<SuitcaseFoundManager>();
        found.AdSource = Child(hud, "AdButton").transform;
        found.slerps = slerps;
        var info = Child(canvas, "SuitcaseInfo").AddComponent<SuitcaseInfoManager>();
        info.SlotsContainer = Child(info.gameObject, "Slots");
        info.SlotPrefab = Resources.Load<GameObject>("SuitcasesUI/Slot");

        var taxbreaks = Child(canvas, "TaxBreaks").AddComponent<TaxBreaksPopupManager>();
        taxbreaks.TaxbreakInActiveButton = Child(taxbreaks.gameObject, "StartButton");
        taxbreaks.InActiveMultiplier = Child(taxbreaks.TaxbreakInActiveButton, "Multiplier").AddComponent<Text>();
        taxbreaks.InActiveDuration = Child(taxbreaks.TaxbreakInActiveButton, "Duration").AddComponent<Text>();
        taxbreaks.TaxbreakActiveButton = Child(taxbreaks.gameObject, "ExtendButton");
        taxbreaks.TaxbreakMultiplierText = Child(taxbreaks.TaxbreakActiveButton, "Multiplier").AddComponent<Text>();
        taxbreaks.TaxbreakExtendPopupTimerText = Child(taxbreaks.TaxbreakActiveButton, "Timer").AddComponent<Text>();
        taxbreaks.TaxbreakExtendPopupDescriptionText = Child(taxbreaks.TaxbreakActiveButton, "Description").AddComponent<Text>();

        var replace = Child(canvas, "ReplaceStructures").AddComponent<StructureSelectMenuManager>();
        replace.ReplacingCardContainer = Child(replace.gameObject, "Replacing");
        replace.BusinessInventory = Child(replace.gameObject, "Inventory");
        replace.UnlockedAmount = Child(replace.gameObject, "UnlockedAmount").AddComponent<Text>();

        var sequence = Child(canvas, "UpgradeSequence").AddComponent<StructureUpgradeSequenceManager>();
        sequence.OldBuildingNode = Child(sequence.gameObject, "Before");
        sequence.NewBuildingNode = Child(sequence.gameObject, "After");
        sequence.BusinessUpgradedText = Child(sequence.gameObject, "Title").AddComponent<Text>();
        sequence.UpgradeValue = Child(sequence.gameObject, "Value").AddComponent<Text>();
        // The upgrade sequence starts inactive, so Screen leaves it and all its children out until
        // something activates it.
        sequence.gameObject.SetActive(false);

        Child(root, "VipGranter").AddComponent<CraftAwayVipGranter>();
        Child(root, "FarmGranter").AddComponent<FarmBuildingGranter>();

        // The SceneContext sits on its own root object and not under Root, so Screen prints it as
        // a separate tree.
        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<GameInstaller>();
        installer.Root = root;
        installer.CrossPromoButtonContainer = (RectTransform)Child(canvas, "CrossPromoButtons").transform;
        installer.CrossPromoPopupContainer = (RectTransform)Child(canvas, "CrossPromoPopup").transform;
        context.Installers.Add(installer);
        context.Run();
        return context;
    }

    /// <summary>Sets a serialized field, private ones too, as the scene file would.</summary>
    static void Wire(object target, string field, object value)
    {
        // A field name that does not exist makes GetField return null, and then SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static GameObject Child(GameObject parent, string name)
    {
        // Passing typeof(RectTransform) makes the child's transform a RectTransform. The casts to
        // RectTransform for the cross-promo containers depend on this.
        var child = new GameObject(name, typeof(RectTransform));
        // worldPositionStays is false, so the child keeps its local position, rotation and scale
        // under the new parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>Every active object of the scene, indented under its parent, with its text.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        // FindObjectsOfType returns only active objects. Keeping those with no parent leaves the
        // scene roots, such as Root, UiCamera and SceneContext, and each one starts a tree at
        // depth 0.
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            Print(t, 0, screen);
        return screen.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder screen)
    {
        var text = t.GetComponent<Text>();
        // Each depth level indents by two spaces. For example, a Text named Count at depth 4
        // prints as eight spaces, then "Count: " and its text.
        screen.AppendLine(new string(' ', depth * 2) + t.name + (text != null ? ": " + text.text : ""));
        // Only each child's own activeSelf flag is checked; an inactive child is skipped together
        // with all of its descendants.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1, screen);
    }
}
