/*
 * Builds every object of the app in code: BuildOrder gives Engine the scene builders by index, and
 * Persistent gives it the objects made once per app start. Small helpers make named objects,
 * one-listener buttons, text labels and colliders, and the builders wire component fields to them
 * directly. Engine runs each builder with loading set, so Awake and OnEnable wait until the
 * builder returns and every field here is set. The host clicks a button by name through
 * GameObject.Find, which returns the first active match, so a clickable name that appears twice
 * reaches only one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scenes' inspectors would hold: the objects, their fields and the handlers wired to
/// named buttons.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Engine.Load builds a scene by its index in this list, and Engine.Start loads index 0.
    /// </summary>
    public static readonly List<(string name, Action build)> BuildOrder = new List<(string name, Action build)>
    {
        ("MainMenu", MainMenuScene),
        ("GameScene", GameScene),
        ("LevelMode", LevelModeScene)
    };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Parenting comes first because SetParent keeps the world position. The localPosition set
        // next then makes x and y an offset from the parent rather than world coordinates.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Builders run with Engine.loading set, so SetActive(false) only records the flag, and no
        // Awake or OnEnable runs yet.
        go.SetActive(active);
        return go;
    }

    static Button Tap(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Solid(string name, GameObject parent, float x, float y, string tag = "Untagged", bool trigger = false)
    {
        GameObject go = Obj(name, parent, x, y);
        go.tag = tag;
        // The trigger flag picks what Host.Touch sends the player: OnTriggerEnter2D for a trigger,
        // OnCollisionEnter2D otherwise.
        go.AddComponent<Collider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>The objects a first scene would hold, kept across scene loads.</summary>
    public static void Persistent()
    {
        Obj("AdManager").AddComponent<CustomAds>();
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        // There are ten levels with only the first unlocked, each pointing to the next, with the
        // last capped at 9 (i = 3 gives 4, i = 9 gives min(10, 9) = 9). There are three
        // characters, with only the first unlocked.
        gm.saveData = new SavedData
        {
            dynamicData = Enumerable.Range(0, 10).Select(i => new LevelDynamicData { locked = i > 0, nextLevelToUnlock = Math.Min(i + 1, 9) }).ToArray(),
            characterInfo = Enumerable.Range(0, 3).Select(i => new CharacterInfo { locked = i > 0 }).ToArray()
        };
        ObjectivePanel objective = Obj("ObjectivePanel").AddComponent<ObjectivePanel>();
        // Heading, text and OK sit under this inactive child, so none of them is found by name
        // while it is hidden.
        objective.gm = Obj("Objective", objective.gameObject, active: false);
        objective.heading = Label("Heading", objective.gm, "No video");
        objective.objective = Label("ObjectiveText", objective.gm, "No video is ready. Try again later.");
        Tap("OK", objective.gm, objective.OnOk);
    }

    static void MainMenuScene()
    {
        GameObject root = Obj("MainMenu");
        root.AddComponent<AudioSource>();
        MainMenu menu = root.AddComponent<MainMenu>();
        menu.volumeSprite = new Sprite { name = "volume" };
        menu.muteSprite = new Sprite { name = "mute" };

        menu.mainMenu = Obj("MainPanel", root);
        Tap("Play", menu.mainMenu, menu.OnClick);
        Tap("Levels", menu.mainMenu, menu.LevelMode);
        Tap("Shop", menu.mainMenu, menu.OpenShop);
        Tap("RateUs", menu.mainMenu, menu.OnRateUs);
        Tap("Page", menu.mainMenu, menu.RateUSFacebook);
        Tap("MoreGames", menu.mainMenu, menu.MoreGames);
        Tap("Leaderboard", menu.mainMenu, menu.ShowLeaderboard);
        Tap("Tutorial", menu.mainMenu, menu.ShowTutorial);
        // The Image goes on the Sound button's own object, and it is the only entry of
        // soundImages.
        menu.soundImages = new[] { Tap("Sound", menu.mainMenu, menu.ChangeSound).gameObject.AddComponent<Image>() };
        menu.tutorialImage = Obj("TutorialImage", root, active: false);
        Tap("TutorialOk", menu.tutorialImage, menu.TutorialOkPressed);

        menu.levelMode = Obj("LevelPanel", root, active: false);
        // Level1 to Level10 fill levelButton at indexes 0 to 9. Each has a Button with no listener
        // here, a Label text child and a Lock image child.
        menu.levelButton = Enumerable.Range(1, 10).Select(i =>
        {
            GameObject level = Obj("Level" + i, menu.levelMode);
            level.AddComponent<Button>();
            Label("Label", level);
            Obj("Lock", level).AddComponent<Image>();
            return level.AddComponent<LevelButton>();
        }).ToArray();
        menu.unlockNextLevel = Tap("UnlockNext", menu.levelMode, menu.NextLevelUnlock).gameObject;
        Tap("Back", menu.levelMode, menu.BackToHome);

        menu.shopSelection = Obj("ShopPanel", root, active: false);
        // Names carry the entry number, so a click on Select2 or Video3 reaches one entry only.
        // Each method group binds to its own entry's script. The Locked child's Button, held as
        // lockedButton, gets no listener here.
        menu.shopcharacterScripts = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject entry = Obj("Character" + i, menu.shopSelection);
            entry.AddComponent<Outline>();
            ShopcharacterScript shop = entry.AddComponent<ShopcharacterScript>();
            shop.selectButton = Tap("Select" + i, entry, shop.SelectLevel);
            GameObject locked = Obj("Locked" + i, entry);
            shop.lockedButton = locked.AddComponent<Button>();
            Tap("Video" + i, locked, shop.WatchVideoUnlock);
            Tap("Like" + i, locked, shop.OpenUrlToUnlock);
            shop.selected = Obj("Selected" + i, entry).AddComponent<Image>();
            return shop;
        }).ToArray();
        Tap("ShopBack", menu.shopSelection, menu.CloseShop);
        GameObject preview = Obj("ShopPreview", menu.shopSelection);
        preview.AddComponent<SpriteMeshInstance>().spriteMesh = new SpriteMesh { name = "Body" };
        preview.AddComponent<ShopCharacterSkin>();

        MainMenuUI ui = Obj("MainMenuUI").AddComponent<MainMenuUI>();
        ui.source = ui.gameObject.AddComponent<AudioSource>();
        GameObject start = Obj("StartPanel", ui.gameObject);
        ui.mainUIModel = new List<MainMenuUIModel>
        {
            new MainMenuUIModel { panel = start, screenName = UIScreens.START },
            new MainMenuUIModel { panel = Obj("LoadingPanel", ui.gameObject, active: false), screenName = UIScreens.LOADING }
        };
        GameObject loading = Obj("Loading", start);
        loading.AddComponent<Button>();
        // No listener is wired to this Button here; the MainMenuButton beside it holds the LOADING
        // screen.
        loading.AddComponent<MainMenuButton>().menu = UIScreens.LOADING;
        Tap("RateApp", start, ui.RateUS);
        Tap("MoreApps", start, ui.MoreApps);
    }

    /// <summary>What both play scenes hold: the player, the controller with its panels, the camera.</summary>
    static GamePlayController Play()
    {
        // Host.Touch finds the player by this name and measures nearness from its position.
        GameObject player = Obj("PlayerSprite", null, 0, -5);
        SoundSC sound = player.AddComponent<SoundSC>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        sound.audioSource = player.AddComponent<AudioSource>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<SpriteMeshInstance>().spriteMesh = new SpriteMesh { name = "Body" };
        player.AddComponent<PlayerSkinHandler>();
        sound.gameOverSound = new AudioClip { name = "GameOver" };
        Label("InGameScoreText", null, "0");

        GameObject root = Obj("GamePlayController");
        GamePlayController controller = root.AddComponent<GamePlayController>();
        controller.player = player;
        controller.playerScript = sound;
        controller.audioSource = root.AddComponent<AudioSource>();
        // The root carries two AudioSources: the first belongs to the controller and the second to
        // SoundSC as its button source.
        sound.buttonAudioSource = root.AddComponent<AudioSource>();
        controller.value = Obj("Sensitivity", root).AddComponent<Slider>();
        // The slider's new value is dropped, and OnValueChange is called without it.
        controller.value.onValueChanged.AddListener(value => controller.OnValueChange());
        Tap("Pause", root, controller.Pause);
        Tap("SoundPause", root, sound.PausePressed);

        // One PausePanel serves both the controller and SoundSC, each with its own buttons, so the
        // host can click either script's handler by name. FailPanel below is shared the same way.
        controller.pauseMenu = sound.pausePanel = Obj("PausePanel", root, active: false);
        Tap("Resume", controller.pauseMenu, controller.Resume);
        Tap("Restart", controller.pauseMenu, controller.Restart);
        Tap("PauseHome", controller.pauseMenu, controller.Home);
        Tap("SoundResume", controller.pauseMenu, sound.Resume);
        Tap("SoundHome", controller.pauseMenu, sound.Home);

        controller.levelSuucces = Obj("SuccessPanel", root, active: false);
        Tap("Next", controller.levelSuucces, controller.NextLevel);
        Tap("SuccessHome", controller.levelSuucces, controller.Home);

        controller.levelFail = sound.gameOverPanel = Obj("FailPanel", root, active: false);
        sound.currentScoreText = Label("Score", controller.levelFail);
        sound.highScoreText = Label("HighScore", controller.levelFail);
        Tap("Retry", controller.levelFail, controller.Restart);
        Tap("SoundRetry", controller.levelFail, sound.Retry);
        Tap("FailHome", controller.levelFail, controller.Home);

        controller.rewardedPanel = Obj("RewardedPanel", root, active: false);
        Tap("WatchVideo", controller.rewardedPanel, controller.WatchRewardedVideo);
        Tap("Later", controller.rewardedPanel, controller.Later);

        Obj("Camera").AddComponent<CameraFollow>();
        return controller;
    }

    static GameObject Platform(string name, GameObject parent)
    {
        GameObject platform = Solid(name, parent, 0, 0);
        Obj("Respawn", platform, 0, 0.5f);
        return platform;
    }

    static void GameScene()
    {
        Play();
        GameObject platforms = Obj("AllPlatforms");
        GameObject first = Platform("StartPlatform", platforms);
        first.transform.localPosition = new Vector3(0, -7, 0);
        // Scaling by 4 also moves the Respawn child: its world y becomes -7 + 0.5 × 4 = -5, the
        // player's starting height.
        first.transform.localScale = new Vector3(4, 4, 1);
        GameObject spikes = Obj("AllSpikes");
        Solid("Spike", spikes, -4, -9, "hurdle", true);

        // Prefabs is inactive, so its templates get no Awake or Update and are hidden from Find
        // and Touch. Their own activeSelf stays true, so a clone made by Instantiate starts active
        // at the root.
        GameObject templates = Obj("Prefabs", active: false);
        GameObject hurdlePlatform = Platform("HurdlePlatform", templates);
        Solid("Hurdle", hurdlePlatform, 0, 0.6f, "hurdle", true);

        PlatformSpawner spawner = Obj("PlatformSpawner").AddComponent<PlatformSpawner>();
        spawner.startingPlateform = first;
        spawner.platform = Platform("Platform", templates);
        spawner.plateFormwithHurddle = hurdlePlatform;
        spawner.allSpikes = spikes.transform;
        spawner.spike = Solid("Spike", templates, 0, -9, "hurdle", true);
    }

    /// <summary>Ten levels, inactive until chosen; each a little longer than the one before.</summary>
    static void LevelModeScene()
    {
        GamePlayController controller = Play();
        controller.allLevels = Enumerable.Range(1, 10).Select(i =>
        {
            // Each level is an inactive root at the origin, so its children's local positions are
            // world positions, and it can be found by name only once activated.
            GameObject level = Obj("Level" + i, active: false);
            LevelSpawnPoint spawnPoint = level.AddComponent<LevelSpawnPoint>();
            // Level i has 3 + i platforms every 8 units from x 0: level 1 gets platforms at 0, 8,
            // 16 and 24, and level 10 gets 13 of them up to 96.
            spawnPoint.plateforms = Enumerable.Range(0, 3 + i).Select(k => Solid("Platform", level, k * 8, -7).transform).ToArray();
            spawnPoint.levelStartPosition = Obj("Start", level, 0, -5).transform;
            Obj("StartPoint", spawnPoint.levelStartPosition.gameObject);
            // The hurdle stands at 12 + i, which is 13 for level 1 and 22 for level 10. Home
            // stands one spacing past the last platform, at 32 for level 1 and 104 for level 10.
            Solid("Hurdle", level, 12 + i, -5, "hurdle", true);
            Solid("Home", level, (3 + i) * 8, -5, "Home", true);
            return level;
        }).ToArray();
    }
}
