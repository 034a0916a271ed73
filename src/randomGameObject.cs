/*
 * Activates one randomly chosen pool object on Awake.
 */
using UnityEngine;

public class randomGameObject : MonoBehaviour
{
    public GameObject[] objectPool;
    private int currentIndex;

    private void Awake()
    {
        int current = Random.Range(0, this.objectPool.Length);
        // currentIndex is still 0 here, so index 0 is hidden first and shown again if it was
        // picked.
        this.objectPool[currentIndex].SetActive(false);
        currentIndex = current;
        this.objectPool[currentIndex].SetActive(true);
    }
}
