/*
 * Tests UI components built directly on new GameObjects: slerp particles, tab switching, toggle
 * change events, touch detection, random object choice and the persistent singleton. Single and
 * ReadsSingleOnAwake are helpers for the singleton test, and Click sends a pointer click through
 * the event system.
 */
using System.Linq;
using DorritoLib.Core;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : EngineTest
{
    class Single : SingletonMonoPersistent<Single> { }
    /// <summary>
    /// Reads Instance in Awake; added before Single, it runs before Single's own Awake.
    /// </summary>
    class ReadsSingleOnAwake : MonoBehaviour { void Awake() => _ = Single.Instance; }

    static void Click(GameObject target) => ExecuteEvents.Execute(target, new PointerEventData(null), ExecuteEvents.pointerClickHandler);

    [Fact]
    public void SlerpManagerSendsAPooledParticleToTheTargetForEachCall()
    {
        var slerps = new GameObject("Slerps").AddComponent<SlerpManager>();
        slerps.Pool = new GameObject("Pool").AddComponent<PoolManager>();
        slerps.Target = new GameObject("Hud").transform;
        slerps.Target.position = new Vector3(5, 6, 0);
        // Each of the three slerp entry points is checked the same way, starting from the origin.
        foreach (var call in new System.Action<Vector3>[] { slerps.SlerpFromHud, slerps.SlerpFromWorld, slerps.SlerpFromWorldToWorld })
        {
            call(Vector3.zero);
            var particle = slerps.Pool.transform.GetChild(0);
            // Halfway, the particle is still on its way.
            Engine.Run(slerps.time / 2);
            Assert.NotEqual(slerps.Target.position, particle.position);
            // After the remaining time plus 0.1 s, the particle sits on the target and is
            // deactivated. One child across all three calls shows the particle is reused.
            Engine.Run(slerps.time / 2 + 0.1f);
            Assert.Equal(slerps.Target.position, particle.position);
            Assert.False(particle.gameObject.activeSelf);
            Assert.Equal(1, slerps.Pool.transform.childCount);
        }
    }

    [Fact]
    public void TabSwitcherShowsOnlyTheChosenTab()
    {
        var tabs = new GameObject().AddComponent<TabSwitcher>();
        tabs.Tabs = new[] { new GameObject("a"), new GameObject("b") };
        var other = new GameObject("other");
        // An object outside Tabs is activated while every listed tab is hidden.
        tabs.ActivateTab(other);
        Assert.True(other.activeSelf);
        Assert.All(tabs.Tabs, t => Assert.False(t.activeSelf));
        tabs.ActivateTab(tabs.Tabs[1]);
        Assert.Equal(new[] { false, true }, tabs.Tabs.Select(t => t.activeSelf));
    }

    [Fact]
    public void ToggleChangeFiresOnlyOnClicksThatLeaveTheWantedState()
    {
        var change = new GameObject().AddComponent<ToggleChange>();
        var toggle = change.GetComponent<Toggle>();
        int fired = 0;
        change.OnChange.AddListener(() => fired++);
        // The first click turns the toggle on and fires.
        Click(toggle.gameObject);
        Assert.True(toggle.isOn);
        Assert.Equal(1, fired);
        // The second click turns it off without firing, and setting isOn back by code does not
        // fire either.
        Click(toggle.gameObject);
        toggle.isOn = true;
        Assert.Equal(1, fired);
        // With fireWhenToggledOn false, the next click, which turns the toggle off, fires.
        change.fireWhenToggledOn = false;
        Click(toggle.gameObject);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void TouchDetectorReportsRaycastsAndLetsThemThrough()
    {
        var context = Scene.Boot();
        var manager = Object.FindObjectOfType<TouchDetectorManager>();
        int touches = 0;
        context.Container.Resolve<TouchDetector>().ScreenTouched.Subscribe(_ => touches++);
        // The detector reports a touch and returns false, so the raycast passes through.
        Assert.False(manager.IsRaycastLocationValid(new Vector2(), null));
        Assert.Equal(1, touches);
        Assert.Equal(Color.clear, manager.color);
        var touchable = new GameObject().AddComponent<Touchable>();
        // Touchable accepts the raycast; both are drawn clear.
        Assert.True(touchable.IsRaycastLocationValid(new Vector2(), null));
        Assert.Equal(Color.clear, touchable.color);
    }

    [Fact]
    public void RandomGameObjectShowsExactlyOneOfItsPool()
    {
        var chosen = new System.Collections.Generic.HashSet<int>();
        // Over 30 runs, more than one index must be chosen, so the choice varies.
        for (int run = 0; run < 30; run++)
        {
            var pool = Enumerable.Range(0, 3).Select(i => new GameObject("o" + i)).ToArray();
            foreach (var o in pool) o.SetActive(false);
            var holder = new GameObject();
            // The holder is activated only after objectPool is set, so its activation sees the
            // pool.
            holder.SetActive(false);
            holder.AddComponent<randomGameObject>().objectPool = pool;
            holder.SetActive(true);
            Assert.Single(pool, o => o.activeSelf);
            chosen.Add(System.Array.FindIndex(pool, o => o.activeSelf));
        }
        Assert.True(chosen.Count > 1);
    }

    [Fact]
    public void PersistentSingletonKeepsTheFirstCopyReadBeforeItsAwakeAndDestroysALaterOne()
    {
        var scene = new GameObject("Scene");
        // The object stays inactive until both components are added; activation then runs their
        // Awake calls in the order they were added.
        scene.SetActive(false);
        scene.AddComponent<ReadsSingleOnAwake>();
        var first = scene.AddComponent<Single>();
        scene.SetActive(true);
        Assert.True(first != null);
        var second = new GameObject("copy");
        second.AddComponent<Text>();
        second.AddComponent<Single>();
        // The whole copy GameObject is destroyed, not just the component, and the first instance
        // stays.
        Assert.True(second == null);
        Assert.Same(first, Single.Instance);
        Assert.True(Single.Created);
    }
}
