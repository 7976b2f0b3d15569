using UnityEngine;

/// <summary>
/// Does Unity's part for the race scripts: builds the scene that a level of the game holds (six
/// waypoints along a track, the two dummies, one car per speed with the player's first, and the HUD)
/// and plays its frames, driving each car toward its CurrentWaypoint as the game's driving does.
/// </summary>
public class Race
{
    public const float FrameLength = 0.25f;

    public LapManager[] Cars;

    public float[] Speeds;

    public PlayerManager Hud;

    public Race(int level, int enemyDeaths, float[] speeds)
    {
        GlobalScripts.CurrLevelIndex = level;
        GlobalScripts.EnemyDeath = enemyDeaths;
        Engine.NewScene();
        Transform[] waypoints = new Transform[6];
        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i] = new GameObject("Waypoint" + i).transform;
            waypoints[i].position = new Vector3(100f * (i + 1), 0f, 0f);
        }
        foreach (string tag in new[] { "dummy1", "dummy2" })
        {
            GameObject dummy = new GameObject(tag);
            dummy.tag = tag;
            dummy.AddComponent<Rigidbody>();
            dummy.AddComponent<Animation>();
        }
        Speeds = speeds;
        Cars = new LapManager[speeds.Length];
        for (int i = 0; i < speeds.Length; i++)
        {
            GameObject car = new GameObject("Car" + i);
            if (i == 0)
            {
                car.tag = "Player";
            }
            Cars[i] = car.AddComponent<LapManager>();
            Cars[i].TotalLaps = 1;
            Cars[i].TotalWaypoints = waypoints;
            Cars[i].CurrentWaypoint = waypoints[0].gameObject;
        }
        Hud = new GameObject("HUD").AddComponent<PlayerManager>();
        Hud.opponentCars = Cars;
        Hud.lapText = new GameObject("LapText").AddComponent<UILabel>();
        Hud.playerPosText = new GameObject("PosText").AddComponent<UILabel>();
    }

    public bool Decided { get { return GlobalScripts.Levelsuccesflag || GlobalScripts.Mode == 1; } }

    public void Frame()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            Cars[i].transform.position = Vector3.MoveTowards(Cars[i].transform.position, Cars[i].CurrentWaypoint.transform.position, Speeds[i] * FrameLength);
        }
        Engine.PlayFrame(FrameLength);
    }
}
