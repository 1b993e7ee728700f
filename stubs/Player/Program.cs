// Stand-in for the Unity player's host (no Unity here): makes the object Main with the game's Main component, then runs frames and the native side's messages as typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        /// <summary>Commands: wait SECONDS | send OBJECT METHOD [ARG] | click NAME | show | quit. Frames run only during wait.</summary>
        public static void Main()
        {
            GameObject main = EngineHost.CreateRoot("Main");
            main.AddComponent(Type.GetType("Main, Game", true));
            string line;
            while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string rest = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "wait":
                        if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) EngineHost.Run(seconds);
                        else Console.WriteLine("wait: SECONDS expected");
                        break;
                    case "send":
                        string[] parts = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length < 2) Console.WriteLine("send: OBJECT METHOD [ARG] expected");
                        else EngineHost.Send(parts[0], parts[1], parts.Length > 2 ? parts[2] : null);
                        break;
                    case "click":
                        if (!EngineHost.Click(rest)) Console.WriteLine("click: no active clickable object '" + rest + "'");
                        break;
                    case "show":
                        Console.Write(EngineHost.Show());
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
        }
    }
}
