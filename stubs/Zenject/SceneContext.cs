// Stand-in for the Zenject (Extenject) injection library, which no package registry here serves.
// Written from the calls the game's scripts make: MonoInstaller and the scene's SceneContext.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container;

        public virtual void InstallBindings() { }
    }

    /// <summary>
    /// Run() (the host calls it; Zenject does so in Awake): installers, NonLazy bindings, then every
    /// MonoBehaviour of the scene, active or not, is injected.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        public void Run()
        {
            Container = new DiContainer();
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            Container.ResolveNonLazy();
            foreach (var behaviour in Resources.FindObjectsOfTypeAll<MonoBehaviour>())
            {
                if (!(behaviour is MonoInstaller) && !ReferenceEquals(behaviour, this))
                {
                    Container.Inject(behaviour);
                }
            }
        }
    }
}
