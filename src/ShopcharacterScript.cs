/*
 * Backs one shop character card. MainMenu calls SetButton with the card's index and state. The
 * unlock and select handlers use that index to update GameManager, then have MainMenu refresh
 * every card.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopcharacterScript : MonoBehaviour
{

    public Button selectButton, lockedButton;
    public Image selected;
    public int currentIndex;

    public Outline outlin;

    public void SetButton(bool locked, bool selected, int val)
    {
        // Exactly one of the two buttons is visible: lockedButton while locked, selectButton once
        // unlocked.
        lockedButton.gameObject.SetActive(locked);
        selectButton.gameObject.SetActive(!locked);
        this.selected.gameObject.SetActive(selected);
        currentIndex = val;
        outlin = GetComponent<Outline>();
    }

    public void OpenUrlToUnlock()
    {

        Application.OpenURL("https://www.facebook.com/examplestudio");
        CustomAds.ShowRewardedVideoGP();
        GameManager.instance.UnlockCharacter(currentIndex);
        MainMenu.Instance.UpdateAllCharacter();
        CustomAds.LogEvent("Unlocking by liking fb page", "Shop");
    }


    public void WatchVideoUnlock()
    {
        CustomAds.LogEvent("Unlocking by Rewarded Video", "Shop");
        // With no rewarded video ready, the objective panel is shown and nothing is unlocked.
        if (CustomAds.IsRewardedvideoGP())
        {
            CustomAds.ShowRewardedVideoGP();
            GameManager.instance.UnlockCharacter(currentIndex);
            MainMenu.Instance.UpdateAllCharacter();
        }
        else
        {
            ObjectivePanel.instance.ShowObjective();
        }
    }

    public void SelectLevel()
    {
        CustomAds.LogEvent("Player Selected" + currentIndex, "Shop");
        GameManager.instance.SetSelectedIndex(currentIndex);
        // Refreshing every card moves the selected mark off the previously chosen character.
        MainMenu.Instance.UpdateAllCharacter();
    }
}
