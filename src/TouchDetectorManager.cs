using Zenject;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

//This is the one that detects if there's a touch over graphics
public class TouchDetectorManager : Graphic, ICanvasRaycastFilter
{
    [Inject] 
    private TouchDetector touchDetector;

    public void OnEnable()
    {
        base.OnEnable();
        // Clear colour keeps it invisible while still being raycast.
        color = Color.clear;
    }

    public virtual bool IsInteractable()
    {
        return true;
    }

    /// <summary>
    /// Every raycast test counts as a touch, possibly several per touch. Returning false lets the
    /// hit pass through to graphics below.
    /// </summary>
    public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if(touchDetector!=null)
            touchDetector.ScreenTouched.OnNext(true);
        return false;
    }   
}
