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
                string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                string rest = w.Length > 1 ? w[1].Trim() : "";
                switch (w[0])
                {
                    case "wait":
                        if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) EngineHost.Run(s);
                        else Console.WriteLine("wait: SECONDS expected");
                        break;
                    case "send":
                        string[] a = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                        if (a.Length < 2) Console.WriteLine("send: OBJECT METHOD [ARG] expected");
                        else EngineHost.Send(a[0], a[1], a.Length > 2 ? a[2] : null);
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
                        Console.WriteLine("unknown command: " + w[0]);
                        break;
                }
            }
        }
    }
}
