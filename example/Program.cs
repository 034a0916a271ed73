using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>Starts the game's scene, runs the player loop for the given seconds (default 3) and prints the screen.</summary>
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        Scene.Boot();
        Engine.Run(seconds);
        Console.WriteLine($"--- screen after {seconds} s (frame {Time.frameCount}) ---");
        Console.Write(Scene.Screen());
    }
}
