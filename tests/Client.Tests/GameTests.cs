/*
 * Drives the game scene's components through a simulated engine host. Each test spawns the objects
 * it needs at their scene paths, calls their public methods or UI handlers, advances frames or
 * seconds, and asserts on the resulting state. Shared helpers build the fixtures: a licence box
 * with or without a paid membership, a signed-in player, the practice pause-settings panel, the
 * challenge options panel and the round score-card templates. Helpers that look objects up by path
 * must run after the helpers that spawn them. Per-player settings are read back from PlayerPrefs
 * across scene loads, and three panel singletons are cleared after every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalviRel.Security;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene sits behind the licence check, so these start behind it: the scene's objects are
/// spawned as it holds them and driven through their own public calls and UI handlers.
/// </summary>
public class GameTests : WorldTest
{
    /// <summary>
    /// Runs after each test. It clears the static singleton field of the three panel types before
    /// the base class tears the rest of the world down.
    /// </summary>
    public override void Dispose()
    {
        // The lazily created panels of the first commit keep a static instance until the game drops it.
        foreach (Type t in new[] { typeof(UI_OptionsManager), typeof(UI_PreShot), typeof(UI_PlayAgainManager) })
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        base.Dispose();
    }

    /// <summary>
    /// Spawns a game object at the given slash-separated scene path with a component of type T
    /// attached, then returns that component rather than the object.
    /// </summary>
    static T Add<T>(string path) where T : Component
    {
        return EngineHost.Spawn(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Creates a bare object parented under the given one, so a path or name lookup from the parent
    /// finds it. Each listed component type is added in order.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Gives both parts of a two-state toggle a sprite, 200 wide for the background and 50 wide for
    /// the switch. The options panel's handedness toggles are built with these sizes.
    /// </summary>
    static Toggle WithSprites(Toggle toggle)
    {
        toggle.toggleBGField.AddComponent<UISprite>().width = 200;
        toggle.toggleSwitch.AddComponent<UISprite>().width = 50;
        return toggle;
    }

    /// <summary>
    /// The Main scene's service connects the box and the MMS server answers: paid (every feature until next
    /// year) or unpaid. Other scenes get a UI Root, as the example's loader gives them.
    /// </summary>
    static void ConnectBox(bool paid)
    {
        // The unpaid case sends no MMS answer at all and only spawns the scene objects below.
        if (paid)
        {
            MMSData record = new MMSData();
            // Setting every byte of every feature flag to 0xFF unlocks all features, so no menu
            // item is filtered out by membership.
            for (int i = 0; i < record.FeatureFlags.Length; i++)
                record.FeatureFlags[i] = 0xFF;
            record.MembershipName = "Paid";
            record.MembershipExpireDate = DateTime.Today.AddYears(1);
            MmsServer.AnswerForTest(record);
        }
        // Any later scene load gets a fresh UI Root from this loader, whatever scene name is asked
        // for. Application.LoadLevel in the tests relies on this.
        EngineHost.DefaultSceneLoader = name => EngineHost.Spawn("UI Root", typeof(UIRoot));
        EngineHost.Spawn("UI Root", typeof(UIRoot));
        EngineHost.Spawn("DeviceEmulatorInspector", typeof(DeviceEmulatorInspector));
        EngineHost.Spawn("SecurityWrapperService", typeof(Security.SecurityWrapperService));
        // Advances two simulated seconds so the spawned service has had time to run before the
        // test continues.
        EngineHost.StepSeconds(2);
    }

    static void SignIn(string user, bool lefty = false)
    {
        ApplicationDataManager.instance.SetCreatedAccount(user, user + "@example.com", user, "Lee", 7);
        ApplicationDataManager.instance.SetPlayerHandednessIsLefty(lefty);
    }

    // ---- pause settings ----

    static UIToggle RadioRow(string row, UIToggle toggle, int group, bool on)
    {
        // Builds one radio row under the pause menu. The given toggle and a new "Other" toggle
        // share a group and start in opposite states. The "Other" toggle is returned, but callers
        // here ignore it and reach it through UIToggle.GetNonActiveToggle(group) instead.
        GameObject parent = Child(EngineHost.Find("Game/PauseMenu"), row);
        toggle.transform.parent = parent.transform;
        toggle.group = group;
        toggle.startsActive = on;
        UIToggle other = Child(parent, "Other", typeof(UIToggle)).GetComponent<UIToggle>();
        other.group = group;
        other.startsActive = !on;
        return other;
    }

    static void Items(UIPopupList menu, params string[] items)
    {
        // The items are appended in order, so the first one listed is the first entry in the popup
        // list.
        menu.items.AddRange(items);
        // Each menu also gets a Label child carrying UpdateMenuItemName, which is the UILabel the
        // Job29 test reads to check the shown text.
        Child(menu.gameObject, "Label", typeof(UILabel), typeof(UpdateMenuItemName));
    }

    /// <summary>
    /// The practice scene starting: the pause menu's settings panel (with the inspector's menu items and
    /// toggle rows) and the HUD wake, the game initializes the panel, then the first frame runs.
    /// </summary>
    static PauseSettings OpenPauseSettings()
    {
        // Practice mode must be selected before the panel exists, because the settings panel is
        // asserted against the practice game's camera, weather and HUD.
        CGameSelectManager.instance.SetGameModePractice();
        GameObject game = new GameObject("Game");
        // The Game root stays inactive while its children are filled in, so every menu has its
        // items and every toggle row its group before the objects wake.
        game.SetActive(false);
        EngineHost.Spawn("Game/HudPanel", typeof(NumericDisplays));
        PauseSettings ps = Add<PauseSettings>("Game/PauseMenu/Settings");
        Items(ps.cameraAngleMenu, "FIRST PERSON", "DYNAMIC", "DOWNRANGE", "FOLLOW BALL", "45 DEGREE");
        Items(ps.tracerMenu, "50 SHOTS", "5 SHOTS", "SINGLE SHOT");
        Items(ps.conditionsMenu, "NORMAL", "SOFT", "FIRM");
        Items(ps.windSpeedMenu, "0", "5", "10", "20");
        Items(ps.windDirectionMenu, "None", "NORTH", "SOUTH");
        Items(ps.humidityMenu, "50%", "20%", "80%");
        // 70 is the starting temperature. SavedSettings_OneStringPerPlayerInTheLoadersOrder finds
        // this value in the tenth field of the saved string.
        ps.tempInput.value = "70";
        RadioRow("HandRow", ps.leftHandToggle, 1, false);
        RadioRow("SpinRow", ps.spinToggle, 2, true);
        RadioRow("DistanceRow", ps.mainDistanceDisplayToggle, 3, true);
        // The change handlers are added after the rows and their start states are set, so setting
        // a toggle's value in a test reaches the panel's setter.
        EventDelegate.Add(ps.leftHandToggle.onChange, ps.SetHandness);
        EventDelegate.Add(ps.spinToggle.onChange, ps.ToggleSpinObjects);
        EventDelegate.Add(ps.mainDistanceDisplayToggle.onChange, ps.SetMainDistDisplay);
        game.SetActive(true);
        // Initialize runs after activation and before the first frame. By then the panel can read
        // the signed-in player's saved settings and the membership.
        ps.Initialize();
        EngineHost.Step();
        return ps;
    }

    /// <summary>
    /// Settings are stored under one PlayerPrefs key per account email, so two players never share
    /// a saved string.
    /// </summary>
    static string SavedSettings(string user)
    {
        return PlayerPrefs.GetString(user + "@example.com|SessionSettings");
    }

    [Fact]
    public void Job29_PauseSettings_SettersReachTheGameAndReloadForThePlayer()
    {
        ConnectBox(true);
        SignIn("ann");
        PauseSettings ps = OpenPauseSettings();

        ps.cameraAngleMenu.value = "45 DEGREE";
        ps.windSpeedMenu.value = "10";
        ps.humidityMenu.value = "80%";
        ps.altitudeInput.value = "1200";
        ps.SetAltitude();
        ps.tempInput.value = "85";
        ps.SetTemp();
        ps.leftHandToggle.value = true;
        // Group 2 is the spin row. Turning its other toggle on turns the spin toggle off, and the
        // test then expects the spin-axis dials shown and the ball-spin dials hidden.
        UIToggle.GetNonActiveToggle(2).value = true; // spin off: spin axis dials

        Assert.True(ps.golfCamera.isOverridden);
        Assert.Equal(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES, ps.GameManager.playCamera);
        WeatherManager weather = WeatherManager.instance;
        // Wind speed and humidity are kept as the menu strings, while altitude and temperature are
        // parsed into floats.
        Assert.Equal(new object[] { "10", "80%", 1200f, 85f }, new object[] { weather.windSpeed, weather.humidity, weather.altitude, weather.temperature });
        Assert.True(ApplicationDataManager.instance.GetPlayerHandednessIsLefty());
        Assert.True(NumericDisplays.instance.spinAxisDials.activeSelf && !NumericDisplays.instance.ballSpinDials.activeSelf);

        // Loading another scene and reopening the panel shows what was saved for the same player,
        // not what the last session left in memory.
        Application.LoadLevel("OLD_DrivingRange_Mountain");
        EngineHost.Step();
        ps = OpenPauseSettings();

        weather = WeatherManager.instance;
        // Altitude comes back only in the input field; the weather check after it covers wind,
        // humidity and temperature.
        Assert.Equal(new[] { "10", "80%", "1200", "85" }, new[] { ps.windSpeedMenu.value, ps.humidityMenu.value, ps.altitudeInput.value, ps.tempInput.value });
        Assert.Equal(new object[] { "10", "80%", 85f }, new object[] { weather.windSpeed, weather.humidity, weather.temperature });
        Assert.True(ps.leftHandToggle.value);
        Assert.False(ps.spinToggle.value);
        Assert.True(NumericDisplays.instance.spinAxisDials.activeSelf);
        // The camera menu opens on the player's saved view while the membership allows it.
        Assert.Equal("45 DEGREE", ps.cameraAngleMenu.value);
        // Choosing a different view and then calling Reset returns the menu, its label and the
        // camera override to the saved 45-degree view.
        ps.cameraAngleMenu.value = "DYNAMIC";
        ps.Reset();
        Assert.Equal("45 DEGREE", ps.cameraAngleMenu.value);
        Assert.Equal("45 DEGREE", ps.cameraAngleMenu.GetComponentInChildren<UILabel>().text);
        Assert.True(ps.golfCamera.isOverridden);
    }

    [Fact]
    public void SavedSettings_OneStringPerPlayerInTheLoadersOrder()
    {
        ConnectBox(true);
        SignIn("ann");
        PauseSettings ps = OpenPauseSettings();
        ps.tracerMenu.value = "5 SHOTS";
        ps.windDirectionMenu.value = "NORTH";
        ps.centerlineToggle.SetValue(false);
        ps.SetCenterline();

        // Fourteen comma-separated fields in the order the panel loads them. Changed here are
        // tracer "5 SHOTS", direction "NORTH" and the centerline, whose False is the twelfth
        // field. The other fields keep their starting values, such as altitude 500 and temperature
        // 70.
        Assert.Equal("FIRST PERSON,5 SHOTS,False,False,NORMAL,NORTH,0,50%,500,70,False,False,True,True", SavedSettings("ann"));
        Assert.False(ps.centerline.activeSelf || ps.centerlineToggle.onState.activeSelf);

        // Cleared or unreadable fields are not applied.
        ps.SetTemp();
        // An empty field is skipped by SetTemp, and "high" does not parse as a number for
        // SetAltitude, so the weather keeps 70 and 500.
        ps.tempInput.value = "";
        ps.SetTemp();
        ps.altitudeInput.value = "high";
        ps.SetAltitude();
        Assert.Equal(new object[] { 70f, 500f }, new object[] { WeatherManager.instance.temperature, WeatherManager.instance.altitude });

        // An older ten-field string still loads; its player's settings are not another player's.
        PlayerPrefs.SetString("bob@example.com|SessionSettings", "DOWNRANGE,SINGLE SHOT,True,True,SOFT,SOUTH,5,20%,800,60");
        Application.LoadLevel("OLD_DrivingRange_Mountain");
        EngineHost.Step();
        SignIn("bob");
        ps = OpenPauseSettings();

        Assert.Equal(new[] { "SOUTH", "5", "20%", "800", "60" }, new[] { ps.windDirectionMenu.value, ps.windSpeedMenu.value, ps.humidityMenu.value, ps.altitudeInput.value, ps.tempInput.value });
        Assert.True(ps.pinOnToggle.GetValue() && ps.alignmentOnToggle.GetValue() && ps.centerline.activeSelf);
        Assert.Equal(60f, WeatherManager.instance.temperature);
        // Bob's load left Ann's stored string untouched.
        Assert.StartsWith("FIRST PERSON,5 SHOTS,", SavedSettings("ann"));
    }

    [Fact]
    public void WithoutMembership_LockedItemsAreRemovedOrSnapBack()
    {
        // Without a paid answer, the camera, tracer and conditions menus lose all their items, and
        // the game's camera, tracer and ground condition stay at their unset values.
        ConnectBox(false);
        SignIn("ann");
        PauseSettings ps = OpenPauseSettings();

        Assert.Empty(ps.cameraAngleMenu.items);
        Assert.Empty(ps.tracerMenu.items);
        Assert.Empty(ps.conditionsMenu.items);
        Assert.False(ps.golfCamera.isOverridden);
        Assert.Equal(TracerManager.TRACER_AMOUNT.NONE, TracerManager.instance.tracerAmount);
        Assert.Equal("", GrassManager.instance.groundCondition);

        // These values are locked without a membership. After the setters run, the controls snap
        // back to "0", "50%" and "500", and the wind in the weather stays "0".
        ps.windSpeedMenu.value = "20";
        ps.humidityMenu.value = "80%";
        ps.altitudeInput.value = "3000";
        ps.SetAltitude();
        ps.ToggleSpinObjects();

        Assert.Equal(new[] { "0", "50%", "500" }, new[] { ps.windSpeedMenu.value, ps.humidityMenu.value, ps.altitudeInput.value });
        Assert.Equal("0", WeatherManager.instance.windSpeed);
        // The handedness and spin rows are hidden as whole rows, so the parent object created by
        // RadioRow is what the test checks.
        Assert.False(ps.leftHandToggle.transform.parent.gameObject.activeSelf);
        Assert.False(ps.spinToggle.transform.parent.gameObject.activeSelf);
    }

    // ---- challenge options ----

    static UI_Options OpenChallengeOptions(CGameManager.GAME_RULES_TYPE mode)
    {
        // Every mode other than LONG_DRIVE falls through to closest to pin.
        if (mode == CGameManager.GAME_RULES_TYPE.LONG_DRIVE) CGameSelectManager.instance.SetGameModeLongDrive();
        else CGameSelectManager.instance.SetGameModeClosestToPin();
        Add<CGameManager>("Game/GameManager");
        UI_Options o = Add<UI_Options>("Game/Panel_UI_ChallengeSettings");
        o.numPlayersPanel = EngineHost.Spawn("Game/Panel_UI_ChallengeSettings/PlayerCount", typeof(NumPlayerSelect));
        // Six handedness toggles, named Player1 to Player6. Only as many as the chosen player
        // count are shown later, for example four of six in the multi-player test.
        o.handednessToggles = Enumerable.Range(1, 6).Select(i => WithSprites(Add<Toggle>("Game/Panel_UI_ChallengeSettings/handnessPanel/Player" + i))).ToArray();
        foreach (Toggle t in new[] { o.closestToPinHandnessToggle, o.longDriveHandnessToggle, o.targetPracticeHandnessToggle })
            WithSprites(t);
        // Every panel, header and the tutorial start hidden, so each test can tell which ones the
        // options code turns on.
        foreach (GameObject panel in new[] { o.numPlayersPanel, o.handnessPanel, o.closestToPinSetting, o.longDriveSettings, o.targetPracticeSettings,
            o.closestToPinSettingMulti, o.longDriveSettingsMulti, o.targetPracticeSettingsMulti, o.closestToPinHeader, o.longDriveHeader,
            o.targetPracticeHeader, o.tutorial.gameObject })
            panel.SetActive(false);
        // One frame lets the options panel start; after it the header of the selected mode is
        // shown.
        EngineHost.Step();
        return o;
    }

    [Fact]
    public void Job30_ChallengeOptions_SinglePlayerIsReadyFiveSecondsAfterSetUp()
    {
        SignIn("ann", lefty: true);
        UI_Options o = OpenChallengeOptions(CGameManager.GAME_RULES_TYPE.CLOSEST_TO_PIN);
        UI_OptionsManager options = UI_OptionsManager.instance;
        Assert.True(o.closestToPinHeader.activeSelf);

        o.DoSPGameOptions();
        Assert.True(o.closestToPinSetting.activeSelf && !o.playerSelectPanel.activeSelf);
        Assert.Equal(Toggle.STATE.LEFT, o.closestToPinHandnessToggle.toggleState);
        // The signed-in player was made left-handed, so player 1's handedness reads true and the
        // single-player toggle starts on LEFT.
        Assert.True(o.GetPlayerHandedness(1));

        o.SetUpClosestToPin(5, 120);
        // Setting up the game opens the tutorial and hides Anchors while it shows.
        Assert.True(o.IsTotorialActive());
        Assert.Equal("WELCOME TO CLOSEST TO PIN", o.tutorial.titleLabel.text);
        Assert.False(o.Anchors.activeSelf);
        // Readiness comes five seconds after set-up. At 4.9 seconds it is still false, and one
        // more 0.2-second step (5.1 in total) makes it true.
        EngineHost.StepSeconds(4.9f);
        Assert.False(options.isReadyForGameStart);
        EngineHost.StepSeconds(0.2f);
        Assert.True(options.isReadyForGameStart);
        Assert.Equal(new[] { 1, 5, 120 }, new[] { options.playersPlaying, options.NumberOfTurns, options.YardsToPin });
        o.FadeOutTutorial();
        EngineHost.StepSeconds(1);
        Assert.False(o.IsTotorialActive());

        // Exiting requests a shutdown without a restart, and a later Reset is what turns restart
        // on.
        o.ExitSession();
        Assert.True(CGameManager.instance.shutdownRequested && !CGameManager.instance.restartRequested);
        o.Reset();
        Assert.True(CGameManager.instance.restartRequested);
    }

    [Fact]
    public void MultiPlayer_PanelsGoCountThenHandsThenSettings()
    {
        UI_Options o = OpenChallengeOptions(CGameManager.GAME_RULES_TYPE.LONG_DRIVE);
        UI_OptionsManager options = UI_OptionsManager.instance;

        // The first frame after choosing multi-player shows the player-count panel.
        o.DoMPGameOptions();
        EngineHost.Step();
        Assert.True(o.numPlayersPanel.activeSelf);
        // NextPage refuses to leave the count page until at least two players are chosen; picking
        // the players04 toggle then allows the move.
        o.NextPage();
        Assert.True(o.numPlayersPanel.activeSelf); // fewer than two players chosen
        o.numPlayersPanel.GetComponent<NumPlayerSelect>().players04.value = true;
        o.NextPage();
        Assert.True(o.handnessPanel.activeSelf && !o.numPlayersPanel.activeSelf);
        Assert.Equal(new[] { true, true, true, true, false, false }, o.handednessToggles.Select(t => t.gameObject.activeSelf));

        // Index 2 is player 3. Swapping it makes only that player left-handed, matching false,
        // false, true, false for players 1 to 4.
        o.handednessToggles[2].SwapState();
        o.NextPage();
        o.NextPage();
        Assert.True(o.longDriveSettingsMulti.activeSelf && !o.longDriveSettings.activeSelf);
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(1, 4).Select(o.GetPlayerHandedness));
        // PreviousPage from the settings steps back to the handedness page, and the swapped state
        // is still there when the player moves forward again.
        o.PreviousPage();
        Assert.True(o.handnessPanel.activeSelf);

        o.handednessToggles[2].SwapState();   // back to right
        o.NextPage();
        Assert.False(o.GetPlayerHandedness(3));
        o.PreviousPage();

        // Passing 3 and 3 sets long-drive difficulty HARD and leaves target difficulty at EASY.
        // The player count stays at the four chosen on the count page.
        o.SetUpLongDrive(3, 3);
        Assert.Equal(4, options.playersPlaying);
        Assert.Equal(GameTypeLongDrive.LONGDRIVE_DIFFICULTY.HARD, options.DifficultyLongDrive);
        Assert.Equal(GameTypeTarget.TARGET_DIFFICULTY.EASY, options.DifficultyTarget);
    }

    // ---- round score cards ----

    static GameObject ScoreCardTemplate(string name, float x, int width)
    {
        // A template card at a fixed position and width. The panel places its clones relative to
        // the template, and the positions tested below depend on -400, 200 and the mini width of
        // 60.
        GameObject card = EngineHost.Spawn("Game/Panel_UI_RoundsAndTurns/" + name, typeof(UI_GameRoundPanelObjects), typeof(UISprite));
        card.GetComponent<UISprite>().width = width;
        card.transform.localPosition = new Vector3(x, 200, 0);
        // The five named parts are listed in this order in panelObjects, and Part finds them by
        // name.
        card.GetComponent<UI_GameRoundPanelObjects>().panelObjects = new[] {
            Child(card, "Label_RoundNum", typeof(UILabel)), Child(card, "Label_RoundScore", typeof(UILabel)),
            Child(card, "Texture_RoundScore_None", typeof(UISprite)), Child(card, "Texture_RoundScore", typeof(UISprite)),
            Child(card, "Label_RoundScoreType", typeof(UILabel)) };
        return card;
    }

    static void RoundsPanel()
    {
        Add<UILabel>("Game/Panel_UI_RoundsAndTurns/PlayerName");
        Add<UILabel>("Game/Panel_UI_RoundsAndTurns/NextShotLabel");
        // The full-size template is used for up to three rounds, and the mini template for six
        // rounds.
        ScoreCardTemplate("GameRound_Master", -300, 100);
        ScoreCardTemplate("GameRound_Master_mini", -400, 60);
    }

    static List<GameObject> Cards(string template)
    {
        // Clones are sorted top row first, then left to right. Example: y 200, x -337 gives
        // -2000337, which sorts before y 73, x -400, which gives -730400.
        return EngineHost.SceneObjects().Where(g => g.name == template + "(Clone)").OrderBy(g => g.transform.localPosition.y * -10000 + g.transform.localPosition.x).ToList();
    }

    static string Part(GameObject card, string name)
    {
        Transform t = card.transform.Find(name);
        // A label part returns its text. Any other part returns its active state, "True" or
        // "False", so sprite visibility can be compared as a string.
        return t.GetComponent<UILabel>() != null ? t.GetComponent<UILabel>().text : t.gameObject.activeSelf.ToString();
    }

    [Fact]
    public void Job31_RoundScoreCards_ShowEachRoundsScore()
    {
        RoundsPanel();
        UI_PreShot rounds = UI_PreShot.instance;
        rounds.SetActive(true);

        // Round 2 holds int.MaxValue and is shown like a round with no score: the None sprite is
        // on and the score sprite off. Three rounds are requested, so three cards are made even
        // though only two scores are given.
        rounds.SetScoresForRoundsAndTurns("ann", new List<int> { 212, int.MaxValue }, 3, CGameScoreCard.POINTS_TYPE.YARDS, 2);

        Assert.True(rounds.isActive);
        Assert.Equal("ANN", GameObject.Find("PlayerName").GetComponent<UILabel>().text);
        // The last argument, 2, is shown as the next shot number, and the player name is
        // upper-cased.
        Assert.Equal("SHOT 2", GameObject.Find("NextShotLabel").GetComponent<UILabel>().text);
        List<GameObject> cards = Cards("GameRound_Master");
        Assert.Equal(new[] { "1", "2", "3" }, cards.Select(c => Part(c, "Label_RoundNum")));
        Assert.Equal(new[] { "212", "YDS", "True", "False" }, new[] { "Label_RoundScore", "Label_RoundScoreType", "Texture_RoundScore", "Texture_RoundScore_None" }.Select(n => Part(cards[0], n)));
        Assert.Equal(new[] { "False", "True" }, new[] { "Texture_RoundScore", "Texture_RoundScore_None" }.Select(n => Part(cards[1], n)));

        // Reset removes the cloned cards. The extra frame lets the engine finish destroying them
        // before the count is checked.
        rounds.Reset();
        EngineHost.Step();
        Assert.Empty(Cards("GameRound_Master"));
    }

    [Fact]
    public void ScoreCards_SixRoundsUseTheMiniCardsInTwoRowsAndInchesAsFeet()
    {
        RoundsPanel();

        // With six rounds the mini cards are used in two rows of three.
        UI_PreShot.instance.SetScoresForRoundsAndTurns("ann", new List<int> { 40, 7, 0 }, 6, CGameScoreCard.POINTS_TYPE.INCHES, 4);

        Assert.Empty(Cards("GameRound_Master"));
        List<GameObject> cards = Cards("GameRound_Master_mini");
        Assert.Equal(6, cards.Count);
        for (int i = 0; i < 6; i++)
        {
            // Cards step 63 to the right per column and drop 127 for the second row. For example,
            // card 4 (i = 4) sits at x -337, y 73.
            Assert.Equal(-400f + 63f * (i % 3), cards[i].transform.localPosition.x, 3);
            Assert.Equal(i < 3 ? 200f : 200f - 127f, cards[i].transform.localPosition.y, 3);
            Assert.Equal((i + 1).ToString(), Part(cards[i], "Label_RoundNum"));
            Assert.Equal("", Part(cards[i], "Label_RoundScoreType"));
        }
        // Inch scores are written as feet and inches. For example 40 is 3'4" (3 × 12 + 4), 7 is
        // 0'7", and 0 is 0'0". The units label stays empty for inches.
        Assert.Equal(new[] { "3'4\"", "0'7\"", "0'0\"" }, cards.Take(3).Select(c => Part(c, "Label_RoundScore")));
    }

    // ---- play again, winner, closest to pin ----

    [Fact]
    public void Job32_PlayAgainPromptAndWinner()
    {
        GameObject hud = new GameObject("HudPanel");
        EngineHost.BuildScene(() =>   // the prompt is saved inactive in the scene
        {
            UI_PlayAgain prompt = Add<UI_PlayAgain>("Game/Panel_UI_PlayAgain");
            prompt.toggleObjects = new[] { hud };
            Add<UILabel>("Game/Panel_UI_PlayAgain/Label_WinnerName_PG");
            prompt.gameObject.SetActive(false);
        });
        UI_PlayAgainManager playAgain = UI_PlayAgainManager.instance;

        playAgain.winnerName = "BOB";
        playAgain.SetActive(true);
        // Showing the prompt hides its toggle objects and writes the winner name into its label.
        Assert.True(playAgain.isActive && !hud.activeSelf);
        Assert.Equal("BOB", GameObject.Find("Label_WinnerName_PG").GetComponent<UILabel>().text);
        UI_PlayAgain.instance.PlayAgain();
        // PlayAgain and NewGame each clear the other flag, so only the last choice stays set.
        Assert.True(playAgain.isPlayAgain && !playAgain.isNewGame);
        UI_PlayAgain.instance.NewGame();
        Assert.True(playAgain.isNewGame && !playAgain.isPlayAgain);
        playAgain.Reset();
        playAgain.SetActive(false);
        Assert.False(playAgain.isNewGame || playAgain.isPlayAgain);
        Assert.True(hud.activeSelf);

        CGameScoreCard.instance.SetPlayerScore("ann", 241);
        CGameScoreCard.instance.SetPlayerScore("bob", 263);
        MPLeaderboardUIManager board = Add<MPLeaderboardUIManager>("Game/Leaderboard");
        EngineHost.Step();
        // Bob's 263 yards beats Ann's 241, and the leaderboard shows him after one frame.
        Assert.Equal("WINNER BOB", board.winnerLabel.text);
    }

    [Fact]
    public void Leaderboard_InchesRankLowestFirst()
    {
        CGameScoreCard card = CGameScoreCard.instance;
        // With inches the lowest score ranks first, so Ann's 30 beats Bob's 45. A place with no
        // player returns an empty name.
        card.pointsType = CGameScoreCard.POINTS_TYPE.INCHES;
        card.SetPlayerScore("ann", 30);
        card.SetPlayerScore("bob", 45);

        Assert.Equal(new[] { "ann", "bob", "" }, new[] { 1, 2, 3 }.Select(card.GetPlayerNameAtLeaderboardPlace));
    }

    [Fact]
    public void Job33_ClosestToPinTeeButtons()
    {
        UI_ClosestToPin buttons = Add<UI_ClosestToPin>("Game/HUD/ClosestToPin");
        GameTypeClosestToPin game = Add<GameTypeClosestToPin>("Game/ClosestToPinGame");
        // The buttons only change the game passed to Setup.
        buttons.Setup(game);

        buttons.OnClickForwardTee();
        Assert.Equal(GameTypeClosestToPin.TEE.FORWARD, game.tee);
        buttons.OnCLickChamionshipTee();
        Assert.Equal(GameTypeClosestToPin.TEE.CHAMPIONSHIP, game.tee);
        buttons.OnClickMiddleTee();
        Assert.Equal(GameTypeClosestToPin.TEE.MIDDLE, game.tee);
        buttons.OnClickPlayerReadyForShot();
        Assert.True(game.isPlayerReadyForShot);
    }

    // ---- HUD ----

    [Fact]
    public void Job35_HudTagsDistanceLineArrowsAndFlightData()
    {
        CGameSelectManager.instance.SetGameModePractice();
        Add<CGameManager>("Game/GameManager");
        RangeTags tags = Add<RangeTags>("Game/HUD/RangeTags");
        DistanceLineManager line = Add<DistanceLineManager>("Game/DistanceLine");
        // Bare renderers stand in for meshes, because the line's square and the ball are looked up
        // through their Renderer components.
        line.square.AddComponent<Renderer>();
        // The target is unparented so its world position of z 20 is fixed, whatever the line does
        // later.
        line.lookAtTarget.transform.parent = null;
        line.lookAtTarget.transform.position = new Vector3(0, 0, 20);
        ArcArrowAnimation arrow = Add<ArcArrowAnimation>("Game/HUD/SpinArrow");
        arrow.startPosition = new Vector3(0, 100, 0);
        DashedCenterLine center = Add<DashedCenterLine>("Game/CenterLine");
        center.initialAnchorPositionObj.transform.position = new Vector3(5, 3, 7);
        center.dashedObjOrig.transform.localScale = new Vector3(1, 2, 1);
        UIHUDPanelRightAnchor anchor = Add<UIHUDPanelRightAnchor>("Game/HUD/RightAnchor");
        anchor.practiceMenu = Add<PauseMenu>("Game/HUD/PauseMenu");
        GameObject content = Child(anchor.gameObject, "ShotData");
        TargetPracticePreShotInerrupt interrupt = Add<TargetPracticePreShotInerrupt>("Game/HUD/PlayerName");
        GameObject ball = new GameObject("Ball");
        ball.AddComponent<Renderer>();
        ball.transform.position = new Vector3(0, 0, 10);
        EngineHost.Step();

        tags.MakeNewTag(ball.transform, ball);
        Transform tag = tags.parentObj.GetChild(0);
        // The first tag made becomes child 0 of the tags' parent object.
        Assert.Equal(new Vector3(1024f, 924.5f, 0f), tag.localPosition);
        line.SetUp();
        line.Present();
        // With the target at z 20, the arrow sits 0.5 short of it at 19.5 and the square halfway,
        // at 10.
        Assert.Equal(new[] { 19.5f, 10f }, new[] { line.transform.Find("arrow(Clone)").localPosition.z, line.square.transform.localPosition.z });
        line.SoftAttach(ball, new Vector3(0, 0, 5));
        // SoftAttach places the line at the ball's position plus the offset: z 10 + 5 gives 15.
        Assert.Equal(new Vector3(0, 0, 15), line.transform.position);
        line.Hide();
        Assert.False(line.gameObject.activeSelf);
        arrow.PositionArcArrow(30, 90);
        // For 30 and 90, x is expected at 86.6025, which is 100 × cos 30° with the start
        // position's height of 100. The z rotation is expected at 300 degrees.
        Assert.Equal(86.6025f, arrow.transform.localPosition.x, 3);
        Assert.Equal(300f, arrow.transform.localEulerAngles.z, 2);
        // The centerline keeps the anchor's x and z but sits at height 0.1. The dash is expected
        // at local z 1 with its scale of 2 along y.
        Assert.Equal(new Vector3(5, 0.1f, 7), center.transform.position);
        Assert.Equal(1f, center.dashedObjOrig.transform.localPosition.z);
        FlightData.Instance.SetOldData(new RIPEHelperState { flightParams_carry = 201f, spinParams_backSpin = 3100f });
        Assert.Equal(201f, FlightData.Instance.getOldData().flightParams_carry);
        // Interrupting hides the name object and sets the flag. ResetUserInterrupted reverses
        // both.
        interrupt.InterruptPreShotCamera();
        Assert.True(interrupt.userInterrupted && !interrupt.gameObject.activeSelf);
        interrupt.ResetUserInterrupted();
        Assert.True(!interrupt.userInterrupted && interrupt.gameObject.activeSelf);

        // Destroying the ball must make its range tag hide itself on a later frame.
        UnityEngine.Object.Destroy(ball);
        EngineHost.Step(2); // destroyed at the end of the first frame
        Assert.False(tag.gameObject.activeSelf);
        // The right anchor keeps its ShotData content hidden while the practice pause menu is
        // active, and shows it one frame after the menu is closed.
        Assert.False(content.activeSelf); // the pause menu is open
        anchor.practiceMenu.gameObject.SetActive(false);
        EngineHost.Step();
        Assert.True(content.activeSelf);
    }
}
