using UniRx;
using UnityEngine;
using UnityEngine.UI;

//Service class to send events about touches over graphics
public class TouchDetector 
{
    /// <summary>
    /// Gets true on each raycast test over a TouchDetectorManager.
    /// </summary>
    public Subject<bool> ScreenTouched = new Subject<bool>();
}
