// The start: builds the game's scene in code (the part Unity's scene loading would do) and hands it
// to the engine stand-in's loop, which reads the commands from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable("FALLING_TOWER_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "falling-tower");
        Scene.Build(data);
        Engine.Run(Console.In);
    }
}
