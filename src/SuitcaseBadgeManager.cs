using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Shows this object only while HasSuitcases is true.
/// </summary>
public class SuitcaseBadgeManager : MonoBehaviour
{
    [Inject] private SuitcaseRunner suitcaseRunner;

    [Inject]
    private void Init()
    {
        //Activate when we have outstanding suitcases to reveal
        suitcaseRunner.HasSuitcases.SubscribeToActive(gameObject);
    }
}
