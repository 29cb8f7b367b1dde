/*
 * Counts play time while running, keeps a formatted copy updated every frame, and carries the
 * total between sessions in PlayerPrefs under "timer".
 */
using UnityEngine;
using System;
using TMPro;

// Timer, kterz je pres PlayerPrefs vykonavan.
public class Timer : MonoBehaviour
{
    public float timeValue;

    public string timer;
    bool canGo;

    public static Timer Instance;
    private void Awake()
    {
        // Each new Timer replaces Instance, so the most recently awakened one is used.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (canGo)
        {
            timeValue += Time.deltaTime;
        }

        timer =  DisplayText(timeValue);
        
    }
    public void StartTimer()
    {
        
        // Resumes from the stored value, which PlayerPrefs gives as 0 when nothing has been saved
        // yet.
        timeValue = PlayerPrefs.GetFloat("timer"); 
        canGo = true;
        
    }
    public void StopTimer()
    {
        // The canGo guard makes repeated calls write PlayerPrefs only once per run.
        if (canGo)
        {
            canGo = false;
            PlayerPrefs.SetFloat("timer", timeValue);
        }
    }
    public string GetTimer()
    {
       return DisplayText(timeValue);
    }

    string DisplayText(float timeToDisplay)
    {

        if(timeToDisplay < 0)
        {
            timeToDisplay = 0;
        }
        // Negative values show as zero. For example, 3725.5 seconds gives "01:02:05.50". hh is
        // only the hours part of a day, so 90000 seconds shows as "01:00:00.00".
        return String.Format(TimeSpan.FromSeconds(timeToDisplay).ToString(@"hh\:mm\:ss\.ff"));
    }
}
