/*
 * Checks game rules through GameManager and GamePlayController directly: the revive counter,
 * progress and settings surviving a second start, and the limit on unlocking levels by video. A
 * second Host.Start within one test keeps the saved prefs, since only the Session constructor
 * empties them.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Session
{
    /// <summary>Revive is offered but on counts 1, 4, 7; the counter is reset in the menu.</summary>
    [Fact]
    public void ReviveFollowsTheCounterRule()
    {
        Play("click Play", "frames 2");
        foreach (int count in new[] { -1, 0, 1, 2, 3, 4, 7, 8 })
        {
            // C# keeps the sign of the dividend, so -1 % 3 is -1 and revive is offered; 4 % 3 is
            // 1, so it is not.
            GameManager.instance.currentLevelNoForAds = count;
            Assert.Equal(count % 3 != 1, GamePlayController.Instance.CheckForShowRewarded());
        }
    }

    [Fact]
    public void ProgressIsLoadedOnASecondStart()
    {
        Play("click Levels", "click UnlockNext", "click Back", "click Shop", "click Video3", "click Select3", "click ShopBack", "click Sound",
            "click Play", "frames 2", "slide Sensitivity 0.8");
        // Starting again without emptying PlayerPrefs makes the app load what the first run saved.
        Host.Start(1);
        // Indices are zero-based: 1 is Level2, which was unlocked, and 2 is Level3.
        Assert.False(GameManager.instance.GetLevelLockedInfo(1));
        Assert.True(GameManager.instance.GetLevelLockedInfo(2));
        // Character 3 (index 2) was unlocked and selected, while character 2 (index 1) never was
        // unlocked.
        Assert.False(GameManager.instance.IsPlayerLocked(2));
        Assert.True(GameManager.instance.IsPlayerLocked(1));
        Assert.True(GameManager.instance.IsSelected(2));
        Assert.False(Find("MainMenu").GetComponent<MainMenu>().volume);
        Play("click Play", "frames 2");
        Assert.Equal(0.8f, Find("Sensitivity").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void UnlockNextLevelStopsAtTheCapAndNeedsAVideo()
    {
        // Without ad fill the unlock does not happen, so one level stays unlocked and the button
        // stays.
        Play("ads none", "click Levels", "click UnlockNext");
        Assert.Equal(1, GameManager.instance.TotalLevelUnlocked());
        Assert.True(Shown("UnlockNext"));
        // The test expects ad fill back after this restart, since the clicks below must unlock
        // levels.
        Host.Start(1);
        Play("click Levels");
        // Ten clicks for nine locked levels: the total stops at 10, the length of the saved level
        // data, and the button is hidden.
        for (int i = 0; i < 10; i++) Play("click UnlockNext");
        Assert.Equal(10, GameManager.instance.TotalLevelUnlocked());
        Assert.False(Shown("UnlockNext"));
        Play("click Back", "click Levels");
        Assert.False(Shown("UnlockNext"));
    }
}
