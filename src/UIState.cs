/*
 * Holds the UI's shared reactive state: the open menu, a read-only flag derived from it that is
 * true exactly when it is Menu.None, two event subjects and a sequence-showing flag.
 */
using UniRx;
using UnityEngine;

public class UIState
{
    public ReactiveProperty<Menu> MenuOpen = new ReactiveProperty<Menu>(Menu.None);
    public ReadOnlyReactiveProperty<bool> NoMenusOpen;
    public Subject<string> Notifications = new Subject<string>();
    public Subject<LotState> BuildingToBeReplaced = new Subject<LotState>();
    public ReactiveProperty<bool> ShowingSequence = new ReactiveProperty<bool>(false);

    public UIState()
    {
        NoMenusOpen = MenuOpen.Select(m => m == Menu.None).ToReadOnlyReactiveProperty();
    }

    public void CloseMenus(string reason)
    {
        Debug.Log("Menus closed: " + reason);
        MenuOpen.Value = Menu.None;
    }
}
