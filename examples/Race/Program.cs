using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part for a race: stores the menu choices given as key=value arguments,
/// builds the track scene, then runs frames step by step from standard input. Each line is the
/// seconds to run, then what is held meanwhile: axes as Vertical=1 or Horizontal=-1, keys by
/// their KeyCode name. Prints the countdown, the HUD and the result as they change.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        foreach (string arg in args)
        {
            string[] pair = arg.Split('=', 2);
            if (int.TryParse(pair[1], out int number))
            {
                PlayerPrefs.SetInt(pair[0], number);
            }
            else
            {
                PlayerPrefs.SetString(pair[0], pair[1]);
            }
        }

        var scene = new TrackScene();
        string countdown = "", hud = "";
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            var keys = new List<KeyCode>();
            for (int i = 1; i < words.Length; i++)
            {
                string[] axis = words[i].Split('=');
                if (axis.Length == 2)
                {
                    Host.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                }
                else
                {
                    KeyCode key = Enum.Parse<KeyCode>(words[i]);
                    keys.Add(key);
                    Host.Press(key);
                }
            }
            for (int frames = (int)Math.Round(float.Parse(words[0], CultureInfo.InvariantCulture) / 0.02f); frames > 0; frames--)
            {
                Host.Frame();
                if (scene.countdown.text != countdown && scene.countdown.text != "")
                {
                    Console.WriteLine(scene.countdown.text);
                }
                countdown = scene.countdown.text;
                if (scene.hud.text != hud)
                {
                    Console.WriteLine("Pos " + scene.hud.text.Replace("\n", "  Lap "));
                    hud = scene.hud.text;
                }
                if (scene.finish.activeSelf)
                {
                    Console.WriteLine(scene.result.text);
                    return;
                }
            }
            keys.ForEach(Host.Release);
            Host.SetAxis("Vertical", 0);
            Host.SetAxis("Horizontal", 0);
        }
    }
}
