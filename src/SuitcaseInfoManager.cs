/*
 * Both public methods give the same result: they set the UI state's open menu to the suitcase info
 * menu.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class SuitcaseInfoManager : MonoBehaviour
{
    [Inject] private UIState uiState;

    public GameObject SlotsContainer;
    public GameObject SlotPrefab;

    public void OpenNext()
    {
        uiState.MenuOpen.Value = Menu.SuitcaseInfo;
    }

    public void OpenInfoOrOpeningSequence()
    {
        uiState.MenuOpen.Value = Menu.SuitcaseInfo;
    }
}
