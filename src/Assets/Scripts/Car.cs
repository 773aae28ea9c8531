/*
 * Holds one car's catalogue stats and, during a race, its lap and waypoint progress.
 * AddWaypointForLap records each waypoint once per lap. IncreaseLap advances the lap and clears
 * that record so the next lap can be counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Car
{
    public enum UserType
    {
        AI,
        PLAYER
    }
    public int id;
    public string carName;
    public int carPrice;

    public float topSpeed;
    public float nitro;
    public float handling;
    public float brakes;

    //Unity
    public GameObject thisCarObject;

    //IN GAME
    public int currentLap;
    public int currentWaypoint;
    public List<int> waypointsInCurrentLap = new List<int>();
    public float distanceToPreviousWaypoint;
    public UserType carType;

    public Car(int id, string carName, int carPrice, float topSpeed, float nitro, float handling, float brakes)
    {
        this.id = id;
        this.carName = carName;
        this.carPrice = carPrice;
        this.brakes = brakes;
        this.topSpeed = topSpeed;
        this.nitro = nitro;
        this.handling = handling;
    }
    /// <summary>
    /// A number already recorded in this lap is logged and ignored, leaving currentWaypoint
    /// unchanged.
    /// </summary>
    public void AddWaypointForLap(int number)
    {
        if (!waypointsInCurrentLap.Exists(p => p == number))
        {
            waypointsInCurrentLap.Add(number);
            currentWaypoint = number;
        }
        else
        {
            Debug.Log("Waypoint already exists");
        }
    }
    public void IncreaseLap()
    {
        currentLap++;
        // The size of this list is compared with the track's waypoint count to detect a full lap,
        // so clearing it here starts the next lap's count from nothing.
        waypointsInCurrentLap.Clear();
    }
}
