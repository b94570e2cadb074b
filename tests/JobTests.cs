/*
 * Plays the app end to end through text commands given to Host, then checks scenes, objects, saved
 * preferences and the console log. Session's constructor runs before every test. It points
 * PlayerPrefs at one temp file and empties it, captures console output, then starts the app, so
 * each test begins from a first launch. Play feeds commands in order, fails the test if anything
 * printed contains "Exception", and returns everything printed since that start. The static
 * helpers look objects up by name in the running scene, so a test reads state right after the
 * commands that changed it.
 */
using System;
using System.IO;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app afresh, with no saved progress, and plays it by commands.</summary>
public abstract class Session
{
    /// <summary>
    /// Collects all console output from the app's start and is never cleared, so each Play result
    /// also holds the output of earlier calls.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    protected Session()
    {
        // All tests share this one file; emptying it before the start gives every test the
        // defaults that a first launch writes.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "playerprefs-tests.json");
        PlayerPrefs.DeleteAll();
        // Console.SetOut is process-wide, which is why the assembly attribute turns off parallel
        // runs; tests run side by side would mix their logs.
        Console.SetOut(log);
        Host.Start(1);
    }

    /// <summary>Runs the commands and gives what was printed since the app started.</summary>
    protected string Play(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        // The check covers the whole log, so an exception printed at start-up or in an earlier
        // Play also fails here.
        Assert.DoesNotContain("Exception", log.ToString());
        return log.ToString();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static bool Shown(string name) => Find(name) != null;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Reads whether the level object's second child (index 1) is active.
    /// </summary>
    protected static bool Locked(string level) => Find(level).transform.GetChild(1).gameObject.activeSelf;
    protected static bool Interactable(string name) => Find(name).GetComponent<Button>().interactable;
    /// <summary>
    /// Parses the JSON saved under GameManager.playerPrefsData, so it reflects only what the game
    /// has written to PlayerPrefs.
    /// </summary>
    protected static SavedData Saved => JsonUtility.FromJson<SavedData>(PlayerPrefs.GetString(GameManager.playerPrefsData));
}

public class JobTests : Session
{
    [Fact]
    public void StartWritesDefaultsAndRunsTheMenuStart()
    {
        // With no commands, Play only checks and returns what the start printed.
        string log = Play();
        Assert.Equal(10, Saved.dynamicData.Length);
        // Only the first character starts unlocked.
        Assert.Equal(new[] { false, true, true }, Saved.characterInfo.Select(c => c.locked));
        Assert.Contains("Ad shown: interMainMenu", log);
        Assert.Contains("FB event: MainMenu value=Open", log);
        // Social's stub answers every sign-in with false, hence the authentication failure.
        Assert.Contains("Failed to authenticate", log);
        Assert.Contains("permissions granted", log);
    }

