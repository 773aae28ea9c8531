/*
 * Drives the race HUD and its panels. Start finds the scene's RaceManager and starts four
 * coroutines for the timer, the position, lap and time text, the start lights and the NOS gauge.
 * Each loop waits, does one step, then starts a fresh copy of itself by name, which is why
 * StopCoroutine by name can halt the timer. The start lights release the cars through
 * RaceManager.EnableAllCars, and the NOS methods pass boost state on to RaceManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceUI : MonoBehaviour
{
    public RaceManager raceManager;

    public GameObject ingamePanel;
    public GameObject pausePanel;
    public GameObject wonPanel;
    public GameObject lostPanel;

    public Text textCurrentLap;
    public Text textPosition;
    public Text textTimer;
    string timerFormatted = "";

    public Image imageNOS;
    public Button buttonNOS;

    public bool isNOSOn;

    int bestLap = -1;

    int timer = 0;

    int currentCameraIndex = 0;

    public GameObject[] cameras;

    public GameObject startLights;
    public GameObject[] lights;
    int currentLight = 0;

    float nosValue = 0;



    void Start()
    {
        raceManager = GameObject.Find("RaceManager").GetComponent<RaceManager>();
        StartCoroutine("UpdateTimer", 0);
        StartCoroutine("UpdateRace");
        StartCoroutine("SwitchLights");

        StartCoroutine("UpdateNOS");
    }

    /// <summary>
    /// Every 0.05 s while the race is RUNNING: boost drains 0.01 per tick, so a full bar lasts 100
    /// ticks or 5 s, and an idle bar refills 0.001 per tick, about 50 s from empty to full.
    /// </summary>
    IEnumerator UpdateNOS()
    {
        yield return new WaitForSeconds(0.05f);
        if(raceManager.currentGameState == RaceManager.GameState.RUNNING)
        {
            if (isNOSOn)
            {
                nosValue -= 0.01f;
                if(nosValue <= 0)
                {
                    NOSOff();
                }
            }
            else
            {
                nosValue = Math.Min(nosValue + 0.001f, 1);
            }
            
            // Draining can overshoot below zero, e.g. 0.005 - 0.01 = -0.005; the fill is then left
            // as it was rather than given a negative amount.
            if((nosValue <= 1)&&(nosValue >= 0))
            {
                imageNOS.fillAmount = nosValue;
            }
        }

        StartCoroutine("UpdateNOS");
    }

    /// <summary>
    /// Started with delay 0, then restarts itself with 1, so timer gains one per second.
    /// WaitForSeconds uses scaled time, so the count stops while timeScale is 0.
    /// </summary>
    IEnumerator UpdateTimer(float delay)
    {
        yield return new WaitForSeconds(delay);
        timer += 1;
        StartCoroutine("UpdateTimer", 1);
    }

    IEnumerator UpdateRace()
    {
        yield return new WaitForSeconds(0.2f);
        // Player count is opponents plus one; currentLap is zero-based, so lap 0 of 3 shows as
        // 1/3.
        textPosition.text = raceManager.currentPosition.ToString() + "/" + (raceManager.totalOpponentCars + 1).ToString();
        textCurrentLap.text = (raceManager.myCar.currentLap + 1).ToString() + "/" + raceManager.totalLaps.ToString();

        TimeSpan t = TimeSpan.FromSeconds(timer);
        timerFormatted = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        textTimer.text = timerFormatted;

        StartCoroutine("UpdateRace");
    }

    IEnumerator SwitchLights()
    {
        yield return new WaitForSeconds(1);
        // Lights 0, 1 and 2 turn on one per second; on the fourth tick the light rig hides and the
        // cars are enabled, about 4 s after Start.
        if(currentLight > 2)
        {
            startLights.SetActive(false);
            raceManager.EnableAllCars();
        }
        else
        {
            lights[currentLight].SetActive(true);
            currentLight++;
            StartCoroutine("SwitchLights");
        }

    }

    public void NOSOn()
    {
        
        // Boost needs more than 0.1 charge, so a nearly empty bar can't be switched on.
        if(nosValue > 0.1f)
        {
            isNOSOn = true;
            buttonNOS.gameObject.SetActive(false);
            raceManager.NOSOn();
            SFXManager.instance.PlaySound("nos");
        }
        
    }

    public void NOSOff()
    {
        isNOSOn = false;
        buttonNOS.gameObject.SetActive(true);
        raceManager.NOSOff();
    }

    public void UpdateLap(int currentLap, int totalLaps)
    {
        
        if(currentLap > totalLaps)
        {
            currentLap = totalLaps;
        }
        else if(currentLap == 0)
        {
            currentLap = 1;
        }
    }

    public void UpdateBestLap(int time)
    {
        if(bestLap == -1)
        {
            bestLap = time;
        }
        else
        {
            if(time < bestLap)
            {
                bestLap = time;
            }
        }
    }

    public void UpdateTimer(int time)
    {
        
    }

    public void RotateNeedle(float angle)
    {
        angle = angle * 0.7f;
    }

    string GetTimeString(int t)
    {
        TimeSpan span = new TimeSpan(0, 0, t);
        // TotalMinutes does not wrap at an hour, e.g. 125 gives 2:05 and 3725 gives 62:05.
        return string.Format("{0}:{1:00}", (int)span.TotalMinutes, span.Seconds);
    }

    public void ChangeCamera()
    {
        
        raceManager.ChangeCamera();
    }

    public void ResetCar()
    {
        raceManager.ResetCar();
    }

    public void ButtonNextLevel()
    {
        raceManager.ResetAllCars();
        // timeScale is global and survives scene loads, so it is reset in case the game was
        // paused.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void ButtonRestartLevel()
    {
        raceManager.ResetAllCars();
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ButtonMainMenu()
    {
        raceManager.ResetAllCars();
        Time.timeScale = 1;
        Application.LoadLevel(0);
        
    }

    public void ShowPausePanel()
    {
        pausePanel.SetActive(true);
        // Freezes physics, scaled time and the WaitForSeconds loops until HidePausePanel sets it
        // back to 1.
        Time.timeScale = 0;
        Debug.Log("暂停插屏");
        // Calls OnPanelCha on the current Android activity through JNI; the using blocks release
        // the Java references.
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("OnPanelCha");
            }

        }
    }

    public void HidePausePanel()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        print("ShowpauseAd");
        print("ShowpauseAd");

    }

    public void ShowWonPanel()
    {
        // Stops the running timer loop by name so the shown time stays at the finish value.
        StopCoroutine("UpdateTimer");
        
        wonPanel.SetActive(true);
        lostPanel.SetActive(false);
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("OnPanelCha");
            }

        }
        print("ShowWOnAd");
    }

    public void ShowLostPanel()
    {
        StopCoroutine("UpdateTimer");
        
        wonPanel.SetActive(false);
        lostPanel.SetActive(true);
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("OnPanelCha");
            }

        }
        print("ShowLostAd");
    }

    public void HideWonLostPanel()
    {
        wonPanel.SetActive(false);
        lostPanel.SetActive(false);
    }

}
