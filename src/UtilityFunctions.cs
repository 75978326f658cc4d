/*
 * Shared static helpers for random placement, list shuffling, 0-255 colors and scene loading
 * behind a fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public static class UtilityFunctions
{
	private static bool loadOccurring = false;

	/// <summary>
	/// Samples only the central 75% of each extent, so a box centered at 0 with extent 4 yields
	/// values from -3 to 3.
	/// </summary>
	public static Vector3 GetRandomPointInBounds(Bounds b) {
		Vector3 exts = b.extents * .75f;
		float x = Random.Range(b.center.x - exts.x, b.center.x + exts.x);
		float y = Random.Range(b.center.y - exts.y, b.center.y + exts.y);
		float z = Random.Range(b.center.z - exts.z, b.center.z + exts.z);
		return new Vector3(x, y, z);
	}

	public static List<T> ShuffleList<T>(this List<T> listToShuffle){
		// Fisher-Yates shuffle in place that returns the same list. The integer Random.Range
		// excludes its max, so i+1 lets an item stay where it is.
		for(int i = listToShuffle.Count -1; i > 0; i--)
		{
			int rnd = UnityEngine.Random.Range(0,i+1);
			T temp = listToShuffle[rnd];
			listToShuffle[rnd] = listToShuffle[i];
			listToShuffle[i] = temp;
		}
		
		return listToShuffle;
	}

    public static Color ColorFromRGB(float r, float g, float b, float a = 255f)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a/255f);
    }

    public static IEnumerator FadeOutLoadScene(LSScreenFader screenFader, string sceneName, float stallTime = 0)
    {
        // The static flag lets only one load run at a time across all callers, and a call made
        // meanwhile yields once and loads nothing. The flag is cleared as soon as activation is
        // allowed, not when the new scene finishes loading.
        if (!loadOccurring)
        {
            loadOccurring = true;
            screenFader.FadeOutScreen();
            yield return new WaitForSeconds(screenFader.fadeTime);
            AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
            async.allowSceneActivation = false;
            yield return new WaitForSeconds(stallTime);
            async.allowSceneActivation = true;
            loadOccurring = false;
        }
        else
            yield return null;
    }
}
