/*
 * Turns each data row of the xpromo TSV resource into an injected RemoteXPromo kept in Promos,
 * with its bundle loaded from disk and checked once. Also here are a localization that defers
 * unknown keys to a fallback, and a runner that opens the new-structure view for a reported
 * building.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>Makes a RemoteXPromo for each promo bundle of Config/xpromo (bundleName, baseUrl, version, requiredAssets).</summary>
public class XPromoService
{
    [Inject] private DiContainer container;

    public List<RemoteXPromo> Promos = new List<RemoteXPromo>();

    [Inject]
    void Init()
    {
        // Skip(1) drops the header row. A version column that is not an integer makes int.Parse
        // throw, so the rows after it are not added.
        foreach (var r in TSVParser.parser.parseResource("xpromo").Skip(1))
            Add(new RemoteBundleData { bundleName = r[0], baseUrl = r[1], version = int.Parse(r[2]), requiredAssets = r[3].Split('|') });
    }

    public RemoteXPromo Add(RemoteBundleData data)
    {
        var promo = new RemoteXPromo(new RemoteBundle(data));
        container.Inject(promo);
        Promos.Add(promo);
        return promo;
    }
}

/// <summary>The bundle at baseUrl/bundleName; available when it is loaded and holds every required asset.</summary>
public class RemoteBundle
{
    public AssetBundle bundle;
    public ReadOnlyReactiveProperty<bool> IsAvailable;

    public RemoteBundle(RemoteBundleData data)
    {
        bundle = AssetBundle.LoadFromFile(Path.Combine(data.baseUrl, data.bundleName));
        // Observable.Return emits once, so availability never changes after this. A missing bundle
        // gives false, and an empty required list gives true.
        IsAvailable = Observable.Return(bundle != null && data.requiredAssets.All(bundle.Contains)).ToReadOnlyReactiveProperty();
    }
}

/// <summary>Its own texts first, then the fallback's.</summary>
public class OverrideLocalization : LocalizationService
{
    private LocalizationService fallback;

    public OverrideLocalization(LocalizationService fallback, string tsv) : base(tsv)
    {
        this.fallback = fallback;
    }

    public override string Text(string key, params object[] args)
    {
        return texts.ContainsKey(key) ? base.Text(key, args) : fallback.Text(key, args);
    }
}

public class NewBuildingFoundRunner
{
    [Inject] private UIState uiState;

    public ReactiveProperty<BuildingState> NewBuildingFound = new ReactiveProperty<BuildingState>();

    [Inject]
    void Init()
    {
        // Null is filtered out, so the initial null and a later clearing never open the menu. A
        // repeated equal building is not re-sent.
        NewBuildingFound.Where(b => b != null).Subscribe(_ => uiState.MenuOpen.Value = Menu.NewStructureView);
    }
}