    [Fact]
    public void SoundOffIsSavedAndFollowedByTheNextStartAndGameplay()
    {
        // Read before any Play call, straight after the start in the constructor.
        Assert.Equal("volume", Find("Sound").GetComponent<Image>().sprite.name);
        Play("click Sound");
        Assert.Equal("mute", Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(0, Find("MainMenu").GetComponent<AudioSource>().volume);
        Assert.Equal(0, PlayerPrefs.GetInt("volume"));
        // SceneManager.LoadScene only records the index, and the stub applies it at the end of a
        // frame, so the play scene exists only after frames run.
        Play("click Play", "frames 2");
        Assert.Equal(0, Find("GamePlayController").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void LevelSelectShowsLocksAndUnlocksTheNextByVideo()
    {
        Play("click Levels");
        Assert.True(Interactable("Level1") && !Locked("Level1"));
        Assert.True(!Interactable("Level2") && Locked("Level2"));
        // Level2 is not interactable yet, so the click loads nothing and the menu stays.
        Play("click Level2", "frames 2");
        Assert.Equal("MainMenu", Scene);
        Play("click UnlockNext");
        Assert.True(Interactable("Level2") && !Locked("Level2"));
        // Index 1 of the saved level data belongs to Level2.
        Assert.False(Saved.dynamicData[1].locked);
        Play("click Back");
        Assert.True(Shown("MainPanel") && !Shown("LevelPanel"));
    }

    [Fact]
    public void ReachingHomeCompletesTheLevelAndNextLoadsTheNext()
    {
        // By the 100 x amplitude rule, mic 0.05 is loudness 5; after 120 frames the player has run
        // to an x between 9 and 11.
        string log = Play("click Levels", "click Level1", "frames 2", "mic 0.05", "frames 120");
        Assert.True(Shown("Level1"));
        Assert.InRange(At("PlayerSprite").x, 9, 11);
        // The camera follows the player's x exactly.
        Assert.Equal(At("PlayerSprite").x, At("Camera").x);
        log = Play("touch Home");
        Assert.True(Shown("SuccessPanel"));
        Assert.False(Saved.dynamicData[1].locked);
        // log holds everything printed since the start, so an earlier interGpSuccess would also
        // satisfy this.
        Assert.Contains("Ad shown: interGpSuccess", log);
        Play("click Next", "frames 1");
        Assert.True(Shown("Level2") && !Shown("Level1"));
    }

    [Fact]
    public void EndlessModeSpawnsAheadAndClearsBehind()
    {
        Play("click Play", "frames 2", "mic 0.05");
        Assert.Equal("GameScene", Scene);
        Assert.Equal(6, Find("AllPlatforms").transform.childCount);
        bool hurdle = false;
        // Twenty steps of 60 frames, 1200 in all. A hurdle is looked for after each step because
        // platforms behind the player are removed, so one seen earlier may be gone by the end.
        for (int i = 0; i < 20; i++)
        {
            Play("frames 60");
            hurdle |= Shown("HurdlePlatform(Clone)");
        }
        float x = At("PlayerSprite").x;
        Assert.True(hurdle);
        Assert.Null(Find("StartPlatform"));
        // Every remaining platform lies less than 14 units behind the player and at least one lies
        // ahead, which checks both clearing and spawning.
        Assert.All(Find("AllPlatforms").transform.Cast<Transform>(), p => Assert.True(p.position.x > x - 14));
        Assert.Contains(Find("AllPlatforms").transform.Cast<Transform>(), p => p.position.x > x);
        Assert.Contains(Find("AllSpikes").transform.Cast<Transform>(), s => s.position.x > x);
        Assert.Equal(x, At("Camera").x);
    }

    /// <summary>Thresholds are 2/v and 5/v of the slider value v, on loudness 100 x amplitude.</summary>
    [Fact]
    public void VoiceMovesThePlayerByTheSliderThresholds()
    {
        Play("click Play", "frames 2");
        Rigidbody2D body = Find("PlayerSprite").GetComponent<Rigidbody2D>();
        // At the default slider value, loudness 3 moves nothing and loudness 7 gives a run speed
        // of 5, which puts that value roughly between 2/7 and 2/3.
        Play("mic 0.03", "frames 1");
        Assert.Equal(0, body.velocity.x);
        Play("mic 0.07", "frames 1");
        Assert.Equal(new Vector2(5, 0), body.velocity);
        // Only the slider changes here; the test expects the velocity set by the last frame to
        // stay (5, 0) until another frame runs.
        Play("mic 0.03", "slide Sensitivity 1");
        Assert.Equal(new Vector2(5, 0), body.velocity);
        Assert.Equal(1, PlayerPrefs.GetFloat("sliderValue"));
        Play("mic 0.07", "frames 1");
        // With v = 1 the thresholds are 2 and 5, so loudness 7 passes the upper one and the player
        // gets upward speed, expected as 7/3 to three decimals.
        Assert.Equal(7f / 3, body.velocity.y, 3);
        // Pausing and resuming the app must run the focus-regain handler, which is recognised by
        // its log line.
        string log = Play("app pause", "app resume");
        Assert.Contains("in on application gain focus", log);
    }

    [Fact]
    public void EachPlatformScoresOnceAndGameOverSavesTheHighScore()
    {
        Play("click Play", "frames 2", "touch StartPlatform", "touch Platform(Clone)", "touch Platform(Clone)");
        Assert.Equal("1", Text("InGameScoreText"));
        string log = Play("touch Spike");
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
        // Social's stub reports every score submission as failed.
        Assert.Contains("score submission failed", log);
        Assert.Equal("1", Text("HighScore"));
    }

    [Fact]
    public void FailOffersReviveByTheCounterAndWatchVideoRespawns()
    {
        string log = Play("click Play", "frames 2", "touch Spike");
        // The first failure of this run goes straight to the fail panel.
        Assert.True(Shown("FailPanel") && !Shown("RewardedPanel"));
        Assert.Contains("Ad shown: interGpFail", log);
        // A rewarded load that got no fill is requested again at the next failure.
        Play("ads none", "ads fill", "click SoundRetry", "frames 20", "mic 0.05", "frames 300");
        // Moving the player down to y -10 makes it fall out, and one more frame brings the revive
        // offer.
        Find("PlayerSprite").transform.position = new Vector3(At("PlayerSprite").x, -10, 0);
        Play("mic 0", "frames 1");
        Assert.True(Shown("RewardedPanel"));
        // The revive offer pauses the game with a time scale of 0; watching the video sets it back
        // to 1.
        Assert.Equal(0, Time.timeScale);
        log = Play("click WatchVideo");
        Assert.Contains("Ad shown: rewarded_Gp", log);
        Assert.Equal(1, Time.timeScale);
        Assert.True(At("PlayerSprite").y > -9 && !Shown("RewardedPanel"));
        // Refusing the second revive with Later leads to the fail panel.
        Play("touch Spike(Clone)", "click Later");
        Assert.True(Shown("FailPanel"));
        Play("click FailHome");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void WatchVideoPutsThePlayerBackInLevelMode()
    {
        // Restart is followed by one frame before any input; after 200 frames at loudness 5,
        // touching the hurdle brings the revive offer.
        Play("click Levels", "click Level1", "frames 2", "click Pause", "click Restart", "frames 1", "mic 0.05", "frames 200", "touch Hurdle");
        Assert.True(Shown("RewardedPanel"));
        Play("click WatchVideo");
        // In level mode the revive puts the player at x 8 to 8.1 and y -5.7.
        Assert.InRange(At("PlayerSprite").x, 8, 8.1f);
        Assert.Equal(-5.7f, At("PlayerSprite").y, 3);
    }

    [Fact]
    public void PauseResumeRestartAndHomeOfBothScripts()
    {
        Play("click Play", "frames 2", "click Pause");
        Assert.True(Shown("PausePanel") && Time.timeScale == 0);
        Play("click Resume");
        Assert.True(!Shown("PausePanel") && Time.timeScale == 1);
        // SoundPause and SoundResume are a second pair of pause buttons with the same effect.
        Play("click SoundPause", "click SoundResume");
        Assert.True(!Shown("PausePanel") && Time.timeScale == 1);
        GameObject player = Find("PlayerSprite");
        Play("click Pause", "click Restart");
        // Restart creates a new PlayerSprite object and sets the time scale back to 1.
        Assert.True(Find("PlayerSprite") != player && Time.timeScale == 1);
        // Going home waits: the scene is still GameScene 15 frames after SoundHome and is MainMenu
        // by 20, so the load comes in between.
        Play("frames 1", "click SoundPause", "click SoundHome", "frames 15");
        Assert.Equal("GameScene", Scene);
        Play("frames 5");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ShopUnlocksSelectsAndSkinsFollow()
    {
        Play("click Shop");
        Assert.True(Shown("Selected1") && Shown("Locked2") && !Shown("Select2"));
        // Video2 unlocks the second character and Select2 picks it; it is saved as selectedPlayer
        // 1 because the index is zero-based.
        Play("click Video2", "click Select2", "frames 90");
        Assert.True(Shown("Selected2") && !Shown("Selected1"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedPlayer"));
        // The preview uses the sprite mesh from resource folder 1, which belongs to the second
        // character.
        Assert.Same(Resources.Load("SpriteTex/1/Body"), Find("ShopPreview").GetComponent<SpriteMeshInstance>().spriteMesh);
        // With no ad fill, Video3 shows the Objective panel and leaves the character locked; Like3
        // then unlocks it.
        Play("ads none", "click Video3");
        Assert.True(Shown("Objective") && Shown("Locked3"));
        Play("click OK", "click Like3");
        Assert.True(!Shown("Objective") && Shown("Select3"));
        Play("click ShopBack", "click Play", "frames 2");
        // Character 3 was unlocked but not selected, so gameplay still uses the second character's
        // skin.
        Assert.Same(Resources.Load("SpriteTex/1/Body"), Find("PlayerSprite").GetComponent<SpriteMeshInstance>().spriteMesh);
    }

    [Fact]
    public void MenuLinksLeaderboardAndTutorial()
    {
        // One Play call presses all five buttons; the asserts then look for each button's output
        // in the log.
        string log = Play("click RateUs", "click Page", "click MoreGames", "click Leaderboard", "click Tutorial");
        Assert.Contains("Open URL: market://details?id=com.example.voicerunner", log);
        Assert.Contains("FB event: MainMenu value=Facebook Page Button", log);
        Assert.Contains("FB event: MainMenu value=More Games Button", log);
        Assert.Contains("Leaderboard: not signed in", log);
        Assert.True(Shown("TutorialImage"));
        Play("click TutorialOk");
        Assert.False(Shown("TutorialImage"));
    }

    [Fact]
    public void MenuShowsTheBannerAndPlayScenesTheRectangle()
    {
        string log = Play();
        Assert.Contains("Ad shown: banner", log);
        log = Play("click Play", "frames 1");
        // IndexOf gives -1 if "Endless Mode" was never printed, and Substring then throws, so this
        // also requires that line; the slice limits the checks to output from entering play
        // onward.
        Assert.Contains("Ad hidden: banner", log.Substring(log.IndexOf("Endless Mode")));
        Assert.Contains("Ad shown: rectangle", log.Substring(log.IndexOf("Endless Mode")));
    }

    [Fact]
    public void PanelSwitcherShowsTheStartPanelAndLoadingLoadsThePlayScene()
    {
        Assert.True(Shown("StartPanel"));
        string log = Play("click RateApp", "click MoreApps");
        Assert.Contains("Open URL: market://details?id=com.example.drivingsim", log);
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=Example+Studio", log);
        // Fires the button's listeners directly instead of through a click command.
        Find("Loading").GetComponent<Button>().onClick.Invoke();
        Assert.True(Shown("LoadingPanel") && !Shown("StartPanel"));
        // The load that Loading requests is applied at the end of the next frame.
        Play("frames 1");
        Assert.Equal("GameScene", Scene);
    }
}
