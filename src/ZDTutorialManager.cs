using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Runs the survival tutorial in the desert: practice zombies first, then a wave where a civilian
/// must be saved. Wakes before Gameplay, which reads TutorialActive in its Awake.
/// </summary>
[DefaultExecutionOrder(-100)]
public class ZDTutorialManager : MonoBehaviour
{
    private static ZDTutorialManager instance;
    private static bool tutorialActive = false;

    public static ZDTutorialManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// True while the tutorial runs: survival mode with the tutorial not yet completed.
    /// </summary>
    public static bool TutorialActive
    {
        get { return tutorialActive; }
    }

    void Awake()
    {
        instance = this;
        tutorialActive = Gameplay.GAME_MODE == Gameplay.eGameMode.SURVIVAL && !ZombieSaveManager.Instance.HasCompletedTutorial();
    }

    void Start()
    {
        if (tutorialActive)
        {
            Gameplay.Instance.spawnController.InitTutorialPop();
            StartCoroutine(WaitForPracticeZombies());
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            tutorialActive = false;
        }
    }

    IEnumerator WaitForPracticeZombies()
    {
        // The practice zombies are counted as they spawn; the wave starts once all are shot.
        while (ZombieData.Instance.CurrentZombies > 0)
        {
            yield return null;
        }

        Gameplay.Instance.StartTutorialWave(0);
    }

    /// <summary>
    /// Called by Gameplay when no civilians are left. A save completes the tutorial; either way the
    /// scene reloads, as a normal survival game or as the tutorial again.
    /// </summary>
    public void TutorialWaveComplete(LSScreenFader screenFader)
    {
        if (ZombieData.Instance.CivisSaved > 0)
        {
            ZombieSaveManager.Instance.TutorialComplete();
        }

        StartCoroutine(UtilityFunctions.FadeOutLoadScene(screenFader, SceneManager.GetActiveScene().name));
    }
}
