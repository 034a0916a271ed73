using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The host's part: builds the scene's objects with their fields wired, as a loaded scene holds
/// them, runs its SceneContext with GameInstaller, and reads back what the screen shows.
/// </summary>
public static class Scene
{
    public static SceneContext Boot()
    {
        var root = new GameObject("Root");
        var canvas = Child(root, "Canvas");
        Child(canvas, "TouchDetector").AddComponent<TouchDetectorManager>();

        var context = new GameObject("SceneContext").AddComponent<SceneContext>();
        var installer = context.gameObject.AddComponent<GameInstaller>();
        installer.Root = root;
        context.Installers.Add(installer);
        context.Run();
        return context;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>Every active object of the scene, indented under its parent, with its text.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            Print(t, 0, screen);
        return screen.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder screen)
    {
        var text = t.GetComponent<Text>();
        screen.AppendLine(new string(' ', depth * 2) + t.name + (text != null ? ": " + text.text : ""));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1, screen);
    }
}
