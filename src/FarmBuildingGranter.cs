/*
 * Grants the farm building when it is at level 0, the player has opened the FA app through a
 * cross-promo action, no menu is open and the external app check passes, all holding for 60
 * frames. The level is raised and the farm-granted menu opened together. ShowFarmFound, when
 * called, closes menus and passes the farm state to the new-building runner.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

/* FarmBuildingGranter
 * Grants Farm to player if player already has FarmAway
 */
public class FarmBuildingGranter : MonoBehaviour
{
    [Inject]
    private PlayerData                playerData;
    [Inject(Id = "Root")]
    private GameObject                Root;
    [Inject]
    private UIState                   uiState;
    [Inject]
    private SessionService            sessions;
    private BuildingState             farmHouseState;
    [Inject] private NewBuildingFoundRunner FoundRunner;

    [Inject]
    private void Init()
    {
        // Load building states, get FarmHouse state
        farmHouseState =
            playerData.BuildingStates.Find((BuildingState bs) => bs.Building.id == "Bsns_Farm_");

        XPromoPlugin.XPromoActions.Where((a) => a.target == "FA")
            .Subscribe((_) =>
        {
            playerData.HasOpenedFarmAwayFromXPromo.Value = true;
        })
            .AddTo(Root);

        IObservable<bool> shouldGrant =
            farmHouseState.Level.Select((l) => l == 0);

        var shouldShow = playerData.HasOpenedFarmAwayFromXPromo
                                   .And(uiState.NoMenusOpen)
                                   .And(shouldGrant)
                                   .Select((grant) => grant && XPromoPlugin.checkForExternalApp("FA"))
                                   .Select((shouldShow) => Observable.Return(shouldShow).DelayFrame(60)).Switch()
                                   .Where((shouldShow) => shouldShow);

        // Grant Farm at Menus Closed
        shouldShow.Take(1).Subscribe((_) =>
        {
            farmHouseState.Level.Value++;
            uiState.MenuOpen.Value = Menu.FarmGranted;
        }).AddTo(Root);
    }

    public void ShowFarmFound()
    {
        // Menus are closed before the farm state is handed to the runner.
        uiState.MenuOpen.Value = Menu.None;
        FoundRunner.NewBuildingFound.Value = farmHouseState;
    }
}
