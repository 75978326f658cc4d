// Stand-in for Easy Save 2's ES2 (outside package): tagged save files under Application.persistentDataPath, stored as JSON.
using System.IO;
using UnityEngine;

public static class ES2
{
    public static bool Exists(string path)
    {
        return File.Exists(FullPath(path));
    }

    internal static string FullPath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }
}
