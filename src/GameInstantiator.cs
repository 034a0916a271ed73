using UnityEngine;
using Zenject;

public class GameInstantiator
{
    [Inject] private DiContainer container;

    /// <summary>A copy of the prefab at Resources/path, injected.</summary>
    public GameObject Instantiate(string path)
    {
        return container.InstantiatePrefabResource(path);
    }
}
