/*
 * Moves the player by microphone loudness. The microphone records into a looping 300 s clip played
 * by audioSource. Each Update turns 256 output samples into loudness, compares it with thresholds
 * from GamePlayController's value, and sets the velocity to stop, run or jump. Collisions add
 * score. Falling low or touching a hurdle ends the run and saves and reports a new high score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Anima2D;

public class SoundSC : MonoBehaviour
{

    public float loudness;
    public AudioSource audioSource;
    Rigidbody2D rb;

    float timeSinceRestart = -0.75f;

    public Sprite[] ninjaAnimation;
    public SpriteRenderer spriteRenderer;
    int frameCount;
    int currentIndex;
    public GameObject pausePanel, gameOverPanel;
    int currentScore, highScore;
    public Text currentScoreText, highScoreText;
    Text ingameScoreText;
    public float sensitivity = 100;
    public AudioSource buttonAudioSource;
    public AudioClip gameOverSound;

    [HideInInspector]
    public bool checkOnce = true;

    public Animator anim;
    public SpriteMeshAnimation animation;
    bool paused;

    [Header("GameCenter iOS")]
    public string GC_LEADERBOARD_ID = string.Empty;

    [Header("GooglePlay Android")]
    public string GP_LEADERBOARD_ID = string.Empty;

    void Start()
    {
        ingameScoreText = GameObject.Find("InGameScoreText").GetComponent<Text>();
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
        rb = transform.GetComponent<Rigidbody2D>();
        timeSinceRestart = Time.time;

        // A null device name means the default microphone; the looping clip is 300 s at 44100 Hz,
        // the same span after which Update restarts recording.
        audioSource.clip = Microphone.Start(null, true, 300, 44100);
        anim = GetComponent<Animator>();
        foreach (string device in Microphone.devices)
        {
            Debug.Log("Name: " + device);
        }
        AskPermission();

        // Blocks the main thread, while the device records, until the microphone reports a position
        // above 0.
        while (Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0))
        {
            //Wait until the recording has started since audio is synched with microphone in real-time.
        }
        // Playing the microphone clip through audioSource is what lets GetAveragedVolume read live
        // input with GetOutputData.
        audioSource.Play();
        anim.SetBool("idle", true);
        AdsPlugin.Instance.showRectangleAd();

    }

    private void ResetAll()
    {
        anim.SetBool("idle", false);
        anim.SetBool("jump", false);
        anim.SetBool("walk", false);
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

    /// <summary>
    /// Averages the absolute value of 256 samples from channel 0 of what audioSource plays. A mean
    /// of 0.05 times the default sensitivity 100 gives loudness 5.
    /// </summary>
    float GetAveragedVolume()
    {
        float[] data = new float[256];

        float sum = 0;
        audioSource.GetOutputData(data, 0);
        foreach (float s in data)
        {
            sum += Mathf.Abs(s);
        }
        return sum / 256;
    }

    void Animate()
    {
    }

    private void OnApplicationFocus(bool hasFocus)
    {

    }


    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplication pause :" + pauseStatus);
        if (pauseStatus == false)
        {
            timeSinceRestart = Time.time;

            audioSource.clip = Microphone.Start(null, true, 300, 44100);
            while (Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0))
            {
                //Wait until the recording has started since audio is synched with microphone in real-time.
            }
            Debug.Log("in on application gain focus");
            audioSource.Play();

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Restarts recording once 300 s have passed since the last start, or whenever the device
        // reports recording has stopped.
        if(Time.time - timeSinceRestart > 300)
            {
            timeSinceRestart = Time.time;

            audioSource.clip = Microphone.Start(null, true, 300, 44100);
            while (Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0))
            {
                //Wait until the recording has started since audio is synched with microphone in real-time.
            }
            Debug.Log("Audio sound recording");
            audioSource.Play();
        }
        else if(!Microphone.IsRecording(null))
        {
            timeSinceRestart = Time.time;

            audioSource.clip = Microphone.Start(null, true, 300, 44100);
            while (Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0))
            {
                //Wait until the recording has started since audio is synched with microphone in real-time.
            }
            Debug.Log("Audio sound recording");
            audioSource.Play();
        }

        loudness = GetAveragedVolume() * sensitivity;
        // The value is clamped to 0.01..1 so the divisions stay finite. The thresholds are 2/value
        // and 5/value, so value 0.5 gives 4 and 10.
        GamePlayController.Instance.value.value = Mathf.Clamp(GamePlayController.Instance.value.value, 0.01f, 1);
        float lowerAmount = 1 / GamePlayController.Instance.value.value * 2;
        float upperAmount = 1 / GamePlayController.Instance.value.value * 5;
        // Between the thresholds the player runs at x speed 5. At or above the upper one it jumps
        // with y speed loudness / 3 (12 gives 4), but only when vertical speed is exactly 0;
        // otherwise the third branch keeps it running.
        if (loudness > lowerAmount && loudness < upperAmount)
        {
            rb.velocity = new Vector2(5, rb.velocity.y);
        }
        else
        if (loudness >= upperAmount && rb.velocity.y == 0)
        {
            rb.velocity = new Vector2(5, loudness / 3);
        }
        else if (loudness > lowerAmount)
        {
            rb.velocity = new Vector2(5, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            // A stopped player below y -9 counts as fallen, and checkOnce limits LevelFail and the
            // game over update to one call.
            if(transform.localPosition.y < -9 && checkOnce)
            {
                checkOnce = false;
                GamePlayController.Instance.LevelFail();
                UpdateGameOverUI();
            }
        }
        if (Mathf.Abs(rb.velocity.y) > 0)
        {
            anim.SetInteger("val", 1);
        }
        else if(Mathf.Abs(rb.velocity.x) > 0)
        {
            anim.SetInteger("val", 1);
        }
        else
        {
            anim.SetInteger("val", 0);
        }
    }

    public void PausePressed()
    {
        // Does nothing while either panel is showing, so pausing cannot cover the game over
        // screen.
        if(pausePanel.activeSelf == false && gameOverPanel.activeSelf == false)
        {
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
    }

    public void Resume()
    {
        buttonAudioSource.Play();
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }


    public void Home()
    {
        buttonAudioSource.Play();
        // Time scale returns to 1 before the coroutine because WaitForSeconds uses scaled time and
        // would not finish at 0.
        Time.timeScale = 1;
        StartCoroutine(StartAfterDelay(0));
    }

    public void Retry()
    {
        buttonAudioSource.Play();
        Time.timeScale = 1;
        StartCoroutine(StartAfterDelay(1));
    }

    /// <summary>
    /// After 0.3 s, index 0 loads MainMenu and 1 reloads GameScene; other values do nothing.
    /// </summary>
    IEnumerator StartAfterDelay(int index)
    {
        yield return new WaitForSeconds(0.3f);
        if(index == 0)
        SceneManager.LoadScene("MainMenu");
        else if(index == 1)
        {
            SceneManager.LoadScene("GameScene");
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Retagging as HasCollided scores each object at most once; objects at sibling index 0
        // under their parent never score.
        if(other.gameObject.tag != "HasCollided" && other.gameObject.transform.GetSiblingIndex() != 0)
        {
            print("score");
            currentScore++;
            ingameScoreText.text = currentScore.ToString();
            other.gameObject.tag = "HasCollided";
        }
        
    }

    void UpdateGameOverUI()
    {
       
        // A new best is saved under HighScore and reported to GP_LEADERBOARD_ID; HighScoreCheck
        // only logs the outcome.
        if (currentScore > highScore)
        {
            highScore = currentScore;
            PlayerPrefs.SetInt("HighScore", highScore);
            Social.ReportScore(highScore, GP_LEADERBOARD_ID, HighScoreCheck);
        }
        currentScoreText.text = currentScore.ToString();
        highScoreText.text = highScore.ToString();
    }

    static void HighScoreCheck(bool result)
    {
        if (result)
        {
            Debug.Log("score submission successful");
        }
        else
        {
            Debug.Log("score submission failed");
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // A hurdle trigger vibrates the device, plays the game over clip and ends the run; a Home
        // trigger completes the level.
        if (other.gameObject.tag == "hurdle")
        {
            Handheld.Vibrate();
            buttonAudioSource.PlayOneShot(gameOverSound);
            GamePlayController.Instance.LevelFail();
            UpdateGameOverUI();
        }
        if(other.gameObject.tag == "Home")
        {
            GamePlayController.Instance.LevelComplete();
        }
    }
}
