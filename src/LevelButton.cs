/*
 * Drives one level-select button: LevelInit sets its lock state and label, and a click stores the
 * level on GameManager, logs it and loads the level-mode scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//Buttons in level mode
public class LevelButton : MonoBehaviour
{
    public Image lockedImage;
    public Button button;
    public Text text;
    public int levelNo;

    // Start is called before the first frame update
    void Start()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        button.onClick.AddListener(OnButtonClick);
    }

    // Function for level Initialization
    public void LevelInit(bool locked,int val)
    {
        // LevelInit may run before Start, so references are filled here as well.
        GetReferences();
        lockedImage.gameObject.SetActive(locked);
        button.interactable = !locked;
        text.text = "Level " + (val+1);
        // val is zero-based, so index 0 is labelled Level 1.
        levelNo = val;
    }

    // Function for handling button click action
    private void OnButtonClick()
    {
        GameManager.instance.isLevelMode = true;
        GameManager.instance.selectedLevel = levelNo;
        MainMenu.Instance.PlaySound();
        CustomAds.LogEvent("" + (levelNo + 1), "Level Selected");
        SceneManager.LoadScene("LevelMode");
    }

    // Getting reference
    private void GetReferences()
    {
        if (lockedImage == null)
        {
            // This takes the first Image found, which can be the button's own Image because
            // GetComponentInChildren also checks this object.
            lockedImage = GetComponentInChildren<Image>();
        }
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
        }
    }
}
