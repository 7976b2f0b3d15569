/*
 * Tracks one car's progress around a circuit of waypoints and ranks it against other cars. Each
 * frame, Update calls CheckThecheckPoint, which picks a per-level controller from
 * GlobalScripts.CurrLevelIndex. The controller advances CurrentWaypointnumber when the car comes
 * within 50 units of the target waypoint. At the last waypoint it bumps CurrentLap and wraps back
 * to 0, writes progress into the static PlayerManager.LapNo, and after the final lap sets
 * GlobalScripts result flags for the car tagged Player. CompareDistanceToOthers reads CurrentLap,
 * CurrentWaypointnumber and RelativeDistance from each LapManager to compute a race position,
 * which PlayerManager displays.
 */
using UnityEngine;

public class LapManager : MonoBehaviour
{
    /// <summary>
    /// CurrentLap is compared with this by equality, so it must be reachable by counting up one at
    /// a time from CurrentLap's starting value.
    /// </summary>
    public int TotalLaps;

    public int CurrentLap;

    /// <summary>
    /// Waypoints in driving order; the last entry acts as the lap line, and the array must not be
    /// empty because Start indexes into it.
    /// </summary>
    public Transform[] TotalWaypoints;

    /// <summary>
    /// Index into TotalWaypoints of the waypoint the car is heading for, not the one it last
    /// passed.
    /// </summary>
    public int CurrentWaypointnumber;

    /// <summary>
    /// Kept in step with CurrentWaypointnumber as the GameObject of the target waypoint.
    /// </summary>
    public GameObject CurrentWaypoint;

    public Transform target;
	
    /// <summary>
    /// Once set, the dummy1 split never replays, even on later laps; nothing in this class resets
    /// it.
    /// </summary>
    private bool dummy1Split = false;

    private bool dummy2Split = false;
	void Start()
	{
        
        // CurrentWaypointnumber must already be a valid index here, whatever value the Inspector
        // gave it.
        CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;
        target = transform;
	}

	void Update()
	{
        // Runs every frame, so the 50-unit checks in the controllers act as a per-frame proximity
        // test.
        CheckThecheckPoint();
	}

    /// <summary>
    /// Level indexes outside 0–4 match no branch, so the car's waypoint and lap state stay frozen.
    /// </summary>
    private void CheckThecheckPoint()
    {
        if (GlobalScripts.CurrLevelIndex == 0)
        {
            Level01Controller();
        }
        else if (GlobalScripts.CurrLevelIndex == 1)
        {
            Level02Controller();
        }
        else if (GlobalScripts.CurrLevelIndex == 2)
        {
            Level03Controller();
        }
        else if (GlobalScripts.CurrLevelIndex == 3)
        {
            Level04Controller();
        }
        else if (GlobalScripts.CurrLevelIndex == 4)
        {
            Level05Controller();
        }
    }

    /// <summary>
    /// Straight-line distance from the car to its target waypoint; CompareDistanceToOthers uses it
    /// as a tie-break, where smaller means further ahead.
    /// </summary>
    public float RelativeDistance()
    {
        return (transform.position - TotalWaypoints[CurrentWaypointnumber].position).magnitude;
    }

