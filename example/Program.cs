using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Starts the game's scene, runs the player loop for the given seconds (default 3) and prints
    /// the screen. What is named after the seconds happens at the start, as the player's taps or
    /// the rest of the game would make it: an ad placement's ad is shown ("carnival", "taxbreak"),
    /// a suitcase is found ("suitcase"), the first building's upgrade is found ("upgrade"), the
    /// first lot is chosen for a new building ("replace").
    /// </summary>
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        var game = Scene.Boot().Container;
        var player = game.Resolve<PlayerData>();
        foreach (var action in args.Skip(1))
        {
            if (action == "suitcase") game.Resolve<SuitcaseRunner>().SuitcasesFound.OnNext(SuitcaseSource.Gift);
            else if (action == "upgrade")
            {
                player.BuildingStates[0].Level.Value += 1;
                game.Resolve<SuitcaseRunner>().BuildingUpgradeFound.OnNext(new BuildingUpgrade { BuildingState = player.BuildingStates[0] });
            }
            else if (action == "replace")
            {
                game.Resolve<UIState>().MenuOpen.Value = Menu.ReplaceStructures;
                game.Resolve<UIState>().BuildingToBeReplaced.OnNext(player.LotStates[0]);
            }
            else game.Resolve<AdService>().ShowAd((AdPlacement)Enum.Parse(typeof(AdPlacement), action));
        }
        Engine.Run(seconds);
        Console.WriteLine($"--- screen after {seconds} s (frame {Time.frameCount}) ---");
        Console.WriteLine($"Menu: {game.Resolve<UIState>().MenuOpen.Value}, Gold: {player.Gold.Value}, Gems: {player.Gems.Value}");
        Console.Write(Scene.Screen());
    }
}
