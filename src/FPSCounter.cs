/*
 * Measures frame rate from unscaled frame time on each frame and tracks a running average, a peak
 * and a low. It writes the current rate as a whole number to a Text at a set rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    public Text OutputText;
    public string OutputTextPrefix = "FPS:";
    public float UpdatesPerSecond = 1f;
    private float timeSinceLastUpdate;
    private float averageFPS;
    private float currentFPS;
    private float highestFPS;
    private float lowestFPS;

    public float CurrentFPS
    {
        get { return currentFPS; }
    }

    public float AverageFPS
    {
        get { return averageFPS; }
    }

    public float HighestFPS
    {
        get { return highestFPS; }
    }

    public float LowestFPS
    {
        get { return lowestFPS; }
    }

    void Start()
    {
        Reset();
    }

    void Update()
    {
        currentFPS = 1f / Time.unscaledDeltaTime;

        // Averages the last average with this frame's rate, so recent frames weigh most: an
        // average of 60 and a current rate of 30 give 45.
        averageFPS += currentFPS;
        averageFPS *= 0.5f;

        if (currentFPS > highestFPS)
        {
            highestFPS = currentFPS;
        }
        if (currentFPS < lowestFPS)
        {
            lowestFPS = currentFPS;
        }

        // The interval is 1 / UpdatesPerSecond, so a value of 2 refreshes every 0.5 s; the timer
        // is tested before this frame's time is added.
        if (timeSinceLastUpdate >= (1f / UpdatesPerSecond))
        {
            timeSinceLastUpdate = 0;
            UpdateText();
        }

        timeSinceLastUpdate += Time.unscaledDeltaTime;
    }



    public void Reset()
    {
        timeSinceLastUpdate = 0f;
        // Called in Start, where unscaledDeltaTime may be 0, so no rate is taken from such a frame.
        currentFPS = Time.unscaledDeltaTime > 0f ? 1f / Time.unscaledDeltaTime : 0f;
        averageFPS = currentFPS;
        highestFPS = currentFPS;
        // Infinity lets the first real frame become the low when no rate was taken.
        lowestFPS = currentFPS > 0f ? currentFPS : float.PositiveInfinity;
        UpdateText();
    }

    private void UpdateText()
    {
        if (OutputText == null)
        {
            return;
        }

        OutputText.text = OutputTextPrefix + " " + (int)currentFPS;
    }
}
