/*
 * Tracks one car's progress around a track by counting waypoint triggers in order, and reports
 * race completion to the RaceManager. Waypoints are the children of the object named "Waypoints
 * Container". Trigger colliders tagged "waypoint" must be named "Waypoint<n>", where n matches the
 * child order. A self-restarting coroutine updates the distance to the previous waypoint every
 * 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceCarScript : MonoBehaviour {

    public RaceManager raceManager;
    private int lastWaypoint = -1;
    public List<Transform> waypoints = new List<Transform>();
    public Car thisCar;


    void Start () {
        waypoints.Clear();
        foreach (Transform g in GameObject.Find("Waypoints Container").transform)
        {
            waypoints.Add(g);
        }
        StartCoroutine("UpdateWaypointDistance");
        raceManager = GameObject.Find("RaceManager").GetComponent<RaceManager>();


    }
    IEnumerator UpdateWaypointDistance()
    {
        yield return new WaitForSeconds(0.25f);
        if (thisCar.currentWaypoint != 0 && thisCar.currentWaypoint!=-1)
        {
            // After waypoint 5 the distance is measured to child 4. Waypoint 0 is skipped because
            // no earlier child exists.
            thisCar.distanceToPreviousWaypoint = Vector3.Distance(this.transform.position, this.waypoints[thisCar.currentWaypoint - 1].position);
        }
        StartCoroutine("UpdateWaypointDistance");
    }
    public void OnTriggerEnter(Collider col)
    {
        

        if (col.tag == "waypoint" && thisCar!=null)
        {
            
            int nextWaypoint = -1;
            string num = col.gameObject.name.Replace("Waypoint", "");
            num.Trim();
            nextWaypoint = int.Parse(num);
            // Only the next waypoint in sequence, or waypoint 0, counts; a skipped or repeated
            // gate is ignored.
            if ((lastWaypoint + 1) == nextWaypoint || nextWaypoint == 0)
            {
                // A lap is credited only when every waypoint was recorded this lap. With 8
                // waypoints, touching 0 after 0 to 7 raises the lap, and then 0 starts the new
                // lap's list.
                if (nextWaypoint == 0 && thisCar.waypointsInCurrentLap.Count == waypoints.Count)
                {
                    thisCar.IncreaseLap();
                }
                thisCar.AddWaypointForLap(nextWaypoint);


                // currentLap counts completed laps, so with totalLaps 2 completion is reported
                // once currentLap reaches 2.
                if (thisCar.currentLap + 1 > raceManager.totalLaps)
                {
                    raceManager.RaceComplete(thisCar);

                }

                lastWaypoint = nextWaypoint;
            }
        }
        
    }
}
