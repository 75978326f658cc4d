/*
 * Runs the end-of-round results screen. Start copies the round totals from the game data
 * singletons, and Update eases the shown counters toward them each frame. The buttons pass through
 * the ad service when it exists before acting. Each button sets transitionInProgress so only one
 * action runs at a time. Replay and menu claim the round's cash into the save and load a scene,
 * while the earnings and survival-continue actions clear the flag so the screen stays usable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class GameOverScreen : MonoBehaviour
{
  [SerializeField]
  Text zombiesKilledText;

  [SerializeField]
  Text humansSavedText;

  [SerializeField]
  Text coinsText;

  [SerializeField]
  Text timeText;

  [SerializeField]
  Text totalUsercoin;

  // Survival Mode Info
  [Header("Survival Mode Info")]
  [SerializeField]
  Text wavesReached;

  [SerializeField]
  Button continueSurvivalButton;

  [SerializeField]
  LSScreenFader screenFader;

  [SerializeField]
  GameObject adButton;

  float speed = 2;

  float totalZombiesKilled;
  float currentZombiesKilled = 0;

  float totalHumansSaved;
  float currentHumansSaved = 0;

  float totalCoins;
  float currentCoins = 0;

  float totalTime;
  float currentTime = 0;

  int currentWaves = 0;

  const float adMultiplier = 0.5f;

  bool hasContinued = false;
  bool transitionInProgress = false;
  bool replayLevel = false;
  bool backToMenu = false;
  bool valueExchange = false;
  bool hasClaimed = false;

  void Start()
  {
    // only show continue button if we should show the ad.
    continueSurvivalButton.gameObject.SetActive(false);

    totalZombiesKilled = ZombieData.Instance.ZombiesKilled;
    totalHumansSaved = ZombieData.Instance.CivisSaved;
    // Survival shows humans saved across all waves from the survival total; other modes hide the
    // waves label instead.
    if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
    {
      totalHumansSaved = SurvivalModeData.Instance.totalCivisSaved;
    }
    else
    {
      wavesReached.enabled = false;
    }

    totalCoins = Gameplay.Instance.ZombieCash;
    totalTime = ZombieData.Instance.ElapsedTime;

    // Counters start from zero so Update animates them upward to the totals.
    currentZombiesKilled = 0;
    currentHumansSaved = 0;
    currentCoins = 0;
    currentTime = 0;
  }

  void OnEnable()
  {
    // The ad button shows only when the ad service exists and reports itself initialized.
    adButton.SetActive(TortaZa.LucidAds.instance != null && TortaZa.LucidAds.instance.IsInitialized());
    // Records the wave reached as the scene's best survival wave when it beats the saved value;
    // the menu's continue option starts from this value.
    if(Gameplay.Instance.currentWave > ZombieSaveManager.Instance.BestSurvival(SceneManager.GetActiveScene().name))
    {
      ZombieSaveManager.Instance.SetBestSurvival(SceneManager.GetActiveScene().name, Gameplay.Instance.currentWave);
    }
  }

  void Update()
  {
    // Each counter closes a share of the remaining gap per frame, scaled by speed and frame time,
    // then snaps once within 0.5: with total 10, current 0, speed 2 and a 0.02 s frame, the first
    // step adds 0.4.
    if (currentHumansSaved != totalHumansSaved && Mathf.Abs(totalHumansSaved - currentHumansSaved) > 0.5f)
    {
      currentHumansSaved += (totalHumansSaved - currentHumansSaved) * speed * Time.deltaTime;
    }
    else
    {
      currentHumansSaved = totalHumansSaved;
    }

    if (currentZombiesKilled != totalZombiesKilled && Mathf.Abs(totalZombiesKilled - currentZombiesKilled) > 0.5f)
    {
      currentZombiesKilled += (totalZombiesKilled - currentZombiesKilled) * speed * Time.deltaTime;
    }
    else
    {
      currentZombiesKilled = totalZombiesKilled;
    }

    // Coins snap within 1.5 instead of 0.5, so they settle a little sooner.
    if (currentCoins != totalCoins && Mathf.Abs(totalCoins - currentCoins) > 1.5f)
    {
      currentCoins += (totalCoins - currentCoins) * speed * Time.deltaTime;
    }
    else
    {
      currentCoins = totalCoins;
    }

    // Time eases toward its total and snaps within 0.5, so the floored seconds reach the total.
    currentTime += (totalTime - currentTime) * speed * Time.deltaTime;
    if (Mathf.Abs(totalTime - currentTime) <= 0.5f)
    {
      currentTime = totalTime;
    }

    // Values are truncated, so a counter at 9.7 reads 9 until it snaps to the total.
    zombiesKilledText.text = ((int)currentZombiesKilled).ToString();
    humansSavedText.text = ((int)currentHumansSaved).ToString();
    coinsText.text = "$ " + ((int)currentCoins).ToString();

    int minutes = Mathf.FloorToInt(currentTime / 60F);
    // Splits seconds into m:ss; 125.7 seconds gives 2 and 5, shown as 2:05.
    int seconds = Mathf.FloorToInt(currentTime - minutes * 60);
    timeText.text = string.Format("{0:0}:{1:00}", minutes, seconds);

    // Before claiming, the animated round coins are shown added to saved currency; once ClaimCash
    // has moved them into the save and zeroed the round cash, the saved value alone is shown.
    if (hasClaimed)
      totalUsercoin.text = ZombieSaveManager.Instance.Currency.ToString();
    else
      totalUsercoin.text = ((int)(ZombieSaveManager.Instance.Currency + currentCoins)).ToString();

    // This runs every frame, so in survival the continue button is hidden again even if something
    // else shows it.
    if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
    {
      // never show this button in survival mode.
      continueSurvivalButton.gameObject.SetActive(false);

      wavesReached.text = string.Format("WAVES COMPLETED: {0}", Gameplay.Instance.currentWave);
    }
  }

  public void OnPlayAgainBtnClicked()
  {
    if (transitionInProgress)
      return;

    transitionInProgress = true;
    replayLevel = true;

    if (TortaZa.LucidAds.instance != null)
    {
      // RequestAdPlay either takes the request and later calls the callback, or returns false and
      // the action runs here at once; without an ad service the action also runs directly. Every
      // button below follows this pattern.
      if (!TortaZa.LucidAds.instance.RequestAdPlay(false,
      () =>
      {
        PlayAgain();
      }))
      {
        PlayAgain();
      }
    }
    else
    {
      PlayAgain();
    }
  }

  public void OnMenuBtnClicked()
  {
    if (transitionInProgress)
      return;

    transitionInProgress = true;
    backToMenu = true;

    if (TortaZa.LucidAds.instance != null)
    {
      if (!TortaZa.LucidAds.instance.RequestAdPlay(false, () =>
      {
        // Either exiting early or completed.
        ReturnToMenu();
      }))
      {
        ReturnToMenu();
      }
    }
    else
    {
      ReturnToMenu();
    }
  }

  public void OnDoubleEarnings()
  {
    if (transitionInProgress)
      return;

    transitionInProgress = true;
    valueExchange = true;

    if (TortaZa.LucidAds.instance != null)
    {
      // Unlike the other buttons, this request passes true.
      if (!TortaZa.LucidAds.instance.RequestAdPlay(true, () =>
      {
        DoubleEarnings();
      }))
      {
        DoubleEarnings();
      }
    }
    else
    {
      DoubleEarnings();
    }
  }

  public void OnContinueSurvival()
  {
    // Ignored outside survival mode.
    if (Gameplay.Instance.GameMode != Gameplay.eGameMode.SURVIVAL || transitionInProgress)
      return;

    transitionInProgress = true;

    if (TortaZa.LucidAds.instance != null)
    {
      if (!TortaZa.LucidAds.instance.RequestAdPlay(false, () =>
      {
        ContinueSurvival();
      }))
      {
        ContinueSurvival();
      }
    }
    else
    {
      ContinueSurvival();
    }
  }

  IEnumerator OnGameOverScreenFadeOut()
  {
    screenFader.FadeOutScreen();
    // Waits the fader's fadeTime so the scene loads only after the screen has faded out.
    yield return new WaitForSeconds(screenFader.fadeTime);
    SceneManager.LoadScene("MainMenu");
  }

  private IEnumerator OnPlayAgainFadeout()
  {
    screenFader.FadeOutScreen();
    yield return new WaitForSeconds(screenFader.fadeTime);
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  }

  private void PlayAgain()
  {
    // START_WAVE is static and survives the reload, so a survival replay begins at the wave
    // reached; Gameplay.Awake reads it.
    if (Gameplay.Instance.GameMode == Gameplay.eGameMode.SURVIVAL)
    {
      Gameplay.START_WAVE = Gameplay.Instance.currentWave;
    }

    ClaimCash();

    InputManager.Instance.CleanUp();
    StartCoroutine(OnPlayAgainFadeout());
  }

  private void ReturnToMenu()
  {
    ClaimCash();

    InputManager.Instance.CleanUp();
    StartCoroutine(OnGameOverScreenFadeOut());
  }

  private void DoubleEarnings()
  {
    // Clears the guard so the other buttons work again after the bonus.
    transitionInProgress = false;
    valueExchange = false;

    // Adds half the current cash, rounded up: 25 becomes 25 + 13 = 38. The coin total is
    // retargeted so the counter animates to the new value, and the ad button is hidden.
    Gameplay.Instance.ZombieCash += (int)Mathf.Ceil(Gameplay.Instance.ZombieCash * adMultiplier);
    totalCoins = Gameplay.Instance.ZombieCash;
    adButton.SetActive(false);
  }

  private void ContinueSurvival()
  {
    // Clears the guard after handing control back to Gameplay, which fades the results away and
    // restarts the wave intro.
    hasContinued = true;
    Gameplay.Instance.ContinueSurvival();
    transitionInProgress = false;
  }

  private void ClaimCash()
  {
    // Analytics are logged first, then the round's cash is added to saved currency and zeroed, so
    // a second call adds nothing, and the save is committed.
    HandleAnalytics();

    ZombieSaveManager.Instance.SetBool("HasPlayedRound", true);
    ZombieSaveManager.Instance.UpdateCurrency(Gameplay.Instance.ZombieCash);
    Gameplay.Instance.ZombieCash = 0;
    hasClaimed = true;

    ZombieSaveManager.Instance.CommitSave();
  }
  private void HandleAnalytics()
  {
    if (GoogleAnalyticsV3.instance != null)
    {
      string sceneName = AnalyticsConstants.GetSceneName(SceneManager.GetActiveScene().name);

      // Uses the totals, not the animated counters, which may still be short if the player leaves
      // early.
      int minutes = Mathf.FloorToInt(totalTime / 60F);
      int seconds = Mathf.FloorToInt(totalTime - minutes * 60);
      string formattedTime = string.Format("{0:0}:{1:00}", minutes, seconds);

      GoogleAnalyticsV3.instance.LogEvent(sceneName, AnalyticsConstants.TotalTime, formattedTime, (long)totalTime);
      GoogleAnalyticsV3.instance.LogEvent(sceneName, AnalyticsConstants.KillCount, AnalyticsConstants.KillCount + " - " + sceneName , (long)totalZombiesKilled);
      GoogleAnalyticsV3.instance.LogEvent(sceneName, AnalyticsConstants.CurrencyEarned, AnalyticsConstants.CurrencyEarned + " - " + sceneName , (long)totalCoins);
    }
  }
}
