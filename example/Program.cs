// The start program: loads MainMenu, then runs each typed line and one frame after it.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Scenes.Type(line);
        }
    }
}
