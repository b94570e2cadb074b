/*
 * Runs one play session. Start shows the chosen level in level mode and restores the audio
 * settings. UI buttons and gameplay then call the public methods to pause, resume, reload the
 * scene and handle a level ending. A fail either offers a rewarded video to revive or shows the
 * fail panel with an interstitial ad. The choice depends on a counter on GameManager that scene
 * loads and revivals raise. Time.timeScale serves as the pause state, which CameraFollow also
 * reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GamePlayController : MonoBehaviour
{
    // All UI panels
    public GameObject pauseMenu;
    public GameObject levelSuucces;
    public GameObject levelFail;
    public GameObject rewardedPanel;

    //Singleton reference
    private static GamePlayController instance;
    /// <summary>
    /// Finds the scene's instance on first access and caches it; it stays null if the scene has
    /// none.
    /// </summary>
    public static GamePlayController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GamePlayController>();

            return instance;
        }
    }

    public SoundSC playerScript;
    public Slider value;
    public AudioSource audioSource;

    // True if in level mode
    public bool levelMode;
    //Array of all levels
    public GameObject[] allLevels;
    //Player Object
    public GameObject player;

    public int videoShown = 0;


    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        levelMode = GameManager.instance.isLevelMode;
        if (levelMode)
        {
            allLevels[GameManager.instance.selectedLevel].gameObject.SetActive(true);
        }
        value.value = PlayerPrefs.GetFloat("sliderValue", 0.5f);
        // Volume is read as an int, defaulting to 0 when unset, unlike the float slider value
        // stored under its own key.
        audioSource.volume = PlayerPrefs.GetInt("volume");
    }

    public void OnValueChange()
    {
        PlayerPrefs.SetFloat("sliderValue", value.value);
    }

    // Function for pausing
    public void Pause()
    {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
    }

    // Function for restarting
    public void Restart()
    {
        Time.timeScale = 1;
        // Reloading the active scene discards level state; timeScale is reset first because it is
        // global and survives scene loads.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // Function for resuming
    public void Resume()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

    // Directs to next level
    public void NextLevel()
    {
        // Moves selectedLevel along the nextLevelToUnlock chain; after the reload, Start activates
        // that level and resets timeScale.
        GameManager.instance.selectedLevel = GameManager.instance.saveData.dynamicData[GameManager.instance.selectedLevel].nextLevelToUnlock;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // Function for OnPointCaught in random mode
    public void PointCaught()
    {
    }

    // Loads main menu
    public void Home()
    {
        SceneManager.LoadScene("MainMenu");
    }

    //Chech if rewarded is to be shown
    public bool CheckForShowRewarded()
    {
        // Returns false when the counter is 1, 4, 7 and so on (i starts at 1 and steps by 3), and
        // true otherwise, including 0. For example, with a counter of 4, i=1 misses, then i=4
        // matches, so no revive is offered.
        for (int i = 1; i <= GameManager.instance.currentLevelNoForAds; i = i + 3)
        {
            if (i == GameManager.instance.currentLevelNoForAds)
            {
                Debug.Log("Here");
                return false;
            }
        }
        return true;
    }

    // Function for checking if level is failed
    public void LevelFail()
    {
        CustomAds.LogEvent("" + (GameManager.instance.selectedLevel + 1), "Level Fail");
        Time.timeScale = 0;
        bool val = CheckForShowRewarded();
        Debug.Log("value" + val);

        if (val)
        {
            if (CustomAds.IsRewardedvideoGP())
            {
                CustomAds.LogEvent("", "Rewarded Panel Shown");
                rewardedPanel.SetActive(true);
            }
            else
            {
                levelFail.SetActive(true);
            }
        }
        else
        {
            // On those counter values the revive offer is skipped and the fail interstitial is
            // shown directly.
            levelFail.SetActive(true);
            CustomAds.ShowGpFail();
        }
    }

    // Function for level complete
    public void LevelComplete()
    {
        CustomAds.LogEvent("" + (GameManager.instance.selectedLevel + 1), "Level Complete");
        if (levelMode)
        {
            // Only level mode unlocks, using the current level's nextLevelToUnlock.
            GameManager.instance.UnlockNextLevel();
        }
        CustomAds.ShowGpSuccess();
        levelSuucces.SetActive(true);
        Time.timeScale = 0;
    }

    // Function for showing rewarded ad
   public void WatchRewardedVideo()
    {
        CustomAds.LogEvent("Watch video clicked", "Rewarded Panel");
        // Availability is checked again because none may be loaded; in that case it falls back to
        // the fail panel without reviving.
        if (CustomAds.IsRewardedvideoGP())
        {
            if (!levelMode)
            {
                rewardedPanel.SetActive(false);
                PlatformSpawner.Instance.SpawnPlayer();
                SoundSC scRef = FindObjectOfType<SoundSC>();
                scRef.checkOnce = true;
                Time.timeScale = 1;
            }
            if (levelMode)
            {
                rewardedPanel.SetActive(false);
                // In level mode the respawn point comes from the active level's LevelSpawnPoint,
                // which follows the platform behind the player.
                LevelSpawnPoint spawnPoint = allLevels[GameManager.instance.selectedLevel].GetComponent<LevelSpawnPoint>();
                spawnPoint.SpawnPlayer();
                SoundSC scRef = FindObjectOfType<SoundSC>();
                scRef.checkOnce = true;
                Time.timeScale = 1;
            }
            // A revive counts like a played level, moving the counter along the 1, 4, 7 pattern
            // that CheckForShowRewarded tests.
            GameManager.instance.currentLevelNoForAds++;
            CustomAds.ShowRewardedVideoGP();
        }
        else
        {
            levelFail.SetActive(true);
            rewardedPanel.SetActive(false);
            return;
        }
    }


    // Function for Later button click
    public void Later()
    {
        CustomAds.LogEvent("Watch video later clicked", "Rewarded Panel");
        rewardedPanel.SetActive(false);
        levelFail.SetActive(true);
        // Declining ends the same way as a fail that skipped the offer.
        CustomAds.ShowGpFail();
    }

    public void UpdateScore()
    {
    }
}
