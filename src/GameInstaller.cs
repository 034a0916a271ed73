using DorritoLib;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds the game's services for the scene. Root is the scene's root object, which holds the
/// subscriptions of the services.
/// </summary>
public class GameInstaller : MonoInstaller
{
    public GameObject Root;

    public override void InstallBindings()
    {
        Container.Bind<GameObject>().WithId("Root").FromInstance(Root);
        Container.Bind<Encryptor>().AsSingle();
        Container.Bind<TimeService>().To<UnbiasedTimeService>().AsSingle();
        Container.Bind<TouchDetector>().AsSingle();
    }
}
