/*
 * Hides every object in Tabs, then shows the given tab, which need not be in the list.
 */
using UnityEngine;

public class TabSwitcher : MonoBehaviour
{
    public GameObject[] Tabs;

    public void ActivateTab(GameObject tab)
    {
        foreach (GameObject g in Tabs)
        {
            g.SetActive(false);
        }
        tab.SetActive(true);
    }
}
