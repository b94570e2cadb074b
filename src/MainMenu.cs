/*
 * Runs the main menu scene. Start sets up the frame rate, audio, ads, Google Play Games sign-in,
 * the saved sound setting and the microphone permission, and the public handlers wired to UI
 * buttons do the rest. The menu, level-select and shop panels are swapped by toggling mainMenu,
 * levelMode and shopSelection. Each time the level or shop panel opens, its buttons are rebuilt
 * from GameManager's lock and selection state. The sound choice lives in both the volume field and
 * the "volume" PlayerPrefs key, and UpdateSound keeps them in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Anima2D;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup tapCanvasGroup;

    public Sprite[] ninjaSprites;
    private SpriteRenderer ninjaSpriteRenderer;
    private int frameCount;
    private int currentIndex;
    public GameObject tutorialImage;

    private static MainMenu instance;

    /// <summary>
    /// Finds the component in the scene on first use and caches it. It returns null if no MainMenu
    /// is loaded, so callers such as the shop cards need this scene open.
    /// </summary>
    public static MainMenu Instance {
        get {
            if (instance == null) {
                instance = GameObject.FindObjectOfType<MainMenu>();
            }
            return instance;
        }
    }
    bool mouseOnTutorial;
    bool mouseOnLeaderboard;
    /// <summary>
    /// Set while the tutorial is open; OnClick returns early while it is true.
    /// </summary>
    bool disableGameStart;

    private AudioSource audioSource;
    public Sprite volumeSprite, muteSprite;
    public Image[] soundImages;

    public void PlaySound()
    {
        audioSource.Play();
    }

    public LevelButton[] levelButton;
    public ShopcharacterScript[] shopcharacterScripts;


    public GameObject mainMenu, levelMode,unlockNextLevel, shopSelection;

    void Start()
    {
        Application.targetFrameRate = 60;

        // The AudioSource must be fetched before UpdateSoundOnStart, which writes its volume, and
        // before any handler calls Play.
        audioSource = transform.GetComponent<AudioSource>();
        // Time.timeScale is global and persists across scene loads, so it is set back to 1 here.
        Time.timeScale = 1;
        CustomAds.ShowMainMenuInterAd();
        CustomAds.LogEvent("Open", "MainMenu");
        // Play Games is configured and activated first, so the Social.localUser call below goes
        // through it as the active social platform.
        SetupGooglePlayAndroid();
        Social.localUser.Authenticate((bool success) => {
            if(success)
                Debug.Log("Authenticated");
            else
            {
                Debug.Log("Failed to authenticate");
            }
        });
        UpdateSoundOnStart();
        // Requests microphone access only when it is not yet granted; the denied callback is
        // empty, so the menu carries on either way.
        AskPermission();
        GameManager.instance.currentLevelNoForAds = 0;
    }

    private void AskPermission()
    {
        string[] individualPermissions = { "android.permission.RECORD_AUDIO" };
        bool permission = AndroidPermissionsManager.IsPermissionGranted(individualPermissions[0]);
        if (permission == false)
        {

            AndroidPermissionsManager.RequestPermission(individualPermissions, new AndroidPermissionCallback(
                delegate (string grantedPermission)
                {
                    Debug.Log("permissions granted");
                },

                delegate (string deniedPermission)
                {
                }));
        }

    }

    void SetupGooglePlayAndroid()
    {
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);

        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    IEnumerator FlashText()
    {
        while (true)
        {
            tapCanvasGroup.alpha = 1f;
            yield return new WaitForSeconds(0.4f);
            tapCanvasGroup.alpha = 0;
            yield return new WaitForSeconds(0.2f);
        }
    }

    void Animate()
    {
        // Changes sprite once every 10 calls: frameCount is reset at each change, and currentIndex
        // returns to 0 when it reaches ninjaSprites.Length - 1.
        frameCount++;
        if (frameCount % 10 == 0)
        {
            frameCount = 0;
            ninjaSpriteRenderer.sprite = ninjaSprites[currentIndex];
            currentIndex++;
            if (currentIndex == ninjaSprites.Length - 1)
            {
                currentIndex = 0;
            }
        }

    }

    public void OnClick()
    {
        if (disableGameStart)
            return;
        Debug.Log("Loading game scenes");
        // LoadScene takes effect at the end of the frame, so the lines below still run and
        // isLevelMode is false before the game scene starts.
        SceneManager.LoadScene("GameScene");
        Debug.Log("Loading game scenes");
        GameManager.instance.isLevelMode = false;
        audioSource.Play();
        CustomAds.LogEvent("Endless Mode Button", "MainMenu");
    }

    public void OnRateUs()
    {
        Application.OpenURL("market://details?id=com.example.voicerunner");
        audioSource.Play();
        CustomAds.LogEvent("Rate Us Button", "MainMenu");
    }
    public void RateUSFacebook()
    {
        audioSource.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        CustomAds.LogEvent("Facebook Page Button", "MainMenu");
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        audioSource.Play();
        CustomAds.LogEvent("More Games Button", "MainMenu");
    }

    public void Shop()
    {
        audioSource.Play();
    }

    public void LevelMode()
    {
        mainMenu.SetActive(false);
        levelMode.SetActive(true);
        audioSource.Play();
        CustomAds.LogEvent("Level Mode Button", "MainMenu");
        // Each button gets its lock state by its array index, so levelButton must follow
        // GameManager's level order. The unlock button is hidden once 10 or more levels are open.
        for(int i =0; i< levelButton.Length; i++)
        {
            levelButton[i].LevelInit(GameManager.instance.GetLevelLockedInfo(i), i);
        }

        int currentUnlocked = GameManager.instance.TotalLevelUnlocked();
        if (currentUnlocked >= 10)
        {
            unlockNextLevel.SetActive(false);
        }
    }

    public void BackToHome()
    {
        mainMenu.SetActive(true);
        levelMode.SetActive(false);
        shopSelection.SetActive(false);
        audioSource.Play();
        // An interstitial ad is requested on every return to the home panel.
        CustomAds.ShowMainMenuInterAd();

    }

    public void OpenShop()
    {
        mainMenu.SetActive(false);
        levelMode.SetActive(false);
        shopSelection.SetActive(true);
        CustomAds.LogEvent("Shop Button", "MainMenu");
        for( int i =0; i< shopcharacterScripts.Length; i++)
        {
            shopcharacterScripts[i].SetButton(GameManager.instance.IsPlayerLocked(i), GameManager.instance.IsSelected(i), i);
        }
    }
    /// <summary>
    /// Repeats OpenShop's refresh without switching panels. Shop cards call it after an unlock or
    /// selection, so every card's lock button and selected mark match GameManager.
    /// </summary>
    public void UpdateAllCharacter()
    {

        for (int i = 0; i < shopcharacterScripts.Length; i++)
        {
            shopcharacterScripts[i].SetButton(GameManager.instance.IsPlayerLocked(i), GameManager.instance.IsSelected(i), i);
        }
    }

    public void CloseShop()
    {
        mainMenu.SetActive(true);
        levelMode.SetActive(false);
        shopSelection.SetActive(false);

    }


    void Update()
    {
    }

    public void ShowTutorial()
    {
        // Acts only while the tutorial is hidden, so repeated taps neither replay the sound nor
        // set the flag again.
        if (!tutorialImage.activeSelf)
        {
            audioSource.Play();
            tutorialImage.SetActive(true);
            disableGameStart = true;
        }
    }

    public void ShowLeaderboard()
    {
        audioSource.Play();
        Social.ShowLeaderboardUI();
    }

    public void TutorialOkPressed()
    {
        tutorialImage.SetActive(false);
        audioSource.Play();
        // Game start stays blocked until EnableGameStart clears the flag 0.2 s later.
        StartCoroutine(EnableGameStart());
        
    }

    IEnumerator EnableGameStart()
    {
        yield return new WaitForSeconds(0.2f);
        disableGameStart = false;
    }

    public void ChangeSound()
    {
        // Each call flips the setting, so two calls return to the starting state.
        volume = !volume;
        UpdateSound();
    }

    /// <summary>
    /// Applies volume to every icon in soundImages and to this menu's AudioSource only, as 0 or 1,
    /// then persists it.
    /// </summary>
    void UpdateSound()
    {
        if (!volume)
        {
            foreach (var item in soundImages)
            {
                item.sprite = muteSprite;
            }
            audioSource.volume = 0;
        }
        else
        {
            foreach (var item in soundImages)
            {
                item.sprite = volumeSprite;
            }
            audioSource.volume = 1;
        }
        SaveSound();
    }

    void SaveSound()
    {
        if (!volume)
        {
            PlayerPrefs.SetInt("volume",0);
        }
        else
        {
            PlayerPrefs.SetInt("volume", 1);
        }
    }

    /// <summary>
    /// A stored 0 means muted and any other stored value means sound on. With no key yet, 1 is
    /// written and sound starts on.
    /// </summary>
    void UpdateSoundOnStart()
    {
        if(PlayerPrefs.HasKey("volume"))
        {
            int val = PlayerPrefs.GetInt("volume");
            if(val == 0)
            {
                volume = false;
            }
            else
            {
                volume = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("volume", 1);
            volume = true;
        }
        UpdateSound();
    }

    public bool volume;
    public void NextLevelUnlock()
    {
        CustomAds.LogEvent("Next Level Unlock Button", "MainMenu");
        // With no rewarded video ready, nothing is unlocked. Otherwise the video is shown. If
        // fewer than 10 levels are open, the current count is passed to UpdateLevelUnlock (3 when
        // three are open) and the level buttons are rebuilt. At 10 or more, the unlock button is
        // hidden.
        if (CustomAds.IsRewardedvideoGP())
        {
            CustomAds.ShowRewardedVideoGP();
        }
        else
        {
            return;
        }
        int currentUnlocked = GameManager.instance.TotalLevelUnlocked();
        if (currentUnlocked < 10)
        {
            GameManager.instance.UpdateLevelUnlock(currentUnlocked);
            for (int i = 0; i < levelButton.Length; i++)
            {
                levelButton[i].LevelInit(GameManager.instance.GetLevelLockedInfo(i), i);
            }
        }
        else
        {
            unlockNextLevel.SetActive(false);
        }
    }

}
