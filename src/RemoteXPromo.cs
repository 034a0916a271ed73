/*
 * Instantiates a remote bundle's button and content prefabs into injected UI containers once the
 * bundle reports it is available. Zenject fills the fields, then calls Init, which subscribes to
 * the availability stream so that each true value triggers Instantiate. If the bundle holds a
 * texts asset, the prefabs are built from a child container whose LocalizationService is an
 * OverrideLocalization built from those texts.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

public class RemoteXPromo {

    public static string ASSET_NAME_BUTTON = "button";
    public static string ASSET_NAME_CONTENT = "content";

    public static string[] RequiredFields = {
        ASSET_NAME_BUTTON,
        ASSET_NAME_CONTENT
    };

    [Inject]
    private XPromoService xPromoService;

    [Inject(
        Id = "CrossPromoPopupContainer"
    )]
    private RectTransform contentContainer;

    [Inject(
        Id = "CrossPromoButtonContainer"
    )]
    private RectTransform buttonContainer;

    [Inject]
    private GameInstantiator instantiator;

    [Inject]
    private DiContainer container;

    [Inject]
    private LocalizationService localization;

    public RemoteBundle bundle;

    public ReadOnlyReactiveProperty<bool> IsAvailable;

    public RemoteXPromo(RemoteBundle bundle) {
        this.bundle = bundle;
        this.IsAvailable = this.bundle.IsAvailable;
    }

    [Inject]
    private void Init() {
        this.IsAvailable
            .Where(i => i)
            .Subscribe(
                _ => {
                    this.Instantiate();
                }
            )
            .AddTo(buttonContainer);
    }

    private DiContainer createContainer() {
        if (bundle.bundle.Contains("texts")) {
            var textAsset = bundle.bundle.LoadAsset<TextAsset>("texts");
            var childContainer = new DiContainer(container);
            var localizationSvc = new OverrideLocalization(
                localization,
                textAsset.text
            );
            // The wrapper is injected from the parent container, so its own dependencies resolve
            // there rather than from the child.
            container.Inject(localizationSvc);
            childContainer.Bind<LocalizationService>().FromInstance(localizationSvc).AsSingle();
            return childContainer;
        }
        // Without texts, the prefabs use the parent container and its localization unchanged.
        return container;
    }

    public void Instantiate() {
        var c = createContainer();
        c.InstantiatePrefab(
            this.bundle.bundle.LoadAsset<GameObject>(ASSET_NAME_BUTTON),
            this.buttonContainer
        );
        c.InstantiatePrefab(
            this.bundle.bundle.LoadAsset<GameObject>(ASSET_NAME_CONTENT),
            this.contentContainer
        );
    }
}
