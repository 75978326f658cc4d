/*
 * Plays a timed splash sequence while the next scene loads in the background, and activates that
 * scene only once the sequence ends. Awake makes the full-screen cover opaque, hides both canvas
 * groups and starts SplashRoutine. The routine fades the cover away and starts the asynchronous
 * load with activation held. It then fades the logo in and out, fades the headphones group in, and
 * fades the screen out through screenFader before waiting on the load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public Image fadeCover;

    public string sceneToLoad;

    public float splashMinDuration = 3f;

    const float DEFAULT_FADE_DURATION = 1f;

    public float fadeDuration = DEFAULT_FADE_DURATION;

    public float startDelay = 1f;

    public CanvasGroup logoGroup;
    public CanvasGroup headphonesGroup;

    public LSScreenFader screenFader;

    AsyncOperation nextSceneLoad;

    void Awake()
    {
        // initialize fade
        Color fadeColor = fadeCover.color;
        fadeColor.a = 1;
        fadeCover.color = fadeColor;

        headphonesGroup.alpha = 0;
        logoGroup.alpha = 0;

        // On devices whose model string contains the checked value, the VR render scale drops to
        // 0.75.
        if (UnityEngine.SystemInfo.deviceModel.Contains("SM-N910"))
        {
            Debug.Log("Scale Adjustment for Note4");
            UnityEngine.VR.VRSettings.renderScale = 0.75f;
        }

        StartCoroutine(SplashRoutine());
    }

    IEnumerator SplashRoutine()
    {
        // this is a minor start delay, but it frees up this thread to run on the device
        yield return new WaitForSeconds(startDelay);

        // Begin Fade In on Splash
        yield return FadeCover(false);

        // Begin Loading the next scene
        nextSceneLoad = SceneManager.LoadSceneAsync(sceneToLoad);
        // Holding activation lets the load run during the splash. Unity reports progress only up
        // to 0.9 until activation is allowed, which is why the final loop waits for 0.9 rather
        // than 1.
        nextSceneLoad.allowSceneActivation = false;

        // Show the splash for at least this many seconds
        yield return new WaitForSeconds(splashMinDuration);
        // Each fade lasts ColorTime, 1 second, advancing by Time.deltaTime once per frame.
        float currTime = 0;
        float ColorTime = 1;
        while (currTime < ColorTime)
        {
            this.logoGroup.alpha = currTime / ColorTime;

            yield return new WaitForEndOfFrame();

            currTime += Time.deltaTime;
        }

        yield return new WaitForSeconds(3);

        currTime = 0;
        while (currTime < ColorTime)
        {
            this.logoGroup.alpha = 1 - currTime / ColorTime;

            yield return new WaitForEndOfFrame();

            currTime += Time.deltaTime;
        }

        currTime = 0;
        ColorTime = 1;
        while (currTime < ColorTime)
        {
            this.headphonesGroup.alpha = currTime / ColorTime;

            yield return new WaitForEndOfFrame();

            currTime += Time.deltaTime;
        }

        yield return new WaitForSeconds(3);

        screenFader.FadeOutScreen();

        yield return new WaitForSeconds(screenFader.fadeTime);

        // wait for scene to be loaded
        while (nextSceneLoad.progress < 0.9f)
        {
            yield return new WaitForFixedUpdate();
        }

        nextSceneLoad.allowSceneActivation = true;
    }
    IEnumerator FadeCover(bool showing)
    {
        float timer = 0;
        while (timer < this.fadeDuration)
        {
            Color c = this.fadeCover.color;
            // Lerping from the current alpha rather than a fixed start eases the fade, since each
            // step closes a growing share of the remaining gap. The assignment after the loop sets
            // the exact end value.
            c.a = Mathf.Lerp(c.a, showing ? 1 : 0, (timer / this.fadeDuration));
            this.fadeCover.color = c;
            
            yield return new WaitForFixedUpdate();

            timer += Time.deltaTime;
        }

        Color col = this.fadeCover.color;
        col.a = showing ? 1 : 0;
        this.fadeCover.color = col;
    }
}
