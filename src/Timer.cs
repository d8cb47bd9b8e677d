using UnityEngine;

/// <summary>
/// Counts the time spent in the level; the Game scene holds one, and its Start marks the level's
/// beginning.
/// </summary>
public class Timer : MonoBehaviour
{
    static float startTime;

    void Start()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// Whole seconds since the level began.
    /// </summary>
    public static int TimeSpent()
    {
        return (int)(Time.time - startTime);
    }
}
