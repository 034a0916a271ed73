/*
 * Registers the scene's objects and the game's services in the Zenject container; the SceneContext
 * calls InstallBindings while it runs. The three scene objects are bound by id, and each service
 * is bound AsSingle, so all of its users share one instance. NonLazy services are built when
 * installation completes, even if nothing asks for them. This is how SessionService counts the
 * session and how the carnival, character, tax break and cross-promo runners subscribe at startup.
 * The other services are built on first resolve.
 */
using DorritoLib;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds the game's services for the scene. Root is the scene's root object, which holds the
/// subscriptions of the services; the cross-promo containers hold the promos' popup and button.
/// </summary>
public class GameInstaller : MonoInstaller
{
    public GameObject Root;
    public RectTransform CrossPromoPopupContainer;
    public RectTransform CrossPromoButtonContainer;

    public override void InstallBindings()
    {
        // These ids must match the Id of each [Inject] field, such as TaxbreakRunner's "Root".
        Container.Bind<GameObject>().WithId("Root").FromInstance(Root);
        Container.Bind<RectTransform>().WithId("CrossPromoPopupContainer").FromInstance(CrossPromoPopupContainer);
        Container.Bind<RectTransform>().WithId("CrossPromoButtonContainer").FromInstance(CrossPromoButtonContainer);
        Container.Bind<Encryptor>().AsSingle();
        // Everything that asks for a TimeService receives the one UnbiasedTimeService.
        Container.Bind<TimeService>().To<UnbiasedTimeService>().AsSingle();
        Container.Bind<TouchDetector>().AsSingle();
        Container.Bind<Economies>().AsSingle();
        Container.Bind<PlayerData>().AsSingle();
        Container.Bind<BaseData>().AsSingle();
        Container.Bind<UIState>().AsSingle();
        Container.Bind<GameSettings>().AsSingle();
        Container.Bind<GameService>().AsSingle();
        Container.Bind<SessionService>().AsSingle().NonLazy();
        Container.Bind<AdService>().AsSingle();
        Container.Bind<FrequencyCaps>().AsSingle();
        Container.Bind<LocalizationService>().AsSingle();
        Container.Bind<GameInstantiator>().AsSingle();
        Container.Bind<CarnivalRunner>().AsSingle().NonLazy();
        Container.Bind<CharacterRunner>().AsSingle().NonLazy();
        Container.Bind<SuitcaseRunner>().AsSingle();
        Container.Bind<BlueprintLevels>().AsSingle();
        Container.Bind<NewsEventRunner>().AsSingle();
        Container.Bind<TaxbreakRunner>().AsSingle().NonLazy();
        Container.Bind<NewBuildingFoundRunner>().AsSingle();
        Container.Bind<XPromoService>().AsSingle().NonLazy();
    }
}
