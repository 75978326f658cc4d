/*
 * Drives the main menu screens (command console, upgrades, weapon tiers, cash purchase, game mode,
 * level select and tutorial) by sliding UISlideAnimation panels in and out. Each navigation
 * handler sets the header and starts BlockTransitions, so further navigation is ignored for the
 * combined tween time. It then hides the outgoing panels, shows the incoming ones with the
 * outgoing panel's tweenDur passed to Animate, and records the shown panels in currentPanels. The
 * tutorial methods use currentPanels and currentPanelHeaderName to hide whatever is on screen and
 * later restore it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MenuScreen : MonoBehaviour
{
    /// <summary>
    /// Per-map group of start buttons that GameModeSelected shows, hides and labels for the desert
    /// and beach maps.
    /// </summary>
    [System.Serializable]
    public class GameStartOptions
    {
        public GameObject buttonRoot;
        public Button playButton;
        public Button resumeButton;
        public Text resumeText;
    }

    // Assigned in editor
    #region
    [SerializeField]
    private Text headerText;

    [SerializeField]
    private UISlideAnimation mainMenuLoadingBall;

    [SerializeField]
    private UISlideAnimation tutorialButton;
    #endregion

    public UISlideAnimation background;
    public UISlideAnimation upgradeButton;
    public UISlideAnimation missionButton;
    public UISlideAnimation upgradePanel;
    public UISlideAnimation missionPanel;
    public UISlideAnimation iapPanel;
    public UISlideAnimation weaponTierPanel;
    public UISlideAnimation gameModePanel;

    public TutorialPanel tutorialPanel;

    public UISlideAnimation coinBalance;
    [SerializeField]
    private Text currencyText;

    /// <summary>
    /// BlockTransitions sets this flag. The navigation handlers and GameModeSelected return early
    /// while it is true, but the tutorial methods do not check it.
    /// </summary>
    private bool transitionInProgress;

    public GameStartOptions desertGameStartOptions;
    public GameStartOptions beachGameStartOptions;

    // Used to track the panel that is being displayed in the tutorial (since we have no way of tracking it otherwise)
    private string currentPanelHeaderName = string.Empty;

    /// <summary>
    /// Holds the panels now on screen. ShowTutorialOnQuestionMark hides exactly these and
    /// ExitTutorial shows them again, and both read element 0's tweenDur, so every handler leaves
    /// at least one entry.
    /// </summary>
    private List<UISlideAnimation> currentPanels = new List<UISlideAnimation>();

    private void Awake()
    {
		// Marks the small caliber gun as owned on every menu load, using the same weapon name +
		// "Unlocked" key that WeaponUpgradeButton reads.
		ZombieSaveManager.Instance.SetBool(Weapon.WeaponType.S_CAL_GUN.ToString() + "Unlocked", true);
		ZombieSaveManager.Instance.CommitSave();

        // Don't show the question mark button on the menu if the user has not gone through the tutorial yet (since it is automatically shown)
        if (ZombieSaveManager.Instance.GetBool("ShowTutorial", true))
        {
            // The key defaults to true, so on a fresh save the question-mark button is destroyed
            // until TutorialPanel.OnContinueButton sets the key to false. If any name on the
            // Canvas/Mask/TutorialQButton path is missing, the chained lookup throws a
            // NullReferenceException.
            Destroy(gameObject.transform.Find("Canvas").FindChild("Mask").FindChild("TutorialQButton").gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // This starting state matches what ExitUpgradeMenu and ExitModeMenu restore: the console
        // header, the two menu buttons and the loading ball.
        currentPanelHeaderName = headerText.text = "COMMAND CONSOLE";
        currentPanels.Add(upgradeButton);
        currentPanels.Add(missionButton);
        currentPanels.Add(mainMenuLoadingBall);
    }

    /// <summary>
    /// WeaponUpgradeButton calls this for an owned weapon. The weapon must be assigned to
    /// WeaponTierUpgradePanel before InitializePanel reads it to choose the grid.
    /// </summary>
    public void WeaponTierUpgradePanel(Weapon.WeaponType weaponType)
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "WEAPON UPGRADES";
        StartCoroutine(BlockTransitions(weaponTierPanel.tweenDur));

        upgradePanel.Animate(false, 0);

        weaponTierPanel.gameObject.GetComponent<WeaponTierUpgradePanel>().Weapon = weaponType;
        weaponTierPanel.gameObject.GetComponent<WeaponTierUpgradePanel>().InitializePanel();
        weaponTierPanel.Animate(true, 0);

        coinBalance.Animate(true, 0);

        currentPanels.Clear();
        currentPanels.Add(weaponTierPanel);
        currentPanels.Add(coinBalance);
    }

    public void ExitWeaponTierPanel()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "UPGRADES";
        StartCoroutine(BlockTransitions(upgradeButton.tweenDur + upgradePanel.tweenDur));

        upgradePanel.Animate(true, upgradeButton.tweenDur);

        weaponTierPanel.Animate(false, 0);

        currentPanels.Clear();
        currentPanels.Add(upgradePanel);
        currentPanels.Add(coinBalance);

        // Upgrade unlocked, save.
        ZombieSaveManager.Instance.CommitSave();
    }

    public void UpgradeButtonPressed()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "UPGRADES";
        StartCoroutine(BlockTransitions(upgradeButton.tweenDur + upgradePanel.tweenDur));


        // The loading ball is hidden on the upgrade path, but MissionButtonPressed leaves it on
        // screen and in currentPanels.
        upgradeButton.Animate(false, 0);
        missionButton.Animate(false, 0);
        mainMenuLoadingBall.Animate(false, 0);

        upgradePanel.Animate(true, upgradeButton.tweenDur);

        coinBalance.Animate(true, 0);

        currentPanels.Clear();
        currentPanels.Add(upgradePanel);
        currentPanels.Add(coinBalance);
    }

    public void ExitUpgradeMenu()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "COMMAND CONSOLE";
        StartCoroutine(BlockTransitions(upgradeButton.tweenDur + upgradePanel.tweenDur));


        coinBalance.Animate(false, 0);

        upgradePanel.Animate(false, 0);

        upgradeButton.Animate(true, upgradePanel.tweenDur);
        missionButton.Animate(true, upgradePanel.tweenDur);
        mainMenuLoadingBall.Animate(true, 0);

        currentPanels.Clear();
        currentPanels.Add(upgradeButton);
        currentPanels.Add(missionButton);
        currentPanels.Add(mainMenuLoadingBall);

        // Upgrade unlocked, save.
        ZombieSaveManager.Instance.CommitSave();
    }

    /// <summary>
    /// Opens game mode selection first; missionPanel itself only appears after GameModeSelected.
    /// </summary>
    public void MissionButtonPressed()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "LEVEL SELECT";
        StartCoroutine(BlockTransitions(upgradeButton.tweenDur + missionPanel.tweenDur));

        upgradeButton.Animate(false, 0);
        missionButton.Animate(false, 0);

        gameModePanel.Animate(true, upgradeButton.tweenDur);

        currentPanels.Clear();
        currentPanels.Add(gameModePanel);
        currentPanels.Add(mainMenuLoadingBall);
    }

    public void ExitModeMenu()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "COMMAND CONSOLE";
        StartCoroutine(BlockTransitions(missionPanel.tweenDur + upgradeButton.tweenDur));

        gameModePanel.Animate(false, 0);

        upgradeButton.Animate(true, missionPanel.tweenDur);
        missionButton.Animate(true, missionPanel.tweenDur);

        currentPanels.Clear();
        currentPanels.Add(upgradeButton);
        currentPanels.Add(missionButton);
        currentPanels.Add(mainMenuLoadingBall);
    }

    /// <summary>
    /// Going back from the level panel returns to mode selection, not to the console, and reverses
    /// GameModeSelected.
    /// </summary>
    public void ExitMissionMenu()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "LEVEL SELECT";
        StartCoroutine(BlockTransitions(missionPanel.tweenDur + upgradeButton.tweenDur));

        missionPanel.Animate(false, 0);

        gameModePanel.Animate(true, missionPanel.tweenDur);


        currentPanels.Clear();
        currentPanels.Add(gameModePanel);
        currentPanels.Add(mainMenuLoadingBall);
    }

    /// <summary>
    /// This can be reached from the upgrade panel or the weapon tier panel, so it hides both and
    /// the balance. ExitIAPMenu always returns to the upgrade panel.
    /// </summary>
    public void IAPMenuPressed()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "GET MORE CASH!";
        StartCoroutine(BlockTransitions(iapPanel.tweenDur + upgradePanel.tweenDur));

        coinBalance.Animate(false, 0);
        upgradePanel.Animate(false, 0);
        weaponTierPanel.Animate(false, 0);
        iapPanel.Animate(true, upgradePanel.tweenDur);

        currentPanels.Clear();
        currentPanels.Add(iapPanel);
    }

    public void ExitIAPMenu()
    {
        if (transitionInProgress)
        {
            return;
        }

        currentPanelHeaderName = headerText.text = "UPGRADES";
        StartCoroutine(BlockTransitions(iapPanel.tweenDur + upgradePanel.tweenDur));
        iapPanel.Animate(false, 0);
        upgradePanel.Animate(true, iapPanel.tweenDur);
        coinBalance.Animate(true, 0);

        currentPanels.Clear();
        currentPanels.Add(upgradePanel);
        currentPanels.Add(coinBalance);
    }

    /// <summary>
    /// Keeps the flag set for duration seconds of scaled time. For example, tweenDur values of 0.5
    /// and 0.5 block navigation for 1 second.
    /// </summary>
    private IEnumerator BlockTransitions(float duration)
    {
        transitionInProgress = true;
        yield return new WaitForSeconds(duration);
        transitionInProgress = false;
    }

    // First time scene loaded, tutorial panel will be shown
    // This is accessed via MissionButton script
    public void ShowTutorialOnMission()
    {

        // Unlike the question-mark path, this leaves currentPanels and currentPanelHeaderName
        // unchanged. Initialize(false) removes the tutorial's Back button, so the only way out is
        // Continue, which loads the desert scene.
        headerText.text = "MISSION GUIDE";
        StartCoroutine(BlockTransitions(missionPanel.tweenDur));


        mainMenuLoadingBall.Animate(false, 0);
        missionPanel.Animate(false, 0);
        background.Animate(false, 0);

        tutorialPanel.Initialize(false);
    }

    // This is accessed via the TutorialButton GameObject
    public void ShowTutorialOnQuestionMark()
    {
        headerText.text = "MISSION GUIDE";
        // Indexing currentPanels[0] requires Start to have filled the list.
        StartCoroutine(BlockTransitions(currentPanels[0].tweenDur));

        for (int i = 0; i < currentPanels.Count; i++)
        {
            currentPanels[i].Animate(false, 0);
        }

        tutorialButton.Animate(false, 0);
        background.Animate(false, 0);


        tutorialPanel.Initialize(true);
    }

    public void ExitTutorial()
    {
        headerText.text = currentPanelHeaderName;
        StartCoroutine(BlockTransitions(currentPanels[0].tweenDur));

        for (int i = 0; i < currentPanels.Count; i++)
        {
            currentPanels[i].Animate(true, 0);
        }

        tutorialButton.Animate(true, 0);
        background.Animate(true, 0);

        tutorialPanel.AnimateSlides(false);
    }

	public void GameModeSelected(string gameMode)
	{
        if (transitionInProgress)
        {
            return;
        }

        StartCoroutine(BlockTransitions(gameModePanel.tweenDur + missionPanel.tweenDur));

		// gameMode must exactly match a Gameplay.eGameMode name, or Enum.Parse throws. The result
		// is stored in the static Gameplay.GAME_MODE.
		Gameplay.GAME_MODE = (Gameplay.eGameMode)System.Enum.Parse(typeof(Gameplay.eGameMode), gameMode);

		// Bunker defense hides the start buttons for both maps. Other modes show the desert set,
		// and show the beach set only when the beach save flag is true.
		if(Gameplay.GAME_MODE.Equals(Gameplay.eGameMode.BUNKER_DEFENSE))
        {
            desertGameStartOptions.buttonRoot.SetActive(false);
            beachGameStartOptions.buttonRoot.SetActive(false);
        }
        else
        {
            int desertBestWave = ZombieSaveManager.Instance.BestSurvival(GameScenes.Desert);

            desertGameStartOptions.buttonRoot.SetActive(true);
            // Play resumes one past the best survived wave, so a best of 7 shows "PLAY FROM WAVE
            // 8". A best of 0 shows "---" and disables the resume button.
            desertGameStartOptions.resumeText.text = string.Format("PLAY FROM WAVE {0}", desertBestWave == 0 ? 
                                                                                "---" : 
                                                                                (desertBestWave+1).ToString());
            desertGameStartOptions.resumeButton.interactable = desertBestWave > 0;


            bool beachUnlocked = ZombieSaveManager.Instance.GetBool(GameScenes.Beach, false);
            if(beachUnlocked)
            {
                int beachBestWave = ZombieSaveManager.Instance.BestSurvival(GameScenes.Beach);
                beachGameStartOptions.buttonRoot.SetActive(true);
                beachGameStartOptions.resumeText.text = string.Format("PLAY FROM WAVE {0}", beachBestWave == 0 ? 
                                                                                    "---" : 
                                                                                    (beachBestWave+1).ToString());
                beachGameStartOptions.resumeButton.interactable = beachBestWave > 0;

            }
            else
            {
                beachGameStartOptions.buttonRoot.SetActive(false);
            }

        }

        gameModePanel.Animate(false, 0);
        missionPanel.Animate(true, gameModePanel.tweenDur);


        currentPanels.Clear();
        currentPanels.Add(missionPanel);
        currentPanels.Add(mainMenuLoadingBall);
		
	}

    void Update()
    {
        // The label is refreshed every frame, so purchases from any button show up without a
        // callback.
        currencyText.text = ZombieSaveManager.Instance.Currency.ToString("N0");
    }
}
