/*
 * Passes a start position to a pooled SlerpParticle and aims it at Target's position, using the
 * configured duration, animator and trigger name. The three methods differ in which SlerpParticle
 * call they make and whether UiCamera is passed.
 */
using DorritoLib.Core;
using DorritoLib.Toast;
using UnityEngine;

public class SlerpManager : MonoBehaviour
{
    public Camera UiCamera;
    public Animator TargetAnimator;
    public Transform Target;
    public PoolManager Pool;
    public float time = 0.5f;
    public string Trigger = "Coinhit";

    public void SlerpFromHud(Vector3 fromWhere)
    {
        // Unlike the other two, this overload is given no camera.
        Pool.GetPooledComponent<SlerpParticle>().SlerpParticlesToUI(fromWhere,Target.position,time,TargetAnimator, Trigger,true,null);
    }
    public void SlerpFromWorld(Vector3 fromWhere)
    {
        Pool.GetPooledComponent<SlerpParticle>().SlerpParticlesToUI(fromWhere,Target.position,time, TargetAnimator, Trigger, UiCamera, true, null);
    }

    public void SlerpFromWorldToWorld(Vector3 fromWhere)
    {
Pool.GetPooledComponent<SlerpParticle>().SlerpParticlesToWorld(fromWhere,Target.position,time, TargetAnimator, Trigger, UiCamera, true, null);
    }
}
