/*
 * Polled countdown in whole seconds of real time. The caller must call Start and then Update every
 * frame. Elapsed time is floored, so a limit of 3 fires once 3.0 seconds have passed. On expiry
 * the timer switches off and raises TimeIsUpEvent, and it restarts at once when built to restart
 * automatically.
 */
using System;
using UnityEngine;

public class Timer
{
    public Action TimeIsUpEvent;
    private float startTime;
    /// <summary>
    /// Whole seconds elapsed since the last reset.
    /// </summary>
    private float timer;
    private bool timerIsOn;
    private bool restartsAutomatically;
    private float TimeLimit { get; set; }

	public Timer (float timeLimit, bool restartsAutomatically)
    {
        TimeLimit = timeLimit;
        this.restartsAutomatically = restartsAutomatically;
        startTime = 0;
        timer = 0;
        timerIsOn = false;
	}
	
    public void Start()
    {
        ResetTimer();
        timerIsOn = true;
    }

    public void Update()
    {
        if (timerIsOn)
        {
            UpdateTimer();
            if (TimeIsUp())
            {
                // Without a handler the timer stays on, so this error repeats on every Update
                // after the limit.
                if(TimeIsUpEvent != null)
                {
                    TriggerTimer();
                }
                else
                {
                    Debug.LogError("TimeIsUpEvent is not assigned");
                }
                
                if (restartsAutomatically)
                {
                    Start();
                }
            }
        }        
    }

    void UpdateTimer()
    { 
        // Logs once each time the whole-second count changes.
        if(timer != Mathf.Floor(Time.realtimeSinceStartup - startTime))
        {
            Debug.Log("timer: " + timer);
        }

        timer = Mathf.Floor(Time.realtimeSinceStartup - startTime);
    }

    bool TimeIsUp()
    {
        return timer >= TimeLimit;
    }

    void TriggerTimer()
    {
        // Switched off before the handler runs, so a handler that calls Start turns the timer back
        // on.
        timerIsOn = false;
        TimeIsUpEvent();
    }

    /// <summary>
    /// Restarts the count without changing whether the timer is running.
    /// </summary>
    public void ResetTimer()
    {
        startTime = Time.realtimeSinceStartup;
    }	
}
