/*
 * Drives a round: it holds the game mode, wave counter, round cash and current weapon view, and
 * runs the flow from wave intro to game over. Swipes and arrow keys step fireState through the
 * unlocked views, which switches the camera culling mask, toggles the zoomed-in objects and
 * notifies OnZoomUpdated listeners. In survival, WaveIntro starts spawning, a wave ends once no
 * civilians remain, and WaveOutro advances currentWave and loops back to WaveIntro. Game over
 * swaps to the end camera and results screen, and the static GAME_MODE and START_WAVE carry
 * settings into the next scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour
{
  /// <summary>
  /// Views in swipe order; COUNT is one past the last and marks running off the end while stepping.
  /// </summary>
  public enum State
  {
    WIDE,
    HELL_FIRE,
    FORTY_MM,
    TWENTY_FIVE_MM,
    COUNT
  }

  public enum eGameMode
  {
    BUNKER_DEFENSE,
    SURVIVAL,
  }

  public delegate void OnZoomUpdatedEvent();

  /// <summary>
  /// Statics keep their values across scene loads, so the menu and results screen can set them
  /// before a scene starts.
  /// </summary>
  public static eGameMode GAME_MODE = eGameMode.BUNKER_DEFENSE;
  public static int START_WAVE = 0;
  public bool overrideGameMode = false;
  public int currentWave = 0;
  public SpawnController spawnController;
  public static OnZoomUpdatedEvent OnZoomUpdated;

  State fireState = State.WIDE;

  public State CurrentFireState
  {
    get
    {
      return fireState;
    }
  }

  private static Gameplay instance;
  public static Gameplay Instance
  {
    get
    {
      return instance;
    }
  }

  [SerializeField]
  Text stateText;

  public LSScreenFader screenFader;

  [SerializeField]
  GameObject endGameCamera;
  [SerializeField]
  GameObject gameOverScreen;

  [SerializeField]
  System.Collections.Generic.List<GameObject> zoomedInGOs;

  [SerializeField]
  GameObject zombieWideWarningGO;

  private int uiCullingMask = -1;
  private int everythingCullingMask = -1;

  public AudioClip[] civiKilledClips;
  public AudioSource civiKilledSource;

  // System for zombie debt/cash system.
  int zombieCash;
  public int ZombieCash
  {
    get
    {
      return zombieCash;
    }
    set
    {
      zombieCash = value;
    }
  }

  AC_130 drone;

  Camera mainCam;

  bool gameOver = false;
  public bool IsGameOver
  {
    get
    {
      return gameOver;
    }
  }

  void Awake()
  {
    instance = this;

    //Make sure we still have this set to the "saved" GAME_MODE's var in case we return to the bunker
    GameMode = GAME_MODE;

    mainCam = Camera.main;

    // Survival starts at START_WAVE, which the menu or a replay sets.
    if (GameMode == eGameMode.SURVIVAL)
      currentWave = START_WAVE;

    Begin();
  }

  void Begin()
  {
    endGameCamera.SetActive(false);
    gameOverScreen.SetActive(false);

    // The zoomed views render only the UI layer, while the wide view uses everythingCullingMask.
    uiCullingMask = 1 << LayerMask.NameToLayer("UI");
    everythingCullingMask = LayerMask.NameToLayer("Everything");

    CheckForCamZoom();

    // Bunker defense skips the wave banner and starts the ambience at once; survival plays the
    // intro unless the tutorial is active.
    if (GameMode == eGameMode.BUNKER_DEFENSE)
    {
      waveIntroRoot.gameObject.SetActive(false);
      introAudio.Play();
    }
    else if (!ZDTutorialManager.TutorialActive)
    {
      StartCoroutine(WaveIntro());
    }
    else
    {
      waveIntroRoot.gameObject.SetActive(false);
    }
  }

  void Start()
  {
    // The events are static, so these handlers are removed again in OnDestroy to stop them
    // reaching a destroyed object after a scene change.
    InputManager.SwipeForwardEvent += OnSwipeForwardEvent;
    InputManager.SwipeBackwardEvent += OnSwipeBackwardEvent;

    drone = FindObjectOfType<AC_130>();
  }

  void OnDestroy()
  {
    InputManager.SwipeForwardEvent -= OnSwipeForwardEvent;
    InputManager.SwipeBackwardEvent -= OnSwipeBackwardEvent;
  }

  void OnSwipeForwardEvent()
  {
    UpdateState(1);
  }

  void OnSwipeBackwardEvent()
  {
    UpdateState(-1);
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.DownArrow) &&
        InputManager.Instance.AllowSwipeFW)
    {
      UpdateState(1);
    }

    if (Input.GetKeyDown(KeyCode.UpArrow) &&
        InputManager.Instance.AllowSwipeBW)
    {
      UpdateState(-1);
    }
  }

  void UpdateState(int change)
  {
    // No view changes once the round or wave has ended.
    if (gameOver)
      return;

    var oldState = fireState;

    //Handle loop around
    var stateVal = (int)fireState + change;
    // The first step wraps: WIDE with -1 becomes TWENTY_FIVE_MM, and TWENTY_FIVE_MM with +1
    // becomes WIDE.
    if (stateVal < 0)
      stateVal = (int)State.COUNT - 1;
    if (stateVal == (int)State.COUNT)
      stateVal = (int)State.WIDE;
    fireState = (State)stateVal;

    // this is necessary so we don't lock out the wide view when we are in
    // tutorial.
    if (fireState != State.WIDE)
    {
      // Skip locked states
      while (fireState != State.COUNT)
      {
        // Locked views are skipped in the swipe direction, looked up by the weapon type's name
        // plus "Unlocked" with a false default. Stepping past either end here gives COUNT, which
        // ends the loop and becomes WIDE below; forward from FORTY_MM with TWENTY_FIVE_MM locked
        // lands on WIDE.
        if (!ZombieSaveManager.Instance.GetBool(ZombieUtils.ConvertGameplayStateToWeaponType(fireState).ToString() + "Unlocked", false))
        {
          //increment
          var newState = (int)fireState + change;
          if (newState < 0)
            newState = (int)State.COUNT;
          if(newState > (int)State.COUNT)
            newState = (int)State.WIDE;
          fireState = (State)newState;
        }
        else
          break;
      }
    }

    //Loop around fail safe
    if (fireState == State.COUNT)
      fireState = State.WIDE;

    // The crosshair is updated first, then the camera and zoomed objects, then listeners; this
    // also runs when the view ends up unchanged.
    drone.UpdateCrosshair(oldState, fireState);

    CheckForCamZoom();

    OnZoomUpdated();
  }

  void CheckForCamZoom()
  {
    // The UI mask is set first and replaced only for WIDE, so every non-wide view renders the UI
    // layer alone.
    mainCam.cullingMask = uiCullingMask;
    if (fireState == State.WIDE)
    {
      mainCam.cullingMask = everythingCullingMask;
    }

    for (int i = 0; i < zoomedInGOs.Count; i++)
    {
      zoomedInGOs[i].SetActive(fireState != State.WIDE);
    }
  }

  //Shared info between different modes
  // - BUNKER_DEFENSE:
  //   - Uses ZOMBIE COUNT TO REACH BUNKER
  //
  // - SURVICAL
  //   - Uses CIVILIANS LEFT COUNT
  //
  void CheckForGameOver()
  {
    if (IsGameOver)
      return;

    if (GameMode == eGameMode.BUNKER_DEFENSE)
    {
      // Bunker defense ends when either the zombies reaching the bunker or the civilians killed
      // reach their limits.
      if (ZombieData.Instance.CurrentZombieCountToReachBunker >= ZombieData.Instance.MaxAmountZombieForGameOver ||
          ZombieData.Instance.CurrentAmountOfCivisKilled >= ZombieData.Instance.MaxAmountOfCivisKilled)
        GameOver();
    }
    else if (GameMode == eGameMode.SURVIVAL)
    {
      // Survival decides only once no civilian objects remain: any saved means the wave is won,
      // none means game over, and in the tutorial both lead to TutorialCompleted.
      if (ZombieData.Instance.currentCivilianGameObjects == 0)
      {
        if (ZombieData.Instance.CivisSaved > 0)
        {
          if (ZDTutorialManager.TutorialActive)
          {
            TutorialCompleted();
          }
          else
          {
            WaveComplete();
          }
        }
        else
        {
          if (ZDTutorialManager.TutorialActive)
          {
            // we haven't saved anybody in tutorial, player was too slow. just
            // restart the tutorial.
            TutorialCompleted();
          }
          else
          {
            GameOver();
          }
        }
      }
    }
  }

  void GameOver()
  {
    ZombiePoolManager.Instance.KillRemainingZombies();

    // gameOver blocks view changes and further checks; the results screen appears after the fade
    // through OnGameOverScreenFadeOut.
    gameOver = true;

    ZombieSaveManager.Instance.IncrementGameplayDifficulty();

    screenFader.FadeOutScreen();

    StartCoroutine(OnGameOverScreenFadeOut());
  }

  void WaveComplete()
  {
    // Saved civilians are banked into the survival total before the per-wave count resets, which
    // is the total the results screen shows.
    SurvivalModeData.Instance.totalCivisSaved += ZombieData.Instance.CivisSaved;
    ZombieData.Instance.CivisSaved = 0;
    fireState = State.WIDE;
    CheckForCamZoom();
    OnZoomUpdated();
    ZombiePoolManager.Instance.KillRemainingZombies();
    // gameOver stays true through the outro and next intro, blocking swipes and checks until
    // WaveIntro clears it.
    gameOver = true;
    StartCoroutine(WaveOutro());
  }

  void TutorialCompleted()
  {
    ZDTutorialManager.Instance.TutorialWaveComplete(screenFader);
    gameOver = true;
  }

  IEnumerator OnGameOverScreenFadeOut()
  {
    yield return new WaitForSeconds(screenFader.fadeTime);

    // The main camera is turned off and the end camera and results screen take over, with the
    // drone hidden.
    Camera.main.gameObject.SetActive(false);

    endGameCamera.SetActive(true);
    gameOverScreen.SetActive(true);
    drone.gameObject.SetActive(false);
  }

  public void AlertOfCiviKilled()
  {
    // A new clip starts only when the source is idle, so rapid kills do not cut each other off.
    if (civiKilledSource != null && !civiKilledSource.isPlaying)
    {
      civiKilledSource.clip = civiKilledClips[Random.Range(0, civiKilledClips.Length)];
      civiKilledSource.Play();
    }
  }

  public void EnableZombieWarning(bool enable)
  {
    zombieWideWarningGO.SetActive(enable);
  }

  //=========================================================================
  // SURVICAL MODE
  //=========================================================================
  public CanvasGroup waveIntroRoot;
  public Text waveInfo;
  public AudioSource introAudio;
  /// <summary>
  /// Awake overwrites this with GAME_MODE, so the static decides the mode.
  /// </summary>
  public eGameMode GameMode = GAME_MODE;

  IEnumerator WaveIntro()
  {
    waveIntroRoot.gameObject.SetActive(true);

    float dur = 1.0f;
    float t = 0;

    // currentWave counts from 0, so wave 0 is shown as Wave 1.
    waveInfo.text = string.Format("Wave {0}\nGet Ready.", (currentWave+1).ToString());

    // Timeline: 1 s of banner, spawning begins, 2 s more, a 1 s text fade, ambience starts, then a
    // 2 s fade of the whole panel.
    yield return new WaitForSeconds(1.0f);

    // Start the wave
    spawnController.BeginWave();
    yield return new WaitForSeconds(2.0f);

    //Fade out wave text
    t = 0;
    dur = 1.0f;
    while (t < dur)
    {
      Color c = waveInfo.color;
      c.a = 1 - (t / dur);
      waveInfo.color = c;
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    //Start ambience
    introAudio.Play();

    //Fade out overall UI
    t = 0;
    dur = 2.0f;
    while (t < dur)
    {
      waveIntroRoot.alpha = 1 - (t / dur);
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    waveIntroRoot.gameObject.SetActive(false);
    // Swipes and checks resume only after the intro has fully faded.
    gameOver = false;
  }

  IEnumerator WaveOutro()
  {
    yield return new WaitForSeconds(1.0f);

    //Fade in ui
    waveIntroRoot.gameObject.SetActive(true);

    //Show refueling text
    waveInfo.text = "Refueling...";
    yield return new WaitForSeconds(2.0f);

    //Fade in UI
    float dur = 2.0f;
    float t = 0;

    while (t < dur)
    {
      waveIntroRoot.alpha = (t / dur);
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    //Reset intro so we can use it again
    t = 0;
    dur = 1.0f;

    // WaveIntro faded the text to zero, so it is faded back in before the banner is reused.
    while (t < dur)
    {
      Color c = waveInfo.color;
      c.a = (t / dur);
      waveInfo.color = c;
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    yield return new WaitForSeconds(2.0f);

    // The wave number advances only after the outro, so WaveIntro shows the next wave.
    currentWave++;

    StartCoroutine(WaveIntro());
  }

  public void ContinueSurvival()
  {
    // Called from the results screen; the panel is shown fully opaque so it covers the switch back
    // to play.
    waveIntroRoot.gameObject.SetActive(true);
    waveIntroRoot.alpha = 1;

    StartCoroutine(ContinueRoutine());
  }

  IEnumerator ContinueRoutine()
  {
    // Uses the fader on the end camera, not screenFader.
    var fade = endGameCamera.GetComponent<LSScreenFader>();
    fade.FadeOutScreen();
    yield return new WaitForSeconds(fade.fadeTime);

    // Undoes what GameOver changed, resets per-wave saves and the view, then Begin restarts the
    // intro at the same currentWave in survival outside the tutorial.
    gameOver = false;
    mainCam.gameObject.SetActive(true);
    ZombieData.Instance.CivisSaved = 0;
    fireState = State.WIDE;
    CheckForCamZoom();
    endGameCamera.SetActive(false);
    gameOverScreen.SetActive(false);
    drone.gameObject.SetActive(true);

    OnZoomUpdated();

    // Restores text alpha, which WaveIntro leaves at zero.
    Color c = waveInfo.color;
    c.a = 1;
    waveInfo.color = c;

    Begin();
  }

  public void StartTutorialWave(int waveLevel)
  {
    currentWave = waveLevel;
    StartCoroutine(TutorialWave());
  }

  IEnumerator TutorialWave()
  {
    // Clears leftover zombies and resets to the wide view before showing the tutorial banner.
    ZombiePoolManager.Instance.KillRemainingZombies();
    yield return new WaitForSeconds(1.0f);

    fireState = State.WIDE;
    CheckForCamZoom();
    OnZoomUpdated();

    //Fade in ui
    waveIntroRoot.gameObject.SetActive(true);

    //Show tutorial text
    waveInfo.text = "Protect the Civilians!";

    float dur = 2.0f;
    float t = 0;
    //Fade in UI
    while (t < dur)
    {
      waveIntroRoot.alpha = (t / dur);
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    yield return new WaitForSeconds(0.5f);

    // Spawning starts once the banner is fully visible, then the panel fades out.
    spawnController.BeginWave();

    dur = 2.0f;
    t = 0;
    while (t < dur)
    {
      waveIntroRoot.alpha = 1 - (t / dur);
      yield return new WaitForEndOfFrame();
      t += Time.deltaTime;
    }

    waveIntroRoot.gameObject.SetActive(true);
  }
}
