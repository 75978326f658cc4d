/*
 * Drives the splash and the main menu through HostSession. Each test may first seed the save with
 * cash, flags or levels. It then clicks buttons by name and waits for panel slides before checking
 * header text, active objects and ZombieSaveManager values. Menu slides are given 1.2 seconds and
 * guide slides 0.6, and a click made before a slide ends is expected to be ignored, so the waits
 * between clicks matter. Saved() reads the save file, which lets tests tell committed values from
 * ones held only in memory. The last test restarts the host on the same data folder to check what
 * survives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J1-J11 and J19: the splash and the main menu, driven through the host's scenes and commands.
public class MenuJobTests
{
    /// <summary>
    /// Save setup that adds amount to the currency through UpdateCurrency.
    /// </summary>
    static void Cash(ZombieSaveManager save, int amount) { save.UpdateCurrency(amount); }

    [Fact]
    public void J1_SplashFadesLogoAndHeadphonesThenLoadsMenu()
    {
        // Times are cumulative from the start of the splash. At 7 s the cover is clear and the
        // logo shown; at 12.5 s logo and headphones have swapped; at 14.5 s the scene is still
        // Splash; by 16 s the menu has loaded.
        using (HostSession h = new HostSession("Splash"))
        {
            SplashScreen splash = Object.FindObjectOfType<SplashScreen>();
            Assert.Equal(1f, splash.fadeCover.color.a);
            h.Do("wait 7");
            Assert.Equal(0f, splash.fadeCover.color.a);
            Assert.True(splash.logoGroup.alpha > 0.9f);
            Assert.Equal(0f, splash.headphonesGroup.alpha);
            h.Do("wait 5.5");
            Assert.True(splash.logoGroup.alpha < 0.1f && splash.headphonesGroup.alpha > 0.9f);
            h.Do("wait 2");
            Assert.Equal("Splash", GameHost.SceneName);
            h.Do("wait 1.5");
            Assert.Equal(GameScenes.MainMenu, GameHost.SceneName);
            Assert.Contains("SCENE: MainMenu", h.Output);
        }
    }

    [Fact]
    public void J2_HeadersPanelsBackAndTapDuringSlideIgnored()
    {
        using (HostSession h = new HostSession(save: s => Cash(s, 12345)))
        {
            h.Do("wait 1");
            Assert.Equal("COMMAND CONSOLE", h.Text("Canvas/Header"));
            // MissionButton is clicked while the upgrade slide is running and must be ignored: the
            // header stays UPGRADES and the mission button is gone once the slide ends.
            h.Do("click UpgradeButton", "click MissionButton");
            Assert.Equal("UPGRADES", h.Text("Canvas/Header"));
            h.Do("wait 1.2");
            Assert.Null(h.Find("MissionButton"));
            Assert.NotNull(h.Find("UpgradePanel"));
            // Currency shows with a thousands separator, so 12345 reads 12,345.
            Assert.Equal("12,345", h.Text("CoinBalance/Currency"));
            h.Do("click GetCashButton");
            Assert.Equal("GET MORE CASH!", h.Text("Canvas/Header"));
            // Each back button is clicked only after the previous slide has finished, hence the
            // 1.2-second waits between them.
            h.Do("wait 1.2", "click IAPBackButton", "wait 1.2", "click UpgradeBackButton");
            Assert.Equal("COMMAND CONSOLE", h.Text("Canvas/Header"));
            h.Do("wait 1.2", "click MissionButton");
            Assert.Equal("LEVEL SELECT", h.Text("Canvas/Header"));
            h.Do("wait 1.2");
            Assert.NotNull(h.Find("GameModePanel"));
            h.Do("click ModeBackButton", "wait 1.2");
            Assert.Null(h.Find("GameModePanel"));
            Assert.NotNull(h.Find("UpgradeButton"));
        }
    }

    [Fact]
    public void J3_UnlockWeaponWithEnoughCashTooLittleAndAlreadyUnlocked()
    {
        using (HostSession h = new HostSession(save: s => Cash(s, 2000)))
        {
            // Unlocking L_CAL_GUN takes 2000 down to 500, so it costs 1500. Its status then offers
            // Upgrade, and Accepted plays.
            h.Do("wait 1", "click UpgradeButton", "wait 1.2", "click L_CAL_GUN");
            Assert.Equal(500, ZombieSaveManager.Instance.Currency);
            Assert.Equal("Upgrade", h.Text("L_CAL_GUN/Status"));
            Assert.True(ZombieSaveManager.Instance.GetBool("L_CAL_GUNUnlocked", false));
            Assert.Contains("SOUND: Accepted", h.Output);

            // HELL_FIRE_MISSILE costs more than the remaining 500, so nothing is spent, its status
            // stays Unlock and Denied plays.
            h.Do("click HELL_FIRE_MISSILE");
            Assert.Equal(500, ZombieSaveManager.Instance.Currency);
            Assert.Equal("Unlock", h.Text("HELL_FIRE_MISSILE/Status"));
            Assert.Contains("SOUND: Denied", h.Output);

            // Clicking a gun that is already unlocked opens its tier panel instead of buying it
            // again.
            h.Do("click L_CAL_GUN", "wait 1.2");
            Assert.Equal("WEAPON UPGRADES", h.Text("Canvas/Header"));
            Assert.NotNull(h.Find("WeaponTierPanel/L_CalGrid"));
            Assert.Equal("LARGE CALIBER GUN", h.Text("WeaponTierPanel/SubHeader"));
        }
    }

    [Fact]
    public void J4_TierBoughtLightsNextStarAndMaxLevelRefused()
    {
        // The save starts with Speed at level 4 and fire rate at its default of 0.
        using (HostSession h = new HostSession(save: s => { Cash(s, 1000); s.SetInt("S_CAL_GUNSpeedLevel", 4); }))
        {
            h.Do("wait 1", "click UpgradeButton", "wait 1.2", "click S_CAL_GUN", "wait 1.2");
            // At fire rate level 0 only Star0 shows and the tier costs 250. After buying, 1000 -
            // 250 = 750 remain, Star1 lights and the next tier costs 500.
            Assert.NotNull(h.Find("FireRate/Star0"));
            Assert.Null(h.Find("FireRate/Star1"));
            Assert.Equal("250", h.Text("FireRate/Cost"));
            h.Do("click FireRate");
            Assert.Equal(750, ZombieSaveManager.Instance.Currency);
            Assert.NotNull(h.Find("FireRate/Star1"));
            Assert.Equal("500", h.Text("FireRate/Cost"));

            // Speed at level 4 shows Star4 and is refused: the unchanged cash and level and the
            // Denied sound all confirm that nothing was bought.
            Assert.NotNull(h.Find("Speed/Star4"));
            h.Do("click Speed");
            Assert.Equal(750, ZombieSaveManager.Instance.Currency);
            Assert.Equal(4, ZombieSaveManager.Instance.GetInt("S_CAL_GUNSpeedLevel", 0));
            Assert.Contains("SOUND: Denied", h.Output);

            // After leaving the tier panel, the save file holds fire rate level 1.
            h.Do("click TierBackButton");
            Assert.Equal(1, h.Saved().GetInt("S_CAL_GUNFireRateLevel", 0));
        }
    }

    [Fact]
    public void J5_BunkerUpgradeBoughtOnce()
    {
        using (HostSession h = new HostSession(save: s => Cash(s, 3000)))
        {
            h.Do("wait 1", "click UpgradeButton", "wait 1.2");
            // CASH_PER_KILL costs 2500 (3000 down to 500). A second click spends nothing, and the
            // button is then disabled.
            Assert.Equal("Locked", h.Text("CASH_PER_KILL/Status"));
            h.Do("click CASH_PER_KILL");
            Assert.Equal(500, ZombieSaveManager.Instance.Currency);
            Assert.Equal("Purchased", h.Text("CASH_PER_KILL/Status"));
            Assert.True(ZombieSaveManager.Instance.GetBool("CASH_PER_KILLIsUnlocked", false));
            h.Do("click CASH_PER_KILL");
            Assert.Equal(500, ZombieSaveManager.Instance.Currency);
            Assert.False(h.Find("CASH_PER_KILL").GetComponent<Button>().enabled);
        }
    }

    [Fact]
    public void J6_ColdSeekingRefusedBeforeClusterBomb()
    {
        using (HostSession h = new HostSession(save: s => Cash(s, 10000)))
        {
            // The right arrow pages to COLDSEEKING. Clicking it before CLUSTERBOMB is refused with
            // a printed warning, and its cost line says why. Buying both afterwards spends 6500 of
            // the 10000.
            h.Do("wait 1", "click UpgradeButton", "wait 1.2", "click RightArrow", "click COLDSEEKING");
            Assert.Equal(10000, ZombieSaveManager.Instance.Currency);
            Assert.Contains("WARNING: You need to buy the ClusterBomb first!", h.Output);
            Assert.Equal("Available after clusterbombs are unlocked", h.Text("COLDSEEKING/Cost"));
            h.Do("click CLUSTERBOMB", "click COLDSEEKING");
            Assert.Equal(3500, ZombieSaveManager.Instance.Currency);
            Assert.Equal("Unlocked", h.Text("COLDSEEKING/Status"));
        }
    }

    [Fact]
    public void J7_BeachUnlockedAndItsOptionsAppear()
    {
        using (HostSession h = new HostSession(save: s => Cash(s, 6000)))
        {
            // The beach options stay hidden until the beach is unlocked for 5,000 of the 6,000.
            // Its saved flag is keyed by the scene name.
            h.Do("wait 1", "click MissionButton", "wait 1.2", "click SurvivalButton", "wait 1.2");
            Assert.Null(h.Find("BeachStartOptions"));
            Assert.Equal("Unlock for 5,000", h.Text("UnlockButton/UnlockText"));
            h.Do("click UnlockButton");
            Assert.True(ZombieSaveManager.Instance.GetBool(GameScenes.Beach, false));
            Assert.Null(h.Find("UnlockButton"));
            // When the survival panel is reopened, the beach's resume button shows --- because no
            // best wave is saved for it.
            h.Do("click MissionBackButton", "wait 1.2", "click SurvivalButton", "wait 1.2");
            Assert.Equal("PLAY FROM WAVE ---", h.Text("BeachResumeButton/ResumeText"));
        }
    }

    [Fact]
    public void J8_SurvivalOffersBestWaveAndResumeLoadsLevel()
    {
        // The tutorial is turned off and completed so the resume goes straight to the level. The
        // best desert wave is set to 7.
        using (HostSession h = new HostSession(save: s => { s.SetBool("ShowTutorial", false); s.TutorialComplete(); s.SetBestSurvival(GameScenes.Desert, 7); }))
        {
            h.Do("wait 1", "click MissionButton", "wait 1.2", "click SurvivalButton", "wait 1.2");
            // The button offers the wave after the best one, 7 + 1 = 8. Clicking it sets survival
            // mode and START_WAVE 7, and the desert opens on Wave 8.
            Assert.Equal("PLAY FROM WAVE 8", h.Text("DesertResumeButton/ResumeText"));
            Assert.True(h.Find("DesertResumeButton").GetComponent<Button>().interactable);
            h.Do("click DesertResumeButton");
            Assert.Equal(Gameplay.eGameMode.SURVIVAL, Gameplay.GAME_MODE);
            Assert.Equal(7, Gameplay.START_WAVE);
            h.Do("wait 1.5");
            Assert.Equal(GameScenes.Desert, GameHost.SceneName);
            Assert.Equal("Wave 8\nGet Ready.", Gameplay.Instance.waveInfo.text);
        }
    }

    [Fact]
    public void J9_GuideOnFirstPickContinueSavesThenQuestionMarkAndBack()
    {
        using (HostSession h = new HostSession())
        {
            // On a fresh save the question-mark button is absent, and the first level pick opens
            // the guide with Continue but no Back.
            h.Do("wait 1");
            Assert.Null(h.Find("Canvas/Mask/TutorialQButton"));
            h.Do("click MissionButton", "wait 1.2", "click BunkerDefenseButton", "wait 1.2", "click DesertButton", "wait 0.6");
            Assert.Equal("MISSION GUIDE", h.Text("Canvas/Header"));
            Assert.Null(h.Find("TutorialPanel/BackButton"));
            // Continue writes ShowTutorial false to the save file and loads the desert in bunker
            // defence.
            h.Do("click ContinueButton", "wait 1.5");
            Assert.False(h.Saved().GetBool("ShowTutorial", true));
            Assert.Equal(GameScenes.Desert, GameHost.SceneName);
            Assert.Equal(Gameplay.eGameMode.BUNKER_DEFENSE, Gameplay.Instance.GameMode);

            // Back in the menu the question-mark button is present and opens the guide over the
            // console, with Back but no Continue. Back returns to the console and removes the
            // guide slide.
            SceneManager.LoadScene(GameScenes.MainMenu);
            h.Do("wait 1", "click Canvas/Mask/TutorialQButton", "wait 0.6");
            Assert.Equal("MISSION GUIDE", h.Text("Canvas/Header"));
            Assert.Null(h.Find("UpgradeButton"));
            Assert.Null(h.Find("TutorialPanel/ContinueButton"));
            h.Do("click BackButton", "wait 0.6");
            Assert.Equal("COMMAND CONSOLE", h.Text("Canvas/Header"));
            Assert.NotNull(h.Find("UpgradeButton"));
            Assert.Null(h.Find("GuideSlide"));

            // From the level list back to the modes, the guide hides and restores the mode panel.
            h.Do("click MissionButton", "wait 1.2", "click BunkerDefenseButton", "wait 1.2", "click MissionBackButton", "wait 1.2");
            // Opened from the mode panel, the guide hides that panel, and Back restores the mode
            // panel rather than the mission panel.
            h.Do("click Canvas/Mask/TutorialQButton", "wait 0.6");
            Assert.Null(h.Find("GameModePanel"));
            h.Do("click BackButton", "wait 0.6");
            Assert.NotNull(h.Find("GameModePanel"));
            Assert.Null(h.Find("MissionPanel"));
        }
    }

    [Fact]
    public void J10_UpgradeGridPagesFourItems()
    {
        using (HostSession h = new HostSession())
        {
            // The first page starts at CASH_PER_KILL and has no left arrow. The right arrow moves
            // the grid to x -440, shows COLDSEEKING and hides itself on the last page, and the
            // left arrow brings the first page back.
            h.Do("wait 1", "click UpgradeButton", "wait 1.2");
            Assert.Null(h.Find("LeftArrow"));
            Assert.NotNull(h.Find("CASH_PER_KILL"));
            Assert.Null(h.Find("INSTA_CLEAR"));
            h.Do("click RightArrow", "wait 0.1");
            Assert.Null(h.Find("RightArrow"));
            Assert.Null(h.Find("S_CAL_GUN"));
            Assert.NotNull(h.Find("COLDSEEKING"));
            Assert.Equal(-440f, h.Find("Grid").transform.localPosition.x, 2);
            h.Do("click LeftArrow", "wait 0.1");
            Assert.Null(h.Find("LeftArrow"));
            Assert.NotNull(h.Find("RightArrow"));
            Assert.NotNull(h.Find("S_CAL_GUN"));
        }
    }

    [Fact]
    public void J11_WalkerAppearsLungesWhenLookedAtAndMenuReloads()
    {
        using (HostSession h = new HostSession(save: s => s.SetBool("HasPlayedRound", true)))
        {
            // After turn 0, the walker appears within 31 seconds. Looking at it for 5.1 seconds
            // sets the wasJumped PlayerPrefs key with no scene load yet; five seconds later the
            // menu reloads, making two loads.
            h.Do("turn 0", "wait 31");
            Assert.NotNull(h.Find("WalkerModel"));
            h.Do("look WalkerModel", "wait 5.1");
            Assert.True(PlayerPrefs.HasKey("wasJumped"));
            Assert.Equal(1, GameHost.SceneLoads);
            h.Do("wait 5");
            Assert.Equal(2, GameHost.SceneLoads);
            Assert.Equal(GameScenes.MainMenu, GameHost.SceneName);
        }
    }

    [Fact]
    public void J19_SavedValuesSurviveSceneLoadAndRestart()
    {
        using (HostSession h = new HostSession())
        {
            // Currency, two difficulty increments and a best wave persist across a scene load,
            // with difficulty reading 3. A SetInt with no commit does not persist and reads back
            // as 0.
            ZombieSaveManager.Instance.UpdateCurrency(1234);
            ZombieSaveManager.Instance.IncrementGameplayDifficulty();
            ZombieSaveManager.Instance.IncrementGameplayDifficulty();
            ZombieSaveManager.Instance.SetBestSurvival(GameScenes.Desert, 3);
            ZombieSaveManager.Instance.SetInt("NotCommitted", 5);
            SceneManager.LoadScene(GameScenes.MainMenu);
            h.Do("wait 1");
            Assert.Equal(2, GameHost.SceneLoads);
            Assert.Equal(1234, ZombieSaveManager.Instance.Currency);
            Assert.Equal(3, ZombieSaveManager.Instance.GetGameplayDifficulty());
            Assert.Equal(0, ZombieSaveManager.Instance.GetInt("NotCommitted", 0));

            // After a restart on the same data folder, the best wave persists and the 1234
            // currency does too (1234 - 234 = 1000), but the difficulty reads 1 again.
            GameHost.Start(new GameHost.Options { Scene = GameScenes.MainMenu, Fast = true, DataDir = h.DataDir });
            Assert.Equal(3, ZombieSaveManager.Instance.BestSurvival(GameScenes.Desert));
            ZombieSaveManager.Instance.UpdateCurrency(-234);
            Assert.Equal(1000, ZombieSaveManager.Instance.Currency);
            Assert.Equal(1, ZombieSaveManager.Instance.GetGameplayDifficulty());
        }
    }
}
