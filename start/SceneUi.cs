// The UI part of the scene: a phone screen of 1080 x 1920 holding UIManager, its screens, panels,
// transitions and overlays, every button wired to the handler the game gives it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Game is a getter and is evaluated each time it is read. The click lambdas below therefore
    /// look the singleton up when clicked, not when the UI is built.
    /// </summary>
    static GamePlayManager Game => Singleton<GamePlayManager>.Instance;

    /// <summary>
    /// BuildUi builds the screens onto one 1080 by 1920 root that carries UIManager and a
    /// GraphicRaycaster. It then adds the panels, the two transitions, the countdown and the
    /// overlays. BuildOverworldControl reads ui.scrStory, so BuildStory has to run before it.
    /// </summary>
    static UIManager BuildUi(CameraFollow camera)
    {
        RectTransform root = Ui("UI", null, 0, 0, 1080, 1920);
        UIManager ui = Add<UIManager>(root.gameObject);
        Add<GraphicRaycaster>(root.gameObject);
        ui.scrMainMenu = BuildMainMenu(root, ui);
        ui.scrLevelSelect = BuildLevelSelect(root, ui);
        ui.scrInGame = BuildHud(root);
        ui.scrPause = BuildPause(root);
        ui.scrGameOver = BuildGameOver(root, ui);
        ui.scrWinLevel = BuildWin(root);
        ui.scrUnlocks = BuildUpgrades(root, ui);
        ui.scrStory = BuildStory(root);
        ui.scrOverworldControl = BuildOverworldControl(root, ui, camera);
        BuildPanels(root, ui);
        ui.transitionScreen = Transition("Transition", root, "Loading");
        ui.transitionStoryScreen = Transition("StoryTransition", root, "The fall");
        ui.transitionCountdown = BuildCountdown(root);
        ui.coinOverlay = BuildCoinOverlay(root);
        ui.noAdsOverlay = DelayedBtn("RemoveAds", root, 380, 860, "No ads", out Button noAds);
        // The handler ignores the UIManager it is given and calls the IAP manager with false.
        On(noAds, ui, u => Singleton<IAPManager>.Instance.BuyDisableAds(false));
        ui.noAdsOverlay.gameObject.SetActive(false);
        return ui;
    }

    /// <summary>
    /// NewScreen makes a full-screen rect carrying the screen component and sets whether currency
    /// shows. Every screen starts inactive.
    /// </summary>
    static T NewScreen<T>(string name, Transform root, bool currency) where T : UiScreen
    {
        RectTransform s = Ui(name, root, 0, 0, 1080, 1920);
        T screen = Add<T>(s.gameObject);
        screen.currencyIsVisible = currency;
        s.gameObject.SetActive(false);
        return screen;
    }

    /// <summary>
    /// Exiter makes a full-screen child panel whose background fades in over 0.3. The panel starts
    /// inactive, and the UiPanelExiter it returns sits on the panel root.
    /// </summary>
    static UiPanelExiter Exiter(string name, Transform parent)
    {
        RectTransform r = Ui(name, parent, 0, 0, 1080, 1920);
        Add<UiFadeIn>(Picture(name + "Background", r, 0, 0, null, 1080, 1920).gameObject).duration = 0.3f;
        r.gameObject.SetActive(false);
        return Add<UiPanelExiter>(r.gameObject);
    }

    /// <summary>
    /// ChallengeButton opens the daily challenge panel on click. Its progress container sits 60
    /// below the button, with the value at x -40 and the goal at +40. The background behind it
    /// takes its width from that container. Both the main menu and the game over screen use it.
    /// </summary>
    static UiDailyChallengeButton ChallengeButton(string name, Transform parent, float x, float y, UIManager ui)
    {
        Button b = Btn(name, parent, x, y, "Daily challenge");
        On(b, ui, u => u.displayDailyChallengePanel());
        UiDailyChallengeButton c = Add<UiDailyChallengeButton>(b.gameObject);
        c.progressContainer = Ui(name + "Progress", b.transform, 0, -60, 100, 50);
        c.progressValue = Label(name + "Value", c.progressContainer, "", -40, 0);
        c.progressGoal = Label(name + "Goal", c.progressContainer, "", 40, 0);
        Add<UiResizeWidthFromObject>(Picture(name + "ProgressBackground", b.transform, 0, -60).gameObject).objectToResizeFrom = c.progressContainer;
        return c;
    }

    static UiScrMainMenu BuildMainMenu(Transform root, UIManager ui)
    {
        UiScrMainMenu menu = NewScreen<UiScrMainMenu>("MainMenu", root, true);
        menu.noAdsButtonIsVisible = true;
        Transform s = menu.transform;
        Text title = Label("Title", s, "Falling Tower", 0, 700);
        Add<UiFloatingUpDownWave>(title.gameObject).strength = 0.05f;
        // The title floats with strength 0.05, and a 700 by 150 glow behind it fades down to 0.3
        // opacity.
        Add<UiFadeWave>(Picture("TitleGlow", title.transform, 0, 0, null, 700, 150).gameObject).lowestOpacity = 0.3f;

        menu.playBtn = DelayedBtn("Play", s, 0, 250, "Play", out Button play);
        On(play, menu, m => m.activatePlayModeSelection());
        (string name, string caption, Action click)[] buttons =
        {
            ("Upgrades", "Upgrades", () => ui.displayUnlocks()),
            ("Store", "Store", () => ui.activatePanelStore()),
            ("Settings", "Settings", () => menu.activateSettings()),
            ("GameServices", "Game services", () => menu.openGameServices()),
            ("Restore", "Restore purchases", () => menu.restorePurchases()),
        };
        // The play button is added to buttonsToHide first, followed by the five from the table,
        // six in all.
        menu.buttonsToHide.Add(menu.playBtn);
        for (int i = 0; i < buttons.Length; i++)
        {
            // click is copied into a local on each pass. A lambda that read buttons[i] would
            // capture the loop variable, which is 5 once the loop ends, and every button would
            // then index past the table's end.
            Action click = buttons[i].click;
            // The buttons step down from y 100 by 150 each: 100, -50, -200, -350 and -500.
            menu.buttonsToHide.Add(DelayedBtn(buttons[i].name, s, 0, 100 - 150 * i, buttons[i].caption, out Button b));
            On(b, menu, m => click());
        }
        menu.challengeBtn = ChallengeButton("DailyChallenge", s, 350, 500, ui);

        menu.playModeSelection = Exiter("PlayModes", s);
        Add<UiPlayModeSelectionPanel>(menu.playModeSelection.gameObject);
        DelayedBtn("Endless", menu.playModeSelection.transform, 0, 200, "Endless", out Button endless);
        On(endless, menu, m => m.activateLevelSelection());
        // The story button gets no caption. Its StoryCaption label starts empty, and its
        // UiButtonStoryMode is given that label as chapterText.
        DelayedBtn("Story", menu.playModeSelection.transform, 0, 0, null, out Button story);
        Add<UiButtonStoryMode>(story.gameObject).chapterText = Label("StoryCaption", story.transform, "");
        On(story, menu, m => Game.startOverworld());
        DelayedBtn("BackFromModes", menu.playModeSelection.transform, 0, -200, "Back", out Button back1);
        On(back1, menu, m => m.returnToMainMenu());

        // This panel is named "Camp" but is stored as menu.levelSelection, which Endless opens.
        menu.levelSelection = Exiter("Camp", s);
        Label("CampText", menu.levelSelection.transform, "Tap a gate at the camp, or choose a level", 0, 400);
        DelayedBtn("Levels", menu.levelSelection.transform, 0, 0, "Choose a level", out Button levels);
        On(levels, menu, m => m.setLevelSelect());
        DelayedBtn("BackFromCamp", menu.levelSelection.transform, 0, -200, "Back", out Button back2);
        On(back2, menu, m => m.returnToMainMenu());

        menu.settings = Exiter("SettingsPanel", s);
        UiSettingsWindow settings = Add<UiSettingsWindow>(menu.settings.gameObject);
        // The three toggles stack at y 300, 150 and 0.
        settings.music = Toggle("Music", menu.settings.transform, 300);
        settings.sound = Toggle("Sound", menu.settings.transform, 150);
        settings.battery = Toggle("BatterySaver", menu.settings.transform, 0);
        On(DelayedBtnGet("SaveSettings", menu.settings.transform, 0, -200, "Save"), settings, w => w.SaveSettings());
        DelayedBtn("ResetData", menu.settings.transform, 0, -350, "Reset progress", out Button reset);
        // Reset asks through the yes/no panel first. Only on yes does it wipe the saved data and
        // then refresh the daily challenge and its button's progress, so both show the wiped
        // state.
        On(reset, ui, u => u.activatePanelYesNo(() =>
        {
            Singleton<MainManager>.Instance.resetAllSavedData();
            menu.setDailyChallenge();
            menu.challengeBtn.setChallengeProgress();
        }, "Reset", "Delete all saved progress?"));
        DelayedBtn("BackFromSettings", menu.settings.transform, 0, -500, "Back", out Button back3);
        On(back3, menu, m =>
        {
            // The settings panel is exited before the menu returns.
            m.settings.Exit();
            m.returnToMainMenu();
        });
        return menu;
    }

    /// <summary>
    /// This helper builds a 300 by 100 image captioned with its own name and puts the Toggle
    /// component on that image.
    /// </summary>
    static Toggle Toggle(string name, Transform parent, float y)
    {
        Image i = Picture(name, parent, 0, y, null, 300, 100);
        Label(name + "Caption", i.transform, name);
        return Add<Toggle>(i.gameObject);
    }

    static UiLevelSelectionPanel BuildLevelSelect(Transform root, UIManager ui)
    {
        UiLevelSelectionPanel panel = NewScreen<UiLevelSelectionPanel>("LevelSelect", root, true);
        Transform s = panel.transform;
        Add<UIFloatingObject>(Label("LevelSelectTitle", s, "Choose a level", 0, 800).gameObject);
        // The 900-high container sits inside the 1000-high scroll area. The snap, the scroll group
        // and the panel all hold references to one another.
        RectTransform scroll = Ui("LevelScroll", s, 0, 0, 1080, 1000);
        UiScrollSnap snap = Add<UiScrollSnap>(scroll.gameObject);
        panel.levelContainer = Ui("LevelContainer", scroll, 0, 0, 1080, 900);
        panel.scrollGroup = Add<UiHorizontalScrollGroup>(panel.levelContainer.gameObject);
        // Each level card is 0.8 of the width the group gives it, with 40 between cards, and the
        // cards extend to 950 high.
        panel.scrollGroup.childWidthMultiplier = 0.8f;
        panel.scrollGroup.spacing = 40;
        panel.scrollGroup.extendedChildHeight = 950;
        snap.scrollContent = panel.levelContainer;
        snap.levelSelectionPanel = panel;
        snap.scrollGroup = panel.scrollGroup;
        snap.smoothening = 0.5f;
        panel.uiScrollSnap = snap;

        panel.prevBtn = DelayedBtn("PreviousLevel", s, -380, -560, "<", out Button prev);
        On(prev, panel, p => p.scrollToPrev());
        panel.nextBtn = DelayedBtn("NextLevel", s, 380, -560, ">", out Button next);
        On(next, panel, p => p.scrollToNext());
        panel.navDots = Add<NavigationDots>(Ui("Dots", s, 0, -500).gameObject);
        // The four dots sit at x -90, -30, 30 and 90.
        for (int i = 0; i < 4; i++) Add<FillDot>(Picture("Dot" + (i + 1), panel.navDots.transform, -90 + 60 * i, 0, null, 30, 30).gameObject);
        // Play and Unlock share one spot and both call playSelectedLevel, and Unlock starts
        // hidden. The switch chooses which of the two is showing.
        panel.playButton = Add<UiSwitchableButton>(Ui("PlayLevelSwitch", s, 0, -700).gameObject);
        panel.playButton.trueState = Btn("PlayLevel", panel.playButton.transform, 0, 0, "Play").gameObject;
        panel.playButton.falseState = Btn("BuyLevel", panel.playButton.transform, 0, 0, "Unlock").gameObject;
        On(panel.playButton.trueState.GetComponent<Button>(), panel, p => p.playSelectedLevel());
        On(panel.playButton.falseState.GetComponent<Button>(), panel, p => p.playSelectedLevel());
        panel.playButton.falseState.SetActive(false);
        On(Btn("LevelHighscore", s, 300, -830, "Highscores"), panel, p => p.openSelectedLevelHighscore());
        On(Btn("BackFromLevelSelect", s, -300, -830, "Back"), ui, u => u.backToPreviousScreen());

        // The level card is a prefab under prefabs, not a child of the panel. The panel copies it
        // through uiLevelSelectItemPrefab.
        RectTransform item = Ui("LevelItem", prefabs, 0, 0, 800, 900);
        UiLevelSelectItem li = Add<UiLevelSelectItem>(item.gameObject);
        li.BG = Add<Image>(item.gameObject);
        li.Title = Label("LevelName", item, "", 0, 380);
        li.titleShadow = Add<Shadow>(li.Title.gameObject);
        li.Description = Label("LevelDescription", item, "", 0, 300);
        li.Img = Picture("LevelPicture", item, 0, 50);
        li.HighlightGlow = Picture("LevelGlow", item, 0, 50, null, 400, 400);
        li.lockedSymbol = Picture("Lock", item, 0, 50, "lock").gameObject;
        // showOnUnlock holds the highscore, and showOnLock holds the locked text and note
        // progress. Both sit at the same heights, -250 and -320.
        li.showOnUnlock = Ui("Unlocked", item).gameObject;
        Label("HighscoreLabel", li.showOnUnlock.transform, "Highscore", 0, -250);
        li.HighScoreValueText = Label("Highscore", li.showOnUnlock.transform, "", 0, -320);
        li.showOnLock = Ui("Locked", item).gameObject;
        Label("LockedText", li.showOnLock.transform, "Find lost notes to open it", 0, -250);
        li.collectedProgress = Add<UiCollectedSection>(Ui("NoteProgress", item, 0, -320).gameObject);
        li.collectedProgress.statusText = Label("NoteProgressText", li.collectedProgress.transform, "");
        // Locked titles and their shadows both turn gray, while unlocked ones are white with a
        // black shadow.
        li.TitleColorUnlocked = Color.white;
        li.TitleColorLocked = Color.gray;
        li.TitleShadowColorUnlocked = Color.black;
        li.TitleShadowColorLocked = Color.gray;
        panel.uiLevelSelectItemPrefab = li;
        return panel;
    }

    static UiScrInGame BuildHud(Transform root)
    {
        UiScrInGame hud = NewScreen<UiScrInGame>("HUD", root, false);
        Transform s = hud.transform;
        // Score sits at the top left and coins at the top right. Pause takes the far right of the
        // same row, at 450.
        hud.scoreText = Label("Score", s, "0", -300, 880);
        hud.coinText = Label("Coins", s, "0", 300, 880);
        hud.fadeBG = (RectTransform)Picture("ComboFade", s, 0, 700, null, 1080, 200).transform;
        Image flash = Picture("DamageFlash", s, 0, 0, null, 1080, 1920);
        // The Fader and its fadeBG are the same full-screen image.
        hud.healthDmgBG = Add<Fader>(flash.gameObject);
        hud.healthDmgBG.fadeBG = flash;
        hud.healthMeter = Add<HorizontalLayoutGroup>(Ui("Hearts", s, -300, 780).gameObject);
        // The heart prefab starts on its full sprite, because full and the image's sprite are set
        // from one Sprite.
        UiIngameHeart heart = Add<UiIngameHeart>(Ui("Heart", prefabs, 0, 0, 60, 60).gameObject);
        heart.heartImg = Add<Image>(heart.gameObject);
        heart.full = heart.heartImg.sprite = new Sprite("heart");
        heart.half = new Sprite("half heart");
        heart.empty = new Sprite("empty heart");
        hud.heartGO = heart;

        RectTransform combo = Ui("Combo", s, 0, 620, 600, 150);
        Add<delayedEntry>(combo.gameObject);
        hud.comboHandler = Add<UiComboHandler>(combo.gameObject);
        hud.comboHandler.comboDescription = Label("ComboText", combo, "", 0, 30);
        hud.comboHandler.comboMultiplier = Label("ComboMultiplier", combo, "", 0, -30);
        hud.comboHandler.timeLeftSlider = Add<Slider>(Ui("ComboTime", combo, 0, -70).gameObject);
        RectTransform grant = Ui("ComboGrant", s, 0, 480, 400, 80);
        // The Text is added before UiComboGrantText and then fetched back with GetComponent for
        // txt.
        Add<Text>(grant.gameObject).fontSize = 50;
        hud.comboGrant = Add<UiComboGrantText>(grant.gameObject);
        hud.comboGrant.txt = grant.GetComponent<Text>();
        Add<UiPunchScale>(grant.gameObject);
        UiFadeOut fadeOut = Add<UiFadeOut>(grant.gameObject);
        // The granted text stays for 1 second and then fades out over 0.5.
        fadeOut.delay = 1f;
        fadeOut.duration = 0.5f;

        hud.collected = Add<CollectedNotesIngame>(Ui("NotesFound", s, 300, 760).gameObject);
        hud.collected.imgFade = Add<UiFadeIn>(Picture("NoteIcon", hud.collected.transform, -80, 0, "note").gameObject);
        hud.collected.statusText = Label("NotesCount", hud.collected.transform, "", 40, 0);
        hud.collected.txtFade = Add<UiFadeInText>(hud.collected.statusText.gameObject);
        hud.collected.txtFade.duration = 0.3f;

        hud.hintWindow = Add<UiHint>(Ui("Hint", s, 0, -200, 800, 300).gameObject);
        hud.hintWindow.hint = Label("HintText", hud.hintWindow.transform, "Tap to leap to the other wall and attack!", 0, 80);
        hud.hintWindow.hintSymbol = Picture("HintArrow", Ui("HintArrowWave", hud.hintWindow.transform), 0, 0, "hand");
        Add<UiPositionWave>(hud.hintWindow.hintSymbol.transform.parent.gameObject);
        On(Btn("HintButton", hud.hintWindow.transform, 0, -80, "Got it"), hud, h => h.DisableHintWindow());

        hud.powerupOverlay = Add<UiPowerupColumn>(Ui("Powerups", s, 430, 400).gameObject);
        // The loop builds the icons at y 0, -100, -200, -300 and -400, each with its time label
        // 100 to the left. The fields below are filled by index: AutoAttack goes to powerupAttack,
        // DoubleCoins to powerupOrb, DoubleScore to powerupScore, Invincible to powerupShield and
        // Lightning to powerupLightning. Reordering names moves icons between fields.
        UiPowerupOverlay[] overlays = new UiPowerupOverlay[5];
        string[] names = { "AutoAttack", "DoubleCoins", "DoubleScore", "Invincible", "Lightning" };
        for (int i = 0; i < 5; i++)
        {
            // The icon sprite keys follow the same "name powerup" pattern as PowerupPrefab's
            // sprite keys.
            Image icon = Picture(names[i] + "Powerup", hud.powerupOverlay.transform, 0, -100 * i, names[i] + " powerup");
            overlays[i] = Add<UiPowerupOverlay>(icon.gameObject);
            overlays[i].CountdownText = Label(names[i] + "Time", icon.transform, "", -100, 0);
        }
        hud.powerupOverlay.powerupAttack = overlays[0];
        hud.powerupOverlay.powerupOrb = overlays[1];
        hud.powerupOverlay.powerupScore = overlays[2];
        hud.powerupOverlay.powerupShield = overlays[3];
        hud.powerupOverlay.powerupLightning = overlays[4];
        On(Btn("Pause", s, 450, 880, "II"), hud, h => Game.Pause(true));
        return hud;
    }

    static UiScrPause BuildPause(Transform root)
    {
        UiScrPause pause = NewScreen<UiScrPause>("PauseScreen", root, false);
        Transform s = pause.transform;
        Label("PauseTitle", s, "Paused", 0, 600);
        (pause.textScoreValue, pause.textCoinValue) = ScoreAndCoins("Pause", s, 350);
        On(Btn("Resume", s, 0, -200, "Resume"), pause, p => Game.disablePause());
        On(Btn("MenuFromPause", s, 0, -350, "Menu"), pause, p => Game.ExitToMenuWithPrompt());
        return pause;
    }

    /// <summary>A run's score and coins, each a caption above a counter, from height y down.</summary>
    static (UiTextCountToValue score, UiTextCountToValue coins) ScoreAndCoins(string name, Transform parent, float y)
    {
        // ScoreAndCoins uses fixed offsets from y: 0, 70, 200 and 270. With y = 500 the score
        // caption sits at 500, its counter at 430, the coins caption at 300 and its counter at
        // 230. BuildWin repeats those last three heights by hand.
        Label(name + "ScoreLabel", parent, "Score", 0, y);
        UiTextCountToValue score = Counter(name + "Score", parent, 0, y - 70);
        Label(name + "CoinsLabel", parent, "Coins", 0, y - 200);
        return (score, Counter(name + "Coins", parent, 0, y - 270));
    }

    static UiGameOverScreen BuildGameOver(Transform root, UIManager ui)
    {
        UiGameOverScreen over = NewScreen<UiGameOverScreen>("GameOver", root, true);
        Transform s = over.transform;
        Label("GameOverTitle", s, "Game over", 0, 700);
        (over.textScoreValue, over.textCoinValue) = ScoreAndCoins("Final", s, 500);
        // The fitter on the caption's holder is given the reward object's rect as its parent.
        over.dailyChallengeCompleted = Add<DailyChallengeCompleted>(Ui("ChallengeReward", s, 0, 120).gameObject);
        over.dailyChallengeCompleted.textValue = Label("ChallengeRewardText", over.dailyChallengeCompleted.transform, "");
        UiFitToContentVertical fit = Add<UiFitToContentVertical>(Ui("ChallengeRewardLabel", over.dailyChallengeCompleted.transform).gameObject);
        fit.parent = (RectTransform)over.dailyChallengeCompleted.transform;
        Label("ChallengeRewardCaption", fit.transform, "Daily challenge complete!");
        over.challengeBtn = ChallengeButton("GameOverChallenge", s, 350, 600, ui);

        // bottomButtons and bottomAdCountdown share the point (0, -400). The ad countdown starts
        // hidden, so the buttons are what show at first.
        over.bottomButtons = Ui("BottomButtons", s, 0, -400).gameObject;
        On(DelayedBtnGet("Restart", over.bottomButtons.transform, 0, 150, "Restart"), over, o => Game.resetLevel());
        On(DelayedBtnGet("Menu", over.bottomButtons.transform, 0, 0, "Menu"), over, o => Game.backToMain());
        On(DelayedBtnGet("GameOverUpgrades", over.bottomButtons.transform, 0, -150, "Upgrades"), over, o => o.displayUnlockScreen());
        over.bottomAdCountdown = Ui("AdCountdown", s, 0, -400).gameObject;
        over.adsCountdown = Add<UiTextCountdownSeconds>(Ui("AdTimer", over.bottomAdCountdown.transform, 0, 100, 400, 60).gameObject);
        over.adsCountdown.prefix = "Ad in ";
        // The no-ads button's click goes to its own DisableAdsGameOverButton, which holds the same
        // countdown text as the screen.
        Button noAds = Btn("NoAdsGameOver", over.bottomAdCountdown.transform, 0, -50, "No ads");
        DisableAdsGameOverButton noAdsButton = Add<DisableAdsGameOverButton>(noAds.gameObject);
        noAdsButton.countdownText = over.adsCountdown;
        On(noAds, noAdsButton, b => b.click());
        over.bottomAdCountdown.SetActive(false);
        over.doubleCoinsButton = Btn("DoubleCoins", s, 0, -150, "Double coins").gameObject;
        On(over.doubleCoinsButton.GetComponent<Button>(), over, o => o.RewardedAdButton());
        over.tutorialOverlay = Ui("UpgradeTutorial", s, 0, -750).gameObject;
        Add<UiTutorialFade>(over.tutorialOverlay);
        Label("UpgradeTutorialText", over.tutorialOverlay.transform, "Spend your coins on upgrades!");
        return over;
    }

    /// <summary>
    /// DelayedBtnGet discards what DelayedBtn returns and hands back the Button from its out
    /// parameter. It serves callers that only need to wire a click.
    /// </summary>
    static Button DelayedBtnGet(string name, Transform parent, float x, float y, string caption)
    {
        DelayedBtn(name, parent, x, y, caption, out Button b);
        return b;
    }

    static UiWinLevelScreen BuildWin(Transform root)
    {
        UiWinLevelScreen win = NewScreen<UiWinLevelScreen>("WinLevel", root, true);
        Transform s = win.transform;
        Label("WinTitle", s, "Level complete", 0, 700);
        win.textScoreValue = Counter("WinScore", s, 0, 430);
        Label("WinCoinsLabel", s, "Coins", 0, 300);
        win.textCoinValue = Counter("WinCoins", s, 0, 230);
        On(DelayedBtnGet("Continue", s, 0, -300, "Continue"), win, w => w.Continue());
        On(DelayedBtnGet("BackFromWin", s, 0, -450, "Menu"), win, w => Game.backToMain());
        return win;
    }

    static UiScrUnlocks BuildUpgrades(Transform root, UIManager ui)
    {
        UiScrUnlocks scr = NewScreen<UiScrUnlocks>("Upgrades", root, true);
        Transform s = scr.transform;
        Label("UpgradesTitle", s, "Upgrades", 0, 800);
        // The 1000 by 200 upgrade row gets a ScreenScaler that holds its HorizontalLayoutGroup,
        // and the row is where upgrade items go.
        RectTransform list = Ui("UpgradeList", s, 0, 500, 1000, 200);
        ScreenScaler scaler = Add<ScreenScaler>(list.gameObject);
        scaler.HG = Add<HorizontalLayoutGroup>(list.gameObject);
        scr.itemContainer = list;
        // The upgrade item is a prefab under prefabs. It starts on the "locked" background with
        // its selected marker hidden, and the screen keeps the "owned" sprite apart from it.
        RectTransform item = Ui("UpgradeItem", prefabs, 0, 0, 120, 120);
        UiUnlockItem ui1 = Add<UiUnlockItem>(item.gameObject);
        ui1.background = Add<Image>(item.gameObject);
        ui1.background.sprite = new Sprite("locked");
        ui1.unlockImage = Picture("UpgradeIcon", item);
        ui1.selectedObject = Picture("Selected", item, 0, 0, "selected").gameObject;
        ui1.selectedObject.SetActive(false);
        scr.unlockItemPrefab = ui1;
        scr.ownedBackground = new Sprite("owned");
        scr.titleText = Label("UpgradeTitle", s, "", 0, 250);
        scr.descriptionText = Label("UpgradeDescription", s, "", 0, 150);
        scr.costText = Label("UpgradeCost", s, "", 0, 50);
        // Buy and Equip sit side by side at x -200 and +200. Equip's caption is a separate label
        // held by UiButtonWithText.
        Button buy = Btn("Buy", s, -200, -200, "Buy");
        On(buy, scr, u => u.buySelected());
        scr.buyButton = buy.gameObject;
        Button equip = Btn("Equip", s, 200, -200, null);
        scr.equipButton = Add<UiButtonWithText>(equip.gameObject);
        scr.equipButton.buttonText = Label("EquipCaption", equip.transform, "Equip");
        On(equip, scr, u => u.equipSelected());
        scr.tutorialOverlay = Ui("UpgradesTutorial", s, 0, -500).gameObject;
        Label("UpgradesTutorialText", scr.tutorialOverlay.transform, "Pick an upgrade and buy it with your coins.");
        On(Btn("BackFromUpgrades", s, 0, -830, "Back"), ui, u => u.backToPreviousScreen());
        return scr;
    }

    static UiScrStory BuildStory(Transform root)
    {
        UiScrStory story = NewScreen<UiScrStory>("Story", root, false);
        Transform s = story.transform;
        // The whole story screen fades in over 0.5 and out over 0.35.
        UiFadeInEverything fader = Add<UiFadeInEverything>(story.gameObject);
        fader.fadeInDuration = 0.5f;
        fader.fadeOutDuration = 0.35f;
        story.title = Label("StoryTitle", s, "", 0, 700);
        story.textContainer = Add<VerticalLayoutGroup>(Ui("StoryTexts", s, 0, 200, 900, 600).gameObject);
        Add<UiTextResizeHeight>(story.textContainer.gameObject);
        // The story line is a prefab under prefabs, built with empty text.
        story.storyTextComponent = Add<UiFadeInText>(Label("StoryLine", prefabs, "").gameObject);
        On(Btn("NextStory", s, 0, -700, "Next"), story, t => t.nextStoryText());
        return story;
    }

    static UiScrOverworldControl BuildOverworldControl(Transform root, UIManager ui, CameraFollow camera)
    {
        // BuildOverworldControl reads ui.scrStory, so BuildStory must run before it in BuildUi.
        UiScrOverworldControl ctrl = NewScreen<UiScrOverworldControl>("Overworld", root, true);
        Transform s = ctrl.transform;
        ctrl.cam = camera;
        ctrl.storyScreen = ui.scrStory;
        ctrl.prevLevelBtn = DelayedBtn("PreviousSection", s, -380, -560, "<", out Button prev);
        On(prev, ctrl, c => c.prevLevel());
        ctrl.nextLevelBtn = DelayedBtn("NextSection", s, 380, -560, ">", out Button next);
        On(next, ctrl, c => c.nextLevel());
        ctrl.playLevelButton = DelayedBtn("PlaySection", s, 0, -560, "Play", out Button play);
        // On Play, OverworldManager.startLevel runs before the level of the current overworld
        // section is passed to Game.startLevel.
        On(play, ctrl, c =>
        {
            Singleton<OverworldManager>.Instance.startLevel();
            Game.startLevel(c.currentOS.level);
        });
        ctrl.storeButton = DelayedBtn("OverworldStore", s, 0, -700, "Store", out Button store);
        On(store, ui, u => u.activatePanelStore());
        // setButtons turns these on where they belong: they start off.
        foreach (ButtonAnimationsWithDelay b in new[] { ctrl.prevLevelBtn, ctrl.nextLevelBtn, ctrl.playLevelButton, ctrl.storeButton }) b.gameObject.SetActive(false);
        // Unlike the four buttons above it, the menu button starts visible.
        ctrl.settingsButton = DelayedBtn("OverworldMenu", s, 0, -830, "Menu", out Button menu);
        On(menu, ctrl, c => Game.backToMain());
        return ctrl;
    }

    /// <summary>
    /// Panel builds a 900 by 900 panel with the title at y 350 and the info line at 250.
    /// exitableObjects starts as an empty array rather than null. Every panel starts inactive.
    /// </summary>
    static T Panel<T>(string name, Transform parent, string title, string info) where T : UiPanel
    {
        RectTransform r = Ui(name, parent, 0, 0, 900, 900);
        T panel = Add<T>(r.gameObject);
        panel.Title = Label(name + "Title", r, title, 0, 350);
        panel.Info = Label(name + "Info", r, info, 0, 250);
        panel.exitableObjects = new delayedEntry[0];
        r.gameObject.SetActive(false);
        return panel;
    }

    static void BuildPanels(Transform root, UIManager ui)
    {
        RectTransform panels = Ui("Panels", root, 0, 0, 1080, 1920);
        UiPanelParent parent = Add<UiPanelParent>(panels.gameObject);
        parent.fadingBackgroundParent = Ui("PanelShade", panels);
        // The shade is a full-screen black at 0.6 alpha under the panels.
        Picture("Shade", parent.fadingBackgroundParent, 0, 0, null, 1080, 1920).color = new Color(0, 0, 0, 0.6f);

        UiPanel yesNo = Panel<UiPanel>("YesNo", panels, "", "");
        // The yes/no panel carries both the base UiPanel and UIYesNoPanel on one object. Yes also
        // calls the base panel's Exit.
        ui.panelYesNo = Add<UIYesNoPanel>(yesNo.gameObject);
        ui.panelYesNo.yesBtn = Btn("Yes", yesNo.transform, -200, -300, "Yes");
        On(ui.panelYesNo.yesBtn, yesNo, p => p.Exit());
        ui.panelYesNo.noBtn = Btn("No", yesNo.transform, 200, -300, "No");

        UiPanel info = Panel<UiPanel>("Info", panels, "", "");
        // The info panel reuses UIYesNoPanel with only a no button. That OK button is also
        // UiInfo's exit button, and UiInfo's text is the panel's own Info label.
        ui.panelInfo = Add<UIYesNoPanel>(info.gameObject);
        ui.panelInfo.noBtn = Btn("InfoOk", info.transform, 0, -300, "OK");
        UiInfo popup = Add<UiInfo>(info.gameObject);
        popup.exitBtn = ui.panelInfo.noBtn;
        popup.text = info.Info;

        RewardPanel reward = Panel<RewardPanel>("Reward", panels, "", "");
        reward.fadeOutOnExitScript = Add<UiFadeOutEverything>(reward.gameObject);
        // The three reward items share one spot.
        reward.powerupItem = RewardItem("PowerupReward", reward.transform);
        reward.upgradeItem = RewardItem("UpgradeReward", reward.transform);
        reward.levelItem = RewardItem("LevelReward", reward.transform);
        // Close and "Play it" share the point (0, -300) and call the same continueToNewLevel.
        reward.exitButton = DelayedBtn("RewardClose", reward.transform, 0, -300, "Close", out Button close);
        On(close, reward, r => r.continueToNewLevel());
        reward.playLevelButton = DelayedBtn("RewardPlay", reward.transform, 0, -300, "Play it", out Button playIt);
        On(playIt, reward, r => r.continueToNewLevel());
        ui.rewardPanel = reward;

        // This panel is the only one built with fixed title and info text.
        ui.levelInfoPanel = Panel<UiPanel>("LevelInfo", panels, "Camp", "Each gate leads to a level. Lost notes open new gates.");
        On(Btn("LevelInfoClose", ui.levelInfoPanel.transform, 0, -300, "Close"), ui.levelInfoPanel, p => p.Exit());

        ui.storePanel = Panel<UiPanel>("Store", panels, "Store", "");
        UiStorePanel store = Add<UiStorePanel>(ui.storePanel.gameObject);
        store.panel = ui.storePanel;
        RectTransform packs = Ui("CoinPacks", ui.storePanel.transform, 0, 0, 800, 400);
        // The layout element is added and handed to ResizeLayoutElementToScreenWidth. The
        // component is then fetched again to set its width multiplier to 0.8.
        Add<ResizeLayoutElementToScreenWidth>(packs.gameObject).layoutElement = Add<LayoutElement>(packs.gameObject);
        packs.GetComponent<ResizeLayoutElementToScreenWidth>().multiplier = 0.8f;
        store.itemContainer = packs;
        // The coin pack is a prefab under prefabs, with its amount, description and price laid
        // across at x -250, 0 and 250.
        RectTransform pack = Ui("CoinPack", prefabs, 0, 0, 700, 120);
        UiConsumableIAPItem packItem = Add<UiConsumableIAPItem>(pack.gameObject);
        packItem.amountText = Label("PackAmount", pack, "", -250, 0);
        packItem.descriptionText = Label("PackDescription", pack, "", 0, 0);
        packItem.costText = Label("PackPrice", pack, "", 250, 0);
        packItem.buyBtn = Btn("BuyCoins", pack, 250, -60, "Buy");
        On(packItem.buyBtn, packItem, p => p.buyProduct());
        store.itemPrefab = packItem;
        On(Btn("StoreClose", ui.storePanel.transform, 0, -350, "Close"), ui.storePanel, p => p.Exit());

        UiPanel challenge = Panel<UiPanel>("ChallengePanel", panels, "Daily challenge", "");
        DailyChallengePanel dp = Add<DailyChallengePanel>(challenge.gameObject);
        dp.textDescription = Label("ChallengeDescription", challenge.transform, "", 0, 150);
        dp.textValue = Label("ChallengeProgressText", challenge.transform, "", 0, 50);
        Label("ChallengeRewardLabel", challenge.transform, "Reward", -150, -50);
        dp.rewardValue = Label("ChallengeRewardValue", challenge.transform, "", 150, -50);
        dp.newChallengeButton = Btn("NewChallenge", challenge.transform, 0, -180, null);
        dp.textButton = Label("NewChallengeCaption", dp.newChallengeButton.transform, "");
        On(dp.newChallengeButton, dp, d => d.requestNewChallenge());
        // dp.rt is the challenge panel's own rect.
        dp.rt = (RectTransform)challenge.transform;
        On(Btn("ChallengeClose", challenge.transform, 0, -350, "Close"), challenge, p => p.Exit());
        ui.dailyChallengePanel = challenge;

        // The watch-ad panel's info text is fixed, and the bonus amount goes in a separate label
        // at y 150.
        ui.rewardedAdPanel = Panel<UiWatchAdPanel>("WatchAd", panels, "Double your coins", "Watch an ad for");
        ui.rewardedAdPanel.bonusAmountText = Label("WatchAdBonus", ui.rewardedAdPanel.transform, "", 0, 150);
        On(Btn("WatchAdButton", ui.rewardedAdPanel.transform, 0, -150, "Watch"), ui.rewardedAdPanel, w => w.RequestRewardedAd());
        On(Btn("WatchAdClose", ui.rewardedAdPanel.transform, 0, -300, "No thanks"), ui.rewardedAdPanel, w => w.Exit());
    }

    /// <summary>
    /// RewardItem stacks the background, glow and icon at the item's origin, in that order.
    /// </summary>
    static UiRewardPanelItem RewardItem(string name, Transform parent)
    {
        UiRewardPanelItem item = Add<UiRewardPanelItem>(Ui(name, parent, 0, 0).gameObject);
        item.bg = Picture(name + "Background", item.transform);
        item.glow = Picture(name + "Glow", item.transform);
        item.icon = Picture(name + "Icon", item.transform);
        return item;
    }

    static UiTransition Transition(string name, Transform root, string title)
    {
        RectTransform r = Ui(name, root, 0, 0, 1080, 1920);
        UiTransition t = Add<UiTransition>(r.gameObject);
        // The background, chapter number and title all fade in over 0.3.
        Add<UiFadeIn>(Picture(name + "Background", r, 0, 0, null, 1080, 1920).gameObject).duration = 0.3f;
        t.chapterNumberText = Label(name + "Chapter", r, "", 0, 100);
        Add<UiFadeInText>(t.chapterNumberText.gameObject).duration = 0.3f;
        t.chapterTitle = Label(name + "Title", r, title, 0, 0);
        Add<UiFadeInText>(t.chapterTitle.gameObject).duration = 0.3f;
        UiImageSpriteAnimator spinner = Add<UiImageSpriteAnimator>(Picture(name + "Spinner", r, 0, -300).gameObject);
        // The spinner gets three frames, each of them Blank.
        spinner.sprites = new[] { Blank, Blank, Blank };
        r.gameObject.SetActive(false);
        return t;
    }

    static UiCountDownTransition BuildCountdown(Transform root)
    {
        RectTransform r = Ui("Countdown", root, 0, 0, 1080, 1920);
        UiCountDownTransition c = Add<UiCountDownTransition>(r.gameObject);
        // The countdown runs from 3, and its text starts at "3" to match.
        c.countDownTime = 3;
        c.countDownText = Label("CountdownNumber", r, "3");
        c.BG = Add<UiFadeOutEverything>(Picture("CountdownBackground", r, 0, 0, null, 1080, 1920).gameObject);
        // The flash image fades out whenever it is enabled.
        Add<UiFadeOutOnEnable>(Picture("CountdownFlash", r, 0, 0, null, 1080, 1920).gameObject);
        r.gameObject.SetActive(false);
        return c;
    }

    static UiCoinOverlay BuildCoinOverlay(Transform root)
    {
        // The overlay sits at the top left (-350, 880), on the same row as the HUD's score and
        // pause.
        RectTransform r = Ui("CoinOverlay", root, -350, 880, 300, 80);
        UiCoinOverlay overlay = Add<UiCoinOverlay>(r.gameObject);
        overlay.delayedEntryScript = Add<delayedEntry>(r.gameObject);
        Picture("CoinIcon", r, -100, 0, "coin", 60, 60);
        UiTextCountToValue count = Counter("CoinCount", r, 50, 0);
        // The UiSetTextToCurrency component sits on the counter and is handed that same counter as
        // txt.
        overlay.coinText = Add<UiSetTextToCurrency>(count.gameObject);
        overlay.coinText.txt = count;
        r.gameObject.SetActive(false);
        return overlay;
    }
}
