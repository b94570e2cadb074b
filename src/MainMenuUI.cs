/*
 * Shows one menu panel at a time. TurnOnUI hides every panel in mainUIModel, then turns on the one
 * whose screenName matches, and Start opens onStartUIScreen this way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour {
	static MainMenuUI instance;
	public GameObject unlockAll;
	public List<MainMenuUIModel> mainUIModel;
	[Space(10)]
	public UIScreens onStartUIScreen;
	public AudioSource source;
	public static MainMenuUI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.FindObjectOfType<MainMenuUI>();
			}
			return instance;
		}
		set
		{
			instance = value;
		}
	}
	
	
	void Awake()
	{
	}
	// Use this for initialization
	void Start ()
	{
		if(unlockAll)
		{
			unlockAll.SetActive(true);
		}
		TurnOnUI(onStartUIScreen);

	}
	public void TurnOnUI(UIScreens screen)
	{
		
		ShowAd(screen);
		source.Play();
		ResetAllUI();
		// Every screen passed in needs an entry in mainUIModel: with no match, Find returns null
		// and reading its panel throws. If several entries share a screenName, the first one wins.
		GameObject panel = mainUIModel.Find(x => x.screenName == screen).panel;
		panel.SetActive(true);
		// LOADING also loads GameScene after its panel is shown.
		if(screen == UIScreens.LOADING)
		{
			SceneManager.LoadScene("GameScene");
		}
	}
	

	void ShowAd(UIScreens screens)
	{
	}
	void ResetAllUI()
	{
		foreach (var item in mainUIModel)
		{
			item.panel.SetActive(false);
		}
	}
	public void ShowSetting()
	{
	}
	public void RateUS()
	{
		Application.OpenURL("market://details?id=com.example.drivingsim");
	}
	public void MoreApps()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void RemoveAds()
	{
	}
	
	public void BuyALLHeli()
	{
	}
	public void UnlockAllLevels()
	{
	}
	public void UnlockALLHeliSkin()
	{
	}
	public void UnlockAllLimo()
	{
	}
	public void BuyAll()
	{
	}
}
/// <summary>
/// Pairs a panel with the screen value TurnOnUI looks it up by; Serializable so the list can be
/// edited in the Inspector.
/// </summary>
[Serializable]
public class MainMenuUIModel
{
	public GameObject panel;
	public UIScreens screenName;
}
