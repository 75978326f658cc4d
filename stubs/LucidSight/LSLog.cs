// Stand-in for Lucid Sight's LSLog logger (outside package): prints through Debug; the colour only tints Unity's console.
using UnityEngine;

public static class LSLog
{
    public enum LogColor { lime, cyan }

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(string message, LogColor color)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
