/*
 * Opens the screen set in menu through MainMenuUI when this object's Button is clicked, and plays
 * its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour {
	public UIScreens menu;
	Button button;
	void Awake()
	{
		if (button == null)
		{
			button = GetComponent<Button>();
			button.onClick.AddListener(Clicked);
		}
	}
	void Clicked()
	{
		MainMenuUI.Instance.TurnOnUI(menu);
		MainMenuUI.Instance.source.Play();
	}
}
