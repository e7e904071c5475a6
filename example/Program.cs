using System;
using UnityEngine;

/// <summary>
/// The start. Each line typed is one of: a button's name (clicks it), a number (runs that many
/// seconds of game time), "tap" (taps the game view) or "show NAME" (prints the texts under NAME).
/// At the end of the input the game quits and its progress is saved to PlayerPrefs.txt.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Start();
        Console.WriteLine(Game.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            if (double.TryParse(line, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double seconds))
                PlayerLoop.Run((float)seconds);
            else if (line == "tap")
                Game.Tap();
            else if (line.StartsWith("show "))
                Console.WriteLine(Game.Show(line.Substring(5).Trim()));
            else if (!Game.Click(line))
                Console.WriteLine("no button " + line + " takes clicks");
            Console.WriteLine(Game.Status());
        }
        PlayerLoop.Quit();
    }
}