    /// <summary>
    /// Level 0 progression. It advances at most one waypoint per frame, because the index changes
    /// before the next frame measures against the new target.
    /// </summary>
    public void Level01Controller()
    {
        if (Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position) < 50f)
        {

            //If Player Enter the first Waypoint
            if (CurrentWaypointnumber == 1 && dummy1Split == false)
            {
                // The flag keeps later laps, which reach waypoint 1 again, from replaying the
                // split.
                dummy1Split = true;
                // Turns gravity on for the object tagged dummy1 and plays its split clip;
                // FindWithTag runs each time, so an object with that tag must exist in the scene.
                GameObject.FindWithTag("dummy1").rigidbody.useGravity = true;
                GameObject.FindWithTag("dummy1").GetComponent<Animation>().Play("split");
                // Invoke finds the method by its name string, so renaming waitFun1 breaks this
                // without a compile error; after 2 seconds it returns the dummy to idle.
                Invoke("waitFun1", 2f);
            }
            //If Player Enter the second Waypoint
            if (CurrentWaypointnumber == 2 && dummy2Split == false)
            {
                dummy2Split = true;
                GameObject.FindWithTag("dummy2").rigidbody.useGravity = true;
                GameObject.FindWithTag("dummy2").GetComponent<Animation>().Play("split");
                Invoke("waitFun2", 2f);
            }

            // On the last waypoint the index goes back to 0 for the next lap; after the final lap
            // it stays, so later frames in range keep passing through this block and the
            // CurrentLap != TotalLaps guard stops the lap count from rising past TotalLaps.
            if ((TotalWaypoints.Length - 1) == CurrentWaypointnumber)
            {
                // Example with 5 waypoints, TotalLaps 2 and CurrentLap starting at 0: reaching
                // index 4 makes CurrentLap 1 and wraps to 0; reaching index 4 again makes it 2,
                // the index stays at 4, and the finish check below runs.
                if (CurrentLap != TotalLaps)
                {
                    CurrentLap++;
                    // Every LapManager running level 0 writes this shared static, opponents
                    // included.
                    PlayerManager.LapNo = CurrentLap;
                    if (CurrentLap != TotalLaps)
                    {
                        CurrentWaypointnumber = 0;
                    }
                }
                Debug.Log("WayPoint"+CurrentLap.ToString()+"totl "+ TotalLaps.ToString());
                // Runs on each frame the car stays in range after finishing, so the result flags
                // can be set repeatedly.
                if (CurrentLap == TotalLaps)
                {
                    Debug.Log("WayPointFinal" + CurrentLap.ToString() + "totl " + TotalLaps.ToString());
                    if (GlobalScripts.CurrLevelIndex == 0)
                    {
                        Debug.Log(transform.tag);
                        // Winning needs this car to be the player, PlayerManager.posit to rank it
                        // first and at least one enemy death; posit is written in
                        // PlayerManager.Update and may come from the previous frame, depending on
                        // script order.
                        if (transform.tag == "Player" && PlayerManager.posit == 1 && GlobalScripts.EnemyDeath >= 1)
                        {
                            GlobalScripts.Levelsuccesflag = true;
                        }
                        else
                        {
                            if (transform.tag == "Player")
                            {
                                // A player who finishes without meeting the win rule gets Mode 1;
                                // cars with other tags finish without touching GlobalScripts.
                                GlobalScripts.Mode = 1;
                            }

                        }
                    }
                }
            }
            else
            {
                CurrentWaypointnumber++;
            }
            Debug.Log("Enter WayPoint"+CurrentWaypointnumber.ToString());
            // Still runs on the last waypoint after the final lap, where the index is unchanged, so
            // it re-points at the same waypoint.
            CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;
            
        }
    }

    /// <summary>
    /// Level 1 progression follows the same waypoint and lap rules as level 0. Only dummy2 splits,
    /// at waypoint 3, and LapNo follows fixed stages: 1 at waypoint 2 and 2 at the last waypoint.
    /// Position and distance are logged every frame.
    /// </summary>
    public void Level02Controller()
    {
        Debug.Log("Enter  Leve2" + CurrentWaypointnumber);
        Debug.Log("Enter  Leve2 Dis  " + Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position));
        if (Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position) < 50f)
        {
            Debug.Log("Enter  Leve2" + CurrentWaypointnumber);
            if (CurrentWaypointnumber == 3 && dummy2Split == false)
            {
                dummy2Split = true;
                GameObject.FindWithTag("dummy2").rigidbody.useGravity = true;
                GameObject.FindWithTag("dummy2").GetComponent<Animation>().Play("split");
                Invoke("waitFun2", 2f);
            }
            // Set each time waypoint 2 is reached, on every lap.
            if (CurrentWaypointnumber == 2)
            {
                PlayerManager.LapNo = 1;
            }

            if ((TotalWaypoints.Length - 1) == CurrentWaypointnumber)
            {
                if (CurrentLap != TotalLaps)
                {
                    // LapNo is set to 2 before CurrentLap changes, so it stays 2 whatever lap
                    // count follows.
                    PlayerManager.LapNo = 2;
                    CurrentLap++;
                    if (CurrentLap != TotalLaps)
                    {
                        CurrentWaypointnumber = 0;
                    }
                }
                if (CurrentLap == TotalLaps && GlobalScripts.CurrLevelIndex == 1)
                {
                    if (transform.tag == "Player" && PlayerManager.posit == 1 && GlobalScripts.EnemyDeath >= 1)
                    {
                        GlobalScripts.Levelsuccesflag = true;
                    }
                    else
                    {
                        if (transform.tag == "Player")
                        {
                            GlobalScripts.Mode = 1;
                        }

                    }

                }
                       
                
            }
            else
            {
                CurrentWaypointnumber++;
            }
            CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;

        }
    }

    /// <summary>
    /// Level 2 progression splits both dummies like level 0. It sets LapNo to the reached
    /// waypoint's index, 1 or 2, then to 3 at the last waypoint; winning needs at least two enemy
    /// deaths.
    /// </summary>
    public void Level03Controller()
    {
        if (Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position) < 50f)
        {

            //If Player Enter the first Waypoint
            if (CurrentWaypointnumber == 1 && dummy1Split == false)
            {
                dummy1Split = true;
                GameObject.FindWithTag("dummy1").rigidbody.useGravity = true;
                GameObject.FindWithTag("dummy1").GetComponent<Animation>().Play("split");
                Invoke("waitFun1", 2f);
            }
            //If Player Enter the second Waypoint
            if (CurrentWaypointnumber == 2 && dummy2Split == false)
            {
                dummy2Split = true;
                GameObject.FindWithTag("dummy2").rigidbody.useGravity = true;
                GameObject.FindWithTag("dummy2").GetComponent<Animation>().Play("split");
                Invoke("waitFun2", 2f);
            }
            if (CurrentWaypointnumber == 1)
            {
                PlayerManager.LapNo = 1;
            }
            if (CurrentWaypointnumber == 2)
            {
                PlayerManager.LapNo = 2;
            }

            if ((TotalWaypoints.Length - 1) == CurrentWaypointnumber)
            {
                if (CurrentLap != TotalLaps)
                {
                    PlayerManager.LapNo = 3;
                    CurrentLap++;
                    if (CurrentLap != TotalLaps)
                    {
                        CurrentWaypointnumber = 0;
                    }
                }
                if (CurrentLap == TotalLaps && GlobalScripts.CurrLevelIndex == 2)
                {
                    if (transform.tag == "Player" && PlayerManager.posit == 1 && GlobalScripts.EnemyDeath >= 2)
                    {
                        GlobalScripts.Levelsuccesflag = true;
                    }
                    else
                    {
                        if (transform.tag == "Player")
                        {
                            GlobalScripts.Mode = 1;
                        }

                    }
                }
            }
            else
            {
                CurrentWaypointnumber++;
            }
            CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;

        }
    }

    /// <summary>
    /// Level 3 progression has no dummies. LapNo tracks reached waypoints 1–3 and becomes 4 at the
    /// last waypoint, with the same two-death win rule as level 2.
    /// </summary>
    public void Level04Controller()
    {
        if (Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position) < 50f)
        {
            if (CurrentWaypointnumber == 1)
            {
                PlayerManager.LapNo = 1;
            }
            if (CurrentWaypointnumber == 2)
            {
                PlayerManager.LapNo = 2;
            }
            if (CurrentWaypointnumber == 3)
            {
                PlayerManager.LapNo = 3;
            }

            if ((TotalWaypoints.Length - 1) == CurrentWaypointnumber)
            {
                if (CurrentLap != TotalLaps)
                {
                    PlayerManager.LapNo = 4;
                    CurrentLap++;
                    if (CurrentLap != TotalLaps)
                    {
                        CurrentWaypointnumber = 0;
                    }
                }
                if (CurrentLap == TotalLaps && GlobalScripts.CurrLevelIndex == 3)
                {
                    if (transform.tag == "Player" && PlayerManager.posit == 1 && GlobalScripts.EnemyDeath >= 2)
                    {
                        GlobalScripts.Levelsuccesflag = true;
                    }
                    else
                    {
                        if (transform.tag == "Player")
                        {
                            GlobalScripts.Mode = 1;
                        }

                    }
                }
            }
            else
            {
                CurrentWaypointnumber++;
            }
            CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;

        }
    }

    /// <summary>
    /// Level 4 progression sets LapNo after the index advances, so it names the new target (1–4)
    /// rather than the reached waypoint. LapNo becomes 5 at the last waypoint; winning needs three
    /// enemy deaths.
    /// </summary>
    public void Level05Controller()
    {
        if (Vector3.Distance(transform.position, TotalWaypoints[CurrentWaypointnumber].position) < 50f)
        {
            if ((TotalWaypoints.Length - 1) == CurrentWaypointnumber)
            {
                if (CurrentLap != TotalLaps)
                {
                    PlayerManager.LapNo = 5;
                    CurrentLap++;
                    if (CurrentLap != TotalLaps)
                    {
                        CurrentWaypointnumber = 0;
                    }
                }
                if (CurrentLap == TotalLaps && GlobalScripts.CurrLevelIndex == 4)
                {
                    if (transform.tag == "Player" && PlayerManager.posit == 1 && GlobalScripts.EnemyDeath >= 3)
                    {
                        GlobalScripts.Levelsuccesflag = true;
                    }
                    else
                    {
                        if (transform.tag == "Player")
                        {
                            GlobalScripts.Mode = 1;
                        }

                    }
                }
            }
            else
            {
                CurrentWaypointnumber++;
                if (CurrentWaypointnumber == 1)
                {
                    PlayerManager.LapNo = 1;
                }
                if (CurrentWaypointnumber == 2)
                {
                    PlayerManager.LapNo = 2;
                }
                if (CurrentWaypointnumber == 3)
                {
                    PlayerManager.LapNo = 3;
                }
                if (CurrentWaypointnumber == 4)
                {
                    PlayerManager.LapNo = 4;
                }
            }
            CurrentWaypoint = TotalWaypoints[CurrentWaypointnumber].gameObject;
        }
    }

    /// <summary>
    /// Place starts at 1 and rises by one for each other car judged ahead: a higher lap, the same
    /// lap with a higher target index, or the same target with an equal or shorter
    /// RelativeDistance. Cars on a lower lap are never counted. Example: this car on lap 1 heading
    /// for waypoint 3, A on lap 1 heading for 4, and B on lap 0 heading for 5 gives place 2.
    /// </summary>
    public int CompareDistanceToOthers (LapManager[] laps)
    {
        int place = 1;
        for (int i = 0; i < laps.Length; i++)
        {
            // laps is expected to contain this car too; it is skipped by reference.
            if (laps[i] != this)
            {
                if (laps[i].CurrentLap == CurrentLap)
                {
                    if (CurrentWaypointnumber == laps[i].CurrentWaypointnumber)
                    {
                        // Equal distances fall through to place++, so two tied cars each rank
                        // behind the other.
                        if (RelativeDistance() < laps[i].RelativeDistance())
                        {
                            continue;
                        }
                        place++;
                    }
                    else if (CurrentWaypointnumber > laps[i].CurrentWaypointnumber)
                    {
                        continue;
                    }
                    else if (CurrentWaypointnumber < laps[i].CurrentWaypointnumber)
                    {
                        place++;
                    }
                    else
                    {
                        place++;
                        Debug.Log("Second");
                    }

                }
                else if (laps[i].CurrentLap > CurrentLap)
                {
                    place++;
                    Debug.Log("Lap Is Differernt");
                }
            }
        }
        return place;
    }


    /// <summary>
    /// Called by name through Invoke two seconds after dummy1 splits, switching it back to the idle
    /// clip.
    /// </summary>
    public void waitFun1()
    {
        GameObject.FindWithTag("dummy1").GetComponent<Animation>().Play("idle");
    }

    /// <summary>
    /// Called by name through Invoke two seconds after dummy2 splits, switching it back to the idle
    /// clip.
    /// </summary>
    public void waitFun2()
    {
        GameObject.FindWithTag("dummy2").GetComponent<Animation>().Play("idle");
    }
}
