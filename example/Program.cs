// The start: does the engine's part of loading the play scene, presses the start button and runs frames
// until the end screen appears (or 120 simulated seconds pass). See README.md.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float hold = 0;
        if (args.Length < 1 || args.Length > 2 || (args[0] != "solo" && args[0] != "pair")
            || (args.Length == 2 && !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out hold)))
        {
            Console.WriteLine("usage: dotnet run --project example -- solo|pair [vertical axis value the players hold, default 0]");
            return 2;
        }

        var scene = new PlayScene(args[0] == "solo");
        Host.Register(0, scene.Build);
        Host.Load(0);
        Host.Frame();
        scene.StartButton.onClick.Invoke();
        GameObject[] kites = scene.Solo ? new[] { scene.KiteSolo } : new[] { scene.KiteRed, scene.KiteBlack };

        for (int frame = 1; !scene.EndScreenGraphics.activeSelf && !Host.QuitRequested && Time.time < 120; frame++)
        {
            for (int i = 0; i < 5; i++) Host.Axis("Vertical" + i, hold);
            Host.Frame();
            if (frame % 50 == 0)
                Console.WriteLine($"t={Time.time,5:F1}s " + string.Join(" ", kites.Select(k =>
                    $"{k.name}: pos {k.transform.position} speed {k.GetComponent<Rigidbody2D>().velocity.magnitude:F1}"))
                    + $" birds knocked: {UnityEngine.Object.FindObjectsOfType<Bird>().Count(b => b.knocked)}");
        }
        PlayerPrefs.Save();

        Console.WriteLine(scene.EndScreenGraphics.activeSelf ? "End screen:" : "No landing within 120 s:");
        Console.WriteLine($"  birds caught: {scene.Caught.text}");
        Console.WriteLine($"  highscore: {scene.Highscore.text}");
        Console.WriteLine($"  {scene.BirdTotal.GetComponentInChildren<UnityEngine.UI.Text>().text}");
        Console.WriteLine($"  distance: {scene.Distance.text}");
        return 0;
    }
}
