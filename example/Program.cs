using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Starts the game's scene, runs the player loop for the given seconds (default 3) and prints
    /// the screen. Ad placements named after the seconds are shown at the start, as a player's
    /// taps on their buttons would.
    /// </summary>
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        var container = Scene.Boot().Container;
        foreach (var placement in args.Skip(1))
            container.Resolve<AdService>().ShowAd((AdPlacement)Enum.Parse(typeof(AdPlacement), placement));
        Engine.Run(seconds);
        var player = container.Resolve<PlayerData>();
        Console.WriteLine($"--- screen after {seconds} s (frame {Time.frameCount}) ---");
        Console.WriteLine($"Menu: {container.Resolve<UIState>().MenuOpen.Value}, Gold: {player.Gold.Value}, Gems: {player.Gems.Value}");
        Console.Write(Scene.Screen());
    }
}
