/*
 * Runs the mission menu. It fades in, then sends both level buttons through one shared
 * LevelSelected path that saves and fades into the scene. It also unlocks the Beach level for
 * currency.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainMenuController : MonoBehaviour
{
  public LSScreenFader screenFader;
  public Text levelUnlockText;
  public GameObject unlockButton;

  [SerializeField]
  MenuScreen menuScreen;

  bool isLoadingGame = false;

  void Start()
  {
    screenFader.FadeInScreen();

    UpdateText();
  }

  public void ContinueLevel(string sceneName)
  {
    // this may occur while on menu so we should set the best survival start wave beforehand.
    Gameplay.START_WAVE = ZombieSaveManager.Instance.BestSurvival(sceneName);

    // Continuing resumes survival from the scene's best wave, which the results screen records.
    LevelSelected(sceneName);
  }

  // pretty much if this button is pressed then restart the level.
  public void RestartLevel(string sceneName)
  {
    Gameplay.START_WAVE = 0;
    LevelSelected(sceneName);
  }

  void LevelSelected(string sceneName)
  {
    // The flag is set only once a load begins, so later clicks are ignored while the fade runs.
    if (isLoadingGame)
      return;

    // A locked Beach selection is ignored.
    if (sceneName.Equals(GameScenes.Beach) && !ZombieSaveManager.Instance.GetBool(GameScenes.Beach))
      return;

    // The tutorial flag defaults to true, so a fresh save shows the tutorial prompt instead of
    // loading, without setting isLoadingGame.
    if(ZombieSaveManager.Instance.GetBool("ShowTutorial", true))
    {
      menuScreen.ShowTutorialOnMission();
      return;
    }

    isLoadingGame = true;

    ZombieSaveManager.Instance.CommitSave();

    if (GoogleAnalyticsV3.instance != null)
    {
      string levelName = AnalyticsConstants.GetSceneName(sceneName);
      GoogleAnalyticsV3.instance.LogEvent("Map Selected", levelName + " - Mission Selected", levelName, 1);
    }

    StartCoroutine(UtilityFunctions.FadeOutLoadScene(screenFader, sceneName));
  }

  public void UnlockLevel()
  {
    // Nothing happens when currency is below the Beach cost.
    if(ZombieSaveManager.Instance.Currency >= UpgradeData.UpgradeDataCost[GameScenes.Beach])
    {
      if(GoogleAnalyticsV3.instance != null)
      {
        string sceneName = AnalyticsConstants.GetSceneName(GameScenes.Beach);
        GoogleAnalyticsV3.instance.LogEvent("Map Unlocked", sceneName + " - Mission Unlocked", sceneName, 1);
      }
      
      ZombieSaveManager.Instance.SetBool(GameScenes.Beach, true);
      ZombieSaveManager.Instance.CommitSave();
      UpdateText();
    }
  }

  void UpdateText()
  {
    // Once Beach is unlocked, the price text is cleared and the unlock button hidden.
    if(ZombieSaveManager.Instance.GetBool(GameScenes.Beach))
    {
      levelUnlockText.text = string.Empty;
      unlockButton.SetActive(false);
    }
    else
    {
      // N0 adds group separators and no decimals, so 5000 shows as 5,000 in cultures that group
      // with commas.
      levelUnlockText.text = "Unlock for " + UpgradeData.UpgradeDataCost[GameScenes.Beach].ToString("N0");
      unlockButton.SetActive(true);
    }

  }
}
