/*
 * Invokes OnChange whenever a pointer click on the Toggle finds isOn equal to fireWhenToggledOn.
 * AddTo disposes the subscription when this component is destroyed.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleChange : MonoBehaviour
{
    public bool fireWhenToggledOn = true;
    public UnityEvent OnChange=new UnityEvent();

    public void Awake()
    {
        var toggle = GetComponent<Toggle>();
        toggle.OnPointerClickAsObservable()
            .Where(_ => toggle.isOn == fireWhenToggledOn).Subscribe(_ => OnChange.Invoke()).AddTo(this);
    }
}
