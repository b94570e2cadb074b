using UnityEngine;
using UnityEngine.SceneManagement;


//Gm script
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public LevelStaticData[] staticDatadata;
    public SavedData saveData;
    public bool isLevelMode;
    public int selectedPlayer = 0;
    public const string playerPrefsData = "LevelData";
    public int selectedLevel = 0;
    public int currentLevelNoForAds = -1;

    /// <summary>
    /// Singleton that survives scene loads and holds level and character progress.
    /// </summary>
    void Awake()
    {
        //if first spawn, but gm = null
        if (instance == null)
        {
            // Looks the object up instead of using this, and keeps it alive across scene loads.
            instance = FindObjectOfType<GameManager>();
            //for not destroying reference after load level
            DontDestroyOnLoad(instance);
        }
        // The chosen character is saved under its own key, apart from the JSON save.
        selectedPlayer = PlayerPrefs.GetInt("selectedPlayer", 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        // A saved JSON replaces the inspector arrays entirely, so their lengths are whatever was
        // saved.
        if (PlayerPrefs.HasKey(playerPrefsData))
        {
            string json = PlayerPrefs.GetString(playerPrefsData);
            saveData = JsonUtility.FromJson<SavedData>(json);
        }

        else
        {
            // First run: the inspector defaults become the saved state.
            string json = JsonUtility.ToJson(saveData);
            PlayerPrefs.SetString(playerPrefsData, json);
        }

    }

    // Function for getting info about level locked or not
    public bool GetLevelLockedInfo(int val)
    {
        // val indexes saveData.dynamicData, so it must be below its saved length.
        return saveData.dynamicData[val].locked;
    }
    
    // Function for getting total progress of level
    public int TotalLevelProgress(int val)
    {
        return staticDatadata[val].totalProgressRequired;
    }

    // Function for updating level progress
    public void UpdateLevelProgress(int index=0,int progress=0)
    {
        // Progress is written to PlayerPrefs at once, not only on exit.
        saveData.dynamicData[index].progress = progress;
        SaveData();
    }

    // Function for unlocking next level
    public void UnlockNextLevel()
    {
        // Unlocks the level that the selected level points to, which need not be the next index.
        UpdateLevelUnlock(saveData.dynamicData[selectedLevel].nextLevelToUnlock);
    }

    // Function for updating levelUnlock
    public void UpdateLevelUnlock(int index)
    {
        saveData.dynamicData[index].locked = false;
        SaveData();
    }

    // Function for getting total unlocked levels
    public int TotalLevelUnlocked()
    {
        // Counts every unlocked entry, whether or not the unlocked levels are consecutive.
        int i = 0;
        
        foreach (LevelDynamicData data in saveData.dynamicData)
        {
            if (!data.locked)
            {
                i++;
            }
        }
        return i;
    }

    // Function for setting selected character
    public void SetSelectedIndex(int i)
    {
        selectedPlayer = i;
        PlayerPrefs.SetInt("selectedPlayer",selectedPlayer);
    }

    // Function for checking if index is selected or not
    public bool IsSelected(int i)
    {
        if(i == selectedPlayer)
        {
            return true;
        }
        return false;
    }
    
    
    // Function for checking if character is locked or not
    public bool IsPlayerLocked(int i)
    {
        return saveData.characterInfo[i].locked;
    }

    // Function for unlocking character
    public void UnlockCharacter(int i)
    {
        saveData.characterInfo[i].locked = false;
        SaveData();
    }
    
    
    // Function for saving data
    public void SaveData()
    {
        string json = JsonUtility.ToJson(saveData);
        PlayerPrefs.SetString(playerPrefsData, json);
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        //Tell our 'OnSceneLoaded' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // Function for counting played levels for rewarded ads on each 3 level
    private void OnSceneLoaded(Scene currentScene, LoadSceneMode mode)
    {
        // Restarts and next-level loads reload these scenes, so each attempt adds one. It starts
        // at -1, so the first gameplay load makes it 0.
        if(currentScene.name == "LevelMode")
        {
            currentLevelNoForAds++;
        }
        else if(currentScene.name =="GameScene")
        {
            currentLevelNoForAds++;
        }
    }

    private void OnDisable()
    {
        //Tell our 'OnSceneLoaded' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}



    [System.Serializable]
public class SavedData
{
    public LevelDynamicData[] dynamicData;
    public CharacterInfo[] characterInfo;
}

[System.Serializable]
public class LevelDynamicData
{
    public bool locked;
    public int progress;
    public int nextLevelToUnlock;
}

[System.Serializable]
public class CharacterInfo
{
    public bool locked;
}



[System.Serializable]
public class LevelStaticData
{
    public int totalProgressRequired;
}
