// The start: dotnet run --project example -- LEVEL ENEMY_DEATHS PLAYER_SPEED RIVAL_SPEED...
// Plays one race and prints the HUD and the dummies' animations as they change, then the result.
using System;
using System.Linq;
using UnityEngine;

Race race = new Race(int.Parse(args[0]), int.Parse(args[1]), args.Skip(2).Select(float.Parse).ToArray());
string shown = null;
string[] played = new string[2];
for (int frame = 0; frame < 2000 && !race.Decided; frame++)
{
    race.Frame();
    string hud = "lap " + race.Hud.lapText.text + " position " + race.Hud.playerPosText.text;
    if (hud != shown)
    {
        Console.WriteLine(Time.time + "s " + hud);
        shown = hud;
    }
    for (int i = 0; i < played.Length; i++)
    {
        GameObject dummy = GameObject.FindWithTag("dummy" + (i + 1));
        string animation = dummy.GetComponent<Animation>().lastPlayed;
        if (animation != played[i])
        {
            Console.WriteLine(Time.time + "s " + dummy.name + " " + animation);
            played[i] = animation;
        }
    }
}
Console.WriteLine("Levelsuccesflag " + GlobalScripts.Levelsuccesflag + " Mode " + GlobalScripts.Mode);
