/*
 * Each test builds a Race, plays its frames and checks what the race scripts leave behind: which
 * waypoint a car heads for, laps, PlayerManager.LapNo for each level, win or loss, dummy1's
 * animations, each car's rank and the HUD text. NewRace must be used instead of constructing Race
 * directly, because Race sets the level and enemy deaths but not the win and loss statics that
 * Decided reads. Time.time is never reset, so timing checks work relative to the current time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share statics (GlobalScripts, PlayerManager.LapNo and posit), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTests
{
    static Race NewRace(int level, int enemyDeaths, params float[] speeds)
    {
        // Without this reset, a win or loss left by an earlier race would make the new race
        // Decided before its first frame.
        GlobalScripts.Levelsuccesflag = false;
        GlobalScripts.Mode = 0;
        return new Race(level, enemyDeaths, speeds);
    }

    static void PlayUntilDecided(Race race)
    {
        // This caps a race at 400 frames of 0.25 s, which is 100 s of game time. The loop stops on
        // the first frame that decides it.
        for (int frame = 0; frame < 400 && !race.Decided; frame++)
        {
            race.Frame();
        }
    }

    [Fact]
    public void CarMovesOnWithin50UnitsOfItsWaypointAndEachLevelStepsLapNo()
    {
        // A speed of 0 keeps Race.Frame from moving the car, so only the positions set here count.
        // Waypoint 0 is at x = 100. A car at x = 49, 51 units away, keeps waypoint 0; a car at x =
        // 51, 49 units away, moves on to waypoint 1.
        Race race = NewRace(0, 1, 0f);
        LapManager car = race.Cars[0];
        float x = car.TotalWaypoints[0].position.x;
        car.transform.position = new Vector3(x - 51f, 0f, 0f);
        race.Frame();
        Assert.Equal(0, car.CurrentWaypointnumber);
        car.transform.position = new Vector3(x - 49f, 0f, 0f);
        race.Frame();
        Assert.Equal(1, car.CurrentWaypointnumber);
        Assert.Same(car.TotalWaypoints[1].gameObject, car.CurrentWaypoint);

        // At speed 100 a car moves 25 units per frame. The list records each new LapNo. For level
        // 2 it must read 0, 1, 2, 3.
        for (int level = 0; level <= 4; level++)
        {
            race = NewRace(level, 3, 100f);
            List<int> lapNos = new List<int> { 0 };
            for (int frame = 0; frame < 400 && !race.Decided; frame++)
            {
                race.Frame();
                if (PlayerManager.LapNo != lapNos.Last())
                {
                    lapNos.Add(PlayerManager.LapNo);
                }
            }
            // An extra frame after the win checks that CurrentLap stays at TotalLaps.
            race.Frame();
            Assert.Equal(Enumerable.Range(0, level + 2), lapNos);
            Assert.Equal(1, race.Cars[0].CurrentLap);
        }

        for (int level = 0; level <= 4; level++)
        {
            race = NewRace(level, 3, 100f);
            car = race.Cars[0];
            // TotalLaps is raised after construction, so the finished first lap restarts at
            // waypoint 0. A second lap is then needed to win. At the end LapNo is 2 for level 0
            // and level + 1 otherwise, for example 4 for level 3.
            car.TotalLaps = 2;
            for (int frame = 0; frame < 400 && car.CurrentLap == 0; frame++)
            {
                race.Frame();
            }
            race.Frame();
            Assert.Equal(new[] { 1, 0 }, new[] { car.CurrentLap, car.CurrentWaypointnumber });
            PlayUntilDecided(race);
            Assert.Equal(2, car.CurrentLap);
            Assert.Equal(level == 0 ? 2 : level + 1, PlayerManager.LapNo);
            Assert.True(GlobalScripts.Levelsuccesflag);
        }
    }

    [Fact]
    public void PlayerWinsOnlyFirstAndWithTheLevelsEnemyDeaths()
    {
        // These are the enemy deaths needed on levels 0 to 4. With one fewer death the player
        // loses (Mode 1), even though at 100 the player beats the rival at 80.
        int[] needed = { 1, 1, 2, 2, 3 };
        for (int level = 0; level <= 4; level++)
        {
            PlayUntilDecided(NewRace(level, needed[level], 100f, 80f));
            Assert.True(GlobalScripts.Levelsuccesflag);
            Assert.Equal(0, GlobalScripts.Mode);

            PlayUntilDecided(NewRace(level, needed[level] - 1, 100f, 80f));
            Assert.False(GlobalScripts.Levelsuccesflag);
            Assert.Equal(1, GlobalScripts.Mode);
        }

        // The faster rival finishing its lap does not end the race by itself. The race is decided
        // only later, and then as a loss.
        Race race = NewRace(0, 1, 80f, 100f);
        for (int frame = 0; frame < 400 && race.Cars[1].CurrentLap == 0; frame++)
        {
            race.Frame();
        }
        race.Frame();
        Assert.Equal(1, race.Cars[1].CurrentLap);
        Assert.False(race.Decided);
        PlayUntilDecided(race);
        Assert.False(GlobalScripts.Levelsuccesflag);
        Assert.Equal(1, GlobalScripts.Mode);
    }

    [Fact]
    public void Dummy1FallsAndSplitsAtWaypoint1ThenIdlesTwoSecondsLater()
    {
        Race race = NewRace(0, 1, 100f);
        GameObject dummy = GameObject.FindWithTag("dummy1");
        Animation animation = dummy.GetComponent<Animation>();
        for (int frame = 0; frame < 40 && animation.lastPlayed == null; frame++)
        {
            race.Frame();
        }
        Assert.Equal("split", animation.lastPlayed);
        Assert.Equal(2, race.Cars[0].CurrentWaypointnumber);
        Assert.True(dummy.rigidbody.useGravity);
        float split = Time.time;
        // Suppose the split happens at time t. Frames run while the next one would end before t +
        // 2, so the last one ends at t + 1.75. The frame at t + 2 then has to switch the animation
        // to idle.
        while (Time.time + Race.FrameLength < split + 2f)
        {
            race.Frame();
            Assert.Equal("split", animation.lastPlayed);
        }
        race.Frame();
        Assert.Equal("idle", animation.lastPlayed);
    }

    [Fact]
    public void CarsAheadByLapWaypointOrDistanceRankAhead()
    {
        // With both speeds at 0 nothing moves, so ranks depend only on the fields set by hand.
        // Rank 1 is in front. A higher lap beats a higher waypoint. With equal lap and waypoint, a
        // is 10 units from waypoint 3 at x = 400 while b is at the origin, so a is closer and
        // ranks first.
        Race race = NewRace(0, 1, 0f, 0f);
        LapManager a = race.Cars[0];
        LapManager b = race.Cars[1];
        a.CurrentWaypointnumber = 3;
        b.CurrentLap = 1;
        Assert.Equal(2, a.CompareDistanceToOthers(race.Cars));
        Assert.Equal(1, b.CompareDistanceToOthers(race.Cars));

        b.CurrentLap = 0;
        Assert.Equal(1, a.CompareDistanceToOthers(race.Cars));
        Assert.Equal(2, b.CompareDistanceToOthers(race.Cars));

        b.CurrentWaypointnumber = 3;
        a.transform.position = new Vector3(a.TotalWaypoints[3].position.x - 10f, 0f, 0f);
        Assert.Equal(1, a.CompareDistanceToOthers(race.Cars));
        Assert.Equal(2, b.CompareDistanceToOthers(race.Cars));

        // With equal distance, neither car counts as ahead, and both get rank 2.
        b.transform.position = a.transform.position;
        Assert.Equal(2, a.CompareDistanceToOthers(race.Cars));
        Assert.Equal(2, b.CompareDistanceToOthers(race.Cars));
    }

    [Fact]
    public void HudShowsLapNoOverEachLevelsTotalAndThePosition()
    {
        for (int level = 0; level <= 4; level++)
        {
            // The player stays still while the rival moves 2.5 units per frame toward waypoint 0,
            // so the player shows position 2. The first Frame runs Start before LapNo is set by
            // hand. Level 2 must then show "[2 / 3]".
            Race race = NewRace(level, 1, 0f, 10f);
            race.Frame();
            PlayerManager.LapNo = level;
            race.Frame();
            Assert.Equal("[" + level + " / " + (level + 1) + "]", race.Hud.lapText.text);
            Assert.Equal("2", race.Hud.playerPosText.text);
        }
    }

    [Fact]
    public void LevelOutsideZeroToFourLeavesProgressFrozen()
    {
        // At 25 units per frame, the car is at waypoint 0 after 4 frames and would move on in
        // levels 0 to 4. Level 5 must still show waypoint 0 and LapNo 0 after 40 frames.
        Race race = NewRace(5, 3, 100f);
        for (int frame = 0; frame < 40; frame++)
        {
            race.Frame();
        }
        Assert.Equal(0, race.Cars[0].CurrentWaypointnumber);
        Assert.Equal(0, PlayerManager.LapNo);
    }
}
