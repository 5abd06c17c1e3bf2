using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The in-game menu's home and reset buttons; each asks first in the custom pop-up.
/// </summary>
public class UIMenuHandler : MonoBehaviour
{
	public static UIMenuHandler Instance;

	void Awake()
	{
		Instance = this;
	}

	public void HomeButton()
	{
		CommonScript.ShowPopUp("GoHomeTemp", "Home", "Go back to the home screen?", "Yes", "No");
	}

	public void HomeButtonDone()
	{
		SceneManager.LoadScene(PlayerManagment.SceneNames.SplashScene.ToString());
	}

	public void ResetButton()
	{
		CommonScript.ShowPopUp("ResetPageTemp", "Reset", "Start this look over?", "Yes", "No");
	}

	public void ResetButtonDone()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
