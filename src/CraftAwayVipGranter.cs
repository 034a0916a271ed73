/*
 * Grants character 34 when it is still at level 0, the player has opened the CA app through a
 * cross-promo action, no menu is open and the external app check passes. The combined condition
 * must hold for 60 frames. Then the granted menu opens, and the level rises once that menu is
 * closed.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

public class CraftAwayVipGranter : MonoBehaviour
{
    public static readonly int CharacterId = 34;

    [Inject]
    private PlayerData                playerData;
    [Inject(Id = "Root")]
    private GameObject                Root;
    [Inject]
    private UIState                   uiState;
    private CharacterState characterState;

    [Inject]
    private void Init()
    {
        // Load character states, get the VIP character state
        characterState = playerData.CharacterStates.Find((CharacterState bs) => bs.data.id == CharacterId);
        // If the player data has no such character, nothing is subscribed.
        if (characterState == null)
        {
            return;
        }

        XPromoPlugin.XPromoActions.Where((a) => a.target == "CA").Subscribe((_) =>
        {
            playerData.HasOpenedCraftAwayFromXPromo.Value = true;
        }).AddTo(Root);


        IObservable<bool> shouldGrant =
            characterState.Level.Select((l) => l == 0);

        var shouldShow = playerData.HasOpenedCraftAwayFromXPromo
            .And(uiState.NoMenusOpen)
            .And(shouldGrant)
            .Select((grant) => grant && XPromoPlugin.checkForExternalApp("CA"))
            .Select((shouldShow) => Observable.Return(shouldShow).DelayFrame(60)).Switch()
            .Where((shouldShow) => shouldShow);

        // Grant character at Menus Closed
        shouldShow.Subscribe(_ =>
        {
            uiState.MenuOpen.Value = Menu.CraftVipGranted;
            // Take(1) raises the level once per showing, on the first return to no open menu.
            uiState.MenuOpen.Where((m) => m == Menu.None).Take(1).Subscribe((m) =>
            {
                characterState.Level.Value += 1;
            }).AddTo(this);
        }).AddTo(Root);

    }
}
