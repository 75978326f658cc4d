// The MainMenu scene: MenuScreen and its sliding panels (upgrades in a paged grid, weapon tiers,
// cash, game mode, levels, mission guide), MainMenuController, the walker, button sounds and effects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MainMenuScene
{
    static AudioClip hover, click;

    public static void Build()
    {
        // These must be set before any Button or SlideButton call below, because ButtonSounds
        // reads them.
        hover = SceneKit.Clip("ButtonHover", 0.2f);
        click = SceneKit.Clip("ButtonClick", 0.2f);

        GameObject cam = SceneKit.Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        LSScreenFader fader = cam.AddComponent<LSScreenFader>();
        GazeActiveCursor cursor = cam.AddComponent<GazeActiveCursor>();
        // The cursor rides 2 units ahead of the camera, so it moves with the head.
        cursor.cursorObject = SceneKit.Make("GazeCursor", cam, new Vector3(0, 0, 2));
        cursor.cursorObject.AddComponent<Renderer>();

        SceneKit.Make<LSPool>("LSPool");
        ButtonAudio buttonAudio = SceneKit.Make<ButtonAudio>("ButtonAudio");
        SceneKit.Set(buttonAudio, "acceptedSound", SceneKit.Clip("Accepted", 0.5f));
        SceneKit.Set(buttonAudio, "deniedSound", SceneKit.Clip("Denied", 0.5f));
        GameObject analytics = SceneKit.Make("GAv3");
        analytics.AddComponent<GoogleAnalyticsV3>();
        analytics.AddComponent<DontDestroyObj>();
        Light light = SceneKit.Make<Light>("FlickerLight");
        light.intensity = 1.2f;
        light.gameObject.AddComponent<FlickerLight>();

        // A null parent makes the menu a root object. Its canvas sits 3 units ahead of it.
        MenuScreen menu = SceneKit.Make<MenuScreen>("MenuScreen", null);
        MainMenuController controller = SceneKit.Make<MainMenuController>("MainMenuController");
        controller.screenFader = fader;
        SceneKit.Set(controller, "menuScreen", menu);

        GameObject canvas = SceneKit.Make("Canvas", menu.gameObject, new Vector3(0, 0, 3));
        UISlideAnimation background = Slide("Background", canvas, true);
        SceneKit.Set(background.gameObject.AddComponent<CanvasFlicker>(), "canvasGroup", background.gameObject.AddComponent<CanvasGroup>());
        SceneKit.Set(menu, "headerText", SceneKit.Text("Header", canvas, ""));
        GameObject mask = SceneKit.Make("Mask", canvas);
        UISlideAnimation tutorialButton = SlideButton("TutorialQButton", mask, true, "?", menu.ShowTutorialOnQuestionMark);
        SceneKit.Set(menu, "tutorialButton", tutorialButton);
        UISlideAnimation loadingBall = Slide("LoadingBall", canvas, true);
        loadingBall.gameObject.AddComponent<LoadingBallSpin>();
        SceneKit.Set(menu, "mainMenuLoadingBall", loadingBall);
        menu.background = background;
        menu.upgradeButton = SlideButton("UpgradeButton", canvas, true, "UPGRADES", menu.UpgradeButtonPressed);
        menu.missionButton = SlideButton("MissionButton", canvas, true, "MISSIONS", menu.MissionButtonPressed);
        menu.coinBalance = Slide("CoinBalance", canvas, false);
        SceneKit.Set(menu, "currencyText", SceneKit.Text("Currency", menu.coinBalance.gameObject, ""));

        // Upgrades: weapons, bunker and hellfire upgrades in a paged grid.
        menu.upgradePanel = Slide("UpgradePanel", canvas, false);
        GameObject upgrades = menu.upgradePanel.gameObject;
        Button(upgrades, "UpgradeBackButton", "BACK", menu.ExitUpgradeMenu);
        Button(upgrades, "GetCashButton", "GET MORE CASH", menu.IAPMenuPressed);
        ScrollGrid scroll = SceneKit.Make<ScrollGrid>("ScrollGrid", upgrades);
        GridLayoutGroup grid = SceneKit.Make<GridLayoutGroup>("Grid", scroll.gameObject);
        grid.cellSize = new Vector2(300, 300);
        grid.spacing = new Vector2(20, 20);
        List<GameObject> items = new List<GameObject>();
        // Grid order is weapons, then bunker, then hellfire upgrades: eight items, each named by
        // its enum value (click S_CAL_GUN).
        foreach (Weapon.WeaponType type in new[] { Weapon.WeaponType.S_CAL_GUN, Weapon.WeaponType.L_CAL_GUN, Weapon.WeaponType.HELL_FIRE_MISSILE })
            items.Add(GridItem<WeaponUpgradeButton>(grid.gameObject, type, "weaponType", "unlockCost"));
        foreach (BunkerUpgrade.eUpgradeType type in new[] { BunkerUpgrade.eUpgradeType.CASH_PER_KILL, BunkerUpgrade.eUpgradeType.INSTA_CLEAR, BunkerUpgrade.eUpgradeType.RADAR_MARKER })
            items.Add(GridItem<BunkerUpgradeButton>(grid.gameObject, type, "upgradeType", "unlockCost"));
        foreach (HellFireMissile.HellFireType type in new[] { HellFireMissile.HellFireType.CLUSTERBOMB, HellFireMissile.HellFireType.COLDSEEKING })
            items.Add(GridItem<HellFireUpgradeButton>(grid.gameObject, type, "type", "costText"));
        SceneKit.Set(scroll, "root", grid);
        SceneKit.Set(scroll, "leftArrow", Button(scroll.gameObject, "LeftArrow", "<", null));
        SceneKit.Set(scroll, "rightArrow", Button(scroll.gameObject, "RightArrow", ">", null));
        SceneKit.Set(scroll, "gridItems", items);

        // Weapon tiers: a grid a weapon, a button a stat (the names are the save and price keys).
        menu.weaponTierPanel = Slide("WeaponTierPanel", canvas, false);
        GameObject tiers = menu.weaponTierPanel.gameObject;
        WeaponTierUpgradePanel tierPanel = tiers.AddComponent<WeaponTierUpgradePanel>();
        SceneKit.Set(tierPanel, "subHeaderText", SceneKit.Text("SubHeader", tiers, ""));
        Button(tiers, "TierBackButton", "BACK", menu.ExitWeaponTierPanel);
        Button(tiers, "TierGetCashButton", "GET MORE CASH", menu.IAPMenuPressed);
        // The small-calibre grid has three stats; the other two have four.
        SceneKit.Set(tierPanel, "S_CalGrid", TierGrid(tiers, "S_CalGrid", Weapon.WeaponType.S_CAL_GUN, "FireRate", "Speed", "CoolDown"));
        SceneKit.Set(tierPanel, "L_CalGrid", TierGrid(tiers, "L_CalGrid", Weapon.WeaponType.L_CAL_GUN, "Clip", "Reload", "FireRate", "Speed"));
        SceneKit.Set(tierPanel, "HellFireGrid", TierGrid(tiers, "HellFireGrid", Weapon.WeaponType.HELL_FIRE_MISSILE, "Clip", "Reload", "FireRate", "Speed"));

        menu.iapPanel = Slide("IAPPanel", canvas, false);
        Button(menu.iapPanel.gameObject, "IAPBackButton", "BACK", menu.ExitIAPMenu);
        MenuAds.Build(menu.iapPanel.gameObject);

        menu.gameModePanel = Slide("GameModePanel", canvas, false);
        GameObject modes = menu.gameModePanel.gameObject;
        // Modes are passed as plain strings.
        Button(modes, "BunkerDefenseButton", "BUNKER DEFENSE", () => menu.GameModeSelected("BUNKER_DEFENSE"));
        Button(modes, "SurvivalButton", "SURVIVAL", () => menu.GameModeSelected("SURVIVAL"));
        Button(modes, "ModeBackButton", "BACK", menu.ExitModeMenu);

        // Levels: a button a level (bunker defence), play and resume options (survival), the beach unlock.
        menu.missionPanel = Slide("MissionPanel", canvas, false);
        GameObject levels = menu.missionPanel.gameObject;
        Button(levels, "DesertButton", "DESERT", () => controller.RestartLevel(GameScenes.Desert));
        menu.desertGameStartOptions = StartOptions(levels, "Desert", controller);
        Button(levels, "BeachButton", "BEACH", () => controller.RestartLevel(GameScenes.Beach));
        menu.beachGameStartOptions = StartOptions(levels, "Beach", controller);
        // No label: the unlock text child is filled in by the controller.
        Button unlock = Button(levels, "UnlockButton", null, controller.UnlockLevel);
        controller.unlockButton = unlock.gameObject;
        controller.levelUnlockText = SceneKit.Text("UnlockText", unlock.gameObject, "");
        Button(levels, "MissionBackButton", "BACK", menu.ExitMissionMenu);

        // The mission guide: its slides, Continue (first pick) and Back (from the ? button).
        TutorialPanel tutorial = SceneKit.Make<TutorialPanel>("TutorialPanel", canvas);
        tutorial.screenFader = fader;
        menu.tutorialPanel = tutorial;
        UISlideAnimation guide = Slide("GuideSlide", tutorial.gameObject, false);
        SceneKit.Image("GuideImage", guide.gameObject, Color.white).sprite = SceneKit.Asset<Sprite>("MissionGuide");
        // Slide order is the guide, then Continue, then Back.
        SceneKit.Set(tutorial, "slides", new[] { guide,
            SlideButton("ContinueButton", tutorial.gameObject, false, "CONTINUE", tutorial.OnContinueButton),
            SlideButton("BackButton", tutorial.gameObject, false, "BACK", menu.ExitTutorial) });

        // The walker stands behind the player (yaw 200).
        WalkerController walker = SceneKit.Make<WalkerController>("Walker");
        walker.screenFader = fader;
        // The model offset (-1.37, 0, -3.76) has a yaw of 180 + 20 = 200 by LookAt's convention,
        // which puts it behind the player.
        walker.walkerModel = SceneKit.Make("WalkerModel", walker.gameObject, new Vector3(-1.37f, 0, -3.76f), false);
        walker.walkerModel.AddComponent<SkinnedMeshRenderer>();
        walker.anim = walker.walkerModel.AddComponent<Animator>();
        walker.sounds = Sound(walker.gameObject, "WalkerSounds", "WalkerGroan");
        walker.soundsScare = Sound(walker.gameObject, "WalkerScare", "WalkerScream");
        walker.soundManFear = Sound(walker.gameObject, "ManFear", "ManFear");
    }

    static UISlideAnimation Slide(string name, GameObject parent, bool shown)
    {
        return SceneKit.Make<UISlideAnimation>(name, parent, shown);
    }

    static UISlideAnimation SlideButton(string name, GameObject parent, bool shown, string label, UnityAction onClick)
    {
        UISlideAnimation slide = Slide(name, parent, shown);
        ButtonSounds(slide.gameObject);
        SceneKit.Wire(slide.gameObject.AddComponent<Button>(), onClick);
        SceneKit.Text("Label", slide.gameObject, label);
        return slide;
    }

    static Button Button(GameObject parent, string name, string label, UnityAction onClick)
    {
        Button button = SceneKit.Button(name, parent, onClick, label);
        ButtonSounds(button.gameObject);
        return button;
    }

    static void ButtonSounds(GameObject button)
    {
        ButtonInteractionAudio sounds = button.AddComponent<ButtonInteractionAudio>();
        SceneKit.Set(sounds, "onHoverSound", hover);
        SceneKit.Set(sounds, "onClickSound", click);
    }

    // An upgrade in the grid, named by its type: the buying script with its status and cost texts,
    // its OnBuy wired to the button's onClick as the editor does by name.
    static GameObject GridItem<T>(GameObject grid, object type, string typeField, string costField) where T : MonoBehaviour, new()
    {
        // Named by the enum value, with no label of its own, so the Status and Cost children carry
        // the text.
        Button item = Button(grid, type.ToString(), null, null);
        T buy = item.gameObject.AddComponent<T>();
        SceneKit.Set(buy, typeField, type);
        SceneKit.Set(buy, "lockedText", SceneKit.Text("Status", item.gameObject, ""));
        SceneKit.Set(buy, costField, SceneKit.Text("Cost", item.gameObject, ""));
        // Binds by method name. Delegate.CreateDelegate throws ArgumentException if T has no
        // instance void OnBuy().
        SceneKit.Wire(item, (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), buy, "OnBuy"));
        return item.gameObject;
    }

    static GameObject TierGrid(GameObject parent, string name, Weapon.WeaponType weapon, params string[] stats)
    {
        WeaponTierGrid grid = SceneKit.Make<WeaponTierGrid>(name, parent, false);
        List<WeaponTierButton> buttons = new List<WeaponTierButton>();
        foreach (string stat in stats)
        {
            Button button = Button(grid.gameObject, stat, stat, null);
            WeaponTierButton tier = button.gameObject.AddComponent<WeaponTierButton>();
            SceneKit.Wire(button, tier.OnBuy);
            tier.cost = SceneKit.Text("Cost", button.gameObject, "");
            List<GameObject> stars = new List<GameObject>();
            // Five stars per stat, Star0 to Star4.
            for (int i = 0; i < 5; i++)
                stars.Add(SceneKit.Image("Star" + i, button.gameObject, Color.white).gameObject);
            SceneKit.Set(tier, "stars", stars);
            buttons.Add(tier);
        }
        SceneKit.Set(grid, "weapon", weapon);
        SceneKit.Set(grid, "weaponTierButtons", buttons);
        return grid.gameObject;
    }

    static MenuScreen.GameStartOptions StartOptions(GameObject parent, string level, MainMenuController controller)
    {
        // Any level other than "Desert" maps to the beach scene.
        string scene = level == "Desert" ? GameScenes.Desert : GameScenes.Beach;
        MenuScreen.GameStartOptions options = new MenuScreen.GameStartOptions();
        options.buttonRoot = SceneKit.Make(level + "StartOptions", parent);
        options.playButton = Button(options.buttonRoot, level + "PlayButton", "PLAY", () => controller.RestartLevel(scene));
        options.resumeButton = Button(options.buttonRoot, level + "ResumeButton", null, () => controller.ContinueLevel(scene));
        options.resumeText = SceneKit.Text("ResumeText", options.resumeButton.gameObject, "");
        return options;
    }

    static AudioSource Sound(GameObject parent, string name, string clip)
    {
        AudioSource source = SceneKit.Make<AudioSource>(name, parent);
        source.clip = SceneKit.Clip(clip, 2f);
        // Starts disabled with its clip already set, so nothing plays until the walker turns it
        // on.
        source.enabled = false;
        return source;
    }
}
