/*
 * Binds the unopened-suitcase count to three things: the open button's interactability, the badge
 * text and the badge's visibility. It also starts an opening sequence when asked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

public class SuitcaseManager : MonoBehaviour
{
    [Inject] protected SuitcaseRunner sRunner;
    [Inject] protected PlayerData player;

    [SerializeField] private Button OpenSuitcaseButton;
    [SerializeField] private Text SuitcaseAmountBadgeText;
    [SerializeField] private GameObject SuitcaseAmountBadgeGameObject;

    private void Start()
    {
        UnopenedSuitcases()
            .Select(count => count > 0)
            .SubscribeToInteractable(OpenSuitcaseButton)
            .AddTo(this);

        UnopenedSuitcases()
            .SubscribeToText(SuitcaseAmountBadgeText)
            .AddTo(this);

        UnopenedSuitcases()
            .Select(count => count > 0)
            .SubscribeToActive(SuitcaseAmountBadgeGameObject)
            .AddTo(this);
    }

    /// <summary>
    /// Virtual so a subclass can supply its own count. Start calls it once per binding.
    /// </summary>
    protected virtual IObservable<int> UnopenedSuitcases()
    {
        return player.UnopenedSuitcases;
    }

    public virtual void Open()
    {
        // Ensure there is a suitcase to open.
        if (player.UnopenedSuitcases.Value > 0)
        {
            // For example, with 2 unopened and a lifetime count of 0, the tutorial sequence
            // starts, while a lifetime count of 5 starts the normal one. With 0 unopened, nothing
            // happens.
            if (player.LifetimeSuitcases.Value == 0)
                sRunner.StartOpeningSequenceTutorial();
            else
                sRunner.StartOpeningSequenceNormal();
        }
    }
}
